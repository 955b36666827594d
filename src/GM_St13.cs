/*
 * Runs a stage with a three-digit dial lock and a pedometer that counts swings of the device. Each
 * dial press cycles one digit and rechecks the code. A correct code sets TenkeyClear, calls the
 * base KitchenFoorCoverTap and reveals Item1, whose pickup shows text 204 so that TextUnDisp
 * starts ClearBtnAnime. Using the box with an item action turns it into pedometer0. Update then
 * counts x-axis swings down from 15 while ShakeFlg and PedometerFlg are both true, and at zero it
 * swaps the item for pedometer1. GimmicItemDisp and GimmicItemUnDisp turn ShakeFlg on and off for
 * pedometer0.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class GM_St13 : GM_Base
{
  [SerializeField]
  private Animation[] Shine;

  [SerializeField]
  private SpriteRenderer[] Item;

  /// <summary>
  /// ShakeFlg is set by BoxCloseTap and by GimmicItemDisp for item_pedometer0_s, and cleared by
  /// GimmicItemUnDisp for the same name. PedometerFlg drops to false once the count reaches 0,
  /// which stops Update for good.
  /// </summary>
  private bool ShakeFlg = false;
  private bool PedometerFlg = true;

  /// <summary>
  /// Starts true, so no step counts until the device has first been tilted below -0.5 on x, which
  /// arms the detector.
  /// </summary>
  private bool ShakeCheckFlg = true;

  [SerializeField]
  private GameObject[] TenkeyBtn;

  [SerializeField]
  private SpriteRenderer[] TenkeyNo;

  [SerializeField]
  private Sprite[] TenkeySprite;

  /// <summary>
  /// Set once the code matches; KitchenFloorUp uses it to choose its text.
  /// </summary>
  private bool TenkeyClear = false;

  /// <summary>
  /// Num[1] shows the ones digit of the remaining count, and Num[0] is hidden once the count drops
  /// below 10. Numvalue needs at least ten sprites, one for each digit.
  /// </summary>
  [SerializeField]
  private SpriteRenderer[] Num;

  [SerializeField]
  private Sprite[] Numvalue;

  /// <summary>
  /// Remaining swings, counted down to 0.
  /// </summary>
  private int PedometerCnt = 15;

  private int[] StoreInt = new int[3];

  /// <summary>
  /// Target digits: 5, 1 and 4 presses from zero on dials 0, 1 and 2.
  /// </summary>
  private int[] ClearCheckInt = new int[]
    {
      5, 1, 4,
    };

  public override void Awake()
  {
    base.Awake();
  }

  public override void Start()
  {
    base.Start();

    this.gimmic_item_group.GetGimmicEvent("BoxClose").DownEvent = BoxCloseTap;

    this.gimmic_group.GetGimmicEvent("TenkeyBtn0").DownEvent = TenkeyBtnPush0;
    this.gimmic_group.GetGimmicEvent("TenkeyBtn1").DownEvent = TenkeyBtnPush1;
    this.gimmic_group.GetGimmicEvent("TenkeyBtn2").DownEvent = TenkeyBtnPush2;

    this.gimmic_group.GetGimmicEvent("Item0").DownEvent = ItemGet0;
    this.gimmic_group.GetGimmicEvent("Item1").DownEvent = ItemGet1;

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
    NGUIManager.Instance.TextDisp(199, 3, 0);
  }

  /// <summary>
  /// 199 leads to 200, and 200 turns on the collider and sprite of both side buttons. 204, shown
  /// when Item1 is picked up, starts ClearBtnAnime.
  /// </summary>
  public override void TextUnDisp(int OldTextNo)
  {
    if (OldTextNo == 199)
    {
      NGUIManager.Instance.TextDisp(200, 3, 0);
    }

    if (OldTextNo == 200)
    {
      this.toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
      this.toolB.RightBtn.GetComponent<Collider2D>().enabled = true;
      this.toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
      this.toolB.RightBtn.GetComponent<UISprite>().enabled = true;
    }

    if (OldTextNo == 204)
    {
      StartCoroutine(this.ClearBtnAnime());
    }
  }

  /// <summary>
  /// The colliders go off before the yield, so presses stop at once. After 0.5 s it hides the
  /// dials, calls the base KitchenFoorCoverTap and makes Item1 visible and tappable. The text close
  /// button is turned back on last.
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

    base.KitchenFoorCoverTap();

    this.Item[1].enabled = true;
    this.Item[1].GetComponent<Collider2D>().enabled = true;
    this.toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
  }

  /// <summary>
  /// All three dials must match their targets. Because the check runs after each press, the
  /// completing press clears.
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
      this.TenkeyClear = true;

      // Integer Random.Range leaves out 134, giving text 131 to 133 with variant 0 to 2.
      var clearrand = Random.Range(131, 134);
      NGUIManager.Instance.TextDisp(clearrand, clearrand - 131, 0);

      AudioController.Play("クリア");
      StartCoroutine(this.TenkeyCleraAnime());
    }
  }

  /// <summary>
  /// Wraps to 0 when the value reaches the TenkeySprite count. For example, with 10 sprites, 9 goes
  /// to 0.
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
  /// Item0 can be seen and tapped only while the board top is closed. These overrides run the base
  /// handler, then switch Item0's renderer and collider on or off.
  /// </summary>
  public override void TvBoardTopCloseTap()
  {
    base.TvBoardTopCloseTap();

    this.Item[0].enabled = true;
    this.Item[0].GetComponent<Collider2D>().enabled = true;
  }

  public override void TvBoardTopOpenTap()
  {
    base.TvBoardTopOpenTap();

    this.Item[0].enabled = false;
    this.Item[0].GetComponent<Collider2D>().enabled = false;
  }

  /// <summary>
  /// Works only with item action item_icon1. It swaps the box for pedometer0 and sets ShakeFlg, so
  /// Update starts counting at once; other taps do nothing.
  /// </summary>
  private void BoxCloseTap()
  {
    if (NGUIManager.Instance.action_item && NGUIManager.Instance.action_name == "item_icon1")
    {
      AudioController.Play("勇者");

      // 対象アイテムを消す
      NGUIManager.Instance.ItemDelete("item_st13_box_s");

      // アイテム取得演出
      NGUIManager.Instance.ItemGet("item_pedometer0_s");

      ShakeFlg = true;

      NGUIManager.Instance.TextDisp(202, 2, 0);
    }
  }

  /// <summary>
  /// Counts a swing only on an edge. A reading above 0.5 on x counts one step only while
  /// ShakeCheckFlg is false, and then sets it; a reading below -0.5 clears it again. So holding the
  /// device tilted counts once, and each step needs a swing right and then left.
  /// </summary>
  private void Update()
  {
    if (PedometerFlg && ShakeFlg)
    {
      var Accelist = Input.acceleration;

      if (Accelist.x > 0.5f && !this.ShakeCheckFlg)
      {
        PedometerCnt--;

        AudioController.Play("クリック");

        this.ShakeCheckFlg = true;
        // From 15 down to 10 only the ones digit changes; for example, 14 shows Numvalue[4]. At 9
        // the tens digit is hidden once and the ones digit moves to x = 0, keeping y and z.
        if (this.PedometerCnt >= 10)
        {
          this.Num[1].sprite = this.Numvalue[this.PedometerCnt % 10];
        }
        else
        {
          if (this.Num[0].enabled)
          {
            this.Num[0].enabled = false;
            var ObjPos = this.Num[1].transform.localPosition;
            this.Num[1].transform.localPosition = new Vector3(0f, ObjPos.y, ObjPos.z);
          }

          this.Num[1].sprite = this.Numvalue[this.PedometerCnt % 10];
        }

        // At zero the pedometer is swapped for pedometer1 and PedometerFlg becomes false, so later
        // swings are ignored.
        if (this.PedometerCnt == 0)
        {
          NGUIManager.Instance.ItemDelete("item_pedometer0_s");
          NGUIManager.Instance.ItemGet("item_pedometer1_s");
          PedometerFlg = false;

          NGUIManager.Instance.TextDisp(203, 1, 0);
        }
      }

      if (Accelist.x < -0.5f && this.ShakeCheckFlg)
      {
        this.ShakeCheckFlg = false;
      }
    }
  }

  /// <summary>
  /// Stores the shown item's name and shows the text for it. For pedometer0 it also sets ShakeFlg,
  /// so swings count while it is shown.
  /// </summary>
  public override void GimmicItemDisp(string Name)
  {
    GimmicItemName = Name;

    if (GimmicItemName == "item_st13_box_s")
    {
      NGUIManager.Instance.TextDisp(201, 1, 0);
    }

    if (GimmicItemName == "item_pedometer0_s")
    {
      ShakeFlg = true;
      NGUIManager.Instance.TextDisp(202, 2, 0);
    }

    if (GimmicItemName == "item_pedometer1_s")
    {
      NGUIManager.Instance.TextDisp(203, 1, 0);
    }
  }

  /// <summary>
  /// Clears ShakeFlg only when pedometer0 is the name passed. This pauses the count without
  /// resetting PedometerCnt.
  /// </summary>
  public override void GimmicItemUnDisp(string Name)
  {
    GimmicItemName = string.Empty;

    if (Name == "item_pedometer0_s")
    {
      ShakeFlg = false;
    }
  }

  /// <summary>
  /// Before the code is entered, shows text 134 with a random variant 0 to 2. After that it shows
  /// text 131 to 133, with the variant equal to the text number minus 131.
  /// </summary>
  public override void KitchenFloorUp()
  {
    if (!this.TenkeyClear)
    {
      var ramdom = Random.Range(0, 3);
      NGUIManager.Instance.TextDisp(134, ramdom, 0);
    }
    else
    {
      var clearrand = Random.Range(131, 134);
      NGUIManager.Instance.TextDisp(clearrand, clearrand - 131, 0);
    }
  }

  private void ItemGet0()
  {
    this.Item[0].gameObject.SetActive(false);
    this.Shine[0].Stop();
    this.Shine[0].gameObject.SetActive(false);

    // アイテム取得演出
    NGUIManager.Instance.ItemGet("item_st13_box_s");
    NGUIManager.Instance.TextDisp(201, 1, 0);
  }

  /// <summary>
  /// Item1 becomes tappable only after the code clears. Its text 204 then starts ClearBtnAnime
  /// through TextUnDisp.
  /// </summary>
  private void ItemGet1()
  {
    this.Item[1].gameObject.SetActive(false);
    this.Shine[1].Stop();
    this.Shine[1].gameObject.SetActive(false);

    // アイテム取得演出
    NGUIManager.Instance.ItemGet("item_oil_s");
    NGUIManager.Instance.TextDisp(204, 0, 0);
  }
}
