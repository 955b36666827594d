/*
 * Runs a stage whose keypad box needs both the right code and the pen pushed into a hole, plus a
 * memo that the pen adds a hint to. Start binds the tap handlers, and the memo Item[0] appears
 * when the bath outlet cover is tapped. TenkeyBtnPush updates StoreInt, and TenkeyCleraCheck keeps
 * tenkeyclear equal to whether the code matches. The box opens only when a match coincides with
 * the pen shown in the hole (Item[2].enabled), from whichever comes last: HoleTap or the final
 * keypad push. Opening sets TenkeyClear and reveals the key Item[3], and closing the key message
 * starts ClearBtnAnime.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ギミック　Stage21
/// </summary>
public class GM_St21 : GM_Base
{

	/// <summary>
	/// キラキラアニメーションオブジェクト
	/// </summary>
	[SerializeField]
	private Animation[] Shine;

	/// <summary>
	/// 取得系のスプライト配列
	/// </summary>
	[SerializeField]
	private SpriteRenderer[] Item;

	/// <summary>
	/// 取得系のメモ
	/// </summary>
	[SerializeField]
	private GameObject Memo;

	/// <summary>
	/// ヒントのメモ
	/// </summary>
	[SerializeField]
	private SpriteRenderer MemoHint;

	/// <summary>
	/// ペンで隠れた穴
	/// </summary>
	[SerializeField]
	private GameObject Hole;

	/// <summary>
	/// テンキー用のゲームオブジェクト配列
	/// </summary>
	[SerializeField]
	private GameObject[] TenkeyBtn;

	/// <summary>
	/// テンキー用の数字を表示するスプライト配列
	/// </summary>
	[SerializeField]
	private SpriteRenderer[] TenkeyNo;

	/// <summary>
	/// テンキーの数字用のスプライト配列0
	/// </summary>
	[SerializeField]
	private Sprite[] TenkeySprite0;

	/// <summary>
	/// テンキーの数字用のスプライト配列1
	/// </summary>
	[SerializeField]
	private Sprite[] TenkeySprite1;

	/// <summary>
	/// テンキーの数字用のスプライト配列2
	/// </summary>
	[SerializeField]
	private Sprite[] TenkeySprite2;

	/// <summary>
	/// テンキーの数字用のスプライト配列3
	/// </summary>
	[SerializeField]
	private Sprite[] TenkeySprite3;
		
	/// <summary>
	/// 一回クリアしているか
	/// </summary>
	private	bool tenkeyclear = false;

	/// <summary>
	/// クリアしているか
	/// </summary>
	private	bool TenkeyClear = false;

	/// <summary>
	/// 現在入力されているテンキーの数字
	/// </summary>
	int[] StoreInt = new int[4] { 0, 0, 0, 0 };

	/// <summary>
	/// クリア状態のテンキー
	/// </summary>
	int[] ClearCheckInt = new int[4] { 1, 3, 4, 2 };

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

		//各ボタンに設定したイベント
		stage_group.GetGimmicEvent("PCOpen").DownEvent = PCOpenTap;
		// The memo handler is bound on gimmic_item_group, unlike the other gimmicks here.
		gimmic_item_group.GetGimmicEvent("Memo").DownEvent = MemoTap;
		gimmic_group.GetGimmicEvent("Hole").DownEvent = HoleTap;
		gimmic_group.GetGimmicEvent("TenkeyBtn0").DownEvent = TenkeyBtnPush0;
		gimmic_group.GetGimmicEvent("TenkeyBtn1").DownEvent = TenkeyBtnPush1;
		gimmic_group.GetGimmicEvent("TenkeyBtn2").DownEvent = TenkeyBtnPush2;
		gimmic_group.GetGimmicEvent("TenkeyBtn3").DownEvent = TenkeyBtnPush3;
		gimmic_group.GetGimmicEvent("Item0").DownEvent = ItemGet0;
		gimmic_group.GetGimmicEvent("Item1").DownEvent = ItemGet1;
		gimmic_group.GetGimmicEvent("Item2").DownEvent = ItemGet2;
		gimmic_group.GetGimmicEvent("Item3").DownEvent = ItemGet3;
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
		Singleton<NGUIManager>.Instance.TextDisp(250, 3);
	}
		
	/// <summary>
	/// メッセージが消えた後に呼ばれたときの処理
	/// </summary>
	/// <param name="OldTextNo">OF text no.</param>
	public override void TextUnDisp(int OldTextNo)
	{
		// Closing 250 opens 251, and closing 251 re-enables and shows the left and right
		// navigation buttons. NeetTap replays 250 and so runs the same chain.
		if (OldTextNo == 250)
		{//起動メッセージが閉じたとき
			Singleton<NGUIManager>.Instance.TextDisp(251, 3);
		}
		if (OldTextNo == 251)
		{//その後にテンキーを掴んだメッセージが閉じたとき
			toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
			toolB.RightBtn.GetComponent<Collider2D>().enabled = true;
			toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
			toolB.RightBtn.GetComponent<UISprite>().enabled = true;
		}
		// When the iron key message 256 closes, the stage-advance animation starts.
		if (OldTextNo == 256)
		{//鍵を取得するメッセージが閉じたとき
			StartCoroutine(ClearBtnAnime());
		}
	}


	/// <summary>
	/// ベッド上にタップ領域を設定し、寝てください	
	/// </summary>
	public override void NeetTap()
	{//bedを触ったとき
		Singleton<NGUIManager>.Instance.TextDisp(250, 3);
	}

	/// <summary>
	/// テンキーがクリアしているかをチェック
	/// </summary>
	private void TenkeyCleraCheck()
	{
		int FlgCount = 0;
		// tenkeyclear is rewritten on every push, so it only holds whether the current digits
		// equal {1,3,4,2}. Moving any digit away sets it back to false.
		for (int i = 0; i < ClearCheckInt.Length; i++)
		{
			if(ClearCheckInt[i] == StoreInt[i])FlgCount++;
		}

		if (FlgCount == ClearCheckInt.Length)
		{
			tenkeyclear = true;

			// Item[2] is enabled only while the pen sits in the hole, so the code and the pen must
			// both be in place; HoleTap handles the opposite order.
			if (Item[2].enabled)
			{//ペンを持っていてテンキーを最終確認していた
				StartCoroutine(TenkeyCleraAnime());
			}
		}
		else
		{
			tenkeyclear = false;
		}
	}

	/// <summary>
	/// テンキーボタンを押したとき(No):0.左spDown,1:上spDown,2:右spDown,3:下のspDown
	/// </summary>
	/// <param name="No">No.</param>
	private void TenkeyBtnPush(int No)
	{

		AudioController.Play("テンキー");
		StoreInt[No]++;
		// All four digits wrap at TenkeySprite0.Length, so TenkeySprite1 to 3 must be at least
		// that long, and each digit shows its own sprite set. With four sprites 3 goes to 0, and
		// the code {1,3,4,2} needs at least five.
		if (StoreInt[No] == TenkeySprite0.Length)StoreInt[No] = 0;

		switch (No)
		{
		case 0:
			TenkeyNo[No].sprite = TenkeySprite0[StoreInt[No]];
			break;
		case 1:
			TenkeyNo[No].sprite = TenkeySprite1[StoreInt[No]];
			break;
		case 2:
			TenkeyNo[No].sprite = TenkeySprite2[StoreInt[No]];
			break;
		case 3:
			TenkeyNo[No].sprite = TenkeySprite3[StoreInt[No]];
			break;
		}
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
	/// PC
	/// </summary>
	private void PCOpenTap()
	{
	}


	/// <summary>
	/// メモにヒントを追加入れ替える
	/// </summary>
	IEnumerator MemoHintDisp()
	{
		AudioController.Play("鉛筆");
		// The memo collider is turned off first, so further taps cannot restart the fade or swap
		// the memo item twice.
		Memo.GetComponent<Collider2D>().enabled = false;

		// Fades MemoHint in over 0.5 seconds. Lerp clamps the fraction, so the last frame sets
		// alpha 1 even when diff overshoots.
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.5f;

		while(diff <= interval)
		{
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp (0.0f, 1.0f, diff / interval);
			MemoHint.SetColor(alpha);
			yield return null;
		}

		// The plain memo item is replaced by the hinted one only after the fade ends.
		Singleton<NGUIManager>.Instance.ItemDelete("item_st21_memo0_s");
		Singleton<NGUIManager>.Instance.ItemGet("item_st21_memo1_s");
		Singleton<NGUIManager>.Instance.TextDisp(253,2);
	}

	/// <summary>
	/// メモをタップしたとき
	/// </summary>
	private void MemoTap()
	{
		bool PenFlg = false;
		// The pen counts only when a toolT slot has its ItemPushFlg set and holds the pen sprite.
		// Every slot is scanned, so any one matching slot is enough.
		for (int i = 0; i < toolT.ItemBox.Length; i++)
		{
			if(toolT.ItemPushFlg[i] && toolT.SpriteName[i] == "item_st21_pen_s")
			{//ペンをはっけんしたとき
				PenFlg = true;
			}
		}

		// Without the pen, tapping the memo does nothing.
		if(PenFlg) StartCoroutine(MemoHintDisp());
	}

	/// <summary>
	/// 箱オープン
	/// </summary>
	IEnumerator TenkeyCleraAnime()
	{
		AudioController.Play("クリア");
		// TenkeyClear is set here rather than in the check, so BedShelfUp switches its messages
		// only once the box actually opens.
		TenkeyClear = true;
		int Ram = Random.Range(131,134);
		Singleton<NGUIManager>.Instance.TextDisp(Ram,Ram - 131);

		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;

		for(int i = 0; i < TenkeyBtn.Length; i++)
		{
			TenkeyBtn[i].GetComponent<Collider2D>().enabled = false;
		}

		yield return new WaitForSeconds(0.5f);

		//ここに演出
		Item[2].enabled = false;
		Hole.SetActive(false);
		BedShlefBottomCloseTap();//ベッド棚を開いていたら閉じる
		Item[3].enabled = true;	
		Item[3].GetComponent<Collider2D>().enabled = true;

		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
	}


	/// <summary>
	/// tap
	/// </summary>
	private void HoleTap()
	{
		bool penflg = false;
		for (int i = 0; i < toolT.ItemBox.Length; i++)
		{
			if(toolT.ItemPushFlg[i] && toolT.SpriteName[i] == "item_st21_pen_s")
			{
				penflg = true;//ペンを持っている
			}
		}
	
		// There are three cases. With the pen and a matching code, the pen is discarded and the
		// box opens at once. With the pen alone, it is discarded and left shown in the hole with a
		// collider; a later matching push then opens the box, or a tap on the pen returns it
		// through ItemGet2. Without the pen, message 255 is shown.
		if (penflg &&  tenkeyclear)
		{//ペンあり,テンキー確認済み
			AudioController.Play("フタ");
			// Both pen branches turn off the hole collider, so the pen cannot be pushed in twice.
			Hole.GetComponent<Collider2D>().enabled = false;
			Singleton<NGUIManager>.Instance.ItemDelete("item_st21_pen_s");//ペンを捨てる
			Item[2].enabled = true;//ハケン演出スプライトを有効化
			StartCoroutine(TenkeyCleraAnime());//ギミック進行
		}
		else if(penflg)
		{//メッセージなし
			Hole.GetComponent<Collider2D>().enabled = false;
			Singleton<NGUIManager>.Instance.ItemDelete("item_st21_pen_s");//ペンを捨てる
			Item[2].enabled = true;
			Item[2].GetComponent<Collider2D>().enabled = true;
		}
		if (!penflg)
		{
			Singleton<NGUIManager>.Instance.TextDisp(255,1);
		}		
	}

	/// <summary>
	/// 風呂コックを閉じる
	/// </summary>
	public override void BathOutletCoverTap()
	{
		base.BathOutletCoverTap();
		// After the base cover behaviour, the memo Item[0] is shown and made tappable.
		Item[0].enabled = true;
		Item[0].GetComponent<Collider2D>().enabled = true;
	}

	/// <summary>
	/// 棚
	/// </summary>
	public override void BedShelfUp()
	{
		// TenkeyClear chooses between message 134 with a random 0 to 2 and one of 131 to 133 with
		// 0 to 2.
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
	/// メモを取る
	/// </summary>
	private void ItemGet0()
	{
		Item[0].gameObject.SetActive(false);
		Shine[0].Stop();
		Shine[0].gameObject.SetActive(false);

		Singleton<NGUIManager>.Instance.ItemGet("item_st21_memo0_s");//入手：暗号メモ
		Singleton<NGUIManager>.Instance.TextDisp(252,1);//手に入れたメッセージ
	}

	/// <summary>
	/// ペンをとる
	/// </summary>
	private void ItemGet1()
	{
		Item[1].gameObject.SetActive(false);
		Shine[1].Stop();
		Shine[1].gameObject.SetActive(false);

		Singleton<NGUIManager>.Instance.ItemGet("item_st21_pen_s");//入手：ペン
		Singleton<NGUIManager>.Instance.TextDisp(254,0);//手に入れたメッセージ
	}

	/// <summary>
	/// アイテムゲットアニメーション用
	/// </summary>
	private void ItemGet2()
	{
		// Taking the pen back out re-enables the hole and hides the pen sprite, then returns the
		// pen through toolT.FirstItemGet, so HoleTap can run again.
		Hole.GetComponent<Collider2D>().enabled = true;
		Item[2].enabled = false;
		Item[2].GetComponent<Collider2D>().enabled = false;

		toolT.FirstItemGet("item_st21_pen_s");
	}
		
	/// <summary>
	/// 鍵を取る
	/// </summary>
	private void ItemGet3()
	{
		// The key pickup hides Item[3], stops Shine[2] and shows message 256, whose closing starts
		// ClearBtnAnime.
		ItemBoxColliderFlase();
		Item[3].gameObject.SetActive(false);
		Shine[2].Stop();
		Shine[2].gameObject.SetActive(false);

		Singleton<NGUIManager>.Instance.ItemGet("item_iron_s");//入手：鉄製の鍵
		Singleton<NGUIManager>.Instance.TextDisp(256,1);//手に入れたメッセージ	
	}		
}
