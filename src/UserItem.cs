/*
 * Holds a player's saved progress and the set of unlocked tools, read from and written back to a
 * comma-separated name string. Names stay sorted and unique in a SortedDictionary that maps each
 * name to an asset path.
 */
using System.Collections.Generic;
using System;

public class UserItem
{

	public int totalAward;
	public int sessionScore;
	public int maxLevel;
	public int maxScore;
	public string toolPrefabPath;
	public string toolPath;
	SortedDictionary<string,string> unlockedToolList;

	public UserItem(string toolPath, int totalAward, int maxLevel, int maxScore, string unlockedToolStr, string toolPrefabPath)
	{
		this.toolPath = toolPath;
		this.totalAward = totalAward;
		this.maxLevel = maxLevel;
		this.maxScore = maxScore;
		this.toolPrefabPath = toolPrefabPath;
		unlockedToolList = new SortedDictionary<string, string> ();

		// Each name is mapped to a path under Assets/Image/Tool/, and AddNewToolToList skips
		// duplicate names.
		var unlockedTool = unlockedToolStr.Split (new char[] {',' });
		foreach (var item in unlockedTool) {
			AddNewToolToList (item,"Assets/Image/Tool/" + item);
		}
	}

	public string GetUnlockedToolList()
	{
		var itemStr = string.Empty;
		foreach (var item in unlockedToolList) {
			itemStr += item.Key + ",";
		}
		// Drops the trailing comma; names come back sorted, so tools stored as b,a are returned as
		// a,b.
		return itemStr.Substring(0,itemStr.Length - 1);
	}

	public bool IsToolInList(string key)
	{
		return unlockedToolList.ContainsKey (key);
	}

	public string GetToolPathFromName(string key)
	{
		string result = string.Empty;
		// For an unknown key TryGetValue sets result to null, so null is returned rather than an
		// empty string.
		unlockedToolList.TryGetValue (key, out result);
		return result;
	}

	public void AddNewToolToList(string key, string path)
	{
		if (!unlockedToolList.ContainsKey (key)) {
			unlockedToolList.Add (key, path);
		}

	}

}
