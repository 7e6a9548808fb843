/*
 * Forces portrait orientation on Awake and exposes QuestComplete through IsQuestAvailable; an
 * editor context menu entry adds 10 to CarryOverCurrency.
 */
using UnityEngine;

public class UserInformation : MonoBehaviour
{

    public int giftDelay;
    public int rewardAdDelay;
    public bool QuestComplete;

    // Use this for initialization
    void Awake()
    {
        Screen.orientation = ScreenOrientation.Portrait;
    }

    internal bool IsQuestAvailable()
    {
        return QuestComplete;
    }

    [ContextMenu("Add 10 Metal")]
    void AddCarryOverCurrency()
    {
        UserData.current.CarryOverCurrency += 10;

    }
}
