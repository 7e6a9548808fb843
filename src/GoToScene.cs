/*
 * Loads the scene named by SceneName whenever ChangeScene is invoked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToScene : MonoBehaviour {

	public string SceneName;

	public void ChangeScene()
	{
		SceneManager.LoadScene(SceneName);
	}
}
