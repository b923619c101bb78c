/*
 * Drives scene loading from an integer request code stored under the PlayerPrefs key
 * "_load_content". Awake seeds that key with 25, fills definitionsHash from the "definitions" XML
 * resource and caches components from the "Body" object. FixedUpdate polls the key, maps codes 0
 * to 24 to a scene name plus timeline, quiz, menu and audio state, and sets newScene; its next
 * tick either marks the first scene as seen or arms the loading bar. Update starts LoadLevelAsync
 * once initialized is true and loadScene is non-empty, and when the load completes it hides the
 * bar and calls OnLevelWasLoaded with a selection derived from the code.
 */
using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Boo.Lang.Runtime;


[Serializable()]
public class systemLoadingBar : MonoBehaviour
{
	private TimelineManagerFunctions timelineManagerFunctionsReference;
	private CannedAnimationFunctions cannedAnimationFunctionsReference;
	private GUIFunctions guiFunctionsReference;
	private LoadingFunctions loadingFunctionsReference;
	private Main_VB mainScriptReference;
	private guiMenu guiMenuReference;
	private Rect originalPixelRect;
	private GameObject textObjectHD;
	private AsyncOperation async;
	/// <summary>
	/// True once LoadLevelAsync has been issued for loadScene; FixedUpdate sets it back to false to
	/// allow the next load.
	/// </summary>
	private bool startLoad;
	public bool initialized;
	private float levelProgress;
	/// <summary>
	/// Name of the scene requested or loaded; the empty string keeps Update from loading anything.
	/// </summary>
	public string loadScene;
	/// <summary>
	/// Last code read from "_load_content"; -1 means no request.
	/// </summary>
	private int loadContent;
	private int moviePlayerClosed;
	private int eula;
	private int lastOrientation = -1;
	private AudioClip newClip;
	private float startInitTime;
	/// <summary>
	/// Seconds used as the full span of the time-based progress value in Update.
	/// </summary>
	private float totalInitTime = 22f;
	private GameObject fill;
	private float lastTime;
	private bool finishedLoading;
	/// <summary>
	/// Set for every scene change after the first, so Update passes through "levelswap" before the
	/// async load.
	/// </summary>
	private bool goingToNextScene;
	/// <summary>
	/// Raised when FixedUpdate accepts a request and handled on the following FixedUpdate tick.
	/// </summary>
	private bool newScene;
	private bool skippedLoad;
	public bool loadedFirstScene;
	/// <summary>
	/// Scene used by codes 22, 23 and 24; Awake may append "_no_tangents".
	/// </summary>
	private string sceneToLoad = "full_body";
	/// <summary>
	/// Maps each object name to its definition text, filled in Awake.
	/// </summary>
	public Hashtable definitionsHash;

	public virtual void Awake()
	{
		Application.backgroundLoadingPriority = ThreadPriority.High;
		definitionsHash = new Hashtable();
		// Each key is reset to -1 first; for "_load_content" that value means no request in
		// FixedUpdate.
		PlayerPrefs.SetInt("_load_content", -1);
		PlayerPrefs.SetInt("_movieplayer_closed", -1);
		PlayerPrefs.SetInt("_eula", -1);
		loadContent = PlayerPrefs.GetInt("_load_content");
		if (RuntimeServices.EqualityOperator(loadContent, null))
		{
			loadContent = -1;
		}
		loadScene = string.Empty;
		fill = GameObject.Find("systemLoadBarFill");
		GameObject go = GameObject.Find("Body");
		timelineManagerFunctionsReference = (TimelineManagerFunctions)go.GetComponent("TimelineManagerFunctions");
		cannedAnimationFunctionsReference = (CannedAnimationFunctions)go.GetComponent("CannedAnimationFunctions");
		mainScriptReference = (Main_VB)go.GetComponent("Main_VB");
		guiFunctionsReference = (GUIFunctions)go.GetComponent("GUIFunctions");
		loadingFunctionsReference = (LoadingFunctions)go.GetComponent("LoadingFunctions");
		guiMenuReference = (guiMenu)go.GetComponent("guiMenu");
		TextAsset def = Resources.Load("definitions") as TextAsset;
		string id = string.Empty;
		string str = string.Empty;
		string def_text = string.Empty;
		int i = 0;
		// For example, a 1024 by 768 screen turns "full_body" into "full_body_no_tangents".
		if (Screen.width == 1024 || Screen.height == 1024)
		{
			sceneToLoad = sceneToLoad + "_no_tangents";
		}
		if (def != null)
		{
			// Only elements with an "objs" attribute are used; the read after the element moves to
			// the following node, whose Value is taken as the definition text.
			XmlTextReader r = new XmlTextReader(new StringReader(def.text));
			while (r.Read())
			{
				XmlNodeType nType = r.NodeType;
				if (nType == XmlNodeType.Element)
				{
					id = r.GetAttribute("id");
					str = r.GetAttribute("objs");
					if (str != null && r.Read())
					{
						def_text = r.Value;
						char sep = "|"[0];
						UnityScript.Lang.Array objectNames = str.Split(sep);
						for (i = 0; i < objectNames.length; i++)
						{
							// For objs "a|b" and text "x[br]y", both "a" and "b" map to "x",
							// newline, "y"; a later element naming the same object overwrites the
							// earlier text.
							definitionsHash[objectNames[i]] = def_text.Replace("[br]", "\n");
						}
					}
				}
			}
		}
		// The fill bar stays hidden through the first load and is shown only when a later scene
		// change starts.
		fill.guiTexture.enabled = false;
		finishedLoading = false;
		def = null;
		// Code 25 is the start request: FixedUpdate turns it into 22 and clears loadScene, which
		// then loads sceneToLoad with the female gender.
		PlayerPrefs.SetInt("_load_content", 25);
	}

