using UnityEngine;

/// <summary>
/// Shortcuts on components: show or hide the GameObject, and set the alpha of a sprite or widget.
/// </summary>
public static class ComponentExtensions {
	public static void SetActive(this Component c, bool active) {
		c.gameObject.SetActive(active);
	}

	/// <summary>
	/// Keeps r, g and b and sets only the alpha.
	/// </summary>
	public static void SetColor(this Component c, float alpha) {
		var sprite = c as SpriteRenderer;
		if(sprite != null) {
			var color = sprite.color;
			sprite.color = new Color(color.r, color.g, color.b, alpha);
		}
		var widget = c as UIWidget;
		if(widget != null) {
			var color = widget.color;
			widget.color = new Color(color.r, color.g, color.b, alpha);
		}
	}
}
