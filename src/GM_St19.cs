/*
 * Runs a stage with two puzzles: a three-key color lock and a monitor on which a hero sprite walks
 * a fixed route. Each tenkey push moves one slot of StoreInt to the next of seven colors.
 * TenkeyCleraCheck sets TenkeyClear once all three slots match ClearCheckInt, and TenkeyCleraAnime
 * then hides the keys. Using the start-button item on DummyMonitorBtn reveals MonitorBtn and
 * scales RPG in through RPGDisp. Each MonitorBtn tap walks Brave through BraveClearString, one
 * coroutine per step, and each step starts the next. EntrancePostUp and BathMonitorUp choose their
 * text from TenkeyClear and MonitorBtn.enabled.
 */
using UnityEngine;
using System.Collections;

public class GM_St19 : GM_Base {
	[SerializeField]
	//リングアニメーション
	private Animation[] Shine;

	[SerializeField]
	//ゲットアイテム
	private SpriteRenderer[] Item;

	[SerializeField]
	//ダミースタートボタン
	private GameObject DummyMonitorBtn;

	[SerializeField]
	//スタートボタン
	private SpriteRenderer MonitorBtn;

	[SerializeField]
	//スタート画面
	private GameObject RPG;
	
	[SerializeField]
	//テンキーボタン
	private GameObject[] TenkeyBtn;
	
	[SerializeField]
	//テンキー数字
	private SpriteRenderer[] TenkeyNo;

	[SerializeField]
	//ダミーアイテム
	private GameObject DummyItem0;

	[SerializeField]
	//ほとり
	private SpriteRenderer Huto;

	/// <summary>
	/// Set only by TenkeyCleraCheck; it switches which texts EntrancePostUp shows.
	/// </summary>
	private bool TenkeyClear = false;

	[SerializeField]
	//勇者画像
	private SpriteRenderer Brave;

	/// <summary>
	/// Brave's local position captured in Start; BraveMoveInit returns the sprite here before
	/// replaying the route.
	/// </summary>
	private Vector3 DefaultBravePos;
	/// <summary>
	/// Position the next walk step starts from; BraveMove updates it after each step.
	/// </summary>
	private Vector3 BravePos;

	/// <summary>
	/// Index of the next route step. It reaches BraveClearString.Length (10) when the walk is
	/// finished.
	/// </summary>
	private int BraveCnt = 0;

	/// <summary>
	/// Current color index of each key, all starting at 0, the first (white) entry of TenkeyColor.
	/// </summary>
	private int[] StoreInt = new int[3];
	/// <summary>
	/// Target color index for each of the three keys, checked slot by slot in TenkeyCleraCheck.
	/// </summary>
	private int[] ClearCheckInt = new int[] { 1, 5, 4 };

	/// <summary>
	/// A key cycles through these seven colors. StoreInt indexes this array and wraps back to 0
	/// after index 6.
	/// </summary>
	private Color[] TenkeyColor = new Color[] {
		new Color(1.0f, 1.0f, 1.0f, 1.0f),
		new Color(0.0f, 0.21f, 1.0f, 1.0f),
		new Color(0.74f, 0.0f, 1.0f, 1.0f),
		new Color(1.0f, 1.0f, 0.0f, 1.0f),
		new Color(0.0f, 0.53f, 0.0f, 1.0f),
		new Color(1.0f, 0.0f, 0.0f, 1.0f),
		new Color(0.0f, 0.0f, 0.0f, 1.0f),
	};

	/// <summary>
	/// One letter per walk step. R and L move by xmove and T and B move by ymove. The ten steps add
	/// up to 4 R, 1 T and 5 B, a net move of +2.92 in x and -2.0 in y.
	/// </summary>
	private string[] BraveClearString = new string[] { "B", "B", "B", "R", "B", "R", "T", "R", "R", "B" };
	private float xmove = 0.73f;
	private float ymove = 0.5f;

	public override void Awake() {
		base.Awake();
	}

	public override void Start() {
		base.Start();
		this.stage_group.GetGimmicEvent("PCOpen").DownEvent = PCOpenTap;
		this.gimmic_group.GetGimmicEvent("DummyMonitorBtn").DownEvent = DummyMonitorBtnTap;
		this.gimmic_group.GetGimmicEvent("MonitorBtn").DownEvent = MonitorBtnTap;
		this.gimmic_group.GetGimmicEvent("TenkeyBtn0").DownEvent = TenkeyBtnPush0;
		this.gimmic_group.GetGimmicEvent("TenkeyBtn1").DownEvent = TenkeyBtnPush1;
		this.gimmic_group.GetGimmicEvent("TenkeyBtn2").DownEvent = TenkeyBtnPush2;
		this.gimmic_group.GetGimmicEvent("Item0").DownEvent = ItemGet0;
		this.gimmic_group.GetGimmicEvent("Item1").DownEvent = ItemGet1;
		this.DefaultBravePos = Brave.transform.localPosition;
		this.BravePos = DefaultBravePos;
	}
	
	public override void StartFeadEnd () {
		Singleton<NGUIManager>.Instance.TextDisp (239, 3, 0);
	}
	
