/*
 * Runs the stage select screen: banners, unlocking of 25 stage buttons from saved progress, a fade
 * in of the screen, and a fade to black before the chosen scene loads. Start builds the button
 * arrays by finding objects named "st1" to "st25" and "clear1" to "clear25", then waits for
 * FeadOut before asking for the extra ad. ScreenFlg lets only the first scene request go through,
 * and adenable, read in Start, also gates the ad shown on returning from the background.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageSelect : MonoBehaviour {

    bool ScreenFlg = false;

    [SerializeField]
    GameObject Fead;
    [SerializeField]
    UISprite FeadOutBG;

    [SerializeField]
    UIAnchor Toolbar_B;

    [SerializeField]
    GameObject Stage;
    [SerializeField]
    UI2DSprite[] St;
    [SerializeField]
    UI2DSprite[] StClear;
    [SerializeField]
    Sprite[] StSprite;

    string adenable = string.Empty;

    void Awake()
    {
        // The bottom toolbar sits 100 pixels up plus the saved toolpos offset.
        Toolbar_B.pixelOffset.y = 100 + PlayerPrefs.GetInt("toolpos", 0);
    }

    IEnumerator Start()
    {
        adenable = PlayerPrefs.GetString("adenable", "adon");
        if (Singleton<AdManager>.Instance != null)
        {
            //バナー表示
            Singleton<AdManager>.Instance.BannerShow("上段バナー");
            Singleton<AdManager>.Instance.BannerShow("下段バナー");
        }

        //全スロットを準備
        St = new UI2DSprite[25];
        StClear = new UI2DSprite[25];

        // Slot i (stage i+1) is unlocked when ClearStageNo >= i and marked cleared when
        // ClearStageNo > i; with 3 saved, stages 1 to 4 open and stages 1 to 3 get the mark.
        int ClearStageNo = PlayerPrefs.GetInt("ClearStageNo", 0);

        for (int i = 0; i < St.Length; i++)
        {
            // Each of the 25 named objects must exist, or Find returns null and the GetComponent
            // call fails.
            St[i] = GameObject.Find("st" + (i + 1).ToString()).GetComponent<UI2DSprite>();
            StClear[i] = GameObject.Find("clear" + (i + 1).ToString()).GetComponent<UI2DSprite>();

            if (ClearStageNo >= i)
            {
                St[i].GetComponent<Collider2D>().enabled = true;
                St[i].sprite2D = StSprite[1];

                if (ClearStageNo > i)
                {
                    StClear[i].enabled = true;
                }
            }
        }

        // Waiting here keeps the extra ad from appearing until the 0.75-second fade has finished.
        yield return StartCoroutine(FeadOut());

        if (Singleton<AdManager>.Instance != null && adenable == "adon")
        {
            Singleton<AdManager>.Instance.GoodAdShow();
        }
    }

    public void SelectSecenetitle()
    {
        if (ScreenFlg == false)
        {
            AudioController.Play("決定");
            ScreenFlg = true;
            StartCoroutine(FeadIn("Title"));
        }

    }

    public void SelectSecene(string scenename)
    {
        // Only the first request starts a fade; later taps during it play no sound and load
        // nothing.
        if (ScreenFlg == false)
        {
            AudioController.Play("決定");
            ScreenFlg = true;
            StartCoroutine(FeadIn(scenename));
        }
    }


    IEnumerator FeadIn(string SeceneName)
    {
        Fead.SetActive(true);

        float starttime = Time.timeSinceLevelLoad;
        float dif = Time.timeSinceLevelLoad - starttime;
        float interbal = 0.15f;

        while (dif <= interbal)
        {
            dif = Time.timeSinceLevelLoad - starttime;
            // Alpha rises from 0 to 1 over 0.15 s, and Lerp clamps, so the last frame is fully
            // opaque before the load.
            float alpha = Mathf.Lerp(0, 1, dif / interbal);
            FeadOutBG.SetColor(alpha);
            yield return null;
        }

        Application.LoadLevel(SeceneName);
    }

    IEnumerator FeadOut()
    {
        Fead.SetActive(true);

        float starttime = Time.timeSinceLevelLoad;
        float dif = Time.timeSinceLevelLoad - starttime;
        float interbal = 0.75f;

        while (dif <= interbal)
        {
            dif = Time.timeSinceLevelLoad - starttime;
            float alpha = Mathf.Lerp(1, 0, dif / interbal);
            FeadOutBG.SetColor(alpha);
            yield return null;
        }
        // The overlay is switched off once it is fully transparent.
        Fead.SetActive(false);
    }

    //パーミッション時（連携アプリの使用を承認したり拒否したときに発生する）にはステージセレクトに戻って広告を表示する
    void OnApplicationPause(bool Pause)
    {
        //バックグラウンドから戻ってきた時
        if (Pause == false)
        {
            // Shows an interstitial each time the app comes back from the background while ads are
            // on.
            if (Singleton<AdManager>.Instance != null && adenable == "adon")
            {
                Singleton<AdManager>.Instance.InterstitialShow();
            }
        }
    }
}
