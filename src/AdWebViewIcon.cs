/*
 * Places an ad icon web view. Init works out a pixel size and a URL for the chosen open mode, then
 * creates, loads and positions the view on its first call only. Show and Hide drive the view
 * directly, while the IsWebView setter also records the state.
 */
using UnityEngine;
using System;
public class AdWebViewIcon : MonoBehaviour {
	bool iswebview;
	public bool IsWebView {
		get {
			return iswebview;
		}
		set {
			iswebview = value;
			if(webviewobj != null) {
				webviewobj.SetVisibility(iswebview);
			}
		}
	}


	WebViewObject webviewobj;
	bool isinit;

	public void Init(AdSetting.WebView.Icon param) {
		var margin = param.margin;
		var url = string.Empty;
		// The shorter side times the DPI ratio, rounded up; a 100 by 80 box with ratio 1.5 gives
		// 120.
		var size = Mathf.CeilToInt(Mathf.Min(margin.Width,margin.Height)*DeviceInfo.DpiRatio);
		Debug.Log("size--->"+size);
		if(param.mode == AdSetting.WebView.OpenMode.DIRECT) {
			// DIRECT mode swaps part of the base host name and loads a different page, with no
			// type parameter.
			url = PublicMethod.StringBuild(ServerExamination.BaseURL.Replace("neet","ap_bana"),"escape_webview/escape_icon.php","?os=","android","&aid=","10161","&iconsize=",size,"&bkcolor=FFFFFF");
		} else {
			url = PublicMethod.StringBuild(ServerExamination.BaseURL,"webview/icon.php","?os=","android","&aid=","10161","&type=",param.TypeToString,"&iconsize=",size,"&bkcolor=FFFFFF");
		}
		// Later calls build a URL but do nothing with it, because the view exists.
		if(webviewobj == null) {
			webviewobj = gameObject.AddComponent<WebViewObject>();
			webviewobj.Init((msg) => {
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
			});
			webviewobj.LoadURL(url);
			webviewobj.SetMargins(margin.Left,margin.Top,margin.Right,margin.Bottom);
			if(param.automaticDisplay) {
				Show();
			}
		}
	}


	public void Show() {
		// Needs Init to have run first, and it does not update iswebview.
		webviewobj.SetVisibility(true);
	}

	public void Hide() {
		webviewobj.SetVisibility(false);
	}

	[System.Obsolete("非推奨の表示メソッドです。Showを使って下さい。")]
	public void VisibilityOff() {
		Show();
	}

	[System.Obsolete("非推奨の非表示メソッドです。Hideを使って下さい。")]
	public void VisibilityOn() {
		Hide();
	}
}