	public override void TextUnDisp (int OldTextNo) {
		if (OldTextNo == 239) {
			Singleton<NGUIManager>.Instance.TextDisp (240, 3, 0);
		}
		if (OldTextNo == 240) {
			toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
			toolB.RightBtn.GetComponent<Collider2D>().enabled = true;
			toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
			toolB.RightBtn.GetComponent<UISprite>().enabled = true;
		}
		if (OldTextNo == 243) {
			StartCoroutine(ClearBtnAnime());		
		}
	}
	
	public override void NeetTap () {
		Singleton<NGUIManager>.Instance.TextDisp (239, 3, 0);
	}

	public override void EntrancePostUp() {
		if (!TenkeyClear) {
			// Random.Range with int arguments excludes its upper bound, so this picks a variant
			// from 0 to 2.
			int ram = Random.Range (0, 3);
			Singleton<NGUIManager>.Instance.TextDisp (134, ram, 0);
		}else{
			// Picks a text number from 131 to 133; ram - 131 turns it into variant 0, 1 or 2 to
			// match.
			int ram = Random.Range (131, 134);
			Singleton<NGUIManager>.Instance.TextDisp (ram, ram - 131, 0);
		}
	}

	public override void BathMonitorUp() {
		// The base behavior runs only until DummyMonitorBtnTap makes MonitorBtn visible; after
		// that a random variant of text 134 is shown.
		if (!MonitorBtn.enabled) {
			base.BathMonitorUp();
		} else {
			int ram = Random.Range (0, 3);
			Singleton<NGUIManager>.Instance.TextDisp (134, ram, 0);
		}
	}
	
	IEnumerator TenkeyCleraAnime() {
		// The item box, text close button and key colliders are disabled first, so no input can
		// arrive during the 0.5 second wait.
		ItemBoxColliderFlase ();
		toolB.TextCloseBtn.GetComponent<Collider2D> ().enabled = false;
		for (int i = 0; i < TenkeyBtn.Length; i++) {
			TenkeyBtn [i].GetComponent<Collider2D> ().enabled = false;
		}
		yield return new WaitForSeconds (0.5f);
		for (int i = 0; i < TenkeyBtn.Length; i++) {
			TenkeyBtn [i].SetActive (false);
		}
		// After the keys are hidden, the post cover opens and Huto appears; closing text 243 later
		// starts ClearBtnAnime through TextUnDisp.
		PostCoverTap ();
		Huto.enabled = true;
		toolB.TextCloseBtn.GetComponent<Collider2D> ().enabled = true;
		Singleton<NGUIManager>.Instance.TextDisp (243, 0, 0);
	}

	void TenkeyCleraCheck() {
		// Counts the slots that match. The check runs after every push, so the clear fires on the
		// push that makes all three slots match.
		int Cnt = 0;
		for (int i = 0; i < ClearCheckInt.Length; i++) {
			if (ClearCheckInt[i] == StoreInt[i]){
				Cnt++;
			}
		}

		if (Cnt == ClearCheckInt.Length) {
			TenkeyClear = true;
			AudioController.Play ("クリア");
			int ram = Random.Range(131, 134);
			Singleton<NGUIManager>.Instance.TextDisp (ram, ram - 131, 0);
			StartCoroutine(TenkeyCleraAnime());
		}
	}

	void TenkeyBtnPush(int No) {
		AudioController.Play ("テンキー");
		// Advances this key's color and wraps at TenkeyColor.Length. For example, index 6 becomes
		// 7, which equals the length, so it resets to 0 (white).
		StoreInt [No]++;
		if (StoreInt [No] == TenkeyColor.Length) {
			StoreInt [No] = 0;
		}
		TenkeyNo [No].color = TenkeyColor [StoreInt [No]];
		TenkeyCleraCheck ();
	}

	void TenkeyBtnPush0() {
		TenkeyBtnPush (0);
	}

	void TenkeyBtnPush1() {
		TenkeyBtnPush (1);
	}

	void TenkeyBtnPush2() {
		TenkeyBtnPush (2);
	}

	void PCOpenTap() {
	}

	void DummyMonitorBtnTap() {
		bool ret = false;
		// Scans the tool slots for a selected slot holding the start-button sprite. The button is
		// placed only when such a slot is found.
		for (int i = 0; i < toolT.ItemBox.Length; i++) {
			if(toolT.ItemPushFlg[i]==true&&toolT.SpriteName[i]=="item_st19_startbtn_s"){
				ret = true;
			}
		}
		if (ret) {
			Singleton<NGUIManager>.Instance.ItemDelete ("item_st19_startbtn_s");
			DummyMonitorBtn.gameObject.SetActive (false);
			MonitorBtn.enabled = true;
			// MonitorBtn becomes visible, but its collider stays off until RPGDisp finishes, so it
			// cannot be tapped while RPG is scaling in.
			MonitorBtn.GetComponent<Collider2D> ().enabled = false;
			StartCoroutine(RPGDisp ());
		}
	}

