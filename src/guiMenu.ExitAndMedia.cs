/*
 * Resets shared screen state when the user leaves a quiz or page for a named destination, and
 * draws the end-of-chapter dialog, the loading spinner and the page background. doExitQuiz
 * switches on a location string and rewrites selection indices, the mockup_reviewPageMode string,
 * titleString and cached layout sizes. Each GUI pass, drawWindowBackground reads that state and
 * draws one of three things: a full-screen background, a displayed image, or a movie thumbnail
 * with a play button. When onLastQV is set over an image, it opens a window backed by
 * drawLastQVBox. drawLastQVBox moves the selection forward, opens the next node and calls
 * saveState, so later passes draw the new page. In most of its lookups the "last selected" indices
 * win over the current ones when they are not -1.
 */
using UnityEngine;

public partial class guiMenu : MonoBehaviour {

	/// <summary>
	/// A location that matches no case falls through the switch and changes nothing. Most cases set
	/// the culling mask of the main camera, its light and the two named lights to 0, so no 3D
	/// layers are rendered behind the 2D pages. Objects named "Reflected light" and "Key light"
	/// must exist in the scene, because the result of GameObject.Find is used directly.
	/// </summary>
	public virtual void doExitQuiz (string location)
	{
		switch(location){
		// Full return to the home screen. It clears selection, quiz, search, draw and playback
		// state. It then drops asset references before asking Unity to unload unused assets and
		// collect garbage.
		case "home":
			filmstripCurrentTime = -1;
			onLastQV = false;
			checklistOpen = false;
			deleteSavedState();
			showEndMoviePopup=false;
			fixBarPosition=false;
			goToHomeScreen();
			selectedSystemIndex=-1;
			selectedChapterIndex=-1;
			selectedSectionIndex =-1;
			lastSelectedSectionIndex=-1;
			lastSelectedChapterIndex=-1;
			lastSelectedSectionIndex=-1;
			selectedButtonIndex=-1;
			selectedSystem=null;
			selectedChapter=null;
			mainScriptReference.mainCamera.camera.cullingMask=0;
			mainScriptReference.mainCamera.light.cullingMask=0;
			GameObject.Find("Reflected light").light.cullingMask=0;
			GameObject.Find("Key light").light.cullingMask=0;
			mockup_reviewPageMode = "index";
			// The systems dialog appears again unless the "_systemsDialog" preference holds
			// exactly 1; a missing key or any other value shows it.
			if(!PlayerPrefs.HasKey("_systemsDialog") || PlayerPrefs.GetInt("_systemsDialog")!= 1)
				showingSystemsDialog=true;
			showingChaptersDialog=false;
			isDontChecked=false;
			definitionsOpen=false;
			displayedImage=null;
			turnOffSearch();
			qvButtons=null;
			playbackMode=0;
			ewToolBool=false;
			ewInfoBool=false;
			ewAniBool=false;
			ewQuizBool=false;
			drawFlag=false;
			timelineManagerFunctionsReference.stopTimeline("");
			selectionFunctionsReference.deselectAll("placeholder");
			quizFlag=false;
			// Each entry is cleared before the array itself, so nothing here still holds those
			// objects when Resources.UnloadUnusedAssets runs.
			if(thumbArray!=null){
				for(int i=0;i<thumbArray.Length;i++){
					thumbArray[i]=null;
				}
				thumbArray=null;
			}
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			// The review screen is left first, if it is open, and only then is the home screen
			// entered.
			if(onReviewScreen){leaveReviewScreen();}
					
			goToHomeScreen();
			mockup_isMoreEnabled = true;
			mockup_isSearchEnabled = true;
			mockup_isReviewEnabled = true;
			mockup_isSaveViewEnabled = false;
			mockup_isActionsEnabled = false;
			mockup_isDefinitionEnabled = false;
			mockup_isOverviewEnabled = true;
			break;
		case "review":
			filmstripCurrentTime = -1;
			showQuizRecordFromMenu = false;
			showQuizResultsFromRecord = false;
			leaveQuizScreen();
			goToReviewScreen();
			titleString = "Course Topics";
			break;
		// Opens an external help page in the system browser and leaves all app state untouched.
		case "help":
			Application.OpenURL("http://support.vendor.example/categories/20074600-Anatomy-Physiology-for-Android");
			break;
		// Returns to the table of contents. The quiz outcome depends on the page mode, and every
		// selected and last-selected index is reset afterward.
		case "toc":
			filmstripCurrentTime = -1;
			onLastQV = false;
			showEndMoviePopup = false;
			if(!PlayerPrefs.HasKey("_systemsDialog") || PlayerPrefs.GetInt("_systemsDialog")!= 1){
				showingSystemsDialog=true;
			}
			showingChaptersDialog=false;
			isDontChecked=false;
			displayedImage=null;
			quizRecordSheet = false;
			showQuizRecordFromMenu = false;
			showQuizResultsFromRecord = false;
			checklistOpen=false;
			deleteSavedState();
			definitionsOpen = false;
			mainScriptReference.mainCamera.camera.cullingMask=0;
			mainScriptReference.mainCamera.light.cullingMask=0;
			GameObject.Find("Reflected light").light.cullingMask=0;
			GameObject.Find("Key light").light.cullingMask=0;
			// In any of the four quiz page modes the quiz is ended and the user stays on the quiz
			// system list. In every other mode the quiz is ended only if one is in progress, and
			// the index page is shown.
			if(mockup_reviewPageMode == "quiz_system" || mockup_reviewPageMode == "quiz" || mockup_reviewPageMode == "select_quiz" || mockup_reviewPageMode=="mc_quiz"){
				//clear any quiz and do not return to home screen
				
				referenceManager.quizManager().endQuiz();
				
				quizFlag=false;
				mockup_reviewPageMode = "quiz_system";
				titleString = "Quiz";
			}
			else{
				//send back to home screen and deselect stuff
				if(referenceManager.quizManager().quizInProgress){
					referenceManager.quizManager().endQuiz();
				}
				selectedSystem = null;
				quizFlag=false;
			
				mockup_reviewPageMode = "index";
				titleString = "Course Topics";
			}
			// Setting all eight indices to -1 means drawLastQVBox and drawWindowBackground see no
			// current chapter, section or quiz.
			selectedQuizIndex = -1;
			selectedSystemIndex = -1;
			selectedSectionIndex = -1;
			selectedChapterIndex = -1;
			lastSelectedQuizIndex = -1;
			lastSelectedSystemIndex = -1;
			lastSelectedSectionIndex = -1;
			lastSelectedChapterIndex = -1;
			break;
		// Ends the quiz and goes back to the quiz system list.
		case "system":
			filmstripCurrentTime = -1;
			showingAnswerSheet = false;
			quizRecordSheet = false;
			showQuizRecordFromMenu = false;
			referenceManager.quizManager().endQuiz();
			selectedQuizIndex=-1;
			mainScriptReference.mainCamera.camera.cullingMask=0;
			mainScriptReference.mainCamera.light.cullingMask=0;
			GameObject.Find("Reflected light").light.cullingMask=0;
			GameObject.Find("Key light").light.cullingMask=0;
			
			mockup_reviewPageMode = "quiz_system";
			// The bottom area is given its full height: one tab row plus filmstrip plus bottom
			// bar.
			currentBottomHeight = filmstripTabHeight+filmstripHeight+bottomBarHeight;
			filmstripCurrentTime = -1;
			// Zeroing the cached screen and window sizes makes them differ from any real size, so
			// a later comparison against the current screen registers a change.
			lastScreenWidth = 0;
			lastScreenHeight = 0;
			lastHeight = 0;
			lastWidth = 0;
			titleString = "Quizzes";			
			break;
		
		case "mc":
			showingAnswerSheet = false;
			quizRecordSheet = false;
			showQuizRecordFromMenu = false;
			showQuizResultsFromRecord = false;
			
			referenceManager.quizManager().endQuiz();
			selectedQuizIndex=-1;
			mainScriptReference.mainCamera.camera.cullingMask=0;
			mainScriptReference.mainCamera.light.cullingMask=0;
			GameObject.Find("Reflected light").light.cullingMask=0;
			GameObject.Find("Key light").light.cullingMask=0;
			// A page mode containing "review" means the quiz was launched from the end-of-chapter
			// dialog, which sets "mc_quiz_review" or "select_quiz_review". In that case exiting
			// returns to the course index instead of the quiz list.
			if(mockup_reviewPageMode.Contains("review")==false)
			{
				mockup_reviewPageMode = "quiz_system";
				currentBottomHeight = filmstripTabHeight+filmstripHeight+bottomBarHeight;
				filmstripCurrentTime = -1;
				lastScreenWidth = 0;
				lastScreenHeight = 0;
				titleString = "Quizzes";
				lastHeight=0;
				lastWidth=0;
			}
			else{
				quizFlag=false;
				mockup_reviewPageMode = "index";
				deleteSavedState();
				titleString = "Course Topics";
				
				lastSelectedSectionIndex = -1;
				selectedSectionIndex=-1;
			
			}
			displayedImage=null;
			break;
		case "select":
			showingAnswerSheet = false;
			quizRecordSheet = false;
			showQuizRecordFromMenu = false;
			showQuizResultsFromRecord = false;
			
			referenceManager.quizManager().endQuiz();
			selectedQuizIndex=-1;
			mainScriptReference.mainCamera.camera.cullingMask=0;
			mainScriptReference.mainCamera.light.cullingMask=0;
			GameObject.Find("Reflected light").light.cullingMask=0;
			GameObject.Find("Key light").light.cullingMask=0;
			// Same routing as the "mc" case: a quiz started from a chapter goes back to the index,
			// any other quiz goes back to the quiz list.
			if(mockup_reviewPageMode.Contains("review")==false)
			{
				mockup_reviewPageMode = "quiz_system";
				currentBottomHeight = filmstripTabHeight+filmstripHeight+bottomBarHeight;
				filmstripCurrentTime = -1;
				titleString = "Quizzes";
				lastScreenWidth = 0;
				lastScreenHeight = 0;
				lastHeight=0;
				lastWidth=0;
			}
			else{
				quizFlag=false;
				mockup_reviewPageMode = "index";
				deleteSavedState();
				titleString = "Course Topics";
				lastSelectedSectionIndex = -1;
				selectedSectionIndex=-1;
			}
			displayedImage=null;
			break;
		case "view_record":
			referenceManager.quizManager().endQuiz();
			
			mainScriptReference.mainCamera.camera.cullingMask=0;
			mainScriptReference.mainCamera.light.cullingMask=0;
			GameObject.Find("Reflected light").light.cullingMask=0;
			GameObject.Find("Key light").light.cullingMask=0;
			
			// IndexOf >= 0 is the same test as Contains("review"), with the branches in the
			// opposite order to the "mc" and "select" cases.
			if(mockup_reviewPageMode.IndexOf("review")>=0){
				quizFlag=false;
				mockup_reviewPageMode = "index";
				titleString = "Course Topics";
				
				deleteSavedState();
				lastSelectedSectionIndex = -1;
				selectedSectionIndex=-1;
			}
			else{
				mockup_reviewPageMode = "quiz_system";
				titleString = "Quizzes";
				currentBottomHeight = filmstripTabHeight+filmstripHeight+bottomBarHeight;
				filmstripCurrentTime = -1;
				lastScreenWidth = 0;
				lastScreenHeight = 0;
				lastHeight=0;
				lastWidth=0;
			}
			
			// After routing, the quiz record view is switched on whichever branch ran.
			showQuizRecordFromMenu = true;
			
			// Two tab rows are used when the system has more than six sections, or more than five
			// on a screen narrower than 1024. For example, six sections on an 800-wide screen
			// gives two rows, and six on a 1280-wide screen gives one. No filmstrip height is
			// added here. selectedSystem must be non-null at this point.
			if(selectedSystem.sections.Count>6 || ((Screen.width < 1024 || Screen.width  < 768) && selectedSystem.sections.Count>5))
				currentBottomHeight=filmstripTabHeight*2+bottomBarHeight;
			else
				currentBottomHeight=filmstripTabHeight+bottomBarHeight;
			lastScreenWidth = 0;
			lastScreenHeight = 0;
			lastHeight=0;
			lastWidth=0;
			
			// Pauses the movie's audio, if there is one, so it does not keep playing under the
			// record view.
			if(movieAsset != null && movieAsset.audio != null){
				movieAsset.audio.Pause();
			}
			showSearchAZIndex = false;
			showSearchResults = false;
			break;
		// Opens the notecard menu. It loads the notecard thumbnails and resets the main scroll
		// position and every per-system scroll position to the top.
		case "notecard":
			showingAnswerSheet = false;
			quizRecordSheet = false;
			showQuizRecordFromMenu = false;
			showQuizResultsFromRecord = false;
			
			titleString = "My Notecards";
			mockup_reviewPageMode = "notecard_menu";
			
			referenceManager.notecardSaver().loadNotecardThumbs();

			mainScriptReference.mainCamera.camera.cullingMask=0;
			mainScriptReference.mainCamera.light.cullingMask=0;
			GameObject.Find("Reflected light").light.cullingMask=0;
			GameObject.Find("Key light").light.cullingMask=0;
			displayedImage=null;
			
			//set some scroll positions
			verticalScrollPos = Vector2.zero;
			for(int x=0; x < systemScrollPos.Length;x++)
			{
				systemScrollPos[x] = Vector2.zero;
			}
            break;
		// Leaves the current chapter but keeps the selected system, returning to the index with no
		// chapter or section chosen.
		case "back_to_chapter":
			mainScriptReference.mainCamera.camera.cullingMask=0;
			mainScriptReference.mainCamera.light.cullingMask=0;
			GameObject.Find("Reflected light").light.cullingMask=0;
			GameObject.Find("Key light").light.cullingMask=0;
			mockup_reviewPageMode = "index";
			selectedChapter = null;
			selectedChapterIndex=-1;
			lastSelectedChapterIndex = -1;
			selectedSectionIndex=-1;
			lastSelectedSectionIndex = -1;
			break;
		}
	}
	
