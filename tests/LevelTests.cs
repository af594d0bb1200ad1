/*
 * Plays the level scene end to end through HostRun: each test joins command strings, starts a host
 * process with a seed, then reads the printed screen and the saved PlayerPrefs. Login, ToLevel and
 * Play are prefixes meant to run in that order from a first start, ending with three items chosen
 * in the picker and the level begun; LevelSelect and WinSeed4 are added after them. Assertions cut
 * Output at the echoed "> command" lines to read one show, and check Errors first, since script
 * exceptions are written to standard error. Hex numbers in clicks hold only for the seed passed
 * with them.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The level-scene jobs, each run as a user runs it: log in, buy the Knight, pick City level
/// 1, choose a hexagon, an obstacle and the hero, Play. With a fixed seed the grid is the same each
/// run, so the winning clicks are known.</summary>
public class LevelTests
{
    /// <summary>
    /// Leaves the shop open on its items tab, which is why ToLevel begins by closing ShopPanel.
    /// </summary>
    const string Login = "type InputName Bob\nclick AcceptBtn\nclick ShopItemsTab\nclick BuyItem#3\n";
    /// <summary>
    /// Clicks the first owned row's Buy three times, choosing the three items the picker test shows
    /// PlayBtn waits for before it turns interactable.
    /// </summary>
    const string ToLevel = "click ShopPanel/CloseBtn\nclick StartBtn\nclick ThemeBtn(Clone)\nclick LevelBtn(Clone)\nwait 0.1\n"
        + "click OwnedList/PickRow(Clone)/Buy\nclick OwnedList/PickRow(Clone)/Buy\nclick OwnedList/PickRow(Clone)/Buy\nclick PlayBtn\n";
    /// <summary>
    /// The 1.2 second wait puts later clicks past the first second, in which a click on a free hex
    /// blocked nothing in the grid test.
    /// </summary>
    const string Play = Login + ToLevel + "wait 1.2\n";
    /// <summary>Seed 4: the hero on Hex45 has no straight run to an exit after these three.</summary>
    const string WinSeed4 = "click Hex26\nwait 1.5\nclick Hex24\nwait 1.5\nclick Hex6\nwait 2\n";
    /// <summary>
    /// Begins at StartBtn, so it follows a return to MainMenu or opens a second start on the same
    /// file.
    /// </summary>
    const string LevelSelect = "click StartBtn\nclick ThemeBtn(Clone)\nshow LevelsScroll\n";

    static string Hex(HostRun run, int id) { return Regex.Match(run.Output, @"Hex" + id + @": Hex \w+").Value; }

    [Fact]
    public void PickerChoosesReplacesRemovesBuysAndGoesBack()
    {
        // Owned: Knight (5), Dragon (6), 3D Hexagon (20); 600 coins buy the Ghost (500), not a 750 hero.
        HostRun run = HostRun.Player("CoinsCount=600,CrystallsCount=5", "5=True,6=True,20=True").Run("click StartBtn\nclick ThemeBtn(Clone)\nclick LevelBtn(Clone)\nwait 0.1\n"
            + "show PlayBtn\nclick OwnedList/PickRow(Clone)/Buy\nclick OwnedList/PickRow(Clone)/Buy#4\nclick OwnedList/PickRow(Clone)/Buy#2\n"
            + "click OwnedList/PickRow(Clone)/Buy#2\nclick OwnedList/PickRow(Clone)/Buy#1\nshow ChosenList\nshow OwnedList\nshow PlayBtn\n"
            + "click ChosenList/PickRow(Clone)/Buy#3\nshow PlayBtn\nshow ShopList\nclick ShopList/PickRow(Clone)/Buy\nshow OwnedList\nclick MenuBtn\nwait 0.1\n");
        Assert.Equal("", run.Errors);
        // After picks the last "> show PlayBtn", taken once a chosen row is removed; the text up
        // to the next click also holds the ShopList listing.
        Assert.Contains("PlayBtn: Button not interactable", run.After("> show PlayBtn\n").Split("> click")[0]);
        string chosen = run.After("> show ChosenList\n").Split("> show OwnedList")[0];
        // Five clicks on owned rows end with three ChosenList rows, each offering Remove, and the
        // Base hexagon is not among them.
        Assert.Equal(3, Regex.Matches(chosen, "Remove").Count);
        Assert.Contains("3D Hexagon", chosen);
        Assert.Contains("dragons", chosen);
        Assert.DoesNotContain("Base hexagon", chosen);
        // Index 1 is the first OwnedList show, before any purchase; the later show, after the
        // Ghost is bought, is read through After.
        string owned = run.Output.Split("> show OwnedList\n")[1].Split("> show PlayBtn")[0];
        Assert.DoesNotContain("Remove", owned);
        Assert.Contains("Base hexagon", owned);
        Assert.Contains("Knight", owned);
        // Index 2 follows the second PlayBtn show, with three chosen; index 3 follows the third,
        // after ChosenList row 3 was removed.
        Assert.Contains("PlayBtn: Button interactable", run.Output.Split("> show PlayBtn\n")[2]);
        Assert.Contains("PlayBtn: Button not interactable", run.Output.Split("> show PlayBtn\n")[3]);
        // A ShopList row priced 750 shows its Buy toggle not interactable, as 600 coins can't
        // cover it.
        Assert.Matches("Buy: Toggle on not interactable\\s+CoinIcon: Image Images/Coin\\s+Text: Text \"750\"", run.After("> show ShopList\n"));
        Assert.Contains("ghosts", run.After("> show OwnedList\n"));
        // 600 coins less the Ghost's 500 leave 100, and a new key "7" is saved as "True", the form
        // the setup uses for the owned items 5, 6 and 20.
        Assert.Equal(100, run.Int("CoinsCount"));
        Assert.Equal("True", run.Str("7"));
        // The run has to end in MainMenu: its scene line comes right before the echoed final wait.
        Assert.EndsWith("[scene MainMenu]\n> wait 0.1\n", run.Output);
    }

    [Fact]
    public void PlayBuildsTheGridAndTheHeroAnswersEachBlock()
    {
        // No Play prefix here: the first Hex26 click comes with no wait after PlayBtn, and the
        // same hex is clicked again after 1.2 seconds to block it.
        HostRun run = HostRun.Start(Login + ToLevel + "click Hex26\nwait 1.2\nshow Grid\nclick Hex26\nwait 1.5\nshow Grid\n"
            + "click Hex34\nclick Hex40\nwait 1.5\nshow Grid\n", 4);
        Assert.Equal("", run.Errors);
        string[] grids = run.Output.Split("> show Grid\n");
        // The first click came within the first second: nothing was blocked.
        Assert.Equal(90, Regex.Matches(grids[1], @"Hex\d+: Hex").Count);
        Assert.Equal(9, Regex.Matches(grids[1], "Hex blocked").Count);
        Assert.Contains("Hex45: Hex hero", grids[1]);
        Assert.Contains("Hex26: Hex free", grids[1]);
        // Hex26 blocks the run up-right; the shortest run left goes up-left, one hex a turn.
        Assert.Contains("Hex26: Hex blocked\n    BaseObstacle(Clone)", grids[2]);
        Assert.Contains("Hex34: Hex hero", grids[2]);
        Assert.Contains("Hex45: Hex free", grids[2]);
        // The hero's hex and a blocked hex (40) take no click; nothing moves.
        Assert.Contains("Hex34: Hex hero", grids[3]);
        // The 9 blocks from the start plus Hex26 make 10, so neither the Hex34 nor the Hex40 click
        // added one.
        Assert.Equal(10, Regex.Matches(grids[3], "Hex blocked").Count);
    }

    [Fact]
    public void WinShowsCompleteKeepsTheScoreAndUnlocksTheNextLevel()
    {
        // Seed 4 with WinSeed4 wins; the run then leaves through EndMenuBtn and opens the theme's
        // level list.
        HostRun run = HostRun.Start(Play + WinSeed4 + "show EndPanel\nclick EndMenuBtn\nwait 0.1\n" + LevelSelect, 4);
        Assert.Equal("", run.Errors);
        string end = run.After("> show EndPanel\n");
        Assert.Matches("LevelCompleteText: Image Images/\\w+\\s+LevelFailedText: Image off\\s+NextBtn: Button interactable", end);
        // Above 65000 goes with three stars here, where the slower win's 35001 to 65000 goes with
        // two.
        Assert.True(run.Int("53_score") > 65000);
        // The win writes key 54 as "False"; after the loss test's run it is not set at all.
        Assert.Equal("False", run.Str("54"));
        string levels = run.After("> show LevelsScroll\n");
        // Text before the "2" label is the first level's entry, and all three of its StarToggles
        // must be on.
        Assert.Equal(3, Regex.Matches(levels.Split("Text \"2\"")[0], "StarToggle\\d: Toggle on").Count);
        Assert.Equal(2, Regex.Matches(levels, "LevelBtn\\(Clone\\): Button interactable").Count);
        // A second start on the same PlayerPrefs file must show the level list word for word, so
        // stars and unlocks come back from what was saved.
        run.Run(LevelSelect, 4);
        Assert.Equal(levels, run.After("> show LevelsScroll\n"));
    }

    [Fact]
    public void LossShowsFailedWithoutNextAndUnlocksNothing()
    {
        // Seed 1 with these four blocks and a 3 second wait must end in a loss, printed as "u
        // lose".
        HostRun run = HostRun.Start(Play + "click Hex34\nwait 1.5\nclick Hex25\nwait 1.5\nclick Hex15\nwait 1.5\nclick Hex6\nwait 3\nshow EndPanel\n", 1);
        Assert.Equal("", run.Errors);
        Assert.Contains("u lose", run.Output);
        string end = run.After("> show EndPanel\n");
        Assert.Matches("LevelCompleteText: Image off\\s+LevelFailedText: Image Images/\\w+\\s+EndMenuBtn", end);
        Assert.DoesNotContain("NextBtn", end);
        // The loss leaves the score at 0 and key 54 unset.
        Assert.Equal(0, run.Int("53_score"));
        Assert.Null(run.Str("54"));
    }

    [Fact]
    public void NextGoesOnInTheThemeThenBackToTheMenuWherePopUpsStillWork()
    {
        HostRun run = HostRun.Start(Play + WinSeed4 + "click NextBtn\nwait 0.1\n", 4);
        Assert.Contains("[scene CityLevel_2]", run.After("> click NextBtn\n"));
        // "Level 1" is the City theme's last (id 55): the picker's Menu goes back, then a win there
        // goes to the main menu, where a purchase still shows its achievement pop-up.
        run = HostRun.Player("CoinsCount=1000,CrystallsCount=5", "5=True,55=False").Run("click StartBtn\nclick ThemeBtn(Clone)\nclick LevelBtn(Clone)#3\nwait 0.1\nclick MenuBtn\nwait 0.1\n"
            + "click StartBtn\nclick ThemeBtn(Clone)\nclick LevelBtn(Clone)#3\nwait 0.1\n" + ToLevel.Substring(ToLevel.IndexOf("click Owned"))
            + "wait 1.2\nclick Hex35\nwait 1.5\nclick Hex3\nwait 2\nclick NextBtn\nwait 0.1\n"
            + "click StoreBtn\nclick ShopItemsTab\nclick BuyItem#1\nwait 1.5\nshow AchievementPopup\n");
        Assert.Equal("", run.Errors);
        // Level 1 loads twice: once before MenuBtn goes back, once more when it is picked again to
        // be played.
        Assert.Equal(2, Regex.Matches(run.Output, @"\[scene Level 1\]").Count);
        Assert.Contains("[scene MainMenu]", run.After("> click MenuBtn\n"));
        Assert.Contains("[scene MainMenu]", run.After("> click NextBtn\n"));
        Assert.Contains("complete Opened new Thematic: Farm", run.Output);
        // In MainMenu after the level scenes, BuyItem#1 followed by wait 1.5 leaves the
        // achievement pop-up's Animator on Show.
        Assert.Contains("AchievementPopup: Animator Show", run.After("> show AchievementPopup\n"));
    }

    [Fact]
    public void InLevelMenuPausesTogglesOthersAndPlacesEpicObstacles()
    {
        // BuyItem#15 is clicked twice, and the EpicBar count reads x2 before any epic obstacle is
        // placed.
        HostRun run = HostRun.Start(Login + "click BuyItem#15\nclick BuyItem#15\n" + ToLevel + "wait 1.2\n"
            + "click OthersBtn\nshow OthersPanel\nclick OthersBtn\nshow OthersPanel\nshow EpicBar\nclick EpicBtn(Clone)\nclick Hex26\nwait 1.5\n"
            + "show Hex26\nshow EpicBar\nclick EpicBtn(Clone)\nclick Hex24\nwait 1.5\nclick EpicBtn(Clone)\nshow EpicBar\nclick Hex6\nwait 1.5\n"
            + "show Hex6\nclick PauseBtn\nshow CanvasUI\nclick PauseMenuBtn\nwait 0.1\n", 4);
        Assert.Equal("", run.Errors);
        Assert.Contains("OthersPanel: Animator Show", run.Output.Split("> show OthersPanel\n")[1]);
        Assert.Contains("OthersPanel: Animator Hide", run.Output.Split("> show OthersPanel\n")[2]);
        Assert.Contains("Count: Text \"x2\"", run.Output.Split("> show EpicBar\n")[1]);
        // A single-hex show indents children by two spaces and a Grid show by four, so these
        // strings match the show Hex26 and show Hex6 output.
        Assert.Contains("Hex26: Hex blocked\n  InteractZombie(Clone)", run.Output);
        Assert.Contains("Count: Text \"x1\"", run.Output.Split("> show EpicBar\n")[2]);
        // The last use is placed and saved; a click with none left neither counts down nor takes the obstacle.
        Assert.Contains("Count: Text \"x0\"", run.Output.Split("> show EpicBar\n")[3]);
        Assert.Contains("Hex6: Hex blocked\n  MoveOut\n  BaseObstacle(Clone)", run.Output);
        // The epic count is saved under "18 epicCount" and reaches 0.
        Assert.Equal(0, run.Int("18 epicCount"));
        string paused = run.After("> show CanvasUI\n");
        Assert.Contains("PausePanel", paused);
        // While paused, CanvasUI lists PausePanel and no PauseBtn.
        Assert.DoesNotContain("PauseBtn", paused);
        Assert.Contains("[scene MainMenu]", run.After("> click PauseMenuBtn\n"));
    }

    [Fact]
    public void BlockingTheBonusHexAppliesItAndShowsItsType()
    {
        HostRun run = HostRun.Start(Play + "click Hex42\nwait 0.5\nshow BonusPopup\n", 3);
        Assert.Equal("", run.Errors);
        Assert.Contains("BonusPopup: Animator Show\n  ShortData: Text \"COIN\"", run.Output);
        // The coin bonus counts in both CoinsCount and CoinsCountAll, each reading 5 after this
        // run.
        Assert.Equal(5, run.Int("CoinsCount"));
        Assert.Equal(5, run.Int("CoinsCountAll"));
    }

    [Fact]
    public void ZoomStepsByFiveWithinItsBounds()
    {
        HostRun run = HostRun.Start(Play + string.Concat(Enumerable.Repeat("click ZoomPlusBtn\n", 5)) + "show Main Camera\n"
            + string.Concat(Enumerable.Repeat("click ZoomMinusBtn\n", 6)) + "show Main Camera\n", 4);
        Assert.Equal("", run.Errors);
        Assert.Contains("Main Camera: Camera fov 20", run.Output.Split("> show Main Camera\n")[1]);
        // Six minus steps from fov 20 would reach 50 at five a step; reading 45 shows the upper
        // bound held.
        Assert.Contains("Main Camera: Camera fov 45", run.Output.Split("> show Main Camera\n")[2]);
    }

    [Fact]
    public void ASlowerWinScoresInALowerStarBandAndHeroStepsAreCounted()
    {
        // Seed 5: four blocks, of which the hero answers three with a step.
        HostRun run = HostRun.Start(Play + "wait 20\nclick Hex7\nwait 1.5\nclick Hex3\nwait 1.5\nclick Hex46\nwait 1.5\nclick Hex37\nwait 3\n"
            + "click EndMenuBtn\nwait 0.1\n" + LevelSelect, 5);
        Assert.Equal("", run.Errors);
        // The 20 second wait before the first block slows the win into the 35001 to 65000 band,
        // which the level list shows as two stars.
        Assert.InRange(run.Int("53_score"), 35001, 65000);
        Assert.Equal(2, Regex.Matches(run.After("> show LevelsScroll\n").Split("Text \"2\"")[0], "StarToggle\\d: Toggle on").Count);
        Assert.Contains("complete Complete mission for the 3 steps", run.Output);
    }

    [Fact]
    public void BonusesGiveAGemASecondMoveOrAFreeEpicObstacle()
    {
        HostRun run = HostRun.Start(Play + "click Hex63\nwait 0.5\n", 1);
        Assert.Equal("", run.Errors);
        // Seed 1's bonus on Hex63 is a gem: CrystallsCount reads 6 and GemsCountAll reads 1.
        Assert.Equal(6, run.Int("CrystallsCount"));
        Assert.Equal(1, run.Int("GemsCountAll"));
        // Seed 4's bonus on Hex78 is a double step: the hero stays for one block, then moves.
        run = HostRun.Start(Play + "click Hex78\nwait 1.5\nshow Grid\nclick Hex26\nwait 1.5\nshow Grid\n", 4);
        Assert.Equal("", run.Errors);
        Assert.Contains("Hex45: Hex hero", run.Output.Split("> show Grid\n")[1]);
        Assert.Contains("Hex34: Hex hero", run.Output.Split("> show Grid\n")[2]);
        // Seed 6's bonus on Hex57 makes the next epic obstacle free: the count stays.
        run = HostRun.Start(Login + "click BuyItem#15\nclick BuyItem#15\n" + ToLevel + "wait 1.2\nclick Hex57\nwait 1.5\nshow BonusPopup\n"
            + "click EpicBtn(Clone)\nshow EpicBar\n", 6);
        Assert.Equal("", run.Errors);
        Assert.Contains("BonusPopup: Animator Show\n  ShortData: Text \"NEXTFREEBONUSOBSTACLE\"", run.Output);
        // x2 after the EpicBtn click is the count the two purchases gave, so the free bonus spared
        // a use.
        Assert.Contains("Count: Text \"x2\"", run.After("> show EpicBar\n"));
    }
}