	void MonitorBtnTap() {
		AudioController.Play ("クリック");
		// The collider stays off while Brave walks so that taps cannot start overlapping walks.
		// BraveMove turns it back on after the last step.
		MonitorBtn.GetComponent<Collider2D> ().enabled = false;
		// Once the route has finished, a tap first glides Brave back to the start; BraveMoveInit
		// then replays the route.
		if (BraveCnt == BraveClearString.Length) {
			StartCoroutine(BraveMoveInit());
		}else{
			if(Shine[1].gameObject.activeSelf){
				Shine[1].Stop();
				Shine[1].gameObject.SetActive(false);
			}
			StartCoroutine(BraveMove(BraveCnt));
		}
	}

	IEnumerator BraveMove(int Cnt) {
		// The letter is read and BraveCnt advanced before animating, so the step chained at the
		// end reads the next letter.
		string Place = BraveClearString [Cnt];
		BraveCnt++;
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		// Horizontal steps take 0.5 seconds and vertical ones 0.34 seconds. Letters other than L,
		// R, T or B leave targetpos at 0.
		float interval = 0.5f;
		Vector3 pos = BravePos;
		float targetpos = 0.0f;

		if (Place == "L") {
			targetpos = pos.x - xmove;
		}
		if (Place == "R") {
			targetpos = pos.x + xmove;
		}
		if (Place == "T") {
			targetpos = pos.y + ymove;
			interval = 0.34f;
		}
		if (Place == "B") {
			targetpos = pos.y - ymove;
			interval = 0.34f;
		}

		// The loop runs until elapsed time passes the interval. Mathf.Lerp clamps diff/interval to
		// 1, so the last frame lands exactly on the target, for example x going from 0 to 0.73 on
		// an R step.
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;

			float move = 0.0f;
			if (Place == "L" || Place == "R") {
				move = Mathf.Lerp(pos.x, targetpos, diff/interval);
				Brave.transform.localPosition = new Vector3 (move, BravePos.y, BravePos.z);
			}
			if (Place == "T" || Place == "B") {
				move = Mathf.Lerp(pos.y, targetpos, diff/interval);
				Brave.transform.localPosition = new Vector3 (BravePos.x, move, BravePos.z);
			}
			yield return 0;
		}
		// The reached position becomes the start point of the next step.
		BravePos = Brave.transform.localPosition;

		if (BraveCnt == BraveClearString.Length) {
			MonitorBtn.GetComponent<Collider2D> ().enabled = true; 
		} else {
			yield return new WaitForSeconds (0.15f);
			// Each step runs as a new coroutine, started after a 0.15 second pause.
			StartCoroutine (BraveMove (BraveCnt));
		}
	}

	IEnumerator BraveMoveInit() {
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.8f;

		Vector3 pos = BravePos;
		Vector3 targetpos = DefaultBravePos;

		// Glides x and y together from the current position back to DefaultBravePos over 0.8
		// seconds.
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;

			float x_move = Mathf.Lerp(pos.x, targetpos.x, diff/interval);
			float y_move = Mathf.Lerp(pos.y, targetpos.y, diff/interval);
			Brave.transform.localPosition = new Vector3 (x_move, y_move, BravePos.z);

			yield return 0;
		}
		// Snaps to the exact start and resets the step count before replaying from step 0. The
		// button stays disabled until that replay ends.
		Brave.transform.localPosition = DefaultBravePos;
		BravePos = DefaultBravePos;
		BraveCnt = 0;
		yield return new WaitForSeconds (0.15f);
		StartCoroutine (BraveMove (BraveCnt));
	}

	IEnumerator RPGDisp() {
		// The item box and text close button are blocked while RPG scales from 0 to 1 over 0.2
		// seconds, and both are restored afterwards.
		ItemBoxColliderFlase ();
		toolB.TextCloseBtn.GetComponent<Collider2D> ().enabled = false;
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.2f;
		
		while(diff <= interval){
			diff = Time.timeSinceLevelLoad - starttime;
			
			float scale = Mathf.Lerp(0.0f, 1.0f, diff/interval);
			RPG.transform.localScale = new Vector3(scale, scale, 1.0f);
			yield return 0;
		}

		MonitorBtn.GetComponent<Collider2D> ().enabled = true; 

		int ram = Random.Range (0, 3);
		Singleton<NGUIManager>.Instance.TextDisp (134, ram, 0);
		toolB.TextCloseBtn.GetComponent<Collider2D> ().enabled = true;
		ItemBoxColliderTrue ();
	}

	void ItemGet0() {
		Item [0].gameObject.SetActive (false);
		// Taking Item0 also hides DummyItem0 and stops its ring animation.
		DummyItem0.SetActive (false);
		Shine [0].Stop();
		Shine [0].gameObject.SetActive (false);
		Singleton<NGUIManager>.Instance.ItemGet ("item_st19_panal_s");
		Singleton<NGUIManager>.Instance.TextDisp (241, 1, 0);
	}

	void ItemGet1() {
		Item [1].gameObject.SetActive (false);
		Singleton<NGUIManager>.Instance.ItemGet ("item_st19_startbtn_s");
		Singleton<NGUIManager>.Instance.TextDisp (242, 2, 0);
	}
}
