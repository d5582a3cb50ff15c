/*
 * Drives the game through scripted command runs and checks the printed screens: knives that stick
 * and finish a level, failures and their continue offers, the final screen's buttons, the boss
 * prize and the info screens. Each test builds one command list with Commands and repeats a block
 * with Times. Runs of the same Launch share its directory, so PlayerPrefs.txt carries saved
 * choices from one run to the next. Screen indexes count commands, with 0 as the state before any
 * command, so Screen(output, 8) is the state after the eighth.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Begin accepts the terms, claims the daily reward so its screen is gone, waits and presses
    /// Play; later runs of the same Launch leave out the first two clicks because those choices are
    /// saved.
    /// </summary>
    private static readonly string[] Begin = { "click AcceptButton", "click DailyClaimButton", "wait 1", "click PlayButton" };
    /// <summary>
    /// Throw is one tap followed by a one-second wait, which these tests treat as a knife that
    /// sticks; five of them finish level 1, as the second run below shows.
    /// </summary>
    private static readonly string[] Throw = { "tap", "wait 1" };
    /// <summary>
    /// Fail taps twice 0.1 seconds apart so the second knife meets the first one, then waits two
    /// seconds for the failure screen to show.
    /// </summary>
    private static readonly string[] Fail = { "tap", "wait 0.1", "tap", "wait 2" };

    [Fact]
    public void KnivesStickCountAndCollectAwardsUntilTheNextLevelLoads()
    {
        // The first run sticks two knives and then ends, leaving the score at 2; the second run
        // reuses the same saved directory, so it only waits and presses Play.
        Launch launch = new Launch();
        string output = launch.Run(Launch.Commands(Begin, Throw, Throw, new[] { "wait 5" }));
        Assert.Equal("2", Launch.Line(Launch.Last(output), "SessionPointText"));
        // Five throws finish level 1 here, which moves the header to PIZZA 2 and logs the
        // level_complete event.
        output = launch.Run(Launch.Commands(new[] { "wait 1", "click PlayButton" }, Launch.Times(5, Throw), new[] { "wait 2" }));
        string last = Launch.Last(output);
        Assert.Equal("PIZZA 2", Launch.Line(last, "LevelText"));
        Assert.Equal("5", Launch.Line(last, "SessionPointText"));
        Assert.Equal("65", Launch.Line(last, "TotalAwardText"));
        Assert.Contains("[analytics] level_complete 1", output);
        Assert.DoesNotContain("[error]", output);
        // A relaunch with only a short wait still shows 65, so the award was written to disk and
        // not just displayed.
        string relaunch = launch.Run("wait 0.1");
        Assert.Equal("65", Launch.Line(Launch.Last(relaunch), "AwardText"));
    }

    [Fact]
    public void AKnifeOnAStuckKnifeOffersTheContinueThenTheFinalScreen()
    {
        string output = new Launch().Run(Launch.Commands(Begin, Fail, new[] { "wait 10" }));
        // Begin plus Fail is eight commands, so screen 8 is the state right after Fail's closing
        // wait; the ten-second wait that follows lets the continue offer run out into the final
        // screen.
        string screen = Launch.Screen(output, 8);
        Assert.Contains("screens: GameHeader, FailureContinueScreen", screen);
        Assert.Equal("SCORE : 1", Launch.Line(screen, "FailureContinueScoreText"));
        Assert.Equal("PIZZA 1", Launch.Line(screen, "FailureContinueLevelText"));
        // The gold continue is priced at 100 on the first failure of a run.
        Assert.Equal("100", Launch.Line(screen, "GoldText"));
        string last = Launch.Last(output);
        Assert.Contains("screens: GameHeader, FailureFinalScreen", last);
        Assert.Equal("SCORE : 1", Launch.Line(last, "FailureEndScoreText"));
        Assert.DoesNotContain("[error]", output);
    }

    [Fact]
    public void AWatchedVideoContinuesTheRun()
    {
        // Of the twelve commands, screen 10 is right after the video click, and its second line
        // lists the open screens, so only the header remains; the last Throw then adds to the kept
        // score of 1.
        string output = new Launch().Run(Launch.Commands(Begin, new[] { "wait 5" }, Fail, new[] { "click PlayVideoContinueButton" }, Throw));
        Assert.Contains("[ads] rewarded video shown", output);
        Assert.Equal("screens: GameHeader", Launch.Screen(output, 10).Split('\n')[1]);
        Assert.Equal("2", Launch.Line(Launch.Last(output), "SessionPointText"));
    }

    [Fact]
    public void GoldContinuesWhenCoveredAndRaisesThePriceElseOpensTheShop()
    {
        // This run opens with the daily video rather than the claim, so the starting balance comes
        // from the video reward; screen 9 is the state right after the gold continue.
        string output = new Launch().Run(Launch.Commands(new[] { "click AcceptButton", "wait 5", "click DailyVideoButton", "click PlayButton" }, Fail,
            new[] { "click GoldWithContinueButton" }, Throw, Fail, new[] { "click RestartGoldWithContinueButton" }));
        string afterGold = Launch.Screen(output, 9);
        Assert.Equal("5", Launch.Line(afterGold, "TotalAwardText"));
        Assert.DoesNotContain("FailureContinueScreen", afterGold);
        // By the second failure, at screen 15, the continue price has risen to 200, which the
        // remaining balance does not cover, so the restart gold button opens ShopScreen over the
        // final screen.
        string final = Launch.Screen(output, 15);
        Assert.Contains("FailureFinalScreen", final);
        Assert.Equal("200", Launch.Line(final, "GoldText"));
        Assert.Contains("screens: GameHeader, FailureFinalScreen, ShopScreen", Launch.Last(output));
    }

    [Fact]
    public void NoThanksWaitsThreeSecondsThenShowsTheFinalScreen()
    {
        // One of the two NoThanks clicks finds no button, and the test checks for that message;
        // the wait between them is the three seconds named in the test.
        string output = new Launch().Run(Launch.Commands(Begin, Fail, new[] { "click NoThanksButton", "wait 3", "click NoThanksButton", "wait 2" }));
        Assert.Contains("no NoThanksButton button on screen", output);
        string last = Launch.Last(output);
        Assert.Contains("screens: GameHeader, FailureFinalScreen", last);
        Assert.Equal("PIZZA 1", Launch.Line(last, "FinalLevelText"));
        Assert.Equal("55", Launch.Line(last, "FinalTotalAwardText"));
    }

    [Fact]
    public void TheFinalScreenButtonsEachDoTheirPart()
    {
        Launch launch = new Launch();
        string output = launch.Run(Launch.Commands(Begin, Fail, new[] { "wait 10", "click EarnGoldWithVideoButton", "click ShareButton", "click LeaderBoardButton",
            "click CurrentToolButton", "key escape", "click RestartButton", "wait 1" }));
        // On the same path the NoThanks test ends at 55, so the 105 read after
        // EarnGoldWithVideoButton shows that the video adds 50.
        Assert.Equal("105", Launch.Line(Launch.Screen(output, 10), "FinalTotalAwardText"));
        Assert.Contains("putExtra(android.content.Intent.EXTRA_TEXT, My New Score : 1 Dare To Beat Me?", output);
        Assert.Contains("[leaderboard] YOUR_SCORE_LEADERBOARD_ID: 1, YOUR_LEVEL_LEADERBOARD_ID: 0", output);
        // Screen 13 follows CurrentToolButton, which opens the store over the final screen; escape
        // and Restart then follow, and Restart starts level 1 again at score 0.
        Assert.Contains("StoreScreen", Launch.Screen(output, 13).Split('\n')[1]);
        string last = Launch.Last(output);
        Assert.Equal("screens: GameHeader", last.Split('\n')[1]);
        Assert.Equal("0", Launch.Line(last, "SessionPointText"));
        Assert.Equal("PIZZA 1", Launch.Line(last, "LevelText"));

        // A second fresh Launch checks the other exits: ShopButton opens the shop, which closes
        // again before HomeButton returns to the main menu.
        string other = new Launch().Run(Launch.Commands(Begin, Fail, new[] { "wait 10", "click ShopButton", "click ShopCloseButton", "click HomeButton", "wait 0.5" }));
        Assert.Contains("ShopScreen", Launch.Screen(other, 10));
        Assert.Contains("screens: GameHeader, MainMenuScreen", Launch.Last(other));
    }

    [Fact]
    public void TheBossLevelGivesItsToolAndUseEquipsIt()
    {
        Launch launch = new Launch();
        // LevelMapButton and Level5 jump straight to level 5, which takes six throws; screen 19
        // follows the three-second wait that brings up PrizeScreen, and screen 21 follows
        // UsePrizeButton's two-second wait with BossScreen.
        string output = launch.Run(Launch.Commands(new[] { "click AcceptButton", "click DailyClaimButton", "wait 1", "click LevelMapButton", "click Level5", "wait 1" },
            Launch.Times(6, Throw), new[] { "wait 3", "click UsePrizeButton", "wait 2", "click BossGoButton", "wait 0.5" }));
        Assert.Contains("PrizeScreen", Launch.Screen(output, 19));
        Assert.Contains("BossScreen", Launch.Screen(output, 21));
        Assert.Equal("MELON 1", Launch.Line(Launch.Last(output), "LevelText"));
        string prefs = File.ReadAllText(Path.Combine(launch.Directory, "PlayerPrefs.txt"));
        // Saved values are URL-encoded, %2F for a slash and %2C for a comma, so these are the
        // bossSword path and the sorted unlocked list.
        Assert.Contains("toolPath\tAssets%2FImages%2FTools%2FKnife%2FbossSword", prefs);
        Assert.Contains("bossSword%2Cknife1%2Cknife2", prefs);
        // A relaunch shows the next level, MELON 1, so finishing the boss level was saved.
        Assert.Equal("MELON 1", Launch.Line(Launch.Last(launch.Run("wait 0.1")), "LevelText"));

        // Refusing the prize still adds bossSword to the unlocked list, but knife1 stays equipped.
        Launch refused = new Launch();
        refused.Run(Launch.Commands(new[] { "click AcceptButton", "click DailyClaimButton", "wait 1", "click LevelMapButton", "click Level5", "wait 1" },
            Launch.Times(6, Throw), new[] { "wait 3", "click PrizeNoThanksButton", "wait 2" }));
        prefs = File.ReadAllText(Path.Combine(refused.Directory, "PlayerPrefs.txt"));
        Assert.Contains("toolPath\tAssets%2FImages%2FTools%2FKnife%2Fknife1", prefs);
        Assert.Contains("bossSword%2Cknife1%2Cknife2", prefs);
    }

    [Fact]
    public void InfoScreensFollowTheFirstFinishOfLevelsTwoAndSeven()
    {
        // Two five-throw blocks finish levels 1 and 2; the first finish of level 2 shows
        // StoreInfoScreen, and its go button leads on to the next level, shown as BREAD 3.
        string output = new Launch().Run(Launch.Commands(Begin, Launch.Times(5, Throw), new[] { "wait 2" }, Launch.Times(5, Throw), new[] { "wait 3", "click StoreInfoGoButton", "wait 0.5" }));
        Assert.Contains("screens: GameHeader, StoreInfoScreen", output);
        Assert.Equal("BREAD 3", Launch.Line(Launch.Last(output), "LevelText"));

        // Level 7 also takes five throws, and its first finish shows MapInfoScreen instead.
        string map = new Launch().Run(Launch.Commands(new[] { "click AcceptButton", "click DailyClaimButton", "wait 1", "click LevelMapButton", "click Level7", "wait 1" },
            Launch.Times(5, Throw), new[] { "wait 3", "click MapInfoGoButton", "wait 0.5" }));
        Assert.Contains("screens: GameHeader, MapInfoScreen", map);
        Assert.Equal("MELON 3", Launch.Line(Launch.Last(map), "LevelText"));
        Assert.DoesNotContain("[error]", output + map);
    }

    [Fact]
    public void EachPaidContinueRaisesThePriceUpToThreeTimesThenRestartRewindsTheBlock()
    {
        Launch launch = new Launch();
        // Seeding PlayerPrefs.txt with 1000 coins and accepted terms skips the terms screen and
        // covers three paid continues.
        File.WriteAllText(Path.Combine(launch.Directory, "PlayerPrefs.txt"), "totalAward\t1000\ntermsAndCondition\tTrue\n");
        // Commands run from 1 to 29: the first gold continue is at 12, the second and third
        // failures end at 16 and 21 with restart gold continues at 17 and 22, and the fourth
        // failure ends at 26.
        string output = launch.Run(Launch.Commands(new[] { "click DailyClaimButton", "wait 5", "click LevelMapButton", "click Level4", "wait 1" }, Throw,
            Fail, new[] { "click GoldWithContinueButton" }, Fail, new[] { "click RestartGoldWithContinueButton" }, Fail,
            new[] { "click RestartGoldWithContinueButton" }, Fail, new[] { "click LeaderBoardButton", "click RestartButton", "wait 0.5" }));
        // Each paid continue lowers the balance and raises the next price: 100 for the first, then
        // 200 at screen 16 and 300 at screen 21.
        Assert.Equal("955", Launch.Line(Launch.Screen(output, 12), "TotalAwardText"));
        Assert.Equal("200", Launch.Line(Launch.Screen(output, 16), "GoldText"));
        Assert.Equal("760", Launch.Line(Launch.Screen(output, 17), "TotalAwardText"));
        Assert.Equal("300", Launch.Line(Launch.Screen(output, 21), "GoldText"));
        Assert.Equal("460", Launch.Line(Launch.Screen(output, 22), "TotalAwardText"));
        // After three paid continues, the fourth failure's final screen has no GoldText at all.
        string hidden = Launch.Screen(output, 26);
        Assert.Contains("FailureFinalScreen", hidden);
        Assert.Null(Launch.Line(hidden, "GoldText"));
        Assert.Contains("[leaderboard] YOUR_SCORE_LEADERBOARD_ID: 5, YOUR_LEVEL_LEADERBOARD_ID: 3", output);
        string last = Launch.Last(output);
        // Restart after the fourth failure sends the run back to PIZZA 1 with score 0, not to
        // level 4 where it began.
        Assert.Equal("PIZZA 1", Launch.Line(last, "LevelText"));
        Assert.Equal("0", Launch.Line(last, "SessionPointText"));
    }
}
