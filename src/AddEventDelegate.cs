/*
 * Stores a list of EventDelegates and runs all of them when StartEvent is called; ObjectLiner uses
 * it as its completion callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class AddEventDelegate : MonoBehaviour {
	public List<EventDelegate> _event = new List<EventDelegate>();


	// Use this for initialization
	void Start () {
	
	}

	public void StartEvent() {
		EventDelegate.Execute(_event);
	}
}
