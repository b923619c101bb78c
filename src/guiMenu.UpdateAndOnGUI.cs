/*
 * Drives the menu's per-frame behaviour. Update polls input, on-screen keyboard results and
 * PlayerPrefs flags, starts pending scene, timeline and quiz loads once the current scene is
 * ready, and runs a multi-frame screenshot or notecard save. It then sizes the main camera's
 * viewport around the side panel, top bar and filmstrip. OnGUI draws the background, the home or
 * review screen, help, download progress and the joystick placement, then a stack of flag-driven
 * modal dialogs. The two methods share state through fields and PlayerPrefs keys such as
 * "_load_content", which Update re-reads every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public partial class guiMenu : MonoBehaviour
{
  public virtual void Update()
  {
    // The scroll claim lasts only while the left button or touch is held, pressed or released this
    // frame; any idle frame releases it.
    if (!Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0) && !Input.GetMouseButtonUp(0)) this.scrollBeingTouched = String.Empty;
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      Debug.Log("Back pressed.");
      // OnGUI reads this flag to show modal window 20.
      this.askingToLeaveApp = true;
    }
    this.checkSearchFinished();
    // The nested else binds to the wasCanceled test, so a cancelled keyboard abandons the
    // screenshot, while a finished one stores the name and arms the countdown below.
    if (this.screenshotKeyboard) if (this.keyboard.wasCanceled)
      {
        this.tookScreenshot = false;
        this.screenshotKeyboard = false;
      }
      else if (this.keyboard.done)
      {
        this.screenshotName = this.keyboard.text;
        this.acceptedScreenshotName = true;
        // The tookScreenshot branch of this same Update drops this to 2, then 1, then 0 on the
        // next two frames, and saves on the third frame after this one, provided tookScreenshot is
        // still set.
        this.waitUntilNextUpdateForScreenshot = 3;
        this.screenshotKeyboard = false;
      }
    if (this.editNotecardTitle) if (this.keyboard.wasCanceled) this.editNotecardTitle = false;
      else if (this.keyboard.done)
      {
        this.editNotecardTitle = false;
        var newNotecardTitle = this.keyboard.text;
        var notecardSystemName = this.systems[this.editNotecardSystem].name;
        var systemNotecards = this.referenceManager.notecardSaver().getNotecardsForSystem(notecardSystemName);
        // The rename runs only when the typed title differs from the stored actualName, so
        // confirming an unchanged title writes nothing.
        if (newNotecardTitle != this.referenceManager.notecardSaver().notecardList[systemNotecards[this.editNotecardSection]].actualName)
        {
          this.referenceManager.notecardSaver().renameNotecard(this.editNotecardIndex, newNotecardTitle);
        }
      }
    if (this.needToReloadQuizTimeline && this.loadedCurrentScene)
    {
      // Each one-shot flag is cleared before its coroutine starts, so the timeline is started only
      // once per request.
      this.needToReloadQuizTimeline = false;
      this.StartCoroutine(this.timelineManagerFunctionsReference.initTimeline(this.selectedQuizSystem.quizzes[this.selectedQuizIndex].timelineString));
    }
    if (this.callInitTimelineOnNextUpdate)
    {
      this.callInitTimelineOnNextUpdate = false;
      this.StartCoroutine(this.timelineManagerFunctionsReference.initTimeline(this.quickviewsTimeline));
    }
    // Scene loads requested before the current scene finishes loading are deferred here until
    // loadedCurrentScene is true.
    if (this.needsToLoadExtraScene != String.Empty && this.loadedCurrentScene)
    {
      this.currExtraScene = this.needsToLoadExtraScene;
      this.loadExtraScene(this.currExtraScene);
      this.needsToLoadExtraScene = String.Empty;
    }
    if (this.loadingExtraScene && this.loadedCurrentScene)
    {
      // reparentExtraScene is polled every frame while loading; a true result ends loading, and
      // the quickviews timeline then starts unless a quiz is running.
      this.loadingExtraScene = !this.reparentExtraScene();
      if (!this.loadingExtraScene && !this.referenceManager.quizManager().quizInProgress) this.StartCoroutine(this.timelineManagerFunctionsReference.initTimeline(this.quickviewsTimeline));
    }
    if (this.notecardVisible) this.updateNotecardText();
    // filmstripCurrentTime is a timestamp, with zero or negative meaning unarmed; five seconds
    // after it was set, the bottom area collapses to its resting height.
    if (!(this.filmstripCurrentTime <= 0) && !(Time.time - this.filmstripCurrentTime < 5))
    {
      // Two tab rows are used for more than six sections, or for more than five on screens under
      // 1024 wide (a width under 768 is also under 1024). For example, six sections at 800 wide
      // give two rows, and at 1280 wide give one.
      if (this.selectedSystem.sections.Count > 6 || (Screen.width < 1024 || Screen.width < 768) && this.selectedSystem.sections.Count > 5) this.currentBottomHeight = this.filmstripTabHeight * 2 + this.bottomBarHeight;
      else this.currentBottomHeight = this.filmstripTabHeight + this.bottomBarHeight;
      // Setting -1 disarms the timer, and the zeroed sizes force OnGUI's resize branch to run
      // again on the next draw.
      this.filmstripCurrentTime = -1;
      this.lastScreenWidth = 0;
      this.lastScreenHeight = 0;
      this.lastHeight = 0;
      this.lastWidth = 0;
    }
    // A queued quiz waits until the timeline manager is initialized.
    if (this.timelineManagerFunctionsReference.initialized && !(this.quizToLaunch == null))
    {
      if (this.quizToLaunch.type == "MC") this.displayedImage = (Texture2D)(Resources.Load("images/" + this.quizToLaunch.shortName));
      else this.displayedImage = null;
      if (this.quizToLaunch.type != "MC")
      {
        // A female quiz writes 22 unless the gender is already female, and a male quiz writes 23
        // unless it is already male. loadContent reads this back further down this same Update.
        if (!this.quizToLaunch.isMale && this.mainScriptReference.gender != "female") PlayerPrefs.SetInt("_load_content", 22);
        else if (this.quizToLaunch.isMale && this.mainScriptReference.gender != "male") PlayerPrefs.SetInt("_load_content", 23);
        if (this.currExtraScene != this.quizToLaunch.scene)
        {
          this.destroyExtraScenes();
          this.currExtraScene = this.quizToLaunch.scene;
          // An empty scene name leaves no extra scene loaded after the old ones are destroyed.
          if (this.currExtraScene != String.Empty) this.loadExtraScene(this.currExtraScene);
        }
      }
      this.referenceManager.quizManager().startQuiz(this.quizToLaunch);
      // The queue is cleared so startQuiz runs once per request.
      this.quizToLaunch = null;
    }
    if (this.openingSubview && !this.cameraFunctionsReference.animating) this.openingSubview = false;
    if (!Input.GetMouseButton(0)) this.isStillOnSearch = false;
    this.checkPlayerPrefs();
    if (this.movieAsset != null) this.movieAsset.transform.position = this.mainScriptReference.mainCamera.transform.position;
    this.loadContent = PlayerPrefs.GetInt("_load_content");
    this.ppOrientation = PlayerPrefs.GetInt("Orientation");
    // The scale never goes above 1, so the 1024x768 layout only shrinks. At 800x600 it is min(1,
    // 0.78125, 0.78125) = 0.78125; at 2048x1536 it stays 1.
    this.scaleMod = Mathf.Min(Mathf.Min(1, Screen.width / 1024f), Screen.height / 768f);
    // The layout is centred on screen. At 1280x800 the scale is min(1, 1.25, 1.0417) = 1, giving
    // the rect (128, 16, 1024, 768).
    this.placementRect = new Rect((Screen.width - 1024 * this.scaleMod) / 2, (Screen.height - 768 * this.scaleMod) / 2, 1024 * this.scaleMod, 768 * this.scaleMod);
    this.insidePlacementRect = new Rect(Mathf.Max(0, (Screen.width - 1024 * this.scaleMod) / 2), Mathf.Max(0, (Screen.height - 768 * this.scaleMod) / 2), 1024 * this.scaleMod, 768 * this.scaleMod);
    if (this.tookScreenshot)
    {
      // The finished flag is set either by doScreenshotTasks or by the notecard branch below. The
      // notification chosen depends on whether the export name in "_saveScreenString" is still
      // set.
      if (PlayerPrefs.GetInt("_saveScreenshotFinished") == 1)
      {
        Debug.Log("SaveScreenshotFinished");
        this.screenshotMessage = true;
        this.screenshotMessageTime = Time.time;
        if (PlayerPrefs.GetString("_saveScreenString") != String.Empty)
        {
          this.blueNotificationString = "Screenshot exported to Pictures folder.";
          this.blueNotificationFadeTime = Time.time;
          PlayerPrefs.SetString("_saveScreenString", String.Empty);
        }
        else
        {
          this.blueNotificationString = PlayerPrefs.GetString("_saveScreenString2") + " saved to My Notecards.";
          this.blueNotificationFadeTime = Time.time;
          PlayerPrefs.SetString("_saveScreenString2", String.Empty);
        }
        this.tookScreenshot = false;
        // -1 keeps the countdown from matching 0 again until a new name is accepted.
        this.waitUntilNextUpdateForScreenshot = -1;
        PlayerPrefs.SetInt("_saveScreenshotFinished", 0);
      }
      else if (this.acceptedScreenshotName)
      {
        if (this.waitUntilNextUpdateForScreenshot == 0)
        {
          // Type 1 exports an image file; any other type saves a notecard instead.
          if (this.saveNotecardType == 1)
          {
            this.acceptedScreenshotName = false;
            var timeStamp = DateTime.Now.ToString();
            // Characters such as slashes and colons in the culture's date format would be invalid
            // in a file or display name, so they are replaced.
            timeStamp = timeStamp.Replace("/", "-");
            timeStamp = timeStamp.Replace(":", ".");
            if (this.screenshotName == String.Empty) this.screenshotName = "Screen Shot " + timeStamp;
            PlayerPrefs.SetString("_saveScreenString", this.screenshotName);
            PlayerPrefs.SetInt("_saveScreen", 1);
            Debug.Log("NEED TO INSERT SCREENSHOT BEHAVIOR HERE...");
            // The coroutine sets the finished flag only after its end-of-frame capture, so the
            // notification appears on a later Update.
            this.StartCoroutine(this.doScreenshotTasks());
          }
          else
          {
            this.acceptedScreenshotName = false;
            var nameDefaulted = false;
            if (this.screenshotName == String.Empty)
            {
              this.screenshotName = this.selectedSystem.name;
              nameDefaulted = true;
            }
            // nameDefaulted tells the notecard saver whether the name came from the system name
            // rather than from the user.
            this.screenshotName = this.referenceManager.notecardSaver().getNewNotecardName(this.selectedSystem.name, this.screenshotName, nameDefaulted);
            this.StartCoroutine(this.referenceManager.notecardSaver().makeNewNotecard(this.selectedSystem.name, this.screenshotName));
            PlayerPrefs.SetString("_saveScreenString2", this.screenshotName);
            Debug.Log("...AND POSSIBLY ALSO HERE");
            // The notecard path signals completion at once, so the next Update shows the "saved to
            // My Notecards" notification.
            PlayerPrefs.SetInt("_saveScreenshotFinished", 1);
          }
          // Both branches reset the name and the type so the next screenshot starts clean.
          this.screenshotName = String.Empty;
          this.saveNotecardType = 0;
        }
        else this.waitUntilNextUpdateForScreenshot--;
      }
      // A finished email also ends the screenshot state and shows the same message.
      if (PlayerPrefs.GetInt("_emailFinished") == 1)
      {
        this.screenshotMessage = true;
        this.screenshotMessageTime = Time.time;
        this.tookScreenshot = false;
        PlayerPrefs.SetInt("_emailFinished", 0);
      }
    }
    if (this.timelineManagerFunctionsReference.initialized)
    {
      this.ewPlayPauseBool = this.timelineManagerFunctionsReference.timelinePlay;
      if (this.drawOpen)
      {
        // The telestrator keeps the draw bubble and notecard areas out of bounds; a hidden
        // notecard shrinks its zone to a 1x1 rect at the origin.
        this.referenceManager.telestrater().updateOffLimitZone("drawBubble", this.drawRect);
        if (this.notecardVisible) this.referenceManager.telestrater().updateOffLimitZone("notecard", this.notecardRect);
        else this.referenceManager.telestrater().updateOffLimitZone("notecard", new Rect(0, 0, 1, 1));
      }
      if (this.loadContent >= 22)
      {
        // While a quickview or quiz is active, the tool panels are closed and the camera's culling
        // mask is remembered. When they end, that mask is restored to the camera and both named
        // lights.
        if (this.quickviewsSelection != String.Empty || this.quizFlag)
        {
          this.toolsFlag = false;
          this.definitionFlag = false;
          this.searchFlag = false;
          this.screenshotFlag = false;
          this.drawFlag = false;
          // A zero mask is never stored, so a blanked camera cannot overwrite the remembered mask.
          if (this.loadContent >= 22 && this.mainScriptReference.mainCamera.camera.cullingMask != 0) this.lastCullingMask = this.mainScriptReference.mainCamera.camera.cullingMask;
        }
        else if (this.loadContent >= 22 && this.lastCullingMask != -1 && this.mainScriptReference.mainCamera.camera.cullingMask != this.lastCullingMask)
        {
          this.mainScriptReference.mainCamera.camera.cullingMask = this.lastCullingMask;
          this.mainScriptReference.mainCamera.light.cullingMask = this.lastCullingMask;
          GameObject.Find("Reflected light").light.cullingMask = this.lastCullingMask;
          GameObject.Find("Key light").light.cullingMask = this.lastCullingMask;
        }
      }
      // Any touch or click outside the search results dismisses search, except on the home or
      // review screens or while marketing is open.
      if (!this.onHomeScreen && !this.onReviewScreen)
        if (this.showSearchResults || this.stringTooSmall || this.searchFlag)
          if (!this.touchingSearchResults())
            if (Input.touchCount > 0 || Input.GetMouseButton(0))
              if (!this.marketingOpen)
                this.turnOffSearch();
      if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began)
      {
        var touchY = Input.GetTouch(0).position.y;
        // A new single touch within the bottom bar, or within the top bar of a 960-high
        // (orientation below 2) or 640-high reference height scaled by guiModifier, counts as
        // touching the GUI.
        if (this.ppOrientation < 2 && (touchY <= this.bottomBarHeight || touchY >= 960 * this.guiModifier() - this.topBarHeight) || this.ppOrientation >= 2 && (touchY <= this.bottomBarHeight || touchY >= 640 * this.guiModifier() - this.topBarHeight)) this.touchingGUI = true;
        this.touchPos = Input.GetTouch(0).position;
      }
      else if (Input.GetMouseButtonDown(0))
      {
        this.touchPos = Input.mousePosition;
      }
      if (this.touchingGUI || Input.GetMouseButtonUp(0))
      {
        if (!this.quizzingMode && this.loadContent >= 22)
        {
          // touchingGUI is cleared only once no fingers remain, outside quizzing mode, and not on
          // a mouse-up frame.
          if (Input.touchCount == 0 && !Input.GetMouseButtonUp(0)) this.touchingGUI = false;
        }
      }
    }

    // Camera rects are normalised 0 to 1 from the bottom-left. In select mode, y =
    // 158*guiModifier/height, so the bottom 158 scaled pixels and the top bar stay outside the 3D
    // view.
    if (this.mockup_reviewPageMode.Contains("select")) this.mainScriptReference.mainCamera.camera.rect = new Rect(0, 1 - (Screen.height - 158 * this.guiModifier()) / Screen.height, 1, (Screen.height - 158 * this.guiModifier() - this.topBarHeight) / Screen.height);
    else if (!(this.selectedSystem == null))
    {
      this.lastScreenWidth = Screen.width;
      this.lastScreenHeight = Screen.height;
      // With drawing open, the viewport starts at sideWidth/width and runs from the bottom edge up
      // to the top bar.
      if (this.drawOpen) this.mainScriptReference.mainCamera.camera.rect = new Rect(1 - (Screen.width - this.sideWidth) / Screen.width, 0, (Screen.width - this.sideWidth) / Screen.width, 1f * (Screen.height - this.topBarHeight) / Screen.height);
      else
      {
        var filmstripTabsHeight = (this.selectedSystem.sections.Count > 6 || (Screen.width < 1024 || Screen.width < 768) && this.selectedSystem.sections.Count > 5) ? this.filmstripTabHeight * 2 : this.filmstripTabHeight;
        // The bottom offset is currentBottomHeight minus the tab rows, so the 3D view extends
        // under the filmstrip tabs. With tab 40, bottom bar 60 and one row, the offset is 60, and
        // y = 60/768 at 768 high.
        this.mainScriptReference.mainCamera.camera.rect = new Rect(1 - (Screen.width - this.sideWidth) / Screen.width, 1 - (Screen.height - (this.currentBottomHeight - filmstripTabsHeight)) / Screen.height, (Screen.width - this.sideWidth) / Screen.width, (Screen.height - (this.currentBottomHeight - filmstripTabsHeight) - this.topBarHeight) / Screen.height);
      }
    }
    else
    {
      this.lastScreenWidth = Screen.width;
      this.lastScreenHeight = Screen.height;
      if (this.drawOpen) this.mainScriptReference.mainCamera.camera.rect = new Rect(1 - (Screen.width - this.sideWidth) / Screen.width, 0, (Screen.width - this.sideWidth) / Screen.width, 1f * (Screen.height - this.topBarHeight) / Screen.height);
      else this.mainScriptReference.mainCamera.camera.rect = new Rect(1 - (Screen.width - this.sideWidth) / Screen.width, 1 - (Screen.height - (this.currentBottomHeight - this.filmstripTabHeight)) / Screen.height, (Screen.width - this.sideWidth) / Screen.width, (Screen.height - (this.currentBottomHeight - this.filmstripTabHeight) - this.topBarHeight) / Screen.height);
    }
  }
  /// <summary>
  /// Sets tookScreenshot, then waits for the end of the frame so the rendered frame is complete
  /// before saveScreenshot reads the pixels. Only afterwards does it raise the finished flag that
  /// Update polls.
  /// </summary>
  public virtual IEnumerator doScreenshotTasks()
  {
    this.tookScreenshot = true;
    yield return new WaitForEndOfFrame();
    this.saveScreenshot();
    PlayerPrefs.SetInt("_saveScreenshotFinished", 1);
  }
  /// <summary>
  /// Writes a full-screen PNG named with a timestamp and records its path in lastScreenshotURL.
  /// </summary>
  public virtual void saveScreenshot()
  {
    var dateString = System.DateTime.Now.ToString();
    dateString = dateString.Replace("/", "-");
    dateString = dateString.Replace(":", ".");
    // Spaces are also replaced, unlike the default display name, because this string is part of
    // the file name.
    dateString = dateString.Replace(" ", "_");
    var persistentPath = Application.persistentDataPath;
    var androidIndex = persistentPath.IndexOf("Android");
    var folderPath = String.Empty;
    // On a persistent path containing "Android", everything before that segment plus "Pictures" is
    // used. For example, ".../0/Android/data/x/files" becomes ".../0/Pictures", and the
    // screenshots subfolder goes inside it.
    if (androidIndex >= 0)
    {
      folderPath = persistentPath.Substring(0, androidIndex) + "Pictures";
      if (!Directory.Exists(folderPath)) Directory.CreateDirectory(folderPath);
      folderPath = folderPath + "/" + this.screenshotsFolderPath;
    }
    else
    {
      folderPath = Application.persistentDataPath + "/" + this.screenshotsFolderPath;
    }
    if (!Directory.Exists(folderPath))
    {
      Debug.Log("Trying to create " + this.screenshotsFolderPath + " directory");
      Directory.CreateDirectory(folderPath);
      Debug.Log("Finished creating directory");
    }
    Debug.Log("Saving the Screenshot at : " + folderPath);
    // RGB24 drops alpha; ReadPixels copies from the current render target, hence the end-of-frame
    // wait in doScreenshotTasks.
    var screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
    screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
    screenTexture.Apply();
    var pngBytes = screenTexture.EncodeToPNG();
    var shotPath = folderPath + "/Screen_Shot_" + dateString + ".png";
    Debug.Log("Saving screenshot: " + shotPath + "; " + screenTexture.format + ", " + screenTexture.width + ", " + screenTexture.height);
    // The texture can be destroyed once its PNG bytes are encoded.
    UnityEngine.Object.Destroy(screenTexture);
    // FileMode.Create overwrites any existing file, such as a second capture within the same
    // second.
    var fileStream = new FileStream(shotPath, FileMode.Create);
    var writer = new BinaryWriter(fileStream);
    writer.Write(pngBytes);
    writer.Close();
    fileStream.Close();
    Debug.Log("Path: " + shotPath);
    this.lastScreenshotURL = shotPath;
    Debug.Log("lastScreenshotURL: " + this.lastScreenshotURL);
  }
  /// <summary>
  /// Clears every search display flag, and hides the joystick and wheel unless the checklist is
  /// open.
  /// </summary>
  public virtual void turnOffSearch()
  {
    this.showSearchResults = false;
    this.showSearchAZIndex = false;
    this.searchFlag = false;
    this.stringTooSmall = false;

    if (!this.checklistOpen)
    {
      this.mainScriptReference.joystick.renderer.enabled = false;
      this.mainScriptReference.wheel.guiTexture.enabled = false;
    }
  }
  /// <summary>
  /// Playback mode 0 needs "_load_content" to be exactly 21; mode 1 accepts any odd value, for
  /// example 21 or 23 but not 22. Other modes and the review screen return false.
  /// </summary>
  public virtual bool needsToDisplayEndOfScene()
  {
    if (this.onReviewScreen) return false;
    var loadContentValue = PlayerPrefs.GetInt("_load_content");
    switch (this.playbackMode)
    {
      case 0:
        {
          return loadContentValue == 21;
        }

      case 1:
        {
          return loadContentValue % 2 == 1;
        }
    }
    return false;
  }
  public virtual void OnGUI()
  {
    GUI.skin = this.vbSkin;
    // The purchase window covers the whole screen and replaces all other drawing except the modal
    // dialogs at the end.
    if (this.showIAP){
      GUI.skin = this.homescreenSkin;
      GUI.Window(10, new Rect(0, 0, Screen.width, Screen.height), this.drawInAppPurchase, String.Empty, "Background");
    }
    else{
      this.loadContent = PlayerPrefs.GetInt("_load_content");
      // One specific landscape background is drawn 7 scaled pixels higher; every other background
      // fills the screen at the origin.
      if (this.bgImageLandscape) if (this.bgImageLandscape.name == "bg_neuronspic_en_sd") GUI.DrawTexture(new Rect(0, -7 * this.guiModifier(), Screen.width, Screen.height), this.bgImageLandscape);
        else GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.bgImageLandscape);
      var onMenuScreen = false;
      if (this.onHomeScreen)
      {
        this.drawHomeScreen();
        onMenuScreen = true;
      }
      else
      {
        // The breadcrumb is drawn only when no quiz, search, added display, quizzing or drawing
        // overlay is active.
        if (!this.quizFlag && !this.showSearchResults && !this.searchFunctionsReference.isSearching() && this.addedDisplay == String.Empty && !this.stringTooSmall && !this.quizzingMode && !this.drawFlag) this.displayBreadcrumb(this.selectionFunctionsReference.lastSelectedObject);
        this.drawReviewScreen();
      }
      if (this.onReviewScreen) onMenuScreen = true;
      if (this.helpFlag)
      {
        this.helpRect = new Rect(0, 0, Screen.width, Screen.height);
        this.helpRect = GUI.Window(98, this.helpRect, this.drawHelp, String.Empty);
      }
      // movieSpinner 2 means the download is done: the spinner is torn down, and a saved system
      // selection reopens straight away.
      if (this.movieSpinner == 2)
      {
        this.movieSpinner = 0;
        this.destroySpinnerImages();
        if (PlayerPrefs.HasKey("_savedSystemSelection")) this.leaveHomeScreen();
      }
      else if (this.movieSpinner == 1 || this.movieSpinner == 3)
      {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resources.Load("ipad/bgBlank") as Texture2D);
        // The first download counts for 0-70% and the second for the remaining 30%. www at 0.5
        // gives 35%; www done with wwwExtra at 0.5 gives 85%.
        var progressText = " " + (this.www.progress != 1 ? Mathf.Round(this.www.progress * 70) : 70 + Mathf.Round(this.wwwExtra.progress * 30)) + "%";
        // Mode 1 shows megabytes instead, with 435 for the first download and 184 for the second,
        // out of 619. www done with wwwExtra at 0.5 gives 527.
        if (this.movieSpinner == 1) progressText = " " + (this.www.progress != 1 ? Mathf.Round(this.www.progress * 435) : 435 + Mathf.Round(this.wwwExtra.progress * 184)) + " of 619 MB downloaded.";
        var spinnerLabelHeight = 30 * this.guiModifier();
        var spinnerLabelWidth = 0f;
        GUI.skin = this.homescreenSkin;
        // When both downloads are complete, or the internet error message is showing, the progress
        // text is dropped and the label switches.
        if (this.www.progress == 1 && this.wwwExtra.progress == 1 || this.loadAssetString == this.internetErrorString)
        {
          progressText = String.Empty;
          this.loadAssetString = "Initializing...";
        }
        spinnerLabelWidth = GUI.skin.GetStyle("BlueHeaderInit").CalcSize(new GUIContent(this.loadAssetString + " " + progressText)).x;
        // Labels wider than 600 scaled pixels get an 80-pixel height so the text can wrap within
        // the capped width.
        if (!(spinnerLabelWidth <= 600 * this.guiModifier())) spinnerLabelHeight = 80 * this.guiModifier();

        GUI.Label(new Rect((Screen.width - Mathf.Min(600 * this.guiModifier(), spinnerLabelWidth + 10 * this.guiModifier())) / 2, (Screen.height - spinnerLabelHeight / 2) / 2 + 72 * this.guiModifier(), Mathf.Min(600 * this.guiModifier(), spinnerLabelWidth + 10 * this.guiModifier()), spinnerLabelHeight), this.loadAssetString + " " + progressText, "BlueHeaderInit");
      }
      if (this.loadedCurrentScene && !onMenuScreen)
      {
        // loadContent -1 marks the content as loaded without any further drawing on that pass.
        if (this.loadContent == -1 && !this.contentLoaded) this.contentLoaded = true;
        else if (this.timelineManagerFunctionsReference.initialized)
        {
          if (this.reviewFlag)
          {
            GUI.skin = this.homescreenSkin;
            GUI.skin = this.vbSkin;
          }
          this.contentLoaded = true;
          // The joystick is repositioned only when the screen size, quickviews flag or quizzing
          // mode changes since the last draw.
          if (this.lastHeight != Screen.height || this.lastWidth != Screen.width || this.quickviewsFlag != this.lastQuickviewsFlag || this.quizzingMode != this.lastQuizzingMode)
          {
            this.lastHeight = Screen.height;
            this.lastWidth = Screen.width;
            this.lastQuickviewsFlag = this.quickviewsFlag;
            this.lastQuizzingMode = this.quizzingMode;
            // Screen y counts from the bottom, so this point is 150 scaled pixels below the top
            // and 345 from the left, at a depth of 5 scaled units.
            this.mainScriptReference.p = new Vector3(270 * this.guiModifier() + 75 * this.guiModifier(), Screen.height - 150 * this.guiModifier(), 5 * this.guiModifier());
            this.mainScriptReference.q = this.mainScriptReference.GUICamera.camera.ScreenToWorldPoint(this.mainScriptReference.p);
            this.mainScriptReference.joystick.transform.position = this.mainScriptReference.q;
            // The scale is multiplied by the ratio of the starting screen height to the current
            // height.
            var joystickScale = 0.225f * (this.mainScriptReference.initScreenHeight / Screen.height);
            this.mainScriptReference.joystick.transform.localScale = new Vector3(joystickScale, joystickScale, joystickScale);
          }
          if (this.mainScriptReference.readyForGUI) if (this.quickviewsSelection == String.Empty && this.quizFlag != true && this.drawFlag != true || this.loadContent < 22)
            {
              if (!this.reviewFlag)
              {
                if (this.screenshotMode)
                {
                  this.mainScriptReference.joystick.renderer.enabled = false;
                  this.mainScriptReference.wheel.guiTexture.enabled = false;
                }
              }
              if (this.mainScriptReference.shiftDown == true) GUI.Label(new Rect(Screen.width - 400 * this.guiModifier(), 0, 200 * this.guiModifier(), this.topBarHeight), "Multiple Select On", "topBarTextRed");
            }
          // A gender change blanks the content area with a white box for this one draw, and the
          // flag is then cleared.
          if (this.genderChanged)
          {
            GUI.Box(new Rect(0, this.topBarHeight, Screen.width, Screen.height - this.bottomBarHeight - this.topBarHeight), String.Empty, "whiteBox");
            this.genderChanged = false;
          }
        }
      }
    }
    // The skin is reset so every dialog uses vbSkin. Each dialog has its own window ID and is
    // drawn last, so it sits above all other GUI.
    GUI.skin = this.vbSkin;
    if (this.askingToLeaveApp) GUI.ModalWindow(20, new Rect(Screen.width / 2 - 145 * this.guiModifier(), Screen.height / 2 - 91 * this.guiModifier(), 290 * this.guiModifier(), 222 * this.guiModifier()), id => this.leavingAppDisplay(), String.Empty, "noBG");
    if (this.billingDisabledFlag == 1) GUI.ModalWindow(21, new Rect(Screen.width / 2 - 218 * this.guiModifier(), Screen.height / 2 - 167 * this.guiModifier(), 500 * this.guiModifier(), 334 * this.guiModifier()), id => this.billingDisabledDisplay(), String.Empty, "noBG");
    // The same dialog shows on a failed restore or when billingDisabledFlag is 2.
    if (PlayerPrefs.GetInt("_restoreFailedFlag")==1 || this.billingDisabledFlag == 2) GUI.ModalWindow(22, new Rect(Screen.width / 2 - 250 * this.guiModifier(), Screen.height / 2 - 167 * this.guiModifier(), 436 * this.guiModifier(), 334 * this.guiModifier()), id => this.noDataToRestoreDisplay(), String.Empty, "noBG");
    if (PlayerPrefs.GetInt("_noConnectionFlag") == 1) GUI.ModalWindow(23, new Rect(Screen.width / 2 - 145 * this.guiModifier(), Screen.height / 2 - 91 * this.guiModifier(), 290 * this.guiModifier(), 222 * this.guiModifier()), id => this.noConnectionDisplay(), String.Empty, "noBG");
    if (PlayerPrefs.GetInt("_restoredPurchase")>0) GUI.ModalWindow(24, new Rect(Screen.width / 2 - 145 * this.guiModifier(), Screen.height / 2 - 91 * this.guiModifier(), 290 * this.guiModifier(), 222 * this.guiModifier()), id => this.purchaseRestoredDisplay(), String.Empty, "noBG");
    if (PlayerPrefs.GetInt("_genericPurchaseError")>0) GUI.ModalWindow(25, new Rect(Screen.width / 2 - 145 * this.guiModifier(), Screen.height / 2 - 91 * this.guiModifier(), 290 * this.guiModifier(), 222 * this.guiModifier()), id => this.failedPurchaseDisplay(), String.Empty, "noBG");
  }
}
