/*
 * Runs this stage's puzzle logic. Start attaches tap handlers to gimmick events, which are looked
 * up by object name in three groups. The inherited text hooks chain the opening lines and start
 * the clear button once text 170 closes. The parasol toggles between two objects and a flag that
 * decides which line GimmicItemDisp shows. Pulling the toilet cord with item_icon1 selected fades
 * the cord and unlocks the shelf and the box item. The box opens into a four-counter keypad that
 * must match a fixed answer; its contents then appear, and taking them shows text 170.
 */
using UnityEngine;
using System.Collections;

public class GM_St8 : GM_Base
{
	// アイテムの光るアニメーション
	[SerializeField]
	private Animation[] Shine;
	// アイテムを取った時に消したいアイテム用
	[SerializeField]
	private SpriteRenderer[] Item;

	// 傘閉じてたときのオブジェクト
	[SerializeField]
	private GameObject ItemParasolClose;
	// 傘開いてたときのオブジェクト
	[SerializeField]
	private GameObject ItemParasolOpen;

	// トイレに垂れ下がってる紐オブジェクト
	[SerializeField]
	private SpriteRenderer ToiletHimo;

	// テンキー入ってるボックス
	[SerializeField]
	private GameObject TenkeyBox;
	// テンキーの土台オブジェクト
	[SerializeField]
	private GameObject TenkeyBase;
	// テンキーのBarオブジェクト
	[SerializeField]
	private GameObject TenkeyBar;
	// テンキーの中身
	[SerializeField]
	private GameObject TenkeyOpen;
	// 各テンキーボタン
	[SerializeField]
	private SpriteRenderer[] TenkeyBtn;
	// 各テンキーのバー
	[SerializeField]
	private SpriteRenderer[] TenkeyBarOrange, TenkeyBarYellow, TenkeyBarBlue, TenkeyBarPink;

	// 各ボタン用の数字格納変数
	private int[] StoreInt = new int[4]{2, 2, 2, 2};
	// クリアした時の答え
	private int[] ClearCheckInt = new int[4]{4, 2, 3, 1};
	// クリアしたかどうか
	private bool TenkeyClear;


	/// <summary>
	/// True while the open parasol object is showing. ParasolCloseTap sets it, ParasolOpenTap
	/// clears it, and it is read only to pick text 168 or 167.
	/// </summary>
	private bool parasolopen;

	public override void Awake()
	{
		base.Awake();
	}

	public override void Start()
	{
		base.Start();

		// ギミックアイテム開始関数登録
		gimmic_item_group.GetGimmicEvent("ParasolClose").DownEvent = ParasolCloseTap;
		gimmic_item_group.GetGimmicEvent("ParasolOpen").DownEvent = ParasolOpenTap;

		// ToiletHimo is looked up in gimmic_group, while the parasol and keypad events come from
		// gimmic_item_group. A name missing from its group makes GetGimmicEvent return null, and
		// the assignment then throws.
		gimmic_group.GetGimmicEvent("ToiletHimo").DownEvent = ToiletHimoTap;
		
		gimmic_item_group.GetGimmicEvent("TenkeyBox").DownEvent = TenkeyBoxTap;
		// 各テンキーボタン用登録
		gimmic_item_group.GetGimmicEvent("TenkeyBtn0").DownEvent = TenkeyBtnPush0;
		gimmic_item_group.GetGimmicEvent("TenkeyBtn1").DownEvent = TenkeyBtnPush1;
		gimmic_item_group.GetGimmicEvent("TenkeyBtn2").DownEvent = TenkeyBtnPush2;
		gimmic_item_group.GetGimmicEvent("TenkeyBtn3").DownEvent = TenkeyBtnPush3;
		
		// Each pickup is looked up in a different group: Item0 in stage_group, Item1 in
		// gimmic_group and Item2 in gimmic_item_group.
		stage_group.GetGimmicEvent("Item0").DownEvent = ItemGet0;
		gimmic_group.GetGimmicEvent("Item1").DownEvent = ItemGet1;
		gimmic_item_group.GetGimmicEvent("Item2").DownEvent = ItemGet2;

		// All four monitor buttons share one handler that only plays a click.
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
		NGUIManager.Instance.TextDisp(165, 3);
	}

