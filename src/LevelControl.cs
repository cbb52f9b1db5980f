/*
 * Runs one level. It lays out child clocks from a JSON layout in Resources, picks a starting
 * clock, fires the pointer on input and counts the time down. In survival it instead places clocks
 * on spawn points with no timer. LevelData and DataObject store x and y as whole numbers plus
 * hundredths. Pont reports hits by lowering CountClock and calling CheckWinGame, and reports
 * misses through LoadGameOver. currenClock is shared with Pont so both know where the next shot
 * starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson; // Con Json
using System.IO;

// Save Data level
public class LevelData
{
    public int[] p = new int[4];
    public int[] s = new int[4];

    // Convert float to Int
    private int Hundredths(float val)
    {
        // Keeps two decimals of the fraction, truncated, with the sign of val: 2.5 gives 50, and
        // -1.25 gives -25.
        return (int)((val - (int)val) * 100f);
    }

    // Convert Vector3 to index
    private int[] PackVector(Vector3 vector)
    {
        // Layout is [whole x, hundredths x, whole y, hundredths y]; z is not stored.
        return new int[] { (int)vector.x, Hundredths(vector.x),
                            (int)vector.y, Hundredths(vector.y) };
    }

    // Make
    public LevelData(Transform _transform)
    {
        p = PackVector(_transform.position);
        s = PackVector(_transform.localScale);
    }
}

public class DataObject
{
    // object position, scale
    public Vector3 position;
    public Vector3 scale;

    // Initialization
    public DataObject (int p0, int p1, int p2, int p3, int s0,int s1, int s2, int s3)
    {
        // Reverses PackVector: -1 and -25 give -1 + -0.25 = -1.25. Position z is set to 0 and
        // scale z to 1.
        position = new Vector3(p0 + p1 / 100f, p2 + p3 / 100f, 0f);
        scale = new Vector3(s0 + s1 / 100f, s2 + s3 / 100f,1f);
    }
}

public class LevelControl : MonoBehaviour
{
    // Get Prefab object
    // Chuong trinh chỉ thông qua level
    public int Level = 1;
    public GameObject clock;
    public Pont point;
    public GameManagerData gameData;
    private Transform _transform;
    public UiControl uiControl;
    public SoundManager soundManager;
    public bool suvival;

    [HideInInspector]
    public int score;
    [HideInInspector]
    public int star;
    public string highScorePrefab = "HighScore";

    [HideInInspector]
    public int restartStar = 5;

    // Number clock in scene not counts point
    [HideInInspector]
    public int CountClock;
    /// <summary>
    /// Clock count of the loaded layout. RestartScene uses it to bring back every clock after hits
    /// have lowered CountClock.
    /// </summary>
    private int CountClockConst;

    // Time limit for clock
    public float timeGame;
    private SpawmPoint spawmPoint;

    // Work zone
    [ContextMenu("CreatData")]
    public void CreatData()
    {
        // Get number Object clock
        int countChild = transform.GetComponentsInChildren<ClockControl>().Length;

        // Array save Data
        LevelData[] level = new LevelData[countChild];

        // Create data object
        for (int i = 0; i < countChild; i++)
        {
            // The count comes from ClockControl components but the data comes from child order, so
            // the first countChild children must be the clocks. GetData reads the file back
            // through Resources.Load under the same level number.
            level[i] = new LevelData(transform.GetChild(i));
        }

        // Convert to Json
        string json = JsonMapper.ToJson(level);

        // SaveFile Data
        File.WriteAllText(Application.dataPath + "/Resources/"+Level.ToString()+".json", json);
    }

    private void InstantiateClocks(int countObject)
    {
        for (int i = 0; i < countObject; i++)
        {
            // Parenting under this object lets GetChild indexes reach the new clocks.
            Instantiate(clock, transform.position, transform.rotation).transform.SetParent(transform);
        }
    }

    private void DeactivateChildren (int startChild)
    {
        // Surplus clocks from a larger earlier layout are hidden, not destroyed, so later levels
        // can reuse them.
        for (int i = startChild; i < transform.childCount; i++)
        {
            GameObject target = gameObject.transform.GetChild(i).gameObject;
            if (target.activeSelf)
            {
                target.SetActive(false);
            }
        }
    }


    [ContextMenu("GetData")]
    public void GetData()
    {
        // Load data from file Json
        JsonData jsonData = JsonMapper.ToObject(Resources.Load<TextAsset>(Level.ToString()).text);

        // Number Objectclock deactive
        CountClock      = jsonData.Count;
        CountClockConst = jsonData.Count;

        //  Check
        if (jsonData.Count > transform.childCount)
        {
            // After this, the first jsonData.Count children are the ones the loop below fills.
            InstantiateClocks(jsonData.Count - transform.childCount);
        } else if (jsonData.Count < transform.childCount)
        {
            DeactivateChildren(jsonData.Count);
        }

        // Update data 
        for (int i = 0; i < jsonData.Count; i++)
        {

            // Read     
            int p00 = (int) jsonData[i]["p"][0];
            int p01 = (int) jsonData[i]["p"][1];
            int p10 = (int) jsonData[i]["p"][2];
            int p11 = (int) jsonData[i]["p"][3];

            int s00 = (int)jsonData[i]["s"][0];
            int s01 = (int)jsonData[i]["s"][1];
            int s10 = (int)jsonData[i]["s"][2];
            int s11 = (int)jsonData[i]["s"][3];

            // init betwwen 2 element:
            // bien thanh dong ho case giua position va scale
            DataObject dataObject = new DataObject(p00, p01, p10, p11, s00, s01, s10, s11);

            GameObject target = gameObject.transform.GetChild(i).gameObject;
            target.SetActive(true);
            target.transform.position = dataObject.position;

            target.transform.localScale = dataObject.scale;

            // Gives each clock a fresh angle, speed and idle colors.
            target.GetComponent<ClockControl>().Restart();
        }
    }

    // Function unity
    private void Awake()
    {
        _transform    = transform;
        spawmPoint    = GetComponent<SpawmPoint>();
    }

    public void InputControl ()
    {
        // Active clock when player not active 
        if (!point.gameObject.activeSelf && gameObject.activeSelf)
        {
            // Fires only while the pointer is hidden, so taps during a flight are ignored.
            // SetPoint reads the current clock before hiding it.
            point.gameObject.SetActive(true);
            point.SetPoint();
            // Suvival game
            if (suvival)
            {
                // In survival the clock just left is reused at a free spawn point, keeping the
                // clock count constant. Its sibling index is the Points slot it occupied.
                currenClock.gameObject.SetActive(true);
                currenClock.transform.position = spawmPoint.GetRandomPoint(currenClock.transform.GetSiblingIndex());
                currenClock.RandomSuvival(spawmPoint.deltaCenter,uiControl.backGround);
            }
        }
    }

    public ClockControl currenClock;
    private void Reset()
    {
        // The integer Random.Range excludes its max, so CountClock 6 picks one of children 0 to 5.
        currenClock = _transform.GetChild(Random.Range(0, CountClock)).GetComponent<ClockControl>();
        point.currenClock = currenClock;
        currenClock.StartClock();
        point.gameObject.SetActive(false);
    }

    public void LoadScene()
    {
        suvival = false;
        Level = gameData.currenLevel;
        GetData();
        Reset();
        // timeLevel is indexed from zero, so level 1 reads timeLevel[0].
        timeGame = gameData.timeLevel[Level - 1];
        
        StartCoroutine(UpdateTime());
    }

    public void RestartScene()
    {
        for (int i = 0; i < CountClockConst; i++)
        {
            GameObject target = _transform.GetChild(i).gameObject;
            target.SetActive(true);
            target.GetComponent<ClockControl>().Restart();
        }
        Reset();
        timeGame = gameData.timeLevel[Level - 1];
        CountClock = CountClockConst;
        StartCoroutine(UpdateTime());
    }

    public void LoadGameOver()
    {
        uiControl.GameOver();
        if (suvival)
        {
            SetHighScore();
        }
        // Deactivating this object also stops its running coroutines, including the countdown.
        gameObject.SetActive(false);
    }

    private void SetHighScore()
    {
        if (suvival && gameData.highScore < score)
        {
            gameData.highScore = score;
        }
    }

    public void LoadWinGame()
    {
        // The cast applies to timeGame before the integer division. For example, 5.7 seconds left
        // gives 5/2 = 2 stars, under 2 seconds gives 1, and 6 or more gives 3.
        star = Mathf.Clamp((int) timeGame / 2 , 1, 3);
        uiControl.WinGame();
        gameData.star += star;
        uiControl.uiData.Star.text = gameData.star.ToString();
    }


    public void CheckWinGame()
    {
        // The clock the pointer lands on is the last one left, so one remaining means all others
        // were hit. Survival is never won: it ends only on a miss.
        if (!suvival && CountClock <= 1)
        {
            LoadWinGame();
        }
    }

    // Tao Coroutine Time
    public IEnumerator UpdateTime()
    {
        yield return new WaitForSeconds(0.1f);
        // Subtracts 0.1 and truncates to one decimal, so 3.0 becomes (int)29/10 = 2.9.
        timeGame = (int) (timeGame * 10f - 1f) / 10f;
        if (timeGame <= 0 )
        {
            point.gameObject.SetActive(false);
            uiControl.uiData.TimeGame.text = "0";
            StopAllCoroutines();
            LoadGameOver();
        } else
        {
            uiControl.uiData.TimeGame.text = timeGame.ToString() ;
            // Each tick starts the next one. Reaching zero ends the chain with StopAllCoroutines.
            StartCoroutine(UpdateTime());
        }
    }

    public void SuvivalGame()
    {
        // Indexes below active read Points, so SpawmPoint.SetPoint must have filled at least
        // active entries.
        if (_transform.childCount < spawmPoint.active)
        {
            InstantiateClocks(spawmPoint.active - _transform.childCount);
        }

        for (int i = 0; i< _transform.childCount; i++)
        {
            GameObject target = _transform.GetChild(i).gameObject;
            if( i < spawmPoint.active)
            {
                target.SetActive(true);
                target.transform.position = spawmPoint.Points[i];
                target.GetComponent<ClockControl>().RandomSuvival(spawmPoint.deltaCenter,uiControl.backGround);
            } else
            {
                target.SetActive(false);
            }
        }

        CountClock = spawmPoint.active;
        Reset();

        // Suvival Game => Active and reset score
        suvival = true;
        score = 0;
        AddScore(0);

        // No countdown starts in survival. The time text shows the high score, and the run ends
        // only through LoadGameOver.
        uiControl.uiData.TimeGame.text = gameData.highScore.ToString();
    }

    // Add Score
    public void AddScore(int addScore)
    {
        score += addScore;
        uiControl.uiData.Score.text = score.ToString();
    }
}
