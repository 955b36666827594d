/*
 * Shows a stage hint page in an embedded web view and logs each time it is opened. HintShow turns
 * a transform's position into a top offset, and HintView then creates, initialises and loads the
 * WebViewObject once, using a URL built from the stage number and the saved ad setting.
 * SetVisibilityOn and SetVisibilityOff later show or hide that same view together with the
 * HintCollider object found in Start. Showing does nothing until initialisation has succeeded, and
 * each show also posts a log request.
 */
using UnityEngine;
using System;
using System.Collections;

[RequireComponent(typeof(WebViewObject))]
public class AdWebViewHint : MonoBehaviour
{
    string UrlMenu;
    WebViewObject webViewObjectHint;

    int height;

    NGUIManager UI;

    [SerializeField]
    GameObject HintCollider;

    [SerializeField]
    GameObject Info;

    /// <summary>
    /// Set once the view has been initialised and loaded; from then on HintView does nothing, so
    /// later stage numbers and offsets are not applied.
    /// </summary>
    bool isinit = false;

    // Use this for initialization
    void Start()
    {
        UI=GameObject.Find("UI Root").GetComponent<NGUIManager>();
        HintCollider = GameObject.FindGameObjectWithTag("HintCollider");
        HintCollider.SetActive(false);
    }

    public void HintShow(int StNo, Transform pos = null, Camera uicame = null)
    {
        if (pos != null && uicame != null)
        {
            // Screen-space y counts up from the bottom, so this is the pixel distance from the top
            // edge down to pos; on a 1280-pixel-tall screen with the point at y 1100, height is
            // 180.
            height = Screen.height - (int)uicame.WorldToScreenPoint(pos.position).y;
        }
        else
        {
           height = 0;
        }
        HintView(StNo);
    }

    public void HintView(int StageNo)
    {
        // A new GameObject is created only until a view has been initialised; later calls keep it.
        if (isinit == false)
            webViewObjectHint = (new GameObject("webViewObjectHint")).AddComponent<WebViewObject>();
        if (webViewObjectHint != null && isinit == false)
        {
            try
            {
                // The ad flag falls back to "adon" when it was never saved, so the page gets
                // adenable=adon by default.
                string Url = PublicMethod.StringBuild(new object[] { ServerExamination.BaseURL, "/hint.php","?os=", "android", "&stage=",StageNo,"&adenable=",
                                                                        PlayerPrefs.GetString("adenable","adon")});

                // Init has to come before the load, and its callback only writes messages sent
                // from the page to the log.
                webViewObjectHint.Init(
                        cb: (msg) =>
                        {
                            Debug.Log(string.Format("CallFromJS[{0}]", msg));
                        }
                    );
                webViewObjectHint.LoadURLWithData(Url);
                try
                {
                    isinit = true;
                    // The margin uses the height from the HintShow call that triggered
                    // initialisation.
                    webViewObjectHint.SetMargins(0, height, 0, 0);
                }
                catch(Exception e1)
                {
                    
                }
            }
            catch (Exception e2)
            {
                
            }
        }
    }

    public void SetVisibilityOn()
    {
        if (isinit == false)
            return;

        // The log request runs as a coroutine, so the view appears without waiting for the server.
        StartCoroutine(logToServer());

        HintCollider.SetActive(true);
        webViewObjectHint.SetVisibility(true);
    }

    public void SetVisibilityOff()
    {
        HintCollider.SetActive(false);
        webViewObjectHint.SetVisibility(false);
    }


    IEnumerator logToServer()
    {
        WWWForm form = new WWWForm();
        form.AddField("hash", PlayerPrefs.GetString("hash"), System.Text.Encoding.UTF8);
        form.AddField("os", 1);
        string url = PublicMethod.StringBuild(new object[]{ServerExamination.BaseURL,
            "hint_update.php"});

        using (WWW www = new WWW(url, form))
        {
            // Yielding the WWW pauses the coroutine until the request finishes; the response is
            // not read, and the using block releases the request afterwards.
            yield return www;

            try
            {

            }
            catch (Exception ex)
            {
                Debug.LogWarning("エラー : " + ex.Message);
            }
        }
    }
}
