/*
 * Checks the rules beneath the screens, in this process: the SimpleJSON parser on valid and
 * malformed text, the PlayerPrefsHandler defaults and their round trip through PlayerPrefs.txt, a
 * scene start under a day-first culture, and UserItem's unlocked-tool list.
 */
using System;
using System.IO;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one after another, which matters here because one test
/// changes the process-wide current directory.
/// </summary>
[Collection("InProcess")]
public class RulesTests
{
    [Fact]
    public void JsonReadsTheShapesTheLoadersRead()
    {
        JSONNode node = JSON.Parse("{\"tools\": [{\"toolName\": \"kn\\\"ife\\u0031\", \"price\": 250, \"scale\": -1.5e1, \"isFree\": true, \"gone\": null}, {\"isFree\": false}]}");
        JSONNode tools = node["tools"];
        Assert.Equal(2, tools.Count);
        Assert.Equal("kn\"ife1", tools[0]["toolName"].Value);
        Assert.Equal(250, tools[0]["price"].AsInt);
        Assert.Equal(-15f, tools[0]["scale"].AsFloat);
        Assert.True(tools[0]["isFree"].AsBool);
        Assert.True(tools[0]["isFree"].IsBoolean);
        Assert.False(tools[1]["isFree"].AsBool);
        Assert.Equal(JSONNodeType.NullValue, tools[0]["gone"].Tag);
        // A missing key reads as null, while an explicit null keeps its own node with the
        // NullValue tag.
        Assert.Null(tools[0]["missing"]);
        // ToString writes compact JSON and rewrites -1.5e1 as -15.
        Assert.Equal("{\"tools\":[{\"toolName\":\"kn\\\"ife1\",\"price\":250,\"scale\":-15,\"isFree\":true,\"gone\":null},{\"isFree\":false}]}", node.ToString());
    }

    [Fact]
    public void JsonRefusesMalformedText()
    {
        // An unclosed array, an unterminated string and text after the root value each throw
        // FormatException.
        Assert.Throws<FormatException>(() => JSON.Parse("{\"a\": [1, 2}"));
        Assert.Throws<FormatException>(() => JSON.Parse("{\"a\": \"open}"));
        Assert.Throws<FormatException>(() => JSON.Parse("[1] 2"));
    }

    [Fact]
    public void PreferencesStartWithTheDefaultsAndKeepTheUserItem()
    {
        // Pointing the current directory at a fresh Launch directory gives the handler an empty
        // store, so the values below are its defaults.
        Environment.CurrentDirectory = new Launch().Directory;
        PlayerPrefsHandler prefs = new PlayerPrefsHandler();
        prefs.RestorePreferences();
        Assert.False(prefs.GetTermsAndCondition());
        Assert.True(prefs.GetSoundSettings());
        Assert.False(prefs.GetNoBanner());
        Assert.Equal(1, prefs.GetDailyRewardDayCount());
        UserItem item = prefs.GetUserItem();
        Assert.Equal("Assets/Images/Tools/Knife/knife1", item.toolPath);
        Assert.Equal("knife1,knife2", item.GetUnlockedToolList());

        item.totalAward = 75;
        item.maxLevel = 6;
        item.AddNewToolToList("bossSword", "Assets/Images/Tools/Knife/bossSword");
        prefs.SetUserItem(item);
        prefs.SetTermsAndCondition(true);
        prefs.RestorePreferences();
        // A new handler reads the same file, so these values come back from disk; the unlocked
        // list is sorted, which puts bossSword before knife1.
        UserItem read = new PlayerPrefsHandler().GetUserItem();
        Assert.Equal(75, read.totalAward);
        Assert.Equal(6, read.maxLevel);
        Assert.Equal("bossSword,knife1,knife2", read.GetUnlockedToolList());
        Assert.True(prefs.GetTermsAndCondition());
        Assert.True(File.Exists(Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.txt")));
    }

    [Fact]
    public void ADayFirstCultureStartsTheSceneAndKeepsTheClaimedRewardForTheDay()
    {
        Launch.InProcess("de-DE");
        Assert.Equal("PIZZA 1", GameObject.Find("LevelText").GetComponent<Text>().text);
        Launch.Press("DailyClaimButton");
        // Starting the scene a second time under de-DE must not bring DailyRewardScreen back after
        // the claim.
        Engine.Start("MainGameScene");
        Assert.Null(GameObject.Find("DailyRewardScreen"));
        Assert.Equal("PIZZA 1", GameObject.Find("LevelText").GetComponent<Text>().text);
    }

    [Fact]
    public void UnlockedToolsAreSortedAndKeepTheirFirstPath()
    {
        // The starting list b,a,b holds a duplicate, and it comes out as a,b; adding a again keeps
        // the path a already had.
        UserItem item = new UserItem("p", 0, 0, 0, "b,a,b", "q");
        item.AddNewToolToList("a", "other");
        Assert.Equal("a,b", item.GetUnlockedToolList());
        Assert.Equal("Assets/Image/Tool/a", item.GetToolPathFromName("a"));
        Assert.True(item.IsToolInList("b"));
        Assert.False(item.IsToolInList("c"));
        Assert.Null(item.GetToolPathFromName("c"));
    }
}
