/*
 * Pages through the tutorial background objects with left and right arrow buttons that wrap
 * around, showing only the selected one, and hides the tutorial root on close.
 */
using UnityEngine;

public class NGUITutorial : MonoBehaviour {
	
	[SerializeField]
	private GameObject Tuto = null;
	
	[SerializeField]
	private GameObject[] BG;
	private int BGCnt = 0;
	
	[SerializeField]
	private GameObject RightBtn;
	
	[SerializeField]
	private GameObject LeftBtn;
	
	public void ArrowBtnPush(string name) {
		
		AudioController.Play("ボタン");
		
		if (name == "RightBtn") {
			BGCnt++;
			// Stepping past the last page wraps back to index 0.
			if (BGCnt == BG.Length) {
				BGCnt = 0;
			}
		}
		
		if (name == "LeftBtn") {
			BGCnt--;
			if (BGCnt == -1) {
				BGCnt = BG.Length - 1;
			}
		}
		
		for (int j = 0; j < BG.Length; j++) {
			BG[j].SetActive(false);
		}
		
		BG[BGCnt].SetActive(true);
		
	}
	
	public void Close() {
		AudioController.Play("ボタン");
		Tuto.SetActive(false);
	}
}
