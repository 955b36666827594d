/*
 * Runs a web view sized to this GameObject's renderer. Awake attaches and initialises the
 * WebViewObject once. Init loads the ad page and sets margins from the renderer bounds projected
 * through the AdManager camera. The visible property stores a flag and forwards it to the view.
 */
using UnityEngine;

public class ActWebView : MonoBehaviour {
	bool _visible;
	public bool visible {
		// The value is stored even without a view, but it is applied only when a view exists.
		set {
			_visible = value;
			if(webviewobj != null) {
				webviewobj.SetVisibility(_visible);
			}
		}
		get {
			return _visible;
		}
	}

	WebViewObject webviewobj;
	tk2dCameraAnchor anchor;

	void Awake () {
		if(webviewobj == null) {
			webviewobj = gameObject.AddComponent<WebViewObject>();
			webviewobj.Init((msg) => {
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
			});
		}
	}

	public void Init(){
		WebViewCreate();
	}

	void WebViewCreate () {
		var url = PublicMethod.StringBuild(ServerExamination.BaseURL,"adview.php","?os=","android","&version=","103");
		Debug.Log(url);

		try {
			webviewobj.LoadURLWithData(url);
			try {
				// Margins are distances from each screen edge; with a 1920 pixel high screen and
				// the box top projected at y 1500, top is 420.
				var left = (int)Singleton<AdManager>.Instance.AdCamera.WorldToScreenPoint(new Vector3(GetComponent<Renderer>().bounds.min.x,0f,0f)).x;
				var bottom = (int)Singleton<AdManager>.Instance.AdCamera.WorldToScreenPoint(new Vector3(0f,GetComponent<Renderer>().bounds.min.y,0f)).y;
				var right = Screen.width - (int)Singleton<AdManager>.Instance.AdCamera.WorldToScreenPoint(new Vector3(GetComponent<Renderer>().bounds.max.x,0f,0f)).x;
				var top = Screen.height - (int)Singleton<AdManager>.Instance.AdCamera.WorldToScreenPoint(new Vector3(0f,GetComponent<Renderer>().bounds.max.y,0f)).y;
				webviewobj.SetMargins(left,top,right,bottom);
			} catch(System.Exception err) {
				// Any failure destroys this whole GameObject at once, so callers holding this
				// component must expect it to be gone.
				DestroyImmediate(gameObject);
				var err_text = PublicMethod.StringBuild("ActWebView----->SetMargins Err!!!\n",err.Message);
				Debug.LogError(err_text);
			}
		} catch (System.Exception err) {
			DestroyImmediate(gameObject);
			var err_text = PublicMethod.StringBuild("ActWebView----->LoadURLWithData Err!!!\n",err.Message);
			Debug.LogError(err_text);
		}
	}
}
