/*
 * Opens and closes a menu together with a tagged blocking collider, and on opening may show an
 * interstitial ad chosen from settings stored in PlayerPrefs.
 */
using UnityEngine;

public class NGUI_Info : MonoBehaviour {
	
	[SerializeField]
	private GameObject Menu = null;
	
	private GameObject MenuCollider;

    string adenable = string.Empty;
    int interstitialmenurate;
    string interstitialmode_ = string.Empty;
		
	void Awake() {
        MenuCollider = GameObject.FindGameObjectWithTag("MenuCollider");
        MenuCollider.SetActive(false);

        adenable = PlayerPrefs.GetString("adenable", "adon");
        interstitialmenurate = PlayerPrefs.GetInt("interstitialmenurate",
                                              15);
        string interstitialmode = PlayerPrefs.GetString("interstitialmode",
                                                string.Empty);
        // Only a comma-separated mode setting is used; its second field names the ad provider, so
        // "x,nend" selects nend.
        if (interstitialmode.IndexOf(",") >= 0)
        {
            string[] val_arr = interstitialmode.Split(','); interstitialmode_ = val_arr[1];
        }
	}
	
	public void MenuDisp() {
		Menu.SetActive(true);
		MenuCollider.SetActive(true);

        // Integer Random.Range excludes 100, so the default rate of 15 gives about a 15 percent
        // chance per opening. An ad also needs adenable to be "adon" and a non-empty mode.
        if (Random.Range(0, 100) < interstitialmenurate &&
          Singleton<AdManager>.Instance != null && adenable == "adon"
          && interstitialmode_ != string.Empty)
        {
            if (interstitialmode_ == "nend")
            {
                Singleton<AdManager>.Instance.NendInterstitialShow();
            }
            if (interstitialmode_ == "goodad")
            {
                Singleton<AdManager>.Instance.GoodAdShow();
            }
        }
		
	}
	
	public void MenuUnDisp() {
		Menu.SetActive(false);
		MenuCollider.SetActive(false);
	}
}
