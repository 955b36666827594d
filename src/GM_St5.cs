/*
 * Runs a stage whose keypad is three color tiles. Each press advances that tile's index in
 * StoreInt, recolors the tile from TenkeyColor and checks all three tiles against ClearCheckInt. A
 * match sets TenkeyClear, hides the keypad, calls KitchenShelfBottomCloseTap and reveals the item,
 * whose pickup text then starts ClearBtnAnime through TextUnDisp. The other handlers show fixed
 * texts, except KitchenShelfUp1, which switches its text on TenkeyClear.
 */
using UnityEngine;
using System.Collections;

public class GM_St5 : GM_Base
{
    [SerializeField] private Animation[] Shine;
    [SerializeField] private SpriteRenderer[] Item;

    [SerializeField] private GameObject[] TenkeyBtn;

    [SerializeField] private SpriteRenderer[] TenkeyNo;
    /// <summary>
    /// Six tile colors indexed by StoreInt. Index 0, the start color, is white, and the array
    /// length sets where the index wraps.
    /// </summary>
    private Color[] TenkeyColor = { new Color(1f, 1f, 1f, 1f), new Color(0.59f, 0.87f, 0.99f, 1f),
        new Color(0.98f, 0.63f, 0.77f, 1f), new Color(0.99f, 0.847f, 0.61f, 1f), new Color(0.35f, 0.99f, 0.46f, 1f), new Color(0.0f, 0.0f, 0.0f, 1f)};
    /// <summary>
    /// Color index per tile, all starting at 0.
    /// </summary>
    private int[] StoreInt = new int[3];
    /// <summary>
    /// Target index per tile; each is below six, so all can be reached.
    /// </summary>
    private int[] ClearCheckInt = { 3, 2, 1 };
    private bool TenkeyClear;

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();

        // The bed parts register on stage_group; the keypad, item and monitor buttons register on
        // gimmic_group.
        stage_group.GetGimmicEvent("BedBottom").DownEvent = BedBottomUp;
        stage_group.GetGimmicEvent("BedChair").DownEvent = BedChairUp;

        gimmic_group.GetGimmicEvent("TenkeyBtn0").DownEvent = TenkeyBtnPush0;
        gimmic_group.GetGimmicEvent("TenkeyBtn1").DownEvent = TenkeyBtnPush1;
        gimmic_group.GetGimmicEvent("TenkeyBtn2").DownEvent = TenkeyBtnPush2;

        gimmic_group.GetGimmicEvent("Item0").DownEvent = ItemGet0;

        gimmic_group.GetGimmicEvent("MonitorBtn0").DownEvent = MonitorBtnTap;
        gimmic_group.GetGimmicEvent("MonitorBtn1").DownEvent = MonitorBtnTap;
        gimmic_group.GetGimmicEvent("MonitorBtn2").DownEvent = MonitorBtnTap;
        gimmic_group.GetGimmicEvent("MonitorBtn3").DownEvent = MonitorBtnTap;
    }

    private void MonitorBtnTap()
    {
        AudioController.Play("クリック");
    }

    public override void StartFeadEnd()
    {
        Singleton<NGUIManager>.Instance.TextDisp(141, 3);
    }

    public override void TextUnDisp(int OldTextNo)
    {
        if (OldTextNo == 141)
        { Singleton<NGUIManager>.Instance.TextDisp(142, 3); }

        if (OldTextNo == 142)
        {
            toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
            toolB.RightBtn.GetComponent<Collider2D>().enabled = true;

            toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
            toolB.RightBtn.GetComponent<UISprite>().enabled = true;
        }

        // 146 is the text ItemGet0 shows, so closing it starts ClearBtnAnime.
        if (OldTextNo == 146)
        { StartCoroutine(ClearBtnAnime()); }
    }

    public override void NeetTap()
    {
        Singleton<NGUIManager>.Instance.TextDisp(141, 3);
    }

    public override void SofaUp()
    {
        Singleton<NGUIManager>.Instance.TextDisp(143, 2);
    }

    private void BedBottomUp()
    {
        Singleton<NGUIManager>.Instance.TextDisp(144, 0);
    }

    private void BedChairUp()
    {
        Singleton<NGUIManager>.Instance.TextDisp(145, 1);
    }

    public override void KitchenShelfUp1()
    {
        if (!TenkeyClear)
        {
            int Text = UnityEngine.Random.Range(0, 3);
            Singleton<NGUIManager>.Instance.TextDisp(134, Text);
        }
        else
        {
            int Text = UnityEngine.Random.Range(131, 134);
            Singleton<NGUIManager>.Instance.TextDisp(Text, Text - 131);
        }
    }

    /// <summary>
    /// Follows the same clear sequence as the other keypads but calls KitchenShelfBottomCloseTap.
    /// Colliders go off before the 0.5 s wait, so no press lands mid-animation.
    /// </summary>
    private IEnumerator TenkeyCleraAnime()
    {
        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;

        for (int i = 0; i < TenkeyBtn.Length; i++)
        { TenkeyBtn[i].GetComponent<Collider2D>().enabled = false; }

        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < TenkeyBtn.Length; i++)
        { TenkeyBtn[i].SetActive(false); }

        KitchenShelfBottomCloseTap();

        Item[0].enabled = true;
        Item[0].GetComponent<Collider2D>().enabled = true;

        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
    }

    /// <summary>
    /// Called after each press. There is no failure branch, so tiles keep their colors until all
    /// three match.
    /// </summary>
    private void TenkeyCleraCheck()
    {
        int CheckNum = 0;
        for (int i = 0; i < ClearCheckInt.Length; i++)
        {
            if (ClearCheckInt[i] == StoreInt[i])
            { CheckNum++; }
        }

        if (CheckNum == ClearCheckInt.Length)
        {
            TenkeyClear = true;
            int Text = UnityEngine.Random.Range(131, 134);
            Singleton<NGUIManager>.Instance.TextDisp(Text, Text - 131);
            AudioController.Play("クリア");
            StartCoroutine(TenkeyCleraAnime());
        }
    }

    /// <summary>
    /// Example: tile 0 pressed three times goes 0, 1, 2, 3 and matches its target. Two more presses
    /// reach 5, and the third wraps it to 0.
    /// </summary>
    private void TenkeyBtnPush(int No)
    {
        AudioController.Play("テンキー");
        StoreInt[No]++;
        if (StoreInt[No] == TenkeyColor.Length)
        { StoreInt[No] = 0; }
        TenkeyNo[No].color = TenkeyColor[StoreInt[No]];
        TenkeyCleraCheck();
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
    /// ItemBoxColliderFlase runs first, then the item and its Shine[0] effect are hidden. The
    /// method gives item_baketsu_s and shows text 146.
    /// </summary>
    private void ItemGet0()
    {
        ItemBoxColliderFlase();

        Item[0].gameObject.SetActive(false);

        Shine[0].Stop();
        Shine[0].gameObject.SetActive(false);

        Singleton<NGUIManager>.Instance.ItemGet("item_baketsu_s");
        Singleton<NGUIManager>.Instance.TextDisp(146, 0);
    }
}
