/*
 * Builds and runs one level of the throwing game. SetupScene rebuilds the Board root, fills the
 * header texts, colors and background from the level's GameItem, places awards and enemies around
 * the circle, and lays out a dummy tool and a column of remaining-tool counters. Update turns
 * clicks into thrown tools, and the hit callbacks advance currentToolCount, update scores through
 * GameManager and hide one counter per hit. When the target is reached it plays the final effect
 * and then shows a boss prize or moves to the next level. Most objects are found by name, so those
 * names must match the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoardManager : MonoBehaviour
{
    /// <summary>
    /// Successful hits in the current level; compared with gameItem.levelTargetPoint to gate throws
    /// and to finish the level.
    /// </summary>
    private int currentToolCount = 0;
    /// <summary>
    /// Minimum seconds between two clicks for the second one to throw.
    /// </summary>
    private float catchTime = 0.1f;
    public GameObject tool;
    public GameObject enemyTool;
    public GameObject preparedTool;
    public GameObject dummyTool;
    public GameObject award;
    public GameObject toolCounter;
    public ParticleSystem chipEffect;
    public ParticleSystem appleEffect;

    private GameManager gameManager;
    private string toolPath;
    private GameItem gameItem;
    private Text totalAwardText;
    private Text sessionPointText;
    private Text levelText;
    private GameObject background;
    /// <summary>
    /// Collects the tools made by initializeOtherToolWithAngle and initializeToolParentWithAngle;
    /// replaced by a new list on each full SetupScene.
    /// </summary>
    private List<GameObject> toolList;
    private GameObject animation;
    private Transform boardHolder;
    /// <summary>
    /// Time of the last click below the header, updated whether or not that click threw.
    /// </summary>
    float lastClickTime;

    public void SetupScene(GameItem gameItem, string toolPath)
    {
        // Destroy takes effect at the end of the frame, so for the rest of this frame the old
        // Board and the new one both exist under the same name.
        Destroy(GameObject.Find("Board"));
        boardHolder = new GameObject("Board").transform;

        gameManager = FindObjectOfType<GameManager>();
        currentToolCount = 0;
        this.toolPath = toolPath;
        this.gameItem = gameItem;

        //totalAward
        totalAwardText = GameObject.Find("TotalAwardText").GetComponent<Text>();
        totalAwardText.text = "" + gameManager.GetTotalAward();
        //sessionScore
        sessionPointText = GameObject.Find("SessionPointText").GetComponent<Text>();
        sessionPointText.text = "" + gameManager.GetSessionScore();

        //levelText
        levelText = GameObject.Find("LevelText").GetComponent<Text>();

        // Levels are shown in groups of five: level 7 gives 7 % 5 = 2, and level 10 gives 0, which
        // is shown as 5.
        levelText.text = gameItem.circle.circleName.ToUpper() + " " + (GameManager.GetCurrentLevel() % 5==0 ?5:GameManager.GetCurrentLevel() % 5);
        levelText.color = GetColorFromString(gameItem.circle.part.fontColor);

        //headerImage
        GameObject headerImage = GameObject.Find("HeaderImage");
        headerImage.GetComponent<Image>().color = GetColorFromString(gameItem.circle.part.headerBackgroundColor);

        //background
        background = GameObject.Find("Background");
        SpriteRenderer backgroundSpriteRenderer = background.GetComponent<SpriteRenderer>();
        backgroundSpriteRenderer.sprite = Resources.Load(gameItem.circle.part.backgroundImagePath, typeof(Sprite)) as Sprite;

        //dots
        arrangeDots();

        //circle
        toolList = new List<GameObject>();
        initializeCircle();
        initializeDummyTool();
        initializeToolCounters();
    }

    //force call move nextlevel
    public void SetupScene()
    {
        Destroy(GameObject.Find("Board"));
        boardHolder = new GameObject("Board").transform;
        gameManager = FindObjectOfType<GameManager>();
    }

    void arrangeDots()
    {
        int levelSubModule = GameManager.GetCurrentLevel() % 5 == 0 ? 5 : GameManager.GetCurrentLevel() % 5;

        GameObject dots = GameObject.Find("Dots");
        Image[] images = dots.GetComponentsInChildren<Image>();
        foreach (Image image in images)
        {
            // Each dot is matched by the last character of its name, which must be a digit. Dots
            // are colored up to the current position and the loop stops at the first higher one,
            // so children must be ordered by that digit: at position 3 the dots ending in 1, 2 and
            // 3 are colored.
            if (Int32.Parse(image.gameObject.name.Substring(image.gameObject.name.Length - 1)) <= levelSubModule)
            {
                image.color = GetColorFromString(gameItem.circle.part.fontColor);
            }
            else
            {
                break;
            }
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Clicks in the top tenth of the screen are ignored; with integer division a
            // 1920-pixel-tall screen gives 1920 / 10 * 9 = 1728.
            if (Input.mousePosition.y < Screen.height / 10 * 9)
            {
                 // A throw needs at least catchTime since the previous click and a started game
                 // that is neither over nor in setup.
                 if (((Time.time - lastClickTime) > catchTime) && !gameManager.IsDoingSetup() && !gameManager.IsGameOver() && gameManager.IsGameStarted())
                {
                    // Before the last throw the waiting dummy is swapped for a fresh one as the
                    // real tool launches; the last throw launches without touching the dummy. The
                    // count only rises on a hit, so clicks made before a thrown tool lands can
                    // launch further tools.
                    if (currentToolCount < gameItem.levelTargetPoint - 1)
                    {
                        Destroy(GameObject.Find("toolDummy"));
                        initializeDummyTool();
                        initializeTool();
                    }
                    else if (currentToolCount == gameItem.levelTargetPoint - 1)
                    {
                      initializeTool();
                    }
                }
                lastClickTime = Time.time;
            }
        }
    }

    //create circle with rubiks
    GameObject initializeCircle()
    {
        GameObject instance = Instantiate(Resources.Load(gameItem.circle.circlePath)) as GameObject;
        instance.name = "circle";
        setColliderProperties(instance);
        System.Random random = new System.Random();
        try
        {
            // Even spacing is a random step from 60 up to 360 divided by the item count; a zero
            // count is turned into 1. Past six items the step is 360 divided by the count.
            int evenAngle = 360 / (gameItem.awardCount + gameItem.enemyCount==0?1: gameItem.awardCount + gameItem.enemyCount);
            // Draws a step between min(60, evenAngle) and evenAngle inclusive, then rounds it down
            // to a multiple of 5: with four items evenAngle is 90, a draw of 73 becomes 70, and
            // the items sit at 0, 70, 140 and 210 degrees.
            int angle = random.Next(Math.Min(60, evenAngle), evenAngle + 1);
            angle -= angle % 5;
            if (angle >= 180)
            {
                // Sets angle to exactly 180; this is only reached with one or two items, where
                // evenAngle is 360 or 180.
                angle -= angle - 180;
            }
            int awardCount = 0;
            int enemyCount = 0;
            while (awardCount + enemyCount < gameItem.awardCount + gameItem.enemyCount)
            {
                // Each item goes at angle times the number already placed. While awards remain, a
                // draw of 6 to 9 (4 in 10) places an award; otherwise an enemy is placed if any
                // remain, and when only awards remain the loop keeps drawing until it gets 6 or
                // more.
                int chance = random.Next(0, 10);
                if (awardCount < gameItem.awardCount && chance > 5)
                {
                    initializeAwardWithAngle(instance, angle * (awardCount++ + enemyCount));
                }
                else if (enemyCount < gameItem.enemyCount)
                {
                    initializeEnemyToolWithAngle(instance, angle * (enemyCount++ + awardCount));
                }
            }
        }
        catch (Exception e)
        {

        }
        instance.transform.SetParent(boardHolder);
        instance.SetActive(true);
        return instance;
    }

    void setColliderProperties(GameObject instance)
    {
        // colliderPosX is the radius for "circle", and the width with colliderPosY as the height
        // for a horizontal "capsule"; any other type leaves the prefab's colliders as they are.
        if (gameItem.circle.colliderType == "circle")
        {
            CircleCollider2D colliderProperties = instance.GetComponent<CircleCollider2D>();
            colliderProperties.offset = new Vector2(0, 0);
            colliderProperties.radius = gameItem.circle.colliderPosX;
            colliderProperties.enabled = true;
        }
        else if (gameItem.circle.colliderType == "capsule")
        {
            CapsuleCollider2D colliderProperties = instance.GetComponent<CapsuleCollider2D>();
            colliderProperties.offset = new Vector2(0, 0);
            colliderProperties.size = new Vector2(gameItem.circle.colliderPosX, gameItem.circle.colliderPosY);
            colliderProperties.direction = CapsuleDirection2D.Horizontal;
            colliderProperties.enabled = true;
        }
    }

    public GameObject initializeOtherToolWithAngle(Vector3 pos)
    {
        // Places a tool copy tagged "other" at pos, with z rotation 180 - 180 = 0, and records it
        // in toolList.
        GameObject instance = Instantiate(preparedTool);
        SpriteRenderer spriteRenderer = instance.GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = Resources.Load(toolPath, typeof(Sprite)) as Sprite;

        instance.transform.localPosition = pos;
        instance.transform.localEulerAngles = GetEulerAngles(instance.transform, 180, true);
        instance.tag = "other";
        instance.name = "tool" + currentToolCount;
        instance.SetActive(true);
        toolList.Add(instance);
        return instance;
    }

    public GameObject initializeToolParentWithAngle(Vector3 pos)
    {
        GameObject instance = Instantiate(tool);
        SpriteRenderer spriteRenderer = instance.GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = Resources.Load(toolPath, typeof(Sprite)) as Sprite;

        instance.transform.localPosition = pos;
        instance.transform.localEulerAngles = GetEulerAngles(instance.transform, 180, true);
        instance.tag = "tool";
        instance.name = "tool" + currentToolCount;
        instance.SetActive(true);
        // Unlike initializeOtherToolWithAngle, this copy is tagged "tool" and starts with an
        // upward velocity of 100 units per second.
        instance.GetComponent<Rigidbody2D>().velocity = Vector3.up * 100f;
        toolList.Add(instance);
        return instance;
    }

    GameObject initializeEnemyToolWithAngle(GameObject circle, int angle)
    {
        GameObject instance = Instantiate(enemyTool);
        SpriteRenderer spriteRenderer = instance.GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = Resources.Load(toolPath, typeof(Sprite)) as Sprite;

        // Enemies and awards are children of the circle, so they turn with it and are released by
        // PlayFinalEffect; their names carry the angle, such as "enemy70".
        instance.transform.parent = circle.transform;
        instance.transform.localPosition = GetAngularPositions(angle, true, gameItem.circle.colliderPosX, gameItem.circle.colliderPosY);
        instance.transform.localEulerAngles = GetEulerAngles(instance.transform, angle, true);
        instance.tag = "enemy";
        instance.name = "enemy" + angle;
        instance.SetActive(true);
        return instance;
    }

    GameObject initializeAwardWithAngle(GameObject circle, int angle)
    {
        GameObject instance = Instantiate(award);
        SpriteRenderer spriteRenderer = instance.GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = Resources.Load(gameItem.awardPath, typeof(Sprite)) as Sprite;

        instance.transform.parent = circle.transform;
        instance.transform.localPosition = GetAngularPositions(angle, false, gameItem.circle.colliderPosX, gameItem.circle.colliderPosY);
        instance.transform.localEulerAngles = GetEulerAngles(instance.transform, angle, false);
        instance.tag = "award";
        instance.name = "award" + angle;
        instance.SetActive(true);
        return instance;
    }

    Vector3 GetAngularPositions(int angle, bool isEnemy, float radiusX, float radiusY)
    {
        // Awards are pushed out by awardPosX and awardPosY beyond radiusX and radiusY; enemies sit
        // at those radii.
        float awardXPos = isEnemy ? 0 : gameItem.circle.awardPosX;
        float awardYPos = isEnemy ? 0 : gameItem.circle.awardPosY;

        // Degrees are turned into radians, and sine feeds x while cosine feeds y, so angle 0 is
        // straight up and angles grow clockwise: angle 90 gives (radiusX + awardXPos, 0).
        float x = (float)Math.Sin((angle) * 0.017453292519943295);
        float y = (float)Math.Cos((angle) * 0.017453292519943295);

        return new Vector3((radiusX + awardXPos) * x, (radiusY + awardYPos) * y, 0);
    }

    Vector3 GetEulerAngles(Transform transform, int angle, bool isEnemy)
    {
        // Keeps the x and y rotation and sets z to 180 - angle for enemies and tools or 360 -
        // angle for awards: at angle 0 an enemy is turned 180 degrees and an award is not turned.
        return new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, isEnemy ? 180 - angle : 360 - angle);
    }
    void initializeToolCounters()
    {
        // Counters are numbered from 1 to levelTargetPoint and stacked up from the bottom-left
        // corner of the camera view, counter i sitting half its height plus 1 plus 0.3 * i above
        // the bottom edge; SetToolCountOff finds them by these names.
        for (int i = 1; i <= gameItem.levelTargetPoint; i++)
        {
            GameObject instance = Instantiate(toolCounter);
            Vector3 cameraBounds = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));
            cameraBounds.z = 0;
            cameraBounds.x += instance.GetComponent<SpriteRenderer>().bounds.size.x / 2 + 0.5f;
            cameraBounds.y += (instance.GetComponent<SpriteRenderer>().bounds.size.y / 2) + 1 + 0.30f * i;
            instance.GetComponent<SpriteRenderer>().color = GetColorFromString(gameItem.circle.part.knifeColor);
            instance.name = "toolCounter" + i;
            instance.transform.position = cameraBounds;
            instance.transform.SetParent(boardHolder);
        }
    }

    public void initializeDummyTool()
    {
        GameObject instance = Instantiate(dummyTool);
        SpriteRenderer spriteRenderer = instance.GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = Resources.Load(toolPath, typeof(Sprite)) as Sprite;
        instance.name = "toolDummy";

        instance.transform.SetParent(boardHolder);
        instance.SetActive(true);
        // The dummy slides to y = 2 - orthographicSize in 0.2 seconds, which is 2 units above the
        // bottom edge when the camera is centered at 0; thrown tools start half a unit lower.
        LeanTween.moveY(instance, 2f - GameObject.Find("MainCamera").GetComponent<Camera>().orthographicSize, 0.2f);
    }

    GameObject initializeTool()
    {
        GameObject instance = Instantiate(tool);
        SpriteRenderer spriteRenderer = instance.GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = Resources.Load(toolPath, typeof(Sprite)) as Sprite;

        instance.transform.position = new Vector3(0, 1.5f - GameObject.Find("MainCamera").GetComponent<Camera>().orthographicSize);
        instance.transform.SetParent(boardHolder);
        instance.SetActive(true);
        // A single force of 500 launches the tool, so with the default force mode its speed
        // depends on the body's mass.
        instance.GetComponent<Rigidbody2D>().AddForce(Vector2.up * 500f);
        return instance;
    }

    public void OnKnifeSuccessfullyHit(int increment)
    {
        SetPoints();
        // The count rises before the comparison, so the level ends on the hit that brings it to
        // levelTargetPoint.
        if (++currentToolCount == gameItem.levelTargetPoint)
        {
            PlayFinalEffect();

            // A boss prize is only looked up on every fifth level, for a store item of type "boss"
            // whose price equals level / 5 (level 10 matches price 2), and only the first match is
            // checked for ownership.
            List<PopulateGrid.StoreToolItem> checkToolList = PopulateGrid.GetToolList().FindAll(x => x.type == "boss" && x.price == GameManager.GetCurrentLevel() / 5 && GameManager.GetCurrentLevel() % 5 == 0);
            bool checkBossItem = checkToolList.Count == 0 ? false : !GameManager.userItem.IsToolInList(checkToolList[0].name);
            if (checkBossItem)
            {
                StartCoroutine(PrizeScreen(checkToolList[0]));
            }
            else
            {
                gameManager.MoveNextLevel();
            }
            
        }
        else if (currentToolCount == gameItem.levelTargetPoint)
        {
            gameManager.SetGameOver(true);
        }
        SetToolCountOff();
    }

    private IEnumerator PrizeScreen(PopulateGrid.StoreToolItem item)
    {

        // The prize screen opens one second after the final effect starts.
        yield return new WaitForSeconds(1f);
        gameManager.PrizeScreen(item.toolPath, item.name);
    }


    public void OnKnifeSuccessfullyHitAward(int increment)
    {
        SetAwards();
    }

    public bool IsLastTool()
    {
        // True while exactly one throw is left, after levelTargetPoint - 1 hits.
        return currentToolCount == gameItem.levelTargetPoint - 1;
    }

    void SetPoints()
    {
        gameManager.IncreaseSessionScore();
        sessionPointText.text = "" + gameManager.GetSessionScore();
    }

    void SetAwards()
    {
        gameManager.IncreaseTotalAward();
    }

    void SetToolCountOff()
    {
        // Hides the counter named for levelTargetPoint - count + 1, so the topmost counter goes
        // first: with a target of 8 the first hit hides toolCounter8 and the eighth hides
        // toolCounter1.
        GameObject toolCounter = GameObject.Find("toolCounter" + (gameItem.levelTargetPoint - currentToolCount + 1));
        toolCounter.SetActive(false);
    }

    public void OnKnifeHitFailure()
    {
        // The game-over check makes repeated failures call GameOver only once.
        if (!gameManager.IsGameOver())
        {
            gameManager.SetGameOver(true);
            gameManager.GameOver();
        }
    }

    Color32 GetColorFromString(string colorStr)
    {
        // Expects "r,g,b,a" with each part from 0 to 255, such as "255,200,0,255"; fewer than four
        // parts or a value outside that range throws.
        string[] colorParts = colorStr.Split(',');
        return new Color32(byte.Parse(colorParts[0]), byte.Parse(colorParts[1]), byte.Parse(colorParts[2]), byte.Parse(colorParts[3]));
    }
    public void FadeEndCircle()
    {
        StartCoroutine(FadeImage(true));

    }


    public void FadeOnceCircle()
    {
        StartCoroutine(FadeImage(false));
    }


    IEnumerator FadeImage(bool repeatFade)
    {
        GameObject circle = GameObject.Find("circle");
        int repeat = 1;
        // FadeEndCircle gets five passes and FadeOnceCircle gets one.
        if (repeatFade)
            repeat = 5;
        while (repeat > 0)
        {
            // Each pass counts down 0.15 seconds of frame time, one step per frame. The color
            // written last sets green to 1 - i, so the circle shows a slight magenta tint that
            // clears as i reaches 0.
            for (float i = 0.15f; i >= 0; i -= Time.deltaTime)
            {
                circle.GetComponent<SpriteRenderer>().color = new Color(1, i, 1, 1);
                circle.GetComponent<SpriteRenderer>().color = new Color(1, 1 - i, 1, 1);

                yield return null;
            }
            repeat--;
        }


    }

    ParticleSystem instantiateAwardEffect(ParticleSystem prefab, Material material, Vector3 position)
    {
        ParticleSystem instance = Instantiate(prefab, position, Quaternion.identity);
        instance.GetComponent<Renderer>().material = material;
        // The instance is destroyed after startLifetimeMultiplier seconds, the particles' start
        // lifetime.
        Destroy(instance.gameObject, instance.main.startLifetimeMultiplier);
        return instance;
    }

    ParticleSystem instantiateChipEffect(ParticleSystem prefab, Vector3 position)
    {
        ParticleSystem instance = Instantiate(prefab, position, Quaternion.identity);
        ParticleSystemRenderer particleRenderer = instance.GetComponent<ParticleSystemRenderer>();
        particleRenderer.material = Resources.Load(gameItem.circle.materialPath) as Material;

        ParticleSystem.MainModule main = instance.main;
        // Each particle's start color is picked between the circle's two chip colors, whose 0 to
        // 255 components are scaled to 0 to 1.
        main.startColor = new ParticleSystem.MinMaxGradient(new Color(gameItem.circle.chipColor1R / 255f, gameItem.circle.chipColor1G / 255f, gameItem.circle.chipColor1B / 255f), new Color(gameItem.circle.chipColor2R / 255f, gameItem.circle.chipColor2G / 255f, gameItem.circle.chipColor2B / 255f));

        Destroy(instance.gameObject, instance.main.startLifetimeMultiplier);
        return instance;
    }

    ParticleSystem instantiateShatterEffect(ParticleSystem prefab, Vector3 position)
    {
        ParticleSystem instance = Instantiate(prefab, position, Quaternion.identity);

        Destroy(instance.gameObject, instance.main.startLifetimeMultiplier);
        return instance;
    }

    public void PlayChipEffect()
    {
        instantiateChipEffect(chipEffect, new Vector3(0, gameItem.circle.chipPos, 0));
    }

    public void PlayShatterEffect()
    {
    }
    public void PlayAwardEffect()
    {
        GameObject award = Instantiate(Resources.Load("Assets/awardSpinePrefab") as GameObject);
        award.transform.SetParent(boardHolder);
        award.SetActive(true);
    }

    public void PlayCoinCollectEffect()
    {
        var mainCanvas = GameObject.Find("MainCanvas");
        GameObject effect = Instantiate<GameObject>(Resources.Load("Assets/coinAnimation") as GameObject, mainCanvas.transform);
        // Passing false keeps the prefab's own layout values relative to the canvas instead of its
        // world position.
        effect.transform.SetParent(mainCanvas.transform, false);
        StartCoroutine(DestroyCoin(effect));

    }

    IEnumerator DestroyCoin(GameObject animation)
    {
        // After one second the coin animation is removed, the coin sound plays and the award
        // counter is bumped.
        yield return new WaitForSeconds(1);
        Destroy(animation);
        SoundManager.instance.PlaySingle("coin");
        ResizeCoinEffect();
    }

    public void ResizeCoinEffect()
    {
        GameObject coin = GameObject.Find("AwardImage");
        // The award text and icon grow to 1.1 over 0.25 seconds; BackToPrevious starts tweening
        // them back to 1 after 0.1 seconds.
        LeanTween.scale(totalAwardText.gameObject, new Vector3(1.1f, 1.1f, 0), .25f);
        totalAwardText.fontStyle = FontStyle.Bold;
        LeanTween.scale(coin, new Vector3(1.1f, 1.1f, 0), .25f);
        // Each coin effect adds one award through GameManager and shows the new total.
        gameManager.IncreaseTotalAward();
        totalAwardText.text = "" + gameManager.GetTotalAward();
        StartCoroutine(BackToPrevious(coin));
    }

    IEnumerator BackToPrevious(GameObject coin)
    {
        yield return new WaitForSeconds(0.1f);
        totalAwardText.fontStyle = FontStyle.Normal;
        LeanTween.scale(totalAwardText.gameObject, new Vector3(1f, 1f, 0), .25f);
        LeanTween.scale(coin, new Vector3(1f, 1f, 0), .25f);
    }

    public void PlayFinalEffect()
    {
        GameObject circle = GameObject.Find("circle");
        // The finishing sound is "finalSound" inside the sound folder of gameItem[level - 1]'s
        // circle.
        SoundManager.instance.PlaySingle(Instantiate(Resources.Load(GameManager.gameItem[GameManager.GetCurrentLevel() - 1].circle.soundFolder + "finalSound")) as AudioClip);
        List<Transform> children = new List<Transform>();
        // Children are collected first and moved afterwards, since reparenting them while walking
        // circle.transform would change the collection being walked.
        foreach (Transform child in circle.transform)
        {
            child.gameObject.AddComponent<FlyScript>();
            children.Add(child);
        }
        // Moving them under the board keeps them visible once the circle is deactivated below.
        children.ForEach(t => { t.SetParent(boardHolder); });
        try
        {
            // An exception here, such as from a missing Circle component or animation, is caught
            // so the circle is still hidden.
            animation = Instantiate(circle.GetComponent<Circle>().spineAnimation);
            animation.transform.SetParent(boardHolder.transform);
            animation.SetActive(true);
        }
        catch (Exception e)
        {

        }
        circle.SetActive(false);
    }
}
