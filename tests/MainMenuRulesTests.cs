/*
 * Drives the game through HostRun with typed command scripts and checks the shop, theme unlock,
 * ad-removal and daily-bonus rules against both the printed screens and the saved values read back
 * through Int and Str. Each test starts from HostRun.Player with preset saved values, runs a
 * script and asserts. Where a rule is meant to be kept, it then calls Run again on the same
 * HostRun and repeats the check. Screen, imported statically from MainMenuTests, cuts Output down
 * to what one command printed.
 */
using System.Text.RegularExpressions;
using Xunit;
using static MainMenuTests;

/// <summary>The rules the main-menu jobs rest on: prices, counts, unlocks, ads and the daily bonus,
/// each checked as a user meets it, and again after a restart where the rule says it is kept.</summary>
public class MainMenuRulesTests
{
    [Fact]
    public void AnUnaffordableItemCannotBeBoughtAndAnEpicObstacleCountsUpAcrossARestart()
    {
        // With 250 coins and 5 crystals the first item cannot be afforded, so clicking it is
        // expected to fail. Item 16 is bought twice, and the later asserts show that the two
        // purchases together took 4 crystals (5 down to 1) and no coins.
        HostRun run = HostRun.Player("CoinsCount=250,CrystallsCount=5").Run("click StoreBtn\nclick ShopItemsTab\nshow ShopItem(Clone)#1\n"
            + "click BuyItem#1\nshow ShopItem(Clone)#16\nclick BuyItem#16\nclick PlayerItemsTab\nshow PlayerItems\n"
            + "click ShopItemsTab\nclick BuyItem#16\nclick PlayerItemsTab\nshow ShopPanel/PlayerItems\n");
        // A refused click still leaves Errors empty; it shows up only as an error line in Output,
        // which the next asserts check for.
        Assert.Equal("", run.Errors);
        string farm = Screen(run, "show ShopItem(Clone)#1");
        Assert.Contains("\"Farm Theme\"", farm);
        Assert.Contains("BuyItem: Button not interactable", farm);
        Assert.Contains("error: BuyItem#1 is not interactable", run.Output);
        Assert.Contains("\"Live Zombie\"", Screen(run, "show ShopItem(Clone)#16"));
        // Each purchase raises the obstacle's count by one, so the view after the first purchase
        // shows x1 and the view after the second shows x2. The saved count matches the second
        // view.
        Assert.Matches("CountInfo: Text \"x1\"\n *ItemScreen: Image Images/LiveZombie\n", Screen(run, "show PlayerItems"));
        Assert.Matches("CountInfo: Text \"x2\"\n *ItemScreen: Image Images/LiveZombie\n", Screen(run, "show ShopPanel/PlayerItems"));
        Assert.Equal(250, run.Int("CoinsCount"));
        Assert.Equal(1, run.Int("CrystallsCount"));
        Assert.Equal(2, run.Int("18 epicCount"));
        Assert.Equal("True", run.Str("18"));
        Assert.Null(run.Str("51"));

        // This second Run must still show x2, so the count has to come back from the saved values
        // rather than from the earlier screen.
        run.Run("click StoreBtn\nshow PlayerItems\n");
        Assert.Equal("", run.Errors);
        Assert.Matches("CountInfo: Text \"x2\"\n *ItemScreen: Image Images/LiveZombie\n", Screen(run, "show PlayerItems"));
    }