	// セリフの最後に出てくる奴
	public override void TextUnDisp(int OldTextNo)
	{
		// 最初のセリフの後に次のセリフを出す
		if(OldTextNo == 165)
		{
			// Closing 165 opens 166, and closing 166 turns the side arrows on. This is the only
			// place here where they are enabled.
			NGUIManager.Instance.TextDisp(166, 3);
		}
		// 最初のセリフが終わったら左右の移動ボタンを有効にする
		if(OldTextNo == 166)
		{
			// Collider and sprite are enabled together, so each arrow becomes visible and tappable
			// at the same time.
			toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
			toolB.RightBtn.GetComponent<Collider2D>().enabled = true;

			toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
			toolB.RightBtn.GetComponent<UISprite>().enabled = true;
		}

		if(OldTextNo == 170)
		{
			// ItemGet2 shows text 170, so closing it after taking the detergent starts the
			// inherited clear button animation.
			StartCoroutine(ClearBtnAnime());
		}
	}

	public override void NeetTap()
	{
		// Tapping the character replays the first opening line, which chains into 166 again
		// through TextUnDisp.
		NGUIManager.Instance.TextDisp(165, 3);
	}

	// 落としたアイテムのセリフ
	public override void GimmicItemDisp(string Name)
	{
		// The name is stored on the shared GimmicItemName field before the checks, so
		// GimmicItemUnDisp can clear it when the box closes.
		GimmicItemName = Name;
		// 傘が落ちていたら
		if(GimmicItemName == "item_parasol_s")
		{
			// (傘閉じてる時点で開ける前に再度タップ、傘開けた時点で閉じる前に再度タップしたらこのセリフ)
			if(parasolopen)
			{
				// 傘開いてるよ
				NGUIManager.Instance.TextDisp(168, 2);
			}
			else
			{
				//　傘閉じてるよ
				NGUIManager.Instance.TextDisp(167, 1);
			}
		}
		// テンキー入った箱で一回クリアしたらこのセリフ
		if(GimmicItemName == "item_st8_box_s" && TenkeyClear)
		{
			//　クリアしたセリフランダムで
			int SelectNo = Random.Range(162, 165);
			// Random.Range with ints excludes its upper bound, so SelectNo is 162, 163 or 164 and
			// the second argument is 0, 1 or 2. For example, 163 gives TextDisp(163, 1).
			NGUIManager.Instance.TextDisp(SelectNo, SelectNo-162);
		}
	}

	// ギミックアイテムボックスを閉じた時
	public override void GimmicItemUnDisp(string Name)
	{
		// Closing the box before the keypad is solved restores the closed-box view, so reopening
		// goes through TenkeyBoxTap again. After a clear, the opened view is left alone.
		if(Name == "item_st8_box_s" && !TenkeyClear)
		{
			TenkeyBox.SetActive(true);
			TenkeyBase.SetActive(false);
			TenkeyBar.SetActive(false);
		}
		GimmicItemName = string.Empty;
	}

	// テンキークリア時に箱の中身を出すアニメーション
	private IEnumerator TenkeyCleraAnime()
	{
		// Blocks text closing and every keypad button at once. StartCoroutine runs up to the first
		// yield immediately, so no further press reaches TenkeyBtnPush after the clear.
		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;
		for(int i=0; i<TenkeyBtn.Length; i++)
		{
			TenkeyBtn[i].GetComponent<Collider2D>().enabled = false;
		}

		// After half a second the keypad base and bars give way to the box contents, and only then
		// can text be closed again.
		yield return new WaitForSeconds(0.5f);
		TenkeyBase.SetActive(false);
		TenkeyBar.SetActive(false);
		TenkeyOpen.SetActive(true);

		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;

		yield break;
	}

