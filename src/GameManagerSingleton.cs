/*
 * Holds the game's global state in one eagerly created instance: the current player, the catalogue
 * lists of levels, themes, items and achievements, the selected level and theme, and the helper
 * managers built in the constructor. A caller first creates or loads the player with AddNewPlayer
 * or LoadPlayer. Both then run InitBaseData, which builds the catalogue objects and fills each
 * theme's level list. InitBaseData ends with OperateData, which reads saved flags to mark items
 * bought, achievements complete, and themes and levels unlocked. ThrowLocalizationEvent notifies
 * subscribers of a language change and stores the choice.
 */
using System.Collections.Generic; using System.Collections; using UnityEngine; using UnityEngine.SceneManagement; using UnityEngine.UI;
using System;

/// <summary>
/// This is a plain C# class rather than a MonoBehaviour, so the object held in the static field
/// lives outside any scene and persists across scene loads.
/// </summary>
public class GameManagerSingleton
{
    /// <summary>
    /// The static field initializer creates this object at or before the first use of Instance, so
    /// the constructor below, with its banner-ad call, runs at that point.
    /// </summary>
    private static GameManagerSingleton _Instance = new GameManagerSingleton();

    public static GameManagerSingleton Instance
    {
        get
        {
            // _Instance is set once by its initializer and never reassigned in this class, so
            // every call returns the same object.
            if (_Instance != null)
            {
                return _Instance;
            }

            return null;
        }
    }

    /// <summary>
    /// Static and null until AddNewPlayer or LoadPlayer runs. Player, InitBaseData and OperateData
    /// all dereference it, so one of those two must be called before InitBaseData is used directly.
    /// </summary>
    private static User _player = null;

    public User Player
    {
        get
        {
            return _player;
        }
    }

    /// <summary>
    /// Passed as the id argument to every Item, Achievement, Thematic and Level built in
    /// InitBaseData; this class itself never changes it from 0.
    /// </summary>
    public int LocalObjectID = 0;

    /// <summary>
    /// Can be changed only through SetLevel, because the setter is private; CurThematic works the
    /// same way through SetThematic.
    /// </summary>
    public Level CurLevel
    {
        get;
        private set;
    }

    public Thematic CurThematic
    {
        get;
        private set;
    }

    public void AddNewPlayer(string Name, byte[] avatar)
    {
        // The four numbers follow LoadPlayer's order of saved keys (wins, losses, coins,
        // crystals), so a new player starts with 0 wins, 0 losses, 250 coins and 5 crystals.
        _player = new User(Name, avatar, 0, 0, 250, 5);

        // The player must be set before this call, because InitBaseData adds the starter items
        // straight to _player.
        InitBaseData();
    }

    public void LoadPlayer()
    {
        // Each saved value falls back to a default when absent: an empty name and 0 for every
        // counter. A first-run load therefore yields 0 coins rather than the 250 given by
        // AddNewPlayer. The avatar here is an empty array.
        _player = new User(SaveDataManager.LoadStringData("PlayerName", string.Empty), new byte[0],
            SaveDataManager.LoadIntData("WinsCount", 0), SaveDataManager.LoadIntData("LoseCount", 0), SaveDataManager.LoadIntData("CoinsCount", 0), SaveDataManager.LoadIntData("CrystallsCount", 0));

        InitBaseData();
    }

    /// <summary>
    /// Catalogue lists that OperateData walks to restore saved progress.
    /// </summary>
    public List<Level> AllGameLevels = new List<Level>();
    public List<Thematic> AllGameThematics = new List<Thematic>();
    public List<Item> AllGameItems = new List<Item>();
    public List<Achievement> AllAchievements = new List<Achievement>();

    public bool enabledMusic = true;
	/// <summary>
	/// Created in the constructor; InitBaseData calls its Init before building any catalogue
	/// object.
	/// </summary>
	public GameManager gameManager;
    public LocalizationManager localizationManager;

    public void SetLevel(Level level)
    {
        CurLevel = level;
    }

