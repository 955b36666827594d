/*
 * Runs one stage's puzzles: picking up three items, combining the item_battery_s and
 * item_rimokon_s items to show a TV hint, a four-entry code on the monitor, and then a ten-step
 * puzzle where each button slides the Brave sprite one step. Taps arrive through DownEvent
 * handlers wired in Start and through GM_Base overrides. Both puzzles share the same four buttons:
 * TenkeyBtnPush sends presses to the code until Passwordflg is set at the end of its clear
 * animation, and to the sliding puzzle after that. Flags such as rimokon_docking, PassTenkeyClear
 * and BraveTenkeyClear carry progress between handlers, and clearing the sliding puzzle enables
 * the ReizokoTopObj and ReizokoBottomObj colliders.
 */
using UnityEngine;
using System.Collections;

public class GM_St10 : GM_Base {

	/// <summary>
	/// One looping animation per collectable; ItemGet0 and ItemGet1 stop and hide the entry with
	/// the same index as the Item they take, while Shine[2] is stopped by BraveTenkeyCleraAnime
	/// instead.
	/// </summary>
	[SerializeField]
	private Animation[] Shine;
	[SerializeField]
	private SpriteRenderer[] Item;
	/// <summary>
	/// Set by ItemDocking once the battery has been combined; after that RimokonTap0 does nothing
	/// and TvHintColloderTap may show the hint.
	/// </summary>
	private bool rimokon_docking;

	[SerializeField]
	private GameObject[] RimokonObj;
	[SerializeField]
	private GameObject TvHint;
	[SerializeField]
	private GameObject TvHintColloder;

	[SerializeField]
	private SpriteRenderer[] TenkeyBtn;
	[SerializeField]
	private SpriteRenderer Password;
	[SerializeField]
	private SpriteRenderer Open;
	[SerializeField]
	private GameObject RPG;

	[SerializeField]
	private SpriteRenderer Brave;
	[SerializeField]
	private SpriteRenderer Excel;
	/// <summary>
	/// Brave's starting local position, captured in Start; BravePos is where Brave rests between
	/// moves, and each move starts from it.
	/// </summary>
	private Vector3 DefaultBravePos;
	private Vector3 BravePos;

	/// <summary>
	/// Routes button presses: false sends them to the four-entry code, true to the sliding puzzle.
	/// It turns true only when PassTenkeyCleraAnime ends, while PassTenkeyClear turns true at the
	/// moment of the check.
	/// </summary>
	private bool Passwordflg;
	private bool PassTenkeyClear;
	private int PassCnt;
	/// <summary>
	/// Entries typed so far, compared slot by slot with PassClearCheckString once PassCnt reaches
	/// its length of 4.
	/// </summary>
	private string[] PassStoreString = new string[]{string.Empty,string.Empty,string.Empty,string.Empty};
	private string[] PassClearCheckString = new string[]{"B","T","L","L"};
	
	private int BraveCnt;
	private string[] BraveStoreString = new string[]{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty
		,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty};
	private bool BraveTenkeyClear;
	private string[] BraveClearCheckString = new string[]{"B","B","B","R","B"
		,"R","T","R","R","B"};
	/// <summary>
	/// Step sizes for one sliding move: xmove for L and R, ymove for T and B, in Brave's local
	/// units.
	/// </summary>
	private float xmove = 0.73f;
	private float ymove = 0.5f;

	public override void Awake(){
		base.Awake();
	}

