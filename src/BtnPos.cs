/*
 * On start, moves this object to the referenced Btn object's world position.
 */
using UnityEngine;
public class BtnPos : MonoBehaviour
{
	[SerializeField]
	private GameObject Btn;

	private void Start()
	{
		base.gameObject.transform.position = this.Btn.transform.position;
	}
}