	// テンキーゲーム用クリアチェック
	private void TenkeyCleraCheck()
	{
		// Counts positions whose counter equals the answer, and clearing needs all four. For
		// example, StoreInt {4,2,3,1} gives n = 4.
		int n = 0;
		for(int i=0; i<ClearCheckInt.Length; i++)
		{
			if(ClearCheckInt[i] == StoreInt[i])
			{
				n++;
			}
		}

		// 答えと等しければクリアセリフ
		if(n == ClearCheckInt.Length)
		{
			// TenkeyClear also switches GimmicItemDisp to the random clear lines and stops
			// GimmicItemUnDisp from resetting the box.
			TenkeyClear = true;
			int SelectNo = Random.Range(162, 165);
			NGUIManager.Instance.TextDisp(SelectNo, SelectNo-162);
			AudioController.Play("クリア");

			StartCoroutine(TenkeyCleraAnime());
		}
	}

	// テンキーボタンタップ時の処理まとめ（中身のバー入れかえ、数値記録、タップセリフ）
	private void TenkeyBtnPush(int No)
	{
		AudioController.Play("テンキー");
		// Each counter cycles 0 to 4, and a press on 4 wraps to 0. Starting from 2, the answer
		// needs orange pressed twice, yellow untouched, blue once and pink four times (2, 3, 4, 0,
		// 1).
		StoreInt[No]++;
		if(StoreInt[No] == 5)
		{
			StoreInt[No] = 0;
		}


		// A local array copies the pressed colour's bar renderers, sized by the orange set. Only
		// indices 0 to 3 are passed in, so one of the four cases always fills it.
		SpriteRenderer[] TenkeyBar = new SpriteRenderer[TenkeyBarOrange.Length];
		switch(No)
		{
		// どの色か判断
		case 0:
			for(int i=0; i<TenkeyBar.Length; i++)
			{
				TenkeyBar[i] = TenkeyBarOrange[i];
			}
			break;
		case 1:
			for(int i=0; i<TenkeyBar.Length; i++)
			{
				TenkeyBar[i] = TenkeyBarYellow[i];
			}
			break;
		case 2:
			for(int i=0; i<TenkeyBar.Length; i++)
			{
				TenkeyBar[i] = TenkeyBarBlue[i];
			}
			break;
		case 3:
			for(int i=0; i<TenkeyBar.Length; i++)
			{
				TenkeyBar[i] = TenkeyBarPink[i];
			}
			break;
		default:
			break;
		}

		// Every bar of that colour is hidden, then the first StoreInt[No] are shown. For example,
		// 3 lights bars 0, 1 and 2, and 0 lights none. Each colour set therefore needs at least
		// four entries to show the value 4.
		for(int t=0; t<TenkeyBar.Length; t++)
		{
			TenkeyBar[t].enabled = false;
		}
		for(int p=0; p<StoreInt[No]; p++)
		{
			TenkeyBar[p].enabled = true;
		}

		// The answer is checked after every press; there is no separate submit step.
		TenkeyCleraCheck();
	}

	// テンキー入った箱をタップして開ける
	private void TenkeyBoxTap()
	{
		AudioController.Play("アイテムゲット");
		// Swaps the closed box for the keypad base and bars; GimmicItemUnDisp reverses this while
		// the keypad is unsolved.
		TenkeyBox.SetActive(false);
		TenkeyBase.SetActive(true);
		TenkeyBar.SetActive(true);
	}

	private void TenkeyBtnPush0()
	{
		TenkeyBtnPush(0);
	}

	private void TenkeyBtnPush1()
	{
		TenkeyBtnPush(1);
	}

	private void TenkeyBtnPush2()
	{
		TenkeyBtnPush(2);
	}

