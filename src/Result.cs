/*
 * Plays the ending sequence: it fades in from black, chains Animation clips and timed dialogue
 * lines, and finishes by fading in a logo with buttons and a popup. The stored AllClear value
 * picks the branch, with "True" taking the True clips and anything else the Bad clips. Steps are
 * numbered by AnimationNo. Animation events call AnimationEnd(No), which fades BlackBG in, swaps
 * the active clip objects in AnnimationChange, fades out and starts the next step in
 * AnnimationStart. Dialogue runs on TextCnt: TextStart shows a line, and TextDisp advances it and
 * triggers steps at fixed indices.
 */
using System;
using System.Collections;
using System.Text;
using ActTransmission;
using UnityEngine;
public class Result : MonoBehaviour
{
	private bool ScreenFlg;

	[SerializeField]
	private UISprite FeadOutBG;

	[SerializeField]
	private GameObject ReviewPopUp;

	[SerializeField]
	private GameObject BadPopUp;

	[SerializeField]
	private SpriteRenderer BlackBG;

	[SerializeField]
	private Animation[] Normal;

	[SerializeField]
	private UILabel BG2Text;

	[SerializeField]
	private Animation[] True;

	[SerializeField]
	private Animation[] Bad;

	[SerializeField]
	private SpriteRenderer Bad3BG;

	[SerializeField]
	private SpriteRenderer[] Logo;

	[SerializeField]
	private UI2DSprite[] Btn;

	public UILabel Text;

	public UISprite TextBG;

	/// <summary>
	/// Index into Linetext shared by all text methods; it starts at 18 unless set in the inspector,
	/// and TrueTextStart and TrueTextEnd jump it to 29 and 53.
	/// </summary>
	public int TextCnt = 18;

	private int AnimationNo;

	/// <summary>
	/// Set the first time index 21 is reached, so that branch in TextDisp runs once.
	/// </summary>
	private bool normaltext;

	private string reviewfin = string.Empty;

	private string resulttype = string.Empty;

	private string adenable = string.Empty;

	private string interstitialmode_ = string.Empty;

	private string AllClear = string.Empty;

	/// <summary>
	/// Dialogue lines indexed by TextCnt; there are 55, so index 55 is the end point TextDisp
	/// checks for.
	/// </summary>
	private string[] Linetext = new string[]
	{
		"「艦長！見張りより報告！」",
		"「小型ボートが１艇」",
		"「9時の方向、軍艦島より出港したとのことです！」",
		"『何…!?』",
		"『搭乗者は何者か?』",
		"「それが…詳細不明」",
		"「おそらく民間用のボートであり」",
		"「何者か分からないとのことです！」",
		"『あの島にいた感染者の生き残りか？』",
		"「その可能性が高いかと…」",
		"『…』",
		"『…、…撃て』",
		"「は！?」",
		"『ボートを破壊し沈めるのだ』",
		"『隔離した軍艦島から出て来たのなら』",
		"『病原体キャリアーの可能性が極めて高い』",
		"『万が一にも日本本土の感染拡大に』",
		"『つながることがあってはならん！』",
		"『ここが水際である！』",
		"『可能性は排除されねばならない！』",
		"『撃て！！』",
		"「ハッ!」",
		"ドォオオ・・・ン!!",
		"ドゴォオオン!!!",
		"「艦長…」",
		"「ボートへの着弾と沈没を確認しました!」",
		"『よろしい』",
		"『必要な犠牲だったのだ』",
		"『必要な、な…』",
		"「艦長！通信室より報告！」",
		"「先程ボートの搭乗者と思しき人物より」",
		"「無線がありました！」",
		"『何！？』",
		"『で何と言っている!?』",
		"「ハッ！自分はウイルスの抗体をもっており、」",
		"「それを元に血清剤が作れること」",
		"「自らを保護し日本本土へ至急」",
		"「送り届けて欲しい旨を申しておりました！」",
		"『本当か！?』",
		"『感染者の自暴自棄による嘘ではあるまいな!?』",
		"「ハッ！前回の隔離移送から」",
		"「6日を経過していること」",
		"「陰性の検査結果も所持とのことなので」",
		"「一先ず確保してみることが賢明かと…」",
		"『…分かった。』",
		"『総員！配置につけ！』",
		"『この艦は今からボートの確保に向かう！』",
		"『各員感染の危険に十分注意せよ！』",
		"「ハッ!」",
		"ハァハァ",
		"「おーい！もう少しだ！がんばれ！』",
		"ン！ググググ…！",
		"「がんばれ！いいぞ！」",
		"「よし！確保ー！確保」",
		"「引き上げてくれーっ！！」"
	};

