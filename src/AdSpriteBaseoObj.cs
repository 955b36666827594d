/*
 * Holds one anchor Point and a target Transform, and exposes the target's renderer bounds. Its
 * Point has no CUSTOM member, so numeric values differ from AdSpriteBase.Point.
 */
using UnityEngine;

public class AdSpriteBaseoObj : MonoBehaviour {
	public enum Point {
		TOP_LEFT,
		TOP,
		TOP_RIGHT,
		LEFT,
		CENTER, 
		RIGHT,
		BOTTOM_LEFT,
		BOTTOM,
		BOTTOM_RIGHT
	}

	[SerializeField]
	Point point;

	[SerializeField]
	Transform obj;

	public Bounds RenderBox {
		get {
			return obj.GetComponent<Renderer>().bounds;
		}
	}

	// Use this for initialization
	void Start() {
	}
}
