/*
 * Drives one room-escape stage scene: on Awake it looks up scene objects by tag and name and
 * starts every drawer in its closed pose, and on Start it shows ad banners, hooks each tappable
 * furniture object's DownEvent to a handler here and fades the screen in from black. Tapping
 * furniture either shows one of three random texts through NGUIManager or opens, closes or
 * uncovers a piece of furniture by switching GameObjects, colliders or SpriteRenderers. Fades are
 * coroutines that step the FeadBG alpha once per frame over a fixed time. Pressing the clear
 * button saves the stage, swaps the banners for a rectangle ad and hides the button.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Shared through Singleton&lt;GM_Base&gt;; most members are virtual, so a stage-specific subclass
/// can replace a handler or fill in the empty hooks while Awake and Start still do the lookups and
/// event wiring.
/// </summary>
public class GM_Base : Singleton<GM_Base> {
	//-- Obj --
	//--Group--
	public StageGroup			stage_group;
	public GimmicGroup			gimmic_group;
	public GimmicItemGroup		gimmic_item_group;
	//---------
	//--Tool--
	public NGUI_Toolbar_T		toolT;
	public NGUI_Toolbar_B		toolB;
	public NGUI_Info			info;
	//---------
	public GameObject			FeadCollider;
	public UISprite				FeadBG;
	[SerializeField] UIAnchor 	Toolbar_T;
	 /// <summary>
	 /// Not serialized; set only in Awake, and FeadOut calls InitEnd on it once the opening fade is
	 /// over.
	 /// </summary>
	 InputEventTrigger 			InputObj;
	//--------------
	public UI2DSprite 			ClearBtn;
	//---- BGクリックObj ----
	//玄関
		public GameObject		PCTableCloseObj;
		public GameObject		PCTableOpenObj;
		public GameObject		BedShlefTopCloseObj;
		public GameObject		BedShlefBottomCloseObj;
		public GameObject		BedShlefTopOpenObj;
		public GameObject		BedShlefBottomOpenObj;
		public GameObject		ToiletObj;
		/// <summary>
		/// Toggled through SpriteRenderer.enabled rather than SetActive, so its GameObject stays
		/// active while the sprite is hidden.
		/// </summary>
		public SpriteRenderer	ToiletOpenGimmicObj;
		public GameObject		ToiletBaseObj;
		public GameObject		ToiletCloseObj;
		/// <summary>
		/// Two slots; the loop in Awake fills both from objects whose names end in 0 and 1.
		/// </summary>
		public SpriteRenderer[]	ToiletShlefCoverObj = new SpriteRenderer[2];
		public GameObject		PostCoverObj;
		public SpriteRenderer[]	BoxShoesCoverObj	= new SpriteRenderer[2];
		public GameObject		KashitsukiCoverObj;
		public GameObject		TvBoardTopCloseObj;
		public GameObject		TvBoardBottomCloseObj;
		public GameObject		TvBoardTopOpenObj;
		public GameObject		TvBoardBottomOpenObj;
		public GameObject		TvShlefTopCloseObj;
		public GameObject		TvShlefBottomCloseObj;
		public GameObject		TvShlefTopOpenObj;
		public GameObject		TvShlefBottomOpenObj;
		public GameObject		BathOutletCoverObj;

	//キッチン用ObJ
		public SpriteRenderer	KitchenShelfOpenObj;
		public GameObject		KitchenShelfTopOpenObj1;
		public GameObject		KitchenShelfBottomOpenObj1;
		public GameObject		KitchenShelfTopCloseObj1;
		public GameObject		KitchenShelfBottomCloseObj1;
		public SpriteRenderer	ReizokoTopObj;
		public SpriteRenderer	ReizokoBottomObj;
		public SpriteRenderer	KitchenRangeOpenObj;
		/// <summary>
		/// Its length of four sets the loop bound in Awake and the valid indexes for
		/// KitchenSlideDoorTap.
		/// </summary>
		public SpriteRenderer[] KitchenSlideDoorObj = new SpriteRenderer[4];
		public GameObject		KitchenFoorCoverObj;

	//------------------
	public void ClearBtnPush(){
		// 押下処理をできないようにして、アニメーションさせる ---------
		ClearBtn.GetComponent<Collider2D>().enabled	= false;
		StartCoroutine(StageClear());
		//---------------------
	}

	/// <summary>
	/// Fades the black backdrop to 0.7 alpha and the clear button to full alpha together over 1.5
	/// seconds, then lets the button take taps again.
	/// </summary>
	public virtual IEnumerator ClearBtnAnime(){
		FeadCollider.SetActive(true);
		FeadBG.SetActive(true);
		// diff starts at zero, so the loop always runs at least once; it exits on the first frame
		// after more than 1.5 seconds have passed.
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 1.5f;
		while(diff <= interval)
		{
			diff = Time.timeSinceLevelLoad - starttime;
			// Mathf.Lerp clamps its fraction to 0..1, so the frame that overshoots the interval
			// still ends at exactly 0.7 and 1.0; at diff 0.75, alpha0 is 0.35 and alpha1 is 0.5.
			float alpha0 = Mathf.Lerp(0.0f, 0.7f, diff/interval);
			float alpha1 = Mathf.Lerp(0.0f, 1.0f, diff/interval);
			FeadBG.color = new Color(0.0f,0.0f,0.0f,alpha0);
			ClearBtn.color = new Color(1.0f,1.0f,1.0f,alpha1);
			yield return null;
		}
		// Runs only after the loop exits, so the button cannot be pressed while it is still fading
		// in.
		ClearBtn.GetComponent<Collider2D>().enabled	= true;
	}
	/// <summary>
	/// Fades FeadBG from clear to fully opaque over 1.5 seconds and then loads the Result scene.
	/// </summary>
	public virtual IEnumerator AllClearFead(){
		FeadCollider.SetActive(true);
		FeadBG.SetActive(true);
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 1.5f;
		while(diff <= interval) {
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(0.0f, 1.0f, diff/interval);
			FeadBG.SetColor(alpha);

			yield return null;
		}
		// Reached only after the last frame, whose clamped alpha is 1, so the scene change happens
		// on a fully black screen.
		Application.LoadLevel("Result");
	}
	/// <summary>
	/// Set by GimmicDisp; nothing in this class clears it.
	/// </summary>
	public string GimmicName		= string.Empty;
	/// <summary>
	/// Set by GimmicItemDisp and reset to empty by GimmicItemUnDisp.
	/// </summary>
	public string GimmicItemName	= string.Empty;

	/// <summary>
	/// Steps after a stage is cleared, each separated by a 0.2 second wait: save, hide both banners
	/// and maybe show the rectangle ad, then sound, hide the clear button and show the rectangle
	/// view.
	/// </summary>
	public virtual IEnumerator StageClear(){

		// If no active object has this name, Find returns null and the SendMessage call throws
		// before anything else in the coroutine runs.
		GameObject.Find ("SavetoSaver").SendMessage("StageSave");

		yield return new WaitForSeconds(0.2f);

		Singleton<AdManager>.Instance.BannerHide("上段バナー");
		Singleton<AdManager>.Instance.BannerHide("下段バナー");
		// When the key is missing, the default "adon" is used, so the rectangle ad is shown unless
		// the key has been saved with some other value.
		if(PlayerPrefs.GetString("adenable", "adon") == "adon")
		{
			Singleton<AdManager>.Instance.RectangleShow("クリア");
		}

		yield return new WaitForSeconds(0.2f);

		AudioController.Play("レクタングル");
		// From this point the clear button and the black backdrop are both hidden, and
		// RectangleDisp is left to present the result.
		ClearBtn.gameObject.SetActive(false);
		Singleton<NGUIManager>.Instance.RectangleDisp();
		FeadBG.SetActive(false);
	}
	/// <summary>
	/// Empty hook left for subclasses.
	/// </summary>
	public virtual void TextUnDisp(int OldTextNo) {}
	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so n is 36, 37 or 38 and the second
	/// argument is 0, 1 or 2; every Up handler below uses the same three-value pattern with its own
	/// base number.
	/// </summary>
	public virtual void NeetTap(){
		int n = Random.Range(36,39);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-36);
	}
	/// <summary>
	/// Example: Random.Range(21,24) gives 21, 22 or 23, passed together with 0, 1 or 2.
	/// </summary>
	public virtual void ClockUp(){
		int n = Random.Range(21,24);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-21);
	}
	public virtual void PCTableUp(){
		int n = Random.Range(30,33);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-30);		
	}
	public virtual void BedShelfUp(){
		int n = Random.Range(33,36);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-33);
	}
	public virtual void ToiletObjUp(){
		int n = Random.Range(39,42);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-39);					
	}
	public virtual void ToiletShelf0Up(){
		int n = Random.Range(42,45);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-42);			
	}
	public virtual void ToiletShelf1Up(){
		int n = Random.Range(42,45);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-42);				
	}
	/// <summary>
	/// Unlike the other Up handlers, this one passes a third argument of 1 to TextDisp.
	/// </summary>
	public virtual void EntranceShelfUp(){
		int n = Random.Range(45,48);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-45,1);
	}
	public virtual void EntrancePostUp(){
		int n = Random.Range(48,51);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-48);
	}
	public virtual void EntranceBoxShoesUp(){
		int n = Random.Range(51,54);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-51);			
	}
	public virtual void EntranceCarpetUp(){
		int n = Random.Range(54,57);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-54);				
	}
	public virtual void KashitsukiUp(){
		int n = Random.Range(57,60);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-57);				
	}
	public virtual void TvBoardUp(){
		int n = Random.Range(60,63);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-60);				
	}
	public virtual void TvShelfUp(){
		int n = Random.Range(63,66);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-63);				
	}
	public virtual void SofaUp(){
		int n = Random.Range(66,69);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-66);				
	}
	public virtual void GomiBoxUp(){
		int n = Random.Range(69,72);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-69);				
	}
	public virtual void BathWallUp(){
		int n = Random.Range(72,75);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-72);				
	}
	public virtual void BathMonitorUp(){
		int n = Random.Range(75,78);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-75);				
	}
	public virtual void BathTabUp(){
		int n = Random.Range(78,81);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-78);				
	}
	public virtual void SemendaiUp(){
		int n = Random.Range(81,84);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-81);				
	}
	public virtual void BathOutletUp(){
		int n = Random.Range(84,87);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-84);				
	}
	public virtual void KankisenUp(){
		int n = Random.Range(87,90);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-87);				
	}
	public virtual void ConroUp(){
		int n = Random.Range(90,93);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-90);				
	}
	public virtual void ShinkUp(){
		int n = Random.Range(93,96);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-93);				
	}
	public virtual void KitchenShelfUp0(){
		int n = Random.Range(96,99);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-96);				
	}
	public virtual void KitchenShelfUp1(){
		int n = Random.Range(99,102);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-99);				
	}
	public virtual void KitchenSlideUp0(){
		int n = Random.Range(99,102);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-99);				
	}
	public virtual void KitchenSlideUp1(){
		int n = Random.Range(99,102);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-99);				
	}
	public virtual void KitchenRangeUp(){
		int n = Random.Range(102,105);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-102);				
	}
	public virtual void KitchenReizokoUp(){
		int n = Random.Range(105,108);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-105);				
	}
	public virtual void KitchenFloorUp(){
		int n = Random.Range(108,111);
		Singleton<NGUIManager>.Instance.TextDisp(n,n-108);				
	}
		
	/// <summary>
	/// Keeps the closed drawer visible but turns off its collider and shows the open drawer on top;
	/// PCTableOpenTap reverses both steps, so only one of the pair takes taps at a time.
	/// </summary>
	public virtual void PCTableCloseTap() {
		AudioController.Play("引き出し");
		PCTableCloseObj.GetComponent<Collider2D>().enabled = false;
		PCTableOpenObj.SetActive(true);
	}
	public virtual void PCTableOpenTap() {
		AudioController.Play("引き出し");
		PCTableCloseObj.GetComponent<Collider2D>().enabled = true;
		PCTableOpenObj.SetActive(false);
	}
	/// <summary>
	/// Top and bottom drawers are handled separately with the same collider-off, open-on pattern as
	/// the PC table.
	/// </summary>
	public virtual void BedShlefTopCloseTap() {
		AudioController.Play("引き出し");
		BedShlefTopCloseObj.GetComponent<Collider2D>().enabled = false;
		BedShlefTopOpenObj.SetActive(true);
	}
	public virtual void BedShlefBottomCloseTap() {
		AudioController.Play("引き出し");
		BedShlefBottomCloseObj.GetComponent<Collider2D>().enabled = false;
		BedShlefBottomOpenObj.SetActive(true);
	}
	public virtual void BedShlefTopOpenTap() {
		AudioController.Play("引き出し");
		BedShlefTopCloseObj.GetComponent<Collider2D>().enabled = true;
		BedShlefTopOpenObj.SetActive(false);
	}
	public virtual void BedShlefBottomOpenTap() {
		AudioController.Play("引き出し");
		BedShlefBottomCloseObj.GetComponent<Collider2D>().enabled = true;
		BedShlefBottomOpenObj.SetActive(false);
	}
	/// <summary>
	/// Hides the cover for good; no method here shows it again.
	/// </summary>
	public virtual void ToiletShlefCoverTap0() {
		AudioController.Play("引き出し");
		ToiletShlefCoverObj [0].SetActive(false);
	}
	public virtual void ToiletShlefCoverTap1() {
		AudioController.Play("引き出し");
		ToiletShlefCoverObj [1].SetActive(false);
	}
	/// <summary>
	/// Each tap swaps between two states: the open sprite showing with the closed object inactive,
	/// or the open sprite hidden with the closed object active. Nothing sets these in Awake, so the
	/// first tap depends on how the scene starts.
	/// </summary>
	public virtual void ToiletBaseTap() {
		if(ToiletOpenGimmicObj.enabled){
			ToiletOpenGimmicObj.enabled	= false;
			ToiletCloseObj.SetActive(true);
		}
		else {
			ToiletOpenGimmicObj.enabled	= true;
			ToiletCloseObj.SetActive(false);
		}
	}
	/// <summary>
	/// Hides the cover for good and, unlike the other cover taps, plays no sound.
	/// </summary>
	public virtual void PostCoverTap() {
		PostCoverObj.SetActive(false);
	}
	/// <summary>
	/// The array holds SpriteRenderers, so the owning GameObject is deactivated to hide the cover
	/// together with its collider.
	/// </summary>
	public virtual void BoxShoesCoverTap0() {
		AudioController.Play("引き出し");
		BoxShoesCoverObj[0].gameObject.SetActive(false);
	}
	public virtual void BoxShoesCoverTap1() {
		AudioController.Play("引き出し");
		BoxShoesCoverObj[1].gameObject.SetActive(false);
	}
	public virtual void KashitsukiCoverTap() {
		AudioController.Play("フタ");
		KashitsukiCoverObj.SetActive(false);
	}
	/// <summary>
	/// Here the closed object is deactivated completely, unlike the PC table, where it stays
	/// visible with its collider off.
	/// </summary>
	public virtual void TvBoardTopCloseTap() {
		AudioController.Play("引き出し");
		TvBoardTopCloseObj.SetActive(false);
		TvBoardTopOpenObj.SetActive(true);
	}
	public virtual void TvBoardBottomCloseTap() {
		AudioController.Play("引き出し");
		TvBoardBottomCloseObj.SetActive(false);
		TvBoardBottomOpenObj.SetActive(true);
	}
	public virtual void TvBoardTopOpenTap() {
		AudioController.Play("引き出し");
		TvBoardTopCloseObj.SetActive(true);
		TvBoardTopOpenObj.SetActive(false);
	}
	public virtual void TvBoardBottomOpenTap() {
		AudioController.Play("引き出し");
		TvBoardBottomCloseObj.SetActive(true);
		TvBoardBottomOpenObj.SetActive(false);
	}
	public virtual void TvShlefTopCloseTap() {
		AudioController.Play("引き出し");
		TvShlefTopCloseObj.SetActive(false);
		TvShlefTopOpenObj.SetActive(true);
	}
	public virtual void TvShlefBottomCloseTap() {
		AudioController.Play("引き出し");
		TvShlefBottomCloseObj.SetActive(false);
		TvShlefBottomOpenObj.SetActive(true);
	}
	public virtual void TvShlefTopOpenTap() {
		AudioController.Play("引き出し");
		TvShlefTopCloseObj.SetActive(true);
		TvShlefTopOpenObj.SetActive(false);
	}
	public virtual void TvShlefBottomOpenTap() {
		AudioController.Play("引き出し");
		TvShlefBottomCloseObj.SetActive(true);
		TvShlefBottomOpenObj.SetActive(false);
	}
	public virtual void BathOutletCoverTap() {
		AudioController.Play("フタ");
		BathOutletCoverObj.SetActive(false);
	}
	//キッチン用Tap
	public virtual void KitchenShelfOpenTap() {
		AudioController.Play("引き出し");
		if(KitchenShelfOpenObj.enabled){
			KitchenShelfOpenObj.enabled	= false;
		}
		else {
			KitchenShelfOpenObj.enabled	= true;
		}
	}
	/// <summary>
	/// Open and closed objects come in pairs; each tap on one hides it and shows the other.
	/// </summary>
	public virtual void KitchenShelfTopOpenTap() {
		AudioController.Play("引き出し");
		KitchenShelfTopCloseObj1.SetActive(true);
		KitchenShelfTopOpenObj1.SetActive(false);
	}
	public virtual void KitchenShelfBottomOpenTap() {
		AudioController.Play("引き出し");
		KitchenShelfBottomCloseObj1.SetActive(true);
		KitchenShelfBottomOpenObj1.SetActive(false);
	}
	public virtual void KitchenShelfTopCloseTap() {
		AudioController.Play("引き出し");
		KitchenShelfTopCloseObj1.SetActive(false);
		KitchenShelfTopOpenObj1.SetActive(true);
	}
	public virtual void KitchenShelfBottomCloseTap() {
		AudioController.Play("引き出し");
		KitchenShelfBottomCloseObj1.SetActive(false);
		KitchenShelfBottomOpenObj1.SetActive(true);
	}
	/// <summary>
	/// Both fridge doors and the range are separate flip-on-tap sprites with the same sound.
	/// </summary>
	public virtual void ReizokoTopTap() {
		AudioController.Play("電子レンジ");
		if(ReizokoTopObj.enabled){
			ReizokoTopObj.enabled	= false;
		}
		else {
			ReizokoTopObj.enabled	= true;
		}
	}
	public virtual void ReizokoBottomTap() {
		AudioController.Play("電子レンジ");
		if(ReizokoBottomObj.enabled){
			ReizokoBottomObj.enabled	= false;
		}
		else {
			ReizokoBottomObj.enabled	= true;
		}
	}
	public virtual void KitchenRangeOpenTap() {
		AudioController.Play("電子レンジ");
		if(KitchenRangeOpenObj.enabled){
			KitchenRangeOpenObj.enabled	= false;
		}
		else {
			KitchenRangeOpenObj.enabled	= true;
		}
	}
	/// <summary>
	/// No must be 0 to 3, the length of KitchenSlideDoorObj; any other value throws
	/// IndexOutOfRangeException.
	/// </summary>
	public virtual void KitchenSlideDoorTap(int No) {
		AudioController.Play("引き出し");
		if(KitchenSlideDoorObj[No].enabled){
			KitchenSlideDoorObj[No].enabled	= false;
		}
		else {
			KitchenSlideDoorObj[No].enabled	= true;
		}
	}
	/// <summary>
	/// The four wrappers exist because Start assigns parameterless methods to DownEvent, so each
	/// door index needs its own method.
	/// </summary>
	public virtual void KitchenSlideDoorTap0() {
		KitchenSlideDoorTap(0);
	}
	public virtual void KitchenSlideDoorTap1() {
		KitchenSlideDoorTap(1);
	}
	public virtual void KitchenSlideDoorTap2() {
		KitchenSlideDoorTap(2);
	}
	public virtual void KitchenSlideDoorTap3() {
		KitchenSlideDoorTap(3);
	}
	/// <summary>
	/// Hides the floor cover for good, without a sound.
	/// </summary>
	public virtual void KitchenFoorCoverTap() {
		KitchenFoorCoverObj.SetActive(false);
	}
	/// <summary>
	/// The lookups must come before the Initialize block: GameObject.Find returns only active
	/// objects, so an open drawer has to be found while still active and is only then switched off.
	/// </summary>
	public virtual void Awake () {
		//--------------------------
		//Search
		//--------------------------
		//--Group--
		stage_group 		= GameObject.FindGameObjectWithTag("StageGroup").		GetComponent<StageGroup>();
		gimmic_group		= GameObject.FindGameObjectWithTag("GimmicGroup").		GetComponent<GimmicGroup>();
		gimmic_item_group	= GameObject.FindGameObjectWithTag("GimmicItemGroup").	GetComponent<GimmicItemGroup>();
		//-----
		toolT				= GameObject.FindGameObjectWithTag("Toolbar_T").		GetComponent<NGUI_Toolbar_T>();
		toolB				= GameObject.FindGameObjectWithTag("Toolbar_B").		GetComponent<NGUI_Toolbar_B>();
		info				= GameObject.FindGameObjectWithTag("Info").				GetComponent<NGUI_Info>();
		FeadCollider 		= GameObject.FindGameObjectWithTag("FeadCollider");
		FeadBG				= GameObject.FindGameObjectWithTag("FeadBG").			GetComponent<UISprite>();
		InputObj			= GameObject.FindGameObjectWithTag("Input").			GetComponent<InputEventTrigger>();
		// Found by name, not by tag like the objects above.
		ClearBtn			= GameObject.Find("ClearBtn").							GetComponent<UI2DSprite>();
		//---- BGクリックObj ----
		//玄関
			PCTableCloseObj			= GameObject.Find ("PCTableClose");
			PCTableOpenObj			= GameObject.Find ("PCTableOpen");
			BedShlefTopCloseObj		= GameObject.Find ("BedShlefTopClose");
			BedShlefBottomCloseObj	= GameObject.Find ("BedShlefBottomClose");
			BedShlefTopOpenObj		= GameObject.Find ("BedShlefTopOpen");
			BedShlefBottomOpenObj	= GameObject.Find ("BedShlefBottomOpen");
			ToiletObj				= GameObject.Find ("ToiletObj");
			ToiletOpenGimmicObj		= GameObject.Find ("ToiletOpenGimmic").	GetComponent<SpriteRenderer>();
			ToiletBaseObj			= GameObject.Find ("ToiletBase");
			ToiletCloseObj			= GameObject.Find ("ToiletClose");
			PostCoverObj			= GameObject.Find ("PostCover");
			KashitsukiCoverObj		= GameObject.Find ("KashitsukiCover");
			TvBoardTopCloseObj		= GameObject.Find ("TvBoardTopClose");
			TvBoardBottomCloseObj	= GameObject.Find ("TvBoardBottomClose");
			TvBoardTopOpenObj		= GameObject.Find ("TvBoardTopOpen");
			TvBoardBottomOpenObj	= GameObject.Find ("TvBoardBottomOpen");
			TvShlefTopCloseObj		= GameObject.Find ("TvShlefTopColse");
			TvShlefBottomCloseObj	= GameObject.Find ("TvShlefBottomColse");
			TvShlefTopOpenObj		= GameObject.Find ("TvShlefTopOpen");
			TvShlefBottomOpenObj	= GameObject.Find ("TvShlefBottomOpen");
			BathOutletCoverObj		= GameObject.Find ("BathOutletCover");
		//キッチン
			KitchenShelfOpenObj		= GameObject.Find ("KitchenShelfOpen").			GetComponent<SpriteRenderer>();
			KitchenShelfTopOpenObj1	= GameObject.Find ("KitchenShelfTopOpen1");
			KitchenShelfBottomOpenObj1	= GameObject.Find ("KitchenShelfBottomOpen1");
			KitchenShelfTopCloseObj1	= GameObject.Find ("KitchenShelfTopClose1");
			KitchenShelfBottomCloseObj1	= GameObject.Find ("KitchenShelfBottomClose1");
			ReizokoTopObj			= GameObject.Find ("ReizokoTop"). 				GetComponent<SpriteRenderer>();
			ReizokoBottomObj		= GameObject.Find ("ReizokoBottom"). 			GetComponent<SpriteRenderer>();
			KitchenRangeOpenObj		= GameObject.Find ("KitchenRangeOpen"). 		GetComponent<SpriteRenderer>();
			KitchenFoorCoverObj		= GameObject.Find ("KitchenFoorCover"); 

		//------------------
		for (int i = 0; i < KitchenSlideDoorObj.Length; i++) {
			//キッチン
			KitchenSlideDoorObj [i]	= GameObject.Find ("KitchenSlideDoor" + i).	GetComponent<SpriteRenderer>();
			// Without this guard, i of 2 would index past the end of the two-element arrays.
			if(i < ToiletShlefCoverObj.Length){
				// オブジェクトが2つあるのでカバーできるように
				ToiletShlefCoverObj [i]	= GameObject.Find ("ToiletShlefCover" + i).	GetComponent<SpriteRenderer>();
				BoxShoesCoverObj [i]	= GameObject.Find ("BoxShoesCover" + i).	GetComponent<SpriteRenderer>();
			}
		}
		//--------------------------
		//Initialize
		//--------------------------
		PCTableOpenObj.SetActive(false);
		BedShlefTopOpenObj.SetActive(false);
		BedShlefBottomOpenObj.SetActive(false);
		TvBoardTopOpenObj.SetActive(false);
		TvBoardBottomOpenObj.SetActive(false);
		TvShlefTopOpenObj.SetActive(false);
		TvShlefBottomOpenObj.SetActive(false);
		KitchenShelfTopOpenObj1.SetActive(false);
		KitchenShelfBottomOpenObj1.SetActive(false);

	}
	/// <summary>
	/// Runs after every Awake in the scene, so the groups found in Awake are ready to look up their
	/// events here.
	/// </summary>
	public virtual void Start () {
		// Banners are shown only when the ad manager instance exists; StageClear calls it without
		// this check.
		if(Singleton<AdManager>.Instance != null){
			Singleton<AdManager>.Instance.BannerShow("下段バナー");
			Singleton<AdManager>.Instance.BannerShow("上段バナー");
		}
		//各ステージ注釈用Clickイベント
		stage_group		.GetGimmicEvent("Neet")				.DownEvent						= this.NeetTap;
		stage_group		.GetGimmicEvent("Clock")			.DownEvent						= this.ClockUp;
		stage_group		.GetGimmicEvent("PCTable")			.DownEvent						= this.PCTableUp;
		stage_group		.GetGimmicEvent("BedShelf")			.DownEvent						= this.BedShelfUp;
		stage_group		.GetGimmicEvent("ToiletShelf0")		.DownEvent						= this.ToiletShelf0Up;
		stage_group		.GetGimmicEvent("ToiletShelf1")		.DownEvent						= this.ToiletShelf1Up;
		stage_group		.GetGimmicEvent("ToiletObj")		.DownEvent						= this.ToiletObjUp;
		stage_group		.GetGimmicEvent("EntranceShelf")		.DownEvent					= this.EntranceShelfUp;
		stage_group		.GetGimmicEvent("EntrancePost")		.DownEvent						= this.EntrancePostUp;
		stage_group		.GetGimmicEvent("EntranceBoxShoes")	.DownEvent						= this.EntranceBoxShoesUp;
		stage_group		.GetGimmicEvent("EntranceCarpet")	.DownEvent						= this.EntranceCarpetUp;
		stage_group		.GetGimmicEvent("Kashitsuki")		.DownEvent						= this.KashitsukiUp;
		stage_group		.GetGimmicEvent("TvBoard")			.DownEvent						= this.TvBoardUp;
		stage_group		.GetGimmicEvent("TvShelf")			.DownEvent						= this.TvShelfUp;
		stage_group		.GetGimmicEvent("Sofa")				.DownEvent						= this.SofaUp;
		stage_group		.GetGimmicEvent("GomiBox")			.DownEvent						= this.GomiBoxUp;
		stage_group		.GetGimmicEvent("BathWall")			.DownEvent						= this.BathWallUp;
		stage_group		.GetGimmicEvent("BathMonitor")		.DownEvent						= this.BathMonitorUp;
		stage_group		.GetGimmicEvent("BathTab")			.DownEvent						= this.BathTabUp;
		stage_group		.GetGimmicEvent("Semendai")			.DownEvent						= this.SemendaiUp;
		stage_group		.GetGimmicEvent("BathOutlet")		.DownEvent						= this.BathOutletUp;
		stage_group		.GetGimmicEvent("Kankisen")			.DownEvent						= this.KankisenUp;
		stage_group		.GetGimmicEvent("Conro")			.DownEvent						= this.ConroUp;
		stage_group		.GetGimmicEvent("Shink")			.DownEvent						= this.ShinkUp;
		stage_group		.GetGimmicEvent("KitchenShelf0")	.DownEvent						= this.KitchenShelfUp0;
		stage_group		.GetGimmicEvent("KitchenShelf1")	.DownEvent						= this.KitchenShelfUp1;
		stage_group		.GetGimmicEvent("KitchenSlide0")	.DownEvent						= this.KitchenSlideUp0;
		stage_group		.GetGimmicEvent("KitchenSlide1")	.DownEvent						= this.KitchenSlideUp1;
		stage_group		.GetGimmicEvent("KitchenRange")		.DownEvent						= this.KitchenRangeUp;
		stage_group		.GetGimmicEvent("KitchenReizoko")	.DownEvent						= this.KitchenReizokoUp;
		stage_group		.GetGimmicEvent("KitchenFloor")		.DownEvent						= this.KitchenFloorUp;
		// Furniture that changes state is found through gimmic_group, while the flavor-text
		// objects above come from stage_group.
		gimmic_group	.GetGimmicEvent("PCTableClose")			.DownEvent					= this.PCTableCloseTap;
		gimmic_group	.GetGimmicEvent("PCTableOpen")			.DownEvent					= this.PCTableOpenTap;
		gimmic_group	.GetGimmicEvent("BedShlefTopClose")		.DownEvent					= this.BedShlefTopCloseTap;
		gimmic_group	.GetGimmicEvent("BedShlefBottomClose")	.DownEvent					= this.BedShlefBottomCloseTap;
		gimmic_group	.GetGimmicEvent("BedShlefTopOpen")		.DownEvent					= this.BedShlefTopOpenTap;
		gimmic_group	.GetGimmicEvent("BedShlefBottomOpen")	.DownEvent					= this.BedShlefBottomOpenTap;
		gimmic_group	.GetGimmicEvent("ToiletShlefCover0")	.DownEvent					= this.ToiletShlefCoverTap0;
		gimmic_group	.GetGimmicEvent("ToiletShlefCover1")	.DownEvent					= this.ToiletShlefCoverTap1;
		gimmic_group	.GetGimmicEvent("ToiletBase")			.DownEvent					= this.ToiletBaseTap;
		gimmic_group	.GetGimmicEvent("PostCover")			.DownEvent					= this.PostCoverTap;
		gimmic_group	.GetGimmicEvent("BoxShoesCover0")		.DownEvent					= this.BoxShoesCoverTap0;
		gimmic_group	.GetGimmicEvent("BoxShoesCover1")		.DownEvent					= this.BoxShoesCoverTap1;
		gimmic_group	.GetGimmicEvent("KashitsukiCover")		.DownEvent					= this.KashitsukiCoverTap;
		gimmic_group	.GetGimmicEvent("TvBoardTopClose")		.DownEvent					= this.TvBoardTopCloseTap;
		gimmic_group	.GetGimmicEvent("TvBoardBottomClose")	.DownEvent					= this.TvBoardBottomCloseTap;
		gimmic_group	.GetGimmicEvent("TvBoardTopOpen")		.DownEvent					= this.TvBoardTopOpenTap;
		gimmic_group	.GetGimmicEvent("TvBoardBottomOpen")	.DownEvent					= this.TvBoardBottomOpenTap;
		gimmic_group	.GetGimmicEvent("TvShlefTopColse")		.DownEvent					= this.TvShlefTopCloseTap;
		gimmic_group	.GetGimmicEvent("TvShlefBottomColse")	.DownEvent					= this.TvShlefBottomCloseTap;
		gimmic_group	.GetGimmicEvent("TvShlefTopOpen")		.DownEvent					= this.TvShlefTopOpenTap;
		gimmic_group	.GetGimmicEvent("TvShlefBottomOpen")	.DownEvent					= this.TvShlefBottomOpenTap;
		gimmic_group	.GetGimmicEvent("BathOutletCover")		.DownEvent					= this.BathOutletCoverTap;
		gimmic_group	.GetGimmicEvent("KitchenShelfOpen")		.DownEvent					= this.KitchenShelfOpenTap;
		gimmic_group	.GetGimmicEvent("KitchenShelfTopOpen1")	.DownEvent					= this.KitchenShelfTopOpenTap;
		gimmic_group	.GetGimmicEvent("KitchenShelfBottomOpen1")	.DownEvent				= this.KitchenShelfBottomOpenTap;
		gimmic_group	.GetGimmicEvent("KitchenShelfTopClose1")	.DownEvent				= this.KitchenShelfTopCloseTap;
		gimmic_group	.GetGimmicEvent("KitchenShelfBottomClose1")	.DownEvent				= this.KitchenShelfBottomCloseTap;
		gimmic_group	.GetGimmicEvent("ReizokoTop")			.DownEvent					= this.ReizokoTopTap;
		gimmic_group	.GetGimmicEvent("ReizokoBottom")		.DownEvent					= this.ReizokoBottomTap;
		gimmic_group	.GetGimmicEvent("KitchenRangeOpen")		.DownEvent					= this.KitchenRangeOpenTap;
		gimmic_group	.GetGimmicEvent("KitchenSlideDoor0")	.DownEvent					= this.KitchenSlideDoorTap0;
		gimmic_group	.GetGimmicEvent("KitchenSlideDoor1")	.DownEvent					= this.KitchenSlideDoorTap1;
		gimmic_group	.GetGimmicEvent("KitchenSlideDoor2")	.DownEvent					= this.KitchenSlideDoorTap2;
		gimmic_group	.GetGimmicEvent("KitchenSlideDoor3")	.DownEvent					= this.KitchenSlideDoorTap3;
		gimmic_group	.GetGimmicEvent("KitchenFoorCover")		.DownEvent					= this.KitchenFoorCoverTap;

		// The scene is meant to be black at load; this fade lifts it and only then releases input.
		StartCoroutine(FeadOut());		
	}
	/// <summary>
	/// Empty hook that FeadOut calls last, once the opening fade has finished.
	/// </summary>
	public virtual void StartFeadEnd() {}
	/// <summary>
	/// Empty hook for subclasses.
	/// </summary>
	public virtual void StageArrow(string vectol) {}
	/// <summary>
	/// Only records the name; the other display hooks here do nothing or just clear GimmicItemName.
	/// </summary>
	public virtual void GimmicDisp(string Name){GimmicName = Name;}
	public virtual void GimmicUnDisp(string Name){}
	public virtual void GimmicItemDisp(string Name){GimmicItemName = Name;}
	/// <summary>
	/// Clears the stored item name whatever Name is passed.
	/// </summary>
	public virtual void GimmicItemUnDisp(string Name){GimmicItemName = string.Empty;}
	public virtual void GimmicItemUse(string ItemBoxName) {}
	public virtual void GimmicItemUnUse(string ItemBoxName) {}

	/// <summary>
	/// Same timing pattern as AllClearFead, but over 0.5 seconds and with no follow-up, so the
	/// caller decides what happens once the screen is black; the fade objects stay active
	/// afterwards.
	/// </summary>
	public virtual IEnumerator FeadIn() {
		FeadCollider.SetActive(true);
		FeadBG.SetActive(true);
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.5f;
		while(diff <= interval) {
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(0.0f, 1.0f, diff/interval);
			FeadBG.SetColor(alpha);
			
			yield return null;
		}
	}
	/// <summary>
	/// Starts at full black without turning FeadBG on, relying on it already being active in the
	/// scene, and reaches alpha 0 two seconds later.
	/// </summary>
	public virtual IEnumerator FeadOut() {
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 2.0f;
		while(diff <= interval)
		{
			diff = Time.timeSinceLevelLoad - starttime;
			// Example: at diff 0.5 of 2.0 the fraction is 0.25, giving alpha 0.75; the
			// overshooting last frame clamps to 0.
			float alpha = Mathf.Lerp(1.0f ,0.0f ,diff/interval);
			FeadBG.SetColor(alpha);

			yield return null;
		}
		// Hiding the fade objects, telling the input object that startup is done and then calling
		// StartFeadEnd happen only after the fade, so taps cannot start before the screen is
		// clear.
		FeadCollider.SetActive(false);
		FeadBG.SetActive(false);
		// The only call to InputObj in this class.
		InputObj.InitEnd();
		StartFeadEnd();
	}
	/// <summary>
	/// Turns off the Collider2D on every item box in the top toolbar; ItemBoxColliderTrue below
	/// turns them all back on.
	/// </summary>
	public virtual void ItemBoxColliderFlase(){
		for(int i = 0; i < toolT.UseItemBox.Length; i++){
			toolT.UseItemBox[i].GetComponent<Collider2D>().enabled = false;
		}
	}
	public virtual void ItemBoxColliderTrue(){
		for(int i = 0; i < toolT.UseItemBox.Length; i++){
			toolT.UseItemBox[i].GetComponent<Collider2D>().enabled = true;
		}
	}
	/// <summary>
	/// Does nothing unless the bottom text is showing; otherwise it hides the text, its close
	/// button and the shared text collider.
	/// </summary>
	public void TextForcingClose(string Name) {
		if(toolB.Text.gameObject.activeSelf){
			toolB.Text.gameObject.SetActive(false);
			toolB.TextCloseBtn.gameObject.SetActive(false);
			Singleton<NGUIManager>.Instance.TextCollider.SetActive(false);
			// "Up" brings back the up close button and "ItemUp" the item one; any other name just
			// closes the text.
			if(Name == "Up"){
				toolB.UpCloseBtn.gameObject.SetActive(true);
			}
			if(Name == "ItemUp"){
				toolB.UpItemCloseBtn.gameObject.SetActive(true);
			}
		}
	}
}