	private void Awake()
	{
		this.adenable = PlayerPrefs.GetString("adenable", "adon");
		string @string = PlayerPrefs.GetString("interstitialmode", string.Empty);
		// Only the part before the first comma is kept as the interstitial mode; a value with no
		// comma leaves the mode empty, so OnApplicationPause shows no interstitial.
		bool flag = @string.IndexOf(",") >= 0;
		if (flag)
		{
			string[] array = @string.Split(new char[]
			{
				','
			});
			this.interstitialmode_ = array[0];
		}
	}

	private void Start()
	{
		bool flag = Singleton<AdManager>.Instance != null;
		if (flag)
		{
			Singleton<AdManager>.Instance.BannerShow("上段バナー");
			Singleton<AdManager>.Instance.BannerShow("下段バナー");
		}
		// Anything other than the exact string True, including the missing-key default, takes the
		// Bad branch throughout.
		this.AllClear = PlayerPrefs.GetString("AllClear", "Bad");
		bool flag2 = this.AllClear == "True";
		if (flag2)
		{
			PostData[] postName = new PostData[]
			{
				new PostData("true", this.AllClear)
			};
			// Sends one log entry keyed true or bad with the AllClear value; it runs alongside the
			// fade, which does not wait for it.
			base.StartCoroutine(DataTransmission.LogToServer(false, postName));
		}
		else
		{
			PostData[] postName2 = new PostData[]
			{
				new PostData("bad", this.AllClear)
			};
			base.StartCoroutine(DataTransmission.LogToServer(false, postName2));
		}
		base.StartCoroutine(this.FeadOut());
	}

	private IEnumerator FeadIn(string SeceneName)
	{
		this.FeadOutBG.color = new Color(0f, 0f, 0f, 0f);
		this.FeadOutBG.SetActive(true);
		float starttime = Time.timeSinceLevelLoad;
		float dif = Time.timeSinceLevelLoad - starttime;
		float interbal = 0.5f;
		// Loops while elapsed time is within the interval; Mathf.Lerp clamps its factor, so the
		// last frame, slightly past 0.5 s, sets full opacity before the scene loads.
		while (dif <= interbal)
		{
			dif = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(0f, 1f, dif / interbal);
			this.FeadOutBG.SetColor(alpha);
			yield return null;
		}
		Application.LoadLevel(SeceneName);
		yield break;
	}

	private IEnumerator BG2AnimationStart()
	{
		float starttime = Time.timeSinceLevelLoad;
		float dif = Time.timeSinceLevelLoad - starttime;
		float interbal = 1f;
		// Fades the BG2 text in over 1 s, holds it 2 s and fades it out over 1 s, then hands off
		// to step 3 through AnimationEnd.
		while (dif <= interbal)
		{
			dif = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(0f, 1f, dif / interbal);
			this.BG2Text.SetColor(alpha);
			yield return null;
		}
		yield return new WaitForSeconds(2f);
		starttime = Time.timeSinceLevelLoad;
		dif = Time.timeSinceLevelLoad - starttime;
		while (dif <= interbal)
		{
			dif = Time.timeSinceLevelLoad - starttime;
			float alpha2 = Mathf.Lerp(1f, 0f, dif / interbal);
			this.BG2Text.SetColor(alpha2);
			yield return null;
		}
		this.AnimationEnd(3);
		yield break;
	}

	public void TrueTextStart()
	{
		this.TextCnt = 29;
		this.TextStart(this.TextCnt);
	}

	public void TrueAnime2End()
	{
		this.AnimationNo = 5;
		this.AnimationEnd(this.AnimationNo);
	}

	public void TrueTextEnd()
	{
		this.TextCnt = 53;
		this.TextStart(this.TextCnt);
	}

