/*
 * Runs a stage with a three-digit dial lock, two memo items that combine into a third, and three
 * collectable items. Each dial button steps its digit through TenkeySprite and rechecks the whole
 * code on every press, so the lock opens as soon as all three digits match ClearCheckInt. Opening
 * it hides the dial buttons, calls TvShlefBottomCloseTap and makes Item[2] collectable; taking
 * that item then leads to ClearBtnAnime through TextUnDisp. Memo combining works from either memo
 * as long as the other one is the selected inventory item.
 */
using UnityEngine;
using System.Collections;

public class GM_St11 : GM_Base {
	
	[SerializeField]
	private Animation[] Shine;
	[SerializeField]
	private SpriteRenderer[] Item;
	
	[SerializeField]
	private GameObject[] TenkeyBtn;
	[SerializeField]
	private SpriteRenderer[] TenkeyNo;
	[SerializeField]
	private Sprite[] TenkeySprite;
	[SerializeField]
	private GameObject Mask;
	/// <summary>
	/// Set when the dials match; TvShelfUp uses it to choose which messages to show.
	/// </summary>
	private bool TenkeyClear;
	/// <summary>
	/// Current digit of each dial, starting at 0 and used as an index into TenkeySprite.
	/// </summary>
	private int[] StoreInt = new int[3];
	private int[] ClearCheckInt = new int[3]{ 8,2,6};
	 
	
	public override void Awake(){
		base.Awake();
	}

	public override void Start(){
		base.Start();
		
		gimmic_item_group.GetGimmicEvent("Memo0").DownEvent = MemoTap0;
		gimmic_item_group.GetGimmicEvent("Memo1").DownEvent = MemoTap1;
		
		gimmic_group.GetGimmicEvent("TenkeyBtn0").DownEvent = TenkeyBtnPush0;
		gimmic_group.GetGimmicEvent("TenkeyBtn1").DownEvent = TenkeyBtnPush1;
		gimmic_group.GetGimmicEvent("TenkeyBtn2").DownEvent = TenkeyBtnPush2;
		
		gimmic_group.GetGimmicEvent("Item0").DownEvent = ItemGet0;
		gimmic_group.GetGimmicEvent("Item1").DownEvent = ItemGet1;
		gimmic_group.GetGimmicEvent("Item2").DownEvent = ItemGet2;
		
		gimmic_group.GetGimmicEvent("MonitorBtn0").DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent("MonitorBtn1").DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent("MonitorBtn2").DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent("MonitorBtn3").DownEvent = MonitorBtnTap;
		
	}
	
	private void MonitorBtnTap(){
		AudioController.Play("クリック");
	}
	
	// ゲーム開始時
	public override void StartFeadEnd(){
		NGUIManager.Instance.TextDisp(187,3,0);
	}
	
	/// <summary>
	/// Same chaining as the other stages: 187 leads to 188, 188 enables the arrow buttons, and 191,
	/// shown by ItemGet2, starts ClearBtnAnime.
	/// </summary>
	public override void TextUnDisp(int OldTextNo){
		if(OldTextNo == 187){
			NGUIManager.Instance.TextDisp(188,3,0);
		}
		
		if(OldTextNo == 188){
			toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
			toolB.RightBtn.GetComponent<Collider2D>().enabled = true;
			
			toolB.LeftBtn.GetComponent<UISprite>().enabled =true;
			toolB.RightBtn.GetComponent<UISprite>().enabled =true;
		}
		
		if(OldTextNo == 191){
			StartCoroutine(ClearBtnAnime());
		}
	}
	
	public override void NeetTap(){
		NGUIManager.Instance.TextDisp(187,3,0);
	}
	
	private IEnumerator TenkeyCleraAnime(){
		
		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;
		for(int i = 0; i < TenkeyBtn.Length; i++){
			TenkeyBtn[i].GetComponent<Collider2D>().enabled = false;
		}
		
		// The half-second pause with colliders off keeps the dials from changing before they are
		// hidden.
		yield return new WaitForSeconds( 0.5f );
		
		for( int i = 0; i < TenkeyBtn.Length; i++){
			TenkeyBtn[i].SetActive( false );
		}
		
		// The base class's close handler runs here so the shelf is in its closed state before
		// Item[2] is shown.
		TvShlefBottomCloseTap();

		Item[2].enabled = true;
		Item[2].GetComponent<Collider2D>().enabled = true;
		
		Mask.GetComponent<MeshRenderer>().enabled = true;
		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
		
	}
	