	/// <summary>
	/// Window callback for window 7, opened by drawWindowBackground, which sets lastQVRect just
	/// before. All sizes scale with guiModifier. A quiz button appears only when another node
	/// follows the current section. Four invisible buttons cover the screen around the box, and
	/// clicking any of them closes the dialog.
	/// </summary>
	public virtual void drawLastQVBox(int windowID) {
 		float bw = 130 * guiModifier();
		float bh = 24 * guiModifier();
		float gap = 20 * guiModifier();
		
		GUI.BeginGroup(lastQVRect);
		//topBar
		GUI.Box(new Rect(0,0,lastQVRect.width,21*guiModifier()), "", "HeaderTab");
		GUI.Box(new Rect(0,21*guiModifier(),lastQVRect.width,lastQVRect.height-21*guiModifier()), "", "RoundDialogBox");
		//text
		GUI.Label(new Rect(10 * guiModifier(),28 * guiModifier(),lastQVRect.width - gap,40 * guiModifier()),"You have reached the end of this chapter.", "LightBlueDialogText");
		{
			// Opens the progress checklist and persists its open flag (1) under
			// "_savedReviewChecklist". It points checklistJump at the last selected chapter, or
			// the current one if none, and hides the wheel and joystick controls.
			if(GUI.Button(new Rect(gap, 55 * guiModifier(), bw, bh), "Record Progress", "GenericBlueBtn")){
				checklistOpen = true;
				fixChecklistPosition = true;
				PlayerPrefs.SetInt("_savedReviewChecklist", (checklistOpen == true) ? 1 : 0);
				checklistJump = (lastSelectedChapterIndex!= -1) ? lastSelectedChapterIndex : selectedChapterIndex;
				mainScriptReference.wheel.guiTexture.enabled = false;
				mainScriptReference.joystick.renderer.enabled = false;
			}
		}
		
		reviewSection activeChapter = null;
		bool _oldGUIEnabled = GUI.enabled;
		// Next Chapter is greyed out on the last chapter of the last system. With 3 systems,
		// selectedSystemIndex 2, 4 sections and selectedChapterIndex 3, both tests hold and the
		// button is disabled. The previous enabled state is restored after the button.
		if(selectedSystemIndex + 1 == systems.Count && selectedChapterIndex+1 == systems[selectedSystemIndex].sections.Count)
			GUI.enabled = false;
		if(GUI.Button(new Rect((gap * 2) + bw, 55 * guiModifier(), bw,bh), "Next Chapter", "GenericBlueBtn")) {
			reviewObject tempButton = null;
			
			// This branch runs when another chapter remains in the same system. For example, with
			// lastSelectedChapterIndex 2 and 5 sections, 5 > 3, so the chapter becomes 3 and the
			// section resets to 0.
			if(systems[(lastSelectedSystemIndex != -1) ? lastSelectedSystemIndex : selectedSystemIndex].sections.Count > ((lastSelectedChapterIndex!= -1) ? lastSelectedChapterIndex : selectedChapterIndex) + 1){
				
				onLastQV = false;
				
				if(lastSelectedChapterIndex != -1)
					selectedChapterIndex = lastSelectedChapterIndex;
	
				selectedChapterIndex++;
				selectedSectionIndex=0;
				
				activeChapter = selectedSystem.sections[selectedChapterIndex];
				tempButton = activeChapter.nodes[selectedSectionIndex];
				
				
				selectedChapter = activeChapter;
				// This bottom height includes the filmstrip. It uses two tab rows under the same
				// section-count rule as the record view.
				if(selectedSystem.sections.Count>6 || ((Screen.width < 1024 || Screen.width  < 768) && selectedSystem.sections.Count>5))
					currentBottomHeight=filmstripTabHeight*2+filmstripHeight+bottomBarHeight;
				else
					currentBottomHeight=filmstripTabHeight+filmstripHeight+bottomBarHeight;
				// Stamping the filmstrip with the current time and clearing the movie thumbnail
				// makes the new node's content replace the old.
				filmstripCurrentTime = Time.time;
				movieThumb=null;
				
				
				//if it's a movie
				string tempButtonType = activeChapter.nodes[selectedSectionIndex].type;
				// The first node opens according to its type. Movies and images mark
				// readyForLastQV, and quickviews clear it. A node of any other type opens nothing.
				if(tempButtonType == "movie"){
					//setup movie
					openMovie(activeChapter.nodes[selectedSectionIndex].target,activeChapter.nodes[selectedSectionIndex].time, activeChapter.nodes[selectedSectionIndex].name);
					readyForLastQV=true;
				}
				//if it's an image
				else if(tempButtonType == "image"){
					openImage(activeChapter.nodes[selectedSectionIndex].target, 
						activeChapter.nodes[selectedSectionIndex].name);
					readyForLastQV=true;
					
				}
				//if it's a quickview
				else if(tempButtonType == "view"){
	
					if(!timelineManagerFunctionsReference.initialized)
						currentlyLoading = true;

					openQuickview_old(activeChapter.nodes[selectedSectionIndex].target,
						activeChapter.nodes[selectedSectionIndex].buttons,
						activeChapter.nodes[selectedSectionIndex].name, 
						activeChapter.nodes[selectedSectionIndex].scene);
					readyForLastQV=false;
				}
				
				// onLastQV is recomputed for the new position, so the dialog reappears only if the
				// new node is itself the last one.
				if(isLastQV(activeChapter, selectedSectionIndex))
					onLastQV = true;
				
				mockup_reviewPageMode = "button";
				definitionsOpen=false;
				lastSelectedChapterIndex = selectedChapterIndex;
				lastSelectedSectionIndex = selectedSectionIndex;
				selectedButtonIndex=-1;
				
				turnOffSearch();
				fixBarPosition = true;
				saveState();
				
			}
			else if(systems[selectedSystemIndex + 1].dlc == -1 || referenceManager.freemiumMan().isPurchased()){
				onLastQV = false;
				
				selectedSystemIndex++;
				lastSelectedSystemIndex = selectedSystemIndex;
				
				selectedSystem = systems[selectedSystemIndex];
				selectedChapterIndex = 0;
				selectedSectionIndex=0;
				
				if(selectedSystem.sections.Count>6 || ((Screen.width < 1024 || Screen.width  < 768) && selectedSystem.sections.Count>5))
					currentBottomHeight=filmstripTabHeight*2+filmstripHeight+bottomBarHeight;
				else
					currentBottomHeight=filmstripTabHeight+filmstripHeight+bottomBarHeight;
				filmstripCurrentTime = Time.time;
				movieThumb=null;
				
				activeChapter = selectedSystem.sections[selectedChapterIndex];
				tempButton = activeChapter.nodes[selectedSectionIndex];
				
				selectedChapter = activeChapter;
				
				//if it's a movie
				string tempButtonType = activeChapter.nodes[selectedSectionIndex].type;
				if(tempButtonType == "movie"){
					//setup movie
					openMovie(activeChapter.nodes[selectedSectionIndex].target,activeChapter.nodes[selectedSectionIndex].time, activeChapter.nodes[selectedSectionIndex].name);
					readyForLastQV=true;
				}
				//if it's an image
				else if(tempButtonType == "image"){
					openImage(activeChapter.nodes[selectedSectionIndex].target,
						activeChapter.nodes[selectedSectionIndex].name);
					readyForLastQV=true;
					
				}
				//if it's a quickview
				else if(tempButtonType == "view"){		
					
					if(!timelineManagerFunctionsReference.initialized)
						currentlyLoading = true;
								
					openQuickview_old(activeChapter.nodes[selectedSectionIndex].target,
						activeChapter.nodes[selectedSectionIndex].buttons,
						activeChapter.nodes[selectedSectionIndex].name, 
						activeChapter.nodes[selectedSectionIndex].scene);
					readyForLastQV=false;
				}
				
				if(isLastQV(activeChapter, selectedSectionIndex))
					onLastQV = true;
				
				mockup_reviewPageMode = "button";
				definitionsOpen=false;
				lastSelectedChapterIndex = selectedChapterIndex;
				lastSelectedSectionIndex = selectedSectionIndex;
				selectedButtonIndex=-1;
				
				turnOffSearch();
				fixBarPosition = true;
				saveState();
			}
			else{
				openInAppPurchase(systems[selectedSystemIndex + 1].dlc);
			}
		}
		GUI.enabled = _oldGUIEnabled;

		// The quiz button exists only when a node follows the current section. That node's target
		// is later matched against a quiz shortName. The chapter's node list comes from the last
		// selected chapter when it is set.
		if(selectedSectionIndex + 1 < ((lastSelectedChapterIndex!=-1) ? selectedSystem.sections[lastSelectedChapterIndex].nodes.Count : selectedChapter.nodes.Count)){
			if(GUI.Button(new Rect((gap * 3) + (bw * 2), 55 * guiModifier(), bw,bh), "Go To Quiz", "GenericBlueBtn")){
				// While drawing is open, a warning is shown instead of leaving the page.
				if(drawOpen){
					showingDrawPopupWarning = true;
				}
				else{
					checklistOpen=false;
					showEndMoviePopup = false;
					activeChapter = ((lastSelectedSystemIndex != -1) ? systems[lastSelectedSystemIndex] : selectedSystem).sections[(lastSelectedChapterIndex != -1) ? lastSelectedChapterIndex : selectedChapterIndex];
					displayedImage=null;
					onLastQV = false;
					readyForLastQV = false;
					quizFlag=true;
					mainScriptReference.shiftDown=false;
					
					Quiz tempQuiz = null;
					
					// Searches the quiz manager's chapters named like the current system for a
					// quiz whose shortName equals the next node's target. The break stops only the
					// inner loop, so a later chapter with the same name and a matching quiz would
					// replace the first match.
					for(int i=0;i<referenceManager.quizManager().chapters.Count;i++){
						if(referenceManager.quizManager().chapters[i].name == systems[selectedSystemIndex].name) {
							for(int j=0;j<referenceManager.quizManager().chapters[i].quizzes.Count;j++) {
								if(referenceManager.quizManager().chapters[i].quizzes[j].shortName == selectedChapter.nodes[selectedSectionIndex+1].target) {
									tempQuiz = referenceManager.quizManager().chapters[i].quizzes[j];
									selectedQuizSystem = referenceManager.quizManager().chapters[i];
									selectedQuizSystemIndex = i;
									selectedQuizIndex = j;
									
									break;
								}
							}
						}
					}
					
					currentBottomHeight = filmstripTabHeight+filmstripHeight+bottomBarHeight;
					filmstripCurrentTime = -1;
					lastScreenWidth = 0;
					lastScreenHeight = 0;
					lastHeight=0;
					lastWidth=0;
					// A multiple-choice quiz starts at once. Any other quiz is stored in
					// quizToLaunch after its scene is prepared. Both page modes end in "_review",
					// which is what doExitQuiz checks to send the user back to the index.
					if(tempQuiz.type == "MC"){
						mockup_reviewPageMode = "mc_quiz_review";
						referenceManager.quizManager().startQuiz(tempQuiz);
					}
					else{
						// When the timeline is not initialized, any "component" object is
						// deselected and destroyed, and content code 26 is stored for loading.
						// Otherwise code 22 or 23 is stored when the quiz's gender differs from
						// the current model.
						if(!timelineManagerFunctionsReference.initialized){
							if(GameObject.Find("component")){
								selectionFunctionsReference.deselectAll("placeholder");
								Destroy(GameObject.Find("component"));
							}
							loadedCurrentScene = false;
							PlayerPrefs.SetInt("_load_content", 26);
						}
						else{
							if(!tempQuiz.isMale && mainScriptReference.gender != "female")
								PlayerPrefs.SetInt("_load_content", 22);
							else if(tempQuiz.isMale && mainScriptReference.gender != "male")
								PlayerPrefs.SetInt("_load_content", 23);
							// The extra scene is swapped only when the quiz needs a different one.
							// An empty scene name unloads the old scene without loading another.
							if(currExtraScene != tempQuiz.scene){
								destroyExtraScenes();
								currExtraScene = tempQuiz.scene;
								if(currExtraScene != "")
									loadExtraScene(currExtraScene);
							}
						}
						mockup_reviewPageMode = "select_quiz_review";
						
						quizToLaunch = tempQuiz;
					}
					// Tips are handled once: on the first non-multiple-choice quiz, tipsShowing is
					// turned off and the flag is set so this is not repeated.
					if(hasQuizShownTips == false && tempQuiz.type != "MC"){
						tipsShowing = false;
						hasQuizShownTips = true;
					}
					titleString = tempQuiz.fullName;
					mainScriptReference.wheel.guiTexture.enabled = false;
					mainScriptReference.joystick.renderer.enabled = false;
					
					if(isLastQV(activeChapter, selectedSectionIndex))
						onLastQV = true;
					definitionsOpen=false;
					fixBarPosition = true;
					// The previous section is remembered, then the selection advances onto the
					// quiz node itself.
					lastSelectedSectionIndex = selectedSectionIndex;
					selectedSectionIndex++;
					selectedButtonIndex=-1;
					turnOffSearch();
					saveState();
				}
			}
		}
		GUI.EndGroup();
		// The skin is switched before the surrounding buttons so they draw with the home screen's
		// Background style.
		GUI.skin = homescreenSkin;
		// These four rectangles lie above, left of, below and right of the box. For a box at x
		// 200, y 500, size 430×95 on a 1024×768 screen, they are 1024×500 on top, 200 wide on the
		// left, 173 tall below from y 595, and 394 wide to the right from x 630.
		if(GUI.Button(new Rect(0,0,Screen.width,lastQVRect.y),"", "Background") || 
			GUI.Button(new Rect(0,0,lastQVRect.x,Screen.height),"", "Background") || 
			GUI.Button(new Rect(0,lastQVRect.y+lastQVRect.height,Screen.width,Screen.height - (lastQVRect.y+lastQVRect.height)),"", "Background") || 
			GUI.Button(new Rect(lastQVRect.x+lastQVRect.width,0,Screen.width - (lastQVRect.x+lastQVRect.width),Screen.height),"", "Background")
			){
			onLastQV = false;
		}
	}
	