	/// <summary>
	/// Shows Linetext[TextCnt]; the line is chosen by TextCnt, not by the No argument.
	/// </summary>
	public void TextStart(int No)
	{
		bool flag = !this.Text.gameObject.activeSelf;
		if (flag)
		{
			this.Text.gameObject.SetActive(true);
		}
		// Display time is 0.2 s per character, plus 0.5 s under 10 characters and another 0.5 s
		// under 6; e.g. 5 characters give 1.0 + 0.5 + 0.5 = 2.0 s, and 12 give 2.4 s.
		float time = (float)this.Linetext[this.TextCnt].Length * 0.2f;
		bool flag2 = this.Linetext[this.TextCnt].Length < 10;
		if (flag2)
		{
			time += 0.5f;
			bool flag3 = this.Linetext[this.TextCnt].Length < 6;
			if (flag3)
			{
				time += 0.5f;
			}
		}
		// Index 11 turns the text backdrop on and index 12 turns it off again.
		bool flag4 = this.TextCnt == 11;
		if (flag4)
		{
			this.TextBG.gameObject.SetActive(true);
		}
		bool flag5 = this.TextCnt == 12;
		if (flag5)
		{
			this.TextBG.gameObject.SetActive(false);
		}
		this.Text.text = this.Linetext[this.TextCnt];
		base.StartCoroutine(this.TextDisp(this.TextCnt, time));
	}

