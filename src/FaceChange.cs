/*
 * Sets the face sprite to FaceSprite[FaceNo], so FaceNo must be a valid index.
 */
using UnityEngine;
public class FaceChange : MonoBehaviour
{
	[SerializeField]
	private UI2DSprite Face;

	public Sprite[] FaceSprite;

	public void FaceChangeDisp(int FaceNo)
	{
		this.Face.sprite2D = this.FaceSprite[FaceNo];
	}
}