	///
	/// Draw the spinner that will appear when the app is initializing.
	/// 
	public virtual void drawSpinner(){
		// Runs only while currentlyLoading is set, such as when a quickview opens before the
		// timeline is initialized.
		if(currentlyLoading){
			GUI.skin = vbSkin;
			spinTimer += Time.deltaTime;
			
			float spinDim = 96 * guiModifier();
			// The spinner is placed at 45.51% of the screen width, with the message to its right.
			// A frame is drawn only if the current texture slot is non-null.
			if(spinnerTextures[spinCount]){
				float ox = 0.4551f * Screen.width;
				GUI.Label(new Rect(ox + 139 * guiModifier(), (Screen.height-120 * guiModifier())/2,0.6367f * Screen.width,120 * guiModifier()), "Currently initializing.\nThis may take a few moments.\nPlease don't close your app or relaunch.\nThanks!", "Loading");
				
				GUI.DrawTexture(new Rect(ox, (Screen.height-120 * guiModifier())/2 + 11 * guiModifier(), spinDim, spinDim), spinnerTextures[spinCount]);
			}
			// Frames advance every 0.2 seconds through indices 0 to 5 and then wrap.
			// spinnerTextures needs at least six entries.
			if (spinTimer > 0.2f){
				spinCount++;
				if (spinCount >= 6)
					spinCount = 0;
				spinTimer = 0;
			}
			GUI.skin = homescreenSkin;
		}
	}
	
