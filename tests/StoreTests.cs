/*
 * Drives the store from a seeded coin balance and checks buying with gold, unlocking with counted
 * videos, equipping, and what gets saved in PlayerPrefs.txt.
 */
using System.IO;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Writes PlayerPrefs.txt before the first run with the given balance and the terms accepted,
    /// so no terms screen opens.
    /// </summary>
    private static Launch WithCoins(int coins)
    {
        Launch launch = new Launch();
        File.WriteAllText(Path.Combine(launch.Directory, "PlayerPrefs.txt"), "totalAward\t" + coins + "\ntermsAndCondition\tTrue\n");
        return launch;
    }

    [Fact]
    public void TheStoreEquipsBuysWithGoldUnlocksWithVideosAndListsBossTools()
    {
        Launch launch = WithCoins(1000);
        // Commands run from 1 to 18: the store opens at 3, the cleaver is bought at 6, the video
        // tab opens at 8, two videos are watched by 10, fork1 is unlocked at 12, the boss tab
        // shows at 14 and the gold video pays at 17.
        string output = launch.Run("click DailyClaimButton", "wait 10", "click StoreButton", "click knife2", "click cleaver", "click UnlockButtonGold",
            "wait 4", "click VideoTabButton", "click WatchVideo", "click WatchVideo", "click fork1", "click UnlockButtonVideo", "wait 4",
            "click BossTabButton", "click GoldTabButton", "click Selector1", "click EarnGoldWithVideo", "click StoreCloseButton");
        string gold = Launch.Screen(output, 3);
        Assert.Contains("StoreScreen", gold);
        Assert.Contains("GoldAmount: 100\nGoldAmount: 250\nGoldAmount: 500", gold);
        Assert.Contains("[ads] banner hidden", output);
        string bought = Launch.Screen(output, 6);
        Assert.Contains("StoreAnimation", bought);
        // The seeded 1000 plus the 50 claim makes 1050, and the cleaver's 100 leaves 950; the 100
        // entry is then gone from the price list.
        Assert.Equal("950", Launch.Line(bought, "AwardText"));
        Assert.DoesNotContain("GoldAmount: 100\n", bought);
        Assert.DoesNotContain("StoreAnimation", Launch.Screen(output, 7));
        // The watched count is shared: after two videos each tool shows 2, and unlocking fork1 for
        // 2 puts the others back to 0.
        Assert.Contains("VideoCount: 0/2\nVideoCount: 0/3\nVideoCount: 0/5", Launch.Screen(output, 8));
        Assert.Contains("VideoCount: 2/2\nVideoCount: 2/3", Launch.Screen(output, 10));
        Assert.Contains("VideoCount: 0/3\nVideoCount: 0/5", Launch.Screen(output, 12));
        Assert.Contains("Text: 1\nText: 2", Launch.Screen(output, 14));
        // EarnGoldWithVideo adds 50, raising 950 to 1000.
        Assert.Equal("1000", Launch.Line(Launch.Screen(output, 17), "AwardText"));
        Assert.DoesNotContain("StoreScreen", Launch.Screen(output, 18).Split('\n')[1]);
        Assert.DoesNotContain("[error]", output);
        string prefs = File.ReadAllText(Path.Combine(launch.Directory, "PlayerPrefs.txt"));
        // The last tool unlocked, fork1, is the one equipped, and the saved unlocked list is
        // sorted.
        Assert.Contains("toolPath\tAssets%2FImages%2FTools%2FKnife%2Ffork1", prefs);
        Assert.Contains("unlockedToolList\tcleaver%2Cfork1%2Cknife1%2Cknife2", prefs);
    }

    [Fact]
    public void ClickingAnOwnedToolEquipsItAndSavesIt()
    {
        Launch launch = WithCoins(0);
        // knife2 is in the default unlocked list, so clicking it equips it with no coins at all.
        launch.Run("wait 1", "click StoreButton", "click knife2");
        Assert.Contains("toolPath\tAssets%2FImages%2FTools%2FKnife%2Fknife2", File.ReadAllText(Path.Combine(launch.Directory, "PlayerPrefs.txt")));
    }

    [Fact]
    public void TheUnlockButtonShowsOnlyWhenThePriceIsCovered()
    {
        // With 100 coins the dagger's price is not covered, and fork1 has no videos watched, so
        // both unlock clicks find no button.
        string output = WithCoins(100).Run("wait 1", "click StoreButton", "click dagger", "click UnlockButtonGold", "click cleaver", "click VideoTabButton", "click fork1", "click UnlockButtonVideo");
        Assert.Contains("no UnlockButtonGold on screen", output);
        Assert.Contains("no UnlockButtonVideo on screen", output);
        Assert.Contains("StoreScreen", Launch.Screen(output, 4));
    }

    [Fact]
    public void AnUnlockButtonLeftShowingBuysNothingOnceTheCoinsAreSpent()
    {
        // The cleaver is selected while the balance covers it, so its UnlockButtonGold stays up;
        // the paid restart continue then leaves 55, and the later press on that still-showing
        // button must buy nothing.
        string output = WithCoins(100).Run("click DailyClaimButton", "wait 1", "click PlayButton", "tap", "wait 0.1", "tap", "wait 12",
            "click CurrentToolButton", "click cleaver", "click StoreCloseButton", "click RestartGoldWithContinueButton",
            "tap", "wait 0.1", "tap", "wait 2", "click CurrentToolButton", "click UnlockButtonGold", "wait 0.5");
        Assert.Equal("55", Launch.Line(Launch.Screen(output, 15), "TotalAwardText"));
        Assert.DoesNotContain("no UnlockButtonGold on screen", output);
        string last = Launch.Last(output);
        Assert.Equal("55", Launch.Line(last, "TotalAwardText"));
        Assert.DoesNotContain("StoreAnimation", last);
    }

    [Fact]
    public void ASecondPressOnTheVideoUnlockChargesNothingMore()
    {
        Launch launch = WithCoins(0);
        // Three videos less fork1's two leave one, and the second unlock press must not take two
        // more, so the count stays at 1 both on screen and in the saved file.
        string output = launch.Run("wait 6", "click StoreButton", "click VideoTabButton", "click WatchVideo", "click WatchVideo", "click WatchVideo",
            "click fork1", "click UnlockButtonVideo", "click UnlockButtonVideo");
        Assert.Contains("VideoCount: 1/3", Launch.Last(output));
        Assert.Contains("watchedVideoCount\t1", File.ReadAllText(Path.Combine(launch.Directory, "PlayerPrefs.txt")));
    }

    [Fact]
    public void AVideoUnlockAfterTheTabFillsAgainCountsDownTheToolsStillLocked()
    {
        // Five videos pay fork1's two and leave three; after the tab is left and opened again,
        // fork2's unlock spends those three, so the tool still locked shows 0/5.
        string output = WithCoins(0).Run(Launch.Commands(new[] { "wait 6", "click StoreButton", "click VideoTabButton" }, Launch.Times(5, new[] { "click WatchVideo" }),
            new[] { "click fork1", "click UnlockButtonVideo", "wait 4", "click GoldTabButton", "click VideoTabButton", "click fork2", "click UnlockButtonVideo" }));
        string last = Launch.Last(output);
        Assert.Contains("StoreAnimation", last);
        Assert.Contains("VideoCount: 0/5", last);
    }
}
