using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The current level's state: time, hero steps and the end of the level (score, next level).
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController Instance;

    public Level CurrentLevel;
    /// <summary>Seconds played; GameManager adds one a second while CurrentLevel is set.</summary>
    public int LevelTime;
    public int HeroStepCount;
    public GameObject LevelEndPanel;
    /// <summary>The player won (the hero is trapped).</summary>
    public bool isWin;
    public bool LevelEnd;

    public Button _nextLvlBtn;

    void Awake()
    {
        Instance = this;

        _nextLvlBtn.onClick.AddListener(() =>
        {
            NextLevelHandler();
        });
    }

    /// <summary>
    /// Takes the level chosen in the menu and zeroes the counters and flags.
    /// </summary>
    public void SetLevel()
    {
        CurrentLevel = GameManagerSingleton.Instance.CurLevel;
        LevelTime = 0;
        HeroStepCount = 0;
        isWin = false;
        LevelEnd = false;
    }

    /// <summary>
    /// Called by the hero when the level ends: heroEscaped is true when it walked off an exit (the
    /// player lost). Shows the end panel; a win keeps the better score and unlocks the theme's
    /// next level.
    /// </summary>
    public void Init(bool heroEscaped)
    {
        isWin = !heroEscaped;
        LevelEndPanel.SetActive(true);

        if (isWin && CurrentLevel != null)
        {
            int score = CalculateScore();
            if (score > CurrentLevel.BestScore)
            {
                CurrentLevel.BestScore = score;
            }

            Level next = NextLevel();
            if (next != null)
            {
                next.Locked = false;
                SaveDataManager.SaveStringData(next.Id.ToString(), "False");
            }
        }
    }

    public void Loadlevel(string name)
    {
        SceneManager.LoadScene(name);
    }

    /// <summary>
    /// The score bands LevelManager turns into stars: above 65000 (within starTimes[0] seconds)
    /// three, above 35000 (within starTimes[1]) two, above 0 one. A faster win never scores lower.
    /// </summary>
    int CalculateScore()
    {
        int[] starTimes = CurrentLevel.starTimes;
        if (LevelTime <= starTimes[0])
        {
            return 70000 + (starTimes[0] - LevelTime) * 100;
        }
        if (LevelTime <= starTimes[1])
        {
            return System.Math.Min(65000, 40000 + (starTimes[1] - LevelTime) * 100);
        }
        return System.Math.Max(1, 35000 - (LevelTime - starTimes[1]) * 100);
    }

    /// <summary>
    /// The level after CurrentLevel in its theme, or null after the theme's last level.
    /// </summary>
    Level NextLevel()
    {
        foreach (Thematic thematic in GameManagerSingleton.Instance.AllGameThematics)
        {
            int index = thematic.LevelList.IndexOf(CurrentLevel);
            if (index >= 0)
            {
                return index + 1 < thematic.LevelList.Count ? thematic.LevelList[index + 1] : null;
            }
        }
        return null;
    }

    void NextLevelHandler()
    {
        Level next = NextLevel();
        if (next != null)
        {
            GameManagerSingleton.Instance.SetLevel(next);
            Loadlevel(next.LevelName);
        }
        else
        {
            Loadlevel("MainMenu");
        }
    }
}
