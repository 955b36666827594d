/*
 * Animation event relay that tells the NGUIManager singleton a slide finished.
 */
using UnityEngine;
public class ActionSelectAnime : MonoBehaviour
{
	public void SlidInEnd()
	{
		Singleton<NGUIManager>.Instance.ActionSelectDispEnd();
	}

	public void SlidOutEnd()
	{
		Singleton<NGUIManager>.Instance.ActionSelectUnDispEnd();
	}
}
