/*
 * Runs one stage's puzzles on top of GM_Base. Start binds tap handlers for the KankisenSwitch
 * object, four letter keys, the monitor buttons and an item, and the overridden base hooks choose
 * which numbered text NGUIManager shows. Texts chain through TextUnDisp: intro text 122 leads to
 * 123, which unlocks the navigation buttons, and item text 124 starts the clear animation. The
 * keypad collects five letters and compares them with a fixed sequence; a match sets TenkeyClear,
 * hides the keypad and reveals the item. The switch toggles kankisenflg, which Update reads each
 * frame to spin or stop the fan.
 */
using UnityEngine;
using System.Collections;

public class GM_St3 : GM_Base
{
    [SerializeField] private Animation[] Shine;
    [SerializeField] private SpriteRenderer[] Item;
    [SerializeField] private GameObject KankisenSwitchObj;
    [SerializeField] private GameObject KankisenFanObj;

    /// <summary>
    /// Current fan angle in degrees around z. Only Update changes it, and it keeps its value while
    /// the fan is stopped, so the next spin continues from the stored angle rather than from zero.
    /// </summary>
    private int kankisenrotez;
    /// <summary>
    /// True means the fan spins. It starts true, and KankisenSwitchTap flips it on each tap.
    /// </summary>
    private bool kankisenflg = true;

    [SerializeField] private GameObject[] TenkeyBtn;
    [SerializeField] private GameObject TenkeyHint;

    /// <summary>
    /// Letters entered so far. TenkeyBtnPush fills it from index 0 using Cnt, and TenkeyInit clears
    /// it after a wrong sequence.
    /// </summary>
    private string[] StoreString = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    /// <summary>
    /// Target sequence, compared position by position. Its length of 5 also sets how many presses
    /// trigger a check.
    /// </summary>
    private string[] ClearCheckString = { "T", "R", "B", "L", "B" };
    private bool TenkeyClear;
    /// <summary>
    /// Number of letters entered. Reaching ClearCheckString.Length triggers the check, and a failed
    /// check resets it to 0.
    /// </summary>
    private int Cnt;

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();

        // The switch is registered on stage_group, while the keypad, item and monitor buttons use
        // gimmic_group.
        stage_group.GetGimmicEvent("KankisenSwitch").DownEvent = KankisenSwitchTap;

