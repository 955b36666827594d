/*
 * Wires questionnaire buttons to the base class. OnTransmission packs the answers and starts a
 * coroutine that turns them into a sex code and an age code, posts them with the saved hash, and
 * then calls TransmissionEnd.
 */
using UnityEngine;
using System.Collections;
using System;

using UIQuestionnaire;

public class AppliQuestionnaire : QuestionnaireBase {

	public void OnAnswer() {
		AnswerButton();
	}

	public void OnNoAnswer() {
		NoAnswerButton();
	}

	public void OnLaterAnswer() {
		LaterAnswerButton();
	}

	public void OnTransmission() {
		var data = DataCreate();
		Debug.Log("Data--->"+data);
		// The coroutine is started by name, so StopCoroutine("ITransmission") can cancel it.
		StartCoroutine("ITransmission",data);
	}

	public void OnClose() {
		LaterAnswerButton();
	}

	IEnumerator ITransmission(string data) {
		yield return null;

		Debug.Log("Data--->"+data);

		// Expects "flags&flags". The index of the last "1", plus one, becomes the code, and all
		// zeros give 0. "0,1&0,0,1" gives sex 2 and age 3. Input with no '&' throws at _data[1],
		// so nothing is sent.
		var _data = data.Split('&');
		var _sex = _data[0].Split(',');
		var _age = _data[1].Split(',');
		var sex = 0;var age = 0;
		for(int i=0; i<_sex.Length;++i) {
			if(_sex[i] == "1") {
				sex = i+1;
			}
		}
		for(int i=0; i<_age.Length;++i) {
			if(_age[i] == "1") {
				age = i+1;
			}
		}
		Debug.Log("sex == "+ sex);
		Debug.Log("age == "+ age);
		var from = new WWWForm();
		from.AddField("hash",PlayerPrefs.GetString("hash"),System.Text.Encoding.UTF8);
		from.AddField("os",1);
		from.AddField("sex",sex);
		from.AddField("age",age);
		
		var url = PublicMethod.StringBuild("http://survey-host.example/","clear_update.php");
		using(WWW www = new WWW(url,from)) {
			// Yielding the WWW waits until the request ends, whether or not it succeeds.
			yield return www;
			
			try {
			} catch(Exception e) {
				Debug.LogWarning("エラー : " + e.Message);
			}
		}

		// Runs after every completed request, including a failed one.
		TransmissionEnd();
	}
}
