// Working replacement for the maker's log package (its server is not to be had): a log is a form of
// key/value pairs posted through WWW to ServerExamination.BaseURL + "log.php".
using System.Collections;
using UnityEngine;

namespace ActTransmission {
	public class PostData {
		public string key;
		public string value;

		public PostData(string key, string value) {
			this.key = key;
			this.value = value;
		}
	}

	public static class DataTransmission {
		/// <summary>
		/// Posts the pairs; with debugLog each pair is also written to the log.
		/// </summary>
		public static IEnumerator LogToServer(bool debugLog, PostData[] data) {
			var form = new WWWForm();
			foreach(var d in data) {
				form.AddField(d.key, d.value, System.Text.Encoding.UTF8);
				if(debugLog) Debug.Log(d.key + "=" + d.value);
			}
			using(var www = new WWW(ServerExamination.BaseURL + "log.php", form)) {
				yield return www;
			}
		}
	}
}
