/*
 * Drives the game's in-scene UI and routes button presses to the toolbar, info panel, gimmick
 * groups, game manager and ad manager. Close-up views for gimmicks and items, the text window, the
 * action-select panel, the menu, hints, the clear stamp and scene fades are each shown and hidden
 * in pairs. The two public flags record which close-up is open, and TextUnDisp and the menu
 * methods use them to choose what to close or which banner to swap. Ad calls run only when an
 * AdManager instance exists. The collider objects found in Awake start hidden, and each is
 * switched on only while its view is open.
 */
using UnityEngine;
using System.Collections;

public class NGUIManager : Singleton<NGUIManager> {
	
	[SerializeField] private GameObject GM;
	[SerializeField] private GimmicGroup gimmic_group;
	[SerializeField] private GimmicItemGroup gimmic_item_group;
	
	[SerializeField] private NGUI_Info info;
	[SerializeField] private NGUI_Toolbar_T toolT;
	[SerializeField] private NGUI_Toolbar_B toolB;

	[SerializeField] private GameObject Rectangle;
	[SerializeField] private GameObject Fead;
	[SerializeField] private UISprite FeadBG;
	[SerializeField] private GameObject HintObj;
	
	public GameObject ActionCollider;
	public GameObject GimmicUpCollider;
	public GameObject GimmicItemUpCollider;
	public GameObject TextCollider;
	/// <summary>
	/// True while a gimmick close-up is open. TextUnDisp reads it to decide whether closing the
	/// text should also close the close-up, and the menu methods read it to pick which bottom
	/// banner to hide or restore.
	/// </summary>
	public bool gimmic_up_flg = false;
	public bool gimmic_item_up_flg = false;

	[SerializeField] private GameObject ActionSelect;
	[SerializeField] private Animation ActionSelectBtns;
	[SerializeField] private UISprite ActionIconBox;
	[SerializeField] private UISprite ActionBox;
	[SerializeField] private UILabel ActionText;
	[SerializeField] private UI2DSprite[] ActionTexWindow;
	[SerializeField] private UISprite ActionCloseBtn;
	[SerializeField] private UI2DSprite UIActionCollider; 
	[SerializeField] private UI2DSprite[] ActionSelectBtn;
	[SerializeField] private Sprite[] ActionSelectSprite;

	/// <summary>
	/// Indexed by the action button number, so it needs one entry for every element of
	/// ActionSelectBtn.
	/// </summary>
	private string[] ActionSelectText = new string[]{
		"魔法使いは、様々な魔法を使うことができます。\n火を点けたりなど、色々試してみましょう。",
		"勇者は剣で物を斬ることができます。\n切れそうな物があったら試してみましょう。",
		"戦士は、怪力で物を持ち上げたりすることができます\n怪力が必要な時は戦士に頼りましょう。"
	};
	/// <summary>
	/// Set by ActionSelectBtnPush: when a character is selected, this is true and action_name holds
	/// that button's icon sprite name (for example "item_icon2"); otherwise it is false and empty.
	/// </summary>
	public bool action_item = false;
	public string action_name = string.Empty;

	[SerializeField] private Animation Shine;
	[SerializeField] private Animation ClearStamp;

	/// <summary>
	/// "adon" unless the stored preference says otherwise; the rectangle ad and interstitial are
	/// shown only when it equals "adon".
	/// </summary>
	private string adenable = string.Empty;
	/// <summary>
	/// First comma-separated field of the stored preference, for example "x,5" gives "x". With no
	/// comma it stays empty, and OnApplicationPause then shows no interstitial.
	/// </summary>
	private string interstitialmode_ = string.Empty;
	
