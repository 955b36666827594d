using UnityEngine;

/// <summary>
/// MonoBehaviour that caches its transform in Awake.
/// </summary>
public class BaseObject : MonoBehaviour {
	Transform cachedtransform;

	protected virtual void Awake() {
		cachedtransform = transform;
	}

	public Vector3 LocalScale {
		get { return cachedtransform.localScale; }
		set { cachedtransform.localScale = value; }
	}
}
