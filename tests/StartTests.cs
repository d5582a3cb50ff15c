/*
 * Launches the game fresh and checks the first screens and what they do: the terms and the daily
 * reward over the main menu, the scheduled notifications, the banner, the terms links, and the
 * daily reward paid by claim, by a touch outside or by video.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLaunchShowsTheMenuTheTermsAndTheDailyRewardThenTheBanner()
    {
        string output = new Launch().Run("wait 10");
        string start = Launch.Screen(output, 0);
        // Screen 0 is the state before any command, with the terms and the daily reward stacked
        // over the menu.
        Assert.Contains("screens: GameHeader, MainMenuScreen, DailyRewardScreen, TermsConditions", start);
        Assert.Equal("PIZZA 1", Launch.Line(start, "LevelText"));
        Assert.Equal("0", Launch.Line(start, "SessionPointText"));
        Assert.Equal("0", Launch.Line(start, "AwardText"));
        // The pattern counts two notification lines, both set for the same time of day.
        Assert.Equal(2, Regex.Matches(output, @"\[notification\] .*Sat .* 18:55\)|\[notification\] .* 18:55\)").Count);
        Assert.Contains("(Sat ", output);
        Assert.Contains("[ads] banner shown", output);
        Assert.DoesNotContain("[error]", output);
    }

    [Fact]
    public void AcceptedTermsStayHiddenOnTheNextLaunchAndTheLinksOpen()
    {
        Launch launch = new Launch();
        string first = launch.Run("click TermsButton", "click PrivacyButton", "click AcceptButton");
        Assert.Contains("[url] http://data.gamestudio.example/policy/tos.html", first);
        Assert.Contains("[url] http://data.gamestudio.example/policy/privacy.html", first);
        Assert.DoesNotContain("TermsConditions", Launch.Screen(first, 3));
        // The second run of the same Launch reads the saved acceptance, so screen 1 already lacks
        // the terms.
        string second = launch.Run("wait 0.1");
        Assert.DoesNotContain("TermsConditions", Launch.Screen(second, 1));
    }

    [Fact]
    public void DailyRewardPaysOncePerDayByButtonOrByATouchOutside()
    {
        Launch launch = new Launch();
        string claimed = launch.Run("click AcceptButton", "click DailyClaimButton");
        Assert.Equal("50", Launch.Line(Launch.Screen(claimed, 2), "AwardText"));
        Assert.DoesNotContain("DailyRewardScreen", Launch.Screen(claimed, 2));
        // The relaunch shows no reward screen and keeps the 50, so the claim counts only once for
        // the day.
        string again = launch.Run("wait 0.1");
        Assert.DoesNotContain("DailyRewardScreen", Launch.Screen(again, 0));
        Assert.Equal("50", Launch.Line(Launch.Screen(again, 0), "AwardText"));

        // A touch at 540, 100, outside the reward panel, pays the same 50 and closes the screen.
        string outside = new Launch().Run("click AcceptButton", "touch 540 100");
        Assert.Equal("50", Launch.Line(Launch.Screen(outside, 2), "AwardText"));
        Assert.DoesNotContain("DailyRewardScreen", Launch.Screen(outside, 2));
    }

    [Fact]
    public void DailyRewardVideoPaysTwiceTheDay()
    {
        string output = new Launch().Run("click AcceptButton", "wait 5", "click DailyVideoButton");
        Assert.Contains("[ads] rewarded video shown", output);
        // Screen 3 follows the video click; 100 is twice the 50 a plain claim pays.
        Assert.Equal("100", Launch.Line(Launch.Screen(output, 3), "AwardText"));
        Assert.DoesNotContain("[error]", output);
    }
}