	public override void Start(){
		base.Start();
		// Each lookup binds a named tap target to a handler; the maps are in GM_Base.
		stage_group.GetGimmicEvent("TvHint").DownEvent = TvHintTap;
		stage_group.GetGimmicEvent("TvHintColloder").DownEvent = TvHintColloderTap;
		gimmic_group.GetGimmicEvent("MonitorBtnL").DownEvent = TenkeyBtnPushL;
		gimmic_group.GetGimmicEvent("MonitorBtnT").DownEvent = TenkeyBtnPushT;
		gimmic_group.GetGimmicEvent("MonitorBtnR").DownEvent = TenkeyBtnPushR;
		gimmic_group.GetGimmicEvent("MonitorBtnB").DownEvent = TenkeyBtnPushB;
		gimmic_item_group.GetGimmicEvent("Rimokon0").DownEvent = RimokonTap0;
		gimmic_item_group.GetGimmicEvent("Rimokon1").DownEvent = RimokonTap1;
		gimmic_item_group.GetGimmicEvent("Battery").DownEvent = BatteryTap;
		gimmic_group.GetGimmicEvent("Item0").DownEvent = ItemGet0;
		gimmic_group.GetGimmicEvent("Item1").DownEvent = ItemGet1;
		gimmic_group.GetGimmicEvent("Item2").DownEvent = ItemGet2;
		
		// Taken after base.Start so BraveMoveInit always slides back to the scene's starting
		// position.
		DefaultBravePos = Brave.transform.localPosition;
		BravePos = DefaultBravePos;
	}
	// ゲーム開始時
	public override void StartFeadEnd(){
		NGUIManager.Instance.TextDisp(176,3,0);
	}
	
	/// <summary>
	/// Chains message steps: closing 176 shows 177, closing 177 shows and enables the arrow
	/// buttons, and closing 182, which ItemGet2 shows, starts ClearBtnAnime.
	/// </summary>
	public override void TextUnDisp(int OldTextNo){
		if(OldTextNo == 176){
			NGUIManager.Instance.TextDisp(177,3,0);
		}
		
		if(OldTextNo == 177){
			toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
			toolB.RightBtn.GetComponent<Collider2D>().enabled = true;
			
			toolB.LeftBtn.GetComponent<UISprite>().enabled =true;
			toolB.RightBtn.GetComponent<UISprite>().enabled =true;
		}

		if(OldTextNo == 182){
			StartCoroutine(ClearBtnAnime());
		}
	}

	public override void NeetTap(){
		NGUIManager.Instance.TextDisp(176,3,0);
	}
	
	private IEnumerator PassTenkeyCleraAnime(){
		
		// Text close and code buttons stay disabled through both tweens, so no press can reach the
		// code state while it is half cleared.
		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;
		for(int i = 0; i < TenkeyBtn.Length; i++){
			TenkeyBtn[i].GetComponent<Collider2D>().enabled = false;
		}
		
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.5f;
		
		// Mathf.Lerp clamps t to 0..1, so the last pass, where diff has gone past interval, sets
		// alpha to exactly 0.
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			
			float alpha = Mathf.Lerp(1,0,diff/interval);
			
			Password.SetColor(alpha);
			
			yield return null;
		}
		
		
		starttime = Time.timeSinceLevelLoad;
		diff = Time.timeSinceLevelLoad - starttime;
		interval = 0.2f;
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			
			float scale = Mathf.Lerp(0,1,diff/interval);
			
			RPG.transform.localScale = new Vector3(scale,scale,1);
			
