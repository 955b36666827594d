/*
 * Collects a GameObject's child transforms into a serialized list, each paired with an anchor
 * Point. The editor "Init" menu command rebuilds that list from the current children. Pointinit
 * snaps the tk2d camera anchor once and then switches it off, so the object keeps that position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class AdSpriteBase : MonoBehaviour {
	public string basetag;//BasePointオブジェクト群の親に付けたタグ名を入力

	[Serializable]
	public struct BaseObj {
		public Point point;
		[SerializeField]
		Transform obj;

		public Bounds RenderBox {
			get {
				return obj.GetComponent<Renderer>().bounds;
			}
		}
		
		public BaseObj(Transform _obj) {
			obj = _obj;
			point = Point.TOP;
		}
	}

	public enum Point {
		CUSTOM,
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
	List<BaseObj> baseobj_list = new List<BaseObj>();

	public List<BaseObj> BaseObjList {
		get { return baseobj_list; }
	}


	[ContextMenu("Init")]
	void Init() {
		baseobj_list.Clear();

		// Cast<Transform> yields only direct children; ordering by name keeps the list order
		// stable across rebuilds.
		var basetransform_list = transform.Cast<Transform>().OrderBy(t => t.name).ToList();
		foreach(var t in basetransform_list) {
			// Each new entry starts at TOP; other points must be chosen in the Inspector.
			var BPObj = new BaseObj(t);
			baseobj_list.Add(BPObj);
		}
	}

	
	public void Pointinit(Camera adcamera) {
		var anchor = gameObject.GetComponent<tk2dCameraAnchor>();
		// The forced update places the object before disabling, otherwise the anchor would never
		// move it.
		anchor.ForceUpdateTransform();
		anchor.enabled = false;
	}
}
