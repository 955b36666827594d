/*
 * Runs two puzzles and a key pickup for one stage, with every tap handler bound to a named gimmick
 * event in Start. A keypad push advances a digit in StoreInt and re-checks all digits against
 * ClearCheckInt. On a match it sets TenkeyClear, plays the clear sound and starts a coroutine that
 * reveals the key Item[0]. A needle button push advances NeedleStoreInt, rotates two needles and
 * re-checks against NeedleClearCheckInt; a match fades in ClockAnswer and enables MonitorHint,
 * which changes what a monitor tap shows. TextUnDisp chains the opening messages and starts
 * ClearBtnAnime after the key message closes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ギミック　Stage20
/// </summary>
public class GM_St20 : GM_Base
{
	/// <summary>
	/// キラキラアニメーション
	/// </summary>
	[SerializeField]
	private Animation[] Shine;

	/// <summary>
	/// 取得系
	/// </summary>
	[SerializeField]
	private SpriteRenderer[] Item;

	/// <summary>
	/// モニターのヒント用の電源
	/// </summary>
	[SerializeField]
	private SpriteRenderer MonitorHint;
		
	/// <summary>
	/// 針のゲームオブジェクトの配列
	/// </summary>
	[SerializeField]
	private GameObject[] Needle;

	/// <summary>
	/// 針の変更ボタンの配列
	/// </summary>
	[SerializeField]
	private SpriteRenderer[] NeedleBtn;

	/// <summary>
	/// テンキーの変更ボタンの配列
	/// </summary>
	[SerializeField]
	private GameObject[] TenkeyBtn;

	/// <summary>
	/// テンキーの現在表示されている数字の配列
	/// </summary>
	[SerializeField]
	private SpriteRenderer[] TenkeyNo;

	/// <summary>
	/// 針クリア時に表示される時計の解
	/// </summary>
	[SerializeField]
	private SpriteRenderer ClockAnswer;

	/// <summary>
	/// テンキーの数字のスプライト配列
	/// </summary>
	[SerializeField]
	private Sprite[] TenkeySprite;
	
	/// <summary>
	/// 箱が開いているかを判断
	/// </summary>
	private	bool TenkeyClear = false;

	/// <summary>
	/// 針の時計がクリア状態化を判断
	/// </summary>
	private	bool NeedleTenkeyClear = false;

	/// <summary>
	/// 現在ボタンを押すと変化する針の今のステート
	/// </summary>
	int[] NeedleStoreInt = new int[3] { 0, 0, 0 };

	/// <summary>
	/// クリア状態の針のステート保存
	/// </summary>
	int[] NeedleClearCheckInt = new int[3] { 9, 6, 3 };

	/// <summary>
	/// 針の12個の状態保存
	/// </summary>
	int[] NeedleRoteInt = new int[12] { 90, 60, 30, 0, -30, -60, -90, -120, -150, 180, 150, 120 };

	/// <summary>
	/// テンキーの4つの数字の保存用
	/// </summary>
	int[] StoreInt = new int[4] { 0, 0, 0, 0 };

	/// <summary>
	/// クリアの番号
	/// </summary>
	int[] ClearCheckInt = new int[4] { 3, 5, 1, 7 };

	/// <summary>
	/// awake
	/// </summary>
	public override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// start
	/// </summary>
	public override void Start() 
	{
		base.Start();

		//ボタンに設定したイベントの設定
		stage_group.GetGimmicEvent("PCOpen").DownEvent = PCOpenTap;
		gimmic_group.GetGimmicEvent("TenkeyBtn0").DownEvent = TenkeyBtnPush0;
		gimmic_group.GetGimmicEvent("TenkeyBtn1").DownEvent = TenkeyBtnPush1;
		gimmic_group.GetGimmicEvent("TenkeyBtn2").DownEvent = TenkeyBtnPush2;
		gimmic_group.GetGimmicEvent("TenkeyBtn3").DownEvent = TenkeyBtnPush3;
		// The three needle buttons share NeedleBtnPush, and button i moves Needle[i] and
		// Needle[i+3] together.
		gimmic_group.GetGimmicEvent("NeedleBtn0").DownEvent = NeedleBtnPush0;
		gimmic_group.GetGimmicEvent("NeedleBtn1").DownEvent = NeedleBtnPush1;
		gimmic_group.GetGimmicEvent("NeedleBtn2").DownEvent = NeedleBtnPush2;
		gimmic_group.GetGimmicEvent("Item0").DownEvent = ItemGet0;
		// All four monitor buttons only play a click; what the monitor shows is decided in
		// BathMonitorUp.
		gimmic_group.GetGimmicEvent("MonitorBtn0").DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent("MonitorBtn1").DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent("MonitorBtn2").DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent("MonitorBtn3").DownEvent = MonitorBtnTap;
	}

	/// <summary>
	/// モニターボタン押したときのコールバック
	/// </summary>
	private void MonitorBtnTap()
	{
		AudioController.Play("クリック");
	}


	/// <summary>
	/// 初回フェードイン後の情報メッセージ
	/// </summary>
	public override void StartFeadEnd()
	{
		Singleton<NGUIManager>.Instance.TextDisp(244, 3, 3);
	}
	
	/// <summary>
	/// メッセージが消えたタイミングで呼ぶ
	/// </summary>
	/// <param name="OldTextNo">Old text no.</param>
	public override void TextUnDisp(int OldTextNo)
	{//テキストが閉じた後に呼び出しされる

		// Messages chain here: closing 244 opens 245, and closing 245 re-enables and shows the
		// left and right navigation buttons. NeetTap shows 245 directly, so it also ends by
		// turning those buttons back on.
		if (OldTextNo == 244)
		{//初回起動メッセージ後
			Singleton<NGUIManager>.Instance.TextDisp(245, 3, 3);
		}
		if (OldTextNo == 245)
		{//テンキークリックでのメッセージ後
			toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
			toolB.RightBtn.GetComponent<Collider2D>().enabled = true;
			toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
			toolB.RightBtn.GetComponent<UISprite>().enabled = true;
		}
		// Once the key message 249 closes, the stage-advance button animation starts.
		if (OldTextNo == 249)
		{//カギ取得メッセージ後
			StartCoroutine(ClearBtnAnime());//進行ボタンアニメーション再生
		}
	}
		

	/// <summary>
	/// 寝る誘導
	/// </summary>
	public override void NeetTap()
	{//寝なきゃ前に進まないメッセージ
		Singleton<NGUIManager>.Instance.TextDisp(245, 3, 3);
	}

	/// <summary>
	/// 箱オープン
	/// </summary>
	IEnumerator TenkeyCleraAnime()
	{
		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;

		// Keypad colliders are turned off before the delay, so the solved code can no longer be
		// changed and the clear cannot fire a second time.
		for(int i = 0; i < TenkeyBtn.Length; i++)
		{
			TenkeyBtn[i].GetComponent<Collider2D>().enabled = false;
		}

		yield return new WaitForSeconds(0.5f);

		//ここに演出
		BedShlefBottomCloseTap();//ベッド棚を開いていたら閉じる
		// Shows the key sprite and makes it tappable; a tap on it runs ItemGet0.
		Item[0].enabled = true;	
		Item[0].GetComponent<Collider2D>().enabled = true;

		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
	}

	/// <summary>
	/// テンキーがクリアしているかをチェック
	/// </summary>
	private void TenkeyCleraCheck()
	{
		int FlgCount = 0;
		for (int i = 0; i < ClearCheckInt.Length; i++)
		{
			// Counts the positions that match, and all four must match. With ClearCheckInt
			// {3,5,1,7} and StoreInt {3,5,1,0}, FlgCount is 3 and nothing happens.
			if(ClearCheckInt[i] == StoreInt[i])FlgCount++;
		}

		if (FlgCount == ClearCheckInt.Length)
		{
			TenkeyClear = true;
			// Random.Range with ints excludes the upper bound, so Ram is 131, 132 or 133 and the
			// second argument is 0, 1 or 2.
			int Ram = Random.Range(131,134);
			Singleton<NGUIManager>.Instance.TextDisp(Ram,Ram - 131);
			AudioController.Play("クリア");
			StartCoroutine(TenkeyCleraAnime());
		}
	}

	/// <summary>
	/// テンキーボタンを押したとき(No):0.左spDown,1:上spDown,2:右spDown,3:下のspDown
	/// </summary>
	/// <param name="No">No.</param>
	private void TenkeyBtnPush(int No)
	{

		AudioController.Play("テンキー");
		// Each push moves the digit up one and wraps to 0 at TenkeySprite.Length; with ten
		// sprites, 9 goes to 0. The code {3,5,1,7} can only be reached if TenkeySprite holds at
		// least eight sprites.
		StoreInt[No]++;
		if (StoreInt[No] == TenkeySprite.Length)StoreInt[No] = 0;

		TenkeyNo[No].sprite = TenkeySprite[StoreInt[No]];
		TenkeyCleraCheck();
	}

	/// <summary>
	/// 左矢印のCallBack
	/// </summary>
	private void TenkeyBtnPush0()
	{
		TenkeyBtnPush(0);
	}

	/// <summary>
	/// 上矢印のCallBack
	/// </summary>
	private void TenkeyBtnPush1()
	{
		TenkeyBtnPush(1);
	}

	/// <summary>
	/// 右矢印のCallBack
	/// </summary>
	private void TenkeyBtnPush2()
	{
		TenkeyBtnPush(2);
	}

	/// <summary>
	/// 下矢印のCallBack
	/// </summary>
	private void TenkeyBtnPush3()
	{
		TenkeyBtnPush(3);
	}

	/// <summary>
	/// モニター部をタップ時
	/// </summary>
	public override void BathMonitorUp()
	{
		// After the clock puzzle is solved MonitorHint is enabled, so the tap shows message 247
		// instead of the base behaviour.
		if (MonitorHint.enabled)
		{
			Singleton<NGUIManager>.Instance.TextDisp(247, 1);
		}
		else
		{
			base.BathMonitorUp();
		}

		// NeedleCleraAnime turns on the Shine[2] sparkle, and the first monitor tap after that
		// stops and hides it.
		if (Shine[2].gameObject.activeSelf) 
		{
			Shine[2].Stop();
			Shine[2].gameObject.SetActive(false);
		}
	}
		
	/// <summary>
	/// 時計の解を表示
	/// </summary>
	IEnumerator NeedleCleraAnime()
	{
		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;

		for(int i = 0; i < NeedleBtn.Length; i++)
		{
			NeedleBtn[i].GetComponent<Collider2D>().enabled = false;
		}

		// Fades ClockAnswer in over interval seconds; at diff 0.25 the alpha is 0.5. The loop runs
		// one more time after diff passes 0.5, and Lerp clamps the fraction, so the last alpha set
		// is 1.
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.5f;

		while(diff <= interval)
		{
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp (0.0f, 1.0f, diff / interval);
			ClockAnswer.SetColor(alpha);
			yield return null;
		}

		MonitorHint.enabled = true;
		Shine[2].gameObject.SetActive(true);

		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
	}

	/// <summary>
	/// 針がクリアしているかをチェック
	/// </summary>
	private void NeedleCleraCheck()
	{
		// This is the same all-or-nothing test as the keypad. NeedleStoreInt must equal {9,6,3},
		// which NeedleRoteInt maps to the angles 180, -90 and 0 degrees.
		int FlgCount = 0;
		for (int i = 0; i < NeedleClearCheckInt.Length; i++)
		{
			if(NeedleClearCheckInt[i] == NeedleStoreInt[i])FlgCount++;
		}

		if (FlgCount == NeedleClearCheckInt.Length)
		{
			AudioController.Play("クリア");
			NeedleTenkeyClear = true;
			Singleton<NGUIManager>.Instance.TextDisp(248, 2);
			StartCoroutine(NeedleCleraAnime());
		}
	}

	/// <summary>
	/// 針の変更ボタンを押したとき(No)
	/// </summary>
	/// <param name="No">No.</param>
	private void NeedleBtnPush(int No)
	{
		AudioController.Play("クリック");
		NeedleStoreInt[No]++;
		// The state index wraps at 12, and each push lowers the z angle by 30 degrees: from 90 at
		// index 0 down to -150 at index 8. The steps to 180, 150 and 120 continue that same turn,
		// and the next push returns to 90.
		if (NeedleStoreInt[No] == NeedleRoteInt.Length)NeedleStoreInt[No] = 0;

		Needle[No].transform.localRotation = Quaternion.Euler(0.0f, 0.0f, NeedleRoteInt[NeedleStoreInt[No]]);
		// Needle[No + 3] gets the same angle, so the Needle array needs at least six entries, with
		// i paired to i+3.
		Needle[No + 3].transform.localRotation = Quaternion.Euler(0.0f, 0.0f, NeedleRoteInt[NeedleStoreInt[No]]);
		NeedleCleraCheck();
	}


	/// <summary>
	/// 左矢印のCallBack
	/// </summary>
	private void NeedleBtnPush0()
	{
		NeedleBtnPush(0);
	}

	/// <summary>
	/// 上矢印のCallBack
	/// </summary>
	private void NeedleBtnPush1()
	{
		NeedleBtnPush(1);
	}

	/// <summary>
	/// 右矢印のCallBack
	/// </summary>
	private void NeedleBtnPush2()
	{
		NeedleBtnPush(2);
	}

	/// <summary>
	///　時計
	/// </summary>
	public override void ClockUp()
	{
		// Once the needle puzzle is solved the clock repeats message 248. Before that, one of 21
		// to 23 is picked at random, with 0 to 2 as the second argument.
		if (NeedleTenkeyClear)
		{
			Singleton<NGUIManager>.Instance.TextDisp(248, 2);
		}
		else
		{
			int Ram = Random.Range(21, 24);
			Singleton<NGUIManager>.Instance.TextDisp(Ram, Ram - 21);
		}
	}

	/// <summary>
	/// 棚
	/// </summary>
	public override void BedShelfUp()
	{
		// Before the keypad is solved, message 134 is shown with a random 0 to 2. Afterwards one
		// of 131 to 133 is shown, as in TenkeyCleraCheck.
		if (!TenkeyClear)
		{
			int Ram = Random.Range(0, 3);
			Singleton<NGUIManager>.Instance.TextDisp(134, Ram);
		}
		else
		{
			int Ram = Random.Range(131, 134);
			Singleton<NGUIManager>.Instance.TextDisp(Ram, Ram - 131);
		}
	}

	/// <summary>
	/// PC
	/// </summary>
	private void PCOpenTap()
	{
		Singleton<NGUIManager>.Instance.TextDisp(246, 2);

		// The first PC tap stops and hides the Shine[0] sparkle; later taps only show the message.
		if (Shine[0].gameObject.activeSelf) 
		{
			Shine[0].Stop();
			Shine[0].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 箱からカギアイテム取得
	/// </summary>
	private void ItemGet0()
	{
		// The key pickup deactivates the item and stops its sparkle, then adds the key to the
		// inventory. Message 249 then leads, through TextUnDisp, to ClearBtnAnime.
		ItemBoxColliderFlase();
		Item[0].gameObject.SetActive(false);

		Shine[1].Stop();
		Shine[1].gameObject.SetActive(false);

		Singleton<NGUIManager>.Instance.ItemGet("item_suit_s");//スーツケース鍵
		Singleton<NGUIManager>.Instance.TextDisp(249, 0);//スーツケースの鍵を手に入れた
	}
}
