using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;


/// <summary>
/// Removes this component, not its GameObject, 0.2 s after start.
/// </summary>
public class DestroyMyself : MonoBehaviour
{
    public TitleEfect TE;
    void Start()
    {
        Destroy(this, 0.2f);
    }

    void Update()
    {
    }

}

public class StartBtn : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Waits one second, then loads scene "1st".
	/// </summary>
	IEnumerator StartGame()
	{
		yield return new WaitForSeconds(1.0f);
		Application.LoadLevel("1st");
	}
}