	///
	/// Draw the background of the page based on what is being displayed in the screen.
	/// 
	public virtual void drawWindowBackground(){
			
		float ox = sideWidth;
		float yShift = topBarHeight;
			
		float runnerWidth = Screen.width-sideWidth;
		float runnerHeight = 1434f * (runnerWidth/1549);
		
		// && binds tighter than ||. The quiz system and both multiple-choice modes therefore
		// always get the full-screen background. Any other mode gets it only when it is not a
		// select-quiz mode, or the timeline is not ready, or a quiz is pending, and also when no
		// section is selected (or loading is under way) and no image is displayed.
		if(mockup_reviewPageMode == "quiz_system" || mockup_reviewPageMode=="mc_quiz" || mockup_reviewPageMode=="mc_quiz_review"
			|| ((mockup_reviewPageMode != "select_quiz" && mockup_reviewPageMode!="select_quiz_review") || (!timelineManagerFunctionsReference.initialized || quizToLaunch != null))
			&& (selectedSectionIndex == -1 || currentlyLoading) && displayedImage == null){
				// The background texture is loaded from Resources on every call that takes this
				// branch.
				GUI.DrawTexture(new Rect(0, -7 * guiModifier(), Screen.width, Screen.height), (Texture)Resources.Load("ipad/bg_neuronspic_en_sd"));
		}
		else if(displayedImage != null){
			
			float imgDim;
			
			GUI.Box(new Rect(sideWidth,topBarHeight,Screen.width - sideWidth,Screen.height-topBarHeight-bottomBarHeight), "", "WhiteBg");
			
			// Fits the image at a 1024:724 aspect across the content width. For example, with 800
			// wide and 500 available, 566 is too tall, so the height becomes 500, the width 707,
			// and the image shifts right by 46 to stay centred. Vertical centring subtracts only
			// the bottom bar.
			float imgWidth = Screen.width-sideWidth;
			imgDim=724*(imgWidth/1024);
			float imgXAdjust = 0;
			if(imgDim>Screen.height-topBarHeight-currentBottomHeight){
				imgXAdjust = imgWidth;
				imgDim = Screen.height-topBarHeight-currentBottomHeight;
				imgWidth = 1024 * (imgDim/724);
				ox = ox + (imgXAdjust - imgWidth)/2;
			}
			
			drawImageBg(new Rect(ox, topBarHeight+(Screen.height - topBarHeight - bottomBarHeight - imgDim)/2, imgWidth,imgDim));
			// The end-of-chapter dialog is drawn only when no checklist, definitions panel or draw
			// warning would compete with it.
			if(onLastQV==true && checklistOpen==false && definitionsOpen==false && showingDrawPopupWarning==false){
				float bw = 130 * guiModifier();
				float gap = 20 * guiModifier();
				// The box is sized for two buttons, or three when a following node exists, using
				// the same test that shows the quiz button in drawLastQVBox.
				Rect theBox = new Rect(sideWidth, Screen.height-95*guiModifier()-bottomBarHeight, (bw*2)+(gap*3), 95 * guiModifier());
				if(selectedSectionIndex + 1 < ((lastSelectedChapterIndex != -1) ? selectedSystem.sections[lastSelectedChapterIndex].nodes.Count : selectedChapter.nodes.Count))
					theBox = new Rect(sideWidth, Screen.height-bottomBarHeight-(95 * guiModifier()), (bw*3)+(gap*4), 95 * guiModifier());//will be the size of 3 buttons when button exists.
				
				lastQVRect = theBox;
				// The window covers the whole screen so drawLastQVBox can place click-catching
				// buttons outside the dialog box.
				GUI.Window(7,new Rect(0,0,Screen.width,Screen.height),drawLastQVBox,"", "Background");
			}
		}
		else if(movieThumb != null){
			
			GUI.Box(new Rect(sideWidth,topBarHeight,Screen.width - sideWidth,Screen.height-topBarHeight-currentBottomHeight), "", "WhiteBg");
			
			float movieDim;
			
			float movieWidth = Screen.width-sideWidth;
			// Uses the same fit as the image branch at a 1024:768 aspect. The play controls are
			// left out while drawing is open.
			movieDim=768*(movieWidth/1024);
			float movieXAdjust = 0;
			if(movieDim>Screen.height-topBarHeight-currentBottomHeight){
				movieXAdjust = movieWidth;
				movieDim = Screen.height-topBarHeight-currentBottomHeight;
				movieWidth = 1024 * (movieDim/768);
				ox = ox + (movieXAdjust - movieWidth)/2;
			}
			
			drawMovieBg(new Rect(ox, topBarHeight+(Screen.height - topBarHeight - bottomBarHeight - movieDim)/2, movieWidth,movieDim));
			if(!drawOpen)
			drawMovieControls();
		}
		
	}
	
