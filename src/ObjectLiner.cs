/*
 * Moves this object from where it stood when enabled to a target over a set time, either linearly
 * or shaped by a curve. When it finishes, it snaps to the target, runs the AddEventDelegate
 * callbacks and disables itself. Enabling it again restarts the move from the current position.
 */
using UnityEngine;


[RequireComponent(typeof(AddEventDelegate))]
public class ObjectLiner : MonoBehaviour {
	public enum AnimationTyoe {
		Constant,
		Curve,
	}
	public AnimationTyoe type;

	[SerializeField]
	Transform target_obj;
	Vector3 start;


	[SerializeField]
	float time;
	[SerializeField]
	AnimationCurve curve;
	float starttime;


	[SerializeField]
	AddEventDelegate completed_event;


	Transform this_obj;

	void OnEnable() {
		this_obj = transform;
		if(completed_event == null) {
			completed_event = GetComponent<AddEventDelegate>();
		}
		// A time of zero or less snaps to the target at once, skips the tween and completes.
		if(time <= 0f) {
			this_obj.position = target_obj.position;
			completed_event.StartEvent();
			enabled = false;
			return;
		}
		// Time.timeSinceLevelLoad follows Time.timeScale and resets when a scene loads.
		starttime = Time.timeSinceLevelLoad;
		start = this_obj.position;
	}

	// Update is called once per frame
	void Update () {
		var sec = Time.timeSinceLevelLoad - starttime;
		// With time 2 and 0.5 seconds passed, rate is 0.25, a quarter of the way.
		var rate = sec / time;

		// The frame continues after this; Vector3.Lerp clamps, so Constant still lands on the
		// target.
		if(rate >= 1f) {
			this_obj.position = target_obj.position;
			if(completed_event != null) {
				completed_event.StartEvent();
			}

			enabled = false;
		}
		if(type == AnimationTyoe.Constant) {
			this_obj.position = Vector3.Lerp(start,target_obj.position,rate);
		}else if(type == AnimationTyoe.Curve) {
			// The curve maps rate to a blend factor; for example, a curve value of 0.5 at rate
			// 0.25 puts the object halfway there.
			var cur = curve.Evaluate(rate);
			this_obj.position = Vector3.Lerp(start,target_obj.position,cur);
		}
	}

	void OnDrawGizmosSelected() {
		// this_obj is set only in OnEnable, so no gizmo is drawn before the first enable.
		if(this_obj == null) {
			return;
		}
		Gizmos.DrawSphere(target_obj.position,0.1f);
		Gizmos.DrawSphere(start,0.1f);
		Gizmos.DrawLine(start,target_obj.position);
	}
}
