// Working replacement for the 2D Toolkit sprite and camera anchor (not 2D Toolkit): only the members
// the game's scripts call. A sprite keeps the name it was set to; an anchor counts its forced updates.
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
	public string spriteName = string.Empty;

	public void SetSprite(string name) {
		spriteName = name;
	}
}

public class tk2dCameraAnchor : MonoBehaviour {
	public int forcedUpdates;

	public void ForceUpdateTransform() {
		forcedUpdates++;
	}
}
