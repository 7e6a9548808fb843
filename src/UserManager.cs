/*
 * Loads user data on Awake if none is loaded yet, forces portrait orientation, and wraps changes
 * to UserData.current that are saved at once: mute, next ad time and next gift time. In Update,
 * the U key prints the user data and Y prints the unlock count followed by each unlocked name.
 */
using UnityEngine;

public class UserManager : MonoBehaviour
{

    public int giftDelayMinutes;
    public int rewardAdDelayMinutes;
    public bool QuestComplete;

    // Use this for initialization
    void Awake()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        if (UserData.current == null)
        {
            UserData.Load();
        }

    }

    /// <summary>
    /// Clears all PlayerPrefs before GenerateNewUser builds a fresh user.
    /// </summary>
    public void ResetSavedData()
    {
        DeletePlayerPrefs();
        UserData.GenerateNewUser();
    }


    void Update()
    {

        if (Input.GetKeyDown(KeyCode.U))
        {
            print(UserData.current.ToString());
        }

        if (Input.GetKeyDown(KeyCode.Y))
        {
            print(UserData.current.Unlocks.Count);
            for (int i = 0; i < UserData.current.Unlocks.Count; i++)
            {
                print(UserData.current.Unlocks[i]);
            }
        }
    }

    public void SetMute(bool state)
    {
        UserData.current.Muted = state;
        UserData.current.Save();
    }

    public void IncrimentAdDelay()
    {
        UserData.current.NextAd = System.DateTime.Now.AddMinutes(rewardAdDelayMinutes);
        UserData.current.Save();
    }

    public void IncrimentGiftDelay()
    {
        UserData.current.MinigamePlays++;
        // Uses the local clock; with giftDelayMinutes 30, a call at 12:00 sets NextGift to 12:30.
        UserData.current.NextGift = System.DateTime.Now.AddMinutes(giftDelayMinutes);
        UserData.current.Save();
    }

    [ContextMenu("Add 100 Metal")]
    void AddCarryOverCurrency()
    {
        // Unlike the setters above, this change is not saved here.
        UserData.current.CarryOverCurrency += 100;
    }

    [ContextMenu("Delete PlayerPrefs")]
    void DeletePlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }
}
