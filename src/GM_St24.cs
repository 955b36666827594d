/*
 * Runs another stage on top of GM_Base, starting with a scripted intro of texts chained in
 * TextUnDisp that fades an overlay in and out before the navigation buttons appear. Using
 * item_icon1 on the string frees both shoe covers, and tapping both enables the pen pickup.
 * Solving a four-slot colour keypad hides AppleObj[1] and reveals a box item. Using the pen on
 * AppleOpen yields paper, and closing the paper's texts 283 and 284 deletes it and starts the
 * clear button animation. The flags tenkeyclear and applepen choose which text each item view
 * shows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GM_St24 : GM_Base {
	[SerializeField]
	private Animation[] Shine;
	[SerializeField]
	private SpriteRenderer[] Item;	
	[SerializeField]
	private GameObject BoxShoesHimo;
	[SerializeField]
	private GameObject[] AppleObj;
	[SerializeField]
	private SpriteRenderer[] TenkeyBtn;
	[SerializeField]
	private Sprite[] TenkeySpriteRed;
	[SerializeField]
	private Sprite[] TenkeySpriteBlue;
	[SerializeField]
	private Sprite[] TenkeySpriteGreen;
	/// <summary>
	/// Set when the keypad is solved. It switches the apple item's text to the clear messages and
	/// stops GimmicItemUnDisp from restoring AppleObj[0].
	/// </summary>
	private bool tenkeyclear = false;
	[SerializeField]
	private GameObject AppleOpenObj;
	[SerializeField]
	private SpriteRenderer OpCollider;

	/// <summary>
	/// Set by ApplePenAnime, and makes the box item view show text 282 instead of 281.
	/// </summary>
	private bool applepen = false;
	private bool[] boxshoescover = new bool[2];

	/// <summary>
	/// Holds one index per slot. All four slots wrap at TenkeySpriteRed.Length, so the blue and
	/// green arrays must be at least that long.
	/// </summary>
	private int[] StoreInt = new int[4];
	/// <summary>
	/// With at least five sprites per colour and starting from zeros, matching this target takes
	/// four, three, one and one presses.
	/// </summary>
	private int[] ClearCheckInt = new int[4]{4,3,1,1};
	
	/// Start/////////////////
	
	// Use this for initialization
	public override void Awake () {
		base.Awake ();
	}
	
	public override void Start () {
		base.Start ();
		
		stage_group.GetGimmicEvent ("PCOpen").DownEvent = PCOpenTap;
		gimmic_group.GetGimmicEvent ("BoxShoesHimo").DownEvent = BoxShoesHimoTap;
		gimmic_item_group.GetGimmicEvent ("Apple0").DownEvent = AppleTap0;
		gimmic_item_group.GetGimmicEvent ("AppleOpen").DownEvent = AppleOpenTap;
		gimmic_item_group.GetGimmicEvent ("TenkeyBtn0").DownEvent = TenkeyBtnPush0;
		gimmic_item_group.GetGimmicEvent ("TenkeyBtn1").DownEvent = TenkeyBtnPush1;
		gimmic_item_group.GetGimmicEvent ("TenkeyBtn2").DownEvent = TenkeyBtnPush2;
		gimmic_item_group.GetGimmicEvent ("TenkeyBtn3").DownEvent = TenkeyBtnPush3;
		gimmic_group.GetGimmicEvent ("Item0").DownEvent = ItemGet0;
		gimmic_group.GetGimmicEvent ("Item1").DownEvent = ItemGet1;
		gimmic_item_group.GetGimmicEvent ("Item2").DownEvent = ItemGet2;
		gimmic_item_group.GetGimmicEvent ("Item3").DownEvent = ItemGet3;
		gimmic_group.GetGimmicEvent ("MonitorBtn0").DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent ("MonitorBtn1").DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent ("MonitorBtn2").DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent ("MonitorBtn3").DownEvent = MonitorBtnTap;
	}
	private void MonitorBtnTap () {
		AudioController.Play("クリック");
	}


		
	public override void StartFeadEnd(){
		NGUIManager.Instance.TextDisp (271, 7);	
	}
	
	/// <summary>
	/// Chains the intro. Closing 271 shows 272, and closing 272 shows 273. Closing 273 fades the
	/// overlay in, which then shows 274. Closing 274 fades it out, which shows 275 and then 276,
	/// and closing 276 unhides and enables the left and right buttons. Closing 283 deletes the
	/// paper and shows 284, and closing 284 starts the clear animation. Each step advances only
	/// because the previous text's close opens the next one.
	/// </summary>
	public override void TextUnDisp(int OldTextNo){
		if(OldTextNo == 271){
			NGUIManager.Instance.TextDisp (272, 7);
		}
		
		if(OldTextNo == 272){
			NGUIManager.Instance.TextDisp (273, 6);
		}
				
		if(OldTextNo == 273){
			StartCoroutine(OpColliderDisp());
		}
		
		if(OldTextNo == 274){
			StartCoroutine (OpColliderUnDisp());
		}
		
		
		if(OldTextNo == 275){
			NGUIManager.Instance.TextDisp (276, 7);	
		}
		
		if(OldTextNo == 276){
			toolB.LeftBtn.GetComponent<Collider2D> ().enabled = true;
			toolB.RightBtn.GetComponent<Collider2D> ().enabled = true;
			toolB.LeftBtn.GetComponent<UISprite> ().enabled = true;
			toolB.RightBtn.GetComponent<UISprite> ().enabled = true;
		}
		
		if(OldTextNo == 283){
			NGUIManager.Instance.ItemDelete ("item_paper_s");
			NGUIManager.Instance.TextDisp (284, 6);		
		}
		
		if(OldTextNo == 284){
			StartCoroutine(ClearBtnAnime());
		}
	}
		
	/// <summary>
	/// Raises OpCollider's alpha from 0 to 1 over half a second, with Lerp clamping the last frame.
	/// It then shows text 274, passing only the text number.
	/// </summary>
	IEnumerator OpColliderDisp(){
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.5f;
		
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp (0,1,diff/interval);
			OpCollider.SetColor(alpha);
			yield return null;
		}
		
		NGUIManager.Instance.TextDisp (274);
	}
	
	/// <summary>
	/// Fades OpCollider back to 0 and deactivates it only afterwards. Text 275 then continues the
	/// chain.
	/// </summary>
	IEnumerator OpColliderUnDisp(){
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.5f;
		
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp (1,0,diff/interval);
			OpCollider.SetColor(alpha);
			yield return null;
		}
		
		OpCollider.gameObject.SetActive (false);
		
		NGUIManager.Instance.TextDisp (275, 7);
	}
	
	/// <summary>
	/// Sets the flag and immediately shows one of texts 131 to 133, passing the offset 0 to 2 as
	/// the second argument. Keypad and close button colliders stay disabled for the half-second
	/// wait. After that, AppleObj[1] is hidden and Item[2] becomes visible and tappable.
	/// </summary>
	IEnumerator TenkeyCleraAnime(){
		tenkeyclear = true;
		int ram = Random.Range (131, 134);
		NGUIManager.Instance.TextDisp (ram, ram - 131);
		
		toolB.TextCloseBtn.GetComponent<Collider2D> ().enabled = false;
		for(int i = 0; i < TenkeyBtn.Length; i++){
			TenkeyBtn [i].GetComponent<Collider2D> ().enabled = false;
		}
		
		yield return new WaitForSeconds(0.5f);
		
		AppleObj [1].SetActive (false);
		
		Item[2].enabled = true;
		Item[2].GetComponent<Collider2D>().enabled = true;
		
		toolB.TextCloseBtn.GetComponent<Collider2D> ().enabled = true;
	}
	
	private void TenkeyCleraCheck(){
		int Clear = 0;
		
		for(int i = 0; i < ClearCheckInt.Length;i++){
			if(ClearCheckInt[i] == StoreInt[i]){
				Clear ++;
			}
		}
				
		if(Clear == ClearCheckInt.Length){
			AudioController.Play ("クリア");
			StartCoroutine (TenkeyCleraAnime());		
		}
	}
	
	/// <summary>
	/// Slot 0 uses the red sprites, slot 1 the blue ones, and slots 2 and 3 both use green. For
	/// example, with five sprites per colour, slot 0 reads 4 after four presses. A fifth press
	/// gives 5, which equals the length, so it wraps to 0.
	/// </summary>
	private void TenkeyBtnPush(int No){
		AudioController.Play ("クリック");
		
		StoreInt [No]++;	
		if(StoreInt [No] == TenkeySpriteRed.Length){
			StoreInt [No] = 0;
		}
		
		if(No == 0){
			TenkeyBtn [No].sprite = TenkeySpriteRed[StoreInt[No]];
		}else if(No == 1){
			TenkeyBtn [No].sprite = TenkeySpriteBlue[StoreInt[No]];
		}else{
			TenkeyBtn [No].sprite = TenkeySpriteGreen[StoreInt[No]];
		}
		
		TenkeyCleraCheck();
	}
	
	private void TenkeyBtnPush0(){
		TenkeyBtnPush (0);
	}
	private void TenkeyBtnPush1(){
		TenkeyBtnPush (1);
	}
	private void TenkeyBtnPush2(){
		TenkeyBtnPush (2);
	}
	private void TenkeyBtnPush3(){
		TenkeyBtnPush (3);
	}
	
	/// <summary>
	/// Stops and hides Shine[2] only while it is still active, so later taps just show text 278.
	/// </summary>
	private void PCOpenTap(){
		if(Shine[2].gameObject.activeSelf){
			Shine[2].Stop();
			Shine[2].gameObject.SetActive (false);
		}
		
		NGUIManager.Instance.TextDisp (278, 2);
	}
	
	/// <summary>
	/// Does nothing unless item_icon1 is the armed action item. In that case it removes the string
	/// and enables both BoxShoesCoverObj colliders.
	/// </summary>
	private void BoxShoesHimoTap(){
		if(NGUIManager.Instance.action_item && NGUIManager.Instance.action_name == "item_icon1"){
			AudioController.Play ("勇者");
			BoxShoesHimo.SetActive (false);
			BoxShoesCoverObj [0].GetComponent<Collider2D>().enabled = true;
			BoxShoesCoverObj [1].GetComponent<Collider2D>().enabled = true;
		}
	}
	
	/// <summary>
	/// Each cover tap sets its own flag. Item[0] becomes tappable once both flags are true,
	/// whichever cover was tapped first.
	/// </summary>
	public override void BoxShoesCoverTap0(){
		base.BoxShoesCoverTap0 ();
		boxshoescover [0] = true;
		
		if(boxshoescover[0] && boxshoescover[1]){
			Item[0].GetComponent<Collider2D>().enabled = true;
		}
	}
	
	public override void BoxShoesCoverTap1(){
		base.BoxShoesCoverTap1 ();
		boxshoescover [1] = true;
		
		if(boxshoescover[0] && boxshoescover[1]){
			Item[0].GetComponent<Collider2D>().enabled = true;
		}
	}
	
	/// <summary>
	/// Swaps AppleObj[0] for AppleObj[1] and shows text 280. GimmicItemUnDisp swaps them back for
	/// as long as the keypad is unsolved.
	/// </summary>
	private void AppleTap0(){
		AppleObj [0].SetActive (false);
		AppleObj [1].SetActive (true);
		NGUIManager.Instance.TextDisp (280, 0);	
	}
	
	/// <summary>
	/// Stores the name and chooses the text by progress. The apple shows 279 before the keypad is
	/// solved and a random 131 to 133 after. The box shows 281 before the pen is used and 282
	/// after.
	/// </summary>
	public override void GimmicItemDisp(string Name){	
		GimmicItemName = Name;
		
		if(Name == "item_apple_s"){
			if(!tenkeyclear){
				NGUIManager.Instance.TextDisp (279, 1);		
			}else{
				int ram = Random.Range (131, 134);
				NGUIManager.Instance.TextDisp (ram, ram - 131);
			}
		}
				
		if(Name == "item_st24_box_s"){
			if(!applepen){
				NGUIManager.Instance.TextDisp (281, 2);
			}else{
				NGUIManager.Instance.TextDisp (282, 1);
			}
		}
	}
	
	/// <summary>
	/// Clears the stored name. Closing the apple view before the keypad is solved resets it to
	/// AppleObj[0].
	/// </summary>
	public override void GimmicItemUnDisp(string Name){
		GimmicItemName = string.Empty;
		
		if(Name == "item_apple_s" && !tenkeyclear){
			AppleObj [0].SetActive (true);
			AppleObj [1].SetActive (false);
		}
	}
	
	/// <summary>
	/// Consumes the pen, hides AppleOpenObj and enables Item[3], which ItemGet3 exchanges for
	/// paper.
	/// </summary>
	private void ApplePenAnime(){
		AudioController.Play ("フタ");
		applepen = true;
		
		NGUIManager.Instance.ItemDelete ("item_st21_pen_s");
		
		AppleOpenObj.SetActive(false);
		
		Item[3].enabled = true;
		Item[3].GetComponent<Collider2D>().enabled = true;
		
		NGUIManager.Instance.TextDisp (282, 1);		
	}
	
	/// <summary>
	/// Acts only if a pushed inventory slot shows item_st21_pen_s. Any other tap does nothing.
	/// </summary>
	private void AppleOpenTap(){
		bool ItemUse = false;
		
		for(int i = 0; i< toolT.ItemBox.Length; i++){
			if(toolT.ItemPushFlg[i] && toolT.SpriteName[i] == "item_st21_pen_s"){
				ItemUse = true;
			}
		}
						
		if(ItemUse){
			ApplePenAnime();
		}
	}

	private void ItemGet0(){	
		Item[0].gameObject.SetActive(false);
		Shine[0].Stop();
		Shine[0].gameObject.SetActive (false);
		NGUIManager.Instance.ItemGet ("item_st21_pen_s");
		NGUIManager.Instance.TextDisp (277, 0);
	}
	
	private void ItemGet1(){
		Item[1].gameObject.SetActive(false);
		Shine[1].Stop();
		Shine[1].gameObject.SetActive (false);
		NGUIManager.Instance.ItemGet ("item_apple_s");
		NGUIManager.Instance.TextDisp (279,1);
	}
	
	/// <summary>
	/// Exchanges the apple for the box item. Item[2] only becomes visible and tappable once the
	/// keypad is solved.
	/// </summary>
	private void ItemGet2(){
		Item[2].gameObject.SetActive(false);
		NGUIManager.Instance.ItemDelete ("item_apple_s");
		NGUIManager.Instance.ItemGet ("item_st24_box_s");	
		NGUIManager.Instance.TextDisp (281, 2);
	}
	
	/// <summary>
	/// Locks the item box colliders and exchanges the box for paper. Closing text 283 then drives
	/// the final chain in TextUnDisp.
	/// </summary>
	private void ItemGet3(){
		ItemBoxColliderFlase();
		Item[3].gameObject.SetActive(false);
		
		NGUIManager.Instance.ItemDelete ("item_st24_box_s");
		NGUIManager.Instance.ItemGet ("item_paper_s");
		NGUIManager.Instance.TextDisp (283, 7);
	}
}
