/*
 * Keeps progress for 23 levels (unlocked flag, best stars, best score) in lists mirrored to
 * PlayerPrefs, plus a rate-us flag and static flags that other scripts read. Awake registers the
 * first instance as Instance, keeps the object across scene loads, loads or seeds the saved
 * values, and stops the screen from sleeping. On first run the "IsInit" key is absent, so every
 * level is written as locked except level 1. Later runs read the stored values back. Levels are
 * 1-based, so level n is at list index n - 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Only the first Awake assigns this, so later instances leave it pointing at the first one.
    /// </summary>
    public static DataManager Instance;
    public static int currentLevel;

    /// <summary>
    /// Index i holds level i + 1: 1 means unlocked and 0 means locked.
    /// </summary>
    private List<int> clearLevels = new List<int>();
    private List<int> levelStars = new List<int>();
    private List<int> levelScores = new List<int>();

    public static float EasyTimeThreshold = 20;
    public static float HardTimeThreshold = 10;


    public static bool isGamePaued;
    public static bool isHomeClicked;

    public RateUsView rateUsView;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        DontDestroyOnLoad(this);

        InitPlayerPref();

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void InitPlayerPref()
    {
        // The "IsInit" key marks that defaults were written, so seeding runs only once until
        // PlayerPrefs are cleared.
        if (!PlayerPrefs.HasKey("IsInit"))
        {
            PlayerPrefs.SetString("IsInit", "true");
            PlayerPrefs.SetString("STEIsRateUs", "false");

            for (int i = 0; i < 23; i++)
            {
                if (i == 0)
                {
                    PlayerPrefs.SetInt("STEL" + (i + 1), 1);
                    clearLevels.Add(1);
                }
                else
                {
                    PlayerPrefs.SetInt("STEL" + (i + 1), 0);
                    clearLevels.Add(0);
                }

                PlayerPrefs.SetInt("STELS" + (i + 1), 0);
                PlayerPrefs.SetInt("STELSC" + (i + 1), 0);

                levelStars.Add(0);
                levelScores.Add(0);
            }
        }
        else
        {
            for (int i = 0; i < 23; i++)
            {
                clearLevels.Add(PlayerPrefs.GetInt("STEL" + (i + 1)));

                levelStars.Add(PlayerPrefs.GetInt("STELS" + (i + 1)));
                levelScores.Add(PlayerPrefs.GetInt("STELSC" + (i + 1)));
            }
        }
    }

    public bool IsRateUs()
    {
        // A missing key reads as an empty string, so it counts as not rated, like any value other
        // than "true".
        if (PlayerPrefs.GetString("STEIsRateUs").Equals("true"))
        {
            return true;
        }
        return false;
    }

    public void SetRateUs(bool state)
    {
        if (state)
        {
            PlayerPrefs.SetString("STEIsRateUs", "true");
        }
        else
        {
            PlayerPrefs.SetString("STEIsRateUs", "false");
        }
    }

    public void UnloackLevel(int level)
    {
        // Calls for level 24 and above do nothing, so unlocking past the last level (23) is a
        // no-op.
        if (level < 24)
        {
            clearLevels[level - 1] = 1;
            PlayerPrefs.SetInt("STEL" + level, 1);
        }
    }

    public int GetLevelState(int level)
    {
        return clearLevels[level - 1];
    }

    public void SetLevelStars(int level, int stars, int score = 0)
    {
        // Only improvements are kept: with 2 stars stored, a replay earning 1 leaves 2, while
        // earning 3 writes 3. Stars and score are compared separately, and the default score of 0
        // never overwrites anything.
        if (GetLevelStars(level) < stars)
        {
            levelStars[level - 1] = stars;
            PlayerPrefs.SetInt("STELS" + level, stars);
        }

        if (GetLevelScore(level) < score)
        {
            levelScores[level - 1] = score;
            PlayerPrefs.SetInt("STELSC" + level, score);
        }
    }

    public int GetLevelStars(int level)
    {
        return levelStars[level - 1];
    }

    public int GetLevelScore(int level)
    {
        return levelScores[level - 1];
    }

    public int GetAllLevelStars()
    {
        int total = 0;
        // Reads PlayerPrefs instead of the list; they agree because SetLevelStars writes both
        // together.
        for (int i = 0; i < 23; i++)
        {
            total += PlayerPrefs.GetInt("STELS" + (i + 1));
        }

        return total;
    }

    public int GetAllLevelScore()
    {
        int total = 0;
        for (int i = 0; i < 23; i++)
        {
            total += PlayerPrefs.GetInt("STELSC" + (i + 1));
        }

        return total;
    }
}