	private void Awake(){
		// The lookups below throw if an object with the tag is missing, because the result is used
		// without a check.
		GM = GameObject.FindGameObjectWithTag("GameManager");
		gimmic_group = GameObject.FindGameObjectWithTag("GimmicGroup").GetComponent<GimmicGroup>();
		gimmic_item_group = GameObject.FindGameObjectWithTag("GimmicItemGroup").GetComponent<GimmicItemGroup>();

		ActionCollider = GameObject.FindGameObjectWithTag("ActionCollider");
		ActionCollider.SetActive(false);
		GimmicUpCollider = GameObject.FindGameObjectWithTag("GimmicUpCollider");
		GimmicUpCollider.SetActive(false);
		GimmicItemUpCollider = GameObject.FindGameObjectWithTag("GimmicItemUpCollider");
		GimmicItemUpCollider.SetActive(false);
		TextCollider = GameObject.FindGameObjectWithTag("TextCollider");
		TextCollider.SetActive(false);
		
		adenable = PlayerPrefs.GetString("adenable", "adon");
		string interstitialmode = PlayerPrefs.GetString("interstitialmode", string.Empty);
		if(interstitialmode.IndexOf(",") >= 0){
			string[] array = interstitialmode.Split(',');
			interstitialmode_ = array[0];
		}

	}
	
	private void Start () {
		
			
	}
	
	public void GimmicDisp(){
		AudioController.Play("アップ");

		gimmic_up_flg = true;
		toolB.GimmicDisp();
		GimmicUpCollider.SetActive(true);
		
		if(Singleton<AdManager>.Instance != null){
			Singleton<AdManager>.Instance.BannerHide("下段バナー");
			Singleton<AdManager>.Instance.BannerShow("アップ画面バナー");
		}
	}
	public void GimmicUnDisp(){
		AudioController.Play("ボタン");

		gimmic_up_flg = false;
		GimmicUpCollider.SetActive(false);
		toolB.GimmicUnDisp();
		
		// Asked before gimmic_group.GimmicUnDisp runs, so the answer describes the group as it was
		// before this hide.
		bool RedisplayCheck = gimmic_group.RedisplayCheck();
		gimmic_group.GimmicUnDisp();
		
		if(Singleton<AdManager>.Instance != null){
			Singleton<AdManager>.Instance.BannerShow("下段バナー");
			Singleton<AdManager>.Instance.BannerHide("アップ画面バナー");
		}
		
		// When the group has something to redisplay, the close-up collider is switched back on and
		// GM_Base keeps its GimmicName. Otherwise GM_Base is told the gimmick is closed and the
		// name is cleared, which GimmicItemUnDisp later checks.
		if(RedisplayCheck == true){
			gimmic_group.Redisplay();
			GimmicUpCollider.SetActive(true);
		}else{
			Singleton<GM_Base>.Instance.GimmicUnDisp(Singleton<GM_Base>.Instance.GimmicName);
			Singleton<GM_Base>.Instance.GimmicName = string.Empty;
		}
	}
	/// <summary>
	/// Does the same hide as GimmicUnDisp, but plays no sound, skips the redisplay check and leaves
	/// GM_Base's GimmicName as it is.
	/// </summary>
	public void GimmicForcingUnDisp(){
		gimmic_up_flg = false;
		GimmicUpCollider.SetActive(false);
		toolB.GimmicUnDisp();
		gimmic_group.GimmicUnDisp();
		
		if(Singleton<AdManager>.Instance != null){
			Singleton<AdManager>.Instance.BannerShow("下段バナー");
			Singleton<AdManager>.Instance.BannerHide("アップ画面バナー");
		}
	}

