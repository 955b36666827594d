/*
 * Runs one stage's puzzles on top of GM_Base. Start binds tap handlers by event name, and most
 * handlers toggle scene objects, move items in and out of the inventory through NGUIManager and
 * show numbered texts. Progress is gated by colliders: tapping both shoe covers makes the first
 * pickup tappable. The box item from that pickup is upgraded twice, first with the cloth and then
 * with item_icon0. Setting the four-slot keypad to the stored code reveals the final pickup, and
 * closing its text 270 starts the clear button animation through TextUnDisp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GM_St23 : GM_Base {
	[SerializeField]
	private Animation[] Shine;
	[SerializeField]
	private SpriteRenderer[] Item;
	[SerializeField]
	private SpriteRenderer[] BoxObj;
	[SerializeField]
	private GameObject[] TenkeyBtn;
	[SerializeField]
	private SpriteRenderer[] TenkeyNo;
	[SerializeField]
	private Sprite[] TenkeySprite;
	private bool TenkeyClear = false;

	/// <summary>
	/// Each shoe cover tap sets one flag, and Item0ColliderCheck needs both flags true before the
	/// first pickup becomes tappable.
	/// </summary>
	private bool[] boxshoes = new bool[2];
	
	/// <summary>
	/// Holds the current digit index of each of the four keypad slots, all starting at 0. Each
	/// value stays within 0 to TenkeySprite.Length - 1 and also selects the sprite shown in
	/// TenkeyNo.
	/// </summary>
	private int[] StoreInt = new int[4];
	/// <summary>
	/// This code is compared slot by slot with StoreInt. Because indices wrap at
	/// TenkeySprite.Length, the 8 can only be reached if TenkeySprite holds at least nine sprites.
	/// </summary>
	private int[] ClearCheckInt = new int[4]{0,8,2,5};
	
	/// Start/////////////////
	
	// Use this for initialization
	public override void Awake () {
		base.Awake ();
	}
	
	public override void Start () {
		base.Start ();
		
		stage_group.GetGimmicEvent ("PCOpen").DownEvent = PCOpenTap;
		gimmic_item_group.GetGimmicEvent ("Box0").DownEvent = BoxTap0;
		gimmic_item_group.GetGimmicEvent ("Box1").DownEvent = BoxTap1;
		gimmic_item_group.GetGimmicEvent ("Box3").DownEvent = BoxTap3;
		gimmic_item_group.GetGimmicEvent ("Box4").DownEvent = BoxTap4;
		gimmic_group.GetGimmicEvent ("TenkeyBtn0").DownEvent = TenkeyBtnPush0;
		gimmic_group.GetGimmicEvent ("TenkeyBtn1").DownEvent = TenkeyBtnPush1;
		gimmic_group.GetGimmicEvent ("TenkeyBtn2").DownEvent = TenkeyBtnPush2;
		gimmic_group.GetGimmicEvent ("TenkeyBtn3").DownEvent = TenkeyBtnPush3;
		gimmic_group.GetGimmicEvent ("Item0").DownEvent = ItemGet0;
		gimmic_group.GetGimmicEvent ("Item1").DownEvent = ItemGet1;
		gimmic_group.GetGimmicEvent ("Item2").DownEvent = ItemGet2;
		gimmic_group.GetGimmicEvent ("MonitorBtn0").DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent ("MonitorBtn1").DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent ("MonitorBtn2").DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent ("MonitorBtn3").DownEvent = MonitorBtnTap;
	}
	private void MonitorBtnTap () {
		AudioController.Play("クリック");
	}
	
	public override void StartFeadEnd(){
		NGUIManager.Instance.TextDisp (264, 3);	
	}
		
	/// <summary>
	/// Reacts to a text closing by its number. Closing 264, shown at stage start and by NeetTap,
	/// unhides and enables the left and right buttons. Closing 270, shown when the final item is
	/// taken, starts the clear button animation.
	/// </summary>
	public override void TextUnDisp(int OldTextNo){
		if(OldTextNo == 264){
			toolB.LeftBtn.GetComponent<Collider2D> ().enabled = true;
			toolB.RightBtn.GetComponent<Collider2D> ().enabled = true;
			toolB.LeftBtn.GetComponent<UISprite> ().enabled = true;
			toolB.RightBtn.GetComponent<UISprite> ().enabled = true;
		}
		
		if(OldTextNo == 270){
			StartCoroutine (ClearBtnAnime ());
		}		
	}
	
	public override void NeetTap(){
		NGUIManager.Instance.TextDisp (264, 3);	
	}
					
	/// <summary>
	/// Disables the text close button and every keypad collider before the half-second wait, so the
	/// solved code cannot be changed meanwhile. It then closes the shelf view through the base
	/// class and makes Item[2] visible and tappable.
	/// </summary>
	IEnumerator TenkeyCleraAnime(){
		toolB.TextCloseBtn.GetComponent<Collider2D> ().enabled = false;
		for(int i = 0; i < TenkeyBtn.Length; i++){
			TenkeyBtn [i].GetComponent<Collider2D> ().enabled = false;
		}
		
		yield return new WaitForSeconds(0.5f);
		
		TvShlefBottomCloseTap();
		
		Item[2].enabled = true;
		Item[2].GetComponent<Collider2D>().enabled = true;
		
		toolB.TextCloseBtn.GetComponent<Collider2D> ().enabled = true;
	}
	
	/// <summary>
	/// Counts the slots whose index equals the target, and only a match on all four sets
	/// TenkeyClear. It then picks text 131, 132 or 133, because integer Random.Range excludes 134,
	/// and passes the offset 0 to 2 as the second argument.
	/// </summary>
	private void TenkeyCleraCheck(){
		int Clear = 0;
		
		for(int i = 0; i < ClearCheckInt.Length;i++){
			if(ClearCheckInt[i] == StoreInt[i]){
				Clear ++;
			}
		}
				
		if(Clear == ClearCheckInt.Length){
			TenkeyClear = true;
			int ram = Random.Range (131, 134);
			NGUIManager.Instance.TextDisp (ram, ram - 131);
			AudioController.Play ("クリア");
			StartCoroutine (TenkeyCleraAnime());		
		}
	}
	
	/// <summary>
	/// Advances one slot and wraps it. With ten sprites, a slot at 9 goes to 10, which equals the
	/// length, so it resets to 0. Starting from all zeros, the code 0,8,2,5 takes eight presses on
	/// slot 1, two on slot 2 and five on slot 3, with slot 0 untouched.
	/// </summary>
	private void TenkeyBtnPush(int No){
		AudioController.Play ("テンキー");
		
		StoreInt [No]++;	
		if(StoreInt [No] == TenkeySprite.Length){
			StoreInt [No] = 0;
		}

		TenkeyNo [No].sprite = TenkeySprite[StoreInt[No]];
		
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
	
	//Box------------------------------------------
	
	private void BoxTap0(){
		BoxObj [0].gameObject.SetActive (false);
		BoxObj [1].gameObject.SetActive (true);
	}
	
	/// <summary>
	/// Succeeds only if some inventory slot is both pushed (ItemPushFlg) and showing item_cloth_s.
	/// Otherwise the tap shows BoxObj[0] again, reversing BoxTap0.
	/// </summary>
	private void BoxTap1(){
		bool ItemUse = false;
		
		for(int i = 0; i< toolT.ItemBox.Length; i++){
			if(toolT.ItemPushFlg[i] && toolT.SpriteName[i] == "item_cloth_s"){
				ItemUse = true;
			}
		}
						
		if(ItemUse){
			AudioController.Play ("拭く");
			StartCoroutine(Box2Disp());
		}else{
			BoxObj [0].gameObject.SetActive (true);
			BoxObj [1].gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Shows BoxObj[2] and fades BoxObj[1] out over one second, with the item box and the text
	/// close button locked during the fade. The last frame can push diff past 1, and Mathf.Lerp
	/// clamps that to alpha 0. Only after the fade is item_st23box0_s exchanged for
	/// item_st23box1_s.
	/// </summary>
	IEnumerator Box2Disp(){
		ItemBoxColliderFlase();
		NGUIManager.Instance.ItemDelete ("item_cloth_s");
				
		BoxObj [1].GetComponent<Collider2D> ().enabled = false;
		BoxObj [2].gameObject.SetActive (true);
		
		toolB.TextCloseBtn.GetComponent<Collider2D> ().enabled = false;
		
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 1;
		
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp (1,0,diff/interval);
			BoxObj[1].SetColor(alpha);
			yield return null;
		}
		
		NGUIManager.Instance.ItemDelete ("item_st23box0_s");
		NGUIManager.Instance.ItemGet ("item_st23box1_s");
		NGUIManager.Instance.TextDisp (267, 1);
		ItemBoxColliderTrue();
		
		toolB.TextCloseBtn.GetComponent<Collider2D> ().enabled = true;
	}
	
	/// <summary>
	/// Requires item_icon0 to be the armed action item in NGUIManager. Otherwise the tap just
	/// switches from BoxObj[3] to BoxObj[4], which BoxTap4 reverses.
	/// </summary>
	private void BoxTap3(){
		if(NGUIManager.Instance.action_item &&
			NGUIManager.Instance.action_name == "item_icon0"){
			AudioController.Play ("魔法");
			StartCoroutine(Box5Disp());
		}else{
			BoxObj [3].gameObject.SetActive (false);
			BoxObj [4].gameObject.SetActive (true);
		}
	}
	
	private void BoxTap4(){
		BoxObj [3].gameObject.SetActive (true);
		BoxObj [4].gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Works like Box2Disp but fades BoxObj[5] in from 0 to 1 over one second. It then exchanges
	/// item_st23box1_s for item_st23box2_s and shows text 268. It also requests deletion of
	/// item_cloth_s.
	/// </summary>
	IEnumerator Box5Disp(){
		ItemBoxColliderFlase();
		NGUIManager.Instance.ItemDelete ("item_cloth_s");
				
		BoxObj [3].GetComponent<Collider2D> ().enabled = false;
		BoxObj [5].gameObject.SetActive (true);
		
		toolB.TextCloseBtn.GetComponent<Collider2D> ().enabled = false;
		
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 1;
		
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp (0,1,diff/interval);
			BoxObj[5].SetColor(alpha);
			yield return null;
		}
		
		NGUIManager.Instance.ItemDelete ("item_st23box1_s");
		NGUIManager.Instance.ItemGet ("item_st23box2_s");
		NGUIManager.Instance.TextDisp (268, 1);
		ItemBoxColliderTrue();
		
		toolB.TextCloseBtn.GetComponent<Collider2D> ().enabled = true;
	}
	

	/// <summary>
	/// Stores the name and shows the text for each stage of the box item. These texts, 265, 267 and
	/// 268, are the same ones shown by ItemGet0, Box2Disp and Box5Disp.
	/// </summary>
	public override void GimmicItemDisp(string Name){
		GimmicItemName = Name;
		
		if(GimmicItemName == "item_st23box0_s"){
			NGUIManager.Instance.TextDisp (265, 0);	
		}
		
		if(GimmicItemName == "item_st23box1_s"){
			NGUIManager.Instance.TextDisp (267, 1);	
		}
		
		if(GimmicItemName == "item_st23box2_s"){
			NGUIManager.Instance.TextDisp (268, 1);	
		}
	}
	
	/// <summary>
	/// When the item_st23box0_s view closes while BoxObj[1] is active, restores BoxObj[0] so the
	/// next view starts from BoxTap0's starting state.
	/// </summary>
	public override void GimmicItemUnDisp(string Name){
		if(Name == "item_st23box0_s" && BoxObj [1].gameObject.activeSelf){
			BoxObj [0].gameObject.SetActive (true);
			BoxObj [1].gameObject.SetActive (false);
		}
	}
	
	private void PCOpenTap(){

	}
		
	/// <summary>
	/// Only enables the collider. The renderer and active state of Item[0] are left unchanged.
	/// </summary>
	private void Item0ColliderCheck(){
		if(boxshoes[0] && boxshoes[1]){
			Item[0].GetComponent<Collider2D>().enabled = true;
		}
	}
	
	/// <summary>
	/// Before the keypad is solved, shows text 134 with a random variant from 0 to 2. Afterwards it
	/// shows one of texts 131 to 133, matching the solve message.
	/// </summary>
	public override void TvShelfUp(){
		if(!TenkeyClear){
			int ram = Random.Range (0, 3);
			NGUIManager.Instance.TextDisp (134, ram);
		}else{
			int ram = Random.Range (131, 134);
			NGUIManager.Instance.TextDisp (ram, ram - 131);
		}
	}
	
	public override void BoxShoesCoverTap0(){
		base.BoxShoesCoverTap0 ();
		boxshoes[0] = true;
		Item0ColliderCheck ();
	}
	
	public override void BoxShoesCoverTap1(){
		base.BoxShoesCoverTap1 ();
		boxshoes[1] = true;
		Item0ColliderCheck ();
	}
	
	/// <summary>
	/// Stops the shine animation before hiding it, then adds item_st23box0_s, the first stage of
	/// the box item.
	/// </summary>
	private void ItemGet0(){	
		Item[0].gameObject.SetActive(false);
		Shine[0].Stop();
		Shine[0].gameObject.SetActive (false);
		NGUIManager.Instance.ItemGet ("item_st23box0_s");
		NGUIManager.Instance.TextDisp (265, 0);	
	}
	
	private void ItemGet1(){
		Item[1].gameObject.SetActive(false);
		Shine[1].Stop();
		Shine[1].gameObject.SetActive (false);
		NGUIManager.Instance.ItemGet ("item_cloth_s");
		NGUIManager.Instance.TextDisp (269,0);
	}
	
	/// <summary>
	/// Locks the item box colliders before granting the final item and text 270. Closing that text
	/// is what TextUnDisp turns into the clear button animation.
	/// </summary>
	private void ItemGet2(){
		ItemBoxColliderFlase();
		Item[2].gameObject.SetActive(false);
		Shine[2].Stop();
		Shine[2].gameObject.SetActive (false);
		NGUIManager.Instance.ItemGet ("item_maketool_s");
		NGUIManager.Instance.TextDisp (270, 1);
	}
}
