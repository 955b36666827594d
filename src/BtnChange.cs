/*
 * Swaps the SpriteRenderer's sprite to the pressed image on mouse down and back to the released
 * image on mouse up.
 */
using UnityEngine;
public class BtnChange : MonoBehaviour
{
	[SerializeField]
	private Sprite down;

	[SerializeField]
	private Sprite up;

	private SpriteRenderer btn;

	private void Start()
	{
		this.btn = base.gameObject.GetComponent<SpriteRenderer>();
	}

	private void OnMouseDown()
	{
		this.btn.sprite = this.down;
	}

	private void OnMouseUp()
	{
		this.btn.sprite = this.up;
	}
}
