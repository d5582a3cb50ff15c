/*
 * Opens the store in this process and checks its page dots. On the video tab the first dot sits at
 * the midpoint of the gold tab's first two dots. On the gold tab only two dots show, and pressing
 * the second one pages the gold grid while the video grid stays put. Its tools select as on the
 * first page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

/// <summary>
/// The store's pages and dots, which the example's print does not show, watched in this process.
/// </summary>
[Collection("InProcess")]
public class StorePagesTests
{
    /// <summary>
    /// Finds a dot's image by its number, so the dots must be named Selector1, Selector2 and so on.
    /// </summary>
    private static Image Dot(int number) { return GameObject.Find("Selector" + number).GetComponent<Image>(); }

    [Fact]
    public void TheSecondDotPagesTheGoldGridWhoseToolsSelectAsOnTheFirstPage()
    {
        Launch.InProcess();
        Launch.Frames(50);
        Launch.Press("StoreButton");
        Vector3 first = Dot(1).transform.position, second = Dot(2).transform.position;
        Launch.Press("VideoTabButton");
        HorizontalScrollSnap video = GameObject.Find("VideoScrollSnap").GetComponent<HorizontalScrollSnap>();
        Assert.Equal((first.x + second.x) / 2, Dot(1).transform.position.x);
        Launch.Press("GoldTabButton");
        Assert.Equal(first, Dot(1).transform.position);
        Assert.Equal(second, Dot(2).transform.position);
        Assert.True(Dot(1).enabled);
        Assert.True(Dot(2).enabled);
        Assert.False(Dot(3).enabled);

        Launch.Press("Selector2");
        Transform snap = GameObject.Find("GoldScrollSnap").transform;
        // _currentPage counts from 0, so pressing the second dot gives page index 1.
        Assert.Equal(1, snap.GetComponent<HorizontalScrollSnap>()._currentPage);
        Color gold = new Color32(255, 171, 0, 255);
        Assert.Equal(gold, Dot(2).color);
        Assert.NotEqual(gold, Dot(1).color);
        Assert.Equal(0, video._currentPage);

        Button tool = snap.Find("Page2").GetComponentInChildren<Button>();
        tool.onClick.Invoke();
        // A selected tool button takes the gold tint at alpha 150, and SelectedTool shows the
        // sprite named after that button.
        Assert.Equal((Color)new Color32(255, 171, 0, 150), tool.GetComponent<Image>().color);
        Assert.Equal(tool.name, GameObject.Find("SelectedTool").GetComponent<Image>().sprite.name);
    }
}