			yield return null;
		}
		
		// Setting the flag only now, after the buttons were locked, means later presses go to
		// BraveMove and never index PassStoreString past its fourth slot.
		Passwordflg = true;
		
		for(int i = 0; i < TenkeyBtn.Length; i++){
			TenkeyBtn[i].GetComponent<Collider2D>().enabled = true;
		}
		
		int ram = Random.Range(0,3);
		NGUIManager.Instance.TextDisp(134,ram,0);
		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
		
	}
	
	private void  PassTenkeyInit(){
		for(int i = 0; i < PassStoreString.Length; i++){
			PassStoreString[i] = string.Empty;
		}
		
		PassCnt = 0;
	}
	
	/// <summary>
	/// Counts slots that match; any mismatch resets the entries and shows a random message from 128
	/// to 130.
	/// </summary>
	private void PassTenkeyCleraCheck(){
		int tmpClearNum=0;
		for(int i = 0; i < PassClearCheckString.Length; i++){
			if(PassClearCheckString[i] == PassStoreString[i]){
				tmpClearNum++;
			}
		}
		
		if(tmpClearNum != PassClearCheckString.Length){
			PassTenkeyInit();
			
			// Random.Range with ints excludes the upper bound, so ram is 128, 129 or 130 and the
			// second argument 0, 1 or 2; for example 129 gives TextDisp(129,1,0).
			int ram = Random.Range(128,131);
			NGUIManager.Instance.TextDisp(ram,ram-128,0);
		}else{
			PassTenkeyClear = true;
			AudioController.Play("クリア");
			StartCoroutine(PassTenkeyCleraAnime());
			int ram = Random.Range(131,134);
			NGUIManager.Instance.TextDisp(ram,ram-131,0);
		}
	}
	
	/// <summary>
	/// Shared handler for the four monitor buttons; Place is "L", "T", "R" or "B".
	/// </summary>
	private void TenkeyBtnPush(string Place){
		
		AudioController.Play("クリック");
		
		if(Passwordflg == false){
			// When the last message was one of the failure texts 128 to 130, message 134 replaces
			// it before the press is handled.
			if(toolB.OldTextNo == 128 || toolB.OldTextNo == 129 || toolB.OldTextNo == 130){
				int ram = Random.Range( 0,3);
				NGUIManager.Instance.TextDisp(134,ram,0);
			}
			
			
			// PassCnt stays in 0..3 here because reaching 4 always runs the check, which either
			// resets it to 0 or starts the animation that locks the buttons.
			PassStoreString[PassCnt] = Place;
			PassCnt ++;
			
			if(PassCnt == PassClearCheckString.Length){
				PassTenkeyCleraCheck();
			}
		}else{
			if(toolB.OldTextNo == 128 || toolB.OldTextNo == 129 || toolB.OldTextNo == 130){
				int ram = Random.Range(0,3);
				NGUIManager.Instance.TextDisp(134,ram,0);
			}
			
			StartCoroutine(BraveMove(Place));
		}
	}
	
	
	/// <summary>
	/// Fades Brave and Excel out over 0.5 s, then fades Open in over the same interval, which the
	/// second loop reuses.
	/// </summary>
	private IEnumerator BraveTenkeyCleraAnime(){
		
		Shine[2].Stop();
		Shine[2].gameObject.SetActive(false);
		
		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;
		
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.5f;
		
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			
			float alpha = Mathf.Lerp(1,0,diff/interval);
			
			Brave.SetColor(alpha);
			Excel.SetColor(alpha);
			
			yield return null;
		}
		
		starttime = Time.timeSinceLevelLoad;
		diff = Time.timeSinceLevelLoad - starttime;
		
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			
			float alpha = Mathf.Lerp(0,1,diff/interval);
			
			Open.SetColor(alpha);
			
			yield return null;
		}
		
		//enabled
		ReizokoTopObj.GetComponent<Collider2D>().enabled = true;
		ReizokoBottomObj.GetComponent<Collider2D>().enabled = true;
		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
		
	}
	
	/// <summary>
	/// Slides Brave from wherever the failed move left it back to DefaultBravePos over 0.8 s, then
	/// unlocks the buttons.
	/// </summary>
	private IEnumerator BraveMoveInit(){
		
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.8f;
		
		Vector3 pos = BravePos;
		Vector3 targetpos = DefaultBravePos;
		
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			
			float x_move =Mathf.Lerp(pos.x,targetpos.x,diff/interval);
			float y_move =Mathf.Lerp(pos.y,targetpos.y,diff/interval);
			Brave.transform.localPosition = new Vector3(x_move,y_move,BravePos.z);
			
			
			yield return null;
		}
		
		// Set exactly after the loop so later moves start from the default position with no
		// leftover rounding.
		Brave.transform.localPosition = DefaultBravePos;
		BravePos = DefaultBravePos;
		
		for(int i = 0; i < TenkeyBtn.Length; i++){
			TenkeyBtn[i].GetComponent<Collider2D>().enabled = true;
		}
		
		int ram = Random.Range(0,3);
		NGUIManager.Instance.TextDisp(134,ram,0);
	}
	
	
	/// <summary>
	/// Failure path for the sliding puzzle: shows a random message from 128 to 130, clears the
	/// recorded moves and starts the slide back.
	/// </summary>
	private void  BraveTenkeyInit(){
		int ram = Random.Range(128,131);
		NGUIManager.Instance.TextDisp(ram,ram-128,0);
		for(int i = 0; i < BraveStoreString.Length; i++){
			BraveStoreString[i] = string.Empty;
		}
		
		BraveCnt = 0;
		
		
		StartCoroutine(BraveMoveInit());
	}
	
	/// <summary>
	/// Compares all ten recorded directions with BraveClearCheckString; it runs only after the
	/// tenth move that stayed inside the bounds.
	/// </summary>
	private void BraveTenkeyCleraCheck(){
		int Num=0;
		for(int i = 0; i < BraveClearCheckString.Length; i++){
			if(BraveClearCheckString[i] == BraveStoreString[i]){
				Num++;
			}
		}
		
		if(Num != BraveClearCheckString.Length){
			BraveTenkeyInit();
		}else{
			BraveTenkeyClear = true;
			AudioController.Play("クリア");
			StartCoroutine(BraveTenkeyCleraAnime());
			int ram = Random.Range(131,134);
			NGUIManager.Instance.TextDisp(ram,ram-131,0);
		}
	}
	
	/// <summary>
	/// One sliding step: locks the buttons, records the direction, tweens a single axis, then
	/// decides between reset, final check or unlocking for the next press.
	/// </summary>
	private IEnumerator BraveMove(string Place){
		
		for(int i = 0; i < TenkeyBtn.Length; i++){
			TenkeyBtn[i].GetComponent<Collider2D>().enabled = false;
		}
		
		// The move is recorded before the tween, so BraveCnt already counts it when the bounds and
		// count checks run below.
		BraveStoreString[BraveCnt] = Place;
		BraveCnt ++;
		
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.5f;
		
		Vector3 pos = BravePos;
		
		// Holds the target for the moving axis only; for example from x = 0.2 an "L" gives 0.2 -
		// 0.73 = -0.53 over 0.5 s, and a "T" from y = 0.1 gives 0.6 over 0.34 s.
		float targetpos = 0;
		
		if(Place == "L"){
			targetpos = pos.x - xmove;
		}
		if(Place == "R"){
			targetpos = pos.x + xmove;
		}
		if(Place == "T"){
			targetpos = pos.y + ymove;
			interval = 0.34f;
		}
		if(Place == "B"){
			targetpos = pos.y - ymove;
			interval = 0.34f;
		}
		
		
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			
			float move = 0;
			if(Place == "L" || Place == "R"){
				move =Mathf.Lerp(pos.x,targetpos,diff/interval);
				Brave.transform.localPosition = new Vector3(move,BravePos.y,BravePos.z);
			}
			if(Place == "T" || Place == "B"){
				move =Mathf.Lerp(pos.y,targetpos,diff/interval);
				Brave.transform.localPosition = new Vector3(BravePos.x,move,BravePos.z);
			}
			
			yield return null;
		}
		
		// The resting position is read back from the transform, which the clamped Lerp has left
		// exactly at the target.
		BravePos = Brave.transform.localPosition;
		
		
		// Bounds are absolute local positions: x must stay within -1.46..1.46 and y within
		// -0.8..1.2, or the puzzle resets; for example x = 0.8 plus one "R" gives 1.53 and resets.
		if(BravePos.x < -1.46f ||  BravePos.x >1.46f){
			BraveTenkeyInit();
		}else if(BravePos.y < -0.8f ||  BravePos.y >1.2f){
			BraveTenkeyInit();
		}else if(BraveCnt == BraveClearCheckString.Length){
			BraveTenkeyCleraCheck();
		}else if(BravePos.x >= 1.455f && BravePos.y <= -0.75f){
			BraveTenkeyInit();
		}else{
		
			// Only a move that neither reset nor finished unlocks the buttons; the other paths
			// unlock them in BraveMoveInit or keep them locked.
			for(int i = 0; i < TenkeyBtn.Length; i++){
				TenkeyBtn[i].GetComponent<Collider2D>().enabled = true;
			}

		}
	}
	
	
	private void TenkeyBtnPushL(){
		TenkeyBtnPush("L");
	}
	
	private void TenkeyBtnPushT(){
		TenkeyBtnPush("T");
	}
	
	private void TenkeyBtnPushR(){
		TenkeyBtnPush("R");
	}
	
	private void TenkeyBtnPushB(){
		TenkeyBtnPush("B");
	}
	
	private void TvHintTap(){
		//ヒント
		NGUIManager.Instance.TextDisp(181,0,0);
	}
	
	/// <summary>
	/// Shows message 134 while either puzzle is still unsolved; once both are cleared it shows
	/// nothing.
	/// </summary>
	public override void BathMonitorUp(){
		
		if(PassTenkeyClear == false){
			int ram = Random.Range(0,3);
			NGUIManager.Instance.TextDisp(134,ram,0);
		}else if(BraveTenkeyClear == false){
			int ram = Random.Range(0,3);
			NGUIManager.Instance.TextDisp(134,ram,0);
		}
		
	}
	
	/// <summary>
	/// The hint appears only when the selected inventory item is item_rimokon_s and the battery has
	/// already been combined.
	/// </summary>
	private void TvHintColloderTap(){
		
		bool getflg = false;
		
		for(int i = 0;i < toolT.ItemBox.Length; i++){
			if(toolT.ItemPushFlg[i] == true){
				if(toolT.SpriteName[i] == "item_rimokon_s"){
					getflg = true;
				}
			}
		}

		if(getflg == true && rimokon_docking == true) StartCoroutine(TVDisp());
	}


	
	/// <summary>
	/// Scales the hint up to 0.4 over 0.2 s, then swaps colliders so further taps go to TvHintTap
	/// rather than restarting this coroutine.
	/// </summary>
	private IEnumerator TVDisp(){
		
		float start_time = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad -start_time;
		float interval = 0.2f;
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad -start_time;
			float scale = Mathf.Lerp(0,0.4f,diff/interval);
			TvHint.transform.localScale = new Vector3(scale,scale,1);
			yield return null;
		}
		TvHintColloder.GetComponent<Collider2D>().enabled = false;
		TvHint.GetComponent<Collider2D>().enabled = true;
		NGUIManager.Instance.TextDisp(181,0,0);
	}
	
	public override void PCTableCloseTap(){
		
		base.PCTableCloseTap();
		
		// Item[0] can be picked up only while the base class has that table in its closed state;
		// the open override hides it again.
		Item[0].enabled= true;
		Item[0].GetComponent<Collider2D>().enabled= true;
	}
	
	public override void PCTableOpenTap(){
		
		base.PCTableOpenTap();
		
		Item[0].enabled= false;
		Item[0].GetComponent<Collider2D>().enabled= false;
		
	}
	
	public override void TvBoardBottomCloseTap(){
		base.TvBoardBottomCloseTap();
		
		Item[1].enabled = true;
		Item[1].GetComponent<Collider2D>().enabled= true;
	}
	
	public override void TvBoardBottomOpenTap(){
		base.TvBoardBottomOpenTap();
		Item[1].enabled = false;
		Item[1].GetComponent<Collider2D>().enabled= false;
	}
	
	/// <summary>
	/// Each tap flips ReizokoTopObj's renderer, and Item[2] shows and takes taps only while that
	/// renderer is off.
	/// </summary>
	public override void ReizokoTopTap(){
		AudioController.Play("電子レンジ");
		if(ReizokoTopObj.enabled == true){
			
			ReizokoTopObj.enabled = false;
			Item[2].enabled = true;
			Item[2].GetComponent<Collider2D>().enabled = true;
		}else{
			ReizokoTopObj.enabled = true;
			Item[2].enabled = false;
			Item[2].GetComponent<Collider2D>().enabled = false;
		}		
	}


	/// <summary>
	/// Swaps the two RimokonObj states so RimokonTap1 and BatteryTap can combine the battery with
	/// it.
	/// </summary>
	private void RimokonTap0(){
		if(rimokon_docking == true) return;
		RimokonObj[0].SetActive(false);
		RimokonObj[1].SetActive(true);
		NGUIManager.Instance.TextDisp(180,0,0);
	}
	/// <summary>
	/// With the battery selected the items combine; otherwise the objects swap back and message 179
	/// is shown.
	/// </summary>
	private void RimokonTap1(){
		bool battery_use = false;
		
		for(int i = 0; i < toolT.ItemBox.Length; i++){
			if(toolT.ItemPushFlg[i] == true){
				if(toolT.SpriteName[i] == "item_battery_s"){
					battery_use = true;
				}
			}
		}
		if(battery_use == true){
			ItemDocking();
		}else{
			RimokonObj[0].SetActive(true);
			RimokonObj[1].SetActive(false);
			NGUIManager.Instance.TextDisp(179,2,0);
		}
	}
	
	/// <summary>
	/// Records the shown item and, before combining, picks message 179 or 180 from which RimokonObj
	/// state is active.
	/// </summary>
	public override void GimmicItemDisp(string Name){
		GimmicItemName = Name;
		if(GimmicItemName == "item_rimokon_s"){
			if(rimokon_docking == false){
				if(RimokonObj[0].activeSelf == true){
					NGUIManager.Instance.TextDisp(179,2,0);
				}else{
					NGUIManager.Instance.TextDisp(180,0,0);
				}
			}
		}
	}
	
	/// <summary>
	/// Shows a random message from 184 to 186 until the sliding puzzle is cleared; the second
	/// argument becomes 0 to 2.
	/// </summary>
	public override void KitchenReizokoUp(){
		if(BraveTenkeyClear == false){
			int ram = Random.Range(184, 187);
			NGUIManager.Instance.TextDisp(ram,ram-184,0);
		}
	}
	
	/// <summary>
	/// The other way to combine: selecting item_rimokon_s and tapping the battery works only while
	/// RimokonObj[1] is active.
	/// </summary>
	private void BatteryTap(){
		bool rimokon_use = false;
		
		for(int i = 0; i < toolT.ItemBox.Length; i++){
			if(toolT.ItemPushFlg[i] == true){
				if(toolT.SpriteName[i] == "item_rimokon_s"){
					rimokon_use = true;
				}
			}
		}
		if(rimokon_use == true && RimokonObj[1].activeSelf == true){
			ItemDocking();
		}
	}
	
	/// <summary>
	/// Removes both items and gives item_rimokon_s back as the combined item, so the inventory
	/// keeps one remote and no battery.
	/// </summary>
	private void ItemDocking(){
		NGUIManager.Instance.ItemDelete("item_battery_s");
		NGUIManager.Instance.ItemDelete("item_rimokon_s");
		NGUIManager.Instance.ItemGet("item_rimokon_s");
		
		RimokonObj[0].SetActive(true);
		RimokonObj[1].SetActive(false);
		rimokon_docking = true;
		
		NGUIManager.Instance.TextDisp(183,2,0);
	}
	
	private void ItemGet0(){
		Item[0].gameObject.SetActive(false);
		Shine[0].Stop();
		Shine[0].gameObject.SetActive(false);
		NGUIManager.Instance.ItemGet("item_rimokon_s");
		NGUIManager.Instance.TextDisp(179,2,0);
	}
	
	private void ItemGet1(){
		Item[1].gameObject.SetActive(false);
		Shine[1].Stop();
		Shine[1].gameObject.SetActive(false);
		NGUIManager.Instance.ItemGet("item_battery_s");
		NGUIManager.Instance.TextDisp(178,1,0);
	}
	
	private void ItemGet2(){
		// Called before the item is hidden, as in GM_St11's final item; its effect lives in
		// GM_Base.
		ItemBoxColliderFlase();
		Item[2].gameObject.SetActive(false);
		NGUIManager.Instance.ItemGet("item_sponge_s");
		NGUIManager.Instance.TextDisp(182,0,0);
		
	}
}
