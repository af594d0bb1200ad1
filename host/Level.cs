// The level scenes (every level name builds the same objects): camera, GlobalScripts with the
// picker, menu, zoom and grid scripts, the picker panel, the game UI, and the pause and end panels.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every level scene: each call creates a new camera, GlobalScripts object, canvas and row
/// prefabs, so two loads of a level share no objects.
/// </summary>
public static class LevelScene
{
    public static void Build()
    {
        Camera camera = Ui.Go("Main Camera").AddComponent<Camera>();
        // The `show` command prints this camera as "Camera fov 40".
        camera.fieldOfView = 40;

        GameObject global = Ui.Go("GlobalScripts");
        // Picker, menu and zoom scripts are added enabled; the game, grid and generator scripts
        // below are added and then at once disabled, so they stay inert until other code sets
        // enabled.
        ChooseLevelDataManager picker = global.AddComponent<ChooseLevelDataManager>();
        GameMenu gameMenu = global.AddComponent<GameMenu>();
        Zoom zoom = global.AddComponent<Zoom>();
        GameController game = global.AddComponent<GameController>();
        game.enabled = false;
        GridController grid = global.AddComponent<GridController>();
        grid.enabled = false;
        GridGenerator generator = global.AddComponent<GridGenerator>();
        generator.enabled = false;
        // Set while the generator is still disabled.
        generator.GridWidthHeight = 9;

        // With playOnAwake off, this source starts silent, and `show` prints it as stopped until
        // something plays it.
        Ui.Go("LevelDataStatic").AddComponent<AudioSource>().playOnAwake = false;

        GameObject canvas = Ui.Go("CanvasUI");

        // Picker: chosen, owned and shop lists
        GameObject panel = Ui.Go("PickerPanel", canvas);
        // The picker panel and the game UI stay active; the pause and end panels below are created
        // inactive.
        Ui.Txt("PickerTitle", panel, "Choose Level Data");
        GameObject chosen = Ui.Go("ChosenList", panel);
        GameObject owned = Ui.Go("OwnedList", panel);
        GameObject forSale = Ui.Go("ShopList", panel);
        Button play = Ui.Btn("PlayBtn", panel, "Play");
        Button menu = Ui.Btn("MenuBtn", panel, "Menu");

        // Game UI
        GameObject gameUi = Ui.Go("GameUI", canvas);
        Button pause = Ui.Btn("PauseBtn", gameUi, "Pause");
        Button othersBtn = Ui.Btn("OthersBtn", gameUi, "Others");
        GameObject othersPanel = Ui.Go("OthersPanel", gameUi);
        // No state is set here, so `show` prints "Animator none" until a script sets one.
        othersPanel.AddComponent<Animator>();
        GameObject epicBar = Ui.Go("EpicBar", gameUi);
        Button zoomPlus = Ui.Btn("ZoomPlusBtn", gameUi, "+");
        Button zoomMinus = Ui.Btn("ZoomMinusBtn", gameUi, "-");

        // Pause panel
        GameObject pausePanel = Ui.Go("PausePanel", canvas, false);
        Ui.Txt("PauseText", pausePanel, "Pause");
        // The lambda captures the GameController directly, so the button reaches it even while the
        // component is disabled.
        Ui.Btn("PauseMenuBtn", pausePanel, "Menu").onClick.AddListener(() => game.Loadlevel("MainMenu"));

        // End panel
        GameObject endPanel = Ui.Go("EndPanel", canvas, false);
        GameObject endBg = Ui.Go("BG", endPanel);
        Ui.Img("LevelCompleteText", endBg, "LevelComplete").enabled = false;
        Ui.Img("LevelFailedText", endBg, "LevelFailed").enabled = false;
        Button next = Ui.Btn("NextBtn", endPanel, "Next");
        Ui.Btn("EndMenuBtn", endPanel, "Menu").onClick.AddListener(() => game.Loadlevel("MainMenu"));

        // Wiring happens only after every object exists, so each field gets a finished object.
        picker.ChoosedListTransf = chosen.transform;
        picker.PlayerListTransf = owned.transform;
        picker.ShopListTransf = forSale.transform;
        picker.PanelObj = panel;
        // The row prefab is rebuilt on every Build, so each level load has its own.
        picker.ItemPrefab = PickRowPrefab();
        picker.playBtn = play;
        picker.menuBtn = menu;

        gameMenu.pauseBtn = pause;
        gameMenu.OthersBtn = othersBtn;
        gameMenu.OthersPanel = othersPanel;
        gameMenu.PrefabEpicObstacle = EpicButtonPrefab();
        gameMenu.ScrollSpawnTransf = epicBar.transform;

        zoom.mainCam = camera;
        zoom.ZoomPlus = zoomPlus;
        zoom.ZoomMinus = zoomMinus;

        game.LevelEndPanel = endPanel;
        game._nextLvlBtn = next;

        grid.UI = pausePanel;
    }

    /// <summary>A picker row: "Buy" (Toggle, on) with "GemIcon", "CoinIcon" and "Text"; "Text"; "ItemLogo".</summary>
    static GameObject PickRowPrefab()
    {
        GameObject go = Ui.Go("PickRow");
        Toggle buy = Ui.Tgl("Buy", go, true);
        Ui.Img("GemIcon", buy.gameObject, "Gem");
        Ui.Img("CoinIcon", buy.gameObject, "Coin");
        Ui.Txt("Text", buy.gameObject, "");
        // The row has two children named "Text", one under "Buy" and one directly under the row;
        // "PickRow/Text" matches only the direct one, while "Text" alone matches both, in that
        // order.
        Ui.Txt("Text", go, "");
        Ui.Img("ItemLogo", go, null);
        return Ui.Prefab(go);
    }

    /// <summary>
    /// The epic button's root carries both Image and Button, with a "Count" Text child; it is
    /// handed to GameMenu as its epic obstacle prefab.
    /// </summary>
    static GameObject EpicButtonPrefab()
    {
        GameObject go = Ui.Go("EpicBtn");
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        Ui.Txt("Count", go, "");
        return Ui.Prefab(go);
    }
}
