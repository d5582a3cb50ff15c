/*
 * Drives the whole game loop of a Unity level-based game from a single persistent manager. Awake
 * loads JSON level data and saved progress. Every load of "MainGameScene" then re-finds the
 * scene's UI, hides its panels and builds the board for the static `level`. Completing a level
 * goes through MoveNextLevel, Restart and BossScreenShow, then reloads the scene, which raises
 * `level` by one. A loss goes through GameOver and arrangeFinalScreen to a timed continue offer,
 * then a final screen. Button handlers, rewarded-video callbacks and purchase grants all change
 * the shared static `userItem` and save it through `prefs`.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = System.Random;

/// <summary>
/// Singleton MonoBehaviour kept alive across scene loads, so its instance fields survive each
/// reload of the game scene while every UI reference is looked up again per load.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Seconds MoveNextLevel waits before calling Restart; set in the inspector.
    /// </summary>
    public float levelStartDelay;
    public float turnDelay;
    /// <summary>
    /// Seconds GameOver waits before FinalizeGame builds the loss screens.
    /// </summary>
    public float restartLevelDelay;
    public static GameManager instance = null;
    /// <summary>
    /// One-based index of the level being played; gameItem[level - 1] is its data. Static, so it
    /// survives scene reloads, and InitLevel raises it by one on each load.
    /// </summary>
    private static int level = 0;
    /// <summary>
    /// Star rating chosen on the rate screen; RateUs sends three or more stars to the store page
    /// and fewer to the support screen.
    /// </summary>
    public static int rateStarCount = 1;
    public static PlayerPrefsHandler prefs { get; private set; }
    /// <summary>
    /// Level definitions in file order, filled once by LoadGameItemJson; position i holds level i +
    /// 1.
    /// </summary>
    public static List<GameItem> gameItem = new List<GameItem>();
    private static List<PartItem> partList = new List<PartItem>();
    private static List<Animation> levelAnimationList = new List<Animation>();
    private BoardManager boardScript;
    public static UserItem userItem;
    public static GameObject storeAnimation;
    private List<CircleItem> circleList = new List<CircleItem>();
    /// <summary>
    /// Levels completed since the last interstitial ad; MoveNextLevel raises it and Restart resets
    /// it after an ad is shown.
    /// </summary>
    private int playedLevelCount = 0;
    private Text pointText;
    private Text levelText;
    private Text awardText;
    private Text finalTotalAwardText;
    private Text totalAwardText;
    private GameObject levelImage;
    private Text failureContinueScoreText;
    private Text failureContinueLevelText;
    private Text failureEndScoreText;
    private Button failureContinueVideoButton;
    private Button failureNoThanksButton;
    private Button failureEarnGoldButton;
    private Button failureRestartButton;
    private Button failureContinueGoldButton;
    private Button failureRestartGoldButton;
    private Button leaderBoardButton;
    private Button currentToolButton;
    private Button shopButton;
    private Button shareButton;
    private GameObject failureFinalScreen;
    private GameObject failureContinueScreen;
    private GameObject settingsScreen;
    private GameObject prizeScreen;
    private GameObject mainMenuScreen;
    private GameObject storeScreen;
    private GameObject levelScreen;
    private GameObject quitScreen;
    private GameObject bossScreen;
    private GameObject shopScreen;
    private GameObject termsAndConditions;
    private GameObject supportScreen;
    private GameObject gameHeader;
    private GameObject gameHeaderNotch;
    private GameObject rateScreen;
    private GameObject dailyRewardScreen;
    private GameObject mapInfoScreen;
    private GameObject storeInfoScreen;
    private GameObject restore;
    private Image toolImage;
    private GameObject forkFightImage;
    private GameObject storeButton;
    private Sprite toolSprite;
    private bool isForkFightAnimated;
    private bool gameOver;
    private bool gameStarted;
    /// <summary>
    /// True while a scene is being set up or the game is flushed to the menu; Update ignores all
    /// input while it is set.
    /// </summary>
    private bool doingSetup = true;
    /// <summary>
    /// False on the first loss of a run, which gives the timed continue offer. Once the player
    /// continues, declines or lets the timer run out, it turns true and the next loss goes straight
    /// to the final screen.
    /// </summary>
    private static bool isContinued = false;

    private string bossToolName;
    private string bossToolPath;
    /// <summary>
    /// Handle of the ReloadFinalScreen countdown, kept so continue, restart and escape paths can
    /// stop it.
    /// </summary>
    private Coroutine lastRoutine;
    /// <summary>
    /// Makes sure the boss preview appears only once per five-level boundary; BossScreenShow clears
    /// it again only when `level` is not a multiple of five.
    /// </summary>
    private static bool isBossScreenShown = false;
    private bool isNotchedDevice;
    /// <summary>
    /// Mirrors OnApplicationFocus; ShareTextInAndroid waits on it to know the share sheet has been
    /// closed.
    /// </summary>
    private bool isFocus = false;
    private bool isProcessing = false;
    /// <summary>
    /// Lets RestartScreen start GameOver only once per level; InitLevel clears it and the continue
    /// countdown sets it.
    /// </summary>
    private bool isNoThanksPressed = false;
    /// <summary>
    /// Gold price of the next continue. It grows after each paid continue and is reset from remote
    /// config on restart and quit.
    /// </summary>
    private int goldAmount = 100;

    private void Awake()
    {
        // Keeps the first manager as `instance`. Destroy only takes effect at the end of the
        // frame, so the rest of Awake still runs for a duplicate.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        prefs = new PlayerPrefsHandler();
        prefs.RestorePreferences();

        // Rounds the saved maximum level down to a multiple of five. InitLevel then adds one, so
        // play resumes at the first level of the current group of five. For example, a max of 12
        // gives 10, and the first load plays level 11.
        level = prefs.GetMaxLevel() - prefs.GetMaxLevel() % 5;

        // Restore game data
        if (userItem == null)
            userItem = prefs.GetUserItem();

        // Keeps this object through every SceneManager.LoadScene call; the sceneLoaded handler
        // then rebinds it to the new scene's UI.
        DontDestroyOnLoad(gameObject);

        boardScript = GetComponent<BoardManager>(); 
        // Order matters: circles resolve their part by name from partList and levels resolve their
        // circle by name from circleList.
        LoadSettingsFiles(); 
         

        isContinued = false;
        // Cached once here; InitLevel reads it on every load to move the header down on notched
        // screens.
        instance.isNotchedDevice = UIHelper.HasDeviceNotch();
        UnityEngine.Screen.orientation = ScreenOrientation.Portrait;
        SpineCalibration();
    }

    private void Start()
    { 
        // Play Games setup failures are only logged, so the game still starts without
        // leaderboards.
        try
        {
            GPGSController.instance.InitializeGooglePlayGames();
            instance.StartCoroutine(CallBanner());
        }
        catch (Exception e)
        {
            Debug.Log(e.StackTrace);
        }
    }

    IEnumerator CallBanner()
    { 
        yield return new WaitForSeconds(10);
        // Ten seconds after start, shows a banner only when no-banner has not been granted, remote
        // config allows banners, the store panel is closed and the main menu is up.
        if (!prefs.GetNoBanner() && FirebaseController.instance.GetBannerAdValue() && !storeScreen.activeSelf && mainMenuScreen.activeSelf)
        { 
            AdmobController.instance.BannerShow();
        }
    }

    /// <summary>
    /// Spine is antialiased in pixel resolutions. So calibrating later is useful when
    /// transcoding. "doingSetup" is useful to prevent flickering screen..
    /// </summary>
    private static void SpineCalibration()
    {
        // spineCalibration
        GameObject calibrationGameItem = Instantiate(Resources.Load("Assets/CirclePrefab/Kitchen/pizzaSpinePrefab")) as GameObject;
        // Each prefab is created, switched on and then destroyed; Destroy runs at the end of the
        // frame, so the object exists for the rest of the current frame.
        calibrationGameItem.SetActive(true);
        Destroy(calibrationGameItem);

        GameObject calibrationSpine = Instantiate(Resources.Load("Assets/awardSpinePrefab")) as GameObject;
        calibrationSpine.SetActive(true);
        Destroy(calibrationSpine);

        GameObject calibrationSpineCoin = Instantiate(Resources.Load("Assets/coinAnimation")) as GameObject;
        calibrationSpineCoin.SetActive(true);
        Destroy(calibrationSpineCoin);// spineCalibration
    }

    private void LoadSettingsFiles()
    {
        LoadPartsJson();
        LoadCirclesJson();
        LoadGameItemJson();
        LoadAnimationListJson();
    }

    /// <summary>
    /// All keyboard inputs are handled here
    /// </summary>
    private void Update()
    {
        // Also blocks the outside-click checks below, because the whole method returns early.
        if (instance.doingSetup) return; // ignore input if game not started

        // check escape button
        if (Input.GetKeyDown(KeyCode.Escape) && !termsAndConditions.activeSelf)
        {
            /// Currently on scores page ?
            if (instance.settingsScreen.activeSelf || instance.storeScreen.activeSelf || instance.shopScreen.activeSelf || instance.supportScreen.activeSelf)
            {
                instance.settingsScreen.SetActive(false);
                instance.storeScreen.SetActive(false);
                instance.shopScreen.SetActive(false);
                instance.supportScreen.SetActive(false);

                // Start game again if we are not on mainmenu while pressing escape button. 
                AdmobController.instance.BannerShow();
                // Resumes play only when a level is running under the closed panel: the game is
                // not over and the main menu is hidden.
                if (!instance.gameOver && !instance.mainMenuScreen.activeSelf)
                    instance.SetGameStarted(true);
            }
            else if (instance.gameStarted && !instance.failureFinalScreen.activeSelf && !instance.failureContinueScreen.activeSelf && !instance.dailyRewardScreen.activeSelf
                && !instance.storeInfoScreen.activeSelf && !instance.mapInfoScreen.activeSelf && !instance.bossScreen.activeSelf && !instance.prizeScreen.activeSelf)
            {
                // Opening the quit prompt marks the game over, which pauses gameplay until
                // ApplicationContinue or a quit path clears it.
                instance.gameOver = true;
                instance.quitScreen.SetActive(true);
                instance.quitScreen.transform.SetAsLastSibling();
            }
            else if (instance.storeInfoScreen.activeSelf || instance.mapInfoScreen.activeSelf || instance.bossScreen.activeSelf || instance.prizeScreen.activeSelf)
            {
                // Dismissing an info, boss or prize popup works like pressing its button: GoForIt
                // reloads the game scene for the next level.
                instance.gameOver = false;
                instance.gameStarted = true;

                instance.storeInfoScreen.SetActive(false);
                instance.mapInfoScreen.SetActive(false);
                instance.bossScreen.SetActive(false);
                instance.prizeScreen.SetActive(false);
                instance.GoForIt();
            }
            else if (instance.levelScreen.activeSelf || instance.failureFinalScreen.activeSelf || instance.failureContinueScreen.activeSelf || instance.dailyRewardScreen.activeSelf)
            {
                instance.gameOver = false;
                instance.gameStarted = false;
                instance.levelScreen.SetActive(false);
                if (instance.failureFinalScreen.activeSelf || instance.failureContinueScreen.activeSelf)
                {
                    if (prefs.GetMusicSettings())
                    {
                        SoundManager.instance.PlayMusic();
                    }
                    SoundManager.instance.StopSingle();
                    instance.mainMenuScreen.SetActive(true);
                    instance.failureFinalScreen.SetActive(false);
                    instance.failureContinueScreen.SetActive(false);
                    StartCoroutine(MainScreenLoader());
                    userItem.sessionScore = 0;
                    // Moves `level` back to the end of the previous group of five, so the next
                    // scene load replays the group from its first level. For example, 13 becomes
                    // 10 and 15 becomes 10.
                    level -= level % 5 == 0 ? 5 : level % 5;
                    // Stops the ten-second continue countdown so it cannot redraw the final screen
                    // after the menu is shown.
                    instance.StopCoroutine(instance.lastRoutine);
                    isContinued = false;
                }
            }
            else
            {
                /// if nothing, just minimize activity. like in Android
                var androidJavaObject = new AndroidJavaClass("com.unity3d.player.UnityPlayer")
                    .GetStatic<AndroidJavaObject>("currentActivity");

                // Android-only call through UnityPlayer.currentActivity; moveTaskToBack(true)
                // hides the app without finishing it.
                androidJavaObject.Call<bool>("moveTaskToBack", true);
            }
        }

        //Close scene if clicked outside the scene
        if (!instance.gameStarted && !termsAndConditions.activeSelf)
        {
            CloseIfClickedOutside(instance.settingsScreen);
            CloseIfClickedOutside(instance.shopScreen);
            CloseIfClickedOutside(instance.storeScreen);
            CloseIfClickedOutside(instance.supportScreen);
            CloseIfClickedOutside(instance.dailyRewardScreen);
        }
    }

    /// <summary>
    /// Closes `panel` when the mouse or touch is held outside its content box. The content box is
    /// the RectTransform of the second Image in the panel's hierarchy, so every panel passed here
    /// needs at least two Images.
    /// </summary>
    private static void CloseIfClickedOutside(GameObject panel)
    {
        // GetMouseButton is true on every frame while the button is down. The null camera suits
        // screen-space overlay canvases.
        if (Input.GetMouseButton(0) && panel.activeSelf &&
            !RectTransformUtility.RectangleContainsScreenPoint(
                panel.GetComponentsInChildren<Image>()[1].gameObject.GetComponent<RectTransform>(), Input.mousePosition,
                null))
        {
            // Decides what follows the close: the menu stays up, a daily reward is granted at the
            // normal rate, or a level in progress resumes.
            if (instance.gameOver && instance.mainMenuScreen.activeSelf)
            {
                instance.mainMenuScreen.SetActive(true);
            }
            else if (instance.dailyRewardScreen.activeSelf)
            {
                instance.GetDailyPrize(1);
            }
            else if (!instance.mainMenuScreen.activeSelf)
            {
                instance.SetGameStarted(true);
            }
            panel.SetActive(false);
            AdmobController.instance.BannerShow();
        }
    }

    /// <summary>
    /// Initialize game settings. For now, reading game info from jsons
    /// </summary>
    private void InitGame()
    {
        // Runs before InitLevel on each scene load, because InitLevel assigns the tool sprite
        // through `toolImage`.
        awardText = GameObject.Find("AwardText").GetComponent<Text>();
        toolImage = GameObject.Find("ToolImage").GetComponent<Image>();
        awardText.text = "" + userItem.totalAward;
    }

    private void OnEnable()
    {
        // Paired with the unsubscription in OnDisable so a disabled or destroyed manager stops
        // receiving scene-load callbacks.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    /// <summary>
    /// initialize scene objects
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="mode"></param>
    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        InitGame();
        InitLevel();
    }

    /// <summary>
    /// Rebuilds all per-scene state after each load of the game scene. It raises `level`, updates
    /// the stored max level, looks up and hides every panel, decides whether the daily reward
    /// shows, plays the first-launch menu intro and finally requests InvokeGameLevel to build the
    /// board.
    /// </summary>
    private void InitLevel()
    {
        instance.doingSetup = true;
        level++;
        instance.isNoThanksPressed = false;
        // `maxLevel` keeps the highest level before the one now being entered. For example,
        // entering level 12 with a max of 10 stores 11.
        if (level > userItem.maxLevel)
        {
            userItem.maxLevel = level - 1;
            WriteUserItemsToFile();
        }

        instance.levelText = GameObject.Find("LevelText").GetComponent<Text>();
        instance.finalTotalAwardText = GameObject.Find("FinalTotalAwardText").GetComponent<Text>();
        instance.totalAwardText = GameObject.Find("TotalAwardText").GetComponent<Text>();
        // 0.5625 is 9:16 (for example 1080x1920). Any other ratio, or a notched screen, makes the
        // header 300 tall and lowers the level text, score and dots. For example, 1080x2340 gives
        // about 0.46 and is adjusted.
        if (instance.isNotchedDevice || Screen.width * 1.0 / Screen.height * 1.0 != 0.5625)
        {
            var headerImage = GameObject.Find("HeaderImage");
            headerImage.transform.GetComponent<RectTransform>().sizeDelta =
                new Vector2(headerImage.transform.GetComponent<RectTransform>().sizeDelta.x, 300);

            levelText.gameObject.transform.GetComponent<RectTransform>().localPosition =
                new Vector2(levelText.gameObject.transform.GetComponent<RectTransform>().localPosition.x, -175);

            var score = GameObject.Find("SessionPointText").gameObject;
            score.transform.GetComponent<RectTransform>().localPosition =
                new Vector2(score.transform.GetComponent<RectTransform>().localPosition.x, -100);

            var dots = GameObject.Find("Dots").gameObject;
            dots.transform.GetComponent<RectTransform>().localPosition =
                new Vector2(dots.transform.GetComponent<RectTransform>().localPosition.x, -240);

            // The final-screen header is adjusted for the aspect ratio only, not for notches
            // alone.
            if (Screen.width * 1.0 / Screen.height * 1.0 != 0.5625)
            {
                var finalHeaderImage = GameObject.Find("FinalHeaderImage");
                finalHeaderImage.transform.GetComponent<RectTransform>().sizeDelta =
                    new Vector2(finalHeaderImage.transform.GetComponent<RectTransform>().sizeDelta.x, 300);
                var finalLevelText = GameObject.Find("FinalLevelText");
                finalLevelText.gameObject.transform.GetComponent<RectTransform>().localPosition =
                    new Vector2(finalLevelText.gameObject.transform.GetComponent<RectTransform>().localPosition.x, -175);


                var finalDots = GameObject.Find("FinalDots").gameObject;
                finalDots.transform.GetComponent<RectTransform>().localPosition =
                    new Vector2(finalDots.transform.GetComponent<RectTransform>().localPosition.x, -240);
            }
        }
        // GameObject.Find returns only active objects, so each panel is found while the freshly
        // loaded scene still has it active and is hidden after the lookup. Keep this
        // find-then-hide order.
        instance.failureContinueLevelText = GameObject.Find("FailureContinueLevelText").GetComponent<Text>();
        instance.failureContinueScoreText = GameObject.Find("FailureContinueScoreText").GetComponent<Text>();
        instance.failureEndScoreText = GameObject.Find("FailureEndScoreText").GetComponent<Text>();
        instance.failureFinalScreen = GameObject.Find("FailureFinalScreen");
        instance.failureContinueScreen = GameObject.Find("FailureContinueScreen");
        instance.failureContinueVideoButton = GameObject.Find("PlayVideoContinueButton").GetComponent<Button>();
        instance.failureNoThanksButton = GameObject.Find("NoThanksButton").GetComponent<Button>();
        instance.failureContinueGoldButton = GameObject.Find("GoldWithContinueButton").GetComponent<Button>();
        instance.failureEarnGoldButton = GameObject.Find("EarnGoldWithVideoButton").GetComponent<Button>();
        instance.failureRestartGoldButton = GameObject.Find("RestartGoldWithContinueButton").GetComponent<Button>();
        instance.failureRestartButton = GameObject.Find("RestartButton").GetComponent<Button>();
        instance.leaderBoardButton = GameObject.Find("LeaderBoardButton").GetComponent<Button>();
        instance.currentToolButton = GameObject.Find("CurrentToolButton").GetComponent<Button>();
        instance.shopButton = GameObject.Find("ShopButton").GetComponent<Button>();
        instance.shareButton = GameObject.Find("ShareButton").GetComponent<Button>();

        instance.failureFinalScreen.SetActive(false);
        instance.failureContinueScreen.SetActive(false);

        instance.storeScreen = GameObject.Find("StoreScreen");
        instance.storeScreen.SetActive(false);

        instance.termsAndConditions = GameObject.Find("TermsConditions");

        instance.settingsScreen = GameObject.Find("SettingsScreen");
        instance.settingsScreen.SetActive(false);

        instance.levelScreen = GameObject.Find("LevelMapScreen");
        instance.levelScreen.SetActive(false);

        instance.prizeScreen = GameObject.Find("PrizeScreen");
        instance.prizeScreen.SetActive(false);

        instance.quitScreen = GameObject.Find("QuitScreen");
        instance.quitScreen.SetActive(false);

        instance.bossScreen = GameObject.Find("BossScreen");
        instance.bossScreen.SetActive(false);

        instance.mapInfoScreen = GameObject.Find("MapInfoScreen");
        instance.mapInfoScreen.SetActive(false);

        instance.storeInfoScreen = GameObject.Find("StoreInfoScreen");
        instance.storeInfoScreen.SetActive(false);

        instance.restore = GameObject.Find("Restore");
        instance.restore.SetActive(false);

        instance.shopScreen = GameObject.Find("ShopScreen");
        instance.shopScreen.SetActive(false);

        storeAnimation = GameObject.Find("StoreAnimation");
        storeAnimation.SetActive(false);

        instance.supportScreen = GameObject.Find("SupportScreen");
        instance.supportScreen.SetActive(false);

        instance.rateScreen = GameObject.Find("RateScreen");
        instance.rateScreen.SetActive(false);

        instance.dailyRewardScreen = GameObject.Find("DailyRewardScreen");
        DateTime now = DateTime.Now;
        DateTime yesterday = now.AddHours(-24);

        // The stored date has no time, so it parses as midnight of that day; the format must match
        // the one GetDailyPrize writes. A claim made today gives a midnight later than 24 hours
        // ago and hides the screen. A claim made on any earlier calendar day is older than 24
        // hours and shows it.
        var date = DateTime.ParseExact(prefs.GetDailyRewardLastDate(), "M/d/yyyy", CultureInfo.InvariantCulture);
        if (date >= yesterday)
        {
            instance.dailyRewardScreen.SetActive(false);
        }
        else
        {
            instance.ShowDailyRewardScreen();
        }

        instance.forkFightImage = GameObject.Find("ForkFightImage");
        // Loads the equipped tool's sprite from Resources using the path saved in userItem.
        instance.toolSprite = Resources.Load<Sprite>(userItem.toolPath);
        instance.toolImage.sprite = toolSprite;
        instance.toolImage.preserveAspect = true;
        instance.storeButton = GameObject.Find("StoreButton");

        instance.mainMenuScreen = GameObject.Find("MainMenuScreen");
        // gameStarted is an instance field that survives reloads, so the menu appears only when no
        // level was running when the scene reloaded.
        if (!instance.gameStarted)
        {
            // if game never started. First time screen..
            instance.mainMenuScreen.SetActive(true);
            // The intro animation runs once per process; later returns to the menu just show the
            // store button.
            if (!instance.isForkFightAnimated)
            {
                instance.storeButton.SetActive(false);
                // The title image starts 1000 units above its place and drops back in 0.2 seconds.
                // Store button, tool image and buttons follow through their own delayed
                // coroutines.
                var originalPos = forkFightImage.transform.position;
                instance.forkFightImage.transform.position = new Vector3(instance.forkFightImage.transform.position.x,
                    instance.forkFightImage.transform.position.y + 1000);
                SoundManager.instance.PlaySingle(Resources.Load("Sounds/swipe") as AudioClip);
                LeanTween.moveY(instance.forkFightImage, originalPos.y, 0.2f);
                instance.StartCoroutine(FadeImage(true));
                instance.StartCoroutine(WaitAndShowToolImage());
                instance.StartCoroutine(WaitAndShowButtons());
                instance.isForkFightAnimated = true;
            }
            else
            {
                instance.storeButton.SetActive(true);
            }
        }
        else
        {
            instance.mainMenuScreen.SetActive(false);
        }

        instance.levelText.text = "Level " + level;
        // Asks for InvokeGameLevel by name through StartCoroutine, which starts the board only
        // after the rest of InitLevel has run.
        instance.StartCoroutine("InvokeGameLevel");
    }

    public static void RevokeBoardAgain()
    {
        // `level` is one-based, so a value up to gameItem.Count has data at gameItem[level - 1].
        // Past the last level, control goes to StartGame, which opens the level map.
        if (level < gameItem.Count + 1)
        {
            instance.boardScript.SetupScene(gameItem[level - 1], userItem.toolPath);
        }
        else
        { 
            instance.StartCoroutine("StartGame");
        }
    }

    private void InvokeGameLevel()
    {
        // Clears gameOver and doingSetup before the board is built, so input and gameplay start
        // together.
        instance.gameOver = false;
        instance.doingSetup = false;
        RevokeBoardAgain();
    }

    /// <summary>
    /// Main Start game function in game-over screen
    /// </summary>
    public void StartGame()
    {
        // Same range check as RevokeBoardAgain: a valid level starts play, and a level past the
        // data opens the level map.
        if (level < gameItem.Count + 1)
        {
            if (prefs.GetMusicSettings())
            {
                SoundManager.instance.StopMusic();
            }
            instance.mainMenuScreen.SetActive(false);
            instance.SetGameStarted(true);
            instance.SetGameOver(false);
            SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
            // The analytics level name is the on-screen label, for example "Level 11".
            AnalyticsEvent.LevelStart(instance.levelText.text);

            // Starting a run from the menu restarts the interstitial count.
            instance.playedLevelCount = 0;
        }
        else
        {
            LevelScreen();
        }
    }

    /// <summary>
    /// The parameter hides the static field, so the assignment names the class to set the static
    /// `level`.
    /// </summary>
    public void StartFromLevel(int level)
    {
        GameManager.level = level;
        userItem.sessionScore = 0;
        StartGame();
    }

    private void FinalizeGame()
    {
        // Draws the continue offer or the final screen before the max score and leaderboards are
        // updated.
        instance.arrangeFinalScreen();


        if (userItem.sessionScore > userItem.maxScore)
        {
            userItem.maxScore = userItem.sessionScore;
        }
        try
        {
            // Leaderboard failures are swallowed so a missing Play Games session cannot block the
            // loss screens.
            GPGSController.instance.ReportScore2Leaderboard(userItem.sessionScore);
            GPGSController.instance.ReportLevel2Leaderboard(userItem.maxLevel);
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Parses "r,g,b,a" with each part 0..255, for example "255,128,0,255". Fewer than four parts
    /// or a value outside a byte throws.
    /// </summary>
    private Color32 GetColorFromString(string colorStr)
    {
        var colorArray = colorStr.Split(new char[] { ',' });
        return new Color32(byte.Parse(colorArray[0]), byte.Parse(colorArray[1]), byte.Parse(colorArray[2]), byte.Parse(colorArray[3]));
    }

    /// <summary>
    /// This function is responsible for adorning dot colors
    /// </summary>
    /// <param name="dots">
    /// Dots Object
    /// </param>
    private void arrangeDots(GameObject dots)
    {
        // Position inside the current group of five, from 1 to 5. For example, level 13 gives 3
        // and level 15 gives 5.
        var currentLevel = level % 5 == 0 ? 5 : level % 5;
        var images = dots.GetComponentsInChildren<Image>();
        foreach (var image in images)
        {
            // Each dot is numbered by the last character of its name. Dots up to the current
            // position take the level's font color and the loop stops at the first higher one. For
            // example, at position 3, dots 1 to 3 are colored.
            if (int.Parse(image.gameObject.name.Substring(image.gameObject.name.Length - 1)) <= currentLevel)
            {
                image.color = GetColorFromString(gameItem[level - 1].circle.part.fontColor);
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// After coming to the end of the game, this method is responsible for arranging the appropriate colors and texts
    /// Colors and Texts depend on level. 
    /// </summary>
    private void arrangeFinalScreen()
    {
        Debug.Log("arrangeFinalScreen : level : " + level + " gameItem.size : " + gameItem.Count);
        // Uses the same one-to-five position as arrangeDots.
        var currentLevel = GetCurrentLevel() % 5 == 0 ? 5 : GetCurrentLevel() % 5;
        // Show continue screen.
        if (!isContinued)
        {
            instance.failureContinueScreen.SetActive(true);
            var image = GameObject.Find("CurrentTargetImage").GetComponent<Image>();
            image.sprite = Resources.Load<Sprite>(gameItem[level - 1].circle.imagePath);
            instance.failureContinueScoreText.color = GetColorFromString(gameItem[level - 1].circle.part.buttonColor2);
            instance.failureContinueScoreText.text = "SCORE : " + userItem.sessionScore;
            instance.failureContinueLevelText.color = GetColorFromString(gameItem[level - 1].circle.part.fontColor);
            instance.failureContinueLevelText.text = gameItem[level - 1].circle.circleName.ToUpper() + " " + currentLevel;
            instance.failureContinueVideoButton.GetComponent<Image>().color = GetColorFromString(gameItem[level - 1].circle.part.buttonColor1);
            instance.failureContinueGoldButton.GetComponent<Image>().color = GetColorFromString(gameItem[level - 1].circle.part.buttonColor1);
            instance.failureNoThanksButton.GetComponentInChildren<Text>().color = GetColorFromString(gameItem[level - 1].circle.part.buttonColor2);
            // The gold button shows the current continue price, which ContinueWithGold raises
            // after each paid continue.
            instance.failureContinueGoldButton.transform.Find("GoldText").GetComponent<Text>().text = "" + instance.goldAmount;
            arrangeDots(GameObject.Find("DotsContinue"));
            instance.lastRoutine = instance.StartCoroutine(instance.ReloadFinalScreen());
        }
        else
        {
            instance.failureContinueScreen.SetActive(false);
            instance.failureFinalScreen.SetActive(true);
            var image = GameObject.Find("CurrentTargetImage").GetComponent<Image>();
            image.sprite = Resources.Load<Sprite>(gameItem[level - 1].circle.imagePath);
            instance.failureEndScoreText.color = GetColorFromString(gameItem[level - 1].circle.part.buttonColor2);
            instance.failureEndScoreText.text = "SCORE : " + userItem.sessionScore;
            instance.failureRestartGoldButton.GetComponent<Image>().color =
                GetColorFromString(gameItem[level - 1].circle.part.buttonColor1);
            instance.failureRestartButton.GetComponent<Image>().color =
                GetColorFromString(gameItem[level - 1].circle.part.buttonColor2);
            instance.failureEarnGoldButton.GetComponent<Image>().color =
                GetColorFromString(gameItem[level - 1].circle.part.buttonColor1);
            instance.failureRestartGoldButton.transform.Find("GoldText").GetComponent<Text>().text = "" + instance.goldAmount;
            // The final branch colors the header, buttons and dots from the level's part and loads
            // the button sprites from that part's finalImageFolderPath.
            instance.finalTotalAwardText.text = "" + GetTotalAward();
            var finalLevelText = GameObject.Find("FinalLevelText");
            finalLevelText.GetComponent<Text>().text =
                gameItem[level - 1].circle.circleName.ToUpper() + " " +
                (level % 5 == 0 ? 5 : level % 5);
            finalLevelText.GetComponent<Text>().color =
                GetColorFromString(gameItem[level - 1].circle.part.fontColor);
            var finalHeaderImage = GameObject.Find("FinalHeaderImage");
            finalHeaderImage.GetComponent<Image>().color =
                GetColorFromString(gameItem[level - 1].circle.part.headerBackgroundColor);
            arrangeDots(GameObject.Find("FinalDots"));
            instance.shopButton.GetComponent<Image>().sprite = Resources.Load<Sprite>(gameItem[level - 1].circle.part.finalImageFolderPath + "shopButton");
            instance.leaderBoardButton.GetComponent<Image>().sprite = Resources.Load<Sprite>(gameItem[level - 1].circle.part.finalImageFolderPath + "leaderBoardButton");
            instance.currentToolButton.GetComponent<Image>().sprite = Resources.Load<Sprite>(gameItem[level - 1].circle.part.finalImageFolderPath + "currentToolButton");
            instance.shareButton.GetComponent<Image>().sprite = Resources.Load<Sprite>(gameItem[level - 1].circle.part.finalImageFolderPath + "shareButton");
        }
    }

    /// <summary>
    /// We arrange final screen scores currently just after losing the game.
    /// </summary>
    public void GameOver()
    {
        // Uses MonoBehaviour.Invoke by name, so FinalizeGame runs after restartLevelDelay seconds
        // on this component.
        Invoke("FinalizeGame", restartLevelDelay);
    }

    /// <summary>
    /// Moving to next level makes necessary calculations about level
    /// </summary>
    public void MoveNextLevel()
    {
        // Counts toward the interstitial rule in Restart.
        instance.playedLevelCount++;
        Debug.Log("ANALYTICS " + level);
        AnalyticsEvent.LevelComplete(level);
        instance.mainMenuScreen.SetActive(false);

        if (userItem.sessionScore > userItem.maxScore)
        {
            userItem.maxScore = userItem.sessionScore;
        }

        // Saves progress before the delayed Restart, so a completed level's max score survives
        // even if the app closes during the delay.
        WriteUserItemsToFile();
        Invoke("Restart", levelStartDelay);
    }

    /// <summary>
    /// Restarts the current group of five from its first level. It rewinds `level` to the group
    /// boundary and clears the session score and continue state, resets the gold price from remote
    /// config, and reloads through Restart.
    /// </summary>
    public void RestartLevel()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        isContinued = false;
        // Stops the continue countdown so it cannot reopen the final screen after the restart.
        instance.StopCoroutine(instance.lastRoutine);
        userItem.sessionScore = 0;
        level -= level % 5 == 0 ? 5 : level % 5;
        instance.goldAmount = FirebaseController.instance.GetKeepPlayWithGoldAmount();
        Invoke("Restart", 0);

        // To prevent back screen getting opened. Not sure if it's happening or not..
        Action failureFinalScreenAction = () => instance.failureFinalScreen.SetActive(false);
        // Uses the Action overload defined below, which runs the lambda after half a second
        // through a coroutine.
        instance.Invoke(failureFinalScreenAction, 0.5f);
    }

    /// <summary>
    /// Restart game and load new scene
    /// </summary>
    public void Restart()
    {
        // Ads are skipped after no-banner has been granted. The first interstitial appears once
        // after the remote-configured number of levels; later ones follow every N completed
        // levels. For example, with N = 3, one appears at the third level since the last ad,
        // because the count resets after each.
        if (!prefs.GetNoBanner())
        {
            if (instance.playedLevelCount == FirebaseController.instance.GetFirstFullScreenLevel() && prefs.GetInterstitialAdShown() == 0)
            {
                AdmobController.instance.InterstitialShow();
                prefs.SetInterstitialAdShown(1);
                instance.playedLevelCount = 0;
            }
            else if (instance.playedLevelCount % FirebaseController.instance.GetInterstitialAdShowLevelCount() == 0 && instance.playedLevelCount != 0)
            {
                AdmobController.instance.InterstitialShow();
                instance.playedLevelCount = 0;
            }
        }
        // maxLevel + 1 == level holds only on the furthest level reached, so replays never trigger
        // these prompts. The rate screen is checked at three remote levels, the map info at 7 and
        // the store info at 2. Each of these panels leaves the scene loaded until its own button
        // moves on.
        if(userItem.maxLevel + 1 == FirebaseController.instance.GetRateScreenShowLevel1() && userItem.maxLevel + 1 == level)
        {
            instance.rateScreen.SetActive(true);
        }
        else if (userItem.maxLevel + 1 == FirebaseController.instance.GetRateScreenShowLevel2() && userItem.maxLevel + 1 == level)
        {
            instance.rateScreen.SetActive(true);
        }
        else if (userItem.maxLevel + 1 == FirebaseController.instance.GetRateScreenShowLevel3() && userItem.maxLevel + 1 == level)
        {
            instance.rateScreen.SetActive(true);
        }
        else if (userItem.maxLevel + 1 == 7 && userItem.maxLevel + 1 == level)
        {
            instance.mapInfoScreen.SetActive(true);
        }
        // This screen comes at the next level of land level. (2)
        else if (userItem.maxLevel + 1 == 2 && userItem.maxLevel + 1 == level)
        {
            instance.storeInfoScreen.SetActive(true);
        }
        else
        {
            // With no prompt due, the boss check decides between the boss preview and an immediate
            // reload.
            instance.BossScreenShow();
        }
    }



    /// <summary>
    /// If it's the boss, show boss screen at next stage.
    /// </summary>
    public void BossScreenShow()
    {
        // Shows a preview at each five-level boundary (5, 10, ...) when this is the furthest
        // level, progress exists and a next level is defined. gameItem[level] is the next level's
        // data because the list is zero-based. For example, after level 10 it shows level 11's
        // circle.
        if (isBossScreenShown == false && (level % 5 == 0) && (userItem.maxLevel <= level) && (level < gameItem.Count) && (userItem.maxLevel != 0))
        {
            instance.bossScreen.SetActive(true);
            isBossScreenShown = true;
            var bossImage = GameObject.Find("BossImage");
            var image = bossImage.GetComponent<Image>();
            image.sprite = Resources.Load(gameItem[level].circle.imagePath, typeof(Sprite)) as Sprite;
        }

        else
        {
            // Leaving a boundary level re-arms the preview for the next boundary.
            if (level % 5 != 0)
            {
                isBossScreenShown = false;
            }
            SceneManager.LoadScene("MainGameScene");
        }
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/newTargetArrival") as AudioClip);
    }

    public void GoForIt()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        instance.bossScreen.SetActive(false);
        // Reloading the scene runs InitLevel, which moves to the next level.
        SceneManager.LoadScene("MainGameScene");
    }

    /// <summary>
    /// if existing unity add is not discoverable for X time, handle exception and continue game without Ad.
    /// </summary>
    public void ContinueWithVideo()
    {
        try
        {
            SoundManager.instance.StopSingle();
            SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);

            // Asks AdmobController for a rewarded video tagged CONTINUE; the ad or play call may
            // throw, and that is ignored here.
            AdmobController.instance.ShowRewardBasedVideo(RewardType.CONTINUE);
        }
        catch (Exception e)
        {

        }
    }

    public void DailyRewardVideo()
    {
        try
        {
            SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
            AdmobController.instance.ShowRewardBasedVideo(RewardType.DAILY_REWARD_PRIZE);
        }
        catch (Exception e)
        {

        }
    }

    /// <summary>
    /// Keep playing if we watch video.
    /// keepPlay : KeepPlay_RV 
    /// </summary>
    public void ContinueAfterVideo()
    {
        try
        {
            // Marks the run as continued so the next loss skips the offer. Hiding the continue
            // screen also makes the running countdown do nothing, because it checks that screen's
            // active state.
            isContinued = true;
            instance.failureContinueScreen.SetActive(false);
            // SetGameOver(false) also resumes all paused LeanTween animations.
            instance.SetGameOver(false);

            AnalyticsEvent.Custom("KeepPlay_RV",
                new Dictionary<string, object>()
                {
                    {"watch_count", 1}
                });
        }
        catch (Exception e)
        {

        }
    }

    /// <summary>
    /// get prize instead of continuing game after video
    /// </summary>
    public void GetPrizeWithVideo()
    {
        try
        {
            SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
            AdmobController.instance.ShowRewardBasedVideo(RewardType.RESTART_PRIZE);
        }
        catch (Exception e)
        {

        }
    }

    public void GetPrizeFromStoreWithVideo()
    {
        try
        {
            SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
            AdmobController.instance.ShowRewardBasedVideo(RewardType.STORE_GOLD_PRIZE);
        }
        catch (Exception e)
        {

        }
    }

    public void WatchVideo()
    {
        try
        {
            SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
            AdmobController.instance.ShowRewardBasedVideo(RewardType.STORE_VIDEO_PRIZE);
        }
        catch (Exception e)
        {

        }
    }

    /// <summary>
    /// Get prize and end game instead of continuing
    /// </summary>
    public void GetPrizeAfterVideo()
    {
        // The 50 gold reward is saved before any UI work, so an exception in the animation cannot
        // lose it.
        userItem.totalAward += 50;
        WriteUserItemsToFile();

        try
        {
            isContinued = true;
            // Stops the countdown so it cannot call arrangeFinalScreen again while the award
            // animates.
            instance.StopCoroutine(instance.lastRoutine);
            var awardImage = failureFinalScreen.transform.Find("GameHeader").transform.Find("AwardImage").gameObject;
            var awardText = awardImage.transform.Find("FinalTotalAwardText").gameObject;
            // Scales the award icon and text to 1.1 over 0.25 seconds; BackToPrevious returns them
            // to 1 afterwards.
            LeanTween.scale(awardText, new Vector3(1.1f, 1.1f, 0), 0.25f);
            LeanTween.scale(awardImage, new Vector3(1.1f, 1.1f, 0), 0.25f);
            SoundManager.instance.PlaySingle("coin");
            instance.totalAwardText.text = "" + GetTotalAward();
            instance.awardText.text = "" + GetTotalAward();
            instance.finalTotalAwardText.text = "" + GetTotalAward();
            StartCoroutine(BackToPrevious(awardImage, awardText));

            AnalyticsEvent.Custom("GameEnding_RV",
                new Dictionary<string, object>()
                {
                    {"watch_count", 1}
                });
        }
        catch (Exception e)
        {

        }
    }

    public void GetPrizeStoreAfterVideo()
    {
        // Same 50 gold reward as after a loss, animated on the main menu's award display instead.
        userItem.totalAward += 50;
        WriteUserItemsToFile();


        try
        {
            var awardImage = instance.mainMenuScreen.transform.Find("AwardImage").gameObject;
            var awardText = awardImage.transform.Find("AwardText").gameObject;
            LeanTween.scale(awardText, new Vector3(1.1f, 1.1f, 0), 0.25f);
            LeanTween.scale(awardImage, new Vector3(1.1f, 1.1f, 0), 0.25f);
            SoundManager.instance.PlaySingle("coin");
            instance.totalAwardText.text = "" + GetTotalAward();
            instance.awardText.text = "" + GetTotalAward();
            instance.finalTotalAwardText.text = "" + GetTotalAward();
            StartCoroutine(BackToPrevious(awardImage, awardText));

            AnalyticsEvent.Custom("Store_Gold_RV",
                new Dictionary<string, object>()
                {
                    {"watch_count", 1}
                });
        }
        catch (Exception e)
        {

        }
    }

    public void WatchAfterVideo()
    {
        // Counts the rewarded store video, then AdjustTabs refreshes its video tab.
        prefs.IncreaseWatchedVideoCount();
        AdjustTabs.instance.SetVideoIsPopulated(false);
        AdjustTabs.instance.VideoClicked();

        AnalyticsEvent.Custom("Store_Fork_RV",
                new Dictionary<string, object>()
                {
                    {"watch_count", 1}
                });
    }

    public void ContinueWithGold()
    {
        // Without enough gold the shop opens instead of continuing.
        if (userItem.totalAward >= instance.goldAmount)
        {
            SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
            userItem.totalAward -= instance.goldAmount;
            WriteUserItemsToFile();
            instance.failureFinalScreen.SetActive(false);
            instance.failureContinueScreen.SetActive(false);
            instance.totalAwardText.text = "" + instance.GetTotalAward();
            // With base price K from remote config, the price goes K, 2K, 3K and then stays. Once
            // it reaches 3K, the restart-gold button is hidden. For example, with K = 100,
            // continues cost 100, 200, then 300.
            if (instance.goldAmount < FirebaseController.instance.GetKeepPlayWithGoldAmount() * 3)
            {
                instance.goldAmount += FirebaseController.instance.GetKeepPlayWithGoldAmount();
            }
            else
            {
                instance.failureRestartGoldButton.gameObject.SetActive(false);
            }
            instance.failureRestartGoldButton.transform.Find("GoldText").GetComponent<Text>().text = "" + goldAmount;
            instance.SetGameOver(false);
            isContinued = true;
            try
            {
                // lastRoutine may be null if no countdown has started; the exception is ignored.
                instance.StopCoroutine(instance.lastRoutine);
            }
            catch (Exception e)
            {

            }

            SoundManager.instance.StopSingle();
            AnalyticsEvent.Custom("KeepPlay_sp",
                new Dictionary<string, object>()
                {
                    {"watch_count", 1}
                });
        }
        else
        {
            instance.ShopScreen();
        }
    }

    /// <summary>
    /// Just continue game since admob not discoverable for X time. no prize.
    /// </summary>
    public void ContinueAfterVideoLeft()
    {
        try
        {
            // Marks the run continued and builds the loss screens at once, so arrangeFinalScreen
            // takes its final-screen branch.
            isContinued = true;
            Invoke("FinalizeGame", 0);
        }
        catch (Exception e)
        {

        }
    }

    public void Quit()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        FlushGameSettings();
        if (prefs.GetMusicSettings())
        {
            SoundManager.instance.PlayMusic();
        }
    }

    /// <summary>
    /// Returns to the main menu. Loading the scene is put off by one frame, while flags, session
    /// score, gold price, interstitial count and `level` are reset at once. Setting doingSetup also
    /// stops Update from handling input until the reload finishes.
    /// </summary>
    private static void FlushGameSettings()
    {
        instance.StartCoroutine(instance.MainScreenLoader());
        instance.SetGameStarted(false);
        instance.SetGameOver(true);
        instance.doingSetup = true;

        if (userItem.sessionScore > userItem.maxScore)
        {
            userItem.maxScore = userItem.sessionScore;
        }

        instance.failureContinueScreen.SetActive(false);
        instance.failureFinalScreen.SetActive(false);
        instance.quitScreen.SetActive(false);
        // Sends the quit prompt to the back of its siblings so it cannot cover the menu on return.
        instance.quitScreen.transform.SetAsFirstSibling();
        userItem.sessionScore = 0;
        instance.goldAmount = FirebaseController.instance.GetKeepPlayWithGoldAmount();
        instance.playedLevelCount = 0;
        // Same group-of-five rounding as Awake, based on the saved max level.
        level = prefs.GetMaxLevel() - prefs.GetMaxLevel() % 5;
        isContinued = false;

        if (instance.gameStarted)
            instance.mainMenuScreen.SetActive(false);
        else
        {
            instance.mainMenuScreen.SetActive(true);
            if (prefs.GetMusicSettings())
            {
                SoundManager.instance.PlayMusic();
            }
        }
        WriteUserItemsToFile();
    }


    /// <summary>
    /// Might before starting game, but might cause TTI times high. ( a couple of seconds)
    /// </summary>
    /// <returns></returns>
    IEnumerator MainScreenLoader()
    {
        // Waits one frame so the flag changes made by FlushGameSettings are in place before the
        // scene is replaced.
        yield return null;
        SceneManager.LoadScene("MainGameScene");
    }

    public void ApplicationContinue()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        // Closing the quit prompt clears gameOver, which resumes paused tweens and gameplay.
        instance.SetGameOver(false);
        instance.quitScreen.SetActive(false);
    }

    /// <summary>
    /// Exit from current screen
    /// </summary>
    public void ExitToMenu()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        instance.quitScreen.SetActive(true);
        // Sets gameOver directly so gameplay pauses while the prompt is open.
        instance.gameOver = true;
        instance.quitScreen.transform.SetAsLastSibling();
    }

    public void ExitToMenuWithoutQuit()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        FlushGameSettings();
        if (prefs.GetMusicSettings())
        {
            SoundManager.instance.PlayMusic();
        }
    }

    public void SettingsScreen()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        instance.settingsScreen.SetActive(true);
        instance.settingsScreen.transform.SetAsLastSibling();
    }

    public void ExitFromShopScreen()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        // Returns to play only when a level is behind the panel, shown by the main menu being
        // hidden.
        if (!instance.mainMenuScreen.activeSelf)
        {
            instance.SetGameStarted(true);
        }
        instance.shopScreen.SetActive(false);
    }

    public void ExitFromSettingsScreen()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        if (!instance.mainMenuScreen.activeSelf)
        {
            instance.SetGameStarted(true);
        }
        instance.settingsScreen.SetActive(false);
    }

    public void ExitFromRateScreen()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        instance.SetGameOver(false);
        instance.rateScreen.SetActive(false);
        // Restart left the scene loaded to show the rate prompt, so closing it performs the reload
        // that moves to the next level.
        SceneManager.LoadScene("MainGameScene");
    }

    public void ExitFromSupportScreen()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        instance.supportScreen.SetActive(false);
        // From the menu, support returns to settings. Otherwise it was opened by RateUs during a
        // level change and must reload the scene to continue.
        if (instance.mainMenuScreen.activeSelf)
        {
            instance.settingsScreen.SetActive(true);
        }
        else
        {
            SceneManager.LoadScene("MainGameScene");
        }
    }

    public void ExitFromStoreScreen()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        if (!instance.mainMenuScreen.activeSelf)
        {
            instance.SetGameStarted(true);
        }
        instance.storeScreen.SetActive(false);
        // The banner hidden by StoreScreen comes back when the store closes.
        AdmobController.instance.BannerShow();
    }

    public void ShopScreen()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        // Marks no level as running so the outside-click check in Update can close the shop.
        instance.SetGameStarted(false);
        instance.shopScreen.SetActive(true);
        instance.shopScreen.transform.SetAsLastSibling();
    }

    /// <summary>
    /// Static function for setting store screen
    /// </summary>
    public void StoreScreen()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);

        AdmobController.instance.BannerHide();
        instance.storeScreen.SetActive(true);
        instance.storeScreen.transform.SetAsLastSibling();
    }

    public void LeaderboardScreen()
    {
        try
        {
            SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
            GPGSController.instance.ShowLeaderboard();
        }
        catch (Exception e)
        {

        }
    }

    public void SupportScreen()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        instance.supportScreen.SetActive(true);
        instance.supportScreen.transform.SetAsLastSibling();
    }

    public void LevelScreen()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        instance.SetGameStarted(false);
        // Moved to the top of its siblings before being shown.
        instance.levelScreen.transform.SetAsLastSibling();
        instance.levelScreen.SetActive(true);
        instance.mainMenuScreen.SetActive(false);

        AdmobController.instance.BannerHide();
        if (prefs.GetMusicSettings())
        {
            SoundManager.instance.PlayMusic();
        }
    }


    public void RestartScreen()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        SoundManager.instance.StopSingle();
        instance.StopCoroutine(instance.lastRoutine);
        isContinued = true;
        // Guarded so repeated "no thanks" taps schedule GameOver only once per level.
        if (!instance.isNoThanksPressed)
        {
            instance.GameOver();
            instance.isNoThanksPressed = true;
        }
    }

    /// <summary>
    /// Show Daily reward screen for three days
    /// </summary>
    private void ShowDailyRewardScreen()
    {
        // One-based count of daily claims; values above 3 use the third frame as the current day.
        int activeFrameNumber = prefs.GetDailyRewardDayCount();

        var frame1 = GameObject.Find("Frame1");
        var frame2 = GameObject.Find("Frame2");
        var frame3 = GameObject.Find("Frame3");
        SetDailyChest(activeFrameNumber, frame1);
        SetDailyChest(activeFrameNumber, frame2);
        SetDailyChest(activeFrameNumber, frame3);
        dailyRewardScreen.SetActive(true);

        // Uses the same 9:16 check as InitLevel; on other ratios the reward layout is scaled to
        // 90%.
        if (Screen.width * 1.0 / Screen.height * 1.0 != 0.5625)
        {
            var layout = dailyRewardScreen.transform.Find("Layout");
            layout.transform.GetComponent<RectTransform>().localScale = new Vector2(0.9f, 0.9f);
        }
        dailyRewardScreen.transform.SetAsLastSibling();

        var activeFrame = activeFrameNumber == 1 ? frame1 : (activeFrameNumber == 2 ? frame2 : frame3);
        StartCoroutine(AnimateChest(activeFrame));
    }

    IEnumerator AnimateChest(GameObject activeFrame)
    {
        var closedChest = activeFrame.transform.Find("ClosedChest").gameObject;
        var openedChest = activeFrame.transform.Find("OpenedChest").gameObject;
        // The chest of the current day opens one second after the screen appears, together with a
        // sound.
        yield return new WaitForSeconds(1);
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/tada") as AudioClip);
        closedChest.SetActive(false);
        openedChest.SetActive(true);
    }

    /// <summary>
    /// Sets up one of the three reward frames, named "Frame1" to "Frame3". Only the frame for the
    /// current day (capped at 3) has its mask removed, and every chest starts closed. After day 3
    /// the day labels move forward. For example, on day 5 the frames show days 3, 4 and 5.
    /// </summary>
    private void SetDailyChest(int dayCount, GameObject frame)
    {
        var closed = frame.transform.Find("ClosedChest").gameObject;
        var opened = frame.transform.Find("OpenedChest").gameObject;
        var day = frame.transform.Find("Day").gameObject;
        var goldAmount = frame.transform.Find("GoldAmount").Find("Text").gameObject;
        var mask = frame.transform.Find("Mask").gameObject;
        if (frame.transform.name.Contains((dayCount > 3 ? 3 : dayCount) + ""))
        {
            closed.SetActive(true);
            opened.SetActive(false);
            mask.SetActive(false);
        }
        else
        {
            closed.SetActive(true);
            opened.SetActive(false);
        }
        if (dayCount > 3)
        {
            day.GetComponent<Text>().text =
                "" + (dayCount - (3 - Int32.Parse(frame.name.Substring(frame.name.Length - 1))));
            // On day 4 the first frame stands for day 2, the 100 gold tier; every other frame
            // after day 3 shows 150. This matches the amounts in GetDailyPrize.
            if (dayCount == 4 && Int32.Parse(frame.name.Substring(frame.name.Length - 1)) == 1)
            {
                goldAmount.GetComponent<Text>().text = "100";
            }
            else
            {
                goldAmount.GetComponent<Text>().text = "150";
            }
        }
    }

    /// <summary>
    /// Share final score
    /// </summary>
    public void ShareText()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        // isProcessing blocks a second share sheet until the app regains focus.
        if (!instance.isProcessing)
            instance.StartCoroutine(instance.ShareTextInAndroid());
    }

    /// <summary>
    /// Share on screen text
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShareTextInAndroid()
    {
        string shareSubject = "I challenge you to beat my new score in Fork Fight.";
        string shareMessage = "My New Score : " + userItem.sessionScore + " Dare To Beat Me?\nhttp://forkfight.example/share";

        instance.isProcessing = true;

        // The Android intent is built only on device; in the editor the coroutine just waits for
        // focus.
        if (!Application.isEditor)
        {
            //create intent object
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            //set data
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), shareSubject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage);
            //get unity player
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            //create Chooser object
            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share your new score");
            //start activity
            currentActivity.Call("startActivity", chooser);
        }

        // Focus comes back when the share sheet closes, and only then is a new share allowed.
        yield return new WaitUntil(() => instance.isFocus);
        instance.isProcessing = false;
    }

    private void OnApplicationFocus(bool focus)
    {
        instance.isFocus = focus;
    }

    /// <summary>
    /// Give daily reward after unlocked pop-up closed. 
    /// </summary>
    public void GiveDailyPrize()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        instance.GetDailyPrize(1);
    }

    /// <summary>
    /// Give prize after reward video watched
    /// </summary>
    public void GiveDailyPrizeAfterVideo()
    {
        instance.GetDailyPrize(2);
    }

    /// <summary>
    /// Increase Gold amount based on coefficient ( 1 or 2 - mind if watched advertisement )
    /// </summary>
    /// <param name="coefficient"></param>
    public void GetDailyPrize(int coefficient)
    {
        try
        {
            // Base gold is 50 on day 1, 100 on day 2 and 150 from day 3 on, multiplied by the
            // coefficient. For example, day 2 after a video gives 100 × 2 = 200.
            userItem.totalAward += ((prefs.GetDailyRewardDayCount() >= 3 ? 150 : (prefs.GetDailyRewardDayCount() == 2 ? 100 : 50)) * coefficient);
            WriteUserItemsToFile();
            var awardImage = mainMenuScreen.transform.Find("AwardImage").gameObject;
            var awardText = awardImage.transform.Find("AwardText").gameObject;
            LeanTween.scale(awardText, new Vector3(1.1f, 1.1f, 0), 0.25f);
            LeanTween.scale(awardImage, new Vector3(1.1f, 1.1f, 0), 0.25f);
            SoundManager.instance.PlaySingle("coin");
            awardText.GetComponent<Text>().fontStyle = FontStyle.Bold;

            instance.totalAwardText.text = "" + GetTotalAward();
            instance.awardText.text = "" + GetTotalAward();
            instance.finalTotalAwardText.text = "" + GetTotalAward();
            prefs.SetDailyRewardDayCount(prefs.GetDailyRewardDayCount() + 1);
            // Written in the same "M/d/yyyy" invariant format that InitLevel parses; a different
            // format would make ParseExact throw on the next load.
            prefs.SetDailyRewardLastDate(DateTime.Now.ToString("M/d/yyyy", CultureInfo.InvariantCulture));
            instance.dailyRewardScreen.SetActive(false);

            StartCoroutine(BackToPrevious(awardImage, awardText));
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    IEnumerator BackToPrevious(GameObject coin, GameObject text)
    {
        // Waits for the 0.25 second grow tween, then shrinks both objects back to normal size.
        yield return new WaitForSeconds(0.25f);
        text.GetComponent<Text>().fontStyle = FontStyle.Normal;
        LeanTween.scale(text, new Vector3(1f, 1f, 0), 0.25f);
        LeanTween.scale(coin, new Vector3(1f, 1f, 0), 0.25f);
    }

    /// <summary>
    /// Boss prize screen. Show related resources
    /// </summary>
    /// <param name="prizePath">
    /// Image path
    /// </param>
    /// <param name="name">
    /// tool name
    /// </param>
    public void PrizeScreen(string prizePath, string name)
    {
        instance.prizeScreen.SetActive(true);
        instance.prizeScreen.transform.SetAsLastSibling();

        var prizeImage = GameObject.Find("PrizeImage");
        var image = prizeImage.GetComponent<Image>();
        image.sprite = Resources.Load(prizePath, typeof(Sprite)) as Sprite;
        image.preserveAspect = true;
        // Stored so GivePrize and UsePrize can add and equip the same tool.
        instance.bossToolPath = prizePath;
        instance.bossToolName = name;
        GivePrize();
    }

    /// <summary>
    /// Give prize after boss ends. Check whether player has before or not.
    /// </summary>
    private void GivePrize()
    {
        // Adds the boss tool only if the player does not own it yet, so repeat wins do not add
        // duplicates.
        if (!userItem.IsToolInList(instance.bossToolName))
        {
            try
            {
                userItem.AddNewToolToList(instance.bossToolName, instance.bossToolPath);
                WriteUserItemsToFile();
            }
            catch (Exception e)
            {

            }
        }
    }

    public void UsePrize()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        if (userItem.IsToolInList(bossToolName))
        {
            try
            {
                // Equips the prize tool, then moves on through the same path as a completed level.
                userItem.toolPath = instance.bossToolPath;
                WriteUserItemsToFile();
                instance.prizeScreen.SetActive(false);
                MoveNextLevel();
            }
            catch (Exception e)
            {

            }
        }
    }

    public void RateUs()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        // Ratings of three or more stars open the store page and reload the scene. Lower ratings
        // open the support form, whose exit reloads the scene instead.
        if (rateStarCount >= 3)
        {
            Application.OpenURL("market://details?id=com.example.forkfight");
            SceneManager.LoadScene("MainGameScene");
        }
        else
        {
            instance.supportScreen.SetActive(true);

        }
        instance.rateScreen.SetActive(false);
    }

    public void RestoreButtonClicked()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
    } 

    public void BuyButtonClicked()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
    }

    /// <summary>
    /// Call this function every time if you feel the game once ends
    /// </summary>
    /// <returns></returns>
    IEnumerator ReloadFinalScreen()
    {
        Debug.Log("Starting " + Time.time);
        // Ten-second window for the continue offer. If the offer is still open when it ends, the
        // run counts as declined and arrangeFinalScreen redraws as the final screen.
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/countdown") as AudioClip);
        yield return new WaitForSeconds(10);
        if (instance.failureContinueScreen.activeSelf)
        {
            isContinued = true;
            instance.isNoThanksPressed = true;
            SoundManager.instance.StopSingle();
            arrangeFinalScreen();
        }
    }

    /// <summary>
    /// Animation to be discussed.. spineable ?
    /// </summary>
    /// <param name="fadeAway"></param>
    /// <returns></returns>
    IEnumerator FadeImage(bool fadeAway)
    {
        // Shows the store button half a second into the title animation.
        yield return new WaitForSeconds(0.5f);
        storeButton.SetActive(true);
    }

    IEnumerator WaitAndShowToolImage()
    {
        // Hidden by zero alpha, placed at world y = 0 after 0.3 seconds, then shown and moved back
        // up to its place in 0.2 seconds.
        toolImage.color = new Color(1, 1, 1, 0);
        yield return new WaitForSeconds(0.3f);
        var pos = toolImage.transform.position;
        toolImage.transform.position = new Vector3(pos.x, 0, 0);
        toolImage.color = new Color(1, 1, 1, 1);
        LeanTween.moveY(toolImage.gameObject, pos.y, 0.2f);
    }

    IEnumerator WaitAndShowButtons()
    {
        var playButton = GameObject.Find("PlayButton");
        var leaderBoardButton = GameObject.Find("MainLeaderBoardButton");
        var shopButton = GameObject.Find("MainShopButton");
        var playText = GameObject.Find("PlayText");
        playText.SetActive(false);
        playButton.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        leaderBoardButton.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        shopButton.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        yield return new WaitForSeconds(0.6f);
        var posL = leaderBoardButton.transform.position;
        // The side buttons start 250 units outside their places and slide in over 0.2 and 0.25
        // seconds once they become visible.
        leaderBoardButton.transform.position = new Vector3(posL.x - 250, posL.y, 0);
        var posS = shopButton.transform.position;
        shopButton.transform.position = new Vector3(posS.x + 250, posS.y, 0);
        playButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        leaderBoardButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        shopButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        playText.SetActive(true);
        LeanTween.moveX(leaderBoardButton.gameObject, posL.x, 0.2f);
        LeanTween.moveX(shopButton.gameObject, posS.x, 0.25f);
    }

    public void SendEmail()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        var subject = GameObject.Find("Subject");
        var email = GameObject.Find("Email");
        string mailto = "support@forkfight.example";
        string subj = MyEscapeURL("Support Message For ForkFight");
        // The body carries the device model, the OS, the reply address and the user's message from
        // the support form's input fields.
        string body = MyEscapeURL("SUPPORT MESSAGE FOR FORKFIGHT\n\n--------------------------------" + "\nPlease Do not Modify This" + "\nModel: " + SystemInfo.deviceModel + "\nOS: " + SystemInfo.operatingSystem + "\nReply Email : " + email.GetComponent<InputField>().text + "\n--------------------------------\n" + subject.GetComponent<InputField>().text);
        Application.OpenURL("mailto:" + mailto + "?subject=" + subj + "&body=" + body);
    }

    public void GrantCredits(int credits)
    {
        // Any credit grant also removes banners.
        GrantNoBanner();
        userItem.totalAward += credits;
        WriteUserItemsToFile();
        instance.totalAwardText.text = "" + GetTotalAward();
        instance.awardText.text = "" + GetTotalAward();
        instance.finalTotalAwardText.text = "" + GetTotalAward();
        Debug.Log("You received " + credits + " Credits!");
    }

    public void GrantNoBanner()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        prefs.SetNoBanner(true);
        AdmobController.instance.BannerHide();
        Debug.Log("You received No Banner!");
    }

    private string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public void NoThanks()
    {
        SoundManager.instance.PlaySingle(Resources.Load("Sounds/button") as AudioClip);
        // Skips equipping the prize; GivePrize has already added the tool to the list.
        instance.prizeScreen.SetActive(false);
        MoveNextLevel();
    }

    public void IncreaseTotalAward()
    {
        // Changes only the in-memory userItem; it is saved with the next WriteUserItemsToFile,
        // which stores the whole userItem.
        userItem.totalAward += 5;
    }

    public int GetTotalAward()
    {
        return userItem.totalAward;
    }

    public int GetMaxScore()
    {
        return userItem.maxScore;
    }

    /// <summary>
    /// increase current session score
    /// </summary>
    public void IncreaseSessionScore()
    {
        userItem.sessionScore++;
    }

    public int GetSessionScore()
    {
        return userItem.sessionScore;
    }

    public bool IsDoingSetup()
    {
        return doingSetup;
    }

    public bool IsGameOver()
    {
        return gameOver;
    }

    public static int GetPartCount()
    {
        return partList.Count;
    }

    public void SetGameOver(bool over)
    {
        gameOver = over;
        // Clearing gameOver also resumes every LeanTween animation paused elsewhere.
        if (!gameOver)
            ResumeTweening();
    }

    public void ResumeTweening()
    {
        LeanTween.resumeAll();
    }

    public void SetGameStarted(bool start)
    {
        instance.gameStarted = start;
    }

    public bool IsGameStarted()
    {
        return instance.gameStarted;
    }

    /// <summary>
    /// Get current game item from circle model
    /// </summary>
    /// <returns>Game Item</returns>
    public static GameItem GetCurrentGameItem()
    {
        // Relies on `level` being at least 1, as set by InitLevel, to index the one-based level.
        return (gameItem.Capacity > 0 ? gameItem[level - 1] : null);
    }

    public static Animation GetCurrentAnimation()
    {
        // Matches the current level's animationName against the loaded animations; returns null
        // when no name matches.
        return levelAnimationList.Find(x => x.animationName == GetCurrentGameItem().animationName);
    }

    /// <summary>
    /// Delayed call that takes a delegate, unlike MonoBehaviour.Invoke which takes a method name.
    /// The returned Coroutine can be passed to StopCoroutine to cancel it.
    /// </summary>
    public Coroutine Invoke(Action action, float time)
    {
        return StartCoroutine(InvokeImpl(action, time));
    }

    private IEnumerator InvokeImpl(Action action, float time)
    {
        yield return new WaitForSeconds(time);
        action.Invoke();
    }

    /// <summary>
    /// Write preferences..
    /// </summary>
    public static void WriteUserItemsToFile()
    {
        // Hands the whole userItem to prefs.SetUserItem; nothing is written to a file directly
        // here.
        prefs.SetUserItem(userItem);
    }

    /// <summary>
    /// Get Current Level. 
    /// </summary>
    /// <returns></returns>
    public static int GetCurrentLevel()
    {
        return level;
    }

    /**
     * READ MODELS METHODS BELOW
     **/
    /// <summary>
    /// Load Parts data from json
    /// path : Assets/Resources/Files/parts.json
    /// </summary>
    /// Json data is in SimpleJson
    private void LoadPartsJson()
    {
        // Gives "Files/parts", a Resources path without extension. A missing asset returns null,
        // and reading its text throws.
        string path = Path.Combine("Files/", "parts");
        var textAsset = Resources.Load<TextAsset>(path);
        string jsonRead = textAsset.text;
        JSONNode node = JSON.Parse(jsonRead);
        JSONNode parts = node["parts"];
        for (int i = 0; i < parts.Count; i++)
        {
            var part = new PartItem();
            part.partName = parts[i]["partName"].Value;
            part.headerBackgroundColor = parts[i]["headerBackgroundColor"].Value;
            part.knifeColor = parts[i]["knifeColor"].Value;
            part.buttonColor1 = parts[i]["buttonColor1"].Value;
            part.buttonColor2 = parts[i]["buttonColor2"].Value;
            part.fontColor = parts[i]["fontColor"].Value;
            part.backgroundImagePath = parts[i]["backgroundImagePath"].Value;
            part.ribbonImagePath = parts[i]["ribbonImagePath"].Value;
            part.scoreColor = parts[i]["scoreColor"].Value;
            part.finalImageFolderPath = parts[i]["finalImageFolderPath"].Value;

            partList.Add(part);
        }
    }

    /// <summary>
    /// Load Circle data from json
    /// path : Assets/Resources/Files/circles.json
    /// </summary>
    /// Json data is in SimpleJson
    private void LoadCirclesJson()
    {
        string path = Path.Combine("Files/", ("circles"));
        var textAsset = Resources.Load<TextAsset>(path);
        string jsonRead = textAsset.text;
        JSONNode node = JSON.Parse(jsonRead);
        JSONNode circles = node["circles"];
        for (var i = 0; i < circles.Count; i++)
        {
            var circle = new CircleItem();
            circle.circleName = circles[i]["circleName"].Value;
            // Links the circle to its part by name; an unknown name leaves part null, and the
            // color parsing on the loss screens would then fail.
            circle.part = partList.Find(x => x.partName == circles[i]["part"].Value);
            circle.circlePath = circles[i]["circlePath"].Value;
            circle.imagePath = circles[i]["imagePath"].Value;
            circle.soundFolder = circles[i]["soundFolder"].Value;
            circle.materialPath = circles[i]["materialPath"].Value;
            circle.colliderType = circles[i]["colliderType"].Value;
            circle.colliderPosX = circles[i]["colliderPosX"].AsFloat;
            circle.colliderPosY = circles[i]["colliderPosY"].AsFloat;
            circle.awardPosX = circles[i]["awardPosX"].AsFloat;
            circle.awardPosY = circles[i]["awardPosY"].AsFloat;
            circle.chipPos = circles[i]["chipPos"].AsFloat;
            circle.chipColor1R = circles[i]["chipColor1R"].AsInt;
            circle.chipColor1G = circles[i]["chipColor1G"].AsInt;
            circle.chipColor1B = circles[i]["chipColor1B"].AsInt;
            circle.chipColor2R = circles[i]["chipColor2R"].AsInt;
            circle.chipColor2G = circles[i]["chipColor2G"].AsInt;
            circle.chipColor2B = circles[i]["chipColor2B"].AsInt;
            circleList.Add(circle);
        }
    }

    /// <summary>
    /// Load Game Item data from json
    /// path : Assets/Resources/Files/levels.json
    /// </summary>
    /// Json data is in SimpleJson
    private void LoadGameItemJson()
    {
        string path = Path.Combine("Files/", "levels");
        var textAsset = Resources.Load<TextAsset>(path);
        string jsonRead = textAsset.text;
        JSONNode node = JSON.Parse(jsonRead);
        JSONNode levels = node["levels"];
        for (var i = 0; i < levels.Count; i++)
        {
            var item = new GameItem();
            // Links the level to its circle by name; the order of the levels array sets the level
            // numbers.
            item.circle = circleList.Find(x => x.circleName == levels[i]["circleName"].Value);
            item.awardPath = levels[i]["awardPath"].Value;
            item.animationName = levels[i]["animationName"].Value;
            item.levelTargetPoint = levels[i]["levelTargetPoint"].AsInt;
            item.enemyCount = levels[i]["enemyCount"].AsInt;
            item.awardCount = levels[i]["awardCount"].AsInt;
            gameItem.Add(item);
        }
    }

    /// <summary>
    /// Load Animation List data from json
    /// path : Assets/Resources/Files/animations.json
    /// </summary>
    /// Json data is in SimpleJson
    private void LoadAnimationListJson()
    {
        string path = Path.Combine("Files/", "animations");
        var textAsset = Resources.Load<TextAsset>(path);
        string jsonRead = textAsset.text;
        JSONNode node = JSON.Parse(jsonRead);
        JSONNode animations = node["animations"];
        for (var i = 0; i < animations.Count; i++)
        {
            var animation = new Animation();
            animation.animationName = animations[i]["animationName"].Value;
            JSONNode lines = animations[i]["list"];
            animation.list = new List<AnimationLine>();
            for (var j = 0; j < lines.Count; j++)
            {
                // "f" means a forward rotation axis; any other value means back.
                Vector3 direction = (lines[j]["direction"].Value == "f" ? Vector3.forward : Vector3.back);
                float angle = lines[j]["angle"].AsFloat;
                float time = lines[j]["time"].AsFloat;
                var tweenTypeName = lines[j]["tweenType"].Value;
                // The name must match a LeanTweenType member exactly, since Enum.Parse is
                // case-sensitive here and throws on unknown names.
                LeanTweenType tweenType = (LeanTweenType)Enum.Parse(typeof(LeanTweenType), tweenTypeName);
                var delayTime = lines[j]["delayTime"].AsFloat;
                AnimationLine line = new AnimationLine(direction, angle, time, tweenType, delayTime);
                animation.list.Add(line);
            }
            levelAnimationList.Add(animation);
        }
    }
}
