/*
 * Switches a store screen between gold, video and boss tab groups, showing one group and hiding
 * the other two. When a tab is selected, the static populateGrid event asks its subscribers to
 * fill that tab's grid, passing the tab type and the store animation object read from GameManager
 * in Start. Three flags record which tab was filled last, so selecting the same tab again only
 * re-shows it, and switching tabs clears the other flags. Start opens the gold tab, and each click
 * handler plays the button sound before switching.
 */
using UnityEngine;

public class AdjustTabs : SingletonBehaviour<AdjustTabs>
{
    public delegate void PopulateGrid(string type, GameObject animationScreen);
    /// <summary>
    /// If nothing is subscribed, SetTab still switches the tab groups but leaves every flag
    /// unchanged, so the grid is filled on a later selection once a handler exists.
    /// </summary>
    public static event PopulateGrid populateGrid;

    public GameObject goldTabs;
    public GameObject videoTabs;

    public GameObject bossTabs;

    /// <summary>
    /// After any populate, exactly one of these three flags is true.
    /// </summary>
    bool isGoldPopulated;
    bool isVideoPopulated;
    bool isBossPopulated;

    GameObject storeAnimation;

    // Use this for initialization
    void Start()
    {
        storeAnimation = GameManager.storeAnimation;
        SetTab("gold");
    }

    public void GoldClicked()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        SetTab("gold");
    }

    public void VideoClicked()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        SetTab("video");
    }

    public void BossClicked()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        SetTab("boss");
    }

    /// <summary>
    /// Any type other than "gold" or "video" takes the boss branch. Example: calling SetTab("gold")
    /// twice raises the event only the first time, and a following SetTab("video") raises it again.
    /// </summary>
    void SetTab(string type)
    {
        if(type == "gold")
        {
            goldTabs.SetActive(true);
            videoTabs.SetActive(false);
            bossTabs.SetActive(false);

            if(populateGrid != null && !isGoldPopulated)
            {
                populateGrid(type, instance.storeAnimation);
                instance.isGoldPopulated = true;
                instance.isVideoPopulated = false;
                instance.isBossPopulated = false;
            }
        }
        else if(type == "video")
        {
            goldTabs.SetActive(false);
            videoTabs.SetActive(true);
            bossTabs.SetActive(false);

            if (populateGrid != null && !isVideoPopulated)
            {
                populateGrid(type, instance.storeAnimation);
                instance.isGoldPopulated = false;
                instance.isVideoPopulated = true;
                instance.isBossPopulated = false;
            }
        }
        else
        {
            goldTabs.SetActive(false);
            videoTabs.SetActive(false);
            bossTabs.SetActive(true);

            if (populateGrid != null && !isBossPopulated)
            {
                populateGrid(type, instance.storeAnimation);
                instance.isGoldPopulated = false;
                instance.isVideoPopulated = false;
                instance.isBossPopulated = true;
            }
        }
    }

    /// <summary>
    /// Passing false makes the next VideoClicked raise populateGrid again, even while the video tab
    /// is already the current one.
    /// </summary>
    public void SetVideoIsPopulated(bool isPopulated)
    {
        isVideoPopulated = isPopulated;
    }
}
