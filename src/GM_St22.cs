/*
 * Runs a stage with a keypad box and a rod puzzle at the entrance shelf, with tap handlers bound
 * in Start, three of them on stage_group. Keypad pushes update StoreInt and open the box on the
 * code {5,1,4,6}, swapping TenkeyBase for TenkeyOpen. The rod from Item[0] lets the entrance shelf
 * open once RodObj[1] is the active rod view. Taking Item[1] then replaces the rod in the
 * inventory with the broom, and the shoes Item[2] show message 263, whose closing starts
 * ClearBtnAnime.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ギミック　Stage22
/// </summary>
public class GM_St22 : GM_Base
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
	/// 玄関の棚
	/// </summary>
	[SerializeField]
	GameObject EntranceShelf;

	/// <summary>
	/// ゲットする棒
	/// </summary>
	[SerializeField]
	GameObject[] RodObj;

	/// <summary>
	/// 箒
	/// </summary>
	[SerializeField]
	GameObject[] ShoushuObj;

	/// <summary>
	/// テンキーの背景
	/// </summary>
	[SerializeField]
	GameObject TenkeyBase;

	/// <summary>
	/// 空きテンキーボックス
	/// </summary>
	[SerializeField]
	GameObject TenkeyOpen;

	/// <summary>
	/// テンキー用のボタン配列
	/// </summary>
	[SerializeField]
	GameObject[] TenkeyBtn;

	/// <summary>
	/// テンキー用数字の表示用スプライト配列
	/// </summary>
	[SerializeField]
	SpriteRenderer[] TenkeyNo;

	/// <summary>
	/// テンキー用数字のスプライト配列
	/// </summary>
	[SerializeField]
	Sprite[] TenkeySprite;

	/// <summary>
	/// ボックスクリア
	/// </summary>
	private	bool TenkeyClear = false;

	/// <summary>
	/// テンキーの数字格納配列
	/// </summary>
	int[] StoreInt = new int[4] { 0, 0, 0, 0 };

	/// <summary>
	/// テンキークリア状態
	/// </summary>
	int[] ClearCheckInt = new int[4] { 5, 1, 4, 6 };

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

		//ボタンに設定したイベント
		stage_group.GetGimmicEvent("PCOpen").DownEvent = PCOpenTap;
		stage_group.GetGimmicEvent("BoxTenkey").DownEvent = BoxTenkeyUP;
		stage_group.GetGimmicEvent("st22EntranceShelf").DownEvent = St22ShelfUp;
		gimmic_group.GetGimmicEvent("TenkeyBtn0").DownEvent = TenkeyBtnPush0;
		gimmic_group.GetGimmicEvent("TenkeyBtn1").DownEvent = TenkeyBtnPush1;
		gimmic_group.GetGimmicEvent("TenkeyBtn2").DownEvent = TenkeyBtnPush2;
		gimmic_group.GetGimmicEvent("TenkeyBtn3").DownEvent = TenkeyBtnPush3;
		gimmic_item_group.GetGimmicEvent("Shoushu0").DownEvent = ShoushuTap0;
		gimmic_item_group.GetGimmicEvent("Rod0").DownEvent = RodTap0;
		gimmic_item_group.GetGimmicEvent("Rod1").DownEvent = RodTap1;
		stage_group.GetGimmicEvent("Item0").DownEvent = ItemGet0;
		gimmic_group.GetGimmicEvent("Item1").DownEvent = ItemGet1;
		gimmic_group.GetGimmicEvent("Item2").DownEvent = ItemGet2;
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
		Singleton<NGUIManager>.Instance.TextDisp(257, 3);
	}
		
	/// <summary>
	/// メッセージが消えた時に呼ばれるCB
	/// </summary>
	/// <param name="OldTextNo">Old text no.</param>
	public override void TextUnDisp(int OldTextNo)
	{//テキストが閉じた後に呼び出しされる

		// Closing 257 opens 258, and closing 258 re-enables and shows the left and right
		// navigation buttons; NeetTap replays 257.
		if (OldTextNo == 257)
		{//鍵が掛かっているメッセージ後
			Singleton<NGUIManager>.Instance.TextDisp(258, 3);
		}
		if (OldTextNo == 258)
		{//開いてない箱タップメッセージ後
			toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
			toolB.RightBtn.GetComponent<Collider2D>().enabled = true;
			toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
			toolB.RightBtn.GetComponent<UISprite>().enabled = true;
		}
		if (OldTextNo == 263)
		{//鍵手に入ったメッセージ後
			StartCoroutine(ClearBtnAnime());
		}
	}

	/// <summary>
	/// 寝ない人を表示
	/// </summary>
	public override void NeetTap()
	{
		Singleton<NGUIManager>.Instance.TextDisp(257, 3);
	}

	/// <summary>
	/// テンキーの箱を開ける
	/// </summary>
	IEnumerator TenkeyCleraAnime()
	{
		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;

		for(int i = 0; i < TenkeyBtn.Length; i++)
		{
			// Keypad colliders are turned off before the delay, so the solved code stays fixed.
			TenkeyBtn[i].GetComponent<Collider2D>().enabled = false;
		}

		yield return new WaitForSeconds(0.5f);

		//ここに演出
		TenkeyBase.SetActive(false);
		TenkeyOpen.SetActive(true);
		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
	}

	/// <summary>
	/// テンキーの数字が合っているかを確認
	/// </summary>
	private void TenkeyCleraCheck()
	{
		int FlgCount = 0;
		for (int i = 0; i < ClearCheckInt.Length; i++)
		{
			// All four positions must match. Each digit wraps at TenkeySprite.Length, so the code
			// {5,1,4,6} needs at least seven sprites.
			if(ClearCheckInt[i] == StoreInt[i])FlgCount++;
		}

		if (FlgCount == ClearCheckInt.Length)
		{
			TenkeyClear = true;
			// Ram is 131, 132 or 133 because the int upper bound is excluded, which makes the
			// second argument 0, 1 or 2.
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
	/// PCを開いたとき
	/// </summary>
	private void PCOpenTap()
	{
	}

		

	/// <summary>
	/// テンキーボックスを開けた後の動作
	/// </summary>
	private void BoxTenkeyUP()
	{
		// Before the code is solved the box repeats message 262; afterwards it shows the same
		// random 131 to 133 messages as the clear.
		if (!TenkeyClear)
		{
			Singleton<NGUIManager>.Instance.TextDisp(262,0);
		}
		else
		{
			int Ram = Random.Range(131,134);
			Singleton<NGUIManager>.Instance.TextDisp(Ram,Ram - 131);
		}
	}

	/// <summary>
	/// 取得棒のコールバック（0と1で同じ処理）
	/// </summary>
	/// <param name="No">No.</param>
	private void RodTap(int No)
	{
		// Hides the tapped rod view and shows the next one, wrapping at the end. With two entries,
		// tapping 0 shows 1 and tapping 1 shows 0.
		RodObj[No].SetActive(false);
		No++;
		if (No == RodObj.Length)No = 0;
		RodObj[No].SetActive(true);
	}
		

	/// <summary>
	/// 取得棒のCB 右
	/// </summary>
	private void RodTap0()
	{
		RodTap(0);
	}

	/// <summary>
	/// 取得棒のCB左
	/// </summary>
	private void RodTap1()
	{
		RodTap(1);
	}

	/// <summary>
	/// 箒をタップしたとき
	/// </summary>
	private void ShoushuTap0()
	{
		// Switches the broom to its second view; GimmicItemUnDisp puts the first view back when
		// the broom view closes.
		ShoushuObj[0].SetActive(false);
		ShoushuObj[1].SetActive(true);

		Singleton<NGUIManager>.Instance.TextDisp(261,2);
	}

	/// <summary>
	/// 玄関の棚を表示
	/// </summary>
	private void St22ShelfUp()
	{
		bool RodFlg = false;
		for (int i = 0; i < toolT.ItemBox.Length; i++)
		{
			// The rod counts only in a toolT slot whose ItemPushFlg is set.
			if(toolT.ItemPushFlg[i] && toolT.SpriteName[i] == "item_rod_s")RodFlg = true;
		}

		// The shelf opens only with the rod flagged and RodObj[1] active. Otherwise this calls
		// base.EntranceShelfUp directly, which skips this class's override and its message 260.
		if(RodFlg && RodObj[1].activeSelf) EntranceShelf.SendMessage("ButtonDown");
		else base.EntranceShelfUp();
	}

	/// <summary>
	/// 玄関の棚をタップしたとき
	/// </summary>
	public override void EntranceShelfUp()
	{
		// While RodObj[1] is active, the tap shows message 260 instead of the base shelf
		// behaviour.
		if (RodObj[1].activeSelf)
		{
			Singleton<NGUIManager>.Instance.TextDisp(260, 1);
		}
		else
		{
			base.EntranceShelfUp();
		}
	}
		
	/// <summary>
	/// Records the displayed gimmick item name in GimmicItemName and, for the broom, shows message
	/// 260.
	/// </summary>
	public override void GimmicItemDisp(string Name)
	{
		GimmicItemName = Name;

		if(Name == "item_shoushu_s")
		{
			Singleton<NGUIManager>.Instance.TextDisp(260, 1);
		}
	}

	public override void GimmicItemUnDisp(string Name)
	{
		// Clears the name and, when the broom view closes, restores ShoushuObj[0], so the next
		// viewing starts from the first view.
		GimmicItemName = string.Empty;

		if(Name == "item_shoushu_s")
		{
			ShoushuObj[0].SetActive(true);
			ShoushuObj[1].SetActive(false);
		}
	}

	/// <summary>
	/// //取得棒箱　取る
	/// </summary>
	private void ItemGet0()
	{
		Item[0].gameObject.SetActive(false);
		// Item[0] is bound on stage_group, and unlike the other pickups here it has no sparkle to
		// stop.
		Singleton<NGUIManager>.Instance.ItemGet("item_rod_s");//入手：取得棒
		Singleton<NGUIManager>.Instance.TextDisp(259,2);//手に入れたメッセージ
	}

	/// <summary>
	/// //箒取得
	/// </summary>
	private void ItemGet1()
	{
		Shine[0].Stop();
		Shine[0].gameObject.SetActive(false);

		Item[1].gameObject.SetActive(false);

		// The rod is used up: it leaves the inventory as the broom is added, and no message is
		// shown.
		Singleton<NGUIManager>.Instance.ItemDelete("item_rod_s");
		Singleton<NGUIManager>.Instance.ItemGet("item_shoushu_s");//入手：箒
	}
		
	/// <summary>
	/// 靴箱　取る
	/// </summary>
	private void ItemGet2()
	{
		// After the shoes are taken, message 263 is shown, and its closing starts ClearBtnAnime
		// through TextUnDisp.
		ItemBoxColliderFlase();
		Item[2].gameObject.SetActive(false);
		Singleton<NGUIManager>.Instance.ItemGet("item_shoes_s");//入手：靴
		Singleton<NGUIManager>.Instance.TextDisp(263,1);//手に入れたメッセージ				
	}
}
