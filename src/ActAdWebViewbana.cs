/*
 * Shows an ad web view over the on-screen box of the scene object "ActbanaBase". Start measures
 * that box through the main camera, appends the OS number, ad ID, saved device string and pixel
 * size to the base URL, and creates the web view under the name "webViewObjectbana" if no active
 * object has it. Because it uses its own object and view names, it can run beside the icon version
 * without either one finding or destroying the other.
 */
using UnityEngine;
public class ActAdWebViewbana : MonoBehaviour {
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
	
	
	public string UrlAdWebViewbana;
	
	
	WebViewObject webViewObjectbana;
	
	
	GameObject Adobject;
	

	void Awake() {
	}
	
	// Use this for initialization
	void Start () {
		WebIconDisp();
	}
	
	//空中写字広告
	public void WebIconDisp() {
		Adobject = GameObject.Find("ActbanaBase");//把啟用白底的矩形位置取出來
		// Projected width times the saved "DpiRatio", truncated to int; edges at 0 and 320 with
		// ratio 2 give 640.
		int size = (int)((Camera.main.WorldToScreenPoint(new Vector3(Adobject.GetComponent<Renderer>().bounds.max.x,0,0)).x -
		                  Camera.main.WorldToScreenPoint(new Vector3(Adobject.GetComponent<Renderer>().bounds.min.x,0,0)).x)*PlayerPrefs.GetFloat("DpiRatio"));
		// Skips all setup, including the margins and auto display, when a view with this name is
		// already active.
		if(GameObject.Find("webViewObjectbana")==null) {//如果沒有此物件時就創造new
			Debug.Log("AdWebViewbana==DispStart");
			// Appends to a copy, so the field keeps the bare address for a later call.
			string url = UrlAdWebViewbana+"?bkcolor=000000&os="+(int)os+"&aid="+AID+"&device="+PlayerPrefs.GetString("Device")+"&iconsize="+size;
			
			Debug.Log("UrlAdWebViewbana=="+ url);
			webViewObjectbana = (new GameObject("webViewObjectbana")).AddComponent<WebViewObject>();
			webViewObjectbana.Init((msg) => {
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
			});
			webViewObjectbana.LoadURLWithData(url);
			// Margins measured from each screen edge make the view's box match the renderer's box
			// on screen.
			webViewObjectbana.SetMargins((int)Camera.main.WorldToScreenPoint(new Vector3( Adobject.GetComponent<Renderer>().bounds.min.x,0,0)).x,
			                             Screen.height - (int)Camera.main.WorldToScreenPoint(new Vector3(0,Adobject.GetComponent<Renderer>().bounds.max.y,0)).y,
			                             Screen.width - (int)Camera.main.WorldToScreenPoint(new Vector3(Adobject.GetComponent<Renderer>().bounds.max.x,0,0)).x,
			                             (int)Camera.main.WorldToScreenPoint(new Vector3(0,Adobject.GetComponent<Renderer>().bounds.min.y,0)).y);
			
			if (automaticDisplay) {
				webViewObjectbana.SetVisibility(true);
			}
		}
	}
	
	//Webビューを非表示にする
	public void VisibilityOff() {
		// Needs this instance to have created the view; the field stays unset if the view already
		// existed at WebIconDisp time.
		webViewObjectbana.SetVisibility(false);
	}
	
	//Webビューを表示する
	public void VisibilityOn() {
		webViewObjectbana.SetVisibility(true);
	}

	public void iconDestory() {
		// Destruction is found by name and happens at the end of the frame.
		Destroy(GameObject.Find("webViewObjectbana"));
	}
}
