/*
 * Opens the questionnaire in answer and then hides its own GameObject.
 */
using UnityEngine;

public class Test : MonoBehaviour {
	public AppliQuestionnaire answer;

	void Start() {
	}

	public void OnAnswer() {
		answer.IsActive = true;
		gameObject.SetActive(false);
	}

}
