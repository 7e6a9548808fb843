/*
 * Hands a given link to Unity's Application.OpenURL to open it.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour {


    public OpenURL()
	{

	}

	public void OpenLink ( string url )
	{
		Application.OpenURL(url);
	}

}
