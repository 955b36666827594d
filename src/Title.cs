/*
 * Runs the title screen: it fades in from black, enables the RPG button only when ads are on,
 * offers the ActPackage display, and fades to black before loading stage 1 or the stage select
 * scene. GoRPG opens an external page in the browser instead.
 */
using UnityEngine;
using System.Collections;


public class Title : MonoBehaviour {

    bool ScreenFlg = false;

    [SerializeField]
    UISprite FeadOutBG;

    [SerializeField]
    ActPackage actpackage;

    InstallCheckPlugin ic;
    [SerializeField]
    Collider2D RPG;

    string url;

    IEnumerator Start()
    {
        // The RPG collider and the package display wait until the 0.25-second fade has finished.
        yield return StartCoroutine(FeadOut());
        if (PlayerPrefs.GetString("adenable", "adon") == "adon")
        {
            RPG.enabled = true;
        }

        if (actpackage.EnableDisplay() == true)
        {
            actpackage.Display();
        }
    }

    public void AnswerCheck()
    {
    }

    public void GoRPG()
    {
        string url = string.Empty;

        url = "http://rpg.example/";

        AudioController.Play("決定");
        Application.OpenURL(url);
    }

    /// <summary>
    /// Starting here loads stage 1 ("st1") directly.
    /// </summary>
    public void GoStage()
    {
        AudioController.Play("決定");
        StartCoroutine(FeadIn("st1"));
    }

    public void GoStageSelect()
    {
        AudioController.Play("決定");
        StartCoroutine(FeadIn("StageSelect"));
    }


    IEnumerator FeadIn(string SeceneName)
    {
        // Only the first request fades and loads; a later tap still plays its sound in GoStage or
        // GoStageSelect, but the coroutine ends at once.
        if (ScreenFlg == false)
        {
            ScreenFlg = true;
            FeadOutBG.SetActive(true);

            float starttime = Time.timeSinceLevelLoad;
            float dif = Time.timeSinceLevelLoad - starttime;
            float interbal = 1.0f;

            while (dif <= interbal)
            {
                dif = Time.timeSinceLevelLoad - starttime;
                // Alpha goes from 0 to 1 over one second before the scene loads.
                float alpha = Mathf.Lerp(0, 1, dif / interbal);
                FeadOutBG.SetColor(alpha);
                yield return null;
            }

            Application.LoadLevel(SeceneName);
        }

    }

    IEnumerator FeadOut()
    {
        float starttime = Time.timeSinceLevelLoad;
        float dif = Time.timeSinceLevelLoad - starttime;
        float interbal = 0.25f;

        while (dif <= interbal)
        {
            dif = Time.timeSinceLevelLoad - starttime;
            float alpha = Mathf.Lerp(1, 0, dif / interbal);
            FeadOutBG.SetColor(alpha);
            yield return null;
        }
        // The overlay is hidden once it is transparent, then one more frame passes before Start
        // continues.
        FeadOutBG.SetActive(false);
        yield return null;
    }

}
