// The "MainMenu" scene: menu, settings, others, exit, loading, level select, shop and login panels,
// the cloud background, the social manager and GlobalScripts with the menu scripts, all wired as the
// editor would.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the main menu scene in one pass: it creates all objects first, then wires each script's
/// fields, just as a scene file would.
/// </summary>
public static class MainMenuScene
{
    public static void Build()
    {
        // One click clip is loaded once and handed to the starter, login, level and shop scripts.
        AudioClip click = Resources.Load<AudioClip>("Audio/Click");

        GameObject camera = Ui.Go("Main Camera");
        camera.AddComponent<Camera>();
        // Unlike the level scene, this canvas sits under the camera, so paths found by `click` and
        // `show` start with "Main Camera/CanvasUI".
        GameObject canvas = Ui.Go("CanvasUI", camera);

        // Main menu
        GameObject menu = Ui.Go("MainMenuPanel", canvas);
        Button startBtn = Ui.Btn("StartBtn", menu, "Play");
        // No label is passed, so this button gets no "Text" child; it does get an Animator, which
        // is handed to the starter.
        Button settingBtn = Ui.Btn("SettingBtn", menu);
        Animator settingBtnAnim = settingBtn.gameObject.AddComponent<Animator>();
        Button otherBtn = Ui.Btn("OtherBtn", menu);
        Animator otherBtnAnim = otherBtn.gameObject.AddComponent<Animator>();
        Button storeBtn = Ui.Btn("StoreBtn", menu, "Store");
        Button policyBtn = Ui.Btn("PolicyBtn", menu, "Policy");

        // Settings: sound and music toggles (on means muted), the six languages
        GameObject settings = Ui.Go("SettingsPanel", canvas);
        Animator settingsAnim = settings.AddComponent<Animator>();
        GameObject settingsBg = Ui.Go("BG", settings);
        // Both toggles start off, so sound and music start unmuted.
        Toggle volumeTgl = Ui.Tgl("VolumeTgl", settingsBg, false, "Sound off");
        Toggle musicTgl = Ui.Tgl("MusicTgl", settingsBg, false, "Music off");
        // These language buttons are handed to LoginManager below, not to the starter.
        Button ru = Ui.Btn("RU", settingsBg, "Русский");
        Button uk = Ui.Btn("UK", settingsBg, "Українська");
        Button de = Ui.Btn("DE", settingsBg, "Deutsch");
        Button enus = Ui.Btn("ENUS", settingsBg, "English (US)");
        Button engb = Ui.Btn("ENGB", settingsBg, "English (UK)");
        Button fr = Ui.Btn("FR", settingsBg, "Français");

        // Others
        GameObject others = Ui.Go("OthersPanel", canvas);
        Animator othersAnim = others.AddComponent<Animator>();
        GameObject othersBg = Ui.Go("BG", others);
        Button moreGames = Ui.Btn("MoreGamesBtn", othersBg, "More games");
        Button leaderboard = Ui.Btn("LeaderboardBtn", othersBg, "Leaderboard");
        Button achievements = Ui.Btn("AchievementsBtn", othersBg, "Achievements");
        Button twitter = Ui.Btn("TwitterBtn", othersBg, "Twitter");
        Button facebook = Ui.Btn("FacebookBtn", othersBg, "Facebook");
        Button credits = Ui.Btn("CreditsBtn", othersBg, "Credits");

        // Exit
        GameObject exitPanel = Ui.Go("ExitPanel", canvas, false);
        Ui.Txt("ExitText", exitPanel, "Exit the game?");
        Button exitClose = Ui.Btn("ExitCloseBtn", exitPanel, "No");
        Button exitAccept = Ui.Btn("ExitAcceptBtn", exitPanel, "Yes");

        // Loading
        GameObject loadPanel = Ui.Go("LoadPanel", canvas, false);
        Ui.Txt("LoadingText", loadPanel, "");
        // The range 0 to 100 applies to the bar's value, which `show` prints with at most two
        // decimals.
        Slider bar = Ui.Go("LoadingBar", loadPanel).AddComponent<Slider>();
        bar.minValue = 0;
        bar.maxValue = 100;

        // Level select
        GameObject levelPanel = Ui.Go("LevelPanel", canvas, false);
        // The titles are kept as GameObjects, because LevelManager takes objects rather than Text
        // components.
        GameObject thematicTitle = Ui.Txt("ThematicTitle", levelPanel, "Select Thematic").gameObject;
        GameObject levelTitle = Ui.Txt("LevelTitle", levelPanel, "Select Level").gameObject;
        GameObject thematicsScroll = Ui.Go("ThematicsScroll", levelPanel);
        GameObject levelsScroll = Ui.Go("LevelsScroll", levelPanel);
        Button backBtn = Ui.Btn("BackBtn", levelPanel, "Back");
        Button levelClose = Ui.Btn("LevelCloseBtn", levelPanel, "Close");
        Button levelStore = Ui.Btn("LevelStoreBtn", levelPanel, "Store");

        // Shop
        GameObject shopPanel = Ui.Go("ShopPanel", canvas, false);
        Ui.Txt("Title", shopPanel, "Shop");
        Button shopClose = Ui.Btn("CloseBtn", shopPanel, "Close");
        GameObject tabs = Ui.Go("Tabs", shopPanel);
        Button playerTab = Tab("PlayerItemsTab", tabs, "Player Items");
        Button shopTab = Tab("ShopItemsTab", tabs, "Shop");
        // This pointer starts inactive and is the only entry in LoginManager's PointersList.
        GameObject tabPointer = Ui.Img("Pointer", tabs, "Pointer", false).gameObject;
        Text coinsText = Ui.Txt("CoinsText", shopPanel, "0");
        Text gemsText = Ui.Txt("GemsText", shopPanel, "0");
        Button buyCoins = Ui.Btn("BuyCoinsBtn", shopPanel, "+");
        Button buyGems = Ui.Btn("BuyGemsBtn", shopPanel, "+");
        GameObject playerItems = Ui.Go("PlayerItems", shopPanel);
        GameObject shopItems = Ui.Go("ShopItems", shopPanel);
        // The back pointer also starts inactive and is handed to the shop.
        GameObject pointerBack = Ui.Img("PointerBack", shopPanel, "Pointer", false).gameObject;

        // The currencies panel starts inactive, and its MiniInAppShop is disabled as well.
        GameObject currencies = Ui.Go("CurrenciesPanel", shopPanel, false);
        MiniInAppShop miniShop = currencies.AddComponent<MiniInAppShop>();
        miniShop.enabled = false;
        var packs = new List<Button>();
        // The loop makes "Pack1", "Pack2" and "Pack3", each with "Text" and "Price" children; the
        // Buttons array keeps that order.
        for (int i = 1; i <= 3; i++)
        {
            Button pack = Ui.Btn("Pack" + i, currencies);
            Ui.Txt("Text", pack.gameObject, "");
            Ui.Txt("Price", pack.gameObject, "");
            packs.Add(pack);
        }
        miniShop.Buttons = packs.ToArray();
        miniShop.CloseBtn = Ui.Btn("CurrencyCloseBtn", currencies, "Close");

        // Login
        GameObject loginPanel = Ui.Go("LoginPanel", canvas, false);
        GameObject loginBg = Ui.Go("BG", loginPanel);
        Button acceptBtn = Ui.Btn("AcceptBtn", loginBg, "Next");
        // This button is built but not wired to any script here.
        Ui.Btn("Clear", loginBg, "Clear");
        InputField nameField = Ui.Go("InputName", loginBg).AddComponent<InputField>();
        // The placeholder is only a Text child; it is not assigned to the InputField.
        Ui.Txt("Placeholder", nameField.gameObject, "Enter Player Name...");

        // Background with clouds
        GameObject background = Ui.Go("CanvasBackground");
        CloudGenMM clouds = background.AddComponent<CloudGenMM>();
        // Each cloud image is made with no parent and then taken out of the scene as a prefab,
        // giving CloudGenMM two templates.
        clouds.Cloud = new[] { Ui.Prefab(Ui.Img("Cloud1", null, "Cloud1").gameObject), Ui.Prefab(Ui.Img("Cloud2", null, "Cloud2").gameObject) };

        // SocialManager gets its own root object, apart from GlobalScripts.
        Ui.Go("SocialManager").AddComponent<SocialManager>();

        // GlobalScripts
        GameObject global = Ui.Go("GlobalScripts");
        Starter starter = global.AddComponent<Starter>();
        LoginManager login = global.AddComponent<LoginManager>();
        OthersMainMenu othersMenu = global.AddComponent<OthersMainMenu>();
        // LevelManager, Shop and DailyBonus are added disabled. DailyBonus must share this object
        // with Shop, because its epic obstacle prize calls GetComponent<Shop>().
        LevelManager levels = global.AddComponent<LevelManager>();
        levels.enabled = false;
        Shop shop = global.AddComponent<Shop>();
        shop.enabled = false;
        global.AddComponent<DailyBonus>().enabled = false;
        // The click source has no clip and does not play on awake, while the music source loads
        // "MainTheme" and plays on awake.
        AudioSource clickSource = Ui.Audio("ClickSource", global, null, false);
        AudioSource music = Ui.Audio("BGMusic", global, "MainTheme", true);

        starter.ExitButton = exitClose;
        starter.AcceptButton = exitAccept;
        starter.StartButton = startBtn;
        starter.SettingButton = settingBtn;
        starter.OtherButton = otherBtn;
        starter.StoreButton = storeBtn;
        starter.VolumeTgl = volumeTgl;
        starter.MusicTgl = musicTgl;
        starter.LoadObj = loadPanel;
        starter.MainMenuObj = menu;
        starter.LevelManagerObj = levelPanel;
        starter.ShopGameObject = shopPanel;
        starter.ExitPanel = exitPanel;
        starter.GlobalScripts = global;
        starter.SettingBtnAnim = settingBtnAnim;
        starter.SettingsAnim = settingsAnim;
        starter.OthersAnim = othersAnim;
        starter.OtherBtnAnim = otherBtnAnim;
        starter.ClickClip = click;
        starter.ClickSource = clickSource;
        starter.BGMusic = music;
        // The policy button is the only menu button wired here by a listener; the other buttons
        // are passed to the starter as fields.
        policyBtn.onClick.AddListener(starter.OpenPolicy);

        login.LoginPanel = loginPanel;
        login.goNextBtn = acceptBtn;
        login.nameField = nameField;
        login.ClickAudio = click;
        login.RULocaliz = ru;
        login.UKLocaliz = uk;
        login.DELocaliz = de;
        login.ENUSLocaliz = enus;
        login.ENGBLocaliz = engb;
        login.FRLocaliz = fr;
        // The list holds only the shop tab's pointer.
        login.PointersList = new List<GameObject> { tabPointer };

        othersMenu.mainMenuPanel = menu;
        othersMenu.MoreGamesBtn = moreGames;
        othersMenu.Leaderboard = leaderboard;
        othersMenu.Achievements = achievements;
        othersMenu.Twitter = twitter;
        othersMenu.Facebook = facebook;
        othersMenu.Credits = credits;

        levels.ThematicPefab = ThemePrefab();
        levels.LevelPrefab = LevelPrefab();
        levels.ThematicsParentScrollObj = thematicsScroll.transform;
        levels.LevelsParentScrollObj = levelsScroll.transform;
        levels._backBtn = backBtn;
        levels._closeBtn = levelClose;
        levels._storeBtn = levelStore;
        levels._titleThematicText = thematicTitle;
        levels._titleLevelText = levelTitle;
        // All four sprites are loaded from "Images/" through Ui.Sprite.
        levels.LockedLevelSprite = Ui.Sprite("LockedLevel");
        levels.LockedThematicSprite = Ui.Sprite("LockedThematic");
        levels.DisabledSpriteStar = Ui.Sprite("StarDisabled");
        levels.EnabledSpriteStar = Ui.Sprite("StarEnabled");
        levels.ClickAudio = click;

        shop.ClickAudio = click;
        shop.CurrenciesPanel = currencies;
        shop.PointerBack = pointerBack;
        shop._closeBtn = shopClose;
        shop._buyCoinsBtn = buyCoins;
        shop._buyCrystallsBtn = buyGems;
        shop._playerItemsTgl = playerTab;
        shop._shopItemsTgl = shopTab;
        shop._crystalstext = gemsText;
        shop._coinsText = coinsText;
        shop.EmptyItemPrefab = ShopRowPrefab();
        shop.PlayerItemsParent = playerItems;
        shop.ShopItemsParent = shopItems;
    }

