/*
 * Polls input every frame once InitEnd has been called. It converts the pointer position to world
 * space with the view camera and calls ButtonDown on the GimmicEventBase of the collider hit on
 * the tap layers. UpdateButton calls only the mouse path, and the release and drag handlers do
 * nothing.
 */
using UnityEngine;

// Raycasthitした後各GimmicEventBaseのButtonDownを呼び出す
public class InputEventTrigger : MonoBehaviour
{
	public LayerMask taplayers;

	private Camera viewcamera;

	private bool init = false;

	// タップエフェクト用オブジェクト
	[SerializeField]
	private GameObject tapprefab;

	void Awake()
	{
		// The camera is found by the exact name View Camera, and every position conversion below
		// depends on it.
		viewcamera = GameObject.Find("View Camera").GetComponent<Camera>();
	}

	// GMBase(object)がInit入った状態からデフォルトのコマンドだけ
	// 読み終わった時点でUpdateButton()を呼び出せるように
	public void InitEnd()
	{
		init = true;
	}

	void Update()
	{
		if(init)
		{
			UpdateButton();
		}
	}

	// タップしたらタップ位置に白い円滲むようなヤツ
	public void TapEffect()
	{
		Vector3 curvec = Vector3.zero;
		curvec = viewcamera.ScreenToWorldPoint(Input.mousePosition);

		// The TouchBase prefab is loaded from Resources, created at the origin and then moved to
		// the tap point.
		var nGUIActorObj = (GameObject)Instantiate(Resources.Load("TouchBase"),Vector3.zero,Quaternion.identity);
		nGUIActorObj.transform.position = curvec;	
	}

	// ボタン情報取得メソッド
	private void UpdateButton()
	{
		//デバイスのタップと、エディタによるタップの差分(このゲームはMouseTap)
		MouseTap();
	}
	
	// Mouse入力だったらこっち
	private void MouseTap()
	{
		Vector3 curvec = Vector3.zero;
		curvec = viewcamera.ScreenToWorldPoint(Input.mousePosition);

		//１本指の時
		Collider2D target = Physics2D.OverlapPoint(curvec);
		// Some collider, on any layer, must be under the point before the tap-layer ray is cast.
		if(target != null)
		{
			// A ray of no length returns only a collider on the tap layers touching that point.
			var hit = Physics2D.Raycast(curvec, -Vector2.up, 0f, taplayers);
			if(hit)
			{
				// Checked in this order, the press frame goes only to ButtonDown and a held button
				// goes to ButtonMove.
				if(Input.GetMouseButtonDown(0))
				{
					ButtonDown(hit.transform);
				}
				else if(Input.GetMouseButton(0))
				{
					ButtonMove(hit.transform);
				}
				else if(Input.GetMouseButtonUp(0))
				{
					ButtonUp(hit.transform);
				}
			}
		}
	}
	
	// スマートフォンだったらここ
	private void DeviceTap()
	{
		// 多分使ってない
		int touchcnt = Input.touches.Length;
		if(Input.touches.Length == 0)
		{
			return;
		}
		
		for(int i=0 ; i < touchcnt; i++)
		{
			Touch touch = Input.GetTouch(i);
			Vector3 curvec = viewcamera.ScreenToWorldPoint(touch.position);

			Collider2D target = Physics2D.OverlapPoint(curvec);
			if(target != null)
			{
				var hit = Physics2D.Raycast(curvec, -Vector2.up, 0f, taplayers);
				if(hit)
				{
					// Each touch is handled separately by its own phase; stationary touches match
					// none of these branches.
					if(touch.phase == TouchPhase.Began)
					{
						ButtonDown(hit.transform);
					}
					else if(touch.phase == TouchPhase.Moved)
					{
						ButtonMove(hit.transform);
					}
					else if(touch.phase == TouchPhase.Ended)
					{
						ButtonUp(hit.transform);
					}
				}
			}
		}
	}

	// タップした時の処理（オーバーライドしたモノでは試してないかも）
	private void ButtonDown(Transform other)
	{
		// Hit objects without a GimmicEventBase are ignored.
		if(other.gameObject.GetComponent<GimmicEventBase>())
		{
			var gmEvent = other.gameObject.GetComponent<GimmicEventBase>();
			gmEvent.ButtonDown();
		}
	}
	
	private void ButtonUp(Transform other)
	{
	}
	
	private void ButtonMove(Transform other)
	{
	}
}
