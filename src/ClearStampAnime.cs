/*
 * Animation event handler that plays one sound clip and the Rectangle animation together.
 */
using UnityEngine;
public class ClearStampAnime : MonoBehaviour
{
	[SerializeField]
	private Animation Rectangle;

	public void PlayCameraQuake()
	{
		AudioController.Play("レクタングル判子");
		this.Rectangle.Play();
	}
}
