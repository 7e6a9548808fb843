/*
 * A trigger in the tutorial that reacts when the ship enters and then turns itself off.
 */
using UnityEngine;

public class TutorialWaypoint : MonoBehaviour {

    public bool AllowPlayerControls;
    public bool MoveLevel;
    public bool PlayerFiring;
    public bool EndTutorial;
    public GameObject InfoSign;

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag != "Ship")
            return;

        if (InfoSign)
        {
            InfoSign.GetComponent<Animator>().SetBool("isUp", true);
            InfoSign.GetComponent<Animator>().SetBool("ShowFront", true);
        }
        // This is always assigned, so a waypoint with MoveLevel false stops a moving level.
        GameManager.gameManager.LevelController.MovingLevel = MoveLevel;
        if (EndTutorial)
            GameManager.gameManager.LevelController.CompleteTutorial();
        // Deactivating the waypoint means it fires only once.
        gameObject.SetActive(false);
    }
}
