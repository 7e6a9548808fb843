/*
 * Shows a stats panel by setting its Animator's Visible flag, then copies six counters from
 * UserData.current into Text fields; Hide clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;


public class StatViewer : MonoBehaviour {

    public Text NumberOfPlays;
    public Text GoldStored;
    public Text DebrisDestroyed;
    public Text EnemiesDefeated;
    public Text GiftsAvailable;
    public Text MinigamesPlayed;

	public void FillStats()
    {
        GetComponent<Animator>().SetBool("Visible", true);

        // The panel still becomes visible with no user data loaded; the texts then keep whatever
        // they last showed.
        if (UserData.current == null)
            return;

        NumberOfPlays.text          = (UserData.current.NumberOfPlays).ToString();
        GoldStored.text             = (UserData.current.GoldStoredStat).ToString();
        DebrisDestroyed.text        = (UserData.current.DebrisDestroyedStat).ToString();
        EnemiesDefeated.text        = (UserData.current.EnemiesDestroyedStat).ToString();
        // The gifts label is filled from MinigamePlays.
        GiftsAvailable.text         = (UserData.current.MinigamePlays).ToString();
        MinigamesPlayed.text        = (UserData.current.MinigamesPlayedStat).ToString();
    }

    public void Hide()
    {
        GetComponent<Animator>().SetBool("Visible", false);
    }

}