	public void GimmicItemDisp(string ItemBoxName){
		AudioController.Play("アップ");

		gimmic_item_up_flg = true;
		
		// The gimmick view is hidden before the item view opens, but gimmic_up_flg is not cleared
		// here.
		gimmic_group.GimmicUnDisp();
		gimmic_item_group.GimmicItemDisp(ItemBoxName);
		toolB.GimmicUnDisp();
		toolB.GimmicItemDisp();
		GimmicItemUpCollider.SetActive(true);
		
		if(Singleton<AdManager>.Instance != null){
			Singleton<AdManager>.Instance.BannerHide("下段バナー");
			Singleton<AdManager>.Instance.BannerShow("アップ画面バナー");
		}
	}
	public void GimmicItemUnDisp(){
		AudioController.Play("ボタン");

		gimmic_item_up_flg = false;
		gimmic_item_group.GimmicItemUnDisp();
		toolB.GimmicItemUnDisp();
		GimmicItemUpCollider.SetActive(false);
		
		if(Singleton<AdManager>.Instance != null){
			Singleton<AdManager>.Instance.BannerShow("下段バナー");
			Singleton<AdManager>.Instance.BannerHide("アップ画面バナー");
		}
		
		// If a gimmick was open before the item close-up, it is reopened through GimmicDisp. That
		// plays the close-up sound again and swaps the banners back.
		if(Singleton<GM_Base>.Instance.GimmicName != string.Empty){
			gimmic_group.GimmicDisp(Singleton<GM_Base>.Instance.GimmicName);
			GimmicDisp();
		}
	}
	public void GimmicItemForcingUnDisp(){
		gimmic_item_up_flg = false;

		gimmic_item_group.GimmicItemUnDisp();
		toolB.GimmicItemUnDisp();
		GimmicItemUpCollider.SetActive(false);
		
		if(Singleton<AdManager>.Instance != null){
			Singleton<AdManager>.Instance.BannerShow("下段バナー");
			Singleton<AdManager>.Instance.BannerHide("アップ画面バナー");
		}
	}

	public void TextDisp(int TextNo){
		toolB.TextDisp(TextNo);
		TextCollider.SetActive(true);
	}
	public void TextDisp(int TextNo, int CharaNo){ TextDisp(TextNo, CharaNo, 0); }
	public void TextDisp(int TextNo, int CharaNo, int FaceNo){
		toolB.TextDisp(TextNo, CharaNo, FaceNo);
		TextCollider.SetActive(true);
	}
	public void TextUnDisp(){
		// While TextBeeline is true, a tap calls toolB.TextDispAll and leaves the text window
		// open; only a later tap closes it.
		if(toolB.TextBeeline == true){
			toolB.TextDispAll();
		}else{
			if(gimmic_up_flg == true){
				bool RedisplayCheck = gimmic_group.RedisplayCheck();
				// When the gimmick can be redisplayed, the text is closed first and GimmicUnDisp
				// then reopens the close-up, so the item close-up is not closed on this path.
				if(RedisplayCheck == true){
					TextCollider.SetActive(false);
					toolB.TextUnDisp();
					GimmicUnDisp();
					return;
				}else{
					GimmicUnDisp();
				}
			}
			if(gimmic_item_up_flg == true){
				GimmicItemUnDisp();
			}
			TextCollider.SetActive(false);
			toolB.TextUnDisp();
		}
	}
	
