/*
 * Runs a stage built around a three-screen panel flow and a typed answer. Start moves the input
 * cover to the height of InputTextPos and hooks tap handlers onto named gimmick events.
 * EntryBtnTap, ReturnBtnTap0, ApplicationBtnnTap and ReturnBtnTap1 step between screens by
 * toggling entries of DisplayObj. OnAnswerInput stores the trimmed text, and OkBtnTap compares it
 * with AnswerInputString. On a match it locks the input and buttons and shows text 238, and
 * closing that text starts ClearBtnAnime through TextUnDisp.
 */
using UnityEngine;

public class GM_St18 : GM_Base {
	[SerializeField]
	//リングアニメーション
	private Animation Shine;

	[SerializeField]
	//メインカメラ
	private Camera main_camera;
	//UIカメラ
	[SerializeField]
	private Camera ui_camera;

	[SerializeField]
	//インプットポジション
	private Transform InputTextPos;
	
	[SerializeField]
	//表示オブジェクト
	private GameObject[] DisplayObj;
	
	[SerializeField]
	//Postカバー
	private GameObject Inputtext;

	[SerializeField]
	//テキストフィールド
	private UIInput UIInputText;

	[SerializeField]
	//テキストフィールドラベル
	private UILabel InputLabel;

	[SerializeField]
	//リターンボタン１
	private GameObject ReturnBtn1;
	
	[SerializeField]
	//OKボタン
	private GameObject OkBtn;

	private string InputString = string.Empty;
	/// <summary>
	/// Expected answer; OkBtnTap compares it with InputString by exact, case-sensitive string
	/// equality.
	/// </summary>
	private string AnswerInputString = "メール";

	public override void Awake() {
		base.Awake();
	}

	public override void Start() {
		// InputTextPos is projected to screen space by the UI camera and then back into world
		// space by the main camera, so the cover lines up with it on screen; only the y result is
		// used, and local x and z are forced to 0.
		Vector3 tyousei = ui_camera.WorldToScreenPoint(InputTextPos.position);
		Vector3 position = main_camera.ScreenToWorldPoint(tyousei);
		Inputtext.transform.localPosition = new Vector3(0.0f, position.y, 0.0f);
		base.Start();
		// Handlers are attached after base.Start, which runs first in this method.
		this.stage_group.GetGimmicEvent("PCOpen").DownEvent = PCOpenTap;
		this.gimmic_group.GetGimmicEvent("EntryBtn").DownEvent = EntryBtnTap;
		this.gimmic_group.GetGimmicEvent("ReturnBtn0").DownEvent = ReturnBtnTap0;
		this.gimmic_group.GetGimmicEvent("ReturnBtn1").DownEvent = ReturnBtnTap1;
		this.gimmic_group.GetGimmicEvent("ApplicationBtn").DownEvent = ApplicationBtnnTap;
		this.gimmic_group.GetGimmicEvent("OkBtn").DownEvent = OkBtnTap;
		this.gimmic_group.GetGimmicEvent("MonitorBtn0").DownEvent = MonitorBtnTap;
		this.gimmic_group.GetGimmicEvent("MonitorBtn1").DownEvent = MonitorBtnTap;
		this.gimmic_group.GetGimmicEvent("MonitorBtn2").DownEvent = MonitorBtnTap;
		this.gimmic_group.GetGimmicEvent("MonitorBtn3").DownEvent = MonitorBtnTap;
	}

	private void MonitorBtnTap() {
		AudioController.Play ("クリック");
	}
	
	public override void StartFeadEnd () {
		Singleton<NGUIManager>.Instance.TextDisp (233, 3, 0);
	}

