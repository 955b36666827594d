/*
 * Decides whether a full-frame ad package is shown and opens or closes it. Awake hides the frame
 * and reads the saved rate and package name. A caller then asks EnableDisplay; only a true result
 * loads the web view, after which Display and Close toggle it together with the frame.
 */
using UnityEngine;

public class ActPackage : MonoBehaviour {
	public GameObject frame;
	public ActWebView actwebview;

	bool view_stat;
	public bool ViewStat {
		get { return view_stat; }
	}
	float delay_time;

	bool autoshow;
	int rate;
	string installed;

	InstallCheckPlugin ic;

	void Awake() {
		if(frame.activeSelf) {
			frame.SetActive(false);
		}
		rate = PlayerPrefs.GetInt("actadRate",0);
		installed = PlayerPrefs.GetString("actadPackage",string.Empty);
		ic = gameObject.AddComponent<InstallCheckPlugin>();
	}

	// Use this for initialization
	void Start() {
	}

	public bool EnableDisplay() {
		if(!AdManager.IsAd) {
			return false;
		}
		if(ic.isInstalled(installed)) {
			return false;
		}
		// Random.Range with ints returns 1 to 9, so rate 4 passes on 1, 2 and 3, a chance of 3 in
		// 9. Rate 0 or 1 never passes, and 10 or more always passes.
		if(UnityEngine.Random.Range(1,10) < rate) {
			actwebview.Init();
			return true;
		}
		return false;
	}

	public void Display() {
		Debug.Log("ActAd:  Display start!!!!!!!");
		if(actwebview != null) {
			actwebview.visible = true;
		}
		frame.SetActive(true);
	}

	public void Close() {
		// Plays the button sound before hiding, so the sound also plays when Close is called from
		// code.
		AudioController.Play("ボタン");
		if(actwebview != null) {
			actwebview.visible = false;
		}
		frame.SetActive(false);
	}
}
