/*
 * Runs a timed minigame in three states. Prep counts down prepTime with input locked. Active
 * counts down gameTime, spawns a random prefab every spawnTime seconds and tracks each one until
 * its OnRemoved fires. After gameTime it waits until every spawned object is gone or
 * minigameForceStopTime more seconds pass. It then awards MinigameCollector.coins to the saved
 * user data once and enters End, which shows the exit button. The one timer resets between Prep
 * and Active, so each phase measures from zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Minigame : MonoBehaviour {
    public float prepTime, gameTime, spawnTime;
    public Text prepLabel, gameLabel, resultsLabel;

    public MinigameController controller;
    public MoneySprayer moneySprayer;

    public Animator Instruction1;
    public Animator Instruction2;
    public Text endgameText;
    public Button ExitButton;

    public MinigameObject[] ObjectPrebs;

    float timer, spawnTimer;
    MinigameState state;

    private System.Collections.Generic.List<MinigameObject> objects;

    private float minigameForceStopTime;

	// Use this for initialization
	void Start () {
        timer = 0;
        spawnTimer = 0;
        this.minigameForceStopTime = 20f;

        state = MinigameState.Prep;
        endgameText.gameObject.SetActive(false);
        controller.AllowInput = false;
        ExitButton.gameObject.SetActive(false);

        objects = new System.Collections.Generic.List<MinigameObject>();

        StartCoroutine(ShowInstructions());
    }

    IEnumerator ShowInstructions() {
        yield return new WaitForSeconds(1.5f);
        Instruction1.Play("InstructionShow");

        yield return new WaitForSeconds(0.2f);
        Instruction2.Play("InstructionShow");
    }
	
	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;

        switch (state)
        {
            case MinigameState.Prep:
                // On the frame timer reaches prepTime, input is enabled and the timer restarts for
                // Active.
                if (timer < prepTime)
                {
                    // Shows rounded seconds left, so 2.6 remaining displays 3.
                    prepLabel.text = Mathf.RoundToInt(prepTime - timer).ToString();
                }
                else
                {
                    controller.AllowInput = true;
                    state = MinigameState.Active;
                    timer = 0;
                    prepLabel.text = string.Empty;
                }
                break;
            case MinigameState.Active:
                if (timer < gameTime)
                {
                    gameLabel.text = Mathf.RoundToInt(gameTime - timer).ToString();

                    spawnTimer += Time.deltaTime;
                    if (spawnTimer >= spawnTime)
                    {
                        // Resetting to zero rather than subtracting spawnTime drops any overshoot,
                        // so spawns drift slightly later than every spawnTime.
                        spawnTimer = 0;
                        MinigameObject inst = SpawnObject();
                        objects.Add(inst);
                        // The subscription lets RemoveMinigameObject shrink the list that the end
                        // condition waits on.
                        inst.OnRemoved += RemoveMinigameObject;
                    }
                }
                else if (this.objects.Count <= 0 || (this.timer - gameTime) > this.minigameForceStopTime) // all objects are removed from view or we have waited long enough let's end the game
                {
                    endgameText.gameObject.SetActive(true);
                    controller.AllowInput = false;
                    gameLabel.text = string.Empty;
                    endgameText.GetComponent<Animator>().Play("Show");
                    endgameText.text = "You collected <color=yellow>" + MinigameCollector.coins.ToString() + " gold</color>!";
                    // These changes happen only once, because state becomes End in the same frame;
                    // Save then stores them.
                    UserData.current.MinigamePlays--;
                    UserData.current.MinigamesPlayedStat++;
                    UserData.current.CarryOverCurrency += MinigameCollector.coins;
                    StartCoroutine(moneySprayer.SprayCoins(MinigameCollector.coins));
                    state = MinigameState.End;
                    UserData.current.Save();

                }
                else
                {
                    // Shown while spawned objects are still in play after time is up.
                    gameLabel.text = "Waiting...";
                }
                break;
            case MinigameState.End:
                ExitButton.gameObject.SetActive(true);
                break;
            default:
                break;
        }
	}

    public MinigameObject SpawnObject()
    {
        int index = Random.Range(0, ObjectPrebs.Length);
        MinigameObject instance = Instantiate(ObjectPrebs[index]);

        // Integer Random.Range excludes 5, so the x offset is a whole number from -5 to 4, and the
        // sideways force is the same.
        instance.transform.position = this.transform.position + new Vector3(Random.Range(-5, 5), 0, 0);
        
        instance.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(Random.Range(-5, 5), 0, 0));


        return instance;
    }

    public void ExitMinigame()
    {
        SceneManager.LoadScene("Space");
    }

    private void RemoveMinigameObject(MinigameObject obj) {
        this.objects.Remove(obj);
    }
}
