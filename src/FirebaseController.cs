/*
 * Keeps eight tunable settings as public fields with default values, and each getter returns its
 * field's current value unchanged, so any code that assigns a field changes what the matching
 * getter reports from then on.
 */
using UnityEngine;

/// <summary>
/// Holds the remote-config values the game reads; each field keeps its default until remote config
/// sets it.
/// </summary>
public class FirebaseController : SingletonBehaviour<FirebaseController>
{
    public bool bannerAdValue = true;
    public int localNotifAfterDaysValue = 1;
    public int keepPlayWithGoldAmount = 100;
    public int firstFullScreenLevel = 2;
    public int interstitialAdShowLevelCount = 3;
    public int rateScreenShowLevel1 = 4;
    public int rateScreenShowLevel2 = 9;
    public int rateScreenShowLevel3 = 14;

    /// <summary>
    /// The getters do no checking and have no fallback, so a zero or negative value stored in a
    /// field reaches the caller as it is.
    /// </summary>
    public bool GetBannerAdValue()
    {
        return bannerAdValue;
    }

    public int GetLocalNotifAfterDaysValue()
    {
        return localNotifAfterDaysValue;
    }

    public int GetKeepPlayWithGoldAmount()
    {
        return keepPlayWithGoldAmount;
    }

    public int GetFirstFullScreenLevel()
    {
        return firstFullScreenLevel;
    }

    public int GetInterstitialAdShowLevelCount()
    {
        return interstitialAdShowLevelCount;
    }

    public int GetRateScreenShowLevel1()
    {
        return rateScreenShowLevel1;
    }

    public int GetRateScreenShowLevel2()
    {
        return rateScreenShowLevel2;
    }

    public int GetRateScreenShowLevel3()
    {
        return rateScreenShowLevel3;
    }
}
