/*
 * Drives the scrolling level as a singleton. It moves WorldContainer at Velocity, keeps a chain of
 * 60-unit track segments ahead, and every Rate seconds spawns a row of pooled objects read from a
 * text spawn grid. Reset prepares a run and leaves it Stopped, and StartSpawn switches to Moving
 * and advances the stage. After LevelTime seconds with the player alive, the state becomes Shop;
 * it waits for the pool to empty, spawns the shop and halts scrolling while the player is inside,
 * and ExitShop resumes spawning. Grids are parsed in Awake into tiers keyed "Tier" plus a number,
 * and stage selects both the tier and the difficulty interval given to enemies.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelController : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake; other scripts, and CompleteTutorial, reach the controller through it.
    /// </summary>
    public static LevelController levelController;

    public TextAsset LevelDataFile;

    public Transform WorldContainer;
    public GameObject[] LevelSegmentPrefabs;
    public Transform[] Spawners;

    public LevelInterval[] LevelIntervals;

    public GameObject ShopSegmentPrefab;
    public GameObject StartingSegmentPrefab;
    public GameObject TutorialSegment;
    public Shop shop;

    public Vector3 Velocity;
    public float LevelTime;
    public float Rate;
    public bool MovingLevel;

    private float LevelTimer;
    private float SpawnTimer;
    private LevelControllerState State;

    private GameObject LastSegment;
    private GameObject ShopSegment;
    private List<GameObject> ActiveSegments;
    private Dictionary<string, string[]> LevelObjectData;

    private int mapIndex = 0;
    private string currentSpawnGrid;
    private int stage = 0;
    /// <summary>
    /// A new segment is appended whenever the last segment's z falls to this value or below.
    /// </summary>
    private float forwardEdge = 40;

    private void Awake()
    {
        levelController = this;
        ParseLevelData();
        ActiveSegments = new List<GameObject>();
    }

    void Update()
    {
        switch (State)
        {
            case LevelControllerState.Moving:
                LevelTimer += Time.deltaTime;
                SpawnTimer += Time.deltaTime;

                if (LevelTimer >= LevelTime)
                {
                    // If the player has died, the state stays Moving and the timer keeps running.
                    if (Player.player.Alive)
                    {
                        // Spawners[5] serves as the shop's staging point, so at least six spawners
                        // are required.
                        shop.transform.position = Spawners[5].position;
                        LevelTimer = 0;
                        State = LevelControllerState.Shop;
                    }
                }

                if (SpawnTimer > Rate)
                {
                    SpawnTimer = 0;
                    PlaceNextObjects();
                }
                break;
            case LevelControllerState.Shop:

                // Shop setup waits until every pooled object is inactive and the shop is not
                // already active.
                if (!ObjectPool.objectPool.HasActiveObjects && !shop.gameObject.activeInHierarchy)
                {
                    UIManager.current.CarryOverCurrency.Show();
                    shop.Spawn();
                    shop.transform.position = transform.position;
                    shop.transform.SetParent(WorldContainer);
                    Player.player.playerState = PlayerState.Shopping;
                    MusicPlayer.instance.PlayShopMusic();
                }
                // Once the player is inside and shopping is not yet available, the camera moves to
                // the shop view and the shop opens.
                if (shop.playerInShop && !shop.shoppingAvailable && shop.gameObject.activeSelf)
                {
                    Camera.main.GetComponent<CameraFollow>().target = shop.cameraPosition;
                    shop.Show();
                }

                MovingLevel = !shop.playerInShop;
                break;
            case LevelControllerState.Stopped:
                MovingLevel = false;
                break;
            case LevelControllerState.Tutorial:
                break;
        }


        if (MovingLevel)
        {
            MoveLevelSegments();
        }
        // This check runs in every state, so LastSegment must exist before the first Update; Awake
        // places none, Reset does.
        if (LastSegment.transform.position.z <= forwardEdge)
        {
            PlaceSegment(null);
        }
    }

    void PlaceNextObjects()
    {
        // The grid is one string of rows, each Spawners.Length characters long. With six spawners,
        // mapIndex 2 reads characters 12 to 17, one per spawner.
        char[] curArray = currentSpawnGrid.ToCharArray(mapIndex * Spawners.Length, Spawners.Length);
        for (int i = 0; i < curArray.Length; i++)
        {
            PooledObject obj;
            // Small random jitter on x and z keeps spawned objects from lining up exactly;
            // indestructible pieces skip it.
            Vector3 pos = new Vector3(Random.Range(-.2f, .2f), 0, Random.Range(-.2f, .2f));
            switch (curArray[i])
            {
                case '-':
                    break;
                case 'm':
                    AddObjectToWorld("Treasure-Small", Spawners[i].position + pos, Spawners[i].rotation, true);
                    break;
                case 'c':
                    obj = AddObjectToWorld("Crocodile", Spawners[i].position + pos, Spawners[i].rotation);
                    obj.GetComponent<Enemy>().Initialize(GetLevelInterval());
                    break;
                case 'e':
                    obj = AddObjectToWorld("Enemy", Spawners[i].position + pos, Spawners[i].rotation);
                    obj.GetComponent<Enemy>().Initialize(GetLevelInterval());
                    break;
                case 'E':
                    obj = AddObjectToWorld("EnemyElite", Spawners[i].position + pos, Spawners[i].rotation);
                    obj.GetComponent<Enemy>().Initialize(GetLevelInterval());
                    break;
                case 'O':
                    obj = AddObjectToWorld("Asteroid-Large", Spawners[i].position + pos, Spawners[i].rotation);
                    obj.GetComponent<Enemy>().Initialize(GetLevelInterval());
                    break;
                case 'o':
                    // Integer Range(1, 4) picks variant 1, 2 or 3.
                    obj = AddObjectToWorld("Asteroid-Small" + (Random.Range(1, 4)), Spawners[i].position + pos, Spawners[i].rotation);
                    obj.GetComponent<Enemy>().Initialize(GetLevelInterval());
                    break;
                case 'I':
                    obj = AddObjectToWorld("IndestructibleL1", Spawners[i].position, Spawners[i].rotation, false);
                    break;
                case 'i':
                    obj = AddObjectToWorld("IndestructibleS" + (Random.Range(1, 2)), Spawners[i].position, Spawners[i].rotation, false);
                    break;
            }

        }
        mapIndex++;
        // After the last full row, a fresh grid is drawn for the current stage and reading
        // restarts at row 0.
        if (currentSpawnGrid.Length <= mapIndex * Spawners.Length)
        {
            ActivateNewSpawnGrid();
        }
    }

    public PooledObject AddObjectToWorld(string name, Vector3 position, Quaternion rotation, bool scaleToLevel = false)
    {
        PooledObject pooledObject = ObjectPool.objectPool.Get(name);
        pooledObject.transform.position = position;
        pooledObject.transform.rotation = rotation;
        // Reparenting to WorldContainer makes pooled objects scroll along with the level.
        pooledObject.transform.SetParent(WorldContainer);
        return pooledObject;
    }

    void MoveLevelSegments()
    {
        WorldContainer.position += Velocity * Time.deltaTime;
        for (int i = 0; i < ActiveSegments.Count; i++)
        {
            if (ActiveSegments[i].activeSelf)
            {
                // Segments are 60 units long; those a full length behind are hidden and removed.
                if (ActiveSegments[i].transform.position.z <= -60f)
                {
                    ActiveSegments[i].SetActive(false);
                    Destroy(ActiveSegments[i]);
                    // Decrementing i after removal keeps the loop from skipping the element that
                    // shifts into this slot.
                    ActiveSegments.RemoveAt(i--);
                }
            }
        }
    }

    void ParseLevelData()
    {
        LevelObjectData = new Dictionary<string, string[]>();
        // '%' separates blocks; within a block, '&' separates the tier key from its grids, and
        // each grid has line breaks and spaces removed. A repeated key makes Dictionary.Add throw.
        var splitData = LevelDataFile.text.Split('%');

        for (int i = 0; i < splitData.Length; i++)
        {
            List<string> gridData = new List<string>();
            var line = splitData[i].Split('&');
            for (int j = 1; j < line.Length; j++)
            {
                line[j] = line[j].Replace("\r\n", string.Empty);
                line[j] = line[j].Replace(" ", string.Empty);
                gridData.Add(line[j]);
            }

            LevelObjectData.Add(line[0], gridData.ToArray());
        }
    }

    LevelInterval GetLevelInterval()
    {
        // Stages past the last configured interval reuse the final one.
        if(stage >= LevelIntervals.Length)
        {
            return LevelIntervals[LevelIntervals.Length-1];
        }
        return LevelIntervals[stage];
    }

    void ActivateNewSpawnGrid()
    {
        mapIndex = 0;
        currentSpawnGrid = GetNextMap(stage);
    }

    string GetNextMap(int tier)
    {
        var level = tier;
        // Tiers above the highest index fall back to Count - 1, which assumes the keys run from
        // Tier0 upward without gaps.
        if (level >= LevelObjectData.Count)
        {
            level = LevelObjectData.Count - 1;
        }
        var randomIndex = UnityEngine.Random.Range(0, LevelObjectData["Tier" + level].Length);

        return LevelObjectData["Tier" + level][randomIndex];

    }

    public void PlaceSegment(GameObject segment, bool replaceLast = false)
    {
        if (segment == null)
        {
            // A null segment means a random prefab from LevelSegmentPrefabs.
            var randIndex = Random.Range(0, LevelSegmentPrefabs.Length);
            segment = LevelSegmentPrefabs[randIndex];
        }
        var newSegment = Instantiate(segment);
        if (LastSegment == null)
        {
            newSegment.transform.position = Vector3.zero;
        }
        else
        {
            if (replaceLast)
            {
                newSegment.transform.position = LastSegment.transform.position;
                // The replaced segment is only deactivated. It stays in ActiveSegments, where
                // MoveLevelSegments skips inactive entries, until Reset destroys it.
                LastSegment.SetActive(false);
            }
            else
            {
                // Each new segment sits 60 units further along z than the previous one.
                newSegment.transform.position = LastSegment.transform.position + new Vector3(0, 0, 60);
            }
        }
        ActiveSegments.Add(newSegment);
        newSegment.transform.SetParent(WorldContainer);
        LastSegment = newSegment;
    }

    public void Reset(bool tutorial)
    {
        SpawnTimer = 0;
        LevelTimer = 0;
        mapIndex = 0;
        stage = 0;
        // Clearing LastSegment makes the next PlaceSegment start at the origin.
        LastSegment = null;

        if (ActiveSegments == null)
        {
            ActiveSegments = new List<GameObject>();
        }

        // Old segments still in the list are destroyed here.
        for (int i = 0; i < ActiveSegments.Count; i++)
        {
            Destroy(ActiveSegments[i]);
        }
        ActiveSegments = new List<GameObject>();

        if (!tutorial)
        {
            PlaceSegment(StartingSegmentPrefab, false);
        }
        else
        {
            PlaceSegment(TutorialSegment, false);
        }
        // The first grid is drawn at stage 0; StartSpawn then raises stage, so later grids and
        // enemy intervals use tier 1 onward.
        ActivateNewSpawnGrid();

        // The run is left halted, with the ship inactive and the pool emptied, until StartSpawn or
        // StartTutortial is called.
        State = LevelControllerState.Stopped;
        MovingLevel = false;
        Player.player.ship.ToggleActivity(false);
        ObjectPool.objectPool.DeactivateAll();
    }

    public void StartSpawn()
    {
        State = LevelControllerState.Moving;
        MovingLevel = true;
        Camera.main.GetComponent<CameraFollow>().ResetToOrigin();
        Player.player.playerState = PlayerState.Active;
        // Every start, including each exit from the shop, moves one stage deeper.
        stage++;
    }

    public void PauseSpawn()
    {
        State = LevelControllerState.Stopped;
        MovingLevel = false;
        if (Player.player.ship)
        {
            Player.player.playerState = PlayerState.Stop;
        }
    }

    internal void CompleteTutorial()
    {
        UserData.current.TutorialComplete = true;
        UserData.current.Save();
        levelController.StartSpawn();
    }

    public void StartTutortial()
    {
        State = LevelControllerState.Tutorial;
        // The Tutorial state scrolls the level but never spawns grid rows or advances toward the
        // shop.
        MovingLevel = true;
    }

    public void ExitShop()
    {
        StartSpawn();
        shop.Hide();
        UIManager.current.CarryOverCurrency.Hide();
        MusicPlayer.instance.PlayMainMusic();
    }

}

[System.Serializable]
public struct LevelInterval
{
    public int Level;
    public Color Color;
    public float DifficultyMultiplier;
    public LevelInterval(int level, Color color, float difficultyMultiplier)
    {
        Level = level;
        Color = color;
        DifficultyMultiplier = difficultyMultiplier;
    }
}
