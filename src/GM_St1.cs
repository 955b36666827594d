/*
 * Runs the first stage's scripted opening and its first puzzle. After the fade-in, an overlay
 * fades out and text 1 appears. From then on, each closed text is passed to TextUnDisp, which
 * shows the next one, sometimes after a timed TV animation. Closing text 20 brings back the
 * toolbar and its arrows. In the puzzle, tapping Gomi slides two objects apart and enables the
 * GomiBoxObj[0] collider. Tapping a box starts an arrow-guided action tutorial, using item_icon1
 * on GomiBoxUp0 swaps in the cut box, and tapping GomiBoxUp1 gives an item and shows text 115,
 * whose closing starts ClearBtnAnime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GM_St1 : GM_Base {
    [SerializeField]
    GameObject Toolbar_TObj;

    [SerializeField]
    UISprite St1FeadBG;

    [SerializeField]
    Camera main_camera;

    [SerializeField]
    Camera ui_camera;

    [SerializeField]
    Animation Shine;

    [SerializeField]
    GameObject[] GomiObj;

    [SerializeField]
    GameObject[] GomiBoxObj;

    [SerializeField]
    GameObject[] GomiBoxUpObj;

    [SerializeField]
    SpriteRenderer TvRPG;

    [SerializeField]
    UI2DSprite TvRPGFlash;

    [SerializeField]
    UI2DSprite TvRPGFlashBG;

    [SerializeField]
    Sprite TvRPGSpriter;

    [SerializeField]
    GameObject OpCollider;

    [SerializeField]
    Collider2D ActionIconBox;

    [SerializeField]
    UI2DSprite[] Arrow;

    /// <summary>
    /// Set on the first ActionBtnPush, so the Arrow[0] to Arrow[1] hint handover happens only once.
    /// </summary>
    bool first_action_push = false;

    [SerializeField]
    UI2DSprite[] ActionSelectBtn;

    [SerializeField]
    UISprite ActionCloseBtn;

    /// <summary>
    /// While false, ActionSelectDispEnd limits selection to ActionSelectBtn[1]. ActionSelectBtnPush
    /// sets it true, after which both methods do nothing.
    /// </summary>
    bool first_action_select_push = false;

    /// <summary>
    /// Set true only in GomiBoxUp0Tap. It makes GomiBoxDanUp show text 114 instead of 113.
    /// </summary>
    bool danboalcut = false;

    public override void Awake()
    {
        base.Awake();
    }

    public override void Start()
    {
        // Projects the TV sprite through ui_camera to screen space and back through main_camera.
        // Only the resulting y is used, and x and z stay zero.
        Vector3 sc = ui_camera.WorldToScreenPoint(TvRPG.gameObject.transform.position);
        Vector3 sw = main_camera.ScreenToWorldPoint(sc);
        TvRPGFlash.transform.localPosition = new Vector3(0, sw.y, 0);

        base.Start();
        // DownEvent is set with plain assignment, so each line replaces any handler already on
        // that event rather than adding to it.
        stage_group.GetGimmicEvent("Gomi").DownEvent = GomiTap;
        // Both boxes share one handler, and the text they show depends on danboalcut.
        stage_group.GetGimmicEvent("GomiBox0").DownEvent = GomiBoxDanUp;
        stage_group.GetGimmicEvent("GomiBox1").DownEvent = GomiBoxDanUp;
        gimmic_group.GetGimmicEvent("GomiBoxUp0").DownEvent = GomiBoxUp0Tap;
        gimmic_group.GetGimmicEvent("GomiBoxUp1").DownEvent = GomiBoxUp1Tap;
        // All four monitor buttons only play the same click sound.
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
        Toolbar_TObj.SetActive(false);
        toolB.ForcingStageMove(3);
        StartCoroutine(St1FeadBGFeadOut());
    }

    /// <summary>
    /// Fades alpha from 1 to 0 over 0.5 s of level time, so at diff 0.25 the alpha is 0.5.
    /// Mathf.Lerp clamps t, so the final frame past 0.5 s sets exactly 0.
    /// </summary>
    IEnumerator St1FeadBGFeadOut()
    {
        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;
        float interval = 0.5f;

        while (diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            float alpha = Mathf.Lerp(1, 0, diff / interval);

            St1FeadBG.SetColor(alpha);

            yield return null;
        }

        // Disables the overlay's collider only after it is transparent, so it keeps blocking taps
        // during the fade.
        St1FeadBG.GetComponent<Collider2D>().enabled = false;

        Singleton<NGUIManager>.Instance.TextDisp(1);
        AudioController.Play("電話");
    }

    /// <summary>
    /// OldTextNo is the text just closed, and each branch shows the next text. The separate ifs
    /// test one unchanged value, so at most one branch runs. Numbers with no branch, such as 112,
    /// 113 and 114, do nothing here. Closing 10 shows no text directly, because TVFlashDisp shows
    /// 11 when its animation ends.
    /// </summary>
    public override void TextUnDisp(int OldTextNo)
    {
        if (OldTextNo == 1)
        {
            AudioController.Play("電話ボタン");
            Singleton<NGUIManager>.Instance.TextDisp(2, 3, 0);
        }

        if (OldTextNo == 2)
        {
            Singleton<NGUIManager>.Instance.TextDisp(3, 4, 0);
        }

        if (OldTextNo == 3)
        {
            Singleton<NGUIManager>.Instance.TextDisp(4, 3, 3);
        }

        if (OldTextNo == 4)
        {
            Singleton<NGUIManager>.Instance.TextDisp(5, 4, 0);
        }

        if (OldTextNo == 5)
        {
            Singleton<NGUIManager>.Instance.TextDisp(6, 3, 0);
        }

        if (OldTextNo == 6)
        {
            Singleton<NGUIManager>.Instance.TextDisp(7);
        }

        if (OldTextNo == 7)
        {
            Singleton<NGUIManager>.Instance.TextDisp(8, 3, 0);
        }

        if (OldTextNo == 8)
        {
            Singleton<NGUIManager>.Instance.TextDisp(9, 3, 1);
        }

        if (OldTextNo == 9)
        {
            // TVDisp runs alongside text 10 and blocks the text close collider until the TV
            // reaches full size.
            StartCoroutine(TVDisp());
            Singleton<NGUIManager>.Instance.TextDisp(10);
        }

        if (OldTextNo == 10)
        {
            StartCoroutine(TVFlashDisp());
        }

        if (OldTextNo == 11)
        {
            Singleton<NGUIManager>.Instance.TextDisp(12, 6, 0);
        }

        if (OldTextNo == 12)
        {
            Singleton<NGUIManager>.Instance.TextDisp(13, 3, 3);
        }

        if (OldTextNo == 13)
        {
            Singleton<NGUIManager>.Instance.TextDisp(14, 3, 3);
        }

        if (OldTextNo == 14)
        {
            Singleton<NGUIManager>.Instance.TextDisp(15, 3, 4);
        }

        if (OldTextNo == 15)
        {
            Singleton<NGUIManager>.Instance.TextDisp(16, 3, 0);
        }

        if (OldTextNo == 16)
        {
            Singleton<NGUIManager>.Instance.TextDisp(17, 3, 0);
        }

        if (OldTextNo == 17)
        {
            Singleton<NGUIManager>.Instance.TextDisp(18, 3, 4);
        }

        if (OldTextNo == 18)
        {
            Singleton<NGUIManager>.Instance.TextDisp(19, 6, 0);
        }

        if (OldTextNo == 19)
        {
            Singleton<NGUIManager>.Instance.TextDisp(20);
        }

        // Ends the opening by putting the TV at sortingOrder 1, restoring the toolbar, removing
        // OpCollider, and enabling both the colliders and the sprites of the left and right
        // buttons.
        if (OldTextNo == 20)
        {
            TvRPG.sortingOrder = 1;
            Toolbar_TObj.SetActive(true);
            OpCollider.SetActive(false);
            toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
            toolB.RightBtn.GetComponent<Collider2D>().enabled = true;
            toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
            toolB.RightBtn.GetComponent<UISprite>().enabled = true;
            Singleton<NGUIManager>.Instance.TextDisp(111, 3, 0);
        }

        if (OldTextNo == 111)
        {
            Singleton<NGUIManager>.Instance.TextDisp(112, 3, 0);
        }

        if (OldTextNo == 115)
        {
            StartCoroutine(ClearBtnAnime());
        }
    }

    /// <summary>
    /// Shows text 111 again with the same arguments used when text 20 closes.
    /// </summary>
    public override void NeetTap()
    {
        Singleton<NGUIManager>.Instance.TextDisp(111, 3, 0);
    }

    /// <summary>
    /// Runs three timed phases. In phase 1 the alpha uses the 0.5 s interval but the scale uses the
    /// 1 s interval1, so at 0.5 s the alpha is already 1 while the scale is 5.5 on its way to 10.
    /// </summary>
    IEnumerator TVFlashDisp()
    {
        AudioController.Play("光");
        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;
        float interval = 0.5f;
        float interval1 = 1;

        while (diff <= interval1)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            float alpha = Mathf.Lerp(0, 1, diff / interval);
            float scale = Mathf.Lerp(1, 10, diff / interval1);

            TvRPGFlash.color = new Color(1, 1, 1, alpha);
            TvRPGFlash.gameObject.transform.localScale = new Vector3(scale, scale, 1);

            yield return null;
        }

        starttime = Time.timeSinceLevelLoad;
        diff = Time.timeSinceLevelLoad - starttime;

        // The background fades in over 0.5 s, but the loop keeps running until 1 s has passed.
        while (diff <= interval1)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            float alpha = Mathf.Lerp(0, 1, diff / interval);

            TvRPGFlashBG.color = new Color(1, 1, 1, alpha);

            yield return null;
        }

        // Swaps the TV sprite and hides the flash while the background is fully opaque, so the
        // change is hidden.
        TvRPG.sprite = TvRPGSpriter;

        TvRPGFlash.enabled = false;

        starttime = Time.timeSinceLevelLoad;
        diff = Time.timeSinceLevelLoad - starttime;
        interval1 = 2;

        // interval1 is now 2, so this loop lasts 2 s even though the alpha reaches 0 after 0.5 s.
        // Text 11 then continues the chain through TextUnDisp.
        while (diff <= interval1)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            float alpha = Mathf.Lerp(1, 0, diff / interval);

            TvRPGFlashBG.color = new Color(1, 1, 1, alpha);

            yield return null;
        }

        Singleton<NGUIManager>.Instance.TextDisp(11);
    }

    /// <summary>
    /// Grows the TV from scale 0 to 1.43 over 0.2 s.
    /// </summary>
    IEnumerator TVDisp()
    {
        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;
        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;
        float interval = 0.2f;

        while (diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            float scale = Mathf.Lerp(0, 1.43f, diff / interval);

            TvRPG.gameObject.transform.localScale = new Vector3(scale, scale, 1);

            yield return null;
        }

        toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
    }

    void GomiTap()
    {
        StartCoroutine(GomiFade());
    }

    IEnumerator GomiFade()
    {
        // Disables the tapped object's collider first, so another tap cannot restart the slide.
        GomiObj[0].GetComponent<Collider2D>().enabled = false;
        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;
        float interval = 0.5f;
        Vector3 pos = GomiObj[0].transform.localPosition;

        while (diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            // Slides GomiObj[0] x from 0.65 to 0.3 and GomiObj[1] x from 1.25 to 1.6 over 0.5 s,
            // so at 0.25 s they sit at 0.475 and 1.425. Both objects take y and z from
            // GomiObj[0]'s starting position.
            float left = Mathf.Lerp(0.65f, 0.3f, diff / interval);
            float right = Mathf.Lerp(1.25f, 1.6f, diff / interval);

            GomiObj[0].transform.localPosition = new Vector3(left, pos.y, pos.z);
            GomiObj[1].transform.localPosition = new Vector3(right, pos.y, pos.z);

            yield return null;
        }

        // Enables the GomiBoxObj[0] collider only once the slide is done.
        GomiBoxObj[0].GetComponent<Collider2D>().enabled = true;
    }

    // 空白アイコン押したときの処理
    public void ActionBtnPush()
    {
        // On the first press only, hides Arrow[0] and, after 0.3 s, shows Arrow[1].
        if (!first_action_push)
        {
            first_action_push = true;
            Arrow[0].enabled = false;
            StartCoroutine(ActionBtnPushWait());
        }
    }
    
    IEnumerator ActionBtnPushWait()
    {
        yield return new WaitForSeconds(0.3f);
        Arrow[1].enabled = true;
    }

    // 選ぶアイテムのBoxが表示されたときの処理
    public void ActionSelectDispEnd()
    {
        if (!first_action_select_push)
        {
            // Disables every select button and then re-enables index 1, so that button is the only
            // choice. This needs at least two entries.
            for (var a = 0; a < ActionSelectBtn.Length; a ++)
            {
                ActionSelectBtn[a].GetComponent<Collider2D>().enabled = false;
            }
            
            ActionSelectBtn[1].GetComponent<Collider2D>().enabled = true;
            // Also blocks the close button and the action icon box until the first selection is
            // made.
            ActionCloseBtn.GetComponent<Collider2D>().enabled = false;
            ActionIconBox.enabled = false;
        }
    }

    // 選ぶアイテムのBoxが押されたときの処理
    public void ActionSelectBtnPush()
    {
        if (!first_action_select_push)
        {
            // Undoes every restriction set by ActionSelectDispEnd and shows the close button, once
            // only.
            first_action_select_push = true;
            Arrow[1].enabled = false;
            for (var a = 0; a < ActionSelectBtn.Length; a++)
            {
                ActionSelectBtn[a].GetComponent<Collider2D>().enabled = true;
            }

            ActionCloseBtn.enabled = true;
            ActionCloseBtn.GetComponent<Collider2D>().enabled = true;
            ActionIconBox.enabled = true;
        }
    }

    void GomiBoxDanUp()
    {
        if (!danboalcut)
        {
            Singleton<NGUIManager>.Instance.TextDisp(113, 1, 0);
        }
        else
        {
            Singleton<NGUIManager>.Instance.TextDisp(114, 2, 0);
        }

        // The first tap while Shine is active stops and hides it, enables the action icon box and
        // Arrow[0] to start the hint sequence, and hides the text close button. Later taps skip
        // this block while Shine stays inactive.
        if (Shine.gameObject.activeSelf)
        {
            Shine.Stop();
            Shine.gameObject.SetActive(false);
            ActionIconBox.enabled = true;
            Arrow[0].enabled = true;
            toolB.TextCloseBtn.SetActive(false);
        }
    }

    void GomiBoxUp0Tap()
    {
        // Acts only when an action item is active and is named item_icon1, and other taps do
        // nothing. It swaps index 0 for index 1 in both box arrays and sets danboalcut.
        if (Singleton<NGUIManager>.Instance.action_item && Singleton<NGUIManager>.Instance.action_name == "item_icon1")
        {
            AudioController.Play("勇者");
            GomiBoxObj[0].SetActive(false);
            GomiBoxObj[1].SetActive(true);
            GomiBoxUpObj[0].SetActive(false);
            GomiBoxUpObj[1].SetActive(true);
            danboalcut = true;

            Singleton<NGUIManager>.Instance.TextDisp(114, 2, 0);
            // Arrow[2] points to the next tap target, and GomiBoxUp1Tap hides it again.
            Arrow[2].enabled = true;
            toolB.TextCloseBtn.SetActive(false);
        }
        
    }

    /// <summary>
    /// Has no item check. It disables the item box colliders through the base class, removes the
    /// cut box, grants the item, and shows text 115, whose closing starts ClearBtnAnime in
    /// TextUnDisp.
    /// </summary>
    void GomiBoxUp1Tap()
    {
        ItemBoxColliderFlase();
        Arrow[2].enabled = false;
        GomiBoxObj[1].SetActive(false);
        GomiBoxUpObj[1].SetActive(false);

        Singleton<NGUIManager>.Instance.ItemGet("item_gomibukuro_s");
        Singleton<NGUIManager>.Instance.TextDisp(115, 0, 0);
    }
}
