/*
 * Wraps Unity PlayerPrefs under fixed key names for progress, the selected tool, settings, ad
 * counters and daily-reward state. Integers are stored with SetInt. Flags are stored as the
 * strings "True" or "False" and parsed back, with each getter supplying its own default when the
 * key is absent. RestorePreferences writes defaults for missing keys, and GetUserItem and
 * SetUserItem move progress in and out as one UserItem.
 */
using System;
using System.Globalization;
using UnityEngine;

public class PlayerPrefsHandler
{
    /// <summary>
    /// These names are the stored identifiers, so renaming one leaves values already saved under
    /// the old name unread.
    /// </summary>
    public const string TOTAL_AWARD = "totalAward";
    public const string MAX_LEVEL = "maxLevel";
    public const string MAX_SCORE = "maxScore";
    public const string TOOL_PATH = "toolPath";
    public const string TOOL_PREFAB_PATH = "toolPrefabPath";
    public const string UNLOCKED_TOOL_LIST = "unlockedToolList";
    public const string SOUND_SETTINGS = "soundSettings";
    public const string MUSIC_SETTINGS = "musicSettings";
    public const string NOTIFICATION_SETTINGS = "notificationSettings";
    public const string TERMS_AND_CONDITION = "termsAndCondition";
    public const string NO_BANNER = "noBanner";
    public const string WATCHED_VIDEO_COUNT = "watchedVideoCount";
    public const string INTERSTITAL_AD_SHOWN = "interstitialAdShown";
    public const string DAILY_REWARD_DAY_COUNT = "dailyRewardDayCount";
    public const string DAILY_REWARD_LAST_DATE = "dailyRewardLastDate";

    public PlayerPrefsHandler()
    {

    }

    public void RestorePreferences()
    {
        // GetInt returns 0 for a missing key, so these 0-to-0 writes only make the key exist and
        // leave stored values unchanged.
        if (GetAward() == 0)
        {
            SetAward(0);
        }
        // An empty path means no tool was ever chosen; the first knife and its prefab path are set
        // together so they stay paired.
        if (GetToolPath() == string.Empty)
        {
            SetToolPath("Assets/Images/Tools/Knife/knife1");
            SetToolPrefabPath("Assets/ToolPrefab/thickPrefab");
        }
        // Comma-separated list of tool names; a new player starts with two unlocked.
        if (GetUnLockedToolList() == string.Empty)
        {
            SetUnlockedToolList("knife1,knife2");
        }
        if (GetMaxLevel() == 0)
        {
            SetMaxLevel(0);
        }
        if (GetMaxScore() == 0)
        {
            SetMaxScore(0);
        }
        // The settings getters default to true when unset, so this stores true only when the value
        // is already true or missing; the terms flag defaults to false, so it stays unaccepted.
        if (GetSoundSettings())
        {
            SetSoundSettings(true);
        }
        if (GetMusicSettings())
        {
            SetMusicSettings(true);
        }
        if (GetNotificationSettings())
        {
            SetNotificationSettings(true);
        }
        if (GetTermsAndCondition())
        {
            SetTermsAndCondition(true);
        }
        if (GetWatchedVideoCount() == 0)
        {
            SetWatchedVideoCount(0);
        }
        if (GetInterstitialAdShown() == 0)
        {
            SetInterstitialAdShown(0);
        }

        // A day count of 0 means unset, so the reward count starts at day 1.
        if (GetDailyRewardDayCount() == 0)
        {
            SetDailyRewardDayCount(1);
        }
        if (GetDailyRewardLastDate() == string.Empty)
        {
            // Stored as M/d/yyyy in the invariant culture. Going back 49 hours (2 days 1 hour)
            // dates it two calendar days earlier, or three days earlier if the current time is
            // before 01:00.
            SetDailyRewardLastDate(DateTime.Now.AddHours(-49).ToString("M/d/yyyy", CultureInfo.InvariantCulture));
        }

    }

    public UserItem GetUserItem()
    {

        // Argument order must match the UserItem constructor: tool path, award, max level, max
        // score, unlocked list, prefab path.
        return new UserItem(GetToolPath(), GetAward(), GetMaxLevel(), GetMaxScore(), GetUnLockedToolList(), GetToolPrefabPath());
    }

    public void SetUserItem(UserItem item)
    {
        // Overwrites all six stored progress values with the item's values, even when that lowers
        // the max level or score.
        SetMaxLevel(item.maxLevel);
        SetMaxScore(item.maxScore);
        SetToolPath(item.toolPath);
        SetToolPrefabPath(item.toolPrefabPath);
        SetAward(item.totalAward);
        SetUnlockedToolList(item.GetUnlockedToolList());
    }

    public void SetMaxLevel(int maxLevel)
    {
        PlayerPrefs.SetInt(MAX_LEVEL, maxLevel);
    }

    public int GetMaxLevel()
    {
        return PlayerPrefs.GetInt(MAX_LEVEL);
    }

    public void SetMaxScore(int maxScore)
    {
        PlayerPrefs.SetInt(MAX_SCORE, maxScore);
    }

    public int GetMaxScore()
    {
        return PlayerPrefs.GetInt(MAX_SCORE);
    }