    [Fact]
    public void BuyingTheFarmThemeUnlocksItAndItsFirstLevelAcrossARestart()
    {
        // openFarm is run again at the end of each loop pass, so the second pass checks the same
        // screens after a further Run.
        const string openFarm = "click StartBtn\nshow ThemeBtn(Clone)#2\nclick ThemeBtn(Clone)#2\nshow LevelsScroll\n";
        // 300 coins pay exactly for the theme, as the CoinsCount of 0 asserted inside the loop
        // shows.
        HostRun run = HostRun.Player("CoinsCount=300").Run("click StoreBtn\nclick ShopItemsTab\nclick BuyItem#1\nclick ShopPanel/CloseBtn\n" + openFarm);
        // Pass 0 checks the state right after buying. Pass 1 repeats every assert after the extra
        // Run, so the unlock and the spent coins must hold across it.
        for (int start = 0; start < 2; start++)
        {
            Assert.Equal("", run.Errors);
            Assert.Matches("^ThemeBtn\\(Clone\\): Button interactable\n.*\n *ThematicShortInfo: Text \"Farm Theme\"", Screen(run, "show ThemeBtn(Clone)#2"));
            // Splitting on the button label and dropping the text before the first button leaves
            // one piece per level. Four pieces are expected, and only the first may be playable.
            string[] levels = Screen(run, "show LevelsScroll").Split("LevelBtn(Clone): ").Skip(1).ToArray();
            Assert.Equal(4, levels.Length);
            Assert.StartsWith("Button interactable", levels[0]);
            Assert.All(levels.Skip(1), l => Assert.StartsWith("Button not interactable", l));
            Assert.Equal(0, run.Int("CoinsCount"));
            Assert.Equal("False", run.Str("51"));
            Assert.Equal("False", run.Str("56"));
            run.Run(openFarm);
        }
    }

    [Fact]
    public void BuyingRemoveAdsTurnsTheAdsOffAndARestartKeepsThemOff()
    {
        // 25 crystals exactly cover the item, as the later CrystallsCount of 0 shows. The shop is
        // closed and reopened so that the reopened screen can be checked for ad text.
        HostRun run = HostRun.Player("CrystallsCount=25").Run("click StoreBtn\nclick ShopItemsTab\nshow ShopItem(Clone)#19\nclick BuyItem#19\n"
            + "click ShopPanel/CloseBtn\nclick StoreBtn\n");
        Assert.Equal("", run.Errors);
        Assert.Contains("\"Remove Ads\"", Screen(run, "show ShopItem(Clone)#19"));
        Assert.Contains("Ads: removed, banner hidden", Screen(run, "click BuyItem#19"));
        // Screen takes the last echo of this command, which is the reopen after closing, not the
        // first click.
        Assert.DoesNotContain("Ads:", Screen(run, "click StoreBtn"));
        Assert.Equal(0, run.Int("CrystallsCount"));
        Assert.Equal("True", run.Str("21"));

        run.Run("click StoreBtn\nwait 1\n");
        Assert.Equal("", run.Errors);
        // The banner the start shows before the save is read goes once the purchase loads.
        Assert.DoesNotContain("banner shown", run.After("Ads: removed, banner hidden"));
        Assert.DoesNotContain("video ad shown", run.Output);
    }

    [Fact]
    public void TheDailyBonusAfterAnOldSavedDateGivesItsPrizeOnceAndSavesIt()
    {
        // The saved bonus date lies in the past, so a bonus is due at start. Seed 28 is the value
        // under which the asserts expect the one-obstacle prize.
        HostRun run = HostRun.Player("DailyBonusDay=1,DailyBonusMonth=1,DailyBonusYear=2020").Run("wait 2\nclick StoreBtn\nshow PlayerItems\n", seed: 28);
        Assert.Equal("", run.Errors);
        // Exactly one match means the bonus is given once, although the script waits and then
        // opens the store.
        Assert.Single(Regex.Matches(run.Output, "Daily bonus"));
        Assert.Contains("Daily bonus: EPICOBSTACLE (1 Live Zombie)", run.Output);
        Assert.Matches("CountInfo: Text \"x1\"\n *ItemScreen: Image Images/LiveZombie\n", Screen(run, "show PlayerItems"));
        Assert.Equal(1, run.Int("18 epicCount"));
        Assert.Equal("True", run.Str("18"));
        // The saved bonus date must become today's date as read from the test's own clock.
        DateTime now = DateTime.Now;
        Assert.Equal(new[] { now.Day, now.Month, now.Year },
            new[] { run.Int("DailyBonusDay"), run.Int("DailyBonusMonth"), run.Int("DailyBonusYear") });
    }
}
