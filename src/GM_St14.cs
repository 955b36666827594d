/*
 * Runs a stage where a doll needs a battery, along with a three-digit dial lock. DollObj holds
 * four views of the doll, and the tap handlers move between them. ItemDocking merges the battery
 * into the doll item and sets doolbatteryflg, which changes where the next doll tap leads. A
 * correct code calls the base KitchenSlideDoorTap2 and KitchenSlideDoorTap3 and reveals Item2.
 * Picking up Item2 shows text 209, so that TextUnDisp starts ClearBtnAnime.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class GM_St14 : GM_Base
{
  [SerializeField]
  private Animation[] Shine;

  [SerializeField]
  private SpriteRenderer[] Item;

  [SerializeField]
  private GameObject DummyDoll;

  /// <summary>
  /// Doll views indexed 0 to 3; the handlers need at least four entries. View 0 is the start. A tap
  /// on it leads to view 1 before the battery is fitted and to view 2 after, and a tap on view 2
  /// leads to view 3.
  /// </summary>
  [SerializeField]
  private GameObject[] DollObj;

  /// <summary>
  /// Set by ItemDocking once the battery and doll are merged, and never cleared here.
  /// </summary>
  private bool doolbatteryflg = false;

  [SerializeField]
  private GameObject[] TenkeyBtn;

  [SerializeField]
  private SpriteRenderer[] TenkeyNo;

  [SerializeField]
  private Sprite[] TenkeySprite;

  private bool TenkeyClear = false;

  private int[] StoreInt = new int[3];

  /// <summary>
  /// Dial 0 must stay at 0 or wrap back to it, dial 1 needs 2 presses and dial 2 needs 5.
  /// </summary>
  private int[] ClearCheckInt = new int[]
    {
      0, 2, 5,
    };

  public override void Awake()
  {
    base.Awake();
  }

  public override void Start()
  {
    base.Start();

    this.gimmic_item_group.GetGimmicEvent("Doll0").DownEvent = DollTap0;
    this.gimmic_item_group.GetGimmicEvent("Doll1").DownEvent = DollTap1;
    this.gimmic_item_group.GetGimmicEvent("Doll2").DownEvent = DollTap2;
    this.gimmic_item_group.GetGimmicEvent("Battery").DownEvent = BatteryTap;

    this.gimmic_group.GetGimmicEvent("TenkeyBtn0").DownEvent = TenkeyBtnPush0;
    this.gimmic_group.GetGimmicEvent("TenkeyBtn1").DownEvent = TenkeyBtnPush1;
    this.gimmic_group.GetGimmicEvent("TenkeyBtn2").DownEvent = TenkeyBtnPush2;

    this.gimmic_group.GetGimmicEvent("Item0").DownEvent = ItemGet0;
    this.gimmic_group.GetGimmicEvent("Item1").DownEvent = ItemGet1;
    this.gimmic_group.GetGimmicEvent("Item2").DownEvent = ItemGet2;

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
    NGUIManager.Instance.TextDisp(205, 3, 0);
  }

  /// <summary>
  /// 205 ends the intro by turning on both side buttons. 209, shown when Item2 is picked up, starts
  /// ClearBtnAnime.
  /// </summary>
  public override void TextUnDisp(int OldTextNo)
  {
    if (OldTextNo == 205)
    {
      this.toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
      this.toolB.RightBtn.GetComponent<Collider2D>().enabled = true;
      this.toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
      this.toolB.RightBtn.GetComponent<UISprite>().enabled = true;
    }

    if(OldTextNo==209)
    {
      StartCoroutine(this.ClearBtnAnime());
    }
  }

  /// <summary>
  /// Colliders go off before the yield, so the press that cleared the code is the last one. After
  /// 0.5 s the dials are hidden, both base slide-door handlers run, and Item2 becomes visible and
  /// tappable.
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

    base.KitchenSlideDoorTap2();
    base.KitchenSlideDoorTap3();

    this.Item[2].enabled = true;
    this.Item[2].GetComponent<Collider2D>().enabled = true;
    this.toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
  }

  /// <summary>
  /// Compares each dial with its target. For example, {0,2,4} gives count 2 and no clear, while
  /// {0,2,5} gives 3 and clears.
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

      var clearrand = Random.Range(131, 134);
      NGUIManager.Instance.TextDisp(clearrand, clearrand - 131, 0);

      AudioController.Play("クリア");
      StartCoroutine(this.TenkeyCleraAnime());
    }
  }

  /// <summary>
  /// Adds one step and wraps to 0 when the value reaches the TenkeySprite count, then updates the
  /// dial's sprite and rechecks the code.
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
  /// Hides view 0. Without the battery it shows view 1 with text 208; with the battery it shows
  /// view 2.
  /// </summary>
  private void DollTap0()
  {
    this.DollObj[0].SetActive(false);
    if (!this.doolbatteryflg)
    {
      this.DollObj[1].SetActive(true);
      NGUIManager.Instance.TextDisp(208, 2, 0);
    }
    else
    {
      this.DollObj[2].SetActive(true);
    }
  }

  /// <summary>
  /// If any pushed slot holds item_battery_s, the battery is fitted. Otherwise the doll goes back
  /// from view 1 to view 0, undoing DollTap0.
  /// </summary>
  private void DollTap1()
  {
    var flg = false;
    for (var i = 0; i < this.toolT.ItemBox.Length; i++)
    {
      if (this.toolT.ItemPushFlg[i] && this.toolT.SpriteName[i] == "item_battery_s")
      {
        flg = true;
      }
    }

    if (flg)
    {
      ItemDocking();
    }
    else
    {
      this.DollObj[0].SetActive(true);
      this.DollObj[1].SetActive(false);
    }
  }

  /// <summary>
  /// Moves from view 2 to view 3 and shows text 134 with a random variant 0 to 2.
  /// </summary>
  private void DollTap2()
  {
    this.DollObj[2].SetActive(false);
    this.DollObj[3].SetActive(true);

    var ramdom = Random.Range(0, 3);
    NGUIManager.Instance.TextDisp(134, ramdom, 0);
  }

  /// <summary>
  /// The reverse route: with the doll item pushed, tapping the battery docks it, but only while
  /// view 1 is active.
  /// </summary>
  private void BatteryTap()
  {
    var flg = false;
    for (var i = 0; i < this.toolT.ItemBox.Length; i++)
    {
      if (this.toolT.ItemPushFlg[i] && this.toolT.SpriteName[i] == "item_st14_dool_s")
      {
        flg = true;
      }
    }

    if (flg && this.DollObj[1].activeSelf)
    {
      ItemDocking();
    }
  }

  /// <summary>
  /// Hides every view and shows view 0. It deletes both items and grants the doll again, and after
  /// the flag is set, DollTap0 leads to view 2 instead of view 1.
  /// </summary>
  private void ItemDocking()
  {
    for (var i = 0; i < this.DollObj.Length; i++)
    {
      this.DollObj[i].SetActive(false);
    }

    this.DollObj[0].SetActive(true);
    NGUIManager.Instance.ItemDelete("item_battery_s");
    NGUIManager.Instance.ItemDelete("item_st14_dool_s");
    NGUIManager.Instance.ItemGet("item_st14_dool_s");
    this.doolbatteryflg = true;
  }

  /// <summary>
  /// When the doll item is closed after the battery is fitted and view 3 is active, the doll
  /// returns to view 2 so it can be tapped again.
  /// </summary>
  public override void GimmicItemUnDisp(string Name)
  {
    GimmicItemName = string.Empty;

    if (Name == "item_st14_dool_s" && this.doolbatteryflg && this.DollObj[3].activeSelf)
    {
      this.DollObj[2].SetActive(true);
      this.DollObj[3].SetActive(false);
    }
  }

  /// <summary>
  /// Before the code is entered, shows text 134 with variant 0 to 2. After that it shows text 131
  /// to 133 with the variant equal to the text number minus 131.
  /// </summary>
  public override void KitchenSlideUp1()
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

  /// <summary>
  /// Picking up the doll also hides DummyDoll; Item0 has no shine to stop.
  /// </summary>
  private void ItemGet0()
  {
    this.Item[0].gameObject.SetActive(false);
    this.DummyDoll.SetActive(false);

    // アイテム取得演出
    NGUIManager.Instance.ItemGet("item_st14_dool_s");
    NGUIManager.Instance.TextDisp(207, 1, 0);
  }

  private void ItemGet1()
  {
    this.Item[1].gameObject.SetActive(false);
    this.Shine[0].Stop();
    this.Shine[0].gameObject.SetActive(false);

    // アイテム取得演出
    NGUIManager.Instance.ItemGet("item_battery_s");
    NGUIManager.Instance.TextDisp(206, 1, 0);
  }

  /// <summary>
  /// Calls the base ItemBoxColliderFlase before the pickup. Text 209 then leads to ClearBtnAnime
  /// through TextUnDisp.
  /// </summary>
  private void ItemGet2()
  {
    base.ItemBoxColliderFlase();

    this.Item[2].gameObject.SetActive(false);
    this.Shine[1].Stop();
    this.Shine[1].gameObject.SetActive(false);

    // アイテム取得演出
    NGUIManager.Instance.ItemGet("item_fryingpan_s");
    NGUIManager.Instance.TextDisp(209, 0, 0);
  }
}
