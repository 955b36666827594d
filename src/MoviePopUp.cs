/*
 * Drives a card-and-picture gallery whose unlock state lives in PlayerPrefs under keys Card1 to
 * Card3. Start restores the unlocks once and then deactivates the object, so Update's touch
 * raycasting runs only after something re-enables it. CardGetAction unlocks the next card by
 * counter and opens the highest unlocked picture. The PictureUp*On, PicturePopUpOff and
 * PictureUpOff methods share the PictureObj colliders: a shown picture's collider is switched off
 * and turned back on when the popup closes.
 */
using UnityEngine;
public class MoviePopUp : MonoBehaviour
{
	public GameObject MoviePopUpObj;

	public GameObject MovieAllCollider;

	public tk2dSprite[] CardSprite;

	/// <summary>
	/// Cached unlock count from PlayerPrefs; CardGetAction tests this cached value before
	/// re-reading the stored one.
	/// </summary>
	private int CardGetCnt;

	public GameObject PictureUpObj;

	public GameObject[] PictureObj;

	public GameObject PicturePopUpObj;

	public tk2dSprite MovieBtn;

	public Camera PictureCamera;

	public Camera PicturePopUpCamera;

	private void Start()
	{
		this.CardGetCnt = PlayerPrefs.GetInt("CardGetCnt");
		// A card counts as unlocked only when its key holds its own number, e.g. Card2 == 2; a
		// missing key reads 0 and leaves it locked.
		bool flag = PlayerPrefs.GetInt("Card1") == 1;
		if (flag)
		{
			this.CardSprite[0].GetComponent<Collider>().enabled = true;
			this.CardSprite[0].SetSprite("movie_card_1");
		}
		bool flag2 = PlayerPrefs.GetInt("Card2") == 2;
		if (flag2)
		{
			this.CardSprite[1].GetComponent<Collider>().enabled = true;
			this.CardSprite[1].SetSprite("movie_card_2");
		}
		bool flag3 = PlayerPrefs.GetInt("Card3") == 3;
		if (flag3)
		{
			this.CardSprite[2].GetComponent<Collider>().enabled = true;
			this.CardSprite[2].SetSprite("movie_card_3");
		}
		base.gameObject.SetActive(false);
	}

	private void Update()
	{
		bool flag = Input.touchCount != 0;
		if (flag)
		{
			// Only the first touch is checked, and only on the frame it ends, so a picture opens
			// on release.
			bool flag2 = Input.GetTouch(0).phase == TouchPhase.Ended;
			if (flag2)
			{
				Ray ray = this.PictureCamera.ScreenPointToRay(Input.GetTouch(0).position);
				RaycastHit raycastHit;
				bool flag3 = Physics.Raycast(ray, out raycastHit, float.PositiveInfinity);
				if (flag3)
				{
					bool flag4 = raycastHit.transform.name == "picture_1";
					if (flag4)
					{
						this.PictureUp1On();
					}
					bool flag5 = raycastHit.transform.name == "picture_2";
					if (flag5)
					{
						this.PictureUp2On();
					}
					bool flag6 = raycastHit.transform.name == "picture_3";
					if (flag6)
					{
						this.PictureUp3On();
					}
				}
			}
		}
	}

	public void MoviePopUpOn()
	{
		this.MoviePopUpObj.SetActive(true);
	}

	public void MoviePopUpOff()
	{
		this.MoviePopUpObj.SetActive(false);
	}

	public void PicturePopUpOn()
	{
		this.PicturePopUpObj.SetActive(true);
		this.MovieAllCollider.GetComponent<Collider>().enabled = true;
	}

	public void PicturePopUpOff()
	{
		this.PicturePopUpObj.SetActive(false);
		for (int i = 0; i < this.PictureObj.Length; i++)
		{
			this.PictureObj[i].GetComponent<Collider>().enabled = true;
		}
	}

	public void PictureUpOff()
	{
		this.PictureUpObj.SetActive(false);
		this.MovieAllCollider.GetComponent<Collider>().enabled = false;
		for (int i = 0; i < this.PictureObj.Length; i++)
		{
			this.PictureObj[i].SetActive(false);
		}
	}

	public void PictureUp1On()
	{
		this.PictureUpObj.SetActive(true);
		this.PictureObj[0].SetActive(true);
		// The shown picture's collider is turned off so further taps on it do not reopen it;
		// PicturePopUpOff turns every one back on.
		this.PictureObj[0].GetComponent<Collider>().enabled = false;
		this.PicturePopUpObj.SetActive(true);
	}

	public void PictureUp2On()
	{
		this.PictureUpObj.SetActive(true);
		this.PictureObj[1].SetActive(true);
		this.PictureObj[1].GetComponent<Collider>().enabled = false;
		this.PicturePopUpObj.SetActive(true);
	}

	public void PictureUp3On()
	{
		this.PictureUpObj.SetActive(true);
		this.PictureObj[2].SetActive(true);
		this.PictureObj[2].GetComponent<Collider>().enabled = false;
		this.PicturePopUpObj.SetActive(true);
	}

	public void CardGetAction()
	{
		// Example: a cached count of 1 re-reads the stored count, say 1, stores 2 and writes Card2
		// = 2, unlocking the second card.
		bool flag = this.CardGetCnt <= 4;
		if (flag)
		{
			this.CardGetCnt = PlayerPrefs.GetInt("CardGetCnt");
			this.CardGetCnt++;
			PlayerPrefs.SetInt("CardGetCnt", this.CardGetCnt);
			PlayerPrefs.SetInt("Card" + this.CardGetCnt, this.CardGetCnt);
		}
		// Only the highest unlocked card is shown: when Card3 is set, cards 1 and 2 are not
		// touched here even if newly unlocked.
		bool flag2 = PlayerPrefs.GetInt("Card3") == 3;
		if (flag2)
		{
			this.CardSprite[2].GetComponent<Collider>().enabled = true;
			this.CardSprite[2].SetSprite("movie_card_3");
			this.PictureUpObj.SetActive(true);
			this.PictureObj[2].SetActive(true);
			this.PicturePopUpObj.SetActive(true);
		}
		else
		{
			bool flag3 = PlayerPrefs.GetInt("Card2") == 2;
			if (flag3)
			{
				this.CardSprite[1].GetComponent<Collider>().enabled = true;
				this.CardSprite[1].SetSprite("movie_card_2");
				this.PictureUpObj.SetActive(true);
				this.PictureObj[1].SetActive(true);
				this.PicturePopUpObj.SetActive(true);
			}
			else
			{
				bool flag4 = PlayerPrefs.GetInt("Card1") == 1;
				if (flag4)
				{
					this.CardSprite[0].GetComponent<Collider>().enabled = true;
					this.CardSprite[0].SetSprite("movie_card_1");
					this.PictureUpObj.SetActive(true);
					this.PictureObj[0].SetActive(true);
					this.PicturePopUpObj.SetActive(true);
				}
			}
		}
	}
}