	private IEnumerator TextDisp(int textno, float time)
	{
		// After the wait, TextCnt advances and fixed indices are checked. 21 branches to the True1
		// clip or step 7, 24 starts step 9 and 29 step 10. 49 plays True2, 53 stops the chain
		// until TrueTextEnd resumes it, and 55, past the last line, fades in the logo. Otherwise
		// the next line is shown.
		yield return new WaitForSeconds(time);
		textno++;
		this.TextCnt = textno;
		bool flag = !this.normaltext && this.TextCnt == 21;
		if (flag)
		{
			this.normaltext = true;
			bool flag2 = this.AllClear == "True";
			if (flag2)
			{
				this.Text.gameObject.SetActive(false);
				this.True[0].Play("True1");
			}
			else
			{
				this.Text.gameObject.SetActive(false);
				this.AnimationEnd(7);
			}
		}
		else
		{
			bool flag3 = this.TextCnt == 24;
			if (flag3)
			{
				this.AnimationEnd(9);
				this.Text.gameObject.SetActive(false);
			}
			else
			{
				bool flag4 = this.TextCnt == 29;
				if (flag4)
				{
					this.AnimationEnd(10);
					this.Text.gameObject.SetActive(false);
				}
				else
				{
					bool flag5 = this.TextCnt == 49;
					if (flag5)
					{
						this.True[0].Play("True2");
						this.Text.gameObject.SetActive(false);
					}
					else
					{
						bool flag6 = this.TextCnt == 50;
						if (flag6)
						{
							// At index 50 the second True clip starts and the line is still shown,
							// because this branch falls through.
							this.True[1].Play();
						}
						bool flag7 = this.TextCnt == 53;
						if (flag7)
						{
							yield break;
						}
						bool flag8 = this.TextCnt == 55;
						if (flag8)
						{
							base.StartCoroutine(this.LogoFeadWait(0));
							this.Text.gameObject.SetActive(false);
						}
						else
						{
							this.TextStart(this.TextCnt);
						}
					}
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Starts step AnimationNo by playing a clip, running the BG2 fade or resuming dialogue at
	/// TextCnt; steps 5, 8 and 9 show text, and step 6 does nothing.
	/// </summary>
	private void AnnimationStart()
	{
		// Step 0 is reached from FeadOut at scene start and plays Normal[0].
		bool flag = this.AnimationNo <= 1;
		if (flag)
		{
			this.Normal[this.AnimationNo].Play();
		}
		bool flag2 = this.AnimationNo == 2;
		if (flag2)
		{
			base.StartCoroutine(this.BG2AnimationStart());
		}
		bool flag3 = this.AnimationNo == 3;
		if (flag3)
		{
			this.Normal[this.AnimationNo].Play();
		}
		bool flag4 = this.AnimationNo == 4;
		if (flag4)
		{
			bool flag5 = this.AllClear == "True";
			if (flag5)
			{
				AudioController.Play("艦内");
				this.True[0].Play();
			}
			else
			{
				AudioController.Play("艦内");
				this.Bad[0].Play();
			}
		}
		bool flag6 = this.AnimationNo == 5;
		if (flag6)
		{
			this.TextStart(this.TextCnt);
		}
		bool flag7 = this.AnimationNo == 7;
		if (flag7)
		{
			this.Bad[1].Play();
		}
		bool flag8 = this.AnimationNo == 8;
		if (flag8)
		{
			AudioController.Play("ゴゴゴ");
			this.Bad[2].Play();
			this.TextStart(this.TextCnt);
		}
		bool flag9 = this.AnimationNo == 9;
		if (flag9)
		{
			this.TextStart(this.TextCnt);
		}
	}

	/// <summary>
	/// Entry point for animation events and text milestones: step 10 shows Bad3BG and fades in the
	/// second logo directly, while every other step goes through the BlackBG fade that swaps clips.
	/// </summary>
	public void AnimationEnd(int No)
	{
		this.AnimationNo = No;
		Debug.Log("アニメーション終了 ==" + this.AnimationNo);
		bool flag = this.AnimationNo == 8;
		if (flag)
		{
			this.Text.gameObject.SetActive(false);
		}
		bool flag2 = this.AnimationNo == 10;
		if (flag2)
		{
			this.Bad3BG.enabled = true;
			base.StartCoroutine(this.LogoFeadWait(1));
		}
		else
		{
			base.StartCoroutine(this.BlackBGFead());
		}
	}

	private IEnumerator BlackBGFead()
	{
		this.BlackBG.color = new Color(0f, 0f, 0f, 0f);
		float starttime = Time.timeSinceLevelLoad;
		float dif = Time.timeSinceLevelLoad - starttime;
		float interbal = 1f;
		while (dif <= interbal)
		{
			dif = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(0f, 1f, dif / interbal);
			this.BlackBG.SetColor(alpha);
			yield return null;
		}
		// Clip objects are swapped while the screen is fully black, so the change is hidden.
		this.AnnimationChange();
		// For step 7 the current line is shown for 1 s on black, and TextCnt advances past it
		// before the fade back.
		bool flag = this.AnimationNo == 7;
		if (flag)
		{
			this.Text.text = this.Linetext[this.TextCnt];
			this.TextCnt++;
			this.Text.gameObject.SetActive(true);
			yield return new WaitForSeconds(1f);
			this.Text.gameObject.SetActive(false);
		}
		yield return new WaitForSeconds(0.25f);
		starttime = Time.timeSinceLevelLoad;
		dif = Time.timeSinceLevelLoad - starttime;
		while (dif <= interbal)
		{
			dif = Time.timeSinceLevelLoad - starttime;
			float alpha2 = Mathf.Lerp(1f, 0f, dif / interbal);
			this.BlackBG.SetColor(alpha2);
			yield return null;
		}
		this.AnnimationStart();
		yield break;
	}

	/// <summary>
	/// Deactivates the previous step's clip object and activates the next one; for steps up to 3 it
	/// reads Normal[AnimationNo - 1], so it expects at least 1 there.
	/// </summary>
	private void AnnimationChange()
	{
		Debug.Log("アニメーション切り替え ==" + this.AnimationNo);
		bool flag = this.AnimationNo <= 3;
		if (flag)
		{
			this.Normal[this.AnimationNo - 1].Stop();
			this.Normal[this.AnimationNo - 1].gameObject.SetActive(false);
			this.Normal[this.AnimationNo].gameObject.SetActive(true);
		}
		bool flag2 = this.AnimationNo == 4;
		if (flag2)
		{
			this.Normal[3].Stop();
			this.Normal[3].gameObject.SetActive(false);
			bool flag3 = this.AllClear == "True";
			if (flag3)
			{
				this.True[0].gameObject.SetActive(true);
			}
			else
			{
				this.Bad[0].gameObject.SetActive(true);
			}
		}
		bool flag4 = this.AnimationNo == 5;
		if (flag4)
		{
			AudioController.Stop("艦内");
			this.True[0].Stop();
			this.True[0].gameObject.SetActive(false);
			this.True[1].gameObject.SetActive(true);
		}
		bool flag5 = this.AnimationNo == 7;
		if (flag5)
		{
			AudioController.Stop("艦内");
			this.Bad[0].Stop();
			this.Bad[0].gameObject.SetActive(false);
			this.Bad[1].gameObject.SetActive(true);
		}
		bool flag6 = this.AnimationNo == 8;
		if (flag6)
		{
			this.Bad[1].Stop();
			this.Bad[1].gameObject.SetActive(false);
			this.Bad[2].gameObject.SetActive(true);
		}
		bool flag7 = this.AnimationNo == 9;
		if (flag7)
		{
			AudioController.Play("艦内");
			this.Bad[2].Stop();
			this.Bad[2].gameObject.SetActive(false);
			this.Bad[3].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Shows the current line with no timer and advances TextCnt, so the next TextStart shows the
	/// following line.
	/// </summary>
	public void ShootStart()
	{
		this.Text.text = this.Linetext[this.TextCnt];
		this.TextCnt++;
		this.Text.gameObject.SetActive(true);
	}

	private IEnumerator FeadOut()
	{
		// One frame passes before the 1 s fade from black starts; step 0 then begins.
		yield return null;
		float starttime = Time.timeSinceLevelLoad;
		float dif = Time.timeSinceLevelLoad - starttime;
		float interbal = 1f;
		while (dif <= interbal)
		{
			dif = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(1f, 0f, dif / interbal);
			this.FeadOutBG.SetColor(alpha);
			yield return null;
		}
		this.FeadOutBG.SetActive(false);
		this.AnnimationStart();
		yield break;
	}

	private IEnumerator LogoFeadWait(int no)
	{
		// Logo index 0 comes from the end of dialogue and index 1 from step 10; both wait 0.25 s
		// before the 2 s fade.
		yield return new WaitForSeconds(0.25f);
		base.StartCoroutine(this.LogoFead(no));
		yield break;
	}

	private IEnumerator LogoFead(int No)
	{
		float starttime = Time.timeSinceLevelLoad;
		float dif = Time.timeSinceLevelLoad - starttime;
		float interbal = 2f;
		while (dif <= interbal)
		{
			dif = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(0f, 1f, dif / interbal);
			this.Logo[No].SetColor(alpha);
			// Three buttons are faded here by fixed index, while the collider loop below covers
			// every entry of Btn.
			this.Btn[0].color = new Color(1f, 1f, 1f, alpha);
			this.Btn[1].color = new Color(1f, 1f, 1f, alpha);
			this.Btn[2].color = new Color(1f, 1f, 1f, alpha);
			yield return null;
		}
		yield return new WaitForSeconds(0.25f);
		// Buttons become clickable only after the fade and a 0.25 s pause.
		for (int i = 0; i < this.Btn.Length; i++)
		{
			this.Btn[i].GetComponent<Collider2D>().enabled = true;
		}
		bool flag = this.AllClear == "True";
		if (flag)
		{
			this.ReviewPopUpDisp();
		}
		else
		{
			this.PopupDisp();
		}
		yield break;
	}

	public void PopupDisp()
	{
		this.BadPopUp.SetActive(true);
	}

	public void PopupUnDisp()
	{
		AudioController.Play("ボタン");
		this.BadPopUp.SetActive(false);
	}

	public void ReviewPopUpDisp()
	{
		this.ReviewPopUp.SetActive(true);
	}

	public void ReviewPopUpUnDisp()
	{
		AudioController.Play("ボタン");
		this.ReviewPopUp.SetActive(false);
	}

	public void SceneChange(string scene_name)
	{
		base.StartCoroutine(this.FeadIn(scene_name));
	}

	public void ReviewPush()
	{
		AudioController.Play("ボタン");
		PlayerPrefs.SetString("ReviewFin", "Fin");
		string @string = PlayerPrefs.GetString("reviewurl");
		Application.OpenURL(@string);
	}

	public void BtnTweetPush()
	{
		AudioController.Play("ボタン");
	}

	public void BtnLinePush()
	{
		AudioController.Play("ボタン");
		string @string = PlayerPrefs.GetString("lineurl", string.Empty);
		// Builds a fixed share message around the stored lineurl value and URL-escapes it into a
		// message share link.
		string str = "『脱出ニート』→" + @string + "魔王が来るまで時間が無い⁈\nゲームから現れた勇者たちと一緒に魔王を倒すため、就職活動をしよう！";
		string text = "http://line.me/R/msg/text/?" + WWW.EscapeURL(str);
		Application.OpenURL(text);
	}

	private void OnApplicationPause(bool Pause)
	{
		// Interstitials show only on resume (Pause false), with an AdManager present and ads
		// enabled; the mode picks the nend or goodad call, and any other mode shows nothing.
		bool flag = !Pause && Singleton<AdManager>.Instance != null && this.adenable == "adon";
		if (flag)
		{
			bool flag2 = this.interstitialmode_ == "nend";
			if (flag2)
			{
				Singleton<AdManager>.Instance.NendInterstitialShow();
			}
			bool flag3 = this.interstitialmode_ == "goodad";
			if (flag3)
			{
				Singleton<AdManager>.Instance.GoodAdShow();
			}
		}
	}
}