    /// <summary>A shop tab: a Button with "Label" (Text, Outline) and "Background/Checkmark".</summary>
    static Button Tab(string name, GameObject parent, string label)
    {
        Button tab = Ui.Btn(name, parent);
        Ui.Txt("Label", tab.gameObject, label).gameObject.AddComponent<Outline>();
        // The checkmark sits two levels down, at "Background/Checkmark" under the tab.
        Ui.Img("Checkmark", Ui.Go("Background", tab.gameObject), "Checkmark");
        return tab;
    }

    /// <summary>
    /// Ui.Btn with a null parent and no label makes a root button with no "Text" child. Its locked
    /// image starts inactive, so the bare prefab shows as unlocked.
    /// </summary>
    static GameObject ThemePrefab()
    {
        GameObject go = Ui.Btn("ThemeBtn", null).gameObject;
        Ui.Img("ThematicLogo", go, null);
        Ui.Txt("ThematicShortInfo", go, "");
        Ui.Txt("ProgressText", go, "");
        Ui.Img("LockedImage", go, "Locked", false);
        Ui.Img("Background", go, "ThematicBackground");
        return Ui.Prefab(go);
    }

    /// <summary>
    /// Each level button gets a number text, an inactive lock image and three stars.
    /// </summary>
    static GameObject LevelPrefab()
    {
        GameObject go = Ui.Go("LevelBtn");
        go.AddComponent<Image>().sprite = Ui.Sprite("Level");
        go.AddComponent<Button>();
        Ui.Txt("LevelNumberText", go, "");
        Ui.Img("LockedImage", go, "Locked", false);
        for (int i = 0; i < 3; i++)
        {
            // The names are "StarToggle0" to "StarToggle2". Each star starts off and
            // non-interactable, so `click` rejects it and `show` prints "Toggle off not
            // interactable".
            Toggle star = Ui.Tgl("StarToggle" + i, go, false);
            star.interactable = false;
            // Every star starts with the enabled-star sprite, whatever its toggle state.
            star.gameObject.AddComponent<Image>().sprite = Ui.Sprite("StarEnabled");
        }
        return Ui.Prefab(go);
    }

    /// <summary>
    /// On the buy button, the coin and gem images both start inactive.
    /// </summary>
    static GameObject ShopRowPrefab()
    {
        GameObject go = Ui.Go("ShopItem");
        Ui.Img("Pointer", go, "Pointer");
        Ui.Txt("CountInfo", go, "");
        Ui.Img("ItemScreen", go, null);
        Ui.Txt("ItemName", go, "");
        Ui.Txt("ShortItemInfo", go, "");
        Button buy = Ui.Btn("BuyItem", go);
        Ui.Img("CoinsImage", buy.gameObject, "Coin", false);
        Ui.Img("CrystallsImage", buy.gameObject, "Gem", false);
        Ui.Txt("Text", buy.gameObject, "");
        return Ui.Prefab(go);
    }
}
