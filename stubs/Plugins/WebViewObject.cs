// Plain stand-in for the native web-view plugin (a device view): it shows nothing and records the
// page, margins and visibility it was given.
using UnityEngine;

public class WebViewObject : MonoBehaviour {
	public delegate void Callback(string msg);

	public Callback callback;
	public bool initialized;
	public string url;
	public int[] margins;
	public bool visible;

	public void Init(Callback cb = null) {
		callback = cb;
		initialized = true;
	}

	public void LoadURL(string url) {
		this.url = url;
	}

	public void LoadURLWithData(string url) {
		this.url = url;
	}

	public void SetMargins(int left, int top, int right, int bottom) {
		margins = new int[] { left, top, right, bottom };
	}

	public void SetVisibility(bool v) {
		visible = v;
	}
}
