/*
 * Runs each main-menu job through HostRun, either from a fresh start (HostRun.Start) or from
 * preset saved values (HostRun.Player), by feeding it newline-separated commands such as click,
 * show, type, key and wait. The tests then assert on the echoed screen text, on Errors and on
 * saved values read through Int and Str. Screen cuts Output down to one command's printout and
 * Count counts regex matches; MainMenuRulesTests uses both through a static import. Tests that
 * check persistence call Run again on the same HostRun. After that call, Output holds only the
 * newer run's text, which the daily-bonus test relies on when it asserts that no second bonus
 * appears.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The main-menu jobs, each run as a user runs it: the start in its own process.</summary>
public class MainMenuTests
{
    /// <summary>What the screen printed for one typed command: the lines after its last "> command" echo.</summary>
    internal static string Screen(HostRun run, string command)
    {
        // Because After picks the last echo of the exact command string, a test that needs the
        // same view twice writes a different path for the second view (BGMusic, then
        // GlobalScripts/BGMusic). The cut then ends at the next echo. Example: if the text after
        // the echo is "A\nB\n> click X\n", IndexOf returns 3 and Substring(0, 4) gives "A\nB\n".
        // That keeps the final newline that Matches patterns ending in \n need.
        string after = run.After("> " + command + "\n");
        int end = after.IndexOf("\n> ");
        // With no later echo, the command was the last one printed, and all the remaining text is
        // its screen.
        return end < 0 ? after : after.Substring(0, end + 1);
    }

    /// <summary>
    /// pattern is a regular expression, so callers escape parentheses, as in Achievement\(Clone\).
    /// Matches are counted without overlap.
    /// </summary>
    internal static int Count(string text, string pattern) { return Regex.Matches(text, pattern).Count; }

    [Fact]
    public void StartShowsTheMenuWithTheBannerMusicAndClouds()
    {
        // The background is shown only after wait 7. The banner must appear exactly once across
        // the whole run.
        HostRun run = HostRun.Start("show\nwait 7\nshow CanvasBackground\n");
        Assert.Equal("", run.Errors);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(run.Output, "banner shown"));
        // The bare "> show\n" echo does not match "> show CanvasBackground", so menu holds
        // everything printed from the first show to the end.
        string menu = run.After("> show\n");
        Assert.Contains("StartBtn: Button interactable", menu);
        Assert.Contains("BGMusic: AudioSource playing", menu);
        Assert.Contains("Cloud", run.After("> show CanvasBackground\n"));
    }

    [Fact]
    public void FirstLoginKeepsAnEmptyNameOutThenCreatesThePlayerAndOpensTheShopGuide()
    {
        // The first AcceptBtn click comes before any name is typed and must leave LoginPanel open.
        // Only the click after typing a name creates the player, with 250 coins and 5 crystals.
        HostRun run = HostRun.Start("show LoginPanel/BG\nclick AcceptBtn\nshow LoginPanel\ntype InputName Bob\nclick AcceptBtn\n"
            + "show Tabs\nshow PlayerItems\nclick ShopItemsTab\nshow ShopItems\n");
        Assert.Equal("", run.Errors);
        string login = Screen(run, "show LoginPanel/BG");
        Assert.Contains("Text: Text \"Next\"", login);
        Assert.Contains("Text: Text \"Clear\"", login);
        Assert.Contains("Placeholder: Text \"Enter Player Name...\"", login);
        Assert.StartsWith("LoginPanel\n", Screen(run, "show LoginPanel"));
        Assert.Equal("Bob", run.Str("PlayerName"));
        Assert.Equal(250, run.Int("CoinsCount"));
        Assert.Equal(5, run.Int("CrystallsCount"));
        Assert.Contains("Pointer: Image", Screen(run, "show Tabs"));
        string owned = Screen(run, "show PlayerItems");
        // A new player owns exactly three items, each counted by its ShopItem match; the three
        // names are checked below.
        Assert.Equal(3, Count(owned, "ShopItem"));
        foreach (string item in new[] { "Five Angles", "Barrel Obstacle", "City Theme" })
        {
            Assert.Contains("ItemName: Text \"" + item + "\"", owned);
        }
        string shop = Screen(run, "show ShopItems");
        // The shop guide is a single pointer, and it must sit on the Knight item.
        Assert.Single(Regex.Matches(shop, "Pointer: Image"));
        Assert.Matches("Pointer: Image Images/Pointer\n *ItemScreen: Image Images/Knight\n", shop);
    }

    [Fact]
    public void ReturningPlayerSkipsLoginAndGetsTheDailyBonusOnceADay()
    {
        // The fresh start creates the player. wait 2 lets timeWithGame grow above zero before the
        // next Run is compared with it.
        HostRun run = HostRun.Start("type InputName Bob\nclick AcceptBtn\nwait 2\n");
        Assert.Equal("", run.Errors);
        int played = run.Int("timeWithGame");
        // Seed 14 is the value under which the bonus is expected to be 25 coins, taking the
        // balance from 250 to 275. LoginPanel must already be inactive because the name is saved.
        run.Run("show LoginPanel\nclick StoreBtn\nshow CoinsText\nshow PlayerItems\n", seed: 14);
        Assert.Equal("", run.Errors);
        Assert.Contains("error: no active object LoginPanel", Screen(run, "show LoginPanel"));
        Assert.Single(Regex.Matches(run.Output, "Daily bonus"));
        Assert.Contains("Daily bonus: COINS (25 coins)", run.Output);
        Assert.Contains("\"275\"", Screen(run, "show CoinsText"));
        Assert.Contains("\"City Theme\"", Screen(run, "show PlayerItems"));
        Assert.Equal(275, run.Int("CoinsCount"));
        Assert.Equal(DateTime.Now.Day, run.Int("DailyBonusDay"));
        Assert.Equal(DateTime.Now.Year, run.Int("DailyBonusYear"));

        // Same seed and same day: because the saved bonus date now equals today, no bonus may
        // appear and coins stay at 275.
        run.Run("wait 2\n", seed: 14);
        Assert.Equal("", run.Errors);
        Assert.DoesNotContain("Daily bonus", run.Output);
        Assert.Equal(275, run.Int("CoinsCount"));
        // Play time adds up across starts.
        Assert.True(played > 0 && run.Int("timeWithGame") > played);
    }

    [Fact]
    public void EachLanguageButtonRelocalizesTheLoginPanelAndTheNextStartKeepsIt()
    {
        // Each language click is followed by a LoginPanel/BG view. The regex below therefore
        // collects one AcceptBtn caption per button, in button order.
        string[] buttons = { "RU", "ENUS", "ENGB", "DE", "FR", "UK" };
        HostRun run = HostRun.Start(string.Concat(buttons.Select(b => "click " + b + "\nshow LoginPanel/BG\n"))
            + "type InputName Ann\nclick AcceptBtn\n");
        Assert.Equal("", run.Errors);
        // The capture is the text of the Text line directly under each AcceptBtn line.
        var next = Regex.Matches(run.Output, "AcceptBtn: .*\n *Text: Text \"(.*)\"").Select(m => m.Groups[1].Value);
        Assert.Equal(new[] { "Далее", "Next", "Next", "Next", "Next", "Далі" }, next);
        Assert.Contains("Placeholder: Text \"Введіть ім'я Ігрока...\"", run.Output);
        Assert.Equal(6, run.Int("Localization"));

        // This Run must show the loading text in the language picked last, which shows the choice
        // was kept across the start.
        run.Run("click StartBtn\nclick ThemeBtn(Clone)#1\nclick LevelBtn(Clone)#1\nshow LoadingText\n");
        Assert.Equal("", run.Errors);
        Assert.StartsWith("LoadingText: Text \"Завантаження...", Screen(run, "show LoadingText"));
    }

    [Fact]
    public void MainMenuPanelsTogglesPolicyAndBackKey()
    {
        // Each panel toggle is clicked twice with a view after each click. Escape opens the exit
        // panel, ExitCloseBtn closes it, and a second Escape reopens it. The third Escape must
        // stop the script before "show StartBtn" is ever echoed.
        HostRun run = HostRun.Start("click SettingBtn\nshow SettingsPanel\nshow SettingBtn\nclick SettingBtn\nshow SettingsPanel\nshow SettingBtn\n"
            + "click OtherBtn\nshow OthersPanel\nshow OtherBtn\nclick OtherBtn\nshow OthersPanel\nshow OtherBtn\n"
            + "click VolumeTgl\nshow VolumeTgl\nclick MusicTgl\nshow BGMusic\nclick MusicTgl\nshow GlobalScripts/BGMusic\n"
            + "click VolumeTgl\nshow SettingsPanel/BG/VolumeTgl\nclick PolicyBtn\n"
            + "key Escape\nshow ExitPanel\nclick ExitCloseBtn\nshow CanvasUI/ExitPanel\nkey Escape\nshow Main Camera/CanvasUI/ExitPanel\nkey Escape\nshow StartBtn\n");
        Assert.Equal("", run.Errors);
        // States gathers the Animator state word from every matching line in output order. Panel
        // and button each give Show after the first click and Hide after the second.
        string States(string who) => string.Join(" ", Regex.Matches(run.Output, who + ": .*Animator (\\w+)").Select(m => m.Groups[1].Value));
        Assert.Equal("Show Show Hide Hide", States("(?:SettingsPanel|SettingBtn)"));
        Assert.Equal("Show Show Hide Hide", States("(?:OthersPanel|OtherBtn)"));
        Assert.Contains("Toggle on", Screen(run, "show VolumeTgl"));
        Assert.Contains("Toggle off", Screen(run, "show SettingsPanel/BG/VolumeTgl"));
        Assert.Contains("AudioSource stopped", Screen(run, "show BGMusic"));
        Assert.Contains("AudioSource playing", Screen(run, "show GlobalScripts/BGMusic"));
        Assert.Contains("[open http://policy.example/policy.html]", run.Output);
        Assert.Contains("ExitAcceptBtn", Screen(run, "show ExitPanel"));
        Assert.Contains("error: no active object", Screen(run, "show CanvasUI/ExitPanel"));
        Assert.Contains("ExitCloseBtn", Screen(run, "show Main Camera/CanvasUI/ExitPanel"));
        Assert.DoesNotContain("> show StartBtn", run.Output);

        // A new start checks that accepting the exit prompt also stops the script: the click is
        // echoed, but the show after it is not.
        run = HostRun.Start("key Escape\nclick ExitAcceptBtn\nshow StartBtn\n");
        Assert.Equal("", run.Errors);
        Assert.Contains("> click ExitAcceptBtn", run.Output);
        Assert.DoesNotContain("> show StartBtn", run.Output);
    }

    [Fact]
    public void LevelSelectShowsThemesLevelsStarsAndLoadsALevel()
    {
        // The preset scores and values set up the first theme's progress. The asserts expect 67%
        // complete and 3, 2 and 0 stars for its three levels, with the third locked.
        HostRun run = HostRun.Player("53_score=70000,54_score=40000", "54=False").Run("click StartBtn\nshow ThematicsScroll\n"
            + "click ThemeBtn(Clone)#1\nshow LevelsScroll\nclick BackBtn\nshow LevelPanel\nclick LevelStoreBtn\nshow ShopPanel/Title\n"
            + "click ShopPanel/CloseBtn\nclick StartBtn\nclick LevelCloseBtn\nshow MainMenuPanel\n"
            + "click StartBtn\nclick ThemeBtn(Clone)#1\nclick LevelBtn(Clone)#2\nshow LoadPanel\n");
        Assert.Equal("", run.Errors);
        // The same split as for levels yields one piece per theme button: three themes, only the
        // first playable.
        string[] themes = Screen(run, "show ThematicsScroll").Split("ThemeBtn(Clone): ").Skip(1).ToArray();
        Assert.Equal(3, themes.Length);
        Assert.StartsWith("Button interactable", themes[0]);
        Assert.Contains("\"City Theme\"", themes[0]);
        Assert.Contains("Complete...67%", themes[0]);
        foreach (string locked in themes.Skip(1))
        {
            Assert.StartsWith("Button not interactable", locked);
            Assert.Contains("LockedImage", locked);
        }
        string[] levels = Screen(run, "show LevelsScroll").Split("LevelBtn(Clone): ").Skip(1).ToArray();
        // Each level's star count is the number of "Toggle on" lines inside its piece.
        Assert.Equal(new[] { 3, 2, 0 }, levels.Select(l => Count(l, "Toggle on")));
        Assert.Contains("LockedImage", levels[2]);
        Assert.StartsWith("Button not interactable", levels[2]);
        Assert.Contains("ThemeBtn(Clone)", Screen(run, "show LevelPanel"));
        Assert.DoesNotContain("BackBtn", Screen(run, "show LevelPanel"));
        Assert.Contains("Text \"Shop\"", Screen(run, "show ShopPanel/Title"));
        Assert.Contains("StartBtn", Screen(run, "show MainMenuPanel"));
        Assert.Contains("LoadingText: Text \"Loading...", Screen(run, "show LoadPanel"));
        Assert.Contains("[scene CityLevel_2]", run.Output);
    }

    [Fact]
    public void ShopTabsBuyAnAffordableItemAndOpenTheCurrencyPacks()
    {
        // 250 coins buy the Knight at exactly its 250 price, leaving 0 coins. The two Tabs views,
        // taken before and after switching tabs, must show the checkmark move.
        HostRun run = HostRun.Player("CoinsCount=250,CrystallsCount=5").Run("click StoreBtn\nshow Tabs\nshow PlayerItems\n"
            + "click ShopItemsTab\nshow ShopPanel/Tabs\nshow ShopItem(Clone)#3\nclick BuyItem#3\nshow ShopItems\nshow CoinsText\n"
            + "click PlayerItemsTab\nshow ShopPanel/PlayerItems\nclick BuyCoinsBtn\nshow CurrenciesPanel\nclick CurrencyCloseBtn\nshow ShopPanel\n"
            + "click BuyGemsBtn\nshow ShopPanel/CurrenciesPanel\nclick CurrencyCloseBtn\nshow Main Camera/CanvasUI/ShopPanel\n");
        Assert.Equal("", run.Errors);
        // (.*\n){3} skips the three lines between a tab's name and its checkmark, and again up to
        // the next checkmark. The order of image and off therefore tells which tab is selected.
        Assert.Matches("PlayerItemsTab(.*\n){3} *Checkmark: Image Images/Checkmark\n(.*\n){3} *Checkmark: Image off", Screen(run, "show Tabs"));
        Assert.Matches("PlayerItemsTab(.*\n){3} *Checkmark: Image off\n(.*\n){3} *Checkmark: Image Images/Checkmark", Screen(run, "show ShopPanel/Tabs"));
        Assert.Equal(3, Count(Screen(run, "show PlayerItems"), "ShopItem"));
        string knight = Screen(run, "show ShopItem(Clone)#3");
        Assert.Contains("\"Knight\"", knight);
        Assert.Matches("BuyItem: Button interactable\n *CoinsImage: Image Images/Coin\n *Text: Text \"250\"", knight);
        Assert.DoesNotContain("\"Knight\"", Screen(run, "show ShopItems"));
        Assert.Contains("\"0\"", Screen(run, "show CoinsText"));
        Assert.Contains("\"Knight\"", Screen(run, "show ShopPanel/PlayerItems"));
        Assert.Equal(0, run.Int("CoinsCount"));
        Assert.Equal("True", run.Str("5"));
        // Each close of the currency panel is checked through a differently pathed show of
        // ShopPanel, so that Screen finds a separate echo.
        Assert.Equal(3, Count(Screen(run, "show CurrenciesPanel"), "Pack"));
        Assert.Contains("CurrencyCloseBtn", Screen(run, "show ShopPanel/CurrenciesPanel"));
        Assert.DoesNotContain("CurrenciesPanel", Screen(run, "show ShopPanel"));
        Assert.DoesNotContain("CurrenciesPanel", Screen(run, "show Main Camera/CanvasUI/ShopPanel"));
    }

    [Fact]
    public void AFirstHeroShowsItsAchievementOnceAndTheListStarsIt()
    {
        // Two preset keys read true, and 30 crystals exactly pay for the Goblin. The purchase must
        // complete the new-hero achievement, whose popup is shown after wait 1.2.
        HostRun run = HostRun.Player("CrystallsCount=30", "25=true,43=true").Run("click StoreBtn\nclick ShopItemsTab\nshow ShopItem(Clone)#12\n"
            + "click BuyItem#12\nwait 1.2\nshow AchievementPopup\nwait 4\nclick ShopPanel/CloseBtn\nclick OtherBtn\nclick AchievementsBtn\n"
            + "show Scroll\nclick AchievementPanel/CloseBtn\nshow CanvasUI\n");
        Assert.Equal("", run.Errors);
        Assert.Contains("\"Goblin\"", Screen(run, "show ShopItem(Clone)#12"));
        Assert.Equal(0, run.Int("CrystallsCount"));
        // A single "complete " match means the achievement fires exactly once.
        Assert.Single(Regex.Matches(run.Output, "complete "));
        Assert.Contains("complete Get 1 new hero", run.Output);
        Assert.Contains("AchievementPopup: Animator Show\n  ShortData: Text \"Get 1 new hero\\nYou have received 1 new hero\"",
            Screen(run, "show AchievementPopup"));
        Assert.Equal("true", run.Str("46"));
        string list = Screen(run, "show Scroll");
        // The list holds 28 entries. Three of them carry a star, and the new hero's entry is among
        // those three.
        Assert.Equal(28, Count(list, "Achievement\\(Clone\\)"));
        Assert.Equal(3, Count(list, "StarMark"));
        Assert.Matches("\"Get 1 new hero\"\n.*\n *Logo: Image Images/StarMark", list);
        Assert.Contains("MainMenuPanel", Screen(run, "show CanvasUI"));
        // After closing, nothing printed after the last CanvasUI view may name the achievement
        // panel.
        Assert.DoesNotContain("AchievementPanel", run.After("> show CanvasUI\n"));
    }

    [Fact]
    public void TwitterAndFacebookOpenTheShareSheet()
    {
        // Each share button must open the share sheet exactly once, with text, an https url and an
        // attached screenshot.
        HostRun run = HostRun.Start("click OtherBtn\nclick TwitterBtn\nclick FacebookBtn\n");
        Assert.Equal("", run.Errors);
        foreach (string service in new[] { "Twitter", "Facebook" })
        {
            Assert.Single(Regex.Matches(run.Output, "Share sheet: " + service + ", text \"I'm playing [^\"]+\", url https://\\S+, screenshot attached"));
        }
    }
}
