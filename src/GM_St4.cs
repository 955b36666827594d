/*
 * Runs a stage where a four-dial keypad, a monitor button and the BathTabMagic spot work alongside
 * the GM_Base hooks. Each dial press advances that dial's index in StoreInt, swaps its sprite and
 * checks all four dials against ClearCheckInt. A full match sets TenkeyClear, hides the keypad,
 * calls BoxShoesCoverTap0 and BoxShoesCoverTap1, and reveals the item. The monitor button fades a
 * hint in, while using the selected item on the bath tab fades BathTabMagicObj out and sets
 * use_magic, which BathTabUp reads. TextUnDisp chains the intro texts to the navigation buttons
 * and the item text to ClearBtnAnime.
 */
using UnityEngine;
using System.Collections;

public class GM_St4 : GM_Base
{
    [SerializeField] private Animation[] Shine;

    [SerializeField] private SpriteRenderer[] Item;

    [SerializeField] private GameObject MonitorBtn0;
    [SerializeField] private SpriteRenderer MonitorHint;

    [SerializeField] private SpriteRenderer BathTabMagicObj;

    [SerializeField] private GameObject[] TenkeyBtn;

    [SerializeField] private SpriteRenderer[] TenkeyNo;
    [SerializeField] private Sprite[] TenkeySprite;
    /// <summary>
    /// Current sprite index of each dial. All start at 0, which already matches the first target
    /// digit.
    /// </summary>
    private int[] StoreInt = new int[4];
    /// <summary>
    /// Target indices. Because indices wrap at TenkeySprite's length, 5 is reachable only when
    /// TenkeySprite holds at least six sprites.
    /// </summary>
    private int[] ClearCheckInt = { 0, 3, 5, 4 };
    private bool TenkeyClear;

    /// <summary>
    /// Set once the item is used on the bath tab; BathTabUp picks its text from it.
    /// </summary>
    private bool use_magic;

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        base.Start();

        gimmic_group.GetGimmicEvent("MonitorBtn0").DownEvent = MonitorBtnTap;

        gimmic_group.GetGimmicEvent("BathTabMagic").DownEvent = BathTabMagicTap;

        gimmic_group.GetGimmicEvent("TenkeyBtn0").DownEvent = TenkeyBtnPush0;
        gimmic_group.GetGimmicEvent("TenkeyBtn1").DownEvent = TenkeyBtnPush1;
        gimmic_group.GetGimmicEvent("TenkeyBtn2").DownEvent = TenkeyBtnPush2;
        gimmic_group.GetGimmicEvent("TenkeyBtn3").DownEvent = TenkeyBtnPush3;
        
