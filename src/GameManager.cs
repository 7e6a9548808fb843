/*
 * Moves the main scene through the Opening, Gameplay and PostGame states. Each is entered through
 * the ChangeStateTo coroutine, which sets gameState at once and then runs timed UI and level
 * steps. Update only watches Opening and moves to Gameplay once the launch charge completes, while
 * EnterPostGame starts PostGame from outside. The high score at the start of Gameplay is kept in
 * oldHighScore. It later chooses between the new-high-score screenshot flow and the ordinary
 * results banners, which HideScreenShot also reaches.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager gameManager;

    public LevelController LevelController;
    public Player player;
    public UIManager uiManager;
    public LaunchCharge launchCharge;
    public ShareImageCanvas shareImageCanvas;
    public MessageManager messageManager;
    public NavButtonController navButtons;
    public MultiplierUI multiplier;
    public GameObject InstructionsUI;

    public ParticleSystem HighscoreEffect;
    public Transform HSEffectLocation;

    private int oldHighScore;

    private GameState gameState;

    void Awake()
    {
        gameManager = this;
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(ChangeStateTo(GameState.Opening));
    }

    // Update is called once per frame
    void Update()
    {
        switch (gameState)
        {
            case GameState.Opening:
                // ChangeStateTo sets gameState to Gameplay before its first yield, so this branch
                // starts the coroutine only once.
                if (launchCharge.ChargeComplete)
                    StartCoroutine(ChangeStateTo(GameState.Gameplay));
                break;
            case GameState.Gameplay:
                break;
            case GameState.PostGame:
                break;
            default:
                break;
        }
    }

    public void StartNewGame()
    {
        SceneManager.LoadScene("Space");
    }

    public void EnterPostGame()
    {
        StartCoroutine(ChangeStateTo(GameState.PostGame));
    }

    /// <summary>
    /// Must be run through StartCoroutine; only the steps after each yield are delayed, not the
    /// state change.
    /// </summary>
    public IEnumerator ChangeStateTo(GameState state)
    {
        gameState = state;
        switch (state)
        {
            case GameState.Opening:

                launchCharge.Reset();
                InstructionsUI.SetActive(false);
                LevelController.Reset(!UserData.current.TutorialComplete);
                LevelController.PauseSpawn();
                navButtons.EnableAllButtonsExcept(new NavButton[] { NavButton.Play, NavButton.Share });
                messageManager.Hide();
                StartCoroutine(uiManager.OpenSplash());
                // The waits spread out the opening: splash at once, launch charge after 2s,
                // multiplier buttons and input after 3s.
                yield return new WaitForSeconds(2);

                launchCharge.Visible(true);
                ObjectPool.objectPool.DeactivateAll();

                yield return new WaitForSeconds(1);
                multiplier.ShowButtons();
                launchCharge.AllowInput = true;
                break;
            case GameState.Gameplay:

                InstructionsUI.SetActive(true);
                launchCharge.Visible(false);

                uiManager.HideTitle();
                uiManager.HiScoreVisibility(false);
                uiManager.CurrencyVisibility(false);
                uiManager.ScoreVisibility(true);

                navButtons.EnableAllButtonsExcept(new NavButton[] { NavButton.Share, NavButton.Play, NavButton.Change, NavButton.Unlock, NavButton.Settings });

                player.Reset();
                // Saved before play so PostGame can tell whether this run beat it.
                oldHighScore = UserData.current.HighScore;

                yield return new WaitForSeconds(1);
                multiplier.HideButtons();

                // The ship goes active with normal spawning only once the tutorial is done;
                // otherwise the tutorial starts instead.
                if (UserData.current.TutorialComplete)
                {
                    player.playerState = PlayerState.Active;
                    player.ship.ToggleActivity(true);
                    LevelController.StartSpawn();
                }
                else
                    LevelController.StartTutortial();
                break;
            case GameState.PostGame:
                UserData.current.NumberOfPlays++;
                // The stored high score changes only when this run scores strictly more than the
                // value at Gameplay start.
                if (oldHighScore < Player.player.Score)
                {
                    UserData.current.HighScore = Player.player.Score;
                }
                UserData.current.Save();

                uiManager.CurrencyVisibility(true);
                player.playerState = PlayerState.Stop;
                player.GetComponent<PlayerController>().enabled = false;
                LevelController.PauseSpawn();
                
                navButtons.gameObject.SetActive(false);
                yield return new WaitForSeconds(0.2f);

                // Compares against the value saved just above, so this is true exactly when this
                // run set a new high score.
                if (oldHighScore < UserData.current.HighScore) // New High Score
                {
                    shareImageCanvas.TakeCameraScreenshot("I beat my high score! " + System.Environment.NewLine + UserData.current.HighScore);
                    yield return new WaitForSeconds(0.5f);
                    navButtons.EnableButton(NavButton.Share, true);

                    // Parented to the main camera so it stays in view, and destroyed after its
                    // main duration.
                    ParticleSystem ps = Instantiate(HighscoreEffect, HSEffectLocation.position, HSEffectLocation.rotation, Camera.main.transform);
                    Destroy(ps.gameObject, ps.main.duration);

                    ShowScreenShot();
                } 
                else
                {
                    shareImageCanvas.TakeCameraScreenshot("Score " + System.Environment.NewLine + player.Score);
                    navButtons.gameObject.SetActive(true);
                    // An empty exception list enables every nav button.
                    navButtons.EnableAllButtonsExcept(new NavButton[0]);
                    StartCoroutine(messageManager.ShowBanners(oldHighScore));
                }

                break;
        }

        yield return null;
    }

    public void ShowScreenShot()
    {
        shareImageCanvas.ShowScreenShot();
        uiManager.HidePostGameWindows();
        messageManager.Hide();
    }

    /// <summary>
    /// Returns from the screenshot view to the same results banners the non-record path shows.
    /// </summary>
    public void HideScreenShot()
    {
        shareImageCanvas.HideScreenshot();
        navButtons.gameObject.SetActive(true);
        navButtons.EnableAllButtonsExcept(new NavButton[0]);
        StartCoroutine(messageManager.ShowBanners(oldHighScore));
    }

    public void GotoSlotMachine()
    {
        SceneManager.LoadScene("Unlocker");
    }

    public void GotoShipSelector()
    {
        SceneManager.LoadScene("ShipSelect");
    }
}
