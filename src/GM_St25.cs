/*
 * Runs one puzzle stage: Start binds named gimmick taps to handlers, and TextUnDisp moves a chain
 * of numbered texts forward, choosing the next text and side effects from the number that just
 * closed. The player picks up a memo and a smartphone, enters a seven-key sequence on the
 * telephone, and then sets four dials on the ten-key panel. The dial result is stored in END, and
 * this one flag later chooses between the ending that fades in Happy and the ending that runs
 * BadAnimation. Every animation here is a coroutine that lerps alpha or scale from
 * Time.timeSinceLevelLoad.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Overrides GM_Base hooks and uses base members such as toolB, FeadBG, FeadCollider and the three
/// gimmick groups.
/// </summary>
public class GM_St25 : GM_Base {

	[SerializeField]
	GameObject	Toolbar_TObj;

	[SerializeField]
	Animation[] Shine;

	[SerializeField]
	SpriteRenderer[] Item;

	//メモ
	[SerializeField]
	GameObject[] MemoObj;

	//PC
	[SerializeField]
	GameObject PCBtn;
	[SerializeField]
	SpriteRenderer PCText;
	/// <summary>
	/// Toggled by PCBtnTap. Its current value, not the coroutine argument, sets the fade direction
	/// in PCTextAnime.
	/// </summary>
	bool pcbtn;

	//電話機
	[SerializeField]
	GameObject	TelephoneBase;

	[SerializeField]
	GameObject[] TelephoneBtn;
	/// <summary>
	/// Telephone keys in the order they were entered. Cnt is the next free slot, and the seven
	/// slots match ClearCheckString one for one.
	/// </summary>
	string[] StoreString = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
	/// <summary>
	/// Its length is the exact number of keys that must be entered before TelephoneCleraCheck can
	/// pass.
	/// </summary>
	string[] ClearCheckString = { "A", "A", "A", "1", "2", "3", "1" };
	/// <summary>
	/// Number of telephone keys entered so far. It goes back to 0 after a failed check, or when a
	/// key is pressed while the buffer is full.
	/// </summary>
	int Cnt;

	//テンキー
	[SerializeField]
	GameObject	TenkeyBase;

	[SerializeField]
	GameObject[] TenkeyBtn;

	[SerializeField]
	SpriteRenderer[] TenkeyNo;

	[SerializeField]
	Sprite[] TenkeySprite;
	/// <summary>
	/// Current index of each of the four dials. The same value picks the sprite from TenkeySprite.
	/// </summary>
	int[] StoreInt = new int[4];
	/// <summary>
	/// Dial i must show index ClearCheckInt[i] for END to be set.
	/// </summary>
	int[] ClearCheckInt = { 5, 7, 2, 9 };

	//アイテム
	[SerializeField]
	GameObject	ItemSumaho;

	[SerializeField]
	GameObject	Item1Dummy;

	//操作防止
	[SerializeField]
	SpriteRenderer OpCollider;

	/// <summary>
	/// Set only by TenkeyCleraCheck, and nothing in this class clears it. It picks text 300 or 301
	/// and, at text 307, the happy or bad branch.
	/// </summary>
	bool END;

	//マム
	[SerializeField]
	GameObject	MAMUp;

	[SerializeField]
	SpriteRenderer Mao;
	[SerializeField]
	SpriteRenderer[] MaoTea;
	[SerializeField]
	SpriteRenderer Neet;
	[SerializeField]
	SpriteRenderer Neetkob;
	[SerializeField]
	SpriteRenderer Game;

	[SerializeField]
	UI2DSprite Happy;
	[SerializeField]
	GameObject[] HappyText;
	[SerializeField]
	GameObject HappyTitle;
	[SerializeField]
	GameObject HappyFrame;

	[SerializeField]
	UI2DSprite Bad;
	[SerializeField]
	UI2DSprite BadKob;
	[SerializeField]
	UI2DSprite BadLogo;
	[SerializeField]
	UI2DSprite BadTitle;

	// Use this for initialization
	public override void Awake () {
		base.Awake();
	}

	// Use this for initialization
	public override void Start () {
		base.Start();
		// Start binds each named gimmick across three groups. All four monitor buttons share
		// MonitorBtnTap, which only plays a click.
		stage_group.GetGimmicEvent("PCOpen").	DownEvent	= PCOpenTap;
		gimmic_item_group.GetGimmicEvent("MemoTop").		DownEvent	= MemoTopTap;
		gimmic_item_group.GetGimmicEvent("MemoBottom").	DownEvent	= MemoBottomTap;
		gimmic_group.GetGimmicEvent("PCBtn").				DownEvent	= PCBtnTap;
		gimmic_item_group.GetGimmicEvent("TelephoneBtn0").	DownEvent	= TelephoneBtnPush0;
		gimmic_item_group.GetGimmicEvent("TelephoneBtn1").	DownEvent	= TelephoneBtnPush1;
		gimmic_item_group.GetGimmicEvent("TelephoneBtn2").	DownEvent	= TelephoneBtnPush2;
		gimmic_item_group.GetGimmicEvent("TelephoneBtn3").	DownEvent	= TelephoneBtnPush3;
		gimmic_item_group.GetGimmicEvent("TelephoneBtn4").	DownEvent	= TelephoneBtnPush4;
		gimmic_item_group.GetGimmicEvent("TelephoneBtn5").	DownEvent	= TelephoneBtnPush5;
		gimmic_item_group.GetGimmicEvent("TelephoneBtn6").	DownEvent	= TelephoneBtnPush6;
		gimmic_item_group.GetGimmicEvent("TelephoneBtn7").	DownEvent	= TelephoneBtnPush7;
		gimmic_item_group.GetGimmicEvent("TelephoneBtn8").	DownEvent	= TelephoneBtnPush8;
		gimmic_item_group.GetGimmicEvent("TelephoneBtn9").	DownEvent	= TelephoneBtnPush9;
		gimmic_item_group.GetGimmicEvent("TelephoneBtnA").	DownEvent	= TelephoneBtnPushA;
		// The C key runs the sequence check instead of adding a key.
		gimmic_item_group.GetGimmicEvent("TelephoneBtnC").	DownEvent	= TelephoneCleraCheck;
		gimmic_group.GetGimmicEvent("TenkeyBtn0").		DownEvent	= TenkeyBtnPush0;
		gimmic_group.GetGimmicEvent("TenkeyBtn1").		DownEvent	= TenkeyBtnPush1;
		gimmic_group.GetGimmicEvent("TenkeyBtn2").		DownEvent	= TenkeyBtnPush2;
		gimmic_group.GetGimmicEvent("TenkeyBtn3").		DownEvent	= TenkeyBtnPush3;
		// OK checks the dials. It ends the ten-key scene whether or not the dials match.
		gimmic_group.GetGimmicEvent("OKBtn").				DownEvent	= TenkeyCleraCheck;

		gimmic_group.GetGimmicEvent("Item0").	DownEvent	= ItemGet0;
		gimmic_group.GetGimmicEvent("Item1").	DownEvent	= ItemGet1;
		gimmic_group.GetGimmicEvent("MonitorBtn0").	DownEvent	= MonitorBtnTap;
		gimmic_group.GetGimmicEvent("MonitorBtn1").	DownEvent	= MonitorBtnTap;
		gimmic_group.GetGimmicEvent("MonitorBtn2").	DownEvent	= MonitorBtnTap;
		gimmic_group.GetGimmicEvent("MonitorBtn3").	DownEvent	= MonitorBtnTap;
	}

	void MonitorBtnTap(){
		AudioController.Play("クリック");
	}

	/// <summary>
	/// Text 285 begins the stage chain. Closing it starts OpColliderUnDisp, which then shows 286.
	/// </summary>
	public override void StartFeadEnd() {
		NGUIManager.Instance.TextDisp(285);
	}

	/// <summary>
	/// Receives the number of the text that just closed and shows the next one. For example,
	/// closing 294 hides the toolbar arrows and shows 295, then 296, 297 and 298 follow in turn.
	/// </summary>
	public override void TextUnDisp(int OldTextNo) {
		if(OldTextNo == 285){
			StartCoroutine(OpColliderUnDisp());
		}else if(OldTextNo == 286){
			NGUIManager.Instance.TextDisp(287, 3, 0);
		}else if(OldTextNo == 287){
			NGUIManager.Instance.TextDisp(288, 3, 0);
		}else if(OldTextNo == 288){
			NGUIManager.Instance.TextDisp(289, 6, 0);
		}else if(OldTextNo == 289){
			// When the intro chain ends at 289, the left and right toolbar buttons become visible
			// and tappable. Closing 294 turns them off again for the phone scene.
			toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
			toolB.RightBtn.GetComponent<Collider2D>().enabled = true;
			toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
			toolB.RightBtn.GetComponent<UISprite>().enabled = true;
		}else if(OldTextNo == 292 && !sumahoget){
			sumahoget = true;
			NGUIManager.Instance.TextDisp(293, 3, 0);
		}else if(OldTextNo == 294){
			toolB.LeftBtn.GetComponent<Collider2D>().enabled = false;
			toolB.RightBtn.GetComponent<Collider2D>().enabled = false;
			toolB.LeftBtn.GetComponent<UISprite>().enabled = false;
			toolB.RightBtn.GetComponent<UISprite>().enabled = false;
			NGUIManager.Instance.TextDisp(295, 8, 0);
			AudioController.Play("電話ボタン");
		}else if(OldTextNo == 295){
			NGUIManager.Instance.TextDisp(296, 3, 0);
		}else if(OldTextNo == 296){
			NGUIManager.Instance.TextDisp(297, 8, 0);
		}else if(OldTextNo == 297){
			NGUIManager.Instance.TextDisp(298, 8, 0);
		}else if(OldTextNo == 298){
			NGUIManager.Instance.TextDisp(134, 3, 3);
			// Hides the text close button and opens the ten-key panel, so the player has to answer
			// the dials.
			toolB.TextCloseBtn.SetActive(false);
			TenkeyBase.SetActive(true);
		}else if(OldTextNo == 300 || OldTextNo == 301){
			AudioController.Play("チャイム");
			NGUIManager.Instance.TextDisp(302);
		}else if(OldTextNo == 302){
			NGUIManager.Instance.TextDisp(303, 4, 0);
		}else if(OldTextNo == 303){
			NGUIManager.Instance.TextDisp(304, 3, 3);
		}else if(OldTextNo == 304){
			NGUIManager.Instance.TextDisp(305, 3, 3);
		}else if(OldTextNo == 305){
			NGUIManager.Instance.TextDisp(306, 6, 0);
		}else if(OldTextNo == 306){
			MAMUp.SetActive(true);
			NGUIManager.Instance.TextDisp(307, 4, 0);
		}else if(OldTextNo == 307){
			// A solved dial puzzle follows 308–320 and ends in HappyAnimation. Otherwise the chain
			// follows 321–329 and ends in BadAnimation.
			if(END){
				NGUIManager.Instance.TextDisp(308, 3, 1);
			}else{
				NGUIManager.Instance.TextDisp(321, 3, 0);
			}
		}else if(OldTextNo == 308){
			StartCoroutine(MamTeaDisp());
			NGUIManager.Instance.TextDisp(309, 4, 0);
		}else if(OldTextNo == 309){
			NGUIManager.Instance.TextDisp(310, 4, 0);
		}else if(OldTextNo == 310){
			NGUIManager.Instance.TextDisp(311, 2, 0);
		}else if(OldTextNo == 311){
			StartCoroutine(MamUnDisp());
			NGUIManager.Instance.TextDisp(312, 1, 0);
		}else if(OldTextNo == 312){
			NGUIManager.Instance.TextDisp(313, 0, 0);
		}else if(OldTextNo == 313){
			NGUIManager.Instance.TextDisp(314, 3, 0);
		}else if(OldTextNo == 314){
			NGUIManager.Instance.TextDisp(315, 3, 2);
		}else if(OldTextNo == 315){
			Neet.enabled = false;
			NGUIManager.Instance.TextDisp(316);
		}else if(OldTextNo == 316){
			NGUIManager.Instance.TextDisp(317);
		}else if(OldTextNo == 317){
			NGUIManager.Instance.TextDisp(318);
		}else if(OldTextNo == 318){
			NGUIManager.Instance.TextDisp(319);
		}else if(OldTextNo == 319){
			StartCoroutine(GameDisp());
			NGUIManager.Instance.TextDisp(320);
		}else if(OldTextNo == 320){
			StartCoroutine(HappyAnimation());
		}else if(OldTextNo == 321){
			NGUIManager.Instance.TextDisp(322, 4, 0);
		}else if(OldTextNo == 322){
			NGUIManager.Instance.TextDisp(323, 3, 0);
		}else if(OldTextNo == 323){
			NGUIManager.Instance.TextDisp(324, 4, 0);
		}else if(OldTextNo == 324){
			NGUIManager.Instance.TextDisp(325, 3, 3);
		}else if(OldTextNo == 325){
			AudioController.Play("殴る");
			NGUIManager.Instance.TextDisp(326);
		}else if(OldTextNo == 326){
			StartCoroutine(NeetkobDisp());
			NGUIManager.Instance.TextDisp(327, 3, 2);
		}else if(OldTextNo == 327){
			NGUIManager.Instance.TextDisp(328, 6, 0);
		}else if(OldTextNo == 328){
			NGUIManager.Instance.TextDisp(329, 4, 0);
		}else if(OldTextNo == 329){
			StartCoroutine(BadAnimation());
		}
	}

	/// <summary>
	/// Hides both banners and sends StageSave to the object named SavetoSaver. Happy's collider is
	/// enabled before the fade, so it can be tapped while still fading in. Alpha rises over 2 s;
	/// for example, 1 s in gives 0.5. The last frame has diff past 2, which Lerp clamps to 1.
	/// </summary>
	IEnumerator HappyAnimation() {
		AdManager.Instance.BannerHide("下段バナー");
		AdManager.Instance.BannerHide("上段バナー");
		GameObject.Find("SavetoSaver").SendMessage("StageSave");
		Happy.gameObject.GetComponent<Collider2D>().enabled = true;
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 2;
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(0, 1, diff / interval);
			Happy.color = new Color(1, 1, 1, alpha);
			yield return null;
		}
	}

	/// <summary>
	/// Yes0 swaps HappyText[0] for HappyText[2]. Yes1 and Yes2 call a manager action and then
	/// replace the frame with the title.
	/// </summary>
	public void YesBtnPush(string Name){
		AudioController.Play("ボタン");
		if(Name == "Yes0"){
			HappyText[0].SetActive(false);
			HappyText[2].SetActive(true);
		}else if(Name == "Yes1"){
			NGUIManager.Instance.BtnReportPush();
			HappyFrame.SetActive(false);
			HappyTitle.SetActive(true);
		}else if(Name == "Yes2"){
			NGUIManager.Instance.ReviewPush();
			HappyFrame.SetActive(false);
			HappyTitle.SetActive(true);
		}
	}

	/// <summary>
	/// No0 swaps HappyText[0] for HappyText[1]. No1 and No2 close the frame without any manager
	/// call.
	/// </summary>
	public void NoBtnPush(string Name){
		AudioController.Play("ボタン");
		if(Name == "No0"){
			HappyText[0].SetActive(false);
			HappyText[1].SetActive(true);
		}else if(Name == "No1" || Name == "No2"){
			HappyFrame.SetActive(false);
			HappyTitle.SetActive(true);
		}
	}

	/// <summary>
	/// Runs in three phases. First FeadBG fades to opaque over 1 s. Then, after a sound, MAMUp is
	/// hidden and there is a 2 s wait. Bad then fades in while FeadBG fades out. Finally BadKob,
	/// BadLogo and BadTitle fade in.
	/// </summary>
	IEnumerator BadAnimation() {
		AdManager.Instance.BannerHide("下段バナー");
		AdManager.Instance.BannerHide("上段バナー");
		FeadCollider.SetActive(true);
		FeadBG.SetActive(true);
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 1;
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(0, 1, diff / interval);
			FeadBG.SetColor(alpha);
			yield return null;
		}
		AudioController.Play("連打");
		MAMUp.SetActive(false);
		yield return new WaitForSeconds(2);
		// The Bad collider becomes active before Bad is visible, so taps on it work during the
		// cross-fade.
		Bad.gameObject.GetComponent<Collider2D>().enabled = true;
		starttime = Time.timeSinceLevelLoad;
		diff = Time.timeSinceLevelLoad - starttime;
		interval = 1;
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(1, 0, diff / interval);
			float alpha1 = Mathf.Lerp(0, 1, diff / interval);
			Bad.color = new Color(1, 1, 1, alpha1);
			FeadBG.SetColor(alpha);
			yield return null;
		}

		FeadCollider.SetActive(false);
		FeadBG.SetActive(false);
		starttime = Time.timeSinceLevelLoad;
		diff = Time.timeSinceLevelLoad - starttime;
		interval = 1;
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(0, 1, diff / interval);
			BadKob.color = new Color(1, 1, 1, alpha);
			BadLogo.color = new Color(1, 1, 1, alpha);
			BadTitle.color = new Color(1, 1, 1, alpha);
			yield return null;
		}
		// The title is made tappable only after its fade completes.
		BadTitle.GetComponent<Collider2D>().enabled = true;
	}

	public override void NeetTap() {
		NGUIManager.Instance.TextDisp(293, 3, 0);
	}

	/// <summary>
	/// Scales Neetkob from 0 to 1 over 0.5 s; for example, 0.25 s in gives a scale of 0.5.
	/// </summary>
	IEnumerator NeetkobDisp(){
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.5f;
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			float scale = Mathf.Lerp(0, 1, diff / interval);
			Neetkob.transform.localScale = new Vector3(scale , scale, 1);
			yield return null;
		}
	}

	IEnumerator GameDisp(){
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 1;
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(0, 1, diff / interval);
			Game.SetColor(alpha);
			yield return null;
		}
	}

	/// <summary>
	/// Fades Mao and both MaoTea sprites out together over 1 s. MamTeaDisp only fades the two
	/// MaoTea sprites in.
	/// </summary>
	IEnumerator MamUnDisp(){
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 1;
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(1, 0, diff / interval);
			Mao.SetColor(alpha);
			MaoTea[0].SetColor(alpha);
			MaoTea[1].SetColor(alpha);
			yield return null;
		}
	}

	IEnumerator MamTeaDisp(){
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.5f;
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(0, 1, diff / interval);
			MaoTea[0].SetColor(alpha);
			MaoTea[1].SetColor(alpha);
			yield return null;
		}
	}

	/// <summary>
	/// Fades the input-blocking overlay out over 0.5 s and then deactivates it. Text 286 waits
	/// until the overlay is gone.
	/// </summary>
	IEnumerator OpColliderUnDisp() {
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.5f;
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(1, 0, diff / interval);
			OpCollider.SetColor(alpha);
			yield return null;
		}
		OpCollider.gameObject.SetActive(false);
		NGUIManager.Instance.TextDisp(286, 3, 0);
	}

	/// <summary>
	/// Dial colliders are disabled first, so values cannot change while the screen fades.
	/// </summary>
	IEnumerator TenkeyCleraAnime() {
		for(int i = 0; i < TenkeyBtn.Length; i++){
			TenkeyBtn[i].GetComponent<Collider2D>().enabled = false;
		}
		FeadCollider.SetActive(true);
		FeadBG.SetActive(true);
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 2;
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(0, 1, diff / interval);
			FeadBG.SetColor(alpha);
			yield return null;
		}
		// These objects are hidden and the stage moves while FeadBG is fully opaque, so the
		// changes are not visible. The memo item is also removed from the inventory here.
		OpCollider.SetActive(false);
		TenkeyBase.SetActive(false);
		Toolbar_TObj.SetActive(false);
		NGUIManager.Instance.TextUnDisp();
		Shine[0].Stop();
		Shine[0].gameObject.SetActive(false);
		NGUIManager.Instance.ItemDelete("item_st25_memo_s");

		toolB.ForcingStageMove(2);
		starttime = Time.timeSinceLevelLoad;
		diff = Time.timeSinceLevelLoad - starttime;
		interval = 1;
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(1, 0, diff / interval);
			FeadBG.SetColor(alpha);
			yield return null;
		}
		FeadCollider.SetActive(false);
		FeadBG.SetActive(false);

		// Runs after the fade back in, so the text appears on the new stage.
		if(END){
			NGUIManager.Instance.TextDisp(300);
		}else{
			NGUIManager.Instance.TextDisp(301);
		}
	}

	/// <summary>
	/// Counts the positions where the dial matches. For example, {5,7,2,9} gives 4 and sets END,
	/// while {5,7,2,0} gives 3 and leaves END unchanged. The animation starts in both cases.
	/// </summary>
	void TenkeyCleraCheck(){
		AudioController.Play("クリック");
		int CheckCnt = 0;
		for(int i = 0;i < ClearCheckInt.Length;i++){
			if(ClearCheckInt[i] == StoreInt[i]){
				CheckCnt ++;
			}
		}
		if(CheckCnt == ClearCheckInt.Length){
			END = true;
		}
		StartCoroutine(TenkeyCleraAnime());
	}

	/// <summary>
	/// Each press moves the dial one step and wraps to 0 when it reaches TenkeySprite.Length. With
	/// 10 sprites, index 9 becomes 0.
	/// </summary>
	void TenkeyBtnPush(int No){
		AudioController.Play("テンキー");
		StoreInt[No]++;
		if(StoreInt[No] == TenkeySprite.Length){
			StoreInt[No] = 0;
		}
		TenkeyNo[No].sprite = TenkeySprite[StoreInt[No]];
	}

	void TenkeyBtnPush0(){
		TenkeyBtnPush(0);
	}

	void TenkeyBtnPush1(){
		TenkeyBtnPush(1);
	}

	void TenkeyBtnPush2(){
		TenkeyBtnPush(2);
	}

	void TenkeyBtnPush3(){
		TenkeyBtnPush(3);
	}

	/// <summary>
	/// Passes only when exactly seven keys were entered and each one equals its ClearCheckString
	/// entry. Fewer keys or any mismatch clears the buffer and shows 299.
	/// </summary>
	void TelephoneCleraCheck(){
		AudioController.Play("デジタルテンキー");
		if(Cnt == ClearCheckString.Length){
			int CheckCnt = 0;
			for(int i = 0;i < ClearCheckString.Length;i++){
				if(ClearCheckString[i] == StoreString[i]){
					CheckCnt ++;
				}
			}
			if(CheckCnt != ClearCheckString.Length){
				Cnt = 0;
				for(int i = 0;i < StoreString.Length;i++){
					StoreString[i] = string.Empty;
				}
				NGUIManager.Instance.TextDisp(299,1,0);
			}else{
				// On success, blocks further input by disabling the item box and phone buttons and
				// showing OpCollider at full alpha. It also removes the smartphone item, shows 294
				// and plays the call sound.
				ItemBoxColliderFlase();
				for(int i = 0;i < TelephoneBtn.Length;i++){
					TelephoneBtn[i].GetComponent<Collider2D>().enabled = false;
				}
				NGUIManager.Instance.ItemDelete("item_sumaho_s");
				OpCollider.gameObject.SetActive(true);
				OpCollider.SetColor(1f);
				NGUIManager.Instance.TextDisp(294);
				AudioController.Play("電話");
			}
		}else{
			Cnt = 0;
			for(int i = 0;i < StoreString.Length;i++){
				StoreString[i] = string.Empty;
			}
			NGUIManager.Instance.TextDisp(299,1,0);
		}
	}

	/// <summary>
	/// If seven keys are already stored, the buffer is cleared first, so an eighth press becomes
	/// the first key of a new entry. This keeps Cnt within 0–6 when StoreString[Cnt] is written.
	/// </summary>
	void TelephoneBtnPush(string No){
		AudioController.Play("デジタルテンキー");
		if(Cnt == ClearCheckString.Length){
			Cnt = 0;
			for(int i = 0;i < StoreString.Length;i++){
				StoreString[i] = string.Empty;
			}
		}
		StoreString[Cnt] = No;
		Cnt++;
	}

	void TelephoneBtnPush0(){
		TelephoneBtnPush("0");
	}

	void TelephoneBtnPush1(){
		TelephoneBtnPush("1");
	}

	void TelephoneBtnPush2(){
		TelephoneBtnPush("2");
	}

	void TelephoneBtnPush3(){
		TelephoneBtnPush("3");
	}

	void TelephoneBtnPush4(){
		TelephoneBtnPush("4");
	}

	void TelephoneBtnPush5(){
		TelephoneBtnPush("5");
	}

	void TelephoneBtnPush6(){
		TelephoneBtnPush("6");
	}

	void TelephoneBtnPush7(){
		TelephoneBtnPush("7");
	}

	void TelephoneBtnPush8(){
		TelephoneBtnPush("8");
	}

	void TelephoneBtnPush9(){
		TelephoneBtnPush("9");
	}

	void TelephoneBtnPushA(){
		TelephoneBtnPush("A");
	}

	/// <summary>
	/// The button's collider is off for the 0.5 s fade, so a second tap cannot start an overlapping
	/// fade.
	/// </summary>
	IEnumerator PCTextAnime(bool flg) {
		PCBtn.GetComponent<Collider2D>().enabled = false;
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.5f;
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = 0;
			if (pcbtn) {
				alpha = Mathf.Lerp(0, 1, diff / interval);
			}else{
				alpha = Mathf.Lerp(1, 0, diff / interval);
			}
			PCText.SetColor(alpha);
			yield return null;
		}
		PCBtn.GetComponent<Collider2D>().enabled = true;
	}

	void PCBtnTap(){
		if(!pcbtn){
			pcbtn = true;
		}else{
			pcbtn = false;
		}
		AudioController.Play("クリック");
		StartCoroutine(PCTextAnime(pcbtn));
	}

	void PCOpenTap(){
		// The integer overload of Random.Range excludes the upper bound, so rand is 0, 1 or 2.
		int rand = Random.Range(0, 3);
		NGUIManager.Instance.TextDisp(134, rand, 0);
	}

	/// <summary>
	/// After the base handling, reveals Item[0] and makes it tappable.
	/// </summary>
	public override void PostCoverTap() {
		base.PostCoverTap();
		Item[0].enabled = true;
		Item[0].gameObject.GetComponent<Collider2D>().enabled = true;
	}

	/// <summary>
	/// Stores the name. For the memo, shows the text for whichever half is active: 290 for the top
	/// half, 291 for the bottom, the same texts MemoTopTap and MemoBottomTap show.
	/// </summary>
	public override void GimmicItemDisp(string Name) {
		GimmicItemName = Name;
		if(GimmicItemName == "item_st25_memo_s"){
			if(MemoObj[0].activeSelf){
				NGUIManager.Instance.TextDisp(290,2,0);
			}else{
				NGUIManager.Instance.TextDisp(291,1,0);
			}
		}
	}

	void MemoTopTap(){
		AudioController.Play("ボタン");
		MemoObj[0].SetActive(true);
		MemoObj[1].SetActive(false);
		NGUIManager.Instance.TextDisp(290,2,0);
	}

	void MemoBottomTap(){
		AudioController.Play("ボタン");
		MemoObj[0].SetActive(false);
		MemoObj[1].SetActive(true);
		NGUIManager.Instance.TextDisp(291,1,0);
	}

	/// <summary>
	/// Set the first time text 292 closes, so that the follow-up text 293 is shown only once
	/// through that path.
	/// </summary>
	bool sumahoget;

	/// <summary>
	/// Hides item 0 and its shine, adds the memo to the inventory and shows the top-half text.
	/// </summary>
	void ItemGet0() {
		Item[0].gameObject.SetActive(false);
		Shine[0].Stop();
		Shine[0].gameObject.SetActive(false);
		NGUIManager.Instance.ItemGet("item_st25_memo_s");
		NGUIManager.Instance.TextDisp(290,2,0);
	}

	/// <summary>
	/// Hides the smartphone and its dummy and adds the smartphone to the inventory. Closing the 292
	/// text it shows leads to 293 in TextUnDisp.
	/// </summary>
	void ItemGet1() {
		Item[1].gameObject.SetActive(false);
		Item1Dummy.SetActive(false);
		NGUIManager.Instance.ItemGet("item_sumaho_s");
		NGUIManager.Instance.TextDisp(292,0,0);
	}
}