	private void TenkeyBtnPush3()
	{
		TenkeyBtnPush(3);
	}

	// トイレ紐タップ時の処理
	private void ToiletHimoTap()
	{
		// The cord reacts only while an item action is active with item_icon1 selected; any other
		// tap does nothing.
		if(NGUIManager.Instance.action_item && NGUIManager.Instance.action_name == "item_icon1")
		{
			AudioController.Play("勇者");
			StartCoroutine(Item1Disp());
		}
	}

	// トイレ紐をフェードアウトしてトイレ棚とアイテムをタップできるようにする
	private IEnumerator Item1Disp()
	{
		// The cord and the up-close button stay disabled until the fade finishes, so the fade
		// cannot be started twice.
		ToiletHimo.GetComponent<Collider2D>().enabled = false;
		toolB.UpCloseBtn.GetComponent<Collider2D>().enabled = false;

		// Alpha goes from 1 to 0 over one second of level time. Mathf.Lerp clamps its factor, so
		// the last pass, with diff just over 1, sets alpha 0 before the loop exits.
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 1.0f;
		
		while (diff <= interval)
		{
			diff = Time.timeSinceLevelLoad - starttime;			
			float alpha = Mathf.Lerp(1f, 0f, diff / interval);
			
			ToiletHimo.SetColor(alpha);
			
			yield return null;
		}

		// Only after the fade do the two shelf covers and the box pickup Item[1] become tappable.
		ToiletShlefCoverObj[0].GetComponent<Collider2D>().enabled = true;
		ToiletShlefCoverObj[1].GetComponent<Collider2D>().enabled = true;
		Item[1].GetComponent<Collider2D>().enabled = true;
		toolB.UpCloseBtn.GetComponent<Collider2D>().enabled = true;

		yield break;
	}

	// 傘閉じてるボタンタップ
	private void ParasolCloseTap()
	{
		// Tapping the closed parasol opens it and the open one closes it. Each handler swaps the
		// two objects and shows the matching line.
		parasolopen = true;

		ItemParasolClose.SetActive(false);
		ItemParasolOpen.SetActive(true);

		// 傘開いてるよ
		NGUIManager.Instance.TextDisp(168, 2);
	}

	// 傘開いてるボタンタップ
	private void ParasolOpenTap()
	{
		parasolopen = false;

		ItemParasolClose.SetActive(true);
		ItemParasolOpen.SetActive(false);

		// 傘閉じてるよ
		NGUIManager.Instance.TextDisp(167, 1);
	}

	// 傘
	private void ItemGet0()
	{
		// Each pickup hides its sprite, stops and hides its shine, and adds the item by name
		// before showing its line.
		Item[0].gameObject.SetActive(false);
		Shine[0].Stop();
		Shine[0].gameObject.SetActive(false);
		NGUIManager.Instance.ItemGet("item_parasol_s");

		NGUIManager.Instance.TextDisp(167, 1);
	}

	// テンキー入った箱
	private void ItemGet1()
	{
		Item[1].gameObject.SetActive(false);
		Shine[1].Stop();
		Shine[1].gameObject.SetActive(false);
		NGUIManager.Instance.ItemGet("item_st8_box_s");

		// テンキー入った箱を手に入れたよ
		NGUIManager.Instance.TextDisp(169, 0);
	}

	// 洗剤
	private void ItemGet2()
	{
		ItemBoxColliderFlase();
		Item[2].gameObject.SetActive(false);

		// Taking the detergent removes the keypad box from the inventory before adding the new
		// item. Text 170 then leads to the clear button once it is closed.
		NGUIManager.Instance.ItemDelete("item_st8_box_s");
		NGUIManager.Instance.ItemGet("item_detergent_s");
		// 洗剤あったついでにクリアボタン出して
		NGUIManager.Instance.TextDisp(170, 1);
	}
}
