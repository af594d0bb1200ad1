/*
 * Shows achievement and bonus popups and runs the checks that award achievements. Init builds a
 * persistent object carrying a GameManager and a disabled AchievementManager. It also hooks
 * CompleteAchieveHandler to the achievement event, loads saved play time and, once, instantiates
 * the achievement UI prefab, handing its parts to AchievementManager. Each frame, Update hides
 * popups on a three-second timer and looks for the main menu; about once a second it adds to play
 * time, recounts levels and tests every achievement's NeedToComplete text against game state. A
 * met achievement whose saved flag is not yet "true" goes through the event to
 * CompleteAchieveHandler, which shows the popup and saves it as done, so later ticks skip it.
 */
using System;
using UnityEngine;
using System.Collections;
using static Enums;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    /// <summary>
    /// Set when the component is created, then read on each tick for levels, thematics,
    /// achievements and the player's purchases.
    /// </summary>
    GameManagerSingleton gameManagerSingleton = GameManagerSingleton.Instance;
    private int _gamesOfDayCount = 0;
    /// <summary>
    /// Stays -1 until the first one-second tick in Update recounts the levels that are not locked.
    /// </summary>
    private int _unlockedLevels = -1;
    /// <summary>
    /// Levels whose BestScore is above zero, recounted from scratch on each tick.
    /// </summary>
    private int _clearedLevels = 0;
    /// <summary>
    /// True while a popup is up; the hide coroutines set and clear it, and Update plays Hide only
    /// while it is set.
    /// </summary>
    [SerializeField] private bool _showed = false;

    /// <summary>
    /// Root of the instantiated CameraAchievement prefab; Init builds the UI only while this is
    /// null.
    /// </summary>
    GameObject AchievePanel;
    GameObject AchievePanelObject;
    GameObject BonusPanelObject;
    /// <summary>
    /// Found lazily by path in Update and then handed to AchievementManager.
    /// </summary>
    GameObject mainMenuObj;


    //UI for Achieve
    public GameObject AchievementObj;

    /// <summary>
    /// Persistent object built by the first Init; play time is kept on its GameManager, and its
    /// AchievementManager is refreshed after each award.
    /// </summary>
    GameObject SingletonObj;




    /* Counting and LevelSelection */
    int timeWithGame;
    /// <summary>
    /// Seconds since the last one-second tick.
    /// </summary>
    float t = 0;
    /// <summary>
    /// Seconds since the last popup or three-second reset; each new popup sets it back to zero.
    /// </summary>
    float delayt = 0;





    /// <summary>
    /// Sets up the persistent object on the first call and builds the achievement UI once; later
    /// calls re-hook the handler and reload play time.
    /// </summary>
    public void Init()
    {

        // Only the first call builds the persistent object, and Instance becomes this component,
        // not the GameManager added to SingletonObj.
        if (Instance == null)
        {
            SingletonObj = new GameObject("Singleton(API)");
            SingletonObj.AddComponent<GameManager>();
           
                // Added disabled, so Unity does not call its Update; its Init is still called
                // directly from CompleteAchieveHandler.
                var script = SingletonObj.AddComponent<AchievementManager>();
                script.enabled = false;


            DontDestroyOnLoad(SingletonObj);
            Instance = this;
        }
        // This runs on every Init call; the handler is taken off first, so it is added only once.
        AchievementManager.Instance.CompleteAchieveAction -= CompleteAchieveHandler;
        AchievementManager.Instance.CompleteAchieveAction += CompleteAchieveHandler;


        /* Counting Time With Game: the component on the persistent object counts and saves it */
        SingletonObj.GetComponent<GameManager>().timeWithGame = SaveDataManager.LoadIntData("timeWithGame");

        if (AchievePanel == null)
        {
            // The child paths below are fixed and must match the prefab's hierarchy, otherwise
            // Find returns null and the following .gameObject or GetComponent throws.
            AchievePanel = Instantiate(Resources.Load("Prefabs/CameraAchievement")) as GameObject;
            AchievePanelObject = AchievePanel.transform.Find("Canvas/AchievementPopup").gameObject;
            BonusPanelObject = AchievePanel.transform.Find("Canvas/BonusPopup").gameObject;

            AchievementObj = AchievePanel.transform.Find("Canvas/AchievementPanel").gameObject;
            AchievementManager.Instance.AchievementPanel = AchievementObj;

            // AchievementManager receives the item prefab, the scroll content transform and the
            // close button of the panel set above.
            AchievementManager.Instance.AchievePrefabObj = Resources.Load("Prefabs/Achievement") as GameObject;
            AchievementManager.Instance.AchievemntPanelTransf = AchievePanel.transform.Find("Canvas/AchievementPanel/AchievemntsScroll/Scroll");

            AchievementManager.Instance.CloseBtn = AchievementObj.transform.Find("CloseBtn").GetComponent<Button>();

            // Kept across scene loads together with the singleton object.
            DontDestroyOnLoad(AchievePanel);
        }
    }
    /// <summary>
    /// Restarts the popup timer, plays Show, starts the hide coroutine and fills the text, then
    /// marks the achievement complete and saves its Id as "true". Update reads that saved flag, so
    /// without the save the same achievement would fire again on the next one-second tick.
    /// </summary>
    void CompleteAchieveHandler(Achievement achievement)
    {
        delayt = 0;
        AchievePanelObject.GetComponent<Animator>().Play("Show");
        // The hide coroutine runs on Starter when it exists, otherwise on ChooseLevelDataManager;
        // one of the two must exist or this throws.
        if (Starter.Instance != null)//Game Setting_ GameMenu
            Starter.Instance.StartCoroutine(HideAchievementUI());
        else
            ChooseLevelDataManager.Instance.StartCoroutine(HideAchievementUI());//GameSettingPage

        // The popup reads the name, a newline, then the short description.
        AchievePanelObject.transform.Find("ShortData").GetComponent<Text>().text = achievement.Name + "\n" + achievement.ShortAchievementData;
        /*PopUp UI the name and Description*/
        Debug.Log("complete " + achievement.Name);
        if (!achievement.IsComplete)
            achievement.IsComplete = true;
        SaveDataManager.SaveStringData(achievement.Id.ToString(), "true");
        // Refreshes the AchievementManager on the persistent object after the save.
        SingletonObj.GetComponent<AchievementManager>().Init();
    }






    /// <summary>
    /// Applies a bonus by type and then shows the bonus popup with the type's enum name. For
    /// example, a COIN bonus adds 5 coins and the popup reads COIN; an unlisted type applies
    /// nothing, but the popup still shows.
    /// </summary>
    public void GetOneBonus(Bonus bonus)
    {
        switch (bonus.bonusType)
        {
            case BonusType.COIN:
                GameManagerSingleton.Instance.Player.AddCoins(5); //Save Funcition Inside

                break;
            case BonusType.DOUBLEOBSTACLE:

                // Needs an active object tagged Player that carries SimplePathFindingAI; otherwise
                // the lookup chain throws.
                GameObject.FindGameObjectWithTag("Player").GetComponent<SimplePathFindingAI>().DoubleStep = true;
                break;
            case BonusType.GEM:

                GameManagerSingleton.Instance.Player.AddGems(1);
                break;
            case BonusType.NEXTFREEBONUSOBSTACLE:
                GridController.Instance.NextFreeEpicObstacle = true;
                break;


            default:
                break;
        }
   

        delayt = 0;
        BonusPanelObject.GetComponent<Animator>().Play("Show");
        // Unlike achievements, the bonus hide always runs on ChooseLevelDataManager, so that
        // object must exist when a bonus is given.
        ChooseLevelDataManager.Instance.StartCoroutine(HideBonusUI());//GameSettingPage
        BonusPanelObject.transform.Find("ShortData").GetComponent<Text>().text = bonus.bonusType.ToString();
    }
    void Update()
    {



        // Backup hide: three seconds after the last reset, both popups are hidden if a coroutine
        // still marks one as shown.
        delayt += Time.deltaTime;
        if (delayt > 3)
        {
            if (_showed)
            {
                _showed = false;
                AchievePanelObject.GetComponent<Animator>().Play("Hide");
                BonusPanelObject.GetComponent<Animator>().Play("Hide");
            }
            delayt = 0;
        }

        // The main menu is looked up by path each frame until it is found, then handed to
        // AchievementManager once.
        if (mainMenuObj == null)
        {
            var g = GameObject.Find("Main Camera/CanvasUI/MainMenuPanel");
            if (g != null)
            {
                mainMenuObj = g;
                AchievementManager.Instance.mainMenuObj = mainMenuObj;
            }
        }



        // Time past 1 is dropped when t resets, so each tick spans a little over a second: with
        // 0.3 s frames, t goes 0.3, 0.6, 0.9, 1.2, ticks, and 0.2 s is lost.
        t += Time.deltaTime;
        if (t > 1)
        {
            timeWithGame++;
           
            // Level time counts only while a GameController with a current level exists.
            if (GameController.Instance != null && GameController.Instance.CurrentLevel != null)
            {
                GameController.Instance.LevelTime++;
            }

            t = 0;

            // Recounted from zero on each tick because level flags can change between ticks.
            _unlockedLevels = 0;
            foreach (Level level in gameManagerSingleton.AllGameLevels)
            {
                if (!level.Locked)
                {
                    _unlockedLevels++;
                }
            }
            _clearedLevels = 0;
            foreach (Level level in gameManagerSingleton.AllGameLevels)
            {
                if (level.BestScore > 0)
                {
                    _clearedLevels++;
                }
            }

            // Each achievement is matched by its exact NeedToComplete text, so those strings must
            // match the data character for character; a text with no branch here is never awarded
            // by this loop.
            foreach (Achievement achi in gameManagerSingleton.AllAchievements)
            {

                // Reads the saved flag rather than IsComplete; a missing key gives "false".
                bool isComplete = Convert.ToBoolean(SaveDataManager.LoadStringData(achi.Id.ToString(), "false"));
                // Bounded bands fire only while the count is inside them: 4 cleared awards Clear 3
                // levels, but going from 2 to 5 between ticks awards only Clear 5 levels.
                if (achi.NeedToComplete == "Clear 3 levels" &&
                    _clearedLevels >= 3 &&
                    _clearedLevels < 5
                    && isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                if (achi.NeedToComplete == "Clear 5 levels" &&
                    _clearedLevels >= 5 &&
                    isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                if (achi.NeedToComplete == "Unlock 3 levels" &&
                    _unlockedLevels >= 3 &&
                    isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                // 86400 is the number of seconds in 24 hours, compared with timeWithGame, which
                // gains one per tick.
                if (achi.NeedToComplete == "Play the game 24 hours" &&
                    timeWithGame >= 86400 &&
                    isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                if (achi.NeedToComplete == "Open Space")
                {
                    // Awarded once the thematic with exactly this name is no longer locked.
                    if (gameManagerSingleton.AllGameThematics.Find(x =>
                    {
                        return x.ThematicName == "Space Theme";
                    }).ThematicLocked == false && isComplete == false)
                    {
                        AchievementManager.Instance.CompleteAchieveAction(achi);
                    }
                }

                if (achi.NeedToComplete == "Open Farm")
                {
                    if (gameManagerSingleton.AllGameThematics.Find(x =>
                    {
                        return x.ThematicName == "Farm Theme";
                    }).ThematicLocked == false && isComplete == false)
                    {
                        AchievementManager.Instance.CompleteAchieveAction(achi);
                    }
                }

                if (achi.NeedToComplete == "Open City")
                {
                    if (gameManagerSingleton.AllGameThematics.Find(x =>
                    {
                        return x.ThematicName == "City Theme";
                    }).ThematicLocked == false && isComplete == false)
                    {
                        AchievementManager.Instance.CompleteAchieveAction(achi);
                    }
                }

                int temp;

                // Counts bought obstacles. For example, 4 owned fits only the 3-obstacle band
                // (3–4), and 5 or more owned fits the 5-obstacle one.
                temp = gameManagerSingleton.Player.BuyedItems.FindAll(x => x.ItemType == ItemTypeEnum.OBSTACLE).Count;
                if (achi.NeedToComplete == "Get 1 obstacle" && temp > 0 && temp < 3 && isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                if (achi.NeedToComplete == "Get 3 obstacles" && temp > 2 && temp < 5 && isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                if (achi.NeedToComplete == "Get 5 obstacles" && temp > 4 && isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                temp = gameManagerSingleton.Player.BuyedItems.FindAll(x => x.ItemType == ItemTypeEnum.HERO).Count;
                if (achi.NeedToComplete == "Get 1 hero" && temp > 0 && temp < 3 && isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                if (achi.NeedToComplete == "Get 3 heroes" && temp > 2 && temp < 5 && isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                if (achi.NeedToComplete == "Get 5 heroes" && temp > 4 && temp < 6 && isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                // Coin total read from the CoinsCountAll save key rather than from Player; for
                // example, 600 falls only in the 500 band, [500, 1000).
                temp = SaveDataManager.LoadIntData("CoinsCountAll");
                if (achi.NeedToComplete == "Collect 250 coins" && temp >= 250 && temp < 500 && isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                if (achi.NeedToComplete == "Collect 500 coins" && temp >= 500 && temp < 1000 && isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                if (achi.NeedToComplete == "Collect 1000 coins" && temp >= 1000 && temp < 2500 && isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                if (achi.NeedToComplete == "Collect 2500 coins" && temp >= 2500 && temp < 7500 && isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                if (achi.NeedToComplete == "Collect 7500 coins" && temp >= 7500 && temp < 15000 && isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                if (achi.NeedToComplete == "Collect 15000 coins" && temp >= 15000 && isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                // Gem total read from the GemsCountAll save key and checked against bands in the
                // same way as coins.
                temp = SaveDataManager.LoadIntData("GemsCountAll");
                if (achi.NeedToComplete == "Collect 10 gems" && temp >= 10 && temp < 20 && isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                if (achi.NeedToComplete == "Collect 25 gems" && temp >= 25 && temp < 50 && isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                if (achi.NeedToComplete == "Collect 50 gems" && temp >= 50 && temp < 100 && isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                if (achi.NeedToComplete == "Collect 100 gems" && temp >= 100 && temp < 150 && isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                if (achi.NeedToComplete == "Collect 150 gems" && temp >= 150 && isComplete == false)
                {
                    AchievementManager.Instance.CompleteAchieveAction(achi);
                }

                // Awarded once the player owns any item of type ADS.
                if (achi.NeedToComplete == "Remove ADS")
                {
                    if (gameManagerSingleton.Player.BuyedItems.Find(x => x.ItemType == ItemTypeEnum.ADS) != null && isComplete == false)
                    {
                        AchievementManager.Instance.CompleteAchieveAction(achi);
                    }
                }

                // Step achievements need a live GameController and match only while its level end
                // panel is active on a win with exactly that step count; a win in 4 steps matches
                // neither.
                if (GameController.Instance != null)
                {
                    if (achi.NeedToComplete == "Complete M 3 steps" &&
                    GameController.Instance.HeroStepCount == 3 &&
                    GameController.Instance.LevelEndPanel.activeInHierarchy &&
                    GameController.Instance.isWin && isComplete == false)
                    {
                        AchievementManager.Instance.CompleteAchieveAction(achi);
                    }

                    if (achi.NeedToComplete == "Complete M 5 steps" &&
                        GameController.Instance.HeroStepCount == 5 &&
                        GameController.Instance.LevelEndPanel.activeInHierarchy
                        && GameController.Instance.isWin && isComplete == false)
                    {
                        AchievementManager.Instance.CompleteAchieveAction(achi);
                    }
                }

            }

        }

    }

    /// <summary>
    /// Play time is saved here and when the app is paused, as a mobile system may kill it then
    /// without OnDestroy.
    /// </summary>
    void OnDestroy()
    {
        SaveDataManager.SaveIntData("timeWithGame", timeWithGame);
    }

    /// <summary>
    /// The paused argument is not checked, so play time is saved both when pausing and when
    /// resuming.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        SaveDataManager.SaveIntData("timeWithGame", timeWithGame);
    }

    /// <summary>
    /// Marks a popup as shown, plays Hide after three seconds, and clears the flag two seconds
    /// later; Update may also hide it in the meantime.
    /// </summary>
    IEnumerator HideAchievementUI()
    {
        _showed = true;
        yield return new WaitForSeconds(3);
        AchievePanelObject.GetComponent<Animator>().Play("Hide");
        yield return new WaitForSeconds(2);
        _showed = false;
    }

    /// <summary>
    /// Same sequence as HideAchievementUI, but for the bonus popup.
    /// </summary>
    IEnumerator HideBonusUI()
    {
        _showed = true;

        yield return new WaitForSeconds(3);
        BonusPanelObject.GetComponent<Animator>().Play("Hide");
        yield return new WaitForSeconds(2);
        _showed = false;
    }

}
