// Working replacement for the NGUI user-interface package (not NGUI): only the members the game's
// scripts call. Widgets keep their state (colour, sprite, text); nothing is drawn.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = new Color(1f, 1f, 1f, 1f);

	public void MakePixelPerfect() {}
}

public class UISprite : UIWidget {
	public string spriteName = string.Empty;
}

public class UI2DSprite : UIWidget {
	public Sprite sprite2D;
}

public class UILabel : UIWidget {
	public string text = string.Empty;
}

/// <summary>
/// Offset in pixels from the anchored side of the screen.
/// </summary>
public class UIAnchor : MonoBehaviour {
	public Vector2 pixelOffset;
}

public class UIInput : MonoBehaviour {
	public string value = string.Empty;
}

/// <summary>
/// A method of a target script, called by name.
/// </summary>
public class EventDelegate {
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName) {
		this.target = target;
		this.methodName = methodName;
	}

	public static void Execute(List<EventDelegate> list) {
		if(list == null) return;
		foreach(var del in list.ToArray()) {
			if(del.target == null) continue;
			var method = del.target.GetType().GetMethod(del.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			if(method != null) method.Invoke(del.target, null);
		}
	}
}
