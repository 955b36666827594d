/*
 * Runs one stage's puzzle, which has a three-digit dial lock and a box that must be given a magnet
 * before it opens. Start binds tap handlers to named gimmick events. Each dial press moves one
 * digit in StoreInt and checks all digits against ClearCheckInt. A full match starts
 * TenkeyCleraAnime, which ends by showing text 197. TextUnDisp chains the intro texts 192 and then
 * 193, enables the side buttons after 193, and runs ClearBtnAnime after 197.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class GM_St12 : GM_Base
{
  [SerializeField]
  private Animation[] Shine;

  [SerializeField]
  private SpriteRenderer[] Item;

  [SerializeField]
  private GameObject BoxCloseObj;

  [SerializeField]
  private GameObject BoxMagnetObj;

  [SerializeField]
  private GameObject[] TenkeyBtn;

  [SerializeField]
  private SpriteRenderer[] TenkeyNo;

  [SerializeField]
  private SpriteRenderer Egg;

  [SerializeField]
  private Sprite[] TenkeySprite;

  /// <summary>
  /// Current digit of each of the three dials, all starting at 0. Each value is used as an index
  /// into TenkeySprite.
  /// </summary>
  private int[] StoreInt = new int[3];

  /// <summary>
  /// Target digits per dial. From the start, dial 0 needs 6 presses, dial 1 needs 5 and dial 2
  /// needs 2, as long as TenkeySprite holds more than 6 sprites so that no wrap happens first.
  /// </summary>
  private int[] ClearCheckInt = new int[]
    {
      6, 5, 2,
    };

  public override void Awake()
  {
    base.Awake();
  }

  public override void Start()
  {
    base.Start();

    this.gimmic_item_group.GetGimmicEvent("BoxClose").DownEvent = BoxCloseTap;
    this.gimmic_item_group.GetGimmicEvent("BoxMagnet").DownEvent = BoxMagnetTap;

    this.gimmic_group.GetGimmicEvent("TenkeyBtn0").DownEvent = TenkeyBtnPush0;
    this.gimmic_group.GetGimmicEvent("TenkeyBtn1").DownEvent = TenkeyBtnPush1;
    this.gimmic_group.GetGimmicEvent("TenkeyBtn2").DownEvent = TenkeyBtnPush2;

    this.gimmic_group.GetGimmicEvent("Item0").DownEvent = ItemGet0;
    this.gimmic_group.GetGimmicEvent("Item1").DownEvent = ItemGet1;

    // All four monitor buttons share one handler, which only plays a click.
    this.gimmic_group.GetGimmicEvent("MonitorBtn0").DownEvent = MonitorBtnTap;
    this.gimmic_group.GetGimmicEvent("MonitorBtn1").DownEvent = MonitorBtnTap;
    this.gimmic_group.GetGimmicEvent("MonitorBtn2").DownEvent = MonitorBtnTap;
    this.gimmic_group.GetGimmicEvent("MonitorBtn3").DownEvent = MonitorBtnTap;
  }

  private void MonitorBtnTap()
  {
    AudioController.Play("クリック");
  }

  public override void StartFeadEnd()
  {
    NGUIManager.Instance.TextDisp(192, 3, 0);
  }

  /// <summary>
  /// Chains texts by the number passed in. 192 leads to 193, and 193 turns on the collider and
  /// sprite of both side buttons. 197, shown at the end of TenkeyCleraAnime, starts ClearBtnAnime.
  /// </summary>
  public override void TextUnDisp(int OldTextNo)
  {
    if (OldTextNo == 192)
    {
      NGUIManager.Instance.TextDisp(193, 3, 0);
    }

    if (OldTextNo == 193)
    {
      this.toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
      this.toolB.RightBtn.GetComponent<Collider2D>().enabled = true;
      this.toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
      this.toolB.RightBtn.GetComponent<UISprite>().enabled = true;
    }

    if (OldTextNo == 197)
    {
      StartCoroutine(this.ClearBtnAnime());
    }
  }

  /// <summary>
  /// StartCoroutine runs this body up to the first yield at once. So the dial colliders and the
  /// text close button are disabled within the same press that completed the code, which blocks
  /// more presses during the 0.5 s wait.
  /// </summary>
  private IEnumerator TenkeyCleraAnime()
  {
    this.toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;
    for (var i = 0; i < this.TenkeyBtn.Length; i++)
    {
      this.TenkeyBtn[i].GetComponent<Collider2D>().enabled = false;
    }

    yield return new WaitForSeconds(0.5f);

    for (var i = 0; i < this.TenkeyBtn.Length; i++)
    {
      this.TenkeyBtn[i].SetActive(false);
    }

    // After the wait, the dials are hidden, the base ReizokoBottomTap runs and the Egg renderer is
    // shown. Text 197 is shown last, so that its closing reaches the 197 branch of TextUnDisp.
    base.ReizokoBottomTap();

    this.Egg.enabled = true;
    this.toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
    base.ItemBoxColliderFlase();
    NGUIManager.Instance.TextDisp(197, 0, 0);
  }

  /// <summary>
  /// Counts the dials whose digit equals the target and clears only when all three match. It runs
  /// after every press, so the clear fires on the press that completes the code. For example,
  /// StoreInt {6,5,1} gives count 2 and no clear; one more press on dial 2 makes {6,5,2} and count
  /// 3.
  /// </summary>
  private void TenkeyCleraCheck()
  {
    var count = 0;
    for (var i = 0; i < this.ClearCheckInt.Length; i++)
    {
      if (this.ClearCheckInt[i] == this.StoreInt[i])
      {
        count++;
      }
    }

    if (count == this.ClearCheckInt.Length)
    {
      // Unity's integer Random.Range leaves out the maximum, so clearrand is 131, 132 or 133 and
      // the second argument is 0, 1 or 2.
      var clearrand = Random.Range(131, 134);
      NGUIManager.Instance.TextDisp(clearrand, clearrand - 131, 0);

      AudioController.Play("クリア");
      StartCoroutine(this.TenkeyCleraAnime());
    }
  }

  /// <summary>
  /// Moves one dial on by one step and wraps to 0 after the last sprite. With 10 sprites, 9 becomes
  /// 10, which equals Length, so it resets to 0. No must be 0 to 2, the size of StoreInt.
  /// </summary>
  private void TenkeyBtnPush(int No)
  {
    AudioController.Play("テンキー");

    this.StoreInt[No]++;
    if (this.StoreInt[No] == this.TenkeySprite.Length)
    {
      this.StoreInt[No] = 0;
    }

    this.TenkeyNo[No].sprite = this.TenkeySprite[this.StoreInt[No]];

    this.TenkeyCleraCheck();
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

  /// <summary>
  /// Needs an item action named item_icon2 to be in progress. Then the closed-box item is removed
  /// and the open-box item granted with text 196; any other tap shows text 198.
  /// </summary>
  private void BoxMagnetTap()
  {
    if (NGUIManager.Instance.action_item && NGUIManager.Instance.action_name == "item_icon2")
    {
      AudioController.Play("戦士");

      // 対象アイテムを消す
      NGUIManager.Instance.ItemDelete("item_st12_box_close_s");
      // アイテム取得演出
      NGUIManager.Instance.ItemGet("item_st12_box_open_s");
      NGUIManager.Instance.TextDisp(196, 1, 0);
    }
    else
    {
      NGUIManager.Instance.TextDisp(198, 1, 0);
    }
  }

  /// <summary>
  /// Scans every item slot for a pushed slot whose sprite is item_magnet_s. Any match uses up the
  /// magnet, disables the closed box's collider and activates BoxMagnetObj.
  /// </summary>
  private void BoxCloseTap()
  {
    var flg = false;
    for (var i = 0; i < this.toolT.ItemBox.Length; i++)
    {
      if (this.toolT.ItemPushFlg[i] && this.toolT.SpriteName[i] == "item_magnet_s")
      {
        flg = true;
      }
    }

    if (flg)
    {
      // 対象アイテムを消す
      NGUIManager.Instance.ItemDelete("item_magnet_s");
      this.BoxCloseObj.GetComponent<Collider2D>().enabled = false;
      this.BoxMagnetObj.SetActive(true);
    }
  }

  /// <summary>
  /// Picking up Item0 also stops and hides its shine, then grants the closed box with text 194.
  /// </summary>
  private void ItemGet0()
  {
    this.Item[0].gameObject.SetActive(false);
    this.Shine[0].Stop();
    this.Shine[0].gameObject.SetActive(false);

    // アイテム取得演出
    NGUIManager.Instance.ItemGet("item_st12_box_close_s");
    NGUIManager.Instance.TextDisp(194, 2, 0);
  }

  /// <summary>
  /// Item1 has no shine to stop. It grants the magnet that BoxCloseTap checks for.
  /// </summary>
  private void ItemGet1()
  {
    this.Item[1].gameObject.SetActive(false);

    // アイテム取得演出
    NGUIManager.Instance.ItemGet("item_magnet_s");
    NGUIManager.Instance.TextDisp(195, 1, 0);
  }
}