        gimmic_group.GetGimmicEvent("TenkeyBtnT").DownEvent = TenkeyBtnPushT;
        gimmic_group.GetGimmicEvent("TenkeyBtnL").DownEvent = TenkeyBtnPushL;
        gimmic_group.GetGimmicEvent("TenkeyBtnR").DownEvent = TenkeyBtnPushR;
        gimmic_group.GetGimmicEvent("TenkeyBtnB").DownEvent = TenkeyBtnPushB;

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
        // Closing this intro text reaches TextUnDisp with 122 and starts the text chain.
        Singleton<NGUIManager>.Instance.TextDisp(122, 3);
    }

    /// <summary>
    /// Receives the number of the text just closed, so each case decides what follows it. 122 shows
    /// 123, 123 turns on the colliders and sprites of both navigation buttons, and 124 (the item
    /// pickup text) runs ClearBtnAnime.
    /// </summary>
    public override void TextUnDisp(int OldTextNo)
    {
        if (OldTextNo == 122)
        { Singleton<NGUIManager>.Instance.TextDisp(123, 3); }

        if (OldTextNo == 123)
        {
            toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
            toolB.RightBtn.GetComponent<Collider2D>().enabled = true;

            toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
            toolB.RightBtn.GetComponent<UISprite>().enabled = true;
        }

        if (OldTextNo == 124)
        { StartCoroutine(ClearBtnAnime()); }
    }

    public override void NeetTap()
    {
        Singleton<NGUIManager>.Instance.TextDisp(122, 3);
    }

    private void TenkeyInit()
    {
        for (int i = 0; i < StoreString.Length; i++)
        { StoreString[i] = string.Empty; }
        Cnt = 0;
    }

    /// <summary>
    /// The text close button and key colliders go off at once, so no tap lands during the 0.5 s
    /// wait. Then the hint and keys are hidden, BoxShoesCoverTap0 and BoxShoesCoverTap1 run, and
    /// Item[0] becomes visible and tappable. The close button is turned back on last.
    /// </summary>
    private IEnumerator TenkeyCleraAnime()
    {
        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;

        for (int i = 0; i < TenkeyBtn.Length; i++)
        { TenkeyBtn[i].GetComponent<Collider2D>().enabled = false; }

        yield return new WaitForSeconds(0.5f);

        TenkeyHint.SetActive(false);
        for (int i = 0; i < TenkeyBtn.Length; i++)
        { TenkeyBtn[i].SetActive(false); }

        BoxShoesCoverTap0();
        BoxShoesCoverTap1();

        Item[0].enabled = true;
        Item[0].GetComponent<Collider2D>().enabled = true;

        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
    }

    private void TenkeyCleraCheck()
    {
        // Counts the positions where the entered letter equals the target; only a count of all
        // five is a match.
        int CheckNum = 0;
        for (int i = 0; i < ClearCheckString.Length; i++)
        {
            if (ClearCheckString[i] == StoreString[i])
            { CheckNum++; }
        }

        if (CheckNum != ClearCheckString.Length)
        {
            TenkeyInit();
            // Random.Range with ints excludes the upper bound, so Text is 128, 129 or 130 and the
            // second argument is 0, 1 or 2. For example, 129 gives TextDisp(129, 1).
            int Text = UnityEngine.Random.Range(128, 131);
            Singleton<NGUIManager>.Instance.TextDisp(Text, Text - 128);
        }
        else
        {
            // Set before the coroutine starts, so EntranceBoxShoesUp switches to the cleared texts
            // at once.
            TenkeyClear = true;
            AudioController.Play("クリア");
            StartCoroutine(TenkeyCleraAnime());
            int Text = UnityEngine.Random.Range(131, 134);
            Singleton<NGUIManager>.Instance.TextDisp(Text, Text - 131);
        }
    }

    private void TenkeyBtnPush(string Place)
    {
        AudioController.Play("テンキー");

        // If the last text was one of the wrong-answer texts 128 to 130, text 134 replaces it as
        // input resumes.
        if (toolB.OldTextNo == 128 || toolB.OldTextNo == 129 || toolB.OldTextNo == 130 )
        {
            int Text = UnityEngine.Random.Range(0, 3);
            Singleton<NGUIManager>.Instance.TextDisp(134, Text);
        }

        // Example: pressing T, R, B, L, L fills all five slots. The fifth press makes Cnt 5 and
        // the check fails on the last slot, so TenkeyInit empties the slots and resets Cnt.
        StoreString[Cnt] = Place;
        Cnt++;

        if (Cnt == ClearCheckString.Length)
        {
            TenkeyCleraCheck();
        }
    }

    private void TenkeyBtnPushT()
    {
        TenkeyBtnPush("T");
    }

    private void TenkeyBtnPushL()
    {
        TenkeyBtnPush("L");
    }

    private void TenkeyBtnPushR()
    {
        TenkeyBtnPush("R");
    }

    private void TenkeyBtnPushB()
    {
        TenkeyBtnPush("B");
    }

    /// <summary>
    /// Before the keypad is solved, this shows text 134 with a random second argument from 0 to 2.
    /// Afterwards it shows one of texts 131 to 133, the same choice made on success.
    /// </summary>
    public override void EntranceBoxShoesUp()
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
    /// The coroutine starts before the flag flips, so the press animation plays for both on and
    /// off.
    /// </summary>
    private void KankisenSwitchTap()
    {
        AudioController.Play("クリック");
        StartCoroutine(KankisenSwitchbehavior());
        if (kankisenflg)
        { kankisenflg = false; }
        else
        { kankisenflg = true; }
    }

    public override void KankisenUp()
    {
        // With the fan stopped, one of texts 125 to 127 is shown; otherwise the base class handles
        // the tap.
        if (!kankisenflg)
        {
            int Text = UnityEngine.Random.Range(125, 128);
            Singleton<NGUIManager>.Instance.TextDisp(Text, Text - 125);
        }
        else
        { base.KankisenUp(); }
    }

    /// <summary>
    /// Stretches the switch's y scale from 0.8 to 0.85 and back, each half lasting 3/60 = 0.05 s of
    /// level time. The collider stays off for the whole run, so a second tap cannot toggle the flag
    /// or start another animation before this one ends. Mathf.Lerp clamps t at 1, so each half ends
    /// exactly at its end scale.
    /// </summary>
    private IEnumerator KankisenSwitchbehavior()
    {
        KankisenSwitchObj.GetComponent<Collider2D>().enabled = false;

        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;
        float interval = (float)3 / (float)60;

        while (diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            float scale = Mathf.Lerp(0.8f, 0.85f, diff / interval);
            KankisenSwitchObj.transform.localScale = new Vector3(0.8f, scale, 1.0f);
            yield return null;
        }

        starttime = Time.timeSinceLevelLoad;
        diff = Time.timeSinceLevelLoad - starttime;
        interval = (float)3 / (float)60;

        while (diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            float scale = Mathf.Lerp(0.85f, 0.8f, diff / interval);
            KankisenSwitchObj.transform.localScale = new Vector3(0.8f, scale, 1.0f);
            yield return null;
        }

        KankisenSwitchObj.GetComponent<Collider2D>().enabled = true;
    }

    private void Update()
    {
        // Each frame subtracts 80 degrees, so the spin speed depends on frame rate; at 60 frames
        // per second that is 4800 degrees per second.
        if (kankisenflg)
        {
            kankisenrotez -= 80;
            KankisenFanObj.transform.localRotation = Quaternion.Euler(0, 0, kankisenrotez);
        }
        else
        {
            // Only the displayed rotation is reset; kankisenrotez keeps its value.
            KankisenFanObj.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
    }

    /// <summary>
    /// ItemBoxColliderFlase from the base class runs first. Then the item and its Shine[0] effect
    /// are hidden, the item is given, and text 124 is shown; closing that text starts ClearBtnAnime
    /// through TextUnDisp.
    /// </summary>
    private void ItemGet0()
    {
        ItemBoxColliderFlase();

        Item[0].gameObject.SetActive(false);

        Shine[0].Stop();
        Shine[0].gameObject.SetActive(false);

        Singleton<NGUIManager>.Instance.ItemGet("item_houki_s");
        Singleton<NGUIManager>.Instance.TextDisp(124, 1);
    }
}