        gimmic_group.GetGimmicEvent("Item0").DownEvent = ItemGet0;
    }

    public override void StartFeadEnd()
    {
        Singleton<NGUIManager>.Instance.TextDisp(135, 3);
    }

    public override void TextUnDisp(int OldTextNo)
    {
        if (OldTextNo == 135)
        { Singleton<NGUIManager>.Instance.TextDisp(136, 3); }

        if (OldTextNo == 136)
        {
            toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
            toolB.RightBtn.GetComponent<Collider2D>().enabled = true;

            toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
            toolB.RightBtn.GetComponent<UISprite>().enabled = true;
        }

        // 140 is the text ItemGet0 shows, so closing it starts the clear animation.
        if (OldTextNo == 140)
        { StartCoroutine(ClearBtnAnime()); }
    }

    public override void NeetTap()
    {
        Singleton<NGUIManager>.Instance.TextDisp(135, 3);
    }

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

    private IEnumerator TenkeyCleraAnime()
    {
        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;

        for (int i = 0; i < TenkeyBtn.Length; i++)
        { TenkeyBtn[i].GetComponent<Collider2D>().enabled = false; }

        yield return new WaitForSeconds(0.5f);
        
        for (int i = 0; i < TenkeyBtn.Length; i++)
        { TenkeyBtn[i].SetActive(false); }

        BoxShoesCoverTap0();
        BoxShoesCoverTap1();

        Item[0].enabled = true;
        Item[0].GetComponent<Collider2D>().enabled = true;

        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
    }

    /// <summary>
    /// Runs after every press, so the puzzle clears the moment the dials line up. Unlike the letter
    /// keypad, there is no failure text or reset.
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
    /// Advances one dial and wraps it to 0 at TenkeySprite.Length. Example with six sprites: dial 2
    /// pressed five times goes 0, 1, 2, 3, 4, 5 and then matches; a sixth press returns it to 0.
    /// </summary>
    private void TenkeyBtnPush(int No)
    {
        AudioController.Play("テンキー");
        StoreInt[No]++;
        if (StoreInt[No] == TenkeySprite.Length)
        { StoreInt[No] = 0; }
        TenkeyNo[No].sprite = TenkeySprite[StoreInt[No]];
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
    private void TenkeyBtnPush3()
    {
        TenkeyBtnPush(3);
    }

    private void BathTabMagicTap()
    {
        // Acts only when an item is in use and the chosen action is item_icon0; any other tap on
        // the spot does nothing.
        if (Singleton<NGUIManager>.Instance.action_item &&
            Singleton<NGUIManager>.Instance.action_name == "item_icon0")
        { 
            AudioController.Play("魔法");
            use_magic = true;
            StartCoroutine(BathTabMagicUnDisp());
        }
    }

    public override void BathTabUp()
    {
        if (!use_magic)
        { Singleton<NGUIManager>.Instance.TextDisp(138, 0); }
        else
        { Singleton<NGUIManager>.Instance.TextDisp(139, 1); }
    }

    /// <summary>
    /// Fades BathTabMagicObj from opaque to clear over 60/60 = 1 s, then shows text 139. Its
    /// collider is turned off at the start and never turned back on, so the magic can be used once.
    /// The text close button is off only during the fade.
    /// </summary>
    private IEnumerator BathTabMagicUnDisp()
    {
        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;
        BathTabMagicObj.GetComponent<Collider2D>().enabled = false;

        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;
        float interval = (float)60 / (float)60;
        while (diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            float alpha = Mathf.Lerp(1, 0, diff / interval);
            BathTabMagicObj.color = new Color(1f, 1f, 1f, alpha);
            yield return null;
        }

        Singleton<NGUIManager>.Instance.TextDisp(139, 1);
        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
    }

    /// <summary>
    /// Stops and hides the Shine[0] effect and turns off the button's collider, so the hint is
    /// revealed once.
    /// </summary>
    private void MonitorBtnTap()
    {
        AudioController.Play("クリック");

        Shine[0].Stop();
        Shine[0].gameObject.SetActive(false);

        MonitorBtn0.GetComponent<Collider2D>().enabled = false;
        StartCoroutine(MonitorHintDisp());
    }
    /// <summary>
    /// Fades MonitorHint in from alpha 0 to 1 over 1 s with the close button off, then shows text
    /// 137.
    /// </summary>
    private IEnumerator MonitorHintDisp()
    {
        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;

        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;
        float interval = (float)60 / (float)60;
        while (diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            float alpha = Mathf.Lerp(0, 1, diff / interval);
            MonitorHint.color = new Color(1f, 1f, 1f, alpha);
            yield return null;
        }

        Singleton<NGUIManager>.Instance.TextDisp(137, 2);
        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
    }

    /// <summary>
    /// Uses Shine[1], since MonitorBtnTap already consumes Shine[0].
    /// </summary>
    private void ItemGet0()
    {
        ItemBoxColliderFlase();

        Item[0].gameObject.SetActive(false);

        Shine[1].Stop();
        Shine[1].gameObject.SetActive(false);

        Singleton<NGUIManager>.Instance.ItemGet("item_chiritori_s");
        Singleton<NGUIManager>.Instance.TextDisp(140, 2);
    }
}
