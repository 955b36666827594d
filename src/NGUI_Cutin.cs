/*
 * Shows a chapter title cut-in when a level loads. The label fades in over half a second, holds,
 * then fades out together with a collider sprite. Afterwards input is re-enabled, the game manager
 * is notified, and the cut-in objects are destroyed.
 */
using UnityEngine;
using System.Collections;

public class NGUI_Cutin : MonoBehaviour {
	
	private int NowStage = 0;
    
	private string[] StageName = {
		"第一章",
		"第二章",
		"第三章",
		"第四章",
		"第五章",
		"第六章",
		"第七章",
		"第八章",
		"第九章",
		"第十章",
		"最終章",
	};
	
	[SerializeField]
	private GameObject Cutin = null;
	
	[SerializeField]
	private UILabel Label = null;
	
	[SerializeField]
	private UISprite Collider;
	private GameObject CutinCollider;
	
	private InputEventTrigger InputObj;
	
	void Awake() {
		InputObj = GameObject.FindGameObjectWithTag("Input").GetComponent<InputEventTrigger>();
		CutinCollider = GameObject.FindGameObjectWithTag("CutinCollider");
	}
	
	void Start () {
		
		AudioController.Play("章のはじまり");
		
		// A level named "st3" parses to stage 3 and shows StageName[2]; any other level name keeps
		// the label's existing text.
		if (Application.loadedLevelName.Substring(0, 2) == "st") {
			NowStage = int.Parse(Application.loadedLevelName.Substring(2));
			Label.text = StageName[NowStage - 1];
		}
		
		StartCoroutine( CutinAnimeStart() );
	}

	IEnumerator CutinAnimeStart() {
		
		Collider.SetColor(1f);
		
		yield return null;
		
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = 0.5f;
		
		while (diff <= interval) {
			
			diff = Time.timeSinceLevelLoad - starttime;
			
			// 時間経過のパーセンテージを求める
			float alpha = Mathf.Lerp(0f, 1f, diff / interval);
			
			// αの更新
			Label.color = new Color(1f, 1f, 1f, alpha);
			
			yield return null;
		}
		
		// Holds the fully opaque title for one second, twice the interval, before fading out.
		yield return new WaitForSeconds(interval * 2);

        starttime = Time.timeSinceLevelLoad;
		diff = Time.timeSinceLevelLoad - starttime;
		
		while (diff <= interval) {
			
			diff = Time.timeSinceLevelLoad - starttime;
			
			// 時間経過のパーセンテージを求める
			float alpha = Mathf.Lerp(1f, 0f, diff / interval);
			
			// αの更新
			Label.color = new Color(1f, 1f, 1f, alpha);
			Collider.SetColor(alpha);
			
			yield return null;
		}
		// Runs only after the fade-out loop ends, so the game manager receives CutinAnimeEnd once
		// the label is fully transparent.
		InputObj.InitEnd();
		GameObject.FindGameObjectWithTag("GameManager").SendMessage("CutinAnimeEnd");
		Destroy(Cutin.gameObject);
		Destroy(CutinCollider.gameObject);
	}
	
    
}
