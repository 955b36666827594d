/*
 * Runs one stage's puzzle on top of GM_Base. Start binds tap handlers for four keypad digits, a
 * magazine, two pickups and four monitor buttons, and the overrides answer base-class events with
 * stage texts. Each keypad press advances that digit, redraws its sprite and compares StoreInt
 * with the code {6,0,7,2}. A match sets TenkeyClear, hides the keypad in a coroutine and exposes
 * Item[1]. Picking up Item[1] shows text 150, and closing that text starts ClearBtnAnime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 基本的にはGM_Baseを継承し、その中からオーバーライドしてステージ専用の処理を作っていきます。
/// ------------------------------------------------------------------
/// </summary>
public class GM_St6 : GM_Base
{
    /// <summary> 漂うヒカリエフェクト </summary>
    [SerializeField]
    Animation[] Shine;

    /// <summary> アイテム取得用オブジェクト </summary>
    [SerializeField]
    SpriteRenderer[] Item;

    /// <summary> 雑誌 </summary>
    [SerializeField]
    GameObject DummyZasshi;

    /// <summary> テンキー </summary>
    [SerializeField]
    GameObject[] TenkeyBtn;

    // スライド式扉用ダミーオブジェクト
    [SerializeField]
    GameObject[] DummySlide;
    // スライド式扉マークを消してオブジェストを選択してもらえるようにする。
    [SerializeField]
    SpriteRenderer[] DummyLogo;
    /// <summary>
    /// Indexed by the same door number as DummyLogo, DummySlide and KitchenSlideDoorObj in
    /// KitchenSlideDoorTap, so all four arrays must line up by index.
    /// </summary>
    [SerializeField]
    SpriteRenderer[] KitchenLogo;

    /// <summary> テンキーNo </summary>
    [SerializeField]
    SpriteRenderer[] TenkeyNo;

    /// <summary> テンキー絵 </summary>
    [SerializeField]
    Sprite[] TenkeySprite;

    /// <summary> テンキークリアFlg </summary>
    bool TenkeyClear;

    /// <summary>
    /// Current index of each of the four keypad digits into TenkeySprite. All start at 0 and are
    /// changed only by TenkeyBtnPush.
    /// </summary>
    int[] StoreInt = new int[4];
    /// <summary>
    /// Target indexes, compared position by position with StoreInt. Its length also decides how
    /// many positions must match.
    /// </summary>
    int[] ClearCheckInt = new int[4] { 6, 0, 7, 2 };
    public override void Awake()
    {
        base.Awake();
    }


    public override void Start()
    {
        base.Start();

        // ギミックのColliderの有効化　DownEventはボタンを押した時
        gimmic_group.GetGimmicEvent("TenkeyBtn0").DownEvent = TenkeyBtnPush0;
        gimmic_group.GetGimmicEvent("TenkeyBtn1").DownEvent = TenkeyBtnPush1;
        gimmic_group.GetGimmicEvent("TenkeyBtn2").DownEvent = TenkeyBtnPush2;
        gimmic_group.GetGimmicEvent("TenkeyBtn3").DownEvent = TenkeyBtnPush3;
        // The magazine is looked up in gimmic_item_group, while the keypad, pickups and monitors
        // come from gimmic_group.
        gimmic_item_group.GetGimmicEvent("Zasshi").DownEvent = ZasshiTap;
        gimmic_group.GetGimmicEvent("Item0").DownEvent = ItemGet0;
        gimmic_group.GetGimmicEvent("Item1").DownEvent = ItemGet1;
        // All four monitor buttons share one handler that only plays a click sound.
        gimmic_group.GetGimmicEvent("MonitorBtn0").DownEvent = MonitorBtnTap;
        gimmic_group.GetGimmicEvent("MonitorBtn1").DownEvent = MonitorBtnTap;
        gimmic_group.GetGimmicEvent("MonitorBtn2").DownEvent = MonitorBtnTap;
        gimmic_group.GetGimmicEvent("MonitorBtn3").DownEvent = MonitorBtnTap;
    }

    void MonitorBtnTap()
    {
        AudioController.Play("クリック");
    }

    public override void StartFeadEnd()
    {
        // Text 147 is also shown by NeetTap, and closing it is what enables the toolbar's left and
        // right buttons in TextUnDisp.
        Singleton<NGUIManager>.Instance.TextDisp(147, 3);
    }

    public override void TextUnDisp(int OldTextNo)
    {
        // Closing text 147 turns on both the colliders and the sprites of the left and right
        // toolbar buttons. Closing text 150, shown after picking up Item[1], starts ClearBtnAnime.
        if (OldTextNo == 147)
        {
            toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
            toolB.RightBtn.GetComponent<Collider2D>().enabled = true;
            toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
            toolB.RightBtn.GetComponent<UISprite>().enabled = true;
        }
        if (OldTextNo == 150)
        {
            StartCoroutine(ClearBtnAnime());
        }
    }

    public override void NeetTap()
    {
        Singleton<NGUIManager>.Instance.TextDisp(147, 3);
    }

    public override void EntranceBoxShoesUp()
    {
        // Before the code is solved, text 134 is shown with a random second argument from 0 to 2,
        // because Random.Range's int upper bound is exclusive.
        if (!TenkeyClear)
        {
            int ram = Random.Range(0, 3);
            Singleton<NGUIManager>.Instance.TextDisp(134, ram);
        }
        else
        {
            // After solving, the text number itself is random in 131..133 and the second argument
            // follows from it; for example, 132 gives 1. TenkeyCleraCheck uses the same pair on
            // clearing.
            int ram = Random.Range(131, 134);
            Singleton<NGUIManager>.Instance.TextDisp(ram, ram - 131);
        }
    }

    public override void KitchenSlideDoorTap(int No)
    {
        // Toggles door No. When its KitchenSlideDoorObj renderer is on, it and both logos are
        // hidden and the dummy slide is shown; otherwise the reverse happens.
        if (KitchenSlideDoorObj[No].enabled)
        {
            KitchenSlideDoorObj[No].enabled = false;
            KitchenLogo[No].enabled = false;
            DummyLogo[No].enabled = false;
            DummySlide[No].SetActive(true);
        }
        else
        {
            KitchenSlideDoorObj[No].enabled = true;
            KitchenLogo[No].enabled = true;
            DummyLogo[No].enabled = true;
            DummySlide[No].SetActive(false);
        }

    }

    IEnumerator TenkeyCleraAnime()
    {
        // The close button and keypad colliders are off during the half-second wait, so no press
        // or text close lands while the keypad is going away.
        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;
        for (int i = 0; i < TenkeyBtn.Length; i++)
        {
            TenkeyBtn[i].GetComponent<Collider2D>().enabled = false;
        }

        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < TenkeyBtn.Length; i++)
        {
            TenkeyBtn[i].SetActive(false);
        }
        // Once the keypad is hidden, both shoe box covers are toggled through the base handlers,
        // and Item[1] is made visible and tappable.
        BoxShoesCoverTap0();
        BoxShoesCoverTap1();

        Item[1].enabled = true;
        Item[1].GetComponent<Collider2D>().enabled = true;
        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;

    }

    void TenkeyCleraCheck()
    {
        int ClearCheckCnt3 = 0;
        for (int i = 0; i < ClearCheckInt.Length; i++)
        {
            // Counts matching positions instead of stopping at the first mismatch, and all four
            // must match to clear.
            if (ClearCheckInt[i] == StoreInt[i])
            {
                ClearCheckCnt3 += 1;
            }
        }

        if (ClearCheckCnt3 == ClearCheckInt.Length)
        {
            TenkeyClear = true;
            int ram = Random.Range(131, 134);
            Singleton<NGUIManager>.Instance.TextDisp(ram, ram - 131);
            AudioController.Play("クリア");
            StartCoroutine(TenkeyCleraAnime());
        }
    }

    void TenkeyBtnPush(int No)
    {
        AudioController.Play("テンキー");
        // Advances and wraps the digit. With ten sprites, an index of 9 becomes 10 and is reset to
        // 0, so each digit cycles through every sprite.
        StoreInt[No]++;
        if (StoreInt[No] == TenkeySprite.Length)
        {
            StoreInt[No] = 0;
        }
        TenkeyNo[No].sprite = TenkeySprite[StoreInt[No]];
        // Checked after every press, so the code clears on the press that completes it, with no
        // separate confirm step.
        TenkeyCleraCheck();

    }
    /// <summary>
    /// These wrappers exist because DownEvent takes no argument; each one passes its keypad
    /// position.
    /// </summary>
    void TenkeyBtnPush0()
    {
        TenkeyBtnPush(0);
    }
    void TenkeyBtnPush1()
    {
        TenkeyBtnPush(1);
    }
    void TenkeyBtnPush2()
    {
        TenkeyBtnPush(2);
    }
    void TenkeyBtnPush3()
    {
        TenkeyBtnPush(3);
    }

    void ZasshiTap()
    {
        // Acts only when an item is being used on the magazine and that item is named item_icon1.
        // In that case the magazine item is replaced by the memo item.
        if (Singleton<NGUIManager>.Instance.action_item)
        {
            if (Singleton<NGUIManager>.Instance.action_name == "item_icon1")
            {
                AudioController.Play("勇者");
                Singleton<NGUIManager>.Instance.ItemDelete("item_zasshi_s");
                Singleton<NGUIManager>.Instance.ItemGet("item_st6_memo_s");
                Singleton<NGUIManager>.Instance.TextDisp(149, 2);
            }
        }
    }

    void ItemGet0()
    {
        // Taking Item[0] also hides the dummy magazine and adds the magazine item that ZasshiTap
        // later consumes.
        Item[0].gameObject.SetActive(false);
        DummyZasshi.gameObject.SetActive(false);
        Singleton<NGUIManager>.Instance.ItemGet("item_zasshi_s");
        Singleton<NGUIManager>.Instance.TextDisp(148, 1);


    }

    void ItemGet1()
    {
        // Item box colliders are turned off here, and closing the following text 150 leads to
        // ClearBtnAnime.
        ItemBoxColliderFlase();
        Item[1].gameObject.SetActive(false);
        Shine[0].Stop();
        Shine[0].gameObject.SetActive(false);
        Singleton<NGUIManager>.Instance.ItemGet("item_zoukin_s");
        Singleton<NGUIManager>.Instance.TextDisp(150, 0);
    }


}