    public void SetThematic(Thematic theme)
    {
        CurThematic = theme;
    }

    
    /// <summary>
    /// Runs from the static initializer of _Instance. The AdsManager and SmartItemsManager objects
    /// are not kept in fields, and the banner call goes through AdsManager.Instance after the
    /// AdsManager is created. A second call would build another LocalizationManager, whose
    /// constructor throws because the shared language table already holds its keys.
    /// </summary>
    public GameManagerSingleton()
    {
        new AdsManager();
        new SmartItemsManager();
        gameManager = new GameManager();
        localizationManager = new LocalizationManager();

        AdsManager.Instance.ShowBannerAds();
    }

    public void InitBaseData()
    {
		gameManager.Init ();
        #region BaseProps
        // The three starter items (a hexagon, an obstacle and the City theme) go straight into the
        // player's list. They are the only items here built with 0 and 0 as the two numbers after
        // the description and true as the following flag.
        _player.AddItemToThePlayerItemsList(new Item(LocalObjectID,Enums.ItemTypeEnum.HEXAGON, SaveDataManager.LoadImage("Images/BaseHexagon"), "Five Angles", "Base hexagon",
        0, 0, true, "Prefabs/HEXAGON/BaseHexagon", false, 1));

        _player.AddItemToThePlayerItemsList(new Item(LocalObjectID,Enums.ItemTypeEnum.OBSTACLE, SaveDataManager.LoadImage("Images/BaseObstacle"), "Barrel Obstacle", "Base Obstacle",
        0, 0, true, "Prefabs/OBSTACLE/BaseObstacle", false, 1));

        _player.AddItemToThePlayerItemsList(new Item(LocalObjectID,Enums.ItemTypeEnum.THEMATIC, SaveDataManager.LoadImage("Images/CityLevel"), "City Theme", "Base Thematic: City",
        0, 0, true, string.Empty, false, 1));



        // The items from here on take false in the flag that the starter items set to true, and
        // none of them is added to the player's list here.
        Item theme = new Item(LocalObjectID,
            Enums.ItemTypeEnum.THEMATIC,
            SaveDataManager.LoadImage("Images/FarmLevel"),
            "Farm Theme",
            "Great theme levels - Farm",
            300,
            0,
            false,
            string.Empty, false, 1);


        Item spaceTheme = new Item(LocalObjectID,
            Enums.ItemTypeEnum.THEMATIC,
            SaveDataManager.LoadImage("Images/CominSoon"),
            "Space Theme",
            "Free space for action in the Space.",
            0,
            250,
            false,
            string.Empty, false, 1);

        // Regular heroes carry a nonzero first amount (250, 500 or 750) and 0 in the second. The
        // elite heroes from Goblin onward reverse this with 0 and 30, 30, 50 or 70.
        Item knight = new Item(LocalObjectID,
            Enums.ItemTypeEnum.HERO,
            SaveDataManager.LoadImage("Images/Knight"),
            "Knight",
            "Knight of darkness smart, and hard to catch",
            250,
            0,
            false,
			"Prefabs/HERO/Knight", false, 1);  

        Item dragon = new Item(LocalObjectID,
            Enums.ItemTypeEnum.HERO,
            SaveDataManager.LoadImage("Images/Dragon"),
            "Dragon",
            "Have you ever fished the dragons? No? Then do it!",
            500,
            0,
            false,
			"Prefabs/HERO/Dragon", false, 1);



        Item ghost = new Item(LocalObjectID,
            Enums.ItemTypeEnum.HERO,
            SaveDataManager.LoadImage("Images/Ghost"),
            "Ghost",
            "Afraid of ghosts? Not a problem! Catch him and the fear will leave you!",
            500,
            0,
            false,
			"Prefabs/HERO/Ghost", false, 1);

        Item orc = new Item(LocalObjectID,
            Enums.ItemTypeEnum.HERO,
            SaveDataManager.LoadImage("Images/Orc"),
            "Orc",
            "You annoy the orcs green? Catch it and it will not escape your vengeance!",
            500,
            0,
            false,
            "Prefabs/HERO/Orc", false, 1);

        Item wolf = new Item(
                LocalObjectID,  Enums.ItemTypeEnum.HERO, 
                SaveDataManager.LoadImage("Images/Wolf"), 
                "Wolf", 
                "The wolf just wants you caught him!", 
                500, 
                0, 
                false,
				"Prefabs/HERO/Wolf", false, 1);  

        Item demonGreen = new Item(LocalObjectID,
            Enums.ItemTypeEnum.HERO,
            SaveDataManager.LoadImage("Images/DemonGreen"),
            "Demon Green",
            "It seems who brought demons into our world - catch it!",
            750,
            0,
            false,
			"Prefabs/HERO/Demon Green", false, 1);

        Item demonOrange = new Item(LocalObjectID,
            Enums.ItemTypeEnum.HERO,
            SaveDataManager.LoadImage("Images/DemonOrange"),
            "Demon Orange",
            "Brother Green demon - destroy him until he has enslaved the world!",
            750,
            0,
            false,
			"Prefabs/HERO/Demon Orange", false, 1);

        Item orcBrown = new Item(LocalObjectID,
            Enums.ItemTypeEnum.HERO,
            SaveDataManager.LoadImage("Images/OrcBrown"),
            "Orc Brown",
            "You've never met pink orcs? Very sorry:(",
            750,
            0,
            false,
			"Prefabs/HERO/Orc Brown", false, 1);

        Item orcGreen = new Item(LocalObjectID,
            Enums.ItemTypeEnum.HERO,
            SaveDataManager.LoadImage("Images/OrcGreen"),
            "Orc Green",
            "Orc cleaver of thing you will not be able to catch!",
            750,
            0,
            false,
			"Prefabs/HERO/Orc Green", false, 1);


        Item goblin = new Item(LocalObjectID,
            Enums.ItemTypeEnum.HERO,
            SaveDataManager.LoadImage("Images/Goblin"),
            "Goblin",
            "Elite hero is a Goblin. They say he is so clever that nobody can catch!",
            0,
            30,
            false,
			"Prefabs/HERO/Goblin", false, 1);

        Item ogre = new Item(LocalObjectID,
            Enums.ItemTypeEnum.HERO,
            SaveDataManager.LoadImage("Images/Ogre"),
            "Ogre",
            "Elite hero - Ogre. His power is so great that it can destroy obstacles!",
            0,
            30,
            false,
			"Prefabs/HERO/Ogre", false, 1);

        Item troll = new Item(LocalObjectID,
            Enums.ItemTypeEnum.HERO,
            SaveDataManager.LoadImage("Images/Troll"),
            "Troll",
            "Elite hero is a Troll. The ability to jump over obstacles one of the strengths of the hero.",
            0,
            50,
            false,
			"Prefabs/HERO/Troll", false, 1);

        Item zombie = new Item(LocalObjectID,
            Enums.ItemTypeEnum.HERO,
            SaveDataManager.LoadImage("Images/ZombieBaby"),
            "Zombie Baby",
            "A small, nimble zombie child - infernal creation, an invincible champion in agility in our world.",
            0,
            70,
            false,
            "Prefabs/HERO/Zombie Baby", false, 1);

        #endregion BaseProps

        // The two epic obstacles differ from every other item: their second-to-last argument is
        // true, their last is 0 instead of 1, and their second amount is 2.
        Item LiveZombie = new Item(LocalObjectID, Enums.ItemTypeEnum.EPICOBSTACLE, 
                                    SaveDataManager.LoadImage("Images/LiveZombie"),
                                    "Live Zombie",
                                    "Epic living barrier can cause damage or to push the enemy back",
                                    0, 2,
                                    false, "Prefabs/OBSTACLE/InteractZombie", 
                                    true, 0);

        Item LiveZombieGirl = new Item(LocalObjectID, Enums.ItemTypeEnum.EPICOBSTACLE, 
                                        SaveDataManager.LoadImage("Images/LiveZombieGirl"),
                                        "Live Zombie Girl",
                                        "Live the epic obstacle the girl is able to deal damage or to push the enemy back",
                                        0, 2,
                                        false, "Prefabs/OBSTACLE/InteractZombieGirl", 
                                        true, 0);

        Item hexagon = new Item(LocalObjectID, Enums.ItemTypeEnum.HEXAGON, 
                                    SaveDataManager.LoadImage("Images/3DHexagon"),
                                    "3D Hexagon",
                                    "If You buy this, you will be have opened new Hexagon - 3D Hexagon",
                                    500, 0, 
                                    false, "Prefabs/HEXAGON/3DHexagon", false, 1);

        // OperateData recognises this item by its name, Remove Ads, so renaming it here stops a
        // saved purchase from turning ads off on load.
        Item ads = new Item(LocalObjectID, Enums.ItemTypeEnum.ADS,
                                        SaveDataManager.LoadImage("Images/ADS"),
                                        "Remove Ads",
                                        "If You buy this, you will be remove all ads in the game",
                                        0, 25,
                                        false, string.Empty, false, 1);
        //Achievements
        Achievement a1 = new Achievement(LocalObjectID, "Time passes quickly", "Play the game 24 hours", "Play the game 24 hours", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        // Every achievement starts with false as its last argument and the same placeholder image.
        // OperateData sets IsComplete from the saved value keyed by the achievement's Id.
        Achievement a2 = new Achievement(LocalObjectID, "Opened new Thematic: Space", "You opened new Thematic: Space", "Open Space", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a3 = new Achievement(LocalObjectID, "Opened new Thematic: Farm", "You opened new Thematic: Farm", "Open Farm", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a4 = new Achievement(LocalObjectID, "Opened new Thematic: City", "You opened new Thematic: City", "Open City", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a5 = new Achievement(LocalObjectID, "Cleared 3 Levels", "You cleared 3 Levels", "Clear 3 levels", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a6 = new Achievement(LocalObjectID, "Cleared 5 Levels", "You cleared 5 Levels", "Clear 5 levels", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a7 = new Achievement(LocalObjectID, "Unlock 3 levels", "You unlocked new 3 level", "Unlock 3 levels", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a8 = new Achievement(LocalObjectID, "Unlock 5 levels", "You unlocked new 5 level", "Unlock 5 levels", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a9 = new Achievement(LocalObjectID, "Complete mission for the 3 steps", "You Completed mission for the 3 steps", "Complete M 3 steps", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a10 = new Achievement(LocalObjectID, "Complete mission for the 5 steps", "You Completed mission for the 5 steps", "Complete M 5 steps", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a11 = new Achievement(LocalObjectID, "Collect 250 coins on the levels", "You Collected 250 coins on the all levels", "Collect 250 coins", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a12 = new Achievement(LocalObjectID, "Collect 500 coins on the levels", "You Collected 500 coins on the all levels", "Collect 500 coins", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a13 = new Achievement(LocalObjectID, "Collect 1000 coins on the levels", "You Collected 1000 coins on the all levels", "Collect 1000 coins", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a14 = new Achievement(LocalObjectID, "Collect 2500 coins on the levels", "You Collected 2500 coins on the all levels", "Collect 2500 coins", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a15 = new Achievement(LocalObjectID, "Collect 7500 coins on the levels", "You Collected 7500 coins on the all levels", "Collect 7500 coins", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a16 = new Achievement(LocalObjectID, "Collect 15000 coins on the levels", "You Collected 15000 coins on the all levels", "Collect 15000 coins", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a17 = new Achievement(LocalObjectID, "Collect 10 gems on the levels", "You Collected 10 gems on the all levels", "Collect 10 gems", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a18 = new Achievement(LocalObjectID, "Collect 25 gems on the levels", "You Collected 25 gems on the all levels", "Collect 25 gems", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a19 = new Achievement(LocalObjectID, "Collect 50 gems on the levels", "You Collected 50 gems on the all levels", "Collect 50 gems", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a20 = new Achievement(LocalObjectID, "Collect 100 gems on the levels", "You Collected 100 gems on the all levels", "Collect 100 gems", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a21 = new Achievement(LocalObjectID, "Collect 150 gems on the levels", "You Collected 150 gems on the all levels", "Collect 150 gems", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a22 = new Achievement(LocalObjectID, "Get 1 new obstacle", "You have received 1 new obstacle", "Get 1 obstacle", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a23 = new Achievement(LocalObjectID, "Get 3 new obstacles", "You have received 3 new obstacles", "Get 3 obstacles", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a24 = new Achievement(LocalObjectID, "Get 5 new obstacles", "You have received 5 new obstacles", "Get 5 obstacles", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a25 = new Achievement(LocalObjectID, "Get 1 new hero", "You have received 1 new hero", "Get 1 hero", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a26 = new Achievement(LocalObjectID, "Get 3 new heroes", "You have received 3 new heroes", "Get 3 heroes", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a27 = new Achievement(LocalObjectID, "Get 5 new heroes", "You have received 5 new heroes", "Get 5 heroes", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        Achievement a28 = new Achievement(LocalObjectID, "Remove ADS", "You have removed the ads from the app", "Remove ADS", SaveDataManager.LoadImage("Images/QuestionMark"), false);
        //Create thematic
        Thematic cityThem = new Thematic(LocalObjectID, 0, false, "City Theme", new List<Level>(), Enums.LevelTypeEnum.CITY, 
                                        SaveDataManager.LoadImage("Images/CityLevel"));
        // City is the only theme built with false as its third argument; Farm and Space take true.
        // Each theme name must equal its item's name (City Theme, Farm Theme, Space Theme),
        // because OperateData pairs a theme with its item by name.
        Thematic farmTheme = new Thematic(LocalObjectID, 0, true, "Farm Theme", new List<Level>(), Enums.LevelTypeEnum.FARM,
                                        SaveDataManager.LoadImage("Images/FarmLevel"));
        Thematic spaceTheme1 = new Thematic(LocalObjectID, 0, true, "Space Theme", new List<Level>(), Enums.LevelTypeEnum.SPACE,
                                        SaveDataManager.LoadImage("Images/CominSoon") );

        //Add Levels In the Themes

        AllGameThematics[0].LevelList.Add(new Level(LocalObjectID, "CityLevel_1", Enums.LevelTypeEnum.CITY, Enums.HexagonTypeEnum.FIVEANGLES, Enums.ObstacleTypeEnum.TRASH, new int[]{15,30,60}, 9, false, false));
        // Index 0 must be the City theme, 1 Farm and 2 Space, matching the level types added to
        // each. If AllGameThematics holds fewer than three themes, these lines throw
        // ArgumentOutOfRangeException.
        AllGameThematics[0].LevelList.Add(new Level(LocalObjectID, "CityLevel_2", Enums.LevelTypeEnum.CITY, Enums.HexagonTypeEnum.PLANT, Enums.ObstacleTypeEnum.PLANT, new int[]{15,30,60}, 9, true, false));
        // Of the two flags at the end, the first is false only for CityLevel_1, and the second is
        // true only for the last level added to each theme.
        AllGameThematics[0].LevelList.Add(new Level(LocalObjectID, "Level 1", Enums.LevelTypeEnum.CITY, Enums.HexagonTypeEnum.PLATFORM, Enums.ObstacleTypeEnum.OTHER, new int[]{15,30,60}, 9, true, true));

        // Every level gets the same array {15, 30, 60}. The number after it is 9, except 11 for
        // ForestLevel_1 and the space level.
        AllGameThematics[1].LevelList.Add(new Level(LocalObjectID, "ForestLevel_1", Enums.LevelTypeEnum.FARM, Enums.HexagonTypeEnum.PLATFORM, Enums.ObstacleTypeEnum.OTHER, new int[]{15,30,60}, 11, true, false));
        AllGameThematics[1].LevelList.Add(new Level(LocalObjectID, "ForestLevel_2", Enums.LevelTypeEnum.FARM, Enums.HexagonTypeEnum.FIVEANGLES, Enums.ObstacleTypeEnum.PLANT, new int[]{15,30,60}, 9, true, false));
        AllGameThematics[1].LevelList.Add(new Level(LocalObjectID, "ForestLevel_3", Enums.LevelTypeEnum.FARM, Enums.HexagonTypeEnum.PLATFORM, Enums.ObstacleTypeEnum.PLANT, new int[]{15,30,60}, 9, true, false));
        AllGameThematics[1].LevelList.Add(new Level(LocalObjectID, "ForestLevel_4", Enums.LevelTypeEnum.FARM, Enums.HexagonTypeEnum.PIT, Enums.ObstacleTypeEnum.PLANT, new int[] {15,30,60}, 9, true, true));

        // OperateData unlocks LevelList[0] when a theme is unlocked, so the first level added to a
        // theme is its entry level. Space has one level, which is both its entry level and its
        // last.
        AllGameThematics[2].LevelList.Add(new Level(LocalObjectID, "Level 1", Enums.LevelTypeEnum.SPACE, Enums.HexagonTypeEnum.PLATFORM, Enums.ObstacleTypeEnum.OTHER, new int[]{15,30,60}, 11, true, true));

        // Must run after the catalogue is built, since it reads the lists and each theme's
        // LevelList[0].
        OperateData();
    }

    /// <summary>
    /// Replays saved progress onto the built catalogue in four passes: items, achievements, themes,
    /// levels. Each saved value is a string keyed by the object's id and parsed with
    /// Convert.ToBoolean. That call accepts True or False in any letter case and throws
    /// FormatException on any other text.
    /// </summary>
    public void OperateData()
    {
        for (int i = 0; i < AllGameItems.Count; i++)
        {
            Item item = AllGameItems[i];

            // Items default to false when nothing was saved, so an unsaved item stays unbought.
            if (Convert.ToBoolean(SaveDataManager.LoadStringData(item.ItemID.ToString(), "false")))
            {
                // Only the item named Remove Ads has an effect beyond ownership: ads are switched
                // off during the load.
                if(item.ItemName == "Remove Ads")
                {
                    AdsManager.Instance.RemoveAllAds();
                }

                item.IsBuyed = true;
                Player.AddItemToThePlayerItemsList(item);
            }
        }

        for (int i = 0; i < AllAchievements.Count; i++)
        {
            Achievement item = AllAchievements[i];

            // Achievements also default to false, so only a saved True marks one complete.
            if (Convert.ToBoolean(SaveDataManager.LoadStringData(item.Id.ToString(), "false")))
            {
                item.IsComplete = true;
            }
        }

        for (int i = 0; i < AllGameThematics.Count; i++)
        {
            Thematic thema = AllGameThematics[i];

            // A theme's saved value is read as its locked flag, so the default is true and this
            // branch runs only on a saved False. For example, a stored False under the Farm
            // theme's id marks the Farm Theme item bought, clears ThematicLocked and unlocks the
            // theme's first level, ForestLevel_1.
            if (!Convert.ToBoolean(SaveDataManager.LoadStringData(thema.ThematicID.ToString(), "true")))
            {
                foreach (Item item in AllGameItems)
                {
                    // The break stops at the first item with the theme's name, so only one item is
                    // granted even if several share it.
                    if (item.ItemName == thema.ThematicName)
                    {
                        item.IsBuyed = true;
                        Player.AddItemToThePlayerItemsList(item);                      
                        break;
                    }
                }

                thema.ThematicLocked = false;
                // The theme's LevelList must not be empty; LevelList[0] on an empty list throws
                // ArgumentOutOfRangeException.
                thema.LevelList[0].Locked = false;
                // Saves False under the first level's id. Because this pass runs before the level
                // pass, that level reads back as unlocked below and on later loads, provided it is
                // in AllGameLevels.
                SaveDataManager.SaveStringData(thema.LevelList[0].Id.ToString(), thema.LevelList[0].Locked.ToString());
            }
        }

        for (int i = 0; i < AllGameLevels.Count; i++)
        {
            Level lvl = AllGameLevels[i];

            // Same default as for themes: only a saved False unlocks the level, and any item whose
            // name equals the level's name is granted as well.
            if (!Convert.ToBoolean(SaveDataManager.LoadStringData(lvl.Id.ToString(), "true")))
            {
                foreach (Item item in AllGameItems)
                {
                    if (item.ItemName == lvl.LevelName)
                    {
                        Player.AddItemToThePlayerItemsList(item);
                        item.IsBuyed = true;
                        break;
                    }
                }
                lvl.Locked = false;
            }
        }
    }

    public delegate void UpdateLocalization();
    public event UpdateLocalization UpdateAllLocalizaion;

    /// <summary>
    /// Subscribers run first, then the current language is saved as an int under the Localization
    /// key.
    /// </summary>
    public void ThrowLocalizationEvent()
    {
        // The null-conditional call makes this a no-op when nothing has subscribed.
        UpdateAllLocalizaion?.Invoke();
        int local = (int)LocalizationManager.Localization;
        // The byte cast keeps only the low eight bits, so enum values 0 to 255 are saved
        // unchanged; a value of 256 would be stored as 0.
        int superimportantlocal = (byte)local;
        SaveDataManager.SaveIntData("Localization", superimportantlocal);
    }
}
