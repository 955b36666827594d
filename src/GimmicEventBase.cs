/*
 * Base component for tappable objects. Input calls ButtonDown, which plays an optional scale tween
 * and runs the assigned DownEvent. If an UpObj is set, it then hides every open GimmicGroup screen
 * before showing UpObj and passing its name to the UI and game manager.
 */
using UnityEngine;

// ギミック用親クラス（Groupを除く）
public class GimmicEventBase : MonoBehaviour
{
	// ギミック（アイテムギミックはGimmicItemGroup, その他GimmicGroupから取得する）
	private GimmicGroup gimmic;

	// 前後と連動するギミックがある場合（シャンプーまわりの棚など）はここに入ってます
	[SerializeField]
	private GameObject UpObj;

    // 定義されているなら引数なしメソッドを定義できる
    public System.Action DownEvent { get; set; }
    public System.Action UpEvent { get; set; }

	protected virtual void Awake()
    {
    }
    // Use this for initialization
    protected virtual void Start()
    {
		// The group is found by tag in Start, so ButtonDown relies on Start having run.
		gimmic = GameObject.FindGameObjectWithTag("GimmicGroup").GetComponent<GimmicGroup>();
    }

	// タップ時呼ばれるメソッド
    public virtual void ButtonDown()
    {
		// ボタンの点滅させたいギミックは簡単に消したかったので割愛できるように
		var btn_tween_scale = gameObject.GetComponent<ButtonTweenScale>();
		if (btn_tween_scale != null)
		{
			btn_tween_scale.StarUp();
		}

        // UpObj is shown only when a DownEvent is assigned, and only after that event runs.
        if (DownEvent != null)
		{
			DownEvent();
			if(UpObj != null)
			{
				// 自分が呼ばれたらUpObjを表示する前に画面外のギミックを非表示に
				gimmic.GimmicUnDisp();
				UpObj.SetActive(true);
				NGUIManager.Instance.GimmicDisp();

				GM_Base.Instance.GimmicDisp(UpObj.name);
			}
		}
    }

	// スワイプ系は使ってない
    public virtual void ButtonUp()
    {
        if (UpEvent != null)
            UpEvent();
    }
}
