/*
 * Keeps a banner-aligned object at a fixed pixel distance from the top or bottom screen edge. Init
 * computes that distance from the web DPI ratio plus the saved "ToolPos" offset. UpdatePosition
 * converts it into a world height, taking a detour through the UI camera for NGUI, and changes
 * only y. ExecuteInEditMode makes this run in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BannerAnchor : MonoBehaviour {
	public enum Type {
		Sprite2D,
		NGUI,
	}

	public enum Point 	{
		TopCenter,
		BottomCenter
	}

	public Type type;
	public Point point;
	public bool timing;
	public Camera main_camera;
	public Camera ui_camera;

	Vector3 banner_point;

	void Start() {
		Init();
		UpdatePosition();
	}

	void Init() {
		var dpi = DeviceInfo.WebDpiRatio;

		// A ratio of 0.5 or less uses 100; otherwise 50 times the ratio. A ratio of 2 with ToolPos
		// 10 gives 110.
		var virtul_height = dpi <= 0.5f? 100f:50f * dpi;//dpi<=0.5の音ゲー用調整
		banner_point.y = virtul_height + (float)PlayerPrefs.GetInt("ToolPos" ,0);
	}

	void UpdatePosition(){
		// Every point needs the main camera; BottomCenter with NGUI also needs the UI camera.
		if(point == Point.TopCenter){
			if(main_camera == null){
				return;
			}
		}else if(type == Type.NGUI){
			if(main_camera == null){
				return;
			}
			if(ui_camera == null){
				return;
			}
		}else if(main_camera == null){
			return;
		}
		Vector3 _banner;
		if(point == Point.TopCenter) {
			var _top_point = banner_point;
			// TopCenter measures from the top, so with height 1920 the point sits at y 1810.
			_top_point.y = Screen.height - banner_point.y;
			_banner = main_camera.ScreenToWorldPoint(_top_point);
		}else{
			_banner = main_camera.ScreenToWorldPoint(banner_point);
		}
		Vector3 _pos = transform.position;
		if(type == Type.NGUI){
			// For NGUI, the world point goes back to screen space and then into the UI camera's
			// world space, so the y value matches that camera.
			Vector3 _dummy = main_camera.WorldToScreenPoint(_banner);
			_pos.y = ui_camera.ScreenToWorldPoint(_dummy).y;
		}else{
			_pos.y = _banner.y;
		}
		transform.position = _pos;
	}
	void LateUpdate () {
		// With timing set, the position is applied only once in Start.
		if(timing)
			return;
		UpdatePosition();
	}
}
