/*
 * Drives a toolbar for a six-stage scene. Arrow buttons or a forced move pick a stage number in
 * StageState, swap that stage's background into a fixed center spot and update the place sprite.
 * FeadIn and FeadOut wrap a forced swap in a fade to opaque and back, with a collider blocking
 * input. While the screen is covered they close any open gimmick, item or text panel. The text
 * methods show a line from NGUI_Text, with a character face or alone, revealing it one character
 * at a time until TextBeeline is cleared. Opening a gimmick, item or text panel hides the stage
 * arrows, and closing one restores them through StageArrowChange.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NGUI_Toolbar_B : MonoBehaviour {

	[SerializeField] NGUI_Info info;

	NGUI_Text NGUI_text;

	// ステージ背景
	GameObject [] StageBG;		//ステージ6枚の背景
	Vector3 []StageBGPos;		//6枚の背景のPosition
	List<StageBg> stagebg_list = new List<StageBg>();
	Vector3 TempCenterPos;						//いま表示している画像の座標
	
	UISprite FeadBG;		// フェイド
	GameObject FeadCollider;

	
	public GameObject LeftBtn, RightBtn;		//左右画像送りボタン
	public GameObject UpCloseBtn, UpItemCloseBtn, TextCloseBtn;		// 上のボタンのx
	public UILabel Text, TextOnly;			// テキスト用
	
	public FaceChange [] Chara;
	
	public int StageState;		// どのステージか保持
	
	// 前のテキスト番号
	public int OldTextNo;
		
	[SerializeField] UI2DSprite Place;
	[SerializeField] Sprite [] PlaceSprite;
	public bool TextBeeline;			// テキストを一文字ずつ表示中か
	
	void Awake(){
		NGUI_text = GameObject.Find ("UI Root").GetComponent<NGUI_Text> ();
		
		StageBG = new GameObject[6];
		StageBGPos = new Vector3[6];
		
		// Each background is found by tag BG0 to BG5, so a list index equals its stage number,
		// which StageMove and StageState rely on.
		for(int i=0;i<6;i++){
			GameObject obj = GameObject.FindGameObjectWithTag ("BG" +i.ToString());
			stagebg_list.Add(new StageBg(obj));
		}
		
		// The center spot is read from BG0 at load, so stage 0 is the one treated as on screen
		// while StageState is 0.
		TempCenterPos = stagebg_list[0].Position;
		
		FeadCollider= GameObject.FindGameObjectWithTag ("FeadCollider");
		FeadBG = GameObject.FindGameObjectWithTag ("FeadBG").GetComponent<UISprite>();
		
		// 前回の高さに調整
		gameObject.GetComponent<UIAnchor>().pixelOffset.y =100+PlayerPrefs.GetInt("toolpos",0);
	}
	
	// 前後に1枚づつ送る
	public void StageArrow(string vectol){
		int prevstage = StageState;		// いま表示してる画像を保持しておく(どの画像が前のステージ番号か)
		// Any button name other than these two leaves n at 0, sending the view to stage 0.
		int n=0;
		if("RightBtn"==vectol)			//右送りは n:+1
		{
			n = prevstage + 1;
			// Wraps around: from stage 5, RightBtn gives 6, which becomes 0, and from stage 0,
			// LeftBtn gives -1, which becomes 5.
			if(n==6)			// ステージ数を超えたら最初に戻る
			{
				n=0;
			}
		}
		
		if("LeftBtn"==vectol)			//左送りは n:-1
		{
			n = prevstage- 1;
			if(n==-1)			// ステージ数を超えたら最後に戻る
			{
				n=5;
			}
		}
		
		StageState = n;
		
		Place.sprite2D = PlaceSprite[StageState];
		
		// いま表示してる画像を前、次に表示する画像を真ん中に持ってくる
		StageMove(prevstage);
	}
	
	// ステージ進行で、ギミックを押して新しいパスを取得してきたときにやる表示
	public void ForcingStageMove(int prevstage){
		
		// The argument is the new stage number despite its name; the stage shown until now is kept
		// so StageMove can move it out.
		int trevStage = StageState;		// いま表示しているステージ番号が前のステージ番号
		StageState = prevstage;			// 新しいステージ番号を取得
		
		Place.sprite2D = PlaceSprite[StageState];
		StageMove(trevStage);
	}
	
	public void StageMove(int prevstage){
		// Swap: the outgoing background takes the spot the incoming one held, then the incoming
		// one moves to TempCenterPos. If both numbers are equal, that background just returns to
		// center.
		stagebg_list[prevstage].Position = stagebg_list[StageState].Position;			// いま表示してる画像を前のステージにする
		stagebg_list[StageState].Position = TempCenterPos;								// 次の画像を真ん中に持ってくる
	}
	
	public void StageArrowChange(){
		LeftBtn.SetActive(true);
		RightBtn.SetActive(true);
	}
	
	/// <summary>
	/// Fades the cover to opaque over 0.3 s, swaps backgrounds with StageMove while the screen is
	/// hidden, closes open panels, then starts FeadOut. The caller must already have set StageState
	/// to the target, since only the outgoing number is passed in.
	/// </summary>
	public IEnumerator FeadIn(int PrevStageState){
		// 演出中は操作無効
		FeadCollider.SetActive(true);
		
		// フェイドON
		FeadBG.SetActive(true);
		
		// タイム取得
		float starttime = Time.timeSinceLevelLoad;
		// diff starts at 0, so the loop body runs at least once; Mathf.Lerp clamps t, so a diff
		// past interval still yields alpha 1.
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.3f;
			
		// フェイド開始
		while( diff <= interval)
		{
			// 差分計算
			diff = Time.timeSinceLevelLoad - starttime;
			// 透明度更新
			float alpha = Mathf.Lerp( 0.0f , 1.0f , diff / interval);
				
			FeadBG.SetColor(alpha);
				
			yield return null;
		}
		
		// ステージ入れ替え
		StageMove(PrevStageState);
		
		// メモ表示中だったら消す
		if(Singleton<GM_Base>.Instance.GimmicName != string.Empty){
			// An empty name means no memo is shown, so the clear and the forcing hide only happen
			// while one is open.
			Singleton<GM_Base>.Instance.GimmicName = string.Empty;
			Singleton<NGUIManager>.Instance.GimmicForcingUnDisp();
		}

		// アイテム表示中だったら消す
		if(Singleton<GM_Base>.Instance.GimmicItemName != string.Empty){
			Singleton<GM_Base>.Instance.GimmicItemName = string.Empty;
			Singleton<NGUIManager>.Instance.GimmicItemForcingUnDisp();
		}
		
		// テキスト表示中だったら消す
		if(Text.gameObject.activeSelf){
			TextUnDisp();
		}
		
		if(TextOnly.gameObject.activeSelf){
			TextUnDisp();
		}
		
		// フェイドアウトに移行
		StartCoroutine(FeadOut());
	}
	
	/// <summary>
	/// Waits one frame, then fades from opaque to clear over 0.8 s, and only then disables the
	/// input-blocking collider and the cover.
	/// </summary>
	public IEnumerator FeadOut(){

		yield return null;
		
		// タイム取得
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.8f;
		
		// フェイド開始
		while( diff <= interval)
		{
			// 差分計算
			diff = Time.timeSinceLevelLoad - starttime;
			// 透明度更新
			float alpha = Mathf.Lerp( 1.0f , 0.0f , diff / interval);
			
			FeadBG.SetColor(alpha);
					
			yield return null;
		}
		
		// フェイドOFF
		FeadCollider.SetActive(false);
		FeadBG.SetActive(false);
	}
	
	
	//==========================================================================================
	/* ギミック表示 */
	public void GimmicDisp(){
		LeftBtn.SetActive(false);
		RightBtn.SetActive(false);
		// The top close button stays visible only when neither text label is active, since the
		// text panel has its own close button.
		UpCloseBtn.SetActive(true);
		if(Text.gameObject.activeSelf){
			UpCloseBtn.SetActive(false);
		}
		if(TextOnly.gameObject.activeSelf){
			UpCloseBtn.SetActive(false);
		}
	}
	
	/* ギミック非表示 */
	public void GimmicUnDisp(){
		StageArrowChange();
		UpCloseBtn.SetActive(false);
	}
	
	
	//==========================================================================================
	/* アイテムギミック表示 */
	public void GimmicItemDisp(){
		LeftBtn.SetActive(false);
		RightBtn.SetActive(false);
		UpItemCloseBtn.SetActive(true);
		
		// Unlike GimmicDisp, an open text panel is closed outright here, together with its close
		// button and the text collider.
		if(Text.gameObject.activeSelf){
			Text.gameObject.SetActive(false);
			TextCloseBtn.SetActive(false);
			Singleton<NGUIManager>.Instance.TextCollider.SetActive(false);
		}
		if(TextOnly.gameObject.activeSelf){
			TextOnly.gameObject.SetActive(false);
			TextCloseBtn.SetActive(false);
			Singleton<NGUIManager>.Instance.TextCollider.SetActive(false);
		}
	}
	
	/* アイテムギミック非表示 */
	public void GimmicItemUnDisp(){
		StageArrowChange();
		UpItemCloseBtn.SetActive(false);
	}
	
	//==========================================================================================
	/* テキスト表示初期化 */
	public void TextDispInit()
	{
		LeftBtn.SetActive(false);
		RightBtn.SetActive(false);
		for(int i=0;i<Chara.Length;i++){
			if(Chara[i].gameObject.activeSelf){
				Chara[i].gameObject.SetActive(false);
			}
		}
		Text.text = NGUI_text.Line(0);
		TextOnly.text = NGUI_text.Line(0);
		
		// Clearing the flag lets a reveal already running end at its next check.
		TextBeeline = false;
	}
	
	/* テキスト表示(表示が一文字づつ表示される) */
	public IEnumerator TextDispBeeline(int TextNo, bool flg){
		
		// Example: a 10-character line starts after 0.03 s, grows by one character every 0.03 s
		// and is complete after about 0.3 s, unless TextBeeline is cleared first.
		yield return new WaitForSeconds(0.03f);
		int Num = NGUI_text.Line(TextNo).Length;
		int Length = 0;
		
		// テキスト一文字ずつ表示
		TextBeeline = true;
		
		while(Length<Num && TextBeeline)
		{
			Length ++;
			
			// flg picks the label: true writes to Text, the one used with a character, and false
			// writes to TextOnly.
			if(flg){
				Text.text =NGUI_text.Line(TextNo).Substring(0,Length);
			}else{
				TextOnly.text =NGUI_text.Line(TextNo).Substring(0,Length);
			}
			
			if(!TextBeeline) break;
			
			yield return new WaitForSeconds(0.03f);
		}
		
		TextBeeline = false;
	}
	
	/* テキスト表示 キャラなし */
	public void TextDisp(int TextNo)
	{
		TextDispInit();
		
		StartCoroutine(TextDispBeeline(TextNo,false));
		TextOnly.gameObject.SetActive(true);
		TextCloseBtn.SetActive(true);
		
		if(UpCloseBtn.activeSelf){
			UpCloseBtn.SetActive(false);
		}
		if(UpItemCloseBtn.activeSelf){
			UpItemCloseBtn.SetActive(false);
		}
		
		// OldTextNo is the line TextDispAll shows in full and the number TextUnDisp reports to
		// GM_Base.
		OldTextNo = TextNo;
	}
	
	/* テキスト表示 キャラあり */
	public void TextDisp(int TextNo,int CharaNo,int CharaFaceNo)
	{
		TextDispInit();
		
		// Only characters 0 to 3 get a face change; a higher CharaNo is shown with its current
		// face.
		if(CharaNo <= 3)
		{
			Chara[CharaNo].FaceChangeDisp(CharaFaceNo);
		}

		Chara[CharaNo].gameObject.SetActive(true);
		StartCoroutine(TextDispBeeline(TextNo,true));
		Text.gameObject.SetActive(true);
		TextCloseBtn.SetActive(true);
		
		if(UpCloseBtn.activeSelf){
			UpCloseBtn.SetActive(false);
		}
		if(UpItemCloseBtn.activeSelf){
			UpItemCloseBtn.SetActive(false);
		}
		
		OldTextNo = TextNo;
	}
	
	/* テキスト表示テキストを 一気に表示 */
	public void TextDispAll()
	{
		// Clearing the flag first makes the reveal coroutine exit at its next step, so it does not
		// overwrite the full line.
		TextBeeline = false;
		
		if(Text.gameObject.activeSelf)
			Text.text = NGUI_text.Line(OldTextNo);
		else
			TextOnly.text = NGUI_text.Line(OldTextNo);
	}
	
	/* テキスト非表示 */
	public void TextUnDisp(){
		StageArrowChange();
		Text.gameObject.SetActive(false);
		TextOnly.gameObject.SetActive(false);
		Singleton<NGUIManager>.Instance.TextCollider.SetActive(false);
		
		TextCloseBtn.SetActive(false);
		
		// GM_Base is told which line was closed, after the arrows, labels, collider and close
		// button are updated.
		Singleton<GM_Base>.Instance.TextUnDisp(OldTextNo);
	}
	
	//==========================================================================================
	public class StageBg{
		public GameObject obj;
		/// <summary>
		/// The transform is looked up once in the constructor and reused for every Position read
		/// and write.
		/// </summary>
		private Transform cachetransform;
		
		public StageBg(GameObject _obj){
			obj = _obj;
			cachetransform = obj.transform;
		}
		
		/// <summary>
		/// Position is the world position of the background object.
		/// </summary>
		public Vector3 Position{
			get{
				return cachetransform.position;
			}
			
			set{
				cachetransform.position = value;
			}
		}
	}
}
