/*
 * Animation event relay that forwards events to the Result controller GM, passing this component's
 * No as the step where one is needed.
 */
using UnityEngine;
public class ResultAnimationEnd : MonoBehaviour
{
	public Result GM;

	public int No;

	public void TextStart()
	{
		this.GM.TextStart(this.No);
	}

	public void TrueTextStart()
	{
		this.GM.TrueTextStart();
	}

	public void TrueAnime2End()
	{
		this.GM.TrueAnime2End();
	}

	public void TrueTextEnd()
	{
		this.GM.TrueTextEnd();
	}

	public void ShootStart()
	{
		AudioController.Play("爆発");
		this.GM.ShootStart();
	}

	public void AnimationEnd()
	{
		this.GM.AnimationEnd(this.No);
	}
}
