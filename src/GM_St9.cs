/*
 * Runs a stage whose puzzle is a five-tap sequence on three buttons, L, C and R. Taps are stored
 * in order and, once five are in, compared with a fixed answer. A miss resets the input and shows
 * a random wrong line. A match disables and hides the buttons, opens both shelf covers and makes
 * the gloves tappable. Text hooks chain the opening lines, and closing text 175, shown when the
 * gloves are taken, starts the clear button animation.
 */
using UnityEngine;
using System.Collections;

public class GM_St9 : GM_Base
{
	// アイテムの光るアニメーション
	[SerializeField]
	private Animation[] Shine;
	// アイテムを取った時に消したいアイテム用
	[SerializeField]
	private SpriteRenderer[] Item;
	
	// 各テンキーボタン
	[SerializeField]
	private SpriteRenderer[] TenkeyBtn;

	// 入力した文字の数
	private int Cnt;
	/// <summary>
	/// Holds the taps of the current attempt in order. Cnt is the next slot, and the check runs as
	/// soon as Cnt reaches five.
	/// </summary>
	private string[] StoreString = new string[5]{string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
	private string[] ClearCheckString = new string[5]{"C", "L", "R", "L", "L"};
	private bool TenkeyClear;

	public override void Awake()
	{
		base.Awake();
	}
	
	public override void Start()
	{
		base.Start();

		// 各ボタン登録
		gimmic_group.GetGimmicEvent("TenkeyBtnL").DownEvent = TenkeyBtnPushL;
		gimmic_group.GetGimmicEvent("TenkeyBtnC").DownEvent = TenkeyBtnPushC;
		gimmic_group.GetGimmicEvent("TenkeyBtnR").DownEvent = TenkeyBtnPushR;

		gimmic_group.GetGimmicEvent("Item0").DownEvent = ItemGet0;
		gimmic_item_group.GetGimmicEvent("Item1").DownEvent = ItemGet1;
		gimmic_group.GetGimmicEvent("Item2").DownEvent = ItemGet2;

		gimmic_group.GetGimmicEvent("MonitorBtn0").DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent("MonitorBtn1").DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent("MonitorBtn2").DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent("MonitorBtn3").DownEvent = MonitorBtnTap;
	}

	// モニター右側タップ時のSE
	private void MonitorBtnTap()
	{
		AudioController.Play("クリック");
	}

	// フェードアウトして最初のセリフが出る
	public override void StartFeadEnd()
	{
		NGUIManager.Instance.TextDisp(171, 3);
	}

	// セリフの最後に出てくる奴
	public override void TextUnDisp(int OldTextNo)
	{
		// 最初のセリフの後に次のセリフを出す
		if(OldTextNo == 171)
		{
			NGUIManager.Instance.TextDisp(172, 3);
		}
		// 最初のセリフが終わったら左右の移動ボタンを有効にする
		if(OldTextNo == 172)
		{
			toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
			toolB.RightBtn.GetComponent<Collider2D>().enabled = true;
			
			toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
			toolB.RightBtn.GetComponent<UISprite>().enabled = true;
		}

		if(OldTextNo == 175)
		{
			StartCoroutine(ClearBtnAnime());
		}
	}
	
	public override void NeetTap()
	{
		NGUIManager.Instance.TextDisp(171, 3);
	}

	// 配列初期化用
	private void TenkeyInit()
	{
		// Clears every slot and the counter so the next five taps start a fresh attempt.
		for(int i=0; i<StoreString.Length; i++)
		{
			StoreString[i] = string.Empty;
		}
		Cnt = 0;
	}

	// クリアしたらボタン消す
	private IEnumerator TenkeyCleraAnime()
	{
		// Buttons are disabled before the first yield, which StartCoroutine reaches immediately,
		// so no extra tap is recorded after a clear.
		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;
		for(int i=0; i<TenkeyBtn.Length; i++)
		{
			TenkeyBtn[i].GetComponent<Collider2D>().enabled = false;
		}
		
		yield return new WaitForSeconds(0.5f);
		for(int i=0; i<TenkeyBtn.Length; i++)
		{
			TenkeyBtn[i].SetActive(false);
		}

		// ボタン消すついでにトイレ棚のカバーを開ける
		ToiletShlefCoverTap0();
		ToiletShlefCoverTap1();
		Item[2].GetComponent<Collider2D>().enabled = true;
		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
		
		yield break;
	}

	// なぞなぞクリアゲーム用クリアチェック
	private void TenkeyCleraCheck()
	{
		// Counts matching slots. For example, taps C, L, R, L, R match four of five, so the
		// attempt fails and resets.
		int n = 0;
		for(int i=0; i<ClearCheckString.Length; i++)
		{
			if(ClearCheckString[i] == StoreString[i])
			{
				n++;
			}
		}
		
		// 答えと等しければクリアセリフ
		if(n != ClearCheckString.Length)
		{
			TenkeyInit();
			// Random.Range excludes its upper bound, so the wrong line is 128 to 130 with a second
			// argument of 0 to 2. The clear line below is 131 to 133 in the same way.
			int SelectNo = Random.Range(128, 131);
			NGUIManager.Instance.TextDisp(SelectNo, SelectNo-128);
		}
		else
		{
			TenkeyClear = true;
			AudioController.Play("クリア");
			StartCoroutine(TenkeyCleraAnime());

			int SelectNo = Random.Range(131, 134);
			NGUIManager.Instance.TextDisp(SelectNo, SelectNo-131);
		}
	}

	// ボタンタップ時の処理まとめ（入力記録、タップセリフ）
	private void TenkeyBtnPush(string Place)
	{
		AudioController.Play("テンキー");

		// 不正解セリフの直後は134のセリフを出す
		if(toolB.OldTextNo == 128 || toolB.OldTextNo == 129 || toolB.OldTextNo == 130)
		{
			// After a wrong-answer line, the next press first shows a text 134 variant, 0 to 2,
			// and then its tap is still recorded.
			int SelectNo = Random.Range(0, 3);
			NGUIManager.Instance.TextDisp(134, SelectNo);
		}
		
		// The tap fills slot Cnt. The fifth tap triggers the check, which either resets to slot 0
		// or clears the puzzle.
		StoreString[Cnt] = Place;
		Cnt++;
		if(Cnt == ClearCheckString.Length)
		{
			TenkeyCleraCheck();
		}
	}

	private void TenkeyBtnPushL()
	{
		TenkeyBtnPush("L");
	}

	private void TenkeyBtnPushC()
	{
		TenkeyBtnPush("C");
	}

	private void TenkeyBtnPushR()
	{
		TenkeyBtnPush("R");
	}

	// トイレ棚の話
	public override void ToiletShelf0Up()
	{
		// Before the riddle is solved the shelf shows a text 134 variant; afterwards it shows a
		// random clear line from 131 to 133.
		if(!TenkeyClear)
		{
			int SelectNo = Random.Range(0, 3);
			NGUIManager.Instance.TextDisp(134, SelectNo);
		}
		else
		{
			// なぞなぞ答えたらこっち
			int SelectNo = Random.Range(131, 134);
			NGUIManager.Instance.TextDisp(SelectNo, SelectNo-131);
		}
	}

	// ビニール
	private void ItemGet0()
	{
		Item[0].gameObject.SetActive(false);
		Shine[0].Stop();
		Shine[0].gameObject.SetActive(false);
		NGUIManager.Instance.ItemGet("item_vinyl_s");
		NGUIManager.Instance.TextDisp(173, 2);
	}
	
	// ハンドペーパー
	private void ItemGet1()
	{
		// Unlike the other pickups, the hand paper only loses its collider and stays visible.
		Item[1].GetComponent<Collider2D>().enabled = false;
		NGUIManager.Instance.ItemGet("item_handwiping_s");
		NGUIManager.Instance.TextDisp(174, 1);
	}

	// ゴム手袋
	private void ItemGet2()
	{
		// The gloves pair Item[2] with Shine[1], so Shine and Item indices differ here.
		ItemBoxColliderFlase();
		Item[2].gameObject.SetActive(false);
		Shine[1].Stop();
		Shine[1].gameObject.SetActive(false);
		NGUIManager.Instance.ItemGet("item_gomhand_s");
		NGUIManager.Instance.TextDisp(175, 0);
	}
}
