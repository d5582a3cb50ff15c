/*
 * Runs the scene in this process, opens the shop and buys a coin pack with paying switched on only
 * for that one press, then checks the coin balance, the banner and the saved noBanner flag.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A paid purchase, which only a test's own call may allow, so it runs in this process.
/// </summary>
[Collection("InProcess")]
public class PurchaseTests
{
    [Fact]
    public void APaidCoinPackAddsItsCoinsAndTurnsTheBannerOff()
    {
        Launch.InProcess();
        Launch.Frames(550);
        Launch.Press("MainShopButton");
        int before = int.Parse(GameObject.Find("AwardText").GetComponent<Text>().text);
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        // Console output is captured only around the buy press.
        Console.SetOut(printed);
        IAPButton.SetPaying(true);
        try
        {
            Launch.Press("BuyButton");
        }
        finally
        {
            IAPButton.SetPaying(false);
            Console.SetOut(console);
        }
        Assert.Equal(before + Scene.CoinPack, int.Parse(GameObject.Find("AwardText").GetComponent<Text>().text));
        Assert.Contains("[ads] banner hidden", printed.ToString());
        Assert.Contains("noBanner\tTrue", File.ReadAllText("PlayerPrefs.txt"));
    }
}
