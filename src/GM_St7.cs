/*
 * Runs another stage on GM_Base as a chain of gated steps. Taking Item[0] gives a box item, and
 * matching the color code {6,9,3} hides the keypad and reveals TenkeyOpen. Using item_icon0 on
 * TenkeyOpen fades in Item[1], which swaps the box for a key. Using that key on ToiletKeyLock
 * fades the lock out and enables the shelf covers and Item[2]. Wiping the bath wall is a separate
 * branch entered through the public SmokeSwipeOk. The flags swipe, usemagic, lockopen and
 * TenkeyClear record progress and choose which text the base-class events show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 基本的にはGM_Baseを継承し、その中からオーバーライドしてステージ専用の処理を作っていきます。
/// ------------------------------------------------------------------
/// </summary>
public class GM_St7 : GM_Base
{
    /// <summary> 漂うヒカリエフェクト </summary>
    [SerializeField]
    Animation[] Shine;

    /// <summary> アイテム取得用オブジェクト </summary>
    [SerializeField]
    SpriteRenderer[] Item;

    // 白い湯気を消す
    [SerializeField]
    SpriteRenderer[] BathWallSmokeObj;

    // テンキー
    [SerializeField]
    GameObject TenkeyBase;
    /// <summary>
    /// Shown in place of TenkeyBase once the code is solved. It is the target for the item used in
    /// TenkeyOpenTap.
    /// </summary>
    [SerializeField]
    GameObject TenkeyOpen;
    // テンキー　開錠チェック
    [SerializeField]
    SpriteRenderer[] TenkeyBtn;

    // テンキー　鍵
    [SerializeField]
    SpriteRenderer ToiletKeyLock;
    // テンキー　鍵チェック
    bool TenkeyClear;

    /// <summary>
    /// Its color is set to white when the wall is wiped.
    /// </summary>
    [SerializeField]
    SpriteRenderer BathWallHint;
    /// <summary>
    /// Progress flags: swipe is set by SmokeSwipeOk, usemagic by TenkeyOpenTap and lockopen by
    /// Item2Disp. Each only ever goes from false to true here.
    /// </summary>
    bool swipe, usemagic, lockopen;

    /// <summary> テンキーNo </summary>
    int[] StoreInt = new int[3];

    //テンキーに必要な色
    int[] ClearCheckInt = new int[] { 6, 9, 3 };

    /// <summary>
    /// The palette the keypad cycles through. StoreInt values index it, so ClearCheckInt entries
    /// must stay below its length of ten; entry 0, the starting color, is white.
    /// </summary>
    Color[] TenkeyColor = new Color[]{new Color(1, 1f, 1f)
                                       ,new Color(1, 0.0f, 0.0f)
                                       ,new Color(1f, 0.917f, 0f)
                                       ,new Color(0.588f, 1f, 0f)
                                       ,new Color(1, 0.38f, 0.86f)
                                       ,new Color(0f, 0.46f, 0.07f)
                                       ,new Color(0f, 0.23f, 1f)
                                       ,new Color(0f, 0f, 0f)
                                       ,new Color(0.6f, 0.05f, 0.94f)
                                       ,new Color(1, 0.39f, 0.0f)};
    public override void Awake()
    {
        base.Awake();
    }


    public override void Start()
    {
        base.Start();

        // ギミックのColliderの有効化　DownEventはボタンを押した時
        gimmic_item_group.GetGimmicEvent("TenkeyBtn0").DownEvent = TenkeyBtnPush0;
        // The keypad, TenkeyOpen and Item1 are looked up in gimmic_item_group, while the lock,
        // Item0, Item2 and the monitors come from gimmic_group.
        gimmic_item_group.GetGimmicEvent("TenkeyBtn1").DownEvent = TenkeyBtnPush1;
        gimmic_item_group.GetGimmicEvent("TenkeyBtn2").DownEvent = TenkeyBtnPush2;
        gimmic_item_group.GetGimmicEvent("TenkeyOpen").DownEvent = TenkeyOpenTap;
        gimmic_group.GetGimmicEvent("ToiletKeyLock").DownEvent = ToiletKeyLockTap;
        gimmic_group.GetGimmicEvent("Item0").DownEvent = ItemGet0;
        gimmic_item_group.GetGimmicEvent("Item1").DownEvent = ItemGet1;
        gimmic_group.GetGimmicEvent("Item2").DownEvent = ItemGet2;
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
        // Text 151 is also shown by NeetTap, and closing it enables the toolbar's left and right
        // buttons.
        Singleton<NGUIManager>.Instance.TextDisp(151, 3);
    }

    public override void TextUnDisp(int OldTextNo)
    {
        if (OldTextNo == 151)
        {
            toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
            toolB.RightBtn.GetComponent<Collider2D>().enabled = true;
            toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
            toolB.RightBtn.GetComponent<UISprite>().enabled = true;
        }
        // Text 161 follows picking up Item[2], so closing it starts ClearBtnAnime.
        if (OldTextNo == 161)
        {
            StartCoroutine(ClearBtnAnime());
        }
    }

    public override void NeetTap()
    {
        Singleton<NGUIManager>.Instance.TextDisp(151, 3);
    }

    IEnumerator TenkeyCleraAnime()
    {
        // The close button and keypad colliders are off during the half-second wait. Afterwards
        // the keypad base is swapped for TenkeyOpen and text 157 is shown, the same text
        // GimmicItemDisp gives while the magic is unused.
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
        TenkeyBase.SetActive(false);
        TenkeyOpen.SetActive(true);
        Singleton<NGUIManager>.Instance.TextDisp(157, 2);
        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
    }

    void TenkeyCleraCheck()
    {
        int ClearCheckCnt = 0;
        for (int i = 0; i < ClearCheckInt.Length; i++)
        {
            // All three positions must match. Unlike the other stage, no text is shown here; it
            // comes later from TenkeyCleraAnime.
            if (ClearCheckInt[i] == StoreInt[i])
            {
                ClearCheckCnt += 1;
            }
        }

        if (ClearCheckCnt == ClearCheckInt.Length)
        {
            TenkeyClear = true;
            AudioController.Play("クリア");
            StartCoroutine(TenkeyCleraAnime());
        }
    }

    void TenkeyBtnPush(int No)
    {
        AudioController.Play("テンキー");
        // Wraps at the palette size: index 9 becomes 10 and resets to 0, which is white. From the
        // start, button 0 needs six presses, button 1 nine and button 2 three to reach the code.
        StoreInt[No]++;
        if (StoreInt[No] == TenkeyColor.Length)
        {
            StoreInt[No] = 0;
        }
        TenkeyBtn[No].color = TenkeyColor[StoreInt[No]];
        // Checked after every press, so the code clears as soon as the last part matches.
        TenkeyCleraCheck();

    }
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


    public override void BathWallUp()
    {
        // Until the wall is wiped, the text number is random in 152..154 and the argument follows
        // from it (153 gives 1). After wiping, text 155 is shown with a random argument from 0 to
        // 2.
        if (!swipe)
        {
            int ram = Random.Range(152, 155);
            Singleton<NGUIManager>.Instance.TextDisp(ram, ram - 152);
        }
        else
        {
            int ram = Random.Range(0, 3);
            Singleton<NGUIManager>.Instance.TextDisp(155, ram);
        }
    }



    /// <summary>
    /// Public entry point for wiping the wall. It sets swipe before the fade starts, so BathWallUp
    /// already switches to text 155 during the fade.
    /// </summary>
    public void SmokeSwipeOk()
    {
        
        swipe = true;
        BathWallHint.color = new Color(1, 1, 1);
        AudioController.Play("拭く");
        StartCoroutine(SmokeAnimation());
    }

    IEnumerator SmokeAnimation()
    {
        // The smoke collider, the close button and the item box colliders are off for the
        // one-second fade and are restored when it ends.
        BathWallSmokeObj[0].GetComponent<Collider2D>().enabled = false;
        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;
        ItemBoxColliderFlase();       
        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;

        float interval = 1.0f;

        // diff starts at 0 and the loop runs until it passes one second. Mathf.Lerp clamps its t,
        // so the final frame, with diff above 1, still sets alpha to exactly 0. Both smoke
        // renderers fade together.
        while (diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            float alpha = Mathf.Lerp(1, 0, diff / interval);
            BathWallSmokeObj[0].SetColor(alpha);
            BathWallSmokeObj[1].SetColor(alpha);
            yield return null;
        }
        ItemBoxColliderTrue();
        int ram = Random.Range(0, 3);
        Singleton<NGUIManager>.Instance.TextDisp(155, ram);
        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
    }

    void TenkeyOpenTap()
    {
        // Acts only when the item being used on TenkeyOpen is named item_icon0.
        if (Singleton<NGUIManager>.Instance.action_item)
        {
            if (Singleton<NGUIManager>.Instance.action_name == "item_icon0")
            {
                AudioController.Play("魔法");
                usemagic = true;
                StartCoroutine(Item1Disp());
            }
        }
    }


    IEnumerator Item1Disp()
    {

        // TenkeyOpen's collider is turned off so the item cannot be used on it again. Item[1]
        // becomes tappable only after it has fully faded in.
        TenkeyOpen.GetComponent<Collider2D>().enabled = false;
        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;
        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;

        float interval = 1.0f;

        while (diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            float alpha = Mathf.Lerp(0, 1, diff / interval);
            Item[1].SetColor(alpha);
            yield return null;
        }

        Item[1].GetComponent<Collider2D>().enabled = true;
        Singleton<NGUIManager>.Instance.TextDisp(158, 1);
        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
    }




    void ToiletKeyLockTap()
    {
        bool keyitemcheck = false;
        // Looks for a selected slot (ItemPushFlg) holding the key sprite. If none is found,
        // tapping the lock does nothing.
        for (int i = 0; i < toolT.ItemBox.Length; i++)
        {
            if (toolT.ItemPushFlg[i])
            {
                if (toolT.SpriteName[i] == "item_st7key_s")
                {
                    keyitemcheck = true;
                }
            }
        }
        if(keyitemcheck)
        {
            StartCoroutine(Item2Disp());
        }
    }


    IEnumerator Item2Disp()
    {
        // lockopen is set before the fade, so ToiletShelf0Up already gives the opened texts. The
        // key is removed from the inventory at once.
        AudioController.Play("鍵");
        lockopen = true;
        Singleton<NGUIManager>.Instance.ItemDelete("item_st7key_s");
        ToiletKeyLock.GetComponent<Collider2D>().enabled = false;
        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;



        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;

        float interval = 1.0f;

        while (diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            float alpha = Mathf.Lerp(1, 0, diff / interval);
            ToiletKeyLock.SetColor(alpha);
            yield return null;
        }

        // After the lock fades out, both shelf covers and Item[2] become tappable. The text is
        // random in 162..164 with an argument of 0..2, the same choice ToiletShelf0Up makes once
        // the lock is open.
        ToiletShlefCoverObj[0].GetComponent<Collider2D>().enabled = true;
        ToiletShlefCoverObj[1].GetComponent<Collider2D>().enabled = true;
        Item[2].GetComponent<Collider2D>().enabled = true;
        int ram = Random.Range(162, 165);
        Singleton<NGUIManager>.Instance.TextDisp(ram, ram - 162);
        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
    }




    public override void GimmicItemDisp(string Name)
    {
        // The name is stored for every item, but only the box gets a text, chosen by progress. It
        // shows 156 before the code is solved, 157 after solving but before the magic, and nothing
        // after that.
        GimmicItemName = Name;

        if (GimmicItemName == "item_st7box_s")
        {
            if (!TenkeyClear)
            {
                Singleton<NGUIManager>.Instance.TextDisp(156, 0);
            }
            else if (!usemagic)
            {
                Singleton<NGUIManager>.Instance.TextDisp(157, 2);
            }
        }
    }

    public override void ToiletShelf0Up()
    {
        // Before the lock is opened, this shelf always answers with text 160.
        if (!lockopen)
        {
            Singleton<NGUIManager>.Instance.TextDisp(160, 1);
        }
        else
        {
            int ram = Random.Range(162, 165);
            Singleton<NGUIManager>.Instance.TextDisp(ram, ram - 162);
        }
    }

    void ItemGet0()
    {
        // Taking Item[0] stops and hides the first shine and gives the box item.
        Item[0].gameObject.SetActive(false);
        Shine[0].Stop();
        Shine[0].gameObject.SetActive(false);
        Singleton<NGUIManager>.Instance.ItemGet("item_st7box_s");
        Singleton<NGUIManager>.Instance.TextDisp(156, 0);
    }

    void ItemGet1()
    {
        // The box item is traded for the key that ToiletKeyLockTap looks for.
        Item[1].gameObject.SetActive(false);
        Singleton<NGUIManager>.Instance.ItemDelete("item_st7box_s");
        Singleton<NGUIManager>.Instance.ItemGet("item_st7key_s");
        Singleton<NGUIManager>.Instance.TextDisp(159, 0);
    }

    void ItemGet2()
    {
        // The final pickup turns off the item box colliders, and closing text 161 then starts
        // ClearBtnAnime.
        ItemBoxColliderFlase();
        Item[2].gameObject.SetActive(false);
        Shine[1].Stop();
        Shine[1].gameObject.SetActive(false);
        Singleton<NGUIManager>.Instance.ItemGet("item_toiretbrush_s");
        Singleton<NGUIManager>.Instance.TextDisp(161, 2);
    }

}