	public virtual void Start()
	{
		// The original inset of this object's GUITexture is kept in originalPixelRect.
		originalPixelRect = guiTexture.pixelInset;
		guiMenuReference.setSpinnerImages();
	}

	public virtual string getiOSDocumentsPath()
	{
		// Traced: "/a/b/X.app/Data" loses its last five characters to give "/a/b/X.app", is cut at
		// the last slash to "/a/b", and returns "/a/b/Documents".
		string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
		path = path.Substring(0, path.LastIndexOf("/"));
		path = path + "/Documents";
		return path;
	}

	public virtual void FixedUpdate()
	{
		// The key is polled every physics step, so each request block below compares against
		// loadScene to fire only once while the same code stays stored.
		loadContent = PlayerPrefs.GetInt("_load_content");
		// The first accepted request only sets loadedFirstScene and skippedLoad; every later one
		// resets startLoad and finishedLoading so Update runs a fresh load with the bar shown.
		if (newScene)
		{
			if (loadedFirstScene && skippedLoad)
			{
				if ((bool)GameObject.Find("component"))
				{
					UnityEngine.Object.Destroy(GameObject.Find("component"));
				}
				fill.guiTexture.enabled = true;
				startLoad = false;
				startInitTime = Time.time;
				newScene = false;
				goingToNextScene = true;
				finishedLoading = false;
				// Unused assets are released and a collection is forced before the next scene is
				// loaded.
				Resources.UnloadUnusedAssets();
				GC.Collect();
			}
			else
			{
				Debug.Log("LOADED FIRST SCENE!");
				loadedFirstScene = true;
				skippedLoad = true;
				newScene = false;
			}
		}
		if (loadContent != -1)
		{
			bool load = false;
			string name = string.Empty;
			// Codes 0 to 21 select chapter scenes; "a" scenes at codes 0, 4, 6, 12 and 18 turn
			// movie mode off, as does code 8, and only codes 0, 4, 6, 8, 12, 18 and 20 set a name,
			// which picks the audio clip below.
			if (loadContent == 0 && loadScene != "chapter1a")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = false;
				loadScene = "chapter1a";
				name = "Chapter 1";
				load = true;
			}
			if (loadContent == 1 && loadScene != "chapter1b")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = true;
				loadScene = "chapter1b";
				load = true;
			}
			if (loadContent == 2 && loadScene != "chapter2a")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = true;
				loadScene = "chapter2a";
				load = true;
			}
			if (loadContent == 3 && loadScene != "chapter2b")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = true;
				loadScene = "chapter2b";
				load = true;
			}
			if (loadContent == 4 && loadScene != "chapter3a")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = false;
				name = "Chapter 2";
				loadScene = "chapter3a";
				load = true;
			}
			if (loadContent == 5 && loadScene != "chapter3b")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = true;
				loadScene = "chapter3b";
				load = true;
			}
			if (loadContent == 6 && loadScene != "chapter4a")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = false;
				loadScene = "chapter4a";
				name = "Chapter 3";
				load = true;
			}
			if (loadContent == 7 && loadScene != "chapter4b")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = true;
				loadScene = "chapter4b";
				load = true;
			}
			if (loadContent == 8 && loadScene != "chapter5a")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = false;
				loadScene = "chapter5a";
				name = "Chapter 4";
				load = true;
			}
			if (loadContent == 9 && loadScene != "chapter5b")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = true;
				loadScene = "chapter5b";
				load = true;
			}
			if (loadContent == 10 && loadScene != "chapter6a")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = true;
				loadScene = "chapter6a";
				load = true;
			}
			if (loadContent == 11 && loadScene != "chapter6b")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = true;
				loadScene = "chapter6b";
				load = true;
			}
			if (loadContent == 12 && loadScene != "chapter7a")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = false;
				loadScene = "chapter7a";
				name = "Chapter 5";
				load = true;
			}
			if (loadContent == 13 && loadScene != "chapter7b")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = true;
				loadScene = "chapter7b";
				load = true;
			}
			if (loadContent == 14 && loadScene != "chapter8a")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = true;
				loadScene = "chapter8a";
				load = true;
			}
			if (loadContent == 15 && loadScene != "chapter8b")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = true;
				loadScene = "chapter8b";
				load = true;
			}
			if (loadContent == 16 && loadScene != "chapter9a")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = true;
				loadScene = "chapter9a";
				load = true;
			}
			if (loadContent == 17 && loadScene != "chapter9b")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = true;
				loadScene = "chapter9b";
				load = true;
			}
			if (loadContent == 18 && loadScene != "chapter10a")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = false;
				loadScene = "chapter10a";
				name = "Chapter 8";
				load = true;
			}
			if (loadContent == 19 && loadScene != "chapter10b")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = true;
				loadScene = "chapter10b";
				load = true;
			}
			if (loadContent == 20 && loadScene != "chapter11a")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = false;
				loadScene = "chapter11a";
				name = "Chapter 9";
				load = true;
			}
			if (loadContent == 21 && loadScene != "chapter11b")
			{
				timelineManagerFunctionsReference.exploreModeOn = false;
				timelineManagerFunctionsReference.movieModeOn = true;
				loadScene = "chapter11b";
				load = true;
			}
			// Codes 22 and 23 load sceneToLoad and set the gender to female or male when that
			// scene is not the current loadScene; if it already is, the branches below switch
			// gender in place.
			if (loadContent == 22 && loadScene != sceneToLoad)
			{
				loadScene = sceneToLoad;
				Resources.UnloadUnusedAssets();
				GC.Collect();
				lastTime = Time.time;
				startInitTime = lastTime;
				// A running quiz is ended before the menu is switched to the "views" buttons.
				if (guiMenuReference.referenceManager.quizManager().quizInProgress)
				{
					guiMenuReference.referenceManager.quizManager().endQuiz();
				}
				guiMenuReference.toggleButtons("views");
				guiMenuReference.quickviewsFlag = false;
				guiMenuReference.quickviewsSelection = string.Empty;
				mainScriptReference.gender = "female";
				load = true;
			}
			else
			{
				if (loadContent == 23 && loadScene != sceneToLoad)
				{
					loadScene = sceneToLoad;
					Resources.UnloadUnusedAssets();
					GC.Collect();
					lastTime = Time.time;
					startInitTime = lastTime;
					guiMenuReference.quickviewsFlag = false;
					guiMenuReference.quickviewsSelection = string.Empty;
					if (guiMenuReference.referenceManager.quizManager().quizInProgress)
					{
						guiMenuReference.referenceManager.quizManager().endQuiz();
					}
					guiMenuReference.toggleButtons("views");
					mainScriptReference.gender = "male";
					load = true;
				}
				else
				{
					// Swapping gender without a reload: the camera, its light and the "Reflected
					// light" and "Key light" objects all get the same culling mask, also stored in
					// lastCullingMask.
					if (loadContent == 22 && mainScriptReference.gender != "female")
					{
						guiMenuReference.genderChanged = true;
						mainScriptReference.gender = "female";
						mainScriptReference.mainCamera.camera.cullingMask = 2049;
						mainScriptReference.mainCamera.light.cullingMask = 2049;
						GameObject.Find("Reflected light").light.cullingMask = 2049;
						GameObject.Find("Key light").light.cullingMask = 2049;
						guiMenuReference.lastCullingMask = 2049;
						guiMenuReference.quickviewsFullName = string.Empty;
						// During a tab switch the quickviews selection is kept and the flag is
						// cleared instead.
						if (!guiMenuReference.inTabSwitch)
						{
							guiMenuReference.quickviewsSelection = string.Empty;
						}
						else
						{
							guiMenuReference.inTabSwitch = false;
						}
						guiMenuReference.lastQuickviewsSelection = string.Empty;
					}
					else
					{
						if (loadContent == 23 && mainScriptReference.gender != "male")
						{
							guiMenuReference.genderChanged = true;
							mainScriptReference.gender = "male";
							mainScriptReference.mainCamera.camera.cullingMask = 1025;
							mainScriptReference.mainCamera.light.cullingMask = 1025;
							GameObject.Find("Reflected light").light.cullingMask = 1025;
							GameObject.Find("Key light").light.cullingMask = 1025;
							guiMenuReference.lastCullingMask = 1025;
							guiMenuReference.quickviewsFullName = string.Empty;
							if (!guiMenuReference.inTabSwitch)
							{
								guiMenuReference.quickviewsSelection = string.Empty;
							}
							else
							{
								guiMenuReference.inTabSwitch = false;
							}
							guiMenuReference.lastQuickviewsSelection = string.Empty;
						}
					}
				}
			}
			// Code 24 loads sceneToLoad and switches the menu to its "quiz" buttons without
			// changing gender.
			if (loadContent == 24 && loadScene != sceneToLoad)
			{
				loadScene = sceneToLoad;
				Resources.UnloadUnusedAssets();
				GC.Collect();
				lastTime = Time.time;
				startInitTime = lastTime;
				guiMenuReference.quickviewsFlag = false;
				guiMenuReference.quickviewsSelection = string.Empty;
				guiMenuReference.toggleButtons("quiz");
				load = true;
			}
			// Codes 25, 26 and 27 redirect to 22, 24 and 23 and clear loadScene, so the next tick
			// passes the loadScene guard and reloads even when sceneToLoad is already loaded.
			if (loadContent == 25)
			{
				PlayerPrefs.SetInt("_load_content", 22);
				loadScene = string.Empty;
			}
			if (loadContent == 26)
			{
				PlayerPrefs.SetInt("_load_content", 24);
				loadScene = string.Empty;
			}
			if (loadContent == 27)
			{
				PlayerPrefs.SetInt("_load_content", 23);
				loadScene = string.Empty;
			}
			// Common reset for any accepted request: the timeline is stopped and rewound, the
			// canned animation cleared, and the camera audio replaced by the clip "audio/" plus
			// name, rewound to zero.
			if (load)
			{
				guiMenuReference.currentlyLoading = true;
				timelineManagerFunctionsReference.initialized = false;
				timelineManagerFunctionsReference.seekTime = 0;
				timelineManagerFunctionsReference.stopTimeline(string.Empty);
				cannedAnimationFunctionsReference.myAnimation = null;
				mainScriptReference.mainCamera.audio.Stop();
				mainScriptReference.mainCamera.audio.clip = Resources.Load("audio/" + name) as AudioClip;
				mainScriptReference.mainCamera.audio.time = (float)0;
				timelineManagerFunctionsReference.EXPLORE_FLAG = true;
				guiMenuReference.tappedAutoOffAlready = false;
				// Picked up by the next FixedUpdate, not by Update.
				newScene = true;
			}
		}
	}

	public virtual void Update()
	{
		// Nothing loads until initialized has been set to true.
		if (initialized && loadScene != string.Empty)
		{
			if (!startLoad)
			{
				// On later scene changes the "levelswap" scene is loaded synchronously before the
				// async load of loadScene starts.
				if (goingToNextScene)
				{
					Application.LoadLevel("levelswap");
					goingToNextScene = false;
					Resources.UnloadUnusedAssets();
				}
				goingToNextScene = false;
				Debug.Log("I'm calling LoadLevelAsync");
				async = Application.LoadLevelAsync(loadScene);
				startLoad = true;
			}
			else
			{
				// Progress is time-based, not taken from async: 11 seconds after startInitTime
				// gives 11 / 22 = 0.5, and 30 seconds gives 1.36, clamped to 1.
				levelProgress = (Time.time - startInitTime) / totalInitTime;
				if (!(levelProgress <= 1f))
				{
					levelProgress = 1f;
				}
				if (!async.isDone)
				{
					// While the load runs, lastTime is refreshed at most every 0.15 seconds and
					// only while rounded progress is under 10.
					float progINT = Mathf.Round(levelProgress * 100);
					if (progINT < 10 && Time.time - lastTime >= 0.15f)
					{
						lastTime = Time.time;
					}
				}
				else if (!finishedLoading)
				{
					fill.guiTexture.enabled = false;
					guiMenuReference.destroyBgImages();
					// Spinner images are destroyed only when movieSpinnerValue returns 0;
					// background images are always destroyed.
					if (guiMenuReference.movieSpinnerValue() == 0)
					{
						guiMenuReference.destroySpinnerImages();
					}
					guiMenuReference.currentlyLoading = false;
					finishedLoading = true;
					Application.backgroundLoadingPriority = ThreadPriority.Low;
					Resources.UnloadUnusedAssets();
					guiMenuReference.loadedCurrentScene = true;
					// Selection is 2 for codes 22 and above and 3 plus the code below 22: code 4
					// gives 2 + 1 + 4 = 7.
					int selection = 2;
					if (PlayerPrefs.GetInt("_load_content") < 22)
					{
						selection = selection + (1 + PlayerPrefs.GetInt("_load_content"));
					}
					// finishedLoading keeps this call to once per load, since startLoad stays true
					// until FixedUpdate resets it.
					loadingFunctionsReference.OnLevelWasLoaded(selection);
				}
			}
		}
	}
}
