using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    public Animator fader;

    /// <summary>
    /// Latch so that one tap starts the fade only once, even while the touch is held over several
    /// frames.
    /// </summary>
    private bool changing;
    private void Start()
    {
        changing = false;
    }

    // Update is called once per frame
    private void Update()
    {
        //if you have not been clicked and you click on screen
        if (!changing)
        {
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
            {
                changing = true;
                //change the scene
                fader.SetBool("Fading", true);
            }
        }
    }

    /// <summary>
    /// Loads by scene name, so a scene called "Space" must be in the build settings.
    /// </summary>
    public void ChangeScene()
    {
        SceneManager.LoadScene("Space");
    }
}