	public void ActionBtnPush(){
		// Toggles on the panel's active state: opening plays the confirm sound, and closing plays
		// the button sound.
		if(ActionSelect.activeSelf == false){
			AudioController.Play("決定");
			StartCoroutine(ActionSelectDisp());
		}else{
			AudioController.Play("ボタン");
			StartCoroutine(ActionSelectUnDisp());
		}

	}
	IEnumerator ActionSelectDisp(){
		
		ActionCollider.SetActive(true);
		ActionSelect.SetActive(true);
		ActionSelectBtns.Play("SlideInActionSelect");
		ActionText.gameObject.SetActive(true);
		
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.3f;
		
		// Fades the buttons and the panel collider in over 0.3 seconds, for example alpha 0.5 at
		// 0.15 seconds. Mathf.Lerp clamps, so the last frame is exactly 1.
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			
			float alpha = Mathf.Lerp(0, 1, diff/interval);
			
			for(int i=0;i<ActionSelectBtn.Length;i++){
				ActionSelectBtn[i].color = new Color(1f, 1f, 1f, alpha);
			}
			
			UIActionCollider.color = new Color(1f, 1f, 1f, alpha);
			
			yield return null;
		}
	}
	/// <summary>
	/// Turns the panel's colliders on again after ActionSelectUnDisp turned them off. Scenes whose
	/// name has "1" from the third character on, such as "st1", also forward the event to the
	/// GameManager object.
	/// </summary>
	public void ActionSelectDispEnd(){
		
		for(int i=0;i<ActionSelectBtn.Length;i++){
			ActionSelectBtn[i].GetComponent<Collider2D>().enabled = true;
		}
		
		ActionCloseBtn.GetComponent<Collider2D>().enabled = true;
		
		ActionIconBox.GetComponent<Collider2D>().enabled = true;
		
		if(Application.loadedLevelName.Substring(2) == "1"){
			GM.SendMessage("ActionSelectDispEnd");
		}
	}
	
	/// <summary>
	/// Disables input before the 0.4-second fade-out so the panel can't be pressed while it slides
	/// out.
	/// </summary>
	IEnumerator ActionSelectUnDisp(){
		
		ActionIconBox.GetComponent<Collider2D>().enabled = false;
		ActionSelectBtns.Play("SlideOutActionSelect");
		
		for(int i=0;i<ActionSelectBtn.Length;i++){
			ActionSelectBtn[i].GetComponent<Collider2D>().enabled = false;
		}
		ActionCloseBtn.GetComponent<Collider2D>().enabled = false;
		
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.4f;
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			
			float alpha = Mathf.Lerp(1, 0, diff/interval);

			for(int i=0;i<ActionSelectBtn.Length;i++){
				ActionSelectBtn[i].color = new Color(1f, 1f, 1f, alpha);
				// The guard lets ActionTexWindow be shorter than ActionSelectBtn.
				if(i < ActionTexWindow.Length){
					ActionTexWindow[i].color = new Color(1f, 1f, 1f, alpha);
				}
			}

			ActionText.color = new Color(1f, 1f, 1f, alpha);
			ActionCloseBtn.color = new Color(1f, 1f, 1f, alpha);
			
			UIActionCollider.color = new Color(1f, 1f, 1f, alpha);
			
			yield return null;
		}
	}
	/// <summary>
	/// Restores full alpha on the text, the close button and the windows that the fade-out dimmed,
	/// so the next opening starts visible. The buttons are faded in again by ActionSelectDisp.
	/// </summary>
	public void ActionSelectUnDispEnd(){
		
		ActionCollider.SetActive(false);
		
		ActionText.color = new Color(1f, 1f, 1f, 1f);
		ActionCloseBtn.color = new Color(1f, 1f, 1f, 1f);
		for(int i=0;i<ActionTexWindow.Length;i++){
			ActionTexWindow[i].color = new Color(1f, 1f, 1f, 1f);
		}
		
		ActionSelect.SetActive(false);
		ActionText.gameObject.SetActive(false);
		
		ActionIconBox.GetComponent<Collider2D>().enabled = true;
	}
 	public void ActionSelectBtnPush(string Name){
		// The button number is the last character of the name, for example "Btn2" gives 2. Only
		// single-digit indices can be used.
		int BtnNo = int.Parse(Name.Substring(Name.Length - 1));
		// The sprite name "up_chara_frame0" marks an unselected button. Selecting one resets every
		// button to sprite 0 and highlights this one with sprite 1, so at most one button is
		// selected. Pressing a selected button deselects it.
		if(ActionSelectBtn[BtnNo].sprite2D.name == "up_chara_frame0"){
 			for(int i=0;i<ActionSelectBtn.Length;i++){
 				ActionSelectBtn[i].sprite2D = ActionSelectSprite[0];
 			}
			
			ActionSelectBtn[BtnNo].sprite2D = ActionSelectSprite[1];
			ActionIconBox.spriteName = "item_box_on";
			ActionText.text = ActionSelectText[BtnNo];
			ActionText.enabled = true;
			
			action_item = true;
			ActionBox.spriteName = "item_icon" + BtnNo.ToString();
			action_name = ActionBox.spriteName;
			
		}else{
			ActionSelectBtn[BtnNo].sprite2D = ActionSelectSprite[0];
			ActionIconBox.spriteName = "item_box_off";
			ActionText.enabled = false;
			
			action_item = false;
			action_name = string.Empty;
		}
		
	}

	public void MenuDisp(){
		AudioController.Play("ボタン");

		if(Singleton<AdManager>.Instance != null){
			// Only the banner for the current view is hidden, the close-up banner when either
			// close-up flag is set and the bottom banner otherwise. The top banner is always
			// hidden while an AdManager exists.
			if(gimmic_up_flg == true || gimmic_item_up_flg == true){
				Singleton<AdManager>.Instance.BannerHide("アップ画面バナー");
			}else{
				Singleton<AdManager>.Instance.BannerHide("下段バナー");
			}
			Singleton<AdManager>.Instance.BannerHide("上段バナー");
		
			if(adenable == "adon"){
				Singleton<AdManager>.Instance.RectangleShow("メニュー");
			}
		}
		info.MenuDisp();
	}
	public void MenuUnDisp(){
		AudioController.Play("ボタン");
		// Mirrors MenuDisp by restoring the same banners and hiding the menu rectangle.
		if(Singleton<AdManager>.Instance != null){
			if(gimmic_up_flg == true || gimmic_item_up_flg == true){
				Singleton<AdManager>.Instance.BannerShow("アップ画面バナー");
			}else{
				Singleton<AdManager>.Instance.BannerShow("下段バナー");
			}
			Singleton<AdManager>.Instance.BannerShow("上段バナー");

			if(adenable == "adon"){
				Singleton<AdManager>.Instance.RectangleHide("メニュー");
			}
		}
		info.MenuUnDisp();
	}

	public void StageArrow(string vectol){
		AudioController.Play("移動音");
		Singleton<GM_Base>.Instance.StageArrow(vectol);
		toolB.StageArrow(vectol);
	}
	
	public void ItemGet(string GetItemName){
		AudioController.Play("アイテムゲット");
		toolT.ItemGet(GetItemName);
	}
	public void ItemDelete(string UseItemName){
		toolT.ItemDelete(UseItemName);
	}
	public void GimmicItemName(string ItemBoxName){
		toolT.GimmicItemUnDisp(ItemBoxName);
	}
	public void UseItem(string ItemBoxName){
		// The slot number comes from the last character of the box name, in the same way as in
		// ActionSelectBtnPush.
		int BtnNo = int.Parse(ItemBoxName.Substring(ItemBoxName.Length - 1));
		toolT.UseItem(BtnNo);
	}
	
	public void HintDisp(){
		AudioController.Play("ボタン");
		HintObj.SetActive(true);
		toolT.HintDisp();
	}
	public void HintUnDisp(){
		AudioController.Play("ボタン");
		HintObj.SetActive(false);
		toolT.HintUnDisp();
	}
	public void ClearBtnPush(){
		Singleton<GM_Base>.Instance.ClearBtnPush();
	}
	
	/// <summary>
	/// Fades the clear stamp in over 0.2 seconds, then plays its animation.
	/// </summary>
	IEnumerator ClearDisp(){
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.2f;
		
		UI2DSprite ClearStampSprite = ClearStamp.GetComponent<UI2DSprite>();
		
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			
			float alpha = Mathf.Lerp(0, 1, diff/interval);
			ClearStampSprite.color = new Color(1f, 1f, 1f, alpha);
			
			yield return null;
		}
		
		ClearStamp.Play();
	}
	
	public void RectangleDisp(){
		Shine.Play();
		Rectangle.SetActive(true);
		
		StartCoroutine(ClearDisp());
	}
	public void RectangleUnDisp(){
		Rectangle.SetActive(false);
	}
	
	public void MoreAppBtnPush(){
		AudioController.Play("ボタン");
		if(Singleton<AdManager>.Instance != null){
			Singleton<AdManager>.Instance.MoreAppShow();
		}
	}
	
	public void BtnReportPush(){
		AudioController.Play("ボタン");
		string URL       = "support@app.example";
		string Subject   = "脱出ニート：不具合報告";
		Subject = WWW.EscapeURL(Subject).Replace("+", "%20");
		Subject += "ver103";
		Application.OpenURL("mailto:" + URL + "?subject=" + Subject);
	}
	public void BtnAsobiPush(){
		AudioController.Play("ボタン");
		string URL = string.Empty;
		URL = "http://short.example/more";
		Application.OpenURL(URL);
	}
	public void BtnLinePush(){
		AudioController.Play("ボタン");
		
		// The stored share URL is put in front of the message, and the whole text is escaped
		// before it is added to the query string.
		string GameUrl = "『脱出ニート』→" + PlayerPrefs.GetString("lineurl", string.Empty);
		
		string line_html = "魔王が来るまで時間が無い⁈\nゲームから現れた勇者たちと一緒に魔王を倒すため、就職活動をしよう！";
		string url = "http://line.me/R/msg/text/?";
		line_html = GameUrl + line_html;

		url += WWW.EscapeURL(line_html);
		UnityEngine.Application.OpenURL(url);
	}
	public void ReviewPush(){
		AudioController.Play("ボタン");
		// The flag is saved before the store page is opened.
		PlayerPrefs.SetString("ReviewFin", "Fin");
		string url = PlayerPrefs.GetString("reviewurl");
        UnityEngine.Application.OpenURL(url);
	}
	
	public void SceneHome(){
		AudioController.Play("ボタン");
		string scene_name = "Title";
		SceneChange(scene_name);
	}
	
	public void SceneSelect(){
		AudioController.Play("ボタン");
		string scene_name = "StageSelect";
		SceneChange(scene_name);
	}

	public void SceneRetry(){
		AudioController.Play("ボタン");
		// Scene names are taken to be a two-character prefix plus a number, for example "st3"
		// gives 3. SceneNext then loads "st4". int.Parse throws if the name has any other form.
		int stage_name = int.Parse(Application.loadedLevelName.Substring(2));
		string scene_name = ("st" + stage_name);
		SceneChange(scene_name);
	}

	public void SceneNext(){
		AudioController.Play("ボタン");
		int stage_name = int.Parse(Application.loadedLevelName.Substring(2));
		stage_name++;
		string scene_name = ("st" + stage_name);
		SceneChange(scene_name);
	}
	
	/// <summary>
	/// Activates the fade overlay, and the coroutine loads the scene once the overlay is opaque.
	/// </summary>
	public void SceneChange(string scene_name){
		Fead.SetActive(true);
		
		StartCoroutine(FeadInAnime(scene_name));
	}
	
	IEnumerator FeadInAnime(string scene_name){
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.4f;
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			
			float alpha = Mathf.Lerp(0, 1, diff/interval);
			FeadBG.SetColor(alpha);
			
			yield return null;
		}
		
		// Waits one more frame so the fully opaque overlay is drawn before the level loads.
		yield return null;
		Application.LoadLevel(scene_name);
	}
	
	/// <summary>
	/// Runs on resume (Pause is false), and shows the interstitial that matches interstitialmode_
	/// when ads are enabled.
	/// </summary>
	private void OnApplicationPause(bool Pause){
		if(Pause == false){
			if(Singleton<AdManager>.Instance != null){
				if(adenable == "adon"){
					if(interstitialmode_ == "nend"){
						Singleton<AdManager>.Instance.NendInterstitialShow();
					}
					if(interstitialmode_ == "goodad"){
						Singleton<AdManager>.Instance.GoodAdShow();
					}
				}
			}			
		}
	}

}
