/*
 * Shows an ad web view laid over the on-screen box of the scene object "ActiconBase". Start calls
 * WebIconDisp, which measures that object's renderer through the main camera and builds a query
 * URL from the inspector fields and saved preferences. It then creates a web view GameObject with
 * a fixed name, but only when none is found. VisibilityOn, VisibilityOff and iconDestory act on
 * that view afterwards.
 */
using UnityEngine;
public class ActAdWebViewIcon : MonoBehaviour {
	enum OS {
		Android = 1,
		iOS = 2,
	}
	
	//OSの種類
	[SerializeField]
	OS os;
	
	
	//広告ID
	public int AID;
	
	//Webビューの自動表示
	public bool automaticDisplay = false;
	
	
	public string UrlAdWebViewIcon;
	
	
	WebViewObject webViewObjectIcon;
	
	
	GameObject Adobject;
	

	void Awake() {
	}
	
	// Use this for initialization
	void Start () {
		WebIconDisp();
	}
	
	//空中写字広告
	public void WebIconDisp() {
		Adobject = GameObject.Find("ActiconBase");//把啟用白底的矩形位置取出來
		// Width of the base on screen in pixels, scaled by the saved "DpiRatio" and truncated. For
		// example, edges at x 100 and 400 with ratio 1.5 give 450.
		int size = (int)((Camera.main.WorldToScreenPoint(new Vector3(Adobject.GetComponent<Renderer>().bounds.max.x,0,0)).x -
		                  Camera.main.WorldToScreenPoint(new Vector3(Adobject.GetComponent<Renderer>().bounds.min.x,0,0)).x)*PlayerPrefs.GetFloat("DpiRatio"));
		// GameObject.Find sees only active objects, so a repeat call or another instance reuses a
		// live view instead of stacking a second one.
		if(GameObject.Find("webViewObjectIcon")==null) {//如果沒有此物件時就創造new
			Debug.Log("AdWebViewIcon==DispStart");
			// The query is added to a copy, so the field keeps the bare address for a later call.
			string url = UrlAdWebViewIcon+"?bkcolor=000000&os="+(int)os+"&aid="+AID+"&device="+PlayerPrefs.GetString("Device")+"&iconsize="+size;
			
			Debug.Log("UrlAdWebViewIcon=="+ url);
			webViewObjectIcon = (new GameObject("webViewObjectIcon")).AddComponent<WebViewObject>();
			webViewObjectIcon.Init((msg) => {
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
			});
			webViewObjectIcon.LoadURLWithData(url);
			// Each margin is a distance from a screen edge, so the view covers the base's
			// projected box; screen y grows upward, hence top and right subtract from the screen
			// size.
			webViewObjectIcon.SetMargins((int)Camera.main.WorldToScreenPoint(new Vector3( Adobject.GetComponent<Renderer>().bounds.min.x,0,0)).x,
			                             Screen.height - (int)Camera.main.WorldToScreenPoint(new Vector3(0,Adobject.GetComponent<Renderer>().bounds.max.y,0)).y,
			                             Screen.width - (int)Camera.main.WorldToScreenPoint(new Vector3(Adobject.GetComponent<Renderer>().bounds.max.x,0,0)).x,
			                             (int)Camera.main.WorldToScreenPoint(new Vector3(0,Adobject.GetComponent<Renderer>().bounds.min.y,0)).y);
			
			if (automaticDisplay) {
				webViewObjectIcon.SetVisibility(true);
			}
		}
	}
	
	//Webビューを非表示にする
	public void VisibilityOff() {
		// The field is set only by the creating branch above, so these calls need WebIconDisp to
		// have created the view on this same instance.
		webViewObjectIcon.SetVisibility(false);
	}
	
	//Webビューを表示する
	public void VisibilityOn() {
		webViewObjectIcon.SetVisibility(true);
	}

	public void iconDestory() {
		// The view is looked up by name, so this removes it whichever instance made it, and a
		// later WebIconDisp can then build a fresh one.
		Destroy(GameObject.Find("webViewObjectIcon"));
	}
}
