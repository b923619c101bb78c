/*
 * Switches the menu between the review index, the quiz pages, movie, image and quickview content,
 * restores a saved position from PlayerPrefs, and moves or resizes the notecard by touch. The
 * string mockup_reviewPageMode is the shared page selector that most methods here write.
 * PlayerPrefs carries state outward: movie requests go through keys starting with _movie, and
 * "_load_content" is read to decide whether a body scene must be loaded and written to request
 * one. loadState and setDisplayFromIndexedObject both pick a system, then a chapter, then a node,
 * and hand the node to openMovie, openImage or openQuickview_old by its type. The gesture handlers
 * work in pairs: a begin call sets a flag and start positions, move calls act only while that flag
 * is set, and the end call clears it.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class guiMenu : MonoBehaviour {
	
	/// <summary>
	/// Clears the section selection and sets the culling masks of the main camera, its light and
	/// the two named scene lights to 0, so no layer of the 3D scene is drawn behind the white
	/// background while the quiz system page is up.
	/// </summary>
	public virtual void goToQuizScreen (){ //moves from our normal homescreen to quizzes
		//called by quick buttons
		checklistOpen = false;
		
		mainScriptReference.mainCamera.camera.backgroundColor = Color.white;
		selectedSectionIndex = -1;
		
		mockup_reviewPageMode = "quiz_system";
		
		mainScriptReference.mainCamera.camera.cullingMask = 0;
         mainScriptReference.mainCamera.light.cullingMask = 0;  
		 
		// GameObject.Find matches by exact name, so these lines depend on scene objects named
		// "Reflected light" and "Key light" being present.
		GameObject.Find("Reflected light").light.cullingMask = 0;
         GameObject.Find("Key light").light.cullingMask = 0; 
		
		 onReviewScreen = true;
		showingSystemsDialog = true;
		showingChaptersDialog = false;
	}
	
	/// <summary>
	/// Frees the background images and clears the review, end-of-scene and quiz flags before
	/// telling the quiz manager to end the running quiz.
	/// </summary>
	public virtual void leaveQuizScreen () { //used when exiting a quiz
		destroyBgImages();
		onReviewScreen = false;
		endOfScene = false;
		quizFlag = false;
		
		referenceManager.quizManager().endQuiz();
	}
	
	
	
	/// <summary>
	/// Stops 3D rendering the same way goToQuizScreen does, but loads the blank background texture
	/// from Resources and sets the page to "index"; the as-cast leaves bgImageLandscape null if no
	/// Texture2D exists at that path.
	/// </summary>
	public virtual void goToReviewScreen (){ //called when we go to a new screen
		//called by quick buttons
		bgImageLandscape = Resources.Load("ipad/bgBlank") as Texture2D;
		
		mainScriptReference.mainCamera.camera.backgroundColor = Color.white;
		
		mainScriptReference.mainCamera.camera.cullingMask = 0;
        mainScriptReference.mainCamera.light.cullingMask = 0;  
		 
		GameObject.Find("Reflected light").light.cullingMask = 0;
        GameObject.Find("Key light").light.cullingMask = 0;  
		
		 mockup_reviewPageMode = "index";
		
		 onReviewScreen = true;
		
	}
	
	/// <summary>
	/// Touches only flags, not cameras: marks quiz mode, clears shiftDown on the main script and
	/// selects the quiz_system page.
	/// </summary>
	public virtual void goToQuizSelectScreen () { //shows the screen to choose a new quiz
		quizFlag = true;
		mainScriptReference.shiftDown = false;
		mockup_reviewPageMode = "quiz_system";
	}
	
	/// <summary>
	/// Called at the end of openQuickview_old and loadState, so opening any content leaves the
	/// review screen flags cleared.
	/// </summary>
	public virtual void leaveReviewScreen () {
		destroyBgImages(); //free us up some memory
		
		onReviewScreen = false;
		endOfScene = false;
	}
	
	/// <summary>
	/// The loop assumes chapterButtons is not null and holds at least nine slots; each slot is
	/// cleared before the array reference itself is dropped.
	/// </summary>
	public virtual void destroyChapterButtons () {
		for(int i = 0; i < 9; i++)
			chapterButtons[i] = null;
		chapterButtons = null;
		reviewKeyConceptsButton = null;
		playAllButton = null;
	}
	
	//movie-image methods
	public virtual void openMovie (string str, float num, string fullName){ //str=name num=length //go to movie page
		Debug.Log("Opening movie: str=" + str + " num=" + num + " fullName=" + fullName);
		// Removes every occurrence of "AAAAA" from the name, so the stored keys below never
		// contain it.
		str = str.Replace("AAAAA","");
		
		qvButtons = null;
		
		sideBtnScrollPos = Vector2.zero;
		
		PlayerPrefs.SetInt("_goToMovie", 1); //signal that we're going to a movie page
		
		PlayerPrefs.SetString("_movieStr", str); //this is used primarily for the legacy system, but can be used on both
		PlayerPrefs.SetString("_movieLength", ""+num);
		PlayerPrefs.SetInt("_movieMode", 2); //weird stuff for this mode, when it wants us to open a list of buttons
		
		
		PlayerPrefs.SetString("_movieName", str);
		
		lastTouchTime = Time.time;
		
		displayedImage = null;
		
		titleString = fullName;
	}
	
	/// <summary>
	/// Image counterpart of openMovie: stores the name under _imageTitle and loads
	/// Resources/images/&lt;str&gt;; displayedImage ends up null if no Texture2D is found there.
	/// </summary>
	public virtual void openImage (string str, string fullName){ //go to an image screen
		qvButtons = null;
		PlayerPrefs.SetString("_imageTitle", str);
		
		sideBtnScrollPos = Vector2.zero;
		
		displayedImage = Resources.Load("images/" + str) as Texture2D;
		
		titleString = fullName;
	}
	
	
	
	
	//openQuickview functions
	
	//old format
	public virtual void openQuickview_old (string name, List<reviewButton> buttons, string fullName, string extraScene){ //all the extra config for a quickview
		// Resets panels, the notecard and the drawing mode, hides the joystick and wheel, looks
		// the quickview up by short name, decides through _load_content whether a scene load or
		// gender swap is needed, and finally starts the quickview's timeline.
		if(onHomeScreen){ //clean up in case we didn't already
			leaveHomeScreen();
		}
		
		// The old list is emptied and replaced by a new one below, so each quickview starts with
		// no pressed buttons; the null check covers the first call.
		if(buttonsPressed != null)
		{
			buttonsPressed.Clear();
			buttonsPressed = null;
		}
		parentQuickviewsTimeline = string.Empty;
		
		showingChaptersDialog = false;
		
		buttonsPressed = new List<string>();
		
		sideBtnScrollPos = Vector2.zero;
		
		checklistOpen = false;
		definitionsOpen = false;
		drawOpen = false;
		
		// drawOpen was set false on the line above, so this switches the telestrater off.
		referenceManager.telestrater().setActive(drawOpen);
		
		notecardVisible = false;
		notecardText = "";
		notecardTitle = "";
		notecardRect = new Rect(0,0,0,0);
		
		//disable our joystick and spinny wheel
		mainScriptReference.wheel.guiTexture.enabled = false;
		mainScriptReference.joystick.renderer.enabled = false;
		
		displayedImage = null;
		
		lastHeight = 0;
		lastWidth = 0;
		
		selectedButtonIndex = -1;
		
		mainScriptReference.distanceOverride = false;
		
		qvButtons = buttons;
		
		
		//determine the scale/size 
		int i = 0;
		//search my-systems for that quickview, and get the info
		List<quickviewsObject> current;
		// A lastSelectedSystemIndex of -1 means no system was recorded, so the name of
		// selectedSystem keys viewsHash; otherwise the recorded system's name is used.
		if(lastSelectedSystemIndex == -1)
			current = viewsHash[selectedSystem.name] as List<quickviewsObject>;
		else
			current = viewsHash[systems[lastSelectedSystemIndex].name] as List<quickviewsObject>;
		
		// Linear search by shortName; after the loop, i indexes the match, and every later
		// current[i] read relies on the name being present in the list.
		for(i = 0; i < current.Count; i++){
			if(((quickviewsObject)current[i]).shortName == name){
				break;
			}
		}
		
		//see if we've already loaded the scene
		if(PlayerPrefs.GetInt("_load_content") < 22){ //we're not loaded, could be the start of a quiz/quickview
			if(GameObject.Find("component")){
				selectionFunctionsReference.deselectAll("placeholder");
	  			Destroy(GameObject.Find("component"));
			}
			
			mainScriptReference.joystick.renderer.enabled = false;
			mainScriptReference.wheel.guiTexture.enabled = false;
			
			loadedCurrentScene = false;
			
			if(((quickviewsObject)current[i]).isMale)
				PlayerPrefs.SetInt("_load_content",27);
			else
				PlayerPrefs.SetInt("_load_content",25);
			
			needsToLoadExtraScene = extraScene;
		}else{
			//we already have a scene, either male/female
			//check if we need to swap our scenes, and also check if we need to destroy the current scene
			
			if(!((quickviewsObject)current[i]).isMale && mainScriptReference.gender != "female")
				PlayerPrefs.SetInt("_load_content",22);
			else if(((quickviewsObject)current[i]).isMale && mainScriptReference.gender != "male")
				PlayerPrefs.SetInt("_load_content",23);
			
			// A different extra scene name destroys the old extra scene and loads the new one
			// additively unless it is empty; the same name keeps the loaded extra scene.
			if(currExtraScene != extraScene){ //not the same, we have to deal
				destroyExtraScenes();
				 
				currExtraScene = extraScene;
				
				if(currExtraScene != ""){
					loadExtraScene(currExtraScene);
				}
			}
			
			
		}
		
		leaveReviewScreen();
		
		// Spinner images are prepared only while a scene load is still pending.
		if(!loadedCurrentScene)
			setSpinnerImages();
		
		
		// The quickview's original size is scaled by guiModifier, so a size of 1.5 with a modifier
		// of 2 gives 3.
		quickviewsScale = ((quickviewsObject)current[i]).originalSize * guiModifier();
		
		quickviewsTimeline = ((quickviewsObject)current[i]).timeline;
		
		// initTimeline runs as a coroutine, so the timeline keeps initializing over later frames
		// after this method returns.
		StartCoroutine(timelineManagerFunctionsReference.initTimeline(quickviewsTimeline));
		
		lastQuickviewsSelection = quickviewsSelection;
		
		quickviewsFullName = fullName;
		
		quickviewsSelection = "";
	
		// All seven mockup toolbar options are switched on for a quickview.
		mockup_isMoreEnabled = true;
		mockup_isSearchEnabled = true;
		mockup_isReviewEnabled = true;
		mockup_isSaveViewEnabled = true;
		mockup_isActionsEnabled = true;
		mockup_isDefinitionEnabled = true;
		mockup_isOverviewEnabled = true;
		
		titleString = fullName;
	}
	
	
	//destroys all "extraScenes", or other prefab "extraScenes" (sceneObjects), if they were added for a timeline
	public virtual void destroyExtraScenes (){ //needs to find the scene, and destroy it
		xmlFunctionsReference.destroyExtraObjects();
		
		switch(currExtraScene){
			case "animal_cell":
				Destroy(GameObject.Find("Animal Cell#~300824"));
				break;
			case "auditory_apparatus":
				Destroy(GameObject.Find("Auditory Apparatus#~300819"));
				break;
			case "bone":
				Destroy(GameObject.Find("Bone#~400755"));
				break;
			case "ear":
				Destroy(GameObject.Find("Ear#~300818"));
				break;
			case "eye":
				Destroy(GameObject.Find("Eye#~300820"));
				break;
			case "femur":
				Destroy(GameObject.Find("Femur Cross Section#~200755"));
				break;
			case "osteoporosis":
				Destroy(GameObject.Find("Healthy and Osteoporotic Bone#~300755"));
				break;
			case "skin":
				Destroy(GameObject.Find("Skin Cross Section#~300821"));
				break;
			case "tongue":
				Destroy(GameObject.Find("Tongue#~300822"));
				break;
			case "tongue_surface":
				Destroy(GameObject.Find("Tongue Cross Section#~300823"));
				break;
			case "vasculature":
				Destroy(GameObject.Find("Microscopic Vasculature#~200000"));
				break;
		}
		
		// Releases assets that nothing references any more once the objects above are destroyed.
		Resources.UnloadUnusedAssets();
	}
	
	
	public virtual void loadExtraScene(string scene){ //loads an extra scene
		DontDestroyOnLoad(GameObject.Find("Occlusion Area"));
		
		// Loads the scene additively, adding "_no_tangents" when usingiPad2 returns true, so "eye"
		// becomes "eye_no_tangents"; loadingExtraScene marks the load as started.
		Application.LoadLevelAdditive(scene + ((usingiPad2()) ? "_no_tangents" : ""));
		
		loadingExtraScene = true;
	}
	
	
	public virtual void deleteSavedState (){
	}
	
	
	public virtual void saveState (){
	}

	public virtual void saveReviewQuizState (int i){
	}
	
	public virtual void saveQuizState(){
	}
	
	/// <summary>
	/// A _savedType of "normal" restores review content, and any other value restores a quiz. Saved
	/// indices are used directly as list indices, so they must still be in range for the current
	/// systems, chapters and nodes.
	/// </summary>
	public virtual void loadState (){
		
		if(PlayerPrefs.GetString("_savedType") == "normal"){
			readyForLastQV = false;
			
			showingSystemsDialog = false;
			showingChaptersDialog = false;
			
			// Run first to stop 3D rendering and load the blank background; the "index" page mode
			// it sets is overwritten below.
			goToReviewScreen();
			
			selectedSystemIndex = PlayerPrefs.GetInt("_savedSystemSelection");
			
			selectedSystem = systems[selectedSystemIndex];
			
			lastSelectedSystemIndex = selectedSystemIndex;
			
			mockup_reviewPageMode = "chapter";
			
			// recalculateChecks runs again after the chapter is chosen, so it is called once for
			// each selection change.
			recalculateChecks();
			
			selectedChapterIndex = PlayerPrefs.GetInt("_savedChapterSelection");
			lastSelectedChapterIndex = -1;

			selectedChapter = selectedSystem.sections[selectedChapterIndex];
			
			recalculateChecks();
			
			selectedSectionIndex = PlayerPrefs.GetInt("_savedSectionSelection");
			
			//see if we're dealing with the last quickview
			onLastQV = false;
			
			//now we need to calcualte the height
			if(selectedSystem.sections.Count > 6 || ((Screen.width < 1024 || Screen.width < 768) && selectedSystem.sections.Count > 5))
				currentBottomHeight = (filmstripTabHeight*2) + filmstripHeight + bottomBarHeight;
			else
				currentBottomHeight = filmstripTabHeight + filmstripHeight + bottomBarHeight;

			// The height above uses two tab rows when the system has more than 6 sections, or more
			// than 5 on screens narrower than 1024, so 6 sections at width 960 gives two rows. The
			// filmstrip time is clamped to at least 1, unlike the quiz branches, which set -1.
			filmstripCurrentTime = Mathf.Max(1,Time.time);
			
			
			movieThumb = null;
			// movie and image set readyForLastQV true; view sets it false and marks
			// currentlyLoading when the timeline manager is not yet initialized.
			string type = selectedChapter.nodes[selectedSectionIndex].type;
			
			if(type == "movie"){
				openMovie(selectedChapter.nodes[selectedSectionIndex].target, selectedChapter.nodes[selectedSectionIndex].time, selectedChapter.nodes[selectedSectionIndex].name);
				
				readyForLastQV = true;
			}else if(type == "image"){
				openImage(selectedChapter.nodes[selectedSectionIndex].target, selectedChapter.nodes[selectedSectionIndex].name);
				
				readyForLastQV = true;
			}else if(type == "view"){
				if(!timelineManagerFunctionsReference.initialized)
					currentlyLoading = true;
				
				openQuickview_old(selectedChapter.nodes[selectedSectionIndex].target, selectedChapter.nodes[selectedSectionIndex].buttons, selectedChapter.nodes[selectedSectionIndex].name, selectedChapter.nodes[selectedSectionIndex].scene);
				
				readyForLastQV = false;
			}else if(type == "quizzes"){
				// Finds the quiz whose chapter name equals the system name and whose shortName
				// equals the node target; the break leaves only the inner loop, and the outer loop
				// keeps going.
				quizFlag = true;
				mainScriptReference.shiftDown = false;
				
				Quiz current = null;
				
				for(int i = 0; i < referenceManager.quizManager().chapters.Count; i++){
					if(referenceManager.quizManager().chapters[i].name == systems[selectedSystemIndex].name){
					
						for(int j = 0; j < referenceManager.quizManager().chapters[i].quizzes.Count; j++){
							if(referenceManager.quizManager().chapters[i].quizzes[j].shortName == selectedChapter.nodes[selectedSectionIndex].target){
								current = referenceManager.quizManager().chapters[i].quizzes[j];
								
								selectedQuizSystem = referenceManager.quizManager().chapters[i];
								
								selectedQuizSystemIndex = i;
								selectedQuizIndex = j;
								break;
							}
						}
						
					}
				}
				
				
				//now we need to calcualte the height
				currentBottomHeight = filmstripTabHeight + filmstripHeight + bottomBarHeight;

				filmstripCurrentTime = -1;
				
				lastScreenWidth = 0;
				lastScreenHeight = 0;
				
				lastHeight = 0;
				lastWidth = 0;
				
				
				// MC quizzes start at once on the mc_quiz page; other types request a scene load
				// (26) or match gender and extra scene, then wait on the select_quiz intro with
				// quizToLaunch holding the quiz.
				if(current.type == "MC"){ //do the same stuff
					mockup_reviewPageMode = "mc_quiz";
					referenceManager.quizManager().startQuiz(current);
				}else{ //load scene and show the intro screen
			
					if(!timelineManagerFunctionsReference.initialized){ //load if not already there
						if(GameObject.Find("component")){
							selectionFunctionsReference.deselectAll("placeholder");
				  			Destroy(GameObject.Find("component"));
						}
						
						loadedCurrentScene = false;
						
						PlayerPrefs.SetInt("_load_content", 26);
					}else{ //see if we need to load up new content
			
						if(!current.isMale && mainScriptReference.gender != "female")
							PlayerPrefs.SetInt("_load_content",22);
						else if(current.isMale && mainScriptReference.gender != "male")
							PlayerPrefs.SetInt("_load_content",23);
						
						if(currExtraScene != current.scene){ //not the same, we have to deal
							destroyExtraScenes();
							
							currExtraScene = current.scene;
							
							if(currExtraScene != ""){
								loadExtraScene(currExtraScene);
							}
						}
						
					}
					
					mockup_reviewPageMode = "select_quiz"; //show the intro screen
					
					quizToLaunch = current;
				}
				
				// Sets hasQuizShownTips, so this block runs only for the first non-MC quiz while
				// that flag stays true.
				if(!hasQuizShownTips && current.type != "MC"){
					tipsShowing = false;
					hasQuizShownTips = true;
				}
				
				titleString = current.fullName;
				
				mainScriptReference.wheel.guiTexture.enabled = false;
				mainScriptReference.joystick.renderer.enabled = false;
				
				// A section index of -1 makes the block below skip, so a restored quiz does not
				// switch to button mode.
				selectedSectionIndex = -1;
			}
			
			leaveReviewScreen();
			
			// Restored content marks whether it is the chapter's last quickview, switches to the
			// button page and reopens the checklist when _savedReviewChecklist is 1, hiding the
			// joystick and wheel while it is open.
			if(selectedSectionIndex >= 0){ //show that qv on the app
				if(isLastQV(selectedChapter, selectedSectionIndex))
					onLastQV = true;
				
				fixBarPosition = true;
				
				onReviewScreen = false;
				mockup_reviewPageMode = "button";
				
				lastSelectedChapterIndex = -1;
				lastSelectedSectionIndex = selectedSectionIndex;
				selectedButtonIndex = -1;
				
				checklistOpen = (PlayerPrefs.GetInt("_savedReviewChecklist") == 1);
				
				fixChecklistPosition = checklistOpen;
				
				if(checklistOpen){
					mainScriptReference.wheel.guiTexture.enabled = false;
					mainScriptReference.joystick.renderer.enabled = false;
				}
			}
			
		}else{
			//for the quiz
			
			goToQuizScreen(); //this will automatically toggle basic UI elements
			
			showingSystemsDialog = false;
			showingChaptersDialog = false;
			
			// _savedSystemSelection indexes both systems and the quiz manager's chapters, so the
			// two lists must be in the same order.
			selectedSystemIndex = PlayerPrefs.GetInt("_savedSystemSelection");
			selectedSystem = systems[selectedSystemIndex];
			
			lastSelectedSystemIndex = selectedSystemIndex;
			
			selectedQuizSystem = referenceManager.quizManager().chapters[PlayerPrefs.GetInt("_savedSystemSelection")];
			selectedQuizSystemIndex = PlayerPrefs.GetInt("_savedSystemSelection");
			selectedQuizIndex = -1;
			quizScrollPos = new Vector2(0,0); //start scrollbar at top
			mockup_reviewPageMode = "quiz_system";
			
			currentBottomHeight = filmstripTabHeight +  filmstripHeight + bottomBarHeight;
			
			filmstripCurrentTime = -1;
			
			quizFlag = true;
			mainScriptReference.shiftDown = false;
			
			selectedQuizIndex = PlayerPrefs.GetInt("_savedQuizSelection");
			
			onReviewScreen = false;
			// A quiz of type "select" uses the select_quiz page, and every other type uses
			// mc_quiz.
			if(selectedQuizSystem.quizzes[selectedQuizIndex].type == "select")
				mockup_reviewPageMode = "select_quiz";
			else //legacy!
				mockup_reviewPageMode = "mc_quiz";
			
			showingAnswerSheet = false;
			
			quizRecordSheet = false; //used for our data sheets that show up
			
			showQuizRecordFromMenu = false;
			showQuizResultsFromRecord = false;
			
			filmstripCurrentTime = -1;
			
			
			// The scene is reloaded only when _load_content is below 22 on the select_quiz page:
			// the component is destroyed, 26 is written and quizToLaunch holds the quiz. Otherwise
			// the quiz starts now, with gender and extra scene matched for non-MC types and
			// needToReloadQuizTimeline set.
			if(PlayerPrefs.GetInt("_load_content") < 22 && mockup_reviewPageMode != "mc_quiz"){ //check if we need to reload the scene
				//_load_content 22 and 23 are male and female for pt/doc only (normal webplayer)
				if(GameObject.Find("component")){
					selectionFunctionsReference.deselectAll("placeholder");
				  	Destroy(GameObject.Find("component"));
				}
				
				loadedCurrentScene = false; //reload the scene
	
				PlayerPrefs.SetInt("_load_content", 26);
				
				quizToLaunch = (Quiz)selectedQuizSystem.quizzes[selectedQuizIndex];
			}else{ //prepare the old quiz, and load the quiz default screen
				quickviewsFlag = false;
				quickviewsSelection = "";
				toggleButtons("quiz");
				
				quizFlag = true;
				mainScriptReference.shiftDown = false;
				
				if(selectedQuizSystem.quizzes[selectedQuizIndex].type != "MC"){ //legacy!
					if(!selectedQuizSystem.quizzes[selectedQuizIndex].isMale && mainScriptReference.gender != "female")
						PlayerPrefs.SetInt("_load_content",22);
					else if(selectedQuizSystem.quizzes[selectedQuizIndex].isMale && mainScriptReference.gender != "male")
						PlayerPrefs.SetInt("_load_content",23);
					
					if(currExtraScene != selectedQuizSystem.quizzes[selectedQuizIndex].scene){ //not the same, we have to deal
						destroyExtraScenes();
						 
						currExtraScene = selectedQuizSystem.quizzes[selectedQuizIndex].scene;
						
						if(currExtraScene != ""){
							loadExtraScene(currExtraScene);
						}
					}
				}
				
				referenceManager.quizManager().startQuiz(((Quiz)selectedQuizSystem.quizzes[selectedQuizIndex]));
				
				needToReloadQuizTimeline = true;
			}
		
	
			if(!hasQuizShownTips && selectedQuizSystem.quizzes[selectedQuizIndex].type != "MC"){
				tipsShowing = false;
				hasQuizShownTips = true;
			}
				
			titleString = selectedQuizSystem.quizzes[selectedQuizIndex].fullName;
		
			mainScriptReference.wheel.guiTexture.enabled = false;
			mainScriptReference.joystick.renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// True when the node is not a quiz and is either the chapter's final node or followed by a
	/// quiz. With nodes [view, movie, quizzes], index 1 gives true, 0 gives false and 2 gives
	/// false.
	/// </summary>
	public virtual bool isLastQV (reviewSection chapt, int index) {
		return (chapt.nodes[index].type != "quizzes" && (index + 1 == chapt.nodes.Count || chapt.nodes[index + 1].type == "quizzes"));
	}
	
	/// <summary>
	/// Runs three passes by system name, section name and node target, each stopping at its first
	/// match; a pass that finds nothing leaves the earlier selection, which later passes then
	/// search. A quizzes node opens no content here, but the page still switches to button mode.
	/// </summary>
	public virtual void setDisplayFromIndexedObject (indexedObject obj) {
		int i = 0;
		
		
		//look for the system
		for(i = 0; i < systems.Count; i++){
			if(systems[i].name == obj.systemName){
				selectedSystemIndex = i;
				
				lastSelectedSystemIndex = selectedSystemIndex;
				
				selectedSystem = systems[i];
			
				mockup_reviewPageMode = "chapter";
				
				recalculateChecks();
			
				break;
			}
		}
		
		for(i = 0; i < selectedSystem.sections.Count; i++){
			if(selectedSystem.sections[i].name == obj.sectionName){
				// A section match stops 3D rendering as goToReviewScreen does, without loading the
				// background.
				mainScriptReference.mainCamera.camera.cullingMask = 0;
	         	mainScriptReference.mainCamera.light.cullingMask = 0;  
				 
				GameObject.Find("Reflected light").light.cullingMask = 0;
		     	GameObject.Find("Key light").light.cullingMask = 0;  
				
				 mockup_reviewPageMode = "index";
				
				lastSelectedChapterIndex = -1;	
		
				//go to that chapter
				selectedChapterIndex = i;	
				
				selectedChapter = selectedSystem.sections[i];

				//calculate checks for this chapter
				recalculateChecks();
				
				break;
			}
		}
		
		for(i = 0; i < selectedChapter.nodes.Count; i++){
			if(selectedChapter.nodes[i].target == obj.target){
		
				//this code is from selectingChapter
				
				//now we need to calcualte the height
				if(selectedSystem.sections.Count > 6 || ((Screen.width < 1024 || Screen.width < 768) && selectedSystem.sections.Count > 5))
					currentBottomHeight = (filmstripTabHeight*2) + filmstripHeight + bottomBarHeight;
				else
					currentBottomHeight = filmstripTabHeight + filmstripHeight + bottomBarHeight;

				filmstripCurrentTime = Time.time;
				
				
				onLastQV = false;
				
				movieThumb = null;
				string type = selectedChapter.nodes[i].type;
				
				if(type == "movie"){
					openMovie(selectedChapter.nodes[i].target, selectedChapter.nodes[i].time, selectedChapter.nodes[i].name);
					
					readyForLastQV = true;
				}else if(type == "image"){
					openImage(selectedChapter.nodes[i].target, selectedChapter.nodes[i].name);
					
					readyForLastQV = true;
				}else if(type == "view"){
					if(!timelineManagerFunctionsReference.initialized)
						currentlyLoading = true;
					
					openQuickview_old(selectedChapter.nodes[i].target, selectedChapter.nodes[i].buttons, selectedChapter.nodes[i].name, selectedChapter.nodes[i].scene);
					
					readyForLastQV = false;
				}
				
				
				if(isLastQV(selectedChapter, i))
					onLastQV = true;
				
				fixBarPosition = true;
				
				onReviewScreen = false;
				mockup_reviewPageMode = "button";
				
				lastSelectedChapterIndex = -1;
				// Keeps the old section index before i replaces it.
				lastSelectedSectionIndex = selectedSectionIndex;
				selectedSectionIndex = i;
				selectedButtonIndex = -1;
				
			
				saveState();
				
				break;
			}
		}
	}
	
		
	/// <summary>
	/// The title strip is the top 30 × guiModifier pixels of the notecard, so a modifier of 2 gives
	/// 60 pixels. A double tap there edits the title, and one below it edits the text; the begin
	/// flag tells later code which field the keyboard edits.
	/// </summary>
	public virtual void doubleTapAt(Vector2 fingerPos){
		if(notecardVisible)
		{
			if(isInsideRect(fingerPos, new Rect(notecardRect.x, notecardRect.y, notecardRect.width, 30 * guiModifier())))
			{
				keyboard = TouchScreenKeyboard.Open(notecardTitle, TouchScreenKeyboardType.Default, false, false, false, false, "Type the text box title here.");
				beginNotecardTitleChange = true;
			}
			else if(isInsideRect(fingerPos, new Rect(notecardRect.x, notecardRect.y + (30 * guiModifier()), notecardRect.width, notecardRect.height - (30 * guiModifier()))))
			{
				keyboard = TouchScreenKeyboard.Open(notecardText, TouchScreenKeyboardType.Default, false, false, false, false, "Type notes here.");
				beginNotecardTextChange = true;
			}
		}
	}
	
	/// <summary>
	/// A pinch counts only when both fingers start inside the notecard; the start points are the
	/// reference for later resizing.
	/// </summary>
	public virtual void beginPinchAt(Vector2 fingerPos1, Vector2 fingerPos2){
		if(notecardVisible && notecardRect.Contains(fingerPos1) && notecardRect.Contains(fingerPos2))
		{	
			pinching = true;
			notecardResizeStart1 = fingerPos1;
			notecardResizeStart2 = fingerPos2;
		}
	}
	
	/// <summary>
	/// Resizing happens only between beginPinchAt and endPinchAt while the notecard is visible.
	/// </summary>
	public virtual void movePinchAt(Vector2 fingerPos1, Vector2 fingerPos2, float delta){
		if(notecardVisible && pinching)
			updateNotecardSize(fingerPos1, fingerPos2);
	}
	
	/// <summary>
	/// The final finger positions become the new start points once pinching stops.
	/// </summary>
	public virtual void endPinchAt(Vector2 fingerPos1, Vector2 fingerPos2){
		if(notecardVisible && pinching)
		{
			pinching = false;
			notecardResizeStart1 = fingerPos1;
			notecardResizeStart2 = fingerPos2;
		}
	}

	/// <summary>
	/// Dragging starts only from a touch inside the notecard, and moveDrag acts only until endDrag
	/// clears the flag.
	/// </summary>
	public virtual void beginDrag(Vector2 fingerPos){
		if(notecardVisible && notecardRect.Contains(fingerPos))
		{
			draggingNotecard = true;
			notecardStartPos = fingerPos;
		}
	}
	
	public virtual void moveDrag(Vector2 fingerPos){
		if(notecardVisible && draggingNotecard)
			updateNotecardPosition(fingerPos);
	}
	

	public virtual void endDrag(Vector2 fingerPos){
		if(notecardVisible && draggingNotecard)
		{
			draggingNotecard = false;
			notecardStartPos = fingerPos;
		}
	}

}
