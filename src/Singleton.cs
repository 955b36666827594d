using UnityEngine;

/// <summary>
/// Scene-wide single instance, found lazily with FindObjectOfType and cached. It has no Awake of its
/// own, since the subclasses declare theirs; Instance is null while the scene holds none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	static T instance;

	public static T Instance {
		get {
			if(instance == null) {
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}
}
