/*
 * Adds one to a lifetime counter in UserData for each recorded event.
 */
using UnityEngine;

public class StatTracker : MonoBehaviour
{
    public void RecordDebrisKill()
    {
        // Does nothing if no user data is loaded yet.
        if (UserData.current != null)
        {
            UserData.current.DebrisDestroyedStat++;
        }
    }
    public void RecordEnemyKill()
    {
        if (UserData.current != null)
        {
            UserData.current.EnemiesDestroyedStat++;
        }
    }
    public void RecordMinigamePlay()
    {
        if (UserData.current != null)
        {
            UserData.current.MinigamesPlayedStat++;
        }
    }
    public void RecordGoldStored()
    {
        if (UserData.current != null)
        {
            // Adds one per call, whatever amount was stored.
            UserData.current.GoldStoredStat++;
        }
    }
}
