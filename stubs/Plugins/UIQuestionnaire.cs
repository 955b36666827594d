// Working replacement for the maker's survey popup package (not to be had): the popup object,
// its ask page and question page, and the answer toggles for sex and age.
using UnityEngine;

namespace UIQuestionnaire {
	public class QuestionnaireBase : MonoBehaviour {
		public GameObject AskPage;
		public GameObject QuestionPage;
		public bool[] SexToggles = new bool[2];
		public bool[] AgeToggles = new bool[6];

		/// <summary>
		/// Shows or hides the popup.
		/// </summary>
		public bool IsActive {
			get { return gameObject.activeSelf; }
			set { gameObject.SetActive(value); }
		}

		public void AnswerButton() {
			AskPage.SetActive(false);
			QuestionPage.SetActive(true);
		}

		/// <summary>
		/// Declined: the popup closes and is not asked again.
		/// </summary>
		public void NoAnswerButton() {
			PlayerPrefs.SetString("questionnaire", "no");
			IsActive = false;
		}

		/// <summary>
		/// Asked again later: the popup closes and nothing is kept.
		/// </summary>
		public void LaterAnswerButton() {
			IsActive = false;
		}

		/// <summary>
		/// "sex flags&amp;age flags", each a comma list of 0 and 1, one a toggle.
		/// </summary>
		public string DataCreate() {
			return Flags(SexToggles) + "&" + Flags(AgeToggles);
		}

		public void TransmissionEnd() {
			PlayerPrefs.SetString("questionnaire", "answered");
			IsActive = false;
		}

		static string Flags(bool[] toggles) {
			return string.Join(",", System.Array.ConvertAll(toggles, t => t ? "1" : "0"));
		}
	}
}
