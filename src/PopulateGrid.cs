/*
 * Fills a paged tool store, twelve cells per grid across three grids, from a tool catalog that is
 * read once from a JSON resource into a static list. It also handles selecting, equipping and
 * buying tools. A tab event reaches every instance through TabChanged, and only an instance whose
 * scroll snap name matches the tab goes on: it shows that scroll snap, rewires and places the
 * three shared page dots, then calls Populate for the tab's type. Cell clicks go to SelectTool,
 * which equips an owned tool or shows an unlock button; the buttons call Sell or SellWithVideo,
 * which spend gold or watched videos, save the user items and run ShowAnimation then
 * ReloadStoreScreen. Page dots follow the scroll snap through PageClicked, PageChanged and
 * ChangePage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Analytics;

public class PopulateGrid : SingletonBehaviour<PopulateGrid> 
{
	public GameObject toolPrefab;
	public GameObject selectedTool;
	public GameObject selectedMainTool;
	public HorizontalScrollSnap HSS;
	public int numberOfPages;
	public GameObject grid1;
	public GameObject grid2;
	public GameObject grid3;
	/// <summary>
	/// Tab type of the last Populate call; before any tab fill it is "gold", which ChangePage and
	/// SelectTool use to pick the tint color.
	/// </summary>
	private string type = "gold";
	/// <summary>
	/// Cell last clicked in SelectTool; being static, Sell and SellWithVideo on any instance act on
	/// it, so a cell must have been clicked before either runs.
	/// </summary>
	private static GameObject selectedItem;
	/// <summary>
	/// Catalog shared by all instances, filled by the first Awake that finds it null or empty and
	/// handed out by GetToolList.
	/// </summary>
	private static List<StoreToolItem> storeToolItemList;
	/// <summary>
	/// Dot positions saved in Awake, from which SetSelectorPositions restores or offsets the dots.
	/// </summary>
	private Vector3 position0;
	private Vector3 position1;
	private Vector3 position2;
	private Image selectedImage;
	private GameObject earnGoldWithVideo;
	private GameObject watchVideo;
	/// <summary>
	/// Overlay passed in by the latest TabChanged; ShowAnimation and ReloadStoreScreen show and
	/// hide it, so a tab must have been filled before a purchase.
	/// </summary>
	private static GameObject storeAnimation;
	/// <summary>
	/// Only the first instance to run Awake finds each unlock button and adds its listener, so
	/// every click runs Sell or SellWithVideo on that instance; later instances only hide the
	/// buttons.
	/// </summary>
	private static GameObject unlockButtonVideo;
	private static GameObject unlockButtonGold;
	/// <summary>
	/// Watched-video count read at each tab change and shown in video cells as "count/price";
	/// SellWithVideo lowers it after spending.
	/// </summary>
	private int watchedVideoCount = 0;
	private GameObject goldTabs;
	private GameObject videoTabs;
	private GameObject bossTabs;
	

	void Awake() {
		AdjustTabs.populateGrid += TabChanged;
		if(storeToolItemList == null || storeToolItemList.Count == 0){
			storeToolItemList = new List<StoreToolItem> ();
			LoadToolsJson ();
		}

		// Swipes on the scroll snap report the new page through PageChanged.
		HSS.OnSelectionPageChangedEvent.AddListener (PageChanged);
		earnGoldWithVideo = GameObject.Find ("EarnGoldWithVideo");
		watchVideo = GameObject.Find ("WatchVideo");
		goldTabs = GameObject.Find ("GoldTabs");
		videoTabs = GameObject.Find ("VideoTabs");
		bossTabs = GameObject.Find ("BossTabs");
		if(unlockButtonGold == null){
			unlockButtonGold = GameObject.Find ("UnlockButtonGold");
			unlockButtonGold.GetComponent<Button> ().onClick.AddListener (delegate {
				Sell();
			});
		}
		unlockButtonGold.SetActive (false);
		if(unlockButtonVideo == null){
			unlockButtonVideo = GameObject.Find ("UnlockButtonVideo");
			unlockButtonVideo.GetComponent<Button> ().onClick.AddListener (delegate {
				SellWithVideo();
			});
		}
		unlockButtonVideo.SetActive (false);
		// Saved here, before the first tab fill moves the dots; Start may run after it.
		GameObject[] selectorList = GetSelectorList ();
		position0 = selectorList [0].transform.position;
		position1= selectorList [1].transform.position;
		position2 = selectorList [2].transform.position;
	}

	void Start(){
		selectedTool.GetComponent<Image> ().sprite = Resources.Load (GameManager.userItem.toolPath, typeof(Sprite)) as Sprite;
	}

	private void TabChanged(string type, GameObject animationScreen){
		// Every instance receives the tab event; only one whose scroll snap name matches the type
		// goes on, and a null scroll snap stops it too.
		if(HSS == null ||
			type == "gold" && this.HSS.name != "GoldScrollSnap" || 
			type == "video" && this.HSS.name != "VideoScrollSnap" ||
			type == "boss" && this.HSS.name != "BossScrollSnap"){
			return;
		}

		List<StoreToolItem> storeToolItems = storeToolItemList.FindAll (x => x.type == type);
		// Resources.FindObjectsOfTypeAll also returns inactive objects, which GameObject.Find
		// would miss, so the hidden scroll snaps can be found and switched back on.
		GameObject[] list = Resources.FindObjectsOfTypeAll<GameObject>();
		List<GameObject> objectList = new List<GameObject>(list);
		GameObject goldList = objectList.Find(g=>g.name == "GoldScrollSnap");
		GameObject videoList = objectList.Find(g=>g.name == "VideoScrollSnap");
		GameObject bossList = objectList.Find(g=>g.name == "BossScrollSnap");
		// All three are turned off first so only the one for this type ends up active; an unknown
		// type leaves none active.
		goldList.SetActive(false);
		videoList.SetActive(false);
		bossList.SetActive (false);
		if(type == "gold"){
			goldList.SetActive (true);
		}
		else if(type == "video"){
			videoList.SetActive (true);
		} 
		else if(type == "boss"){
			bossList.SetActive (true);
		}
		if (HSS != null) {
			GameObject[] selectorList = GetSelectorList ();
			selectorList [0].GetComponent<Image> ().enabled = true;
			selectorList [1].GetComponent<Image> ().enabled = true;
			selectorList [2].GetComponent<Image> ().enabled = true;
			// The dots are shared by the tabs, so the last tab's listeners are removed first and a
			// dot click runs PageClicked once, for this tab.
			selectorList [0].GetComponent<Button> ().onClick.RemoveAllListeners ();
			selectorList [1].GetComponent<Button> ().onClick.RemoveAllListeners ();
			selectorList [2].GetComponent<Button> ().onClick.RemoveAllListeners ();
			selectorList [0].GetComponent<Button> ().onClick.AddListener (delegate {
				PageClicked (0);
			});
			selectorList [1].GetComponent<Button> ().onClick.AddListener (delegate {
				PageClicked (1);
			});
			selectorList [2].GetComponent<Button> ().onClick.AddListener (delegate {
				PageClicked (2);
			});
			// Each dot stands for a page of 12 tools: 20 tools hide the third dot, 8 tools hide
			// the second and third, after all three were re-enabled above.
			if (storeToolItems.Count <= 24) {
				selectorList [2].GetComponent<Image> ().enabled = false;
			}
			if (storeToolItems.Count <= 12) {
				selectorList [1].GetComponent<Image> ().enabled = false;
				selectorList [2].GetComponent<Image> ().enabled = false;
			}
			SetSelectorPositions (selectorList, storeToolItems.Count);
			foreach (GameObject item in selectorList) {
				item.GetComponent<Image> ().color = new Color32 (131, 131, 131, 255);
			}
			// The view returns to page 0 and the first dot gets the tab's color; all dots were set
			// grey just before.
			HSS.GoToScreen (0);
			Image selectedDot = selectorList [0].GetComponent<Image> ();
			if (type == "gold") {
				selectedDot.color = new Color32 (255, 171, 0, 255);
			} 
			else if(type == "video"){
				selectedDot.color = new Color32 (207, 98, 73, 255);
			}
			else if(type == "boss"){
				selectedDot.color = new Color32 (137, 209, 209, 255);
			}
			if (type != "gold") {
				earnGoldWithVideo.SetActive (false);
			} else {
				earnGoldWithVideo.SetActive (true);
			}
			if (type != "video") {
				watchVideo.SetActive (false);
			} else {
				watchVideo.SetActive (true);
			}
			// Read before Populate so video cells show the current count.
			watchedVideoCount = GameManager.prefs.GetWatchedVideoCount ();
			storeAnimation = animationScreen;
			// Both stay hidden until a locked cell is clicked in SelectTool.
			unlockButtonGold.SetActive (false);
			unlockButtonVideo.SetActive (false);
			Populate (type);
		}
	}

	private void SetSelectorPositions(GameObject[] selectorList, int count){
		// Up to 12 tools the single dot is moved to the middle dot's spot; up to 24 the first two
		// are spread 30 units either side of the middle; otherwise the positions saved in Awake
		// are restored.
		if (count <= 12) {
			selectorList [0].transform.position = new Vector3 (position1.x, position1.y, 0);
		} else if (count <= 24) {
			// With 20 tools the two dots sit at position1.x minus 30 and plus 30; the first takes
			// its y from position0.
			selectorList [0].transform.position = new Vector3 (position1.x - 30, position0.y, 0);
			selectorList [1].transform.position = new Vector3 (position1.x+30, position1.y, 0);
		} else {
			selectorList [0].transform.position = position0;
			selectorList [1].transform.position = position1;
			selectorList [2].transform.position = position2;
		}
	}

	/// <summary>
	/// Finds the dots by name on each call; GameObject.Find only sees active objects, and disabling
	/// a dot's Image leaves the object active.
	/// </summary>
	private static GameObject[] GetSelectorList(){
		GameObject selector1 = GameObject.Find("Selector1");
		GameObject selector2 = GameObject.Find("Selector2");
		GameObject selector3 = GameObject.Find("Selector3");
		return new GameObject[] { selector1, selector2, selector3};
	}

	/// <summary>
	/// Clears the grids, then creates one cell per tool of the type in catalog order, naming each
	/// cell after its tool so SelectTool can look it up.
	/// </summary>
	private void Populate(string type){
		List<StoreToolItem> storeToolItems = storeToolItemList.FindAll (x => x.type == type);
		this.type = type;
		if(grid1 != null){
			ClearGridCells (grid1.GetComponentInChildren<GridLayoutGroup>());
		}
		if(grid2 != null){
			ClearGridCells (grid2.GetComponentInChildren<GridLayoutGroup>());
		}
		if(grid3 != null){
			ClearGridCells (grid3.GetComponentInChildren<GridLayoutGroup>());
		}
		// Tool index i goes to page i/12: index 11 lands in grid1, 12 in grid2, 24 and beyond in
		// grid3; the loop ends at numberOfPages × 12 cells or the end of the list.
		for (int i = 0; i < storeToolItems.Count && i != numberOfPages * 12; i++) {
			GameObject newObject = Instantiate (toolPrefab, i/12 == 0 ? grid1.GetComponentInChildren<GridLayoutGroup>().transform : i/12 == 1? grid2.GetComponentInChildren<GridLayoutGroup>().transform : grid3.GetComponentInChildren<GridLayoutGroup>().transform);
			newObject.name = storeToolItems [i].name;
			Image toolImage = newObject.transform.Find ("Header").transform.Find ("ToolImage").GetComponent<Image> ();
			toolImage.sprite = Resources.Load (storeToolItems[i].toolPath, typeof(Sprite)) as Sprite;
			toolImage.preserveAspect = true;
			Text freeText = newObject.transform.Find ("Footer").transform.Find("Free").GetComponent<Text>();
			GameObject goldFooter = newObject.transform.Find ("Footer").transform.Find("Gold").gameObject;
			GameObject videoFooter = newObject.transform.Find ("Footer").transform.Find("Video").gameObject;
			GameObject bossFooter = newObject.transform.Find ("Footer").transform.Find("Boss").gameObject;
			Button b = newObject.GetComponent<Button> ();
			b.onClick.AddListener (delegate {
				SelectTool(newObject);
			});
			// The equipped tool gets a half-transparent tint of the tab color, and selectedImage
			// keeps it so SelectTool can reset it later.
			if (storeToolItems [i].toolPath == GameManager.userItem.toolPath) {
				selectedImage = b.gameObject.GetComponent<Image> ();
				if (type == "gold") {
					selectedImage.color = new Color32 (255, 171, 0, 150);
				} 
				else if(type == "video"){
					selectedImage.color = new Color32 (207, 98, 73, 150);
				}
				else if(type == "boss"){
					selectedImage.color = new Color32 (137, 209, 209, 150);
				}
			}
			// Owned or free tools hide all price footers and the lock mask; the Free text shows
			// only for free ones.
			if (GameManager.userItem.IsToolInList (storeToolItems [i].name) || storeToolItems [i].isFree) {
				freeText.enabled=false;
				if(storeToolItems [i].isFree){
					freeText.enabled = true;
				}
				goldFooter.SetActive (false);
				videoFooter.SetActive (false);
				bossFooter.SetActive (false);
				Image mask = toolImage.transform.Find ("Mask").GetComponent<Image>();
				mask.gameObject.SetActive (false);
			} else {
				// Reaching here means the tool is neither owned nor free, so the footer of the
				// current type is shown and filled.
				freeText.enabled=false;
				if(storeToolItems [i].isFree){
					freeText.enabled = true;
				}
				goldFooter.SetActive (false);
				if(type == "gold"){
					if(!storeToolItems[i].isFree){
						goldFooter.SetActive (true);
					}
					goldFooter.transform.Find ("GoldAmount").GetComponent<Text> ().text = storeToolItems [i].price + "";
				} 
				videoFooter.SetActive (false);
				if(type == "video"){
					if(!storeToolItems[i].isFree){
						videoFooter.SetActive (true);
					}
					// Shows e.g. "3/5" for 3 watched videos against a price of 5.
					videoFooter.transform.Find ("VideoCount").GetComponent<Text> ().text = watchedVideoCount + "/" + storeToolItems [i].price;
				}
				bossFooter.SetActive (false);
				if(type == "boss"){
					if(!storeToolItems[i].isFree){
						bossFooter.SetActive (true);
					}
					Image[] images = bossFooter.GetComponentsInChildren<Image> ();
					Image ribbon = null;
					// The last child Image named "ribbon" is the one kept.
					foreach (Image image in images) {
						if(image.name == "ribbon"){
							ribbon = image;
						}
					}
					// The ribbon number comes from the price: a price of 25 gives 25/10 + 1 = 3,
					// and the price itself is written on the ribbon.
					ribbon.sprite = Resources.Load<Sprite>("Assets/Images/LevelMap/ribbon"+(((storeToolItems [i].price)/10) + 1));
					ribbon.GetComponentInChildren<Text>().text = string.Empty+storeToolItems [i].price;
				}
			}
		}
	}
	/// <summary>
	/// A dot click moves the scroll snap to that page and recolors the dots.
	/// </summary>
	public void PageClicked(int pageNumber)
	{
		HSS._currentPage = pageNumber;
		HSS.GoToScreen (pageNumber);
		ChangePage();
	}

	/// <summary>
	/// Called by the scroll snap's page-change event, where the view has already moved, so only the
	/// page index and dots are updated.
	/// </summary>
	public void PageChanged(int pageNumber)
	{
		HSS._currentPage = pageNumber;
		ChangePage();
	}

	/// <summary>
	/// Greys all three dots, then tints the one at the current page with the tab color; the page
	/// index must be 0 to 2, as it indexes the dot array.
	/// </summary>
	public void ChangePage(){
		GameObject[] selectorList = GetSelectorList ();
		foreach (GameObject item in selectorList) {
			item.GetComponent<Image> ().color = new Color32 (131, 131, 131, 255);
		}
		Image selectedDot = selectorList [HSS._currentPage].GetComponent<Image> ();
		if (type == "gold") {
			selectedDot.color = new Color32 (255, 171, 0, 255);
		} 
		else if(type == "video"){
			selectedDot.color = new Color32 (207, 98, 73, 255);
		}
		else if(type == "boss"){
			selectedDot.color = new Color32 (137, 209, 209, 255);
		}
	}

	/// <summary>
	/// Destroys every object with an Image under the grid, which removes the old cells; Destroy
	/// takes effect at the end of the frame, so they still exist while Populate adds new ones.
	/// </summary>
	private void ClearGridCells(GridLayoutGroup grid){
		Image[] items = grid.GetComponentsInChildren<Image>();
		foreach (Image item in items) {
			Destroy(item.gameObject);
		}
	}

	/// <summary>
	/// Destroys every object tagged "page".
	/// </summary>
	private void ClearScrollContent(){
		GameObject[] pages = GameObject.FindGameObjectsWithTag("page");
		foreach(GameObject page in pages){
			Destroy(page);
		}
	}

	/// <summary>
	/// Moves the highlight from the previous cell to the clicked one and previews its sprite; an
	/// owned tool is also equipped, saved and the board refreshed, while a locked one shows its
	/// tab's unlock button only when the user can pay.
	/// </summary>
	public void SelectTool(GameObject clicked){
		if(selectedImage != null){
			selectedImage.color = new Color32(255, 255, 255, 255);
		}
		Button b = clicked.GetComponent<Button>();
		selectedImage = b.gameObject.GetComponent<Image>();
		if (type == "gold") {
			selectedImage.color = new Color32 (255, 171, 0, 150);
		} 
		else if(type == "video"){
			selectedImage.color = new Color32 (207, 98, 73, 150);
		}
		else if(type == "boss"){
			selectedImage.color = new Color32 (137, 209, 209, 150);
		}

		// The cell name is the tool name set in Populate, which is the catalog lookup key.
		StoreToolItem item = GetStoreToolItem (clicked.name);

		selectedTool.GetComponent<Image> ().sprite = Resources.Load (item.toolPath, typeof(Sprite)) as Sprite;
		if (GameManager.userItem.IsToolInList (clicked.name)) {
			selectedMainTool.GetComponent<Image> ().sprite = selectedTool.GetComponent<Image> ().sprite;
			GameManager.userItem.toolPath = item.toolPath;
			GameManager.userItem.toolPrefabPath = item.toolPrefabPath;
			GameManager.WriteUserItemsToFile ();
			GameManager.RevokeBoardAgain();
		}
		SoundManager.instance.PlaySingle(Resources.Load("Sounds/storeToolChange") as AudioClip);
		selectedItem = clicked;

		if (!GameManager.userItem.IsToolInList (clicked.name)) {
			if (type == "gold") {
				// E.g. with 100 gold a tool priced 120 keeps the gold button hidden.
				if (GameManager.userItem.totalAward >= item.price) {
					unlockButtonGold.SetActive (true);
				} else {
					unlockButtonGold.SetActive (false);
				}
				unlockButtonVideo.SetActive (false);
			} else if (type == "video") {
				if (GameManager.prefs.GetWatchedVideoCount() >= item.price) {
					unlockButtonVideo.SetActive (true);
				} else {
					unlockButtonVideo.SetActive (false);
				}
				unlockButtonGold.SetActive (false);
			}
		} else {
				unlockButtonGold.SetActive (false);
				unlockButtonVideo.SetActive (false);	
		}
	}

	/// <summary>
	/// Spends watched videos only if the tool is still locked and the count covers the price, then
	/// equips and saves the tool, unlocks its cell, updates the other video labels and plays the
	/// purchase animation.
	/// </summary>
	public void SellWithVideo(){
		StoreToolItem item = GetStoreToolItem (selectedItem.name);

		if (!GameManager.userItem.IsToolInList (selectedItem.name) && GameManager.prefs.GetWatchedVideoCount() >= item.price) {
			try {
				watchedVideoCount = GameManager.prefs.GetWatchedVideoCount();
				// E.g. 7 watched videos and a price of 5 store 2.
				watchedVideoCount -= item.price;
				GameManager.prefs.SetWatchedVideoCount(watchedVideoCount);
				GameManager.userItem.toolPath = item.toolPath;
				GameManager.userItem.toolPrefabPath = item.toolPrefabPath;
				GameManager.userItem.AddNewToolToList (item.name, item.toolPath);
				GameManager.WriteUserItemsToFile ();
				selectedMainTool.GetComponent<Image> ().sprite = selectedTool.GetComponent<Image> ().sprite;
				GameManager.RevokeBoardAgain();
				Image toolImage = selectedItem.transform.Find ("Header").transform.Find ("ToolImage").GetComponent<Image> ();
				GameObject videoFooter = selectedItem.transform.Find ("Footer").transform.Find("Video").gameObject;
				videoFooter.SetActive (false);
				// Every cell on the tab's pages that still shows a "count/price" label gets the new
				// count, keeping the text from the slash on: "3/5" becomes "1/5" after spending 2.
				Button[] cells = GameObject.Find ("VideoScrollSnap").GetComponentsInChildren<Button> ();
				int childCount = cells.Length;
				for (int i = 0; i < childCount; i++) {
					GameObject child = cells [i].gameObject;
					videoFooter = child.transform.Find ("Footer").transform.Find("Video").gameObject;
					if (videoFooter.activeSelf) {
						string countText = videoFooter.transform.Find ("VideoCount").GetComponent<Text> ().text;
						videoFooter.transform.Find ("VideoCount").GetComponent<Text> ().text = watchedVideoCount +  countText.Substring(countText.IndexOf("/"));
					}
				}
				Image mask = toolImage.transform.Find ("Mask").GetComponent<Image>();
				mask.gameObject.SetActive (false);
				SoundManager.instance.PlaySingle(Resources.Load("Sounds/lock") as AudioClip);
				// The other tab groups are switched on but parked at (-1000, -1000);
				// ReloadStoreScreen turns them off again and moves them back onto the video tabs'
				// position.
				goldTabs.SetActive(true);
				goldTabs.transform.position = new Vector2(-1000, -1000);
				bossTabs.SetActive(true);
				bossTabs.transform.position = new Vector2(-1000, -1000);
				// Becoming the last sibling draws the video tabs above their siblings.
				videoTabs.transform.SetAsLastSibling();
				StartCoroutine (ShowAnimation("video"));
			} catch(Exception e){
				Debug.Log(e);
			}
		}
	}

	/// <summary>
	/// Same flow as SellWithVideo but paid from totalAward, followed by updating the award labels
	/// and sending an analytics event with the price.
	/// </summary>
	public void Sell(){
		StoreToolItem item = GetStoreToolItem (selectedItem.name);

		if (!GameManager.userItem.IsToolInList (selectedItem.name) && GameManager.userItem.totalAward >= item.price) {
			try {
				// E.g. 300 gold and a price of 120 save 180.
				GameManager.userItem.totalAward -= item.price;
				GameManager.userItem.toolPath = item.toolPath;
				GameManager.userItem.toolPrefabPath = item.toolPrefabPath;
				GameManager.userItem.AddNewToolToList (item.name, item.toolPath);
				GameManager.WriteUserItemsToFile ();
				// If either label is missing, Find returns null and GetComponent throws, so the
				// catch writes the total to the "AwardText" label instead.
				try {
					GameObject.Find ("TotalAwardText").GetComponent<Text> ().text = string.Empty + GameManager.userItem.totalAward;
					GameObject.Find ("FinalTotalAwardText").GetComponent<Text> ().text = string.Empty + GameManager.userItem.totalAward;
				} catch (Exception) {
					GameObject.Find ("AwardText").GetComponent<Text> ().text = string.Empty + GameManager.userItem.totalAward;
				}
				selectedMainTool.GetComponent<Image> ().sprite = selectedTool.GetComponent<Image> ().sprite;
				GameManager.RevokeBoardAgain();
				Image toolImage = selectedItem.transform.Find ("Header").transform.Find ("ToolImage").GetComponent<Image> ();
				GameObject goldFooter = selectedItem.transform.Find ("Footer").transform.Find("Gold").gameObject;
				goldFooter.SetActive (false);
				Image mask = toolImage.transform.Find ("Mask").GetComponent<Image>();
				mask.gameObject.SetActive (false);
				SoundManager.instance.PlaySingle(Resources.Load("Sounds/lock") as AudioClip);
				videoTabs.SetActive(true);
				videoTabs.transform.position = new Vector2(-1000, -1000);
				bossTabs.SetActive(true);
				bossTabs.transform.position = new Vector2(-1000, -1000);
				StartCoroutine (ShowAnimation("gold"));
				// analytic event: gold
				string eventName = "Store_Gold_sp";
				Dictionary<string, object> parameters = new Dictionary<string, object>();
				parameters.Add("gold_amount", item.price);
				AnalyticsEvent.Custom(eventName, parameters);
			} catch (Exception) {
				
			}
		}
	}

	/// <summary>
	/// Shows the purchase overlay with the bought tool's sprite, hides the AdMob banner, fades the
	/// sprite in, waits 2 seconds, starts the fade out and hands the type on to ReloadStoreScreen.
	/// </summary>
	IEnumerator ShowAnimation(string type){
		StoreToolItem clickedItem = GetStoreToolItem (selectedItem.name);
		storeAnimation.SetActive (true);
		AdmobController.instance.BannerHide ();
		SoundManager.instance.PlaySingle(Resources.Load("Sounds/tada") as AudioClip);
		GameObject storeAnimationTool = GameObject.Find ("SelectedItemAnimation");
		storeAnimationTool.GetComponent<Image> ().sprite = Resources.Load<Sprite> (clickedItem.toolPath);
		storeAnimation.transform.SetAsLastSibling();
		storeAnimationTool.GetComponent<DoFade> ().FadeMe ();
		yield return new WaitForSeconds (2f);
		Image image = storeAnimationTool.GetComponent<Image> ();
		storeAnimationTool.GetComponent<DoFade> ().FadeOutMe ();
		StartCoroutine (ReloadStoreScreen (image, type));
	}

	/// <summary>
	/// One second after the fade out starts, makes the sprite fully transparent, hides the overlay
	/// and both unlock buttons, then turns off the two other tab groups and moves them onto the
	/// bought tab's position; other types leave the tabs as they are.
	/// </summary>
	IEnumerator ReloadStoreScreen(Image image, string type){
		yield return new WaitForSeconds (1f);
		image.color = new Color(image.color.r,image.color.g,image.color.b, 0);
		storeAnimation.SetActive (false);
		unlockButtonGold.SetActive (false);
		unlockButtonVideo.SetActive (false);
		if (type == "gold") {
			bossTabs.SetActive (false);
			bossTabs.transform.position = goldTabs.transform.position;
			videoTabs.SetActive (false);
			videoTabs.transform.position = goldTabs.transform.position;
			goldTabs.SetActive(true);
		} else if (type == "video") {
			bossTabs.SetActive (false);
			bossTabs.transform.position = videoTabs.transform.position;
			goldTabs.SetActive (false);
			goldTabs.transform.position = videoTabs.transform.position;
			videoTabs.SetActive(true);
		}
	}

	/// <summary>
	/// Linear search by name; returns the first match, or null when none matches.
	/// </summary>
	private StoreToolItem GetStoreToolItem(string name){
		foreach (StoreToolItem item in storeToolItemList) {
			if(item.name == name){
				return item;
			}
		}
		return null;
	}

	void Update(){
	}

	/// <summary>
	/// Returns the shared list itself, so a caller's changes are seen by every instance.
	/// </summary>
	public static List<StoreToolItem> GetToolList(){
		return storeToolItemList;
	}
			
	/// <summary>
	/// Reads the TextAsset at Resources path "Files/tools" and adds one item per entry of its
	/// top-level "tools" array; the list must exist already, as Awake creates it just before.
	/// </summary>
	private void LoadToolsJson(){
		string path;
		path = Path.Combine ("Files/", "tools");
		var jsonTextFile = Resources.Load<TextAsset>(path);
        string json = jsonTextFile.text;
		var jsonObject = JSON.Parse (json);
		var jsonArrayParent = jsonObject ["tools"];
		for (int i = 0; i < jsonArrayParent.Count; i++) {
			StoreToolItem item = new StoreToolItem ();
			item.name = jsonArrayParent [i] ["toolName"].Value;
			item.toolPath = jsonArrayParent [i] ["toolPath"].Value;
			item.toolPrefabPath = jsonArrayParent [i] ["toolPrefabPath"].Value;
			item.isFree = jsonArrayParent [i] ["isFree"].AsBool;
			item.price = jsonArrayParent [i] ["price"].AsInt;
			item.type = jsonArrayParent [i]["type"].Value;
			storeToolItemList.Add (item);
		}
	}

	/// <summary>
	/// One catalog entry: name is both the cell name and the ownership key, type is matched against
	/// "gold", "video" or "boss", and price is read as gold or a video count and picks the ribbon
	/// on boss cells.
	/// </summary>
	public class StoreToolItem {
		public string name;
		public string toolPath;
		public string toolPrefabPath;
		public bool isFree;
		public int price;
		public string type;
	}
}
