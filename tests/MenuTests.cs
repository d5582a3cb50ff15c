/*
 * Runs the built example as its own process for each scenario through Launch, feeding it scripted
 * commands such as click, tap, wait, key, hover, type and touch. The tests then check the printed
 * screens, the tagged lines and the saved PlayerPrefs.txt. Each run gets a fresh working directory
 * whose preferences are seeded by With. Launch.Screen index n is the screen after the nth command,
 * counted from 1, with 0 the screen at start.
 */
using System.IO;
using System.Linq;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// One throw is two commands, so each Throw moves the later screen indexes on by two.
    /// </summary>
    private static readonly string[] Throw = { "tap", "wait 1" };

    private static Launch With(string prefs)
    {
        Launch launch = new Launch();
        File.WriteAllText(Path.Combine(launch.Directory, "PlayerPrefs.txt"), prefs + "termsAndCondition\tTrue\n");
        return launch;
    }

    private static string[] FinishLevelFour(string star)
    {
        // This is 20 commands: 5 to reach level 4, 12 for six throws, then a wait, a hover on the
        // chosen star and the rate button.
        return Launch.Commands(new[] { "click DailyClaimButton", "wait 5", "click LevelMapButton", "click Level4", "wait 1" }, Launch.Times(6, Throw), new[] { "wait 3", "hover " + star, "click RateButton" });
    }

    [Fact]
    public void TheLevelMapStartsTheChosenLevelAndOpensPastTheLastOne()
    {
        string output = With("").Run("click DailyClaimButton", "wait 1", "click LevelMapButton", "click Level5", "wait 0.5");
        // Index 3 is the screen after click LevelMapButton.
        Assert.Contains("screens: GameHeader, LevelMapScreen", Launch.Screen(output, 3));
        Assert.Equal("MELON 5", Launch.Line(Launch.Last(output), "LevelText"));
        Assert.Equal("screens: GameHeader", Launch.Last(output).Split('\n')[1]);

        // With maxLevel 10 seeded, the daily claim alone leads to the level map.
        string past = With("maxLevel\t10\n").Run("click DailyClaimButton");
        Assert.Contains("screens: GameHeader, LevelMapScreen", Launch.Last(past));
    }

    [Fact]
    public void HighRatingsGoToTheStoreAndLowOnesToASupportMail()
    {
        string high = With("").Run(Launch.Commands(FinishLevelFour("Star4"), new[] { "wait 0.5" }));
        // Screen 18 follows the wait 3 after the sixth throw, and screen 20 in the low case
        // follows the RateButton click.
        Assert.Contains("RateScreen", Launch.Screen(high, 18));
        Assert.Contains("[url] market://details?id=com.example.forkfight", high);
        Assert.Equal("MELON 5", Launch.Line(Launch.Last(high), "LevelText"));

        string low = With("").Run(Launch.Commands(FinishLevelFour("Star2"), new[] { "type Email me@example.org", "type Subject Knives fall", "click SendButton", "click SupportCloseButton", "wait 0.5" }));
        Assert.Contains("screens: GameHeader, SupportScreen", Launch.Screen(low, 20));
        Assert.DoesNotContain("market://", low);
        Assert.Contains("[url] mailto:support@forkfight.example?subject=Support%20Message%20For%20ForkFight&body=", low);
        // The reply address is percent-encoded in the mail body, @ as %40 and spaces as %20.
        Assert.Contains("Reply%20Email%20%3A%20me%40example.org", low);
        Assert.Contains("Knives%20fall", low);
        Assert.Equal("MELON 5", Launch.Line(Launch.Last(low), "LevelText"));
        Assert.DoesNotContain("[error]", high + low);
    }

    [Fact]
    public void ThreeStarsAreEnoughForTheStore()
    {
        Assert.Contains("[url] market://", With("").Run(FinishLevelFour("Star3")));
    }

    [Fact]
    public void SettingsSupportAndShopOpenAndCloseWithoutAPurchase()
    {
        string output = With("").Run("click DailyClaimButton", "wait 1", "click SettingsButton", "click SupportButton", "click SupportCloseButton",
            "click SettingsCloseButton", "click MainShopButton", "click BuyButton", "click Restore", "touch 540 100", "click SettingsButton", "touch 100 100");
        // The trailing newline in the later checks makes each list end there, so no overlay is
        // still listed after MainMenuScreen.
        Assert.Contains("screens: GameHeader, MainMenuScreen, SettingsScreen, SupportScreen", Launch.Screen(output, 4));
        Assert.Contains("screens: GameHeader, MainMenuScreen, SettingsScreen\n", Launch.Screen(output, 5));
        Assert.Contains("screens: GameHeader, MainMenuScreen\n", Launch.Screen(output, 6));
        Assert.Contains("ShopScreen", Launch.Screen(output, 8));
        // Command 8 is BuyButton, and the billing line is the only tagged line printed while it
        // ran.
        Assert.Equal("[billing] coinPack not paid", Launch.During(output, 8));
        Assert.Equal("50", Launch.Line(Launch.Screen(output, 8), "AwardText"));
        // Command 9 finds no Restore button on the shown screen.
        Assert.Contains("no Restore on screen", output);
        Assert.Contains("screens: GameHeader, MainMenuScreen\n", Launch.Screen(output, 10));
        Assert.Contains("screens: GameHeader, MainMenuScreen\n", Launch.Screen(output, 12));
    }

    [Fact]
    public void TheQuitScreenPausesThrowsAndTheBackKeyLeavesEachScreen()
    {
        Launch launch = With("");
        string output = launch.Run(Launch.Commands(new[] { "click DailyClaimButton", "wait 1", "click PlayButton" }, Throw,
            new[] { "click ExitButton", "tap", "wait 1", "click QuitNoButton" }, Throw, new[] { "key escape", "click QuitYesButton", "wait 1",
            "click SettingsButton", "key escape", "click MainShopButton", "key escape", "key escape" }));
        // Command 6 is ExitButton. The tap at 7 is made while the quit screen is up, and the score
        // after command 8 is still 1.
        Assert.Contains("QuitScreen", Launch.Screen(output, 6));
        Assert.Equal("1", Launch.Line(Launch.Screen(output, 8), "SessionPointText"));
        // The throw after QuitNoButton (commands 10 and 11) scores the second point.
        Assert.Equal("2", Launch.Line(Launch.Screen(output, 11), "SessionPointText"));
        Assert.Contains("QuitScreen", Launch.Screen(output, 12));
        Assert.Contains("screens: GameHeader, MainMenuScreen\n", Launch.Screen(output, 14));
        Assert.Contains("screens: GameHeader, MainMenuScreen\n", Launch.Screen(output, 16));
        Assert.Contains("screens: GameHeader, MainMenuScreen\n", Launch.Screen(output, 18));
        // The escape at command 19 is pressed on the main menu and sends the app to the background
        // through the Java bridge.
        Assert.Contains("[android] com.unity3d.player.UnityPlayer.currentActivity.moveTaskToBack(True)", Launch.During(output, 19));
        Assert.Contains("screens: GameHeader, MainMenuScreen\n", Launch.Last(output));
        Assert.Contains("maxScore\t2", File.ReadAllText(Path.Combine(launch.Directory, "PlayerPrefs.txt")));

        string lost = With("").Run("click DailyClaimButton", "wait 1", "click PlayButton", "tap", "wait 0.1", "tap", "wait 2", "key escape", "wait 0.5");
        // A second tap only 0.1 seconds after the first ends in the continue screen after command
        // 7, and escape then leads back to the menu.
        Assert.Contains("FailureContinueScreen", Launch.Screen(lost, 7));
        Assert.Contains("screens: GameHeader, MainMenuScreen\n", Launch.Last(lost));
    }

    [Fact]
    public void AdsFollowTheRemoteCountsAndStayAwayOnceBannersAreOff()
    {
        // This is 25 commands: 3 to start, five throws, a wait, five throws and a final wait, so
        // During(ads, 25) is that last wait.
        string[] twoLevels = Launch.Commands(new[] { "click DailyClaimButton", "wait 10", "click PlayButton" }, Launch.Times(5, Throw), new[] { "wait 2" }, Launch.Times(5, Throw), new[] { "wait 3" });
        string ads = With("").Run(twoLevels);
        Assert.Contains("[ads] banner shown", ads);
        Assert.Contains("[ads] interstitial shown", Launch.During(ads, 25));
        // noBanner True keeps every ads line away, and the run ends on the store info screen.
        string off = With("noBanner\tTrue\n").Run(twoLevels);
        Assert.DoesNotContain("[ads]", off);
        Assert.Contains("StoreInfoScreen", Launch.Last(off));
    }

    [Fact]
    public void AfterTheFirstInterstitialOneShowsEveryThirdLevel()
    {
        string output = With("interstitialAdShown\t1\n").Run(Launch.Commands(new[] { "click DailyClaimButton", "wait 5", "click PlayButton" }, Launch.Times(5, Throw),
            new[] { "wait 2" }, Launch.Times(5, Throw), new[] { "wait 3", "click StoreInfoGoButton", "wait 1" }, Launch.Times(6, Throw), new[] { "wait 3" }));
        // With one interstitial already counted as shown, none appears before level 3 completes,
        // and one appears after it.
        int third = output.IndexOf("[analytics] level_complete 3");
        Assert.True(third > 0);
        Assert.DoesNotContain("[ads] interstitial shown", output.Substring(0, third));
        Assert.Contains("[ads] interstitial shown", output.Substring(third));
    }
}
