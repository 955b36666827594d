/*
 * Hosts one web view for banners. BannerInit loads a header, center or footer page and sizes a 320
 * by 50 strip scaled by the web DPI ratio. RectangleInit loads a rectangle page with the caller's
 * margins. Both reuse a single WebViewObject. Show, Hide and IsWebView store the visibility and
 * apply it when the view exists.
 */
using UnityEngine;
public class AdWebViewBanner : MonoBehaviour {

	WebViewObject webviewobj;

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

	public void BannerInit(AdSetting.WebView.BannerList param) {

		var margin = param.margin;
		var url = string.Empty;
		// The view is created once and reused, so a later init call only reloads and moves it.
		if(webviewobj == null) {
			webviewobj = gameObject.AddComponent<WebViewObject>();
			webviewobj.Init((msg) => {
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
			});
		}
		url = PublicMethod.StringBuild(ServerExamination.BaseURL,"webview/banner/footer.php","?os=","android","&aid=","10161","&type=",param.TypeToString);//お知らせバナー専用のURL
		if(param.gravity == AdSetting.WebView.Gravity.TOP) {
			url = PublicMethod.StringBuild(ServerExamination.BaseURL,"webview/banner/header.php","?os=","android","&aid=","10161","&type=",param.TypeToString);//お知らせバナー専用のURL
			// Top placement: the bottom margin leaves a strip of 50 times the ratio. With height
			// 1920 and ratio 2, the bottom is 1820.
			margin.Bottom = Screen.height - Mathf.CeilToInt(50*DeviceInfo.WebDpiRatio);
		} else if(param.gravity == AdSetting.WebView.Gravity.CENTER) {
			// Center placement: with height 1920 and ratio 2, top and bottom are both 910, which
			// leaves 100 pixels around the middle.
			margin.Top = Screen.height - Mathf.CeilToInt((Screen.height/2) + 25*DeviceInfo.WebDpiRatio);
			margin.Bottom = Mathf.CeilToInt((Screen.height/2) - 25*DeviceInfo.WebDpiRatio);
		} else {
			// Footer placement leaves a strip of 50 times the ratio at the bottom. Sides not set
			// here keep the values from param.margin.
			margin.Top = Screen.height - Mathf.CeilToInt(50*DeviceInfo.WebDpiRatio);
		}
		// Screen.width/2 is integer division. With width 1080 and ratio 2, left and right are each
		// 220, which centres a 640 pixel wide view.
		margin.Left = Mathf.CeilToInt(Screen.width/2 - 160*DeviceInfo.WebDpiRatio);
		margin.Right = Screen.width - Mathf.CeilToInt((Screen.width/2) + 160*DeviceInfo.WebDpiRatio);


		webviewobj.LoadURLWithData(url);
		webviewobj.SetMargins(margin.Left,margin.Top,margin.Right,margin.Bottom);
		if(param.automaticDisplay) {
			IsWebView = true;
		}
	}
	
	/// <summary>
	/// Unlike BannerInit, this uses param.margin as given, with no scaling or centring.
	/// </summary>
	public void RectangleInit(AdSetting.WebView.BannerList param) {
		var url = string.Empty;
		url = PublicMethod.StringBuild(ServerExamination.BaseURL,"webview/banner/rectangle.php","?os=","android","&aid=","10161","&type=",param.TypeToString);//矩形バナー専用のURL
		if(webviewobj == null) {
			webviewobj = gameObject.AddComponent<WebViewObject>();
			webviewobj.Init((msg) => {
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
			});
		}
		webviewobj.LoadURLWithData(url);
		var margin = param.margin;
		webviewobj.SetMargins(margin.Left,margin.Top,margin.Right,margin.Bottom);
		if(param.automaticDisplay) {
			Show();
		}
	}

	public void Show() {
		IsWebView = true;
	}

	public void Hide() {
		IsWebView = false;
	}

}