	/// <summary>
	/// Draws the thumbnail as a square as wide as the region. The group clips whatever extends
	/// below the region's height.
	/// </summary>
	public virtual void drawMovieBg(Rect drawRegion){
		GUI.BeginGroup(drawRegion);
		float squareWidth = drawRegion.width;
		GUI.DrawTexture(new Rect(0,0,squareWidth,squareWidth), movieThumb);
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Same square drawing as drawMovieBg, using displayedImage. The lower part is clipped by the
	/// group to the region height.
	/// </summary>
	public virtual void drawImageBg(Rect drawRegion){
		GUI.BeginGroup(drawRegion);
		float squareWidth = drawRegion.width;
		GUI.DrawTexture(new Rect(0,0,squareWidth,squareWidth), displayedImage);
		GUI.EndGroup();
	}
	
	
	public virtual void drawMovieControls(){
		float buttonSize = 215 * guiModifier();
		// && binds tighter than ||. The play button is disabled while the quiz record is shown, or
		// while search results are open and the pointer is over their panel. The same test runs
		// after the button to restore normal state.
		if(showSearchResults && Input.mousePosition.x < searchResultsWidth + sideWidth ||
			showQuizRecordFromMenu){
			
			GUI.enabled = false;
			GUI.color= new Color((float)1, (float)1, (float)1, (float)2);
		}
		if(GUI.Button(new Rect(sideWidth + (Screen.width - sideWidth - buttonSize) / 2, topBarHeight + (Screen.height-currentBottomHeight-topBarHeight - buttonSize) / 2, buttonSize,buttonSize), "","PlayBtn")){
			if(drawOpen){
				showingDrawPopupWarning = true;
			}
			else{
				// Plays the movie named by the "_movieStr" preference with ".mp4" appended, full
				// screen with full controls. Nothing plays while the checklist is open.
				if(!checklistOpen){
					string sx = PlayerPrefs.GetString("_movieStr")+".mp4";
					Handheld.PlayFullScreenMovie(sx,Color.black,FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
				}
			}
		}
		if(showSearchResults && Input.mousePosition.x < searchResultsWidth + sideWidth ||
			showQuizRecordFromMenu){
			GUI.enabled = true;
			GUI.color= new Color((float)1, (float)1, (float)1, (float)1);
		}
		
	}
}
