// The host's part of the scene MainGameScene and its prefabs, built in code as the engine's editor
// would hold them: objects, components, inspector values and the buttons' wiring. No game rule
// lives here.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The three prefab fields are filled by BuildPrefabs and read by Build, so BuildPrefabs has to run
/// first; everything else is made afresh on each Build.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The coins of the coin pack, the value the purchase button hands GrantCredits.
    /// </summary>
    public const int CoinPack = 1000;

    private static GameObject gameManagerPrefab;
    private static GameObject soundManagerPrefab;
    private static GameObject cellPrefab;

    private static GameObject Make(string name, Transform parent, params Type[] components)
    {
        // All components are added when the object is created; SetParent with false keeps local
        // values, so positions set afterwards are relative to the parent, and a null parent leaves
        // the object at the root.
        GameObject go = new GameObject(name, components);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    private static GameObject UI(string name, Transform parent, float x, float y, float width, float height, params Type[] components)
    {
        // RectTransform goes first so the object is created with a RectTransform instead of a
        // plain Transform, which is what lets the cast below succeed; two extra component types
        // give an array of three.
        Type[] all = new Type[components.Length + 1];
        all[0] = typeof(RectTransform);
        components.CopyTo(all, 1);
        GameObject go = Make(name, parent, all);
        go.transform.localPosition = new Vector3(x, y, 0);
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        return go;
    }

    private static Text Label(string name, Transform parent, string text)
    {
        // Every label is 300 x 80 and sits at its parent's origin.
        Text label = UI(name, parent, 0, 0, 300, 80, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    private static GameObject Button(string name, Transform parent, UnityAction onClick)
    {
        // A null onClick gives a 300 x 120 button with no listener, as with the unlock and terms
        // buttons.
        GameObject go = UI(name, parent, 0, 0, 300, 120, typeof(Image), typeof(Button));
        if (onClick != null)
            go.GetComponent<Button>().onClick.AddListener(onClick);
        return go;
    }

    /// <summary>
    /// GameManager.instance is read when a button is pressed, not when the scene is built, so the
    /// listeners below reach whichever instance exists at click time.
    /// </summary>
    private static GameManager Game { get { return GameManager.instance; } }

    /// <summary>
    /// A full-screen panel whose first child image is the content box, as CloseIfClickedOutside
    /// reads it.
    /// </summary>
    private static Transform Panel(string name, Transform canvas, out GameObject screen)
    {
        screen = UI(name, canvas, 0, 0, 1080, 1920, typeof(Image));
        // The box name drops "Screen" from the panel name, so "StoreScreen" gives "StoreBox";
        // being made right after the panel, the box is its first child.
        return UI(name.Replace("Screen", "") + "Box", screen.transform, 0, 0, 900, 1200, typeof(Image)).transform;
    }

    private static void Dots(string name, Transform parent)
    {
        Transform dots = UI(name, parent, 0, -240, 300, 40).transform;
        // The five dots sit at x = -60, 0, 60, 120 and 180 for i = 1 to 5.
        for (int i = 1; i <= 5; i++)
            UI("Dot" + i, dots, -120 + 60 * i, 0, 40, 40, typeof(Image));
    }

    public static void BuildPrefabs()
    {
        Sprite blank = Resources.Load<Sprite>("Assets/Images/blank");

        // The tool and the enemy share a 0.3 x 1 box collider; the tag is set on the prefab
        // itself.
        GameObject tool = Make("Tool", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Tool));
        tool.tag = "tool";
        tool.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 1f);
        GameObject hit = Make("HitEffect", tool.transform, typeof(SpriteRenderer));
        // The hit effect starts hidden and is reachable from the tool through subTool.
        hit.SetActive(false);
        tool.GetComponent<Tool>().subTool = hit;
        tool.GetComponent<Tool>().hitOnEnemy = Resources.Load<AudioClip>("Sounds/hitOnEnemy");

        GameObject enemy = Make("Enemy", null, typeof(SpriteRenderer), typeof(BoxCollider2D));
        enemy.tag = "enemy";
        enemy.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 1f);

        GameObject award = Make("Award", null, typeof(SpriteRenderer), typeof(CircleCollider2D));
        award.tag = "award";
        award.GetComponent<CircleCollider2D>().radius = 0.25f;

        GameObject dummy = Make("ToolDummy", null, typeof(SpriteRenderer));
        GameObject counter = Make("ToolCounter", null, typeof(SpriteRenderer));
        counter.GetComponent<SpriteRenderer>().sprite = blank;
        counter.transform.localScale = new Vector3(0.25f, 0.25f, 1);

        // GameManager and BoardManager share one prefab object, and the delays are in seconds.
        gameManagerPrefab = Make("GameManager", null, typeof(GameManager), typeof(BoardManager));
        GameManager gm = gameManagerPrefab.GetComponent<GameManager>();
        gm.levelStartDelay = 1f;
        gm.turnDelay = 0.1f;
        gm.restartLevelDelay = 1f;
        BoardManager board = gameManagerPrefab.GetComponent<BoardManager>();
        // The same Tool prefab is assigned to both tool and preparedTool.
        board.tool = tool;
        board.preparedTool = tool;
        board.enemyTool = enemy;
        board.award = award;
        board.dummyTool = dummy;
        board.toolCounter = counter;
        board.chipEffect = Make("ChipEffect", null, typeof(ParticleSystem), typeof(ParticleSystemRenderer)).GetComponent<ParticleSystem>();
        board.appleEffect = Make("AppleEffect", null, typeof(ParticleSystem), typeof(ParticleSystemRenderer)).GetComponent<ParticleSystem>();

        soundManagerPrefab = Make("SoundManager", null, typeof(SoundManager));
        SoundManager sound = soundManagerPrefab.GetComponent<SoundManager>();
        // Each public field of type AudioSource on SoundManager gets its own child object, named
        // after the field, that holds one AudioSource; fields of other types are left alone.
        foreach (var field in typeof(SoundManager).GetFields())
        {
            if (field.FieldType == typeof(AudioSource))
                field.SetValue(sound, Make(field.Name, soundManagerPrefab.transform, typeof(AudioSource)).GetComponent<AudioSource>());
        }

        // Each target prefab is registered under its full path and named after the last path part,
        // such as "pizzaPrefab".
        foreach (string path in new[] { "Assets/CirclePrefab/Kitchen/pizzaPrefab", "Assets/CirclePrefab/Kitchen/breadPrefab", "Assets/CirclePrefab/Garden/melonPrefab" })
        {
            GameObject circle = Make(System.IO.Path.GetFileName(path), null, typeof(SpriteRenderer), typeof(Circle), typeof(CircleCollider2D), typeof(CapsuleCollider2D));
            circle.tag = "circle";
            circle.transform.localPosition = new Vector3(0, 1, 0);
            // Both colliders start disabled on the prefab.
            circle.GetComponent<CircleCollider2D>().enabled = false;
            circle.GetComponent<CapsuleCollider2D>().enabled = false;
            // The spine path swaps the trailing "Prefab" for "SpinePrefab", so ".../pizzaPrefab"
            // loads ".../pizzaSpinePrefab"; if the load returns nothing or something other than a
            // GameObject, the as cast leaves spineAnimation null.
            circle.GetComponent<Circle>().spineAnimation = Resources.Load(path.Substring(0, path.Length - "Prefab".Length) + "SpinePrefab") as GameObject;
            Engine.RegisterPrefab(path, circle);
        }

        // The cell is the prefab every store grid gets as toolPrefab: a header with the tool image
        // and its mask, and a footer holding the Free, Gold, Video and Boss parts at one spot.
        cellPrefab = UI("Cell", null, 0, 0, 250, 300, typeof(Image), typeof(Button));
        Transform header = UI("Header", cellPrefab.transform, 0, 50, 250, 200).transform;
        UI("Mask", UI("ToolImage", header, 0, 0, 200, 200, typeof(Image)).transform, 0, 0, 200, 200, typeof(Image));
        Transform footer = UI("Footer", cellPrefab.transform, 0, -100, 250, 100).transform;
        Label("Free", footer, "FREE");
        Label("GoldAmount", UI("Gold", footer, 0, 0, 250, 100).transform, "");
        Label("VideoCount", UI("Video", footer, 0, 0, 250, 100).transform, "");
        Label("Text", UI("ribbon", UI("Boss", footer, 0, 0, 250, 100).transform, 0, 0, 250, 100, typeof(Image)).transform, "");
    }

    /// <summary>
    /// Every object Build makes starts active, and Build hides none of them; the order of creation
    /// under MainCanvas is the order in which Program prints the screens.
    /// </summary>
    public static void Build()
    {
        // The camera's Loader holds the two manager prefabs.
        GameObject camera = Make("MainCamera", null, typeof(Camera), typeof(Loader));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.GetComponent<Loader>().gameManager = gameManagerPrefab;
        camera.GetComponent<Loader>().soundManager = soundManagerPrefab;

        GameObject background = Make("Background", null, typeof(SpriteRenderer), typeof(AutoStretchSprite));
        background.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Assets/Images/Background/kitchen");

        Transform canvas = UI("MainCanvas", null, 0, 0, 1080, 1920).transform;
        // The canvas centre is set to (540, 960), the middle of the 1080 x 1920 screen.
        canvas.position = new Vector3(540, 960, 0);

        // In play: the header, the score and the way out.
        Transform hud = UI("GameHeader", canvas, 0, 0, 1080, 1920).transform;
        UI("HeaderImage", hud, 0, 860, 1080, 200, typeof(Image));
        Label("LevelText", hud, "");
        Label("SessionPointText", hud, "0");
        Dots("Dots", hud);
        Label("TotalAwardText", UI("AwardImage", hud, 400, 860, 80, 80, typeof(Image)).transform, "0");
        Button("ExitButton", hud, () => Game.ExitToMenu());

        Transform menu = UI("MainMenuScreen", canvas, 0, 0, 1080, 1920).transform;
        UI("ForkFightImage", menu, 0, 600, 800, 300, typeof(Image), typeof(AnimateForkFightText));
        // This menu image is handed to each store grid as selectedMainTool.
        GameObject mainToolImage = UI("ToolImage", menu, 0, 100, 300, 500, typeof(Image));
        Label("AwardText", UI("AwardImage", menu, 400, 860, 80, 80, typeof(Image)).transform, "0");
        Label("PlayText", Button("PlayButton", menu, () => Game.StartGame()).transform, "PLAY");
        // Find only looks among menu's direct children by name, which is where PlayButton was just
        // made.
        menu.Find("PlayButton").gameObject.AddComponent<BounceEffect>().speed = 0.5f;
        Button("MainLeaderBoardButton", menu, () => Game.LeaderboardScreen());
        Button("MainShopButton", menu, () => Game.ShopScreen());
        Button("StoreButton", menu, () => Game.StoreScreen()).AddComponent<GiftRotation>();
        Button("SettingsButton", menu, () => Game.SettingsScreen());
        Button("LevelMapButton", menu, () => Game.LevelScreen()).AddComponent<IndicateEffect>();

        GameObject store;
        Transform storeBox = Panel("StoreScreen", canvas, out store);
        // AdjustTabs sits on the store panel itself, and the loop below fills its three tab
        // fields.
        AdjustTabs adjustTabs = store.AddComponent<AdjustTabs>();
        GameObject selectedTool = UI("SelectedTool", storeBox, 0, 450, 200, 200, typeof(Image));
        // The tab buttons call AdjustTabs.instance at click time rather than the adjustTabs local.
        Button("GoldTabButton", storeBox, () => AdjustTabs.instance.GoldClicked());
        Button("VideoTabButton", storeBox, () => AdjustTabs.instance.VideoClicked());
        Button("BossTabButton", storeBox, () => AdjustTabs.instance.BossClicked());
        // For each tab, a PopulateGrid object is made with a scroll snap child, and three 900-wide
        // pages sit side by side at x = 0, 900 and 1800, each holding a GridLayoutGroup named
        // Grid.
        foreach (string tab in new[] { "Gold", "Video", "Boss" })
        {
            GameObject tabs = UI(tab + "Tabs", storeBox, 0, 0, 900, 800, typeof(PopulateGrid));
            GameObject snap = UI(tab + "ScrollSnap", tabs.transform, 0, 0, 900, 800, typeof(HorizontalScrollSnap));
            PopulateGrid grid = tabs.GetComponent<PopulateGrid>();
            grid.HSS = snap.GetComponent<HorizontalScrollSnap>();
            grid.toolPrefab = cellPrefab;
            grid.selectedTool = selectedTool;
            grid.selectedMainTool = mainToolImage;
            grid.numberOfPages = 3;
            grid.grid1 = UI("Page1", snap.transform, 0, 0, 900, 800);
            grid.grid2 = UI("Page2", snap.transform, 900, 0, 900, 800);
            grid.grid3 = UI("Page3", snap.transform, 1800, 0, 900, 800);
            foreach (GameObject page in new[] { grid.grid1, grid.grid2, grid.grid3 })
                UI("Grid", page.transform, 0, 0, 900, 800, typeof(GridLayoutGroup));
            // With this list the else branch is reached only for "Boss".
            if (tab == "Gold")
                adjustTabs.goldTabs = tabs;
            else if (tab == "Video")
                adjustTabs.videoTabs = tabs;
            else
                adjustTabs.bossTabs = tabs;
        }
        for (int i = 1; i <= 3; i++)
            UI("Selector" + i, storeBox, -60 + 40 * i, -450, 30, 30, typeof(Image), typeof(Button));
        Button("EarnGoldWithVideo", storeBox, () => Game.GetPrizeFromStoreWithVideo());
        Button("WatchVideo", storeBox, () => Game.WatchVideo());
        Button("UnlockButtonGold", storeBox, null);
        Button("UnlockButtonVideo", storeBox, null);
        Button("StoreCloseButton", storeBox, () => Game.ExitFromStoreScreen());

        GameObject screen;
        Transform box = Panel("ShopScreen", canvas, out screen);
        // BuyButtonClicked is the first onClick listener, and purchase.PurchaseProduct is added
        // below as the second.
        GameObject buy = Button("BuyButton", box, () => Game.BuyButtonClicked());
        IAPButton purchase = buy.AddComponent<IAPButton>();
        purchase.productId = "coinPack";
        // The product argument is ignored, and each completed purchase grants CoinPack, 1000
        // coins.
        purchase.onPurchaseComplete.AddListener(product => Game.GrantCredits(CoinPack));
        buy.GetComponent<Button>().onClick.AddListener(purchase.PurchaseProduct);
        Button("Restore", box, () => Game.RestoreButtonClicked());
        Button("ShopCloseButton", box, () => Game.ExitFromShopScreen());

        // box and screen are reused for each remaining panel.
        box = Panel("SettingsScreen", canvas, out screen);
        Button("SupportButton", box, () => Game.SupportScreen());
        Button("SettingsCloseButton", box, () => Game.ExitFromSettingsScreen());

        box = Panel("SupportScreen", canvas, out screen);
        // These input fields are found by their names, Email and Subject, when Program runs a
        // "type" command.
        UI("Email", box, 0, 200, 600, 80, typeof(InputField));
        UI("Subject", box, 0, 0, 600, 300, typeof(InputField));
        Button("SendButton", box, () => Game.SendEmail());
        Button("SupportCloseButton", box, () => Game.ExitFromSupportScreen());

        box = Panel("RateScreen", canvas, out screen);
        for (int i = 1; i <= 5; i++)
        {
            // The stars sit at x = -200, -100, 0, 100 and 200 with ids 1 to 5, and each holds its
            // own initial and rate colours.
            RateStar star = UI("Star" + i, box, -300 + 100 * i, 0, 80, 80, typeof(Image), typeof(RateStar)).GetComponent<RateStar>();
            star.id = i;
            star.initialColor = new Color(0.5f, 0.5f, 0.5f, 1);
            star.rateColor = new Color(1, 0.8f, 0, 1);
        }
        Button("RateButton", box, () => Game.RateUs());
        Button("RateCloseButton", box, () => Game.ExitFromRateScreen());

        Transform map = UI("LevelMapScreen", canvas, 0, 0, 1080, 1920, typeof(Image)).transform;
        for (int i = 1; i <= 10; i++)
        {
            // level copies i so each listener keeps its own value, since a for loop shares one
            // variable; Level1 calls StartFromLevel(0) and Level10 calls StartFromLevel(9), each
            // followed by GoForIt.
            int level = i;
            Button("Level" + i, map, () => { Game.StartFromLevel(level - 1); Game.GoForIt(); });
        }

        Transform prize = UI("PrizeScreen", canvas, 0, 0, 1080, 1920, typeof(Image)).transform;
        UI("Shine", prize, 0, 200, 600, 600, typeof(Image)).AddComponent<RotateEffect>().repeat = -1;
        UI("PrizeImage", prize, 0, 200, 300, 300, typeof(Image));
        Button("UsePrizeButton", prize, () => Game.UsePrize());
        Button("PrizeNoThanksButton", prize, () => Game.NoThanks());

        Transform boss = UI("BossScreen", canvas, 0, 0, 1080, 1920, typeof(Image)).transform;
        UI("BossImage", boss, 0, 200, 400, 400, typeof(Image));
        Button("BossGoButton", boss, () => Game.GoForIt());

        Transform quit = UI("QuitScreen", canvas, 0, 0, 1080, 1920, typeof(Image)).transform;
        Button("QuitYesButton", quit, () => Game.Quit());
        Button("QuitNoButton", quit, () => Game.ApplicationContinue());

        Transform cont = UI("FailureContinueScreen", canvas, 0, 0, 1080, 1920, typeof(Image)).transform;
        UI("CurrentTargetImage", cont, 0, 500, 300, 300, typeof(Image));
        Label("FailureContinueLevelText", cont, "");
        Label("FailureContinueScoreText", cont, "");
        Dots("DotsContinue", cont);
        GameObject countdown = UI("Countdown", cont, 0, 0, 300, 300, typeof(Image), typeof(CooldownEffect));
        // The countdown's CooldownEffect is pointed at the Image on the same object.
        countdown.GetComponent<CooldownEffect>().image = countdown.GetComponent<Image>();
        Button("PlayVideoContinueButton", cont, () => Game.ContinueWithVideo());
        // The continue screen and the final screen each have a GoldText label and a gold button
        // that calls ContinueWithGold.
        Label("GoldText", Button("GoldWithContinueButton", cont, () => Game.ContinueWithGold()).transform, "");
        // NO THANKS on the continue screen calls RestartScreen.
        GameObject noThanks = Button("NoThanksButton", cont, () => Game.RestartScreen());
        Label("NoThanksText", noThanks.transform, "NO THANKS");
        noThanks.AddComponent<NoThanksButton>();

        Transform final = UI("FailureFinalScreen", canvas, 0, 0, 1080, 1920, typeof(Image)).transform;
        // This header is also named GameHeader, like the in-play one; AwardImage, ToolImage and
        // CurrentTargetImage are repeated as well, so Program's lookup by name takes the first
        // active match.
        Transform finalHeader = UI("GameHeader", final, 0, 860, 1080, 200).transform;
        UI("FinalHeaderImage", finalHeader, 0, 0, 1080, 200, typeof(Image));
        Label("FinalLevelText", finalHeader, "");
        Dots("FinalDots", finalHeader);
        Label("FinalTotalAwardText", UI("AwardImage", finalHeader, 400, 0, 80, 80, typeof(Image)).transform, "");
        UI("CurrentTargetImage", final, 0, 500, 300, 300, typeof(Image));
        Label("FailureEndScoreText", final, "");
        Button("RestartButton", final, () => Game.RestartLevel());
        Label("GoldText", Button("RestartGoldWithContinueButton", final, () => Game.ContinueWithGold()).transform, "");
        Button("EarnGoldWithVideoButton", final, () => Game.GetPrizeWithVideo());
        Button("LeaderBoardButton", final, () => Game.LeaderboardScreen());
        Button("CurrentToolButton", final, () => Game.StoreScreen());
        Button("ShopButton", final, () => Game.ShopScreen());
        Button("ShareButton", final, () => Game.ShareText());
        Button("HomeButton", final, () => Game.ExitToMenuWithoutQuit());

        // Each info screen has one button, and it calls GoForIt.
        Button("MapInfoGoButton", UI("MapInfoScreen", canvas, 0, 0, 1080, 1920, typeof(Image)).transform, () => Game.GoForIt());
        Button("StoreInfoGoButton", UI("StoreInfoScreen", canvas, 0, 0, 1080, 1920, typeof(Image)).transform, () => Game.GoForIt());

        GameObject daily = UI("DailyRewardScreen", canvas, 0, 0, 1080, 1920, typeof(Image));
        Transform layout = UI("Layout", daily.transform, 0, 0, 900, 1000, typeof(Image)).transform;
        for (int i = 1; i <= 3; i++)
        {
            // The three chest frames sit at x = -300, 0 and 300, labelled days 1 to 3 with gold
            // amounts of 50, 100 and 150.
            Transform frame = UI("Frame" + i, layout, -300 + 300 * (i - 1), 100, 280, 400, typeof(Image)).transform;
            UI("ClosedChest", frame, 0, 0, 200, 200, typeof(Image));
            UI("OpenedChest", frame, 0, 0, 200, 200, typeof(Image));
            Label("Day", frame, "" + i);
            Label("Text", UI("GoldAmount", frame, 0, -150, 200, 60).transform, "" + (i * 50));
            UI("Mask", frame, 0, 0, 280, 400, typeof(Image));
        }
        Button("DailyClaimButton", layout, () => Game.GiveDailyPrize());
        Button("DailyVideoButton", layout, () => Game.DailyRewardVideo());

        // The fading item image is the only child of the StoreAnimation overlay.
        UI("SelectedItemAnimation", UI("StoreAnimation", canvas, 0, 0, 1080, 1920, typeof(Image)).transform, 0, 0, 400, 400, typeof(Image), typeof(DoFade));

        GameObject terms = UI("TermsConditions", canvas, 0, 0, 1080, 1920, typeof(Image), typeof(TermsAndCondition));
        // TermsAndCondition points at the object it sits on as its page.
        terms.GetComponent<TermsAndCondition>().termsAndConditionPage = terms;
        Transform bg = UI("BG", terms.transform, 0, 0, 900, 1200, typeof(Image)).transform;
        Button("AcceptButton", bg, null);
        Button("PrivacyButton", bg, null);
        Button("TermsButton", bg, null);

        // The services object is left at the root, and none of its components' fields are set
        // here.
        Make("Services", null, typeof(AdmobController), typeof(GPGSController), typeof(Notification), typeof(FirebaseController));
    }
}
