/*
 * Holds the state of an on-screen menu for a Unity scene: flags for open panels, layout rects,
 * selection indices, scroll positions, skins, notecard and quiz fields, and references to sibling
 * components. Awake runs first and sets most of it up. It reads component references by type name,
 * multiplies the base pixel sizes by guiModifier, loads one of two skin sets and reads stored
 * dialog preferences. usingiPad2 drives both the skin suffix and that scale factor, so screen size
 * decides the whole layout. The rest is accessors, searches over indexedViews and reviewSection
 * lists, and helpers that load or drop textures and then ask Unity to unload unused assets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;
using UnityScript.Lang;

[System.Serializable]
public partial class guiMenu : MonoBehaviour
{
	private bool testLandscape;
	private bool testDesktop;
	private bool screenshotMode;
	private bool showQuizRecordFromMenu;
	private bool callInitTimelineOnNextUpdate;
	private bool askingToLeaveApp;
	private int billingDisabledFlag = -1;
	private string parentQuickviewsTimeline = string.Empty;
	private bool needToReloadQuizTimeline;
	private float definitionScrollFadeTime;
	private bool showSystemsBox;
	private Rect reviewCheckRect;
	private bool showHomeAd = true;
	private string lastScreenshotURL = string.Empty;
	private string screenshotsFolderPath = "QuabeVoScreenshots";
	private string blueNotificationString = string.Empty;
	private int editNotecardSystem;
	private int editNotecardSection;
	private int editNotecardIndex;
	private bool editNotecardTitle;
	private string notecardTempTitle = string.Empty;
	private string notecardTempText = string.Empty;
	private TouchScreenKeyboard keyboard;
	private bool beginSearch;
	private Array searchSortedBySystem;
	private Rect quizAnswerRect = new Rect(0,0,0,0);
	private bool pinching;
	private float iapPage;
	private bool showIAP;
	private Array indexThumbs;
	private Vector2 systemNameScrollPos;
	private Rect systemNameScrollRect;
	private float systemNameScrollFadeTime;
	private float systemNameScrollMax;
	private bool answersInMenu;
	private int availablePurchases;
	private int currentPurchaseScreen;
	private int inAppDotSpacing = 20;
	private bool displayInAppPurchaseFlag;
	private Vector2 notecardStartPos;
	private bool beginNotecardTitleChange;
	private bool beginNotecardTextChange;
	private float unloadExtraThumbsTimer;
	private bool screenshotKeyboard;
	/// <summary>
	/// Base size; Awake multiplies it by guiModifier, so it becomes 400 when the factor is 2.
	/// </summary>
	private float defaultNotecardSize = 200;
	private bool fixFullscreenBarPosition;
	private int targetSystemForFullscreen;
	private int targetAssetForFullscreen;
	private int lastBreadcrumbWidth;
	private Rect[] bcRect;
	private string[] bcText;
	private bool breadcrumbWasDisplayed;
	private bool showingAnswerSheet;
	private bool quizRecordSheet;
	private int checklistJump = -1;
	private int selectedQuizSystemIndex;
	private bool hasQuizShownTips;
	private string currExtraScene = string.Empty;
	private string needsToLoadExtraScene = string.Empty;
	private bool loadingExtraScene;
	private bool notecardSelected;
	private bool insideNotecard;
	private Vector2 notecardTouchPos = Vector2.zero;
	private bool editingNotecards;
	private int editingSystem;
	private int editingIndex;
	private Rect takeQuizRect;
	/// <summary>
	/// Base height; Awake scales it the same way, giving 56 on screens where guiModifier returns 2.
	/// </summary>
	private float statusBarHeight = 28;
	private bool takeQuizPopup;
	private Quiz takeQuizTarget;
	private QuizChapter takeQuizChapter;
	private int takeQuizChapterIndex;
	private int takeQuizIndex;
	private Texture2D cursorTexture;
	private Rect cursorRect = new Rect(0,0,0,0);
	private Quiz targetQuiz;
	private bool showQuizResultsFromRecord;
	private List<QuestionRecord> targetRecords;
	private string titleString = string.Empty;
	private Vector2 quizResultsScrollPos = Vector2.zero;
	private float quizResultsScrollFadeTime;
	private Vector2 definitionScrollPos = Vector2.zero;
	private Rect drawPopupWarningRect;
	private Rect lastQVRect;
	private int resizingNotecard;
	private Vector2 notecardResizeStart1 = Vector2.zero;
	private Vector2 notecardResizeStart2 = Vector2.zero;
	private bool draggingNotecard;
	private float filmstripCurrentTime = -1;
	/// <summary>
	/// Base width of 250; Awake scales it to 500 when guiModifier returns 2, and getSideWidth
	/// returns the scaled value.
	/// </summary>
	private float sideWidth = 250;
	private bool tipsShowing;
	private float lastTouchTime;
	private float movieFadeBegin = 2;
	private float movieFadeEnd = 3;
	private float movieControlAlpha = 1;
	private bool showEndMoviePopup;
	private bool onLastQV;
	private bool sliderPressed;
	private Vector2 quizRecordPos;
	private bool showMCAnswer;
	private bool fixBarPosition;
	private bool fixChecklistPosition;
	private CustomNotecard currNotecard;
	private Texture2D currNotecardTex;
	public float currMovieLength;
	private bool openingSubview;
	private WWW www;
	private WWW wwwExtra;
	public AssetBundle movieBundle;
	public AssetBundle movieBundleExtra;
	public int movieSpinner;
	/// <summary>
	/// Backing field for the useMovieBundle property; it starts false.
	/// </summary>
	private bool _useMovieBundle;
	private int currCheckedNum;
	private int maxCheckedNum;
	private Vector2 quizScrollPos;
	private Vector2 sideBtnScrollPos;
	private float sideBtnScrollFadeTime;
	private string internetErrorString = "Unable to connect to server to complete installation. Please exit the application, connect to the internet, and retry. If you need additional assistance, please visit http://support.anatomyapp.example.";
	private string loadAssetString = string.Empty;
	private bool reviewFlag;
	private bool moreFlag;
	private bool contactFlag;
	private Rect contactRect;
	private bool checklistOpen;
	private bool definitionsOpen;
	private bool drawOpen;
	private bool exitingQuizPrompt;
	private string exitingQuizFrom = string.Empty;
	private Rect exitQuizRect;
	public string cameraString = string.Empty;
	private Vector2 sectionScrollPos = new Vector2(0,0);
	private float sectionScrollMax;
	private float sectionScrollFadeTime;
	/// <summary>
	/// These four per-index scroll arrays have no initializer and Awake does not create them, so
	/// each must be allocated before it is indexed.
	/// </summary>
	private Vector2[] systemScrollPos;
	private float[] systemScrollMax;
	private Rect[] systemScrollRect;
	private float[] systemScrollFadeTime;
	/// <summary>
	/// Used as a fixed 1.5 upper value next to the scroll fade times above.
	/// </summary>
	private float maxFadeTime = 1.5f;
	private Quiz quizToLaunch;
	private Rect joyToolsRect;
	private float lastScreenWidth;
	private float lastScreenHeight;
	/// <summary>
	/// Public, so Unity serializes it with the component and other scripts can set it directly.
	/// </summary>
	public List<systemObject> systems;
	/// <summary>
	/// All selection and last-selection indices start at -1, a value that is never a valid list
	/// index.
	/// </summary>
	private int selectedSystemIndex = -1;
	private int selectedChapterIndex = -1;
	private int selectedSectionIndex = -1;
	private int lastSelectedSystemIndex = -1;
	private int lastSelectedChapterIndex = -1;
	private int lastSelectedSectionIndex = -1;
	private int selectedQuizIndex = -1;
	private int lastSelectedQuizIndex = -1;
	private int selectedButtonIndex = -1;
	private systemObject selectedSystem;
	private reviewSection selectedChapter;
	/// <summary>
	/// True unless the stored preference "_systemsDialog" equals 1, which Awake checks.
	/// </summary>
	private bool showingSystemsDialog = true;
	private bool showingChaptersDialog;
	private QuizChapter selectedQuizSystem;
	private List<GameObject> targetedObjects;
	private bool isStillOnSearch;
	private Vector2 verticalScrollPos;
	private Rect verticalScrollRect;
	private bool storeFlag;
	public int quickviewsTabWidth = 35;
	private Rect storeRect;
	private Rect notecardRect = new Rect(0,0,0,0);
	private string notecardHelpText = "Double-tap here to type.";
	private string notecardText = string.Empty;
	private string notecardDefaultTitle = "Textbox";
	private string notecardTitle = string.Empty;
	private bool notecardVisible;
	private List<reviewButton> qvButtons;
	private Rect moreRect;
	private List<string> buttonsPressed;
	private bool readyForLastQV;
	private Rect AZIndexRect;
	private ExternalAssetFunctions externalAssetFunctionsReference;
	private bool showSearchAZIndex;
	private Rect searchTypeRect;
	public Rect placementRect;
	public Rect insidePlacementRect;
	public float scaleMod;
	private Vector2 reviewScrollPos;
	private Vector2 checkScrollPos;
	private Texture2D displayedImage;
	private bool marketingOpen;
	public string currentMovieName = string.Empty;
	private bool manuallyPaused;
	private Texture2D[] thumbArray;
	private Vector2 touchPos;
	public bool endOfScene;
	/// <summary>
	/// These pixel sizes are base values. Awake multiplies each by guiModifier, so bottomBarHeight
	/// becomes 124 and topBarHeight 86 when the factor is 2.
	/// </summary>
	private int bottomBarHeight = 62;
	private int topBarHeight = 43;
	private int breadcrumbHeight = 20;
	private int breadcrumbRows = 1;
	private int navTop = 104;
	private int navBottom = 410;
	private int navRight = 143;
	private int lastHeight;
	private int lastWidth;
	private bool lastQuickviewsFlag = true;
	/// <summary>
	/// Float base value; Awake scales it without an int cast, giving 1700 when the factor is 2.
	/// </summary>
	private float quickviewsScale = 850;
	public bool genderChanged;
	public bool inTabSwitch;
	/// <summary>
	/// filmstripHeight and filmstripTabHeight start at 0, so Awake's scaling leaves both at 0.
	/// </summary>
	private float filmstripHeight;
	private float filmstripTabHeight;
	private float filmstripTabWidth = 39;
	/// <summary>
	/// Set once in the constructor from unscaled values.
	/// </summary>
	private float currentBottomHeight;
	private float definitionHeight;
	private Rect definitionRect;
	private Rect toolsRect;
	private Rect menuRect;
	private Rect quickviewsRect;
	private Rect popupRect;
	private Rect helpRect;
	private Rect marketingRect;
	private Rect drawRect;
	private Rect screenshotRect;
	private Rect quizRect;
	private int popupWidth;
	private int popupHeight;
	private bool popupBool;
	private string popupStyle = string.Empty;
	private bool contentLoaded;
	private int arrowSize = 14;
	private int playbackMode;
	/// <summary>
	/// These references are filled in Awake by GetComponent with a type-name string; any that are
	/// absent stay null.
	/// </summary>
	private Main_VB mainScriptReference;
	private TimelineManagerFunctions timelineManagerFunctionsReference;
	private ObjectInspectionCamera objectInspectionScript;
	private GUIFunctions guiFunctionsReference;
	private CameraFunctions cameraFunctionsReference;
	private CannedAnimationFunctions cannedAnimationFunctionsReference;
	private VisibilityFunctions visibilityFunctionsReference;
	private SelectionFunctions selectionFunctionsReference;
	private UtilityFunctions utilityFunctionsReference;
	private systemLoadingBar systemLoadingBarReference;
	private SearchFunctions searchFunctionsReference;
	private XMLFunctions xmlFunctionsReference;
	private LoadingFunctions loadingFunctionsReference;
	private CameraManager cameraManagerReference;
	private VersionChecker versionCheckerReference;
	private bool menuFlag;
	public bool quickviewsFlag;
	private bool definitionFlag;
	private bool viewsFlag;
	private bool toolsFlag;
	private bool drawFlag;
	private bool screenshotFlag;
	public bool quizFlag;
	private bool helpFlag;
	private bool searchFlag;
	private bool searchTypeFlag;
	private bool popupFlag;
	public bool landscapeFlag;
	public GUISkin vbSkin;
	public GUISkin helpSkin;
	private string hideShowLabel = "Hide";
	private string controlLabel = "Joystick Control";
	private string autoCameraLabel = "Auto Off";
	private GameObject joy;
	private GameObject lastBreadcrumbObj;
	private Array ancestorList;
	private string gender = "female";
	/// <summary>
	/// Created empty in Awake; checklistHash has no initializer and Awake does not create it.
	/// </summary>
	public Hashtable viewsHash;
	public Hashtable checklistHash;
	/// <summary>
	/// Searched by findViewsWithSubstring; it must be non-null before that call or the foreach
	/// throws.
	/// </summary>
	public List<indexedObject> indexedViews;
	private List<indexedObject> qvSearchResults;
	private bool keepTrackOfMovieTime;
	private float moviePlayTime;
	private GameObject movieAsset;
	private Texture2D movieThumb;
	public string quickviewsFullName = string.Empty;
	public string quickviewsTimeline = string.Empty;
	/// <summary>
	/// Initial quickviews selection key, used until something else assigns it.
	/// </summary>
	public string quickviewsSelection = "circulatory";
	public string lastQuickviewsSelection = string.Empty;
	private int rowCount = 6;
	private int qvStart;
	private int qvEnd;
	private bool loading;
	private bool touchingGUI;
	private int loadContent;
	private int ppOrientation;
	public bool autoOffConfirm;
	private bool wasPlayingBeforeAutoOffConfirm;
	private string searchString;
	private Rect searchRect;
	private bool showSearchResults;
	private Rect searchResultsRect;
	private float searchResultsHeight;
	/// <summary>
	/// Base width; Awake scales it to 784 when guiModifier returns 2.
	/// </summary>
	private int searchResultsWidth = 392;
	private string tempString;
	private string removeSpacesString;
	private bool kbWasOpened;
	private string searchingIndicator = string.Empty;
	private float lastSearchTime;
	private float addedTime;
	private string addedDisplay = string.Empty;
	private int resultsPage;
	private bool stringTooSmall;
	/// <summary>
	/// Base row height; scaled by Awake to 88 when the factor is 2.
	/// </summary>
	private int searchItemHeight = 44;
	private int resultsPerPage = 14;
	private bool touchWhileSearching;
	private string activeHelpTab = "views";
	/// <summary>
	/// An int of -1 has every bit set, so as a layer bitmask it includes all 32 layers.
	/// </summary>
	public int lastCullingMask = -1;
	public bool tappedAutoOffAlready;
	public bool quizzingMode;
	private bool lastQuizzingMode;
	public bool showingDrawPopupWarning;
	public bool joystickOn;
	private bool tookScreenshot;
	private bool acceptedScreenshotName;
	private string screenshotName = string.Empty;
	private bool emailScreenshot;
	private bool screenshotMessage;
	private float screenshotMessageTime;
	private bool atlasAdMessage;
	private float atlasAdMessageTime;
	private bool ewToolBool;
	private bool ewAniBool;
	private bool ewInfoBool;
	private bool ewPopupBool;
	private bool ewQuizBool;
	private bool ewPlayPauseBool;
	private Rect infoRectEW;
	private Rect docsRectEW;
	private Rect toolRectEW;
	private Rect sceneRectEW;
	private Rect popupRectEW;
	private Rect subSceneRectEW;
	private double subSceneNumEW = -1;
	private int popupWidthEW;
	private int popupHeightEW;
	private string popupStyleEW = string.Empty;
	public string transparentSolidLabel = "Fade";
	private Texture2D bgImagePortrait;
	private Texture2D bgImageLandscape;
	private bool onHomeScreen;
	private bool onMediaScreen;
	private bool onReviewScreen;
	public bool loadedCurrentScene;
	public ReferenceManager referenceManager;
	private GUISkin bottomBarSkin;
	private GUISkin popupsSkin;
	private GUISkin topAreaSkin;
	private GUISkin homescreenSkin;
	private GUISkin quizSkin;
	private Texture2D[] chapterButtons;
	private Texture2D reviewKeyConceptsButton;
	private Texture2D playAllButton;
	private int currentKCIndex;
	public bool currentlyLoading = true;
	/// <summary>
	/// Awake gives this 6 slots, and setSpinnerImages replaces it with a 12-slot array.
	/// </summary>
	private Texture2D[] spinnerTextures;
	private int spinCount;
	private float spinTimer;
	private string mockup_reviewPageMode = "toc";
	private bool mockup_isMoreEnabled;
	private bool mockup_isSearchEnabled;
	private bool mockup_isReviewEnabled;
	private bool mockup_isSaveViewEnabled;
	private bool mockup_isActionsEnabled;
	private bool mockup_isDefinitionEnabled;
	private bool mockup_isOverviewEnabled;
	private bool showIndexPlaceholder;
	private float[] totalIndexViews;
	private bool isDontChecked;
	private int saveNotecardType;
	private int waitUntilNextUpdateForScreenshot = -1;
	private Rect sideBtnScrollRect;
	private float blueNotificationFadeTime;
	public bool beingDragged;
	private string scrollBeingTouched = string.Empty;

/// <summary>
/// Runs before Awake, so it adds the unscaled initializers: 0 + 0 + 62 = 62. Awake does not
/// recompute this sum after it scales the heights, so the value stays 62.
/// </summary>
public guiMenu()
{
	currentBottomHeight = filmstripTabHeight + filmstripHeight + bottomBarHeight;
}
	
/// <summary>
/// Must run before any accessor that returns a size: the size fields hold base values until the
/// scaling block below multiplies them.
/// </summary>
public virtual void Awake()
{
	// Resets this stored flag to 0 each time the component wakes.
	PlayerPrefs.SetInt("_launchMovie",0);
	
	spinnerTextures = new Texture2D[6];
	// GameObject.Find returns null when no active object named "RefMan" exists; the chained
	// GetComponent call would then throw a NullReferenceException and stop the rest of Awake.
	referenceManager = GameObject.Find("RefMan").GetComponent<ReferenceManager>();
	viewsHash = new Hashtable();
	ancestorList = new Array();

	// camObj is reused below for the ObjectInspectionCamera lookup.
	GameObject camObj = GameObject.Find("Main Camera");
	
	helpSkin = Resources.Load("skins/HelpSkin")as GUISkin;
	touchingGUI = false;

	//iPad
		bottomBarHeight *= (int)guiModifier();
		// guiModifier returns only 1.0 or 2.0, so the (int) cast is exact here: 43 times 2 gives
		// 86. Awake is the only place shown that scales these fields, and running the block again
		// would scale them twice.
		topBarHeight *= (int)guiModifier();
		breadcrumbHeight *= (int)guiModifier();
		navTop *= (int)guiModifier();
		navBottom *= (int)guiModifier();
		navRight *= (int)guiModifier();
		// Float fields are multiplied directly, without the int cast.
		quickviewsScale *= guiModifier();
		arrowSize *= (int)guiModifier();
		searchResultsWidth *= (int)guiModifier();
		searchItemHeight *= (int)guiModifier();
		// These two are 0 here, so the product stays 0 whatever the factor.
		filmstripTabHeight *= guiModifier();
		filmstripTabWidth *= guiModifier();
		filmstripHeight *= guiModifier();
		defaultNotecardSize *= guiModifier();
		sideWidth *= guiModifier();
		statusBarHeight *= guiModifier();
	
	// The string form of GetComponent returns a Component, and "as" turns a missing or mismatched
	// component into null rather than an exception.
	timelineManagerFunctionsReference = GetComponent("TimelineManagerFunctions") as TimelineManagerFunctions;
	objectInspectionScript = camObj.GetComponent("ObjectInspectionCamera") as ObjectInspectionCamera;
	guiFunctionsReference = GetComponent("GUIFunctions") as GUIFunctions;
	cameraFunctionsReference = GetComponent("CameraFunctions") as CameraFunctions;
	cannedAnimationFunctionsReference = GetComponent("CannedAnimationFunctions") as CannedAnimationFunctions;
	visibilityFunctionsReference = GetComponent("VisibilityFunctions") as VisibilityFunctions;
	selectionFunctionsReference = GetComponent("SelectionFunctions") as SelectionFunctions;
	utilityFunctionsReference = GetComponent("UtilityFunctions") as UtilityFunctions;
	searchFunctionsReference = GetComponent("SearchFunctions") as SearchFunctions;
	xmlFunctionsReference = GetComponent("XMLFunctions") as XMLFunctions;
	mainScriptReference = GetComponent("Main_VB") as Main_VB;
	loadingFunctionsReference = GetComponent("LoadingFunctions") as LoadingFunctions;
	// Finds "Main Camera" again instead of reusing camObj; both lookups need that object to exist.
	cameraManagerReference = (GameObject.Find("Main Camera").GetComponent("CameraManager")) as CameraManager;
	versionCheckerReference = GetComponent("VersionChecker") as VersionChecker;

	externalAssetFunctionsReference = GetComponent("ExternalAssetFunctions") as ExternalAssetFunctions;
	toolsRect = new Rect(0,0,0,0);
	menuRect = new Rect(0,0,0,0);
	quickviewsRect = new Rect(0,0,0,0);
	definitionRect = new Rect(1025, 0, 0, 0);
	popupRect = new Rect(0,0,0,0);
	helpRect = new Rect(0,0,0,0);
	drawRect = new Rect(0,0,0,0);
	screenshotRect = new Rect(0,0,0,0);
	quizRect = new Rect(0,0,0,0);
	// Takes Screen.width and Screen.height as they are at Awake, so this rect does not follow
	// later screen size changes by itself.
	marketingRect = new Rect(0,0,Screen.width,Screen.height);

	GameObject systemLoadBarFill = GameObject.Find("systemLoadBarFill");
	// Like the "RefMan" lookup, this throws if no object named "systemLoadBarFill" is found.
	systemLoadingBarReference = systemLoadBarFill.GetComponent( "systemLoadingBar") as systemLoadingBar;
	
	quickviewsFlag = false;
	quizzingMode = false;
	lastQuizzingMode = false;

	showingDrawPopupWarning = false;
	tookScreenshot = false;
	atlasAdMessage = false;
	emailScreenshot = false;
	screenshotMessage = false;
	
	// usingiPad2 is true when either screen side is 1000 pixels or less. That branch loads the
	// base skins; larger screens get the "_HD" variants.
	if(usingiPad2())
	{
		vbSkin = Resources.Load("skins/VB_GUISkin") as GUISkin;
		bottomBarSkin = Resources.Load("skins/BottomBarSkin") as GUISkin;
		popupsSkin = Resources.Load("skins/PopupsSkin") as GUISkin;
		topAreaSkin = Resources.Load("skins/TopBarSkin") as GUISkin;
		quizSkin = Resources.Load("skins/QuizSkin") as GUISkin;
		homescreenSkin = Resources.Load("skins/HomescreenSkin") as GUISkin;
		// Stores the chosen homescreen skin path under "_vbskin" for any code that reads that key.
		PlayerPrefs.SetString("_vbskin","skins/HomescreenSkin");
	}
	else
	{
		vbSkin = Resources.Load("skins/VB_GUISkin_HD") as GUISkin;
		bottomBarSkin = Resources.Load("skins/BottomBarSkin_HD") as GUISkin;
		popupsSkin = Resources.Load("skins/PopupsSkin_HD") as GUISkin;
		topAreaSkin = Resources.Load("skins/TopBarSkin_HD") as GUISkin;
		quizSkin = Resources.Load("skins/QuizSkin_HD") as GUISkin;
		homescreenSkin = Resources.Load("skins/HomescreenSkin_HD") as GUISkin;
		PlayerPrefs.SetString("_vbskin","skins/HomescreenSkin_HD");
	}
	
	// Hard-coded feature switches; nothing in Awake reads preferences to set them.
	mockup_isMoreEnabled = true;
	mockup_isSearchEnabled = true;
	mockup_isReviewEnabled = true;
	mockup_isSaveViewEnabled = false;
	mockup_isActionsEnabled = false;
	mockup_isDefinitionEnabled = false;
	mockup_isOverviewEnabled = true;
	
	showIndexPlaceholder = false;
	
	isDontChecked = false;
        

	// The dialog is hidden only when the key exists with value 1; a missing key or any other value
	// leaves the default true.
	if(PlayerPrefs.HasKey("_systemsDialog")&&PlayerPrefs.GetInt("_systemsDialog")==1)
	{
		showingSystemsDialog = false;
	}
	
	// showingChaptersDialog already defaults to false, so it ends false whether or not this branch
	// runs.
	if(PlayerPrefs.HasKey("_chaptersDialog")&&PlayerPrefs.GetInt("_chaptersDialog")==1)
	{
		showingChaptersDialog = false;
	}
	
	availablePurchases = 1;
	
}

/// <summary>
/// Reports drawOpen, not drawFlag; the two are separate fields.
/// </summary>
public virtual bool DrawActive()
	{
	return drawOpen;
	}

/// <summary>
/// Returns 250 before Awake, and 250 or 500 after Awake, depending on guiModifier.
/// </summary>
public virtual float getSideWidth()
{
    return sideWidth;
}

public virtual int movieSpinnerValue()
{
    return movieSpinner;
}

/// <summary>
/// Plain wrapper over _useMovieBundle with no checks on get or set.
/// </summary>
public virtual bool useMovieBundle
{
	get{return _useMovieBundle;}
	set{_useMovieBundle = value;}
}

public virtual bool isChecklistOpen()
{
	return checklistOpen;
}

public virtual bool isNotecardVisible()
{
    return notecardVisible;
}

/// <summary>
/// Returns the scaled value once Awake has run: 62 on small screens, 124 where guiModifier returns
/// 2.
/// </summary>
public virtual int getBottomBarHeight()
{
    return bottomBarHeight;
}

/// <summary>
/// Returns 43 or 86 after Awake, by the same scaling.
/// </summary>
public virtual int getTopBarHeight()
{
    return topBarHeight;
}

public virtual bool getOnHomeScreen()
{
    return onHomeScreen;
}

/// <summary>
/// Does a case-insensitive substring search over the indexed views. Entries whose displayName
/// contains "Quiz" are skipped, and that check is case-sensitive and done on the original text. An
/// empty subStr matches every other entry, because every string contains "". Results keep the order
/// of indexedViews. A view without text or sub-views is matched on its other fields; a null subStr
/// throws.
/// </summary>
public virtual System.Collections.Generic.List<indexedObject> findViewsWithSubstring(string subStr)
{
	var foundViews = new System.Collections.Generic.List<indexedObject>();
	// Lowercased once so each field comparison below only lowercases the item side.
	var subStrLower = subStr.ToLower();
    // Each item's type, sectionName, displayName and target are lowercased without null checks, so
    // a null in any of them throws.
    foreach (indexedObject item in indexedViews)
    {
		// An entry named "Practice Quiz" is skipped, but "practice quiz" is kept, because this
		// test is case-sensitive.
		if(!item.displayName.Contains("Quiz"))
		{
        // && binds tighter than ||, so the assetText null check guards only its own term; a match
        // on an earlier field short-circuits the rest.
        if( item.type.ToLower().Contains(subStrLower) ||
		    item.sectionName.ToLower().Contains(subStrLower) ||
            item.displayName.ToLower().Contains(subStrLower) ||
            item.target.ToLower().Contains(subStrLower) ||
			item.assetText != null && item.assetText.ToLower().Contains(subStrLower) ||
			hasSubviewWithString(item, subStrLower) )
		    {
			    foundViews.Add(item);
		    }
		}
    }
	return foundViews;
}

/// <summary>
/// Lowercases only the button names, so subStr must already be lowercase. findViewsWithSubstring
/// passes its lowered string; a raw "Aorta" would never match. A null buttonNames gives false, but
/// a null entry inside it throws.
/// </summary>
public virtual bool hasSubviewWithString(indexedObject obj, string subStr)
{
	if(obj.buttonNames == null)
		return false;
	foreach(string item in obj.buttonNames)
	{
		if (item.ToLower().Contains(subStr))
		{
			return true;
		}
	}
	return false;
}

/// <summary>
/// Scans sections in list order and each section's nodes in order, comparing target with exact,
/// case-sensitive ==. The first match wins and returns that node's own buttons list, so changes to
/// it affect the node. It returns null when nothing matches, so callers must check before
/// iterating.
/// </summary>
public virtual System.Collections.Generic.List<reviewButton> findQVButtonsFromQV(string str, System.Collections.Generic.List<reviewSection> target)
{
	foreach(reviewSection section in target)
	{
   		foreach(reviewObject item in section.nodes)
   		{
		    if(item.target==str)
		    {
			    return item.buttons;
		    }
		}
	}
	return null;
}

/// <summary>
/// Uses the same scan order and matching as findQVButtonsFromQV but returns the enclosing section's
/// name. string.Empty means no match, which looks the same as a match on a section whose name is
/// empty.
/// </summary>
public virtual string findReviewSectionNameFromQV(string str, System.Collections.Generic.List<reviewSection> target)
{
	foreach(reviewSection section in target)
	{
   		foreach(reviewObject item in section.nodes)
   		{
		    if(item.target==str)
		    {
			    return section.name;
		    }
		}
	}
	
	return string.Empty;
}

/// <summary>
/// Allocates 12 slots but loads only indices 0 to 5, from frames numbered 1 to 6; slots 6 to 11
/// stay null. The suffix is "hd" when usingiPad2 is false, so i = 0 on a 2048x1536 screen loads
/// "ipad/btn_spin_1_en_hd". Resources.Load gives null for a missing path, and the "as" cast keeps
/// it null.
/// </summary>
public virtual void  setSpinnerImages()
{
    spinnerTextures = new Texture2D[12];
    for (var i=0; i<6; i++)
    {
        spinnerTextures[i] = Resources.Load("ipad/btn_spin_"+(i+1)+"_en_"+(!usingiPad2() ? "hd" : "sd")) as Texture2D;
    }
}

/// <summary>
/// Clears slots 0 to 5 so those textures lose this reference, then asks Unity to unload assets that
/// nothing references. Textures still held elsewhere remain loaded. spinnerTextures must already
/// exist, which Awake ensures.
/// </summary>
public virtual void  destroySpinnerImages()
{
    for (var i=0; i<6; i++)
    {
        spinnerTextures[i] = null;
    }
    Resources.UnloadUnusedAssets();
}

/// <summary>
/// Drops both background references before the unload request, so Unity can free them if no other
/// object holds them.
/// </summary>
public virtual void  destroyBgImages()
{
    bgImagePortrait = null;
    bgImageLandscape = null;
    Resources.UnloadUnusedAssets();
}

/// <summary>
/// Returns true unconditionally; availablePurchases and the other purchase fields do not affect it.
/// </summary>
public virtual bool isPurchased()
{
	
	return true;
}

public virtual bool usingiPad2()
{	
	// A 1024x768 screen gives true because its height is 768 or less; a 2048x1536 screen gives
	// false because both sides exceed 1000.
	return Screen.width <= 1000 || Screen.height <= 1000;
}

/// <summary>
/// Gives 2.0 on screens larger than 1000 pixels on both sides and 1.0 otherwise. Awake multiplies
/// the base pixel sizes by this value.
/// </summary>
public virtual float guiModifier()
{
    return (!usingiPad2() ? 2.0f : 1.0f);
}

	
}