	/// <summary>
	/// Intro texts chain: closing 233 shows 234, and closing 234 turns the left and right toolbar
	/// buttons back on, both their colliders and their sprites.
	/// </summary>
	public override void TextUnDisp (int OldTextNo) {
		if (OldTextNo == 233) {
			Singleton<NGUIManager>.Instance.TextDisp (234, 3, 0);
		}
		if (OldTextNo == 234) {
			toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
			toolB.RightBtn.GetComponent<Collider2D>().enabled = true;
			toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
			toolB.RightBtn.GetComponent<UISprite>().enabled = true;
		}
		if (OldTextNo == 238) {
			StartCoroutine(ClearBtnAnime());
		}
	}

	public override void NeetTap () {
		Singleton<NGUIManager>.Instance.TextDisp (233, 3, 0);
	}

	void PCOpenTap() {
		// The cover is shown again only while the input screen (index 2) is up, because
		// GimmicUnDisp hides it when the PCUp view closes.
		if(DisplayObj[2].activeSelf){
			Inputtext.SetActive (true);
		}
	}

	void EntryBtnTap(){
		AudioController.Play ("クリック");
		DisplayObj [0].SetActive (false);
		DisplayObj [1].SetActive (true);
		Singleton<NGUIManager>.Instance.TextDisp (236, 1, 0);
	}
	
	void ReturnBtnTap0(){
		AudioController.Play ("クリック");
		DisplayObj [0].SetActive (true);
		DisplayObj [1].SetActive (false);
		Singleton<NGUIManager>.Instance.TextDisp (235, 2, 0);
	}

	void ApplicationBtnnTap(){
		AudioController.Play ("クリック");
		DisplayObj [1].SetActive (false);
		DisplayObj [2].SetActive (true);
		Inputtext.SetActive (true);
		Singleton<NGUIManager>.Instance.TextDisp (237, 0, 0);
	}
	
	void ReturnBtnTap1(){
		AudioController.Play ("クリック");
		DisplayObj [1].SetActive (true);
		DisplayObj [2].SetActive (false);
		Inputtext.SetActive (false);
	}

	void OkBtnTap(){
		// InputString is already trimmed by OnAnswerInput, so trailing line breaks or spaces do
		// not cause a mismatch.
		if (AnswerInputString == InputString) {
			AudioController.Play("クリア");
			Shine.gameObject.SetActive(false);
			UIInputText.GetComponent<Collider2D>().enabled = false;
			ReturnBtn1.GetComponent<Collider2D>().enabled = false;
			OkBtn.GetComponent<Collider2D>().enabled = false;
			Singleton<NGUIManager>.Instance.TextDisp(238, 3, 0);
		}else{
			AudioController.Play("クリック");
			// A wrong answer clears the stored string, the field value and the label together, so
			// what is shown stays in step with what will be compared next.
			InputString = string.Empty;
			UIInputText.value = string.Empty;
			InputLabel.text = string.Empty;
		}
	}

	public override void GimmicDisp (string Name) {
		// The name is stored in GimmicName before the check.
		GimmicName = Name;
		// When the PCUp view opens, the hint text for whichever screen is active is shown again.
		if (GimmicName == "PCUp") {
			if(DisplayObj [0].activeSelf){
				Singleton<NGUIManager>.Instance.TextDisp (235, 2, 0);
			}
			if(DisplayObj [1].activeSelf){
				Singleton<NGUIManager>.Instance.TextDisp (236, 1, 0);
			}
			if(DisplayObj [2].activeSelf){
				Singleton<NGUIManager>.Instance.TextDisp (237, 0, 0);
			}
		}
	}
	
	public override void GimmicUnDisp (string Name) {
		if (Name == "PCUp") {
			if(DisplayObj [2].activeSelf){
				Inputtext.SetActive (false);
			}
		}
	}

	/// <summary>
	/// 入力欄に入力されたらコールされる
	/// </summary>
	public void OnAnswerInput(string text)
	{
		// Only trailing newlines, ASCII spaces and full-width spaces are removed; leading
		// whitespace stays. For example, "abc \n" becomes "abc", but " abc" is kept as it is.
		InputString = text.TrimEnd(new char[]{ '\n', ' ','　'});
	}
}