    public void SetToolPath(string toolPath)
    {
        PlayerPrefs.SetString(TOOL_PATH, toolPath);
    }
    /// <summary>
    /// PlayerPrefs.GetString returns an empty string for a missing key, which is what
    /// RestorePreferences checks for.
    /// </summary>
    public string GetToolPath()
    {
        return PlayerPrefs.GetString(TOOL_PATH);
    }

    public void SetToolPrefabPath(string toolPrefabPath)
    {
        PlayerPrefs.SetString(TOOL_PREFAB_PATH, toolPrefabPath);
    }
    public string GetToolPrefabPath()
    {
        return PlayerPrefs.GetString(TOOL_PREFAB_PATH);
    }


    public void SetAward(int totalAward)
    {
        PlayerPrefs.SetInt(TOTAL_AWARD, totalAward);
    }

    public void SetMusicSettings(bool isMusicOn)
    {
        // bool.ToString stores "True" or "False", and the matching getter reads it back with
        // bool.TryParse.
        PlayerPrefs.SetString(MUSIC_SETTINGS, isMusicOn.ToString());
    }

    public void SetSoundSettings(bool isSoundOn)
    {
        PlayerPrefs.SetString(SOUND_SETTINGS, isSoundOn.ToString());
    }
    public void SetNotificationSettings(bool isNotificationOn)
    {
        PlayerPrefs.SetString(NOTIFICATION_SETTINGS, isNotificationOn.ToString());
    }

    public void SetTermsAndCondition(bool isTermsConditionAccepted)
    {
        PlayerPrefs.SetString(TERMS_AND_CONDITION, isTermsConditionAccepted.ToString());
    }

    public void SetNoBanner(bool isNoBanner)
    {
        PlayerPrefs.SetString(NO_BANNER, isNoBanner.ToString());
    }

    public void SetWatchedVideoCount(int videoCount)
    {
        PlayerPrefs.SetInt(WATCHED_VIDEO_COUNT, videoCount);
    }

    public void IncreaseWatchedVideoCount()
    {
        // A missing key reads as 0, so the first call stores 1.
        PlayerPrefs.SetInt(WATCHED_VIDEO_COUNT, (PlayerPrefs.GetInt(WATCHED_VIDEO_COUNT) + 1));
    }

    public void SetInterstitialAdShown(int isShown)
    {
        // Takes an int rather than a bool, and GetInterstitialAdShown returns the stored number as
        // it is.
        PlayerPrefs.SetInt(INTERSTITAL_AD_SHOWN, isShown);
    }

    public void SetDailyRewardDayCount(int day)
    {
        PlayerPrefs.SetInt(DAILY_REWARD_DAY_COUNT, day);
    }

    public void SetDailyRewardLastDate(string lastDate)
    {
        PlayerPrefs.SetString(DAILY_REWARD_LAST_DATE, lastDate);
    }

    public int GetAward()
    {
        return PlayerPrefs.GetInt(TOTAL_AWARD);
    }

    public void SetUnlockedToolList(string toolList)
    {
        PlayerPrefs.SetString(UNLOCKED_TOOL_LIST, toolList);
    }

    public string GetUnLockedToolList()
    {
        return PlayerPrefs.GetString(UNLOCKED_TOOL_LIST);
    }


    public bool GetMusicSettings()
    {
        // A missing key means on. Any stored text that does not parse sets result to false, since
        // TryParse writes false on failure.
        bool result = true;
        string value = PlayerPrefs.GetString(MUSIC_SETTINGS);
        if (value != string.Empty)
        {

            bool.TryParse(value, out result);

        }
        return result;
    }

    public bool GetSoundSettings()
    {
        bool result = true;
        string value = PlayerPrefs.GetString(SOUND_SETTINGS);
        if (value != string.Empty)
        {

            bool.TryParse(value, out result);

        }
        return result;
    }

    public bool GetNotificationSettings()
    {
        bool result = true;
        string value = PlayerPrefs.GetString(NOTIFICATION_SETTINGS);
        if (value != string.Empty)
        {

            bool.TryParse(value, out result);

        }
        return result;
    }

    public bool GetTermsAndCondition()
    {
        // Unlike the sound, music and notification flags, an unset terms flag reads as not
        // accepted.
        bool result = false;
        string value = PlayerPrefs.GetString(TERMS_AND_CONDITION);
        if (value != string.Empty)
        {

            bool.TryParse(value, out result);

        }

        return result;
    }

    public bool GetNoBanner()
    {
        // An unset no-banner flag reads as false, and RestorePreferences does not write this key.
        bool result = false;
        string value = PlayerPrefs.GetString(NO_BANNER);
        if (value != string.Empty)
        {

            bool.TryParse(value, out result);

        }

        return result;
    }

    public int GetWatchedVideoCount()
    {
        int result = PlayerPrefs.GetInt(WATCHED_VIDEO_COUNT);
        return result;

    }

    public int GetInterstitialAdShown()
    {
        int result = PlayerPrefs.GetInt(INTERSTITAL_AD_SHOWN);
        return result;
    }

    /// <summary>
    /// Reads 0 until RestorePreferences sets it to 1 or a later value is stored.
    /// </summary>
    public int GetDailyRewardDayCount()
    {
        int result = PlayerPrefs.GetInt(DAILY_REWARD_DAY_COUNT);
        return result;
    }

    public string GetDailyRewardLastDate()
    {

        string result = PlayerPrefs.GetString(DAILY_REWARD_LAST_DATE);
        return result;
    }


}