	/// <summary>
	/// Runs after every press; a mismatch does nothing, so the dials keep their values with no
	/// reset.
	/// </summary>
	private void TenkeyCleraCheck(){
		int Num=0;
		for(int i = 0; i < ClearCheckInt.Length; i++){
			if(ClearCheckInt[i] == StoreInt[i]){
				Num++;
			}
		}
		
		if(Num == ClearCheckInt.Length){
			TenkeyClear = true;
			int ram = Random.Range(131,134);
			NGUIManager.Instance.TextDisp(ram,ram-131,0);
			AudioController.Play("クリア");
			StartCoroutine(TenkeyCleraAnime());
		}
		
	}
	
	/// <summary>
	/// Steps one dial and wraps at the sprite count; with ten sprites, digit 9 goes to 0 on the
	/// next press.
	/// </summary>
	private void TenkeyBtnPush(int No){
		
		AudioController.Play("テンキー");
		
		StoreInt[No] ++;
		if(StoreInt[No] == TenkeySprite.Length){
			StoreInt[No] = 0;
		}
		
		TenkeyNo[No].sprite = TenkeySprite[StoreInt[No]];
		
		TenkeyCleraCheck();
		
	}
	
	private void TenkeyBtnPush0(){
		TenkeyBtnPush(0);
	}
	
	private void TenkeyBtnPush1(){
		TenkeyBtnPush(1);
	}
	
	private void TenkeyBtnPush2(){
		TenkeyBtnPush(2);
	}
	
	/// <summary>
	/// Replaces both memo halves with item_st11memo2_s and shows message 190.
	/// </summary>
	private void ItemDocking(){
		NGUIManager.Instance.ItemDelete("item_st11memo0_s");
		NGUIManager.Instance.ItemDelete("item_st11memo1_s");
		NGUIManager.Instance.ItemGet("item_st11memo2_s");
		NGUIManager.Instance.TextDisp(190,0,0);
	}
	
	/// <summary>
	/// Combines only when the other memo is the selected inventory item; MemoTap1 is the same check
	/// in reverse.
	/// </summary>
	private void MemoTap0(){
		
		bool getflg = false;
		
		for(int i = 0;i < toolT.ItemBox.Length; i++){
			if(toolT.ItemPushFlg[i] == true){
				if(toolT.SpriteName[i] == "item_st11memo1_s"){
					getflg = true;
				}
			}
		}
		
		if(getflg == true) ItemDocking();
	}
	
	private void MemoTap1(){
		
		bool getflg = false;
		
		for(int i = 0;i < toolT.ItemBox.Length; i++){
			if(toolT.ItemPushFlg[i] == true){
				if(toolT.SpriteName[i] == "item_st11memo0_s"){
					getflg = true;
				}
			}
		}
		
		if(getflg == true) ItemDocking();
	}
	
	/// <summary>
	/// Item[1] becomes visible and tappable only after the base class handles the post cover tap.
	/// </summary>
	public override void PostCoverTap(){
		base.PostCoverTap();
		
		Item[1].enabled = true;
		Item[1].GetComponent<Collider2D>().enabled = true;
	}
	
	
	/// <summary>
	/// Message 134 while the lock is closed, otherwise a random one from 131 to 133 with a second
	/// argument of 0 to 2.
	/// </summary>
	public override void TvShelfUp(){
		if(TenkeyClear == false){
			int ram = Random.Range(0,3);
			NGUIManager.Instance.TextDisp(134,ram,0);
		}else{
			int ram = Random.Range(131,134);
			NGUIManager.Instance.TextDisp(ram,ram-131,0);
		}
	}
	
	private void ItemGet0(){
		Item[0].gameObject.SetActive(false);
		Shine[0].Stop();
		Shine[0].gameObject.SetActive(false);
		NGUIManager.Instance.ItemGet("item_st11memo0_s");
		NGUIManager.Instance.TextDisp(189,2,0);
	}
	
	private void ItemGet1(){
		Item[1].gameObject.SetActive(false);
		Shine[1].Stop();
		Shine[1].gameObject.SetActive(false);
		NGUIManager.Instance.ItemGet("item_st11memo1_s");
		NGUIManager.Instance.TextDisp(189,2,0);
	}
	
	private void ItemGet2(){
		
		// Called before the item is hidden, as the final pickup, which leads to ClearBtnAnime once
		// message 191 closes.
		ItemBoxColliderFlase();		
		Item[2].gameObject.SetActive(false);
		Shine[2].Stop();
		Shine[2].gameObject.SetActive(false);
		NGUIManager.Instance.ItemGet("item_recipe_s");
		NGUIManager.Instance.TextDisp(191,1,0);
		
	}
}
