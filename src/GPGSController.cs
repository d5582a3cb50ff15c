/*
 * Drives Google Play Games sign-in and leaderboard access through one status field.
 * InitializeGooglePlayGames activates the Play Games platform and then calls SignIn. The
 * asynchronous callback from SignIn moves status to signIn or failed. ShowLeaderboard and the two
 * report methods act only when status is signIn, and ShowLeaderboard otherwise restarts
 * initialization.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GPGSController : SingletonBehaviour<GPGSController>
{

    public enum GPGSStatus
    {
        nope,
        authenticating,
        signIn,
        failed
    }

    /// <summary>
    /// Written both on the calling path and inside the Authenticate callback; nope and failed both
    /// let InitializeGooglePlayGames run again.
    /// </summary>
    public GPGSStatus status = GPGSStatus.nope;

    private string scoreLeaderboardID = "YOUR_SCORE_LEADERBOARD_ID";
    private string levelLeaderboardID = "YOUR_LEVEL_LEADERBOARD_ID";

    static System.Action<bool> showUICallback;
    static System.Action<bool> StartFailedCallback;

    public void InitializeGooglePlayGames()
    {

        // Skipping while authenticating keeps a second Authenticate request from starting before
        // the first callback arrives.
        if (status == GPGSStatus.signIn ||
            status == GPGSStatus.authenticating)
        {
            return;
        }

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        SignIn();

    }

    public void SignIn()
    {
        status = GPGSStatus.authenticating;

        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {

                status = GPGSStatus.signIn;
            }
            else
            {
                status = GPGSStatus.failed;
            }
        });

    }

    public void ShowLeaderboard()
    {
        if (status == GPGSStatus.signIn)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
        else
        {
            // This only starts sign-in, and the leaderboard UI is not opened when it succeeds, so
            // a further call is needed to show it.
            InitializeGooglePlayGames();
        }
    }

    public void ReportScore2Leaderboard(int score)
    {
        if (status == GPGSStatus.signIn)
        {
            Social.ReportScore(score, scoreLeaderboardID, (bool success) =>
            {
            });
        }
    }
    public void ReportLevel2Leaderboard(int level)
    {

        if (status == GPGSStatus.signIn)
        {
            // Levels go through the same score API to a separate leaderboard, and the result flag
            // is ignored.
            Social.ReportScore(level, levelLeaderboardID, (bool success) =>
            {
            });
        }

    }
}
