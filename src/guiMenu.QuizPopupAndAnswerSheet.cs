/*
 * Draws three immediate-mode GUI pieces of the quiz flow, each redrawn on every GUI pass while its
 * screen is up: the take-quiz popup for takeQuizTarget, the status bar under a running quiz, and
 * the answer sheet of per-question results. The popup and the sheet read and rewrite many shared
 * guiMenu fields, such as mockup_reviewPageMode, the selected system, chapter and section indices,
 * and the quiz flags. They also call the quiz manager's endQuiz and startQuiz, so their button
 * handlers act as screen transitions. Past results live in PlayerPrefs under keys built from the
 * quiz's system and fullName. The popup rebuilds them into targetRecords, which the answer sheet
 * lists when answersInMenu is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System;

public partial class guiMenu : MonoBehaviour {
	
	/// <summary>
	/// Centres the popup between the top and bottom bars and handles its buttons. Because it runs
	/// on every GUI pass, the stored-result check and the button layout are worked out again each
	/// frame.
	/// </summary>
	public virtual void drawTakeQuizPopup() {
		var w = 550*guiModifier();
		var h = 150*guiModifier();
		var tabHeight = 24*guiModifier();
		var y = 40*guiModifier();
		var hMargin = 25*guiModifier();
		
		var tabWidth = GUI.skin.GetStyle("DefinitionHeaderTab").CalcSize(new GUIContent(takeQuizTarget.fullName)).x;
		
		var prefix = takeQuizTarget.system+"_"+takeQuizTarget.fullName;
		// A quiz counts as taken once PlayerPrefs holds the key system_fullName, which stores its
		// correct count. The See Results button and the record keys it reads depend on this.
		var hasQuizBeenTaken = PlayerPrefs.HasKey(prefix);
	
		// Without See Results only two buttons remain, so one button width plus a margin is
		// dropped: at guiModifier 1, 550 - (150 + 25) = 375. The width is then kept at least as
		// wide as the title tab plus 80 units.
		if (!hasQuizBeenTaken) w -= h + hMargin;
		if (w < tabWidth + 80*guiModifier()) w = tabWidth + 80*guiModifier();
		// The height is fixed at 90 units. The rect is kept in takeQuizRect so the background
		// buttons at the end can tile everything outside it.
		takeQuizRect = new Rect((Screen.width-w)/2,topBarHeight + (Screen.height - topBarHeight - bottomBarHeight - 90*guiModifier())/2,w,90*guiModifier());
		
		GUI.BeginGroup(takeQuizRect);
		
		var tabHeight2 = 24*guiModifier();
		GUI.Box(new Rect(0,0,takeQuizRect.width,tabHeight2),""+takeQuizTarget.fullName,"DefinitionHeaderTab");
		GUI.Box(new Rect(0,tabHeight2,takeQuizRect.width,(takeQuizRect.height - tabHeight2)),string.Empty,"RoundDialogBox");
	
		// With two buttons, Take Quiz starts at (w - hMargin)/2 - h and Go To Chapter at (w +
		// hMargin)/2. At w = 375 they cover 25..175 and 200..350, leaving a 25-unit gap at each
		// edge and between them. With three buttons, See Results is centred at (w - h)/2 and the
		// other two sit one width plus hMargin to either side.
		if (GUI.Button(new Rect(
			(!hasQuizBeenTaken)?(w - hMargin)/2 - h:(w - h)/2 - h - hMargin,
			y,
			h,tabHeight),
			(!hasQuizBeenTaken)?"Take Quiz":"Retake Quiz","GenericBlueBtn")
		) {
			// Before a launch route is chosen, the popup closes and the record and result overlays
			// and the displayed image are cleared.
			leaveReviewScreen();
			takeQuizPopup = false;
			showQuizRecordFromMenu = false;
			showQuizResultsFromRecord = false;
			displayedImage = null;
			if (movieAsset != null && movieAsset.audio != null) movieAsset.audio.Pause();
			// Selects the system whose name matches takeQuizChapter and resets to its first
			// section. If no system matches, the previous selection stays.
			for (int i = 0; i < systems.Count; i++) {
				if (systems[i].name == takeQuizChapter.name) {
					selectedSystem = systems[i];
					selectedSystemIndex = i;
					selectedChapterIndex = 0;
					lastSelectedChapterIndex = 0;
					selectedChapter = selectedSystem.sections[0];
					break;
				}
			}
			// Starting from a review page launches straight into a *_review quiz mode; a review
			// page is any mode containing "review", or the "system" or "button" modes. Any other
			// mode takes the quiz-system path in the else branch, which also saves the quiz state.
			if (mockup_reviewPageMode.IndexOf("review") >= 0 || mockup_reviewPageMode == "system" || mockup_reviewPageMode == "button") {
				deleteSavedState();
				quizRecordSheet = false;
				showingAnswerSheet = false;
				referenceManager.quizManager().endQuiz();
				quizScrollPos = new Vector2(0,0);
				quizFlag = true;
				mainScriptReference.shiftDown = false;
				
				// Multiple-choice quizzes start at once. Other types only set quizToLaunch and may
				// change what content is loaded first.
				if (takeQuizTarget.type == "MC") {
					mockup_reviewPageMode = "mc_quiz_review";
					
					referenceManager.quizManager().startQuiz(takeQuizTarget);
				}
				else {
					// If the timeline manager is not initialized, any "component" object is
					// removed, _load_content is set to 26 and loadedCurrentScene is cleared.
					// Otherwise the code writes 22 or 23 when mainScriptReference.gender does not
					// match the quiz's isMale flag, and swaps in the quiz's extra scene when it
					// differs from the current one.
					if (!timelineManagerFunctionsReference.initialized) {
						// deal with weird cases. e.g. starting from Earth Phases, selecting "Why do we have seasons?" quiz from Chapter 1 Review.
						if (GameObject.Find("component")) {
							selectionFunctionsReference.deselectAll("placeholder");
							Destroy(GameObject.Find("component"));
						}
						loadedCurrentScene = false;
						PlayerPrefs.SetInt("_load_content",26);
					}
					else {
						if (!takeQuizTarget.isMale && mainScriptReference.gender != "female") PlayerPrefs.SetInt("_load_content",22);
						else if (takeQuizTarget.isMale && mainScriptReference.gender != "male") PlayerPrefs.SetInt("_load_content",23);
						if (currExtraScene != takeQuizTarget.scene) {
							destroyExtraScenes();
							currExtraScene = takeQuizTarget.scene;
							// An empty scene name leaves no extra scene loaded once the old ones
							// are destroyed.
							if (currExtraScene != string.Empty) loadExtraScene(currExtraScene);
						}
					}
					mockup_reviewPageMode = "select_quiz_review";
					quizToLaunch = takeQuizTarget;
					mainScriptReference.wheel.guiTexture.enabled = false;
					mainScriptReference.joystick.renderer.enabled = false;
					
					currentBottomHeight = filmstripTabHeight + filmstripHeight + bottomBarHeight;
					filmstripCurrentTime = -1;
					// Setting the cached screen and window sizes to 0 leaves them unequal to any
					// real size.
					lastScreenWidth = 0;
					lastScreenHeight = 0;
					lastHeight = 0;
					lastWidth = 0;
				}
				// Only the first non-MC quiz clears tipsShowing. After that, hasQuizShownTips is
				// true and later quizzes skip this step.
				if (!hasQuizShownTips && takeQuizTarget.type != "MC") {
					tipsShowing = false;
					hasQuizShownTips = true;
				}
				
				titleString = takeQuizTarget.fullName;
			}
			else {
				referenceManager.quizManager().endQuiz();
				selectedQuizSystem = takeQuizChapter;
				selectedQuizSystemIndex = takeQuizChapterIndex;
				
				quizScrollPos = new Vector2(0,0);
				// quiz_system is overwritten just below by the type check, where any type other
				// than "select" falls to mc_quiz.
				mockup_reviewPageMode = "quiz_system";
				
				currentBottomHeight = filmstripTabHeight + filmstripHeight + bottomBarHeight;
				filmstripCurrentTime = -1;
				
				lastScreenWidth = 0;
				lastScreenHeight = 0;
				lastHeight = 0;
				lastWidth = 0;
				
				quizFlag = true;
				mainScriptReference.shiftDown = false;
				
				selectedQuizIndex = takeQuizIndex;
				onReviewScreen = false;
				if (takeQuizTarget.type == "select") mockup_reviewPageMode = "select_quiz";
				else mockup_reviewPageMode = "mc_quiz";
				
				showingAnswerSheet = false;
				quizRecordSheet = false;
				showQuizRecordFromMenu = false;
				showQuizResultsFromRecord = false;
				
				// A select quiz with _load_content below 22 has its content reloaded first:
				// quickview components are destroyed, 26 is written and the quiz waits in
				// quizToLaunch. Otherwise (an MC quiz, or a value of 22 or more) the quiz starts
				// now. Non-MC types first get the same gender and extra-scene adjustment as the
				// review path.
				if (PlayerPrefs.GetInt("_load_content") < 22 && mockup_reviewPageMode != "mc_quiz") {
					// get rid of quickviews
					if (GameObject.Find("component")) {
						selectionFunctionsReference.deselectAll("placeholder");
						Destroy(GameObject.Find("component"));
					}
					loadedCurrentScene = false;
					PlayerPrefs.SetInt("_load_content",26);
					quizToLaunch = takeQuizTarget;
				}
				else {
					quickviewsFlag = false; // stop quickview quiz if started from there.
					quickviewsSelection = string.Empty;
					toggleButtons("quiz");
					quizFlag = true;
					mainScriptReference.shiftDown = false;
					if (takeQuizTarget.type != "MC") {
						if (!takeQuizTarget.isMale && mainScriptReference.gender != "female") PlayerPrefs.SetInt("_load_content",22); 
						else if (takeQuizTarget.isMale && mainScriptReference.gender != "male") PlayerPrefs.SetInt("_load_content",23);
						if (currExtraScene != takeQuizTarget.scene) {
							destroyExtraScenes();
							currExtraScene = takeQuizTarget.scene;
							if (currExtraScene != string.Empty) loadExtraScene(currExtraScene);
						}	
					}
					
					referenceManager.quizManager().startQuiz(takeQuizTarget);
				}
				if (!hasQuizShownTips && takeQuizTarget.type != "MC") {
					tipsShowing = false;
					hasQuizShownTips = true;
				}
				mainScriptReference.wheel.guiTexture.enabled = false;
				mainScriptReference.joystick.renderer.enabled = false;
				
				// Only this path saves the quiz state; the review path calls deleteSavedState
				// instead.
				saveQuizState();
				titleString = takeQuizTarget.fullName;
			}
		}

		if (hasQuizBeenTaken) {
			if (GUI.Button(new Rect((w - h)/2,y,h,tabHeight),"See Results","GenericBlueBtn")) {
				showingAnswerSheet = true;
				takeQuizPopup = false;
				
				quizResultsScrollPos = Vector2.zero;
				if (hasQuizBeenTaken) {
					var results = PlayerPrefs.GetInt(prefix) + " out of " + takeQuizTarget.questions.Count + " correct (" + PlayerPrefs.GetInt(prefix)*100/takeQuizTarget.questions.Count + "%)";
					showQuizResultsFromRecord = true;
					// Rebuilds targetRecords from the PlayerPrefs strings prefix_questionN,
					// prefix_resultN and prefix_correctAnswerN, for N from 0 up to, but not
					// including, prefix_numQuestions. If the count key is missing, GetInt returns
					// 0 and the list stays empty.
					targetRecords = new List<QuestionRecord>();
					var i = 0;
					for (i=0;i<PlayerPrefs.GetInt(prefix+"_numQuestions");i++) {
						var obj = new QuestionRecord(
							PlayerPrefs.GetString(prefix+"_question"+i),
							PlayerPrefs.GetString(prefix+"_result"+i),
							PlayerPrefs.GetString(prefix+"_correctAnswer"+i)
						);
						targetRecords.Add(obj);
					}
				}
			}
		}
		if (
			GUI.Button(new Rect(
			(!hasQuizBeenTaken)?(w + hMargin)/2:(w + h)/2 + hMargin,
			y,h,tabHeight),
			"Go To Chapter","GenericBlueBtn")
		) {
			// Leaves the quiz: clears every quiz overlay flag, ends any running quiz and opens the
			// quiz's own chapter at its first node in "button" mode, then saves that state.
			takeQuizPopup = false;
			showingAnswerSheet = false;
			quizRecordSheet = false;
			showQuizRecordFromMenu = false;
			showQuizResultsFromRecord = false;
			
			quizFlag = false;
			mockup_reviewPageMode = "index";
			deleteSavedState();
			
			var i = 0;
			// A linear search by name in which i counts every system. If several systems share the
			// name the last match wins; if none does, selectedSystem keeps its previous value, and
			// the chapter search below runs on that system.
			foreach (systemObject sys in systems) {
				if (sys.name == takeQuizTarget.system) {
					selectedSystem = sys;
					selectedSystemIndex = i;
					lastSelectedSystemIndex = -1;
				}
				i++;
			}
			i = 0;
			foreach(reviewSection sec in selectedSystem.sections) {
				if (sec.name == takeQuizTarget.chapter) {
					selectedChapterIndex = i;
					lastSelectedChapterIndex = -1;
					selectedChapter = sec;
				}
				i++;
			}
			lastSelectedSectionIndex = -1;
			selectedSectionIndex = 0;
			referenceManager.quizManager().endQuiz();
			var revNodes = selectedChapter.nodes;
			movieThumb = null;
			// Opens node 0 according to its type. A type other than movie, image or view opens
			// nothing and leaves readyForLastQV as it was.
			var type = revNodes[selectedSectionIndex].type;
			if (type == "movie") {
				openMovie(revNodes[selectedSectionIndex].target,revNodes[selectedSectionIndex].time,revNodes[selectedSectionIndex].name);
				readyForLastQV = true;
			}
			else if (type == "image") {
				openImage(revNodes[selectedSectionIndex].target,revNodes[selectedSectionIndex].name);
				readyForLastQV = true;
			}
			else if (type == "view") {
				if (!timelineManagerFunctionsReference.initialized) currentlyLoading = true;
				openQuickview_old(revNodes[selectedSectionIndex].target,revNodes[selectedSectionIndex].buttons,revNodes[selectedSectionIndex].name,revNodes[selectedSectionIndex].scene);
				readyForLastQV = false;
			}
			
			// The filmstrip gets a second tab row when there are more than 6 sections, or more
			// than 5 on a screen narrower than 1024 pixels. For example, 6 sections on an
			// 800-pixel-wide screen give two rows.
			if (selectedSystem.sections.Count > 6 || ((Screen.width < 1024 || Screen.width < 768 ) && selectedSystem.sections.Count > 5)) {
				currentBottomHeight = filmstripTabHeight*2 + filmstripHeight + bottomBarHeight;
			}
			else currentBottomHeight = filmstripTabHeight + filmstripHeight + bottomBarHeight;
			filmstripCurrentTime = Time.time;
			onReviewScreen = false;
			
			mockup_reviewPageMode = "button";
			lastSelectedChapterIndex = -1;
			lastSelectedSectionIndex = selectedSectionIndex;
			selectedSectionIndex = 0;
			selectedButtonIndex = -1;
			fixBarPosition = true;
			saveState();
		}
		GUI.EndGroup();
		GUI.skin = homescreenSkin;
		// Four buttons tile the screen above, left of, below and right of takeQuizRect, so a click
		// anywhere outside the popup closes it. They are drawn after EndGroup, so their rects are
		// in screen coordinates.
		if (
			GUI.Button(new Rect(0, 0, Screen.width, takeQuizRect.y), string.Empty, "Background")
			|| GUI.Button(new Rect(0, 0, takeQuizRect.x, Screen.height), string.Empty, "Background")
			|| GUI.Button(new Rect(0, takeQuizRect.y + takeQuizRect.height, Screen.width, Screen.height - (takeQuizRect.y + takeQuizRect.height)), string.Empty, "Background")
			|| GUI.Button(new Rect(takeQuizRect.x + takeQuizRect.width, 0, Screen.width - (takeQuizRect.x + takeQuizRect.width), Screen.height), string.Empty, "Background")
		) {
			takeQuizPopup = false;
		}
	}
	/// <summary>
	/// Draws the bar shown during a quiz: the question position on the left, the running score in
	/// the middle and Exit Quiz on the right, which passes needsExitDialog on to exitQuizButton.
	/// </summary>
	public virtual void drawQuizBottomBar(bool needsExitDialog) {
		var quiz = referenceManager.quizManager().chosenQuiz;
		
		GUI.Box(new Rect(0, Screen.height - statusBarHeight, Screen.width, statusBarHeight),string.Empty, "StatusBar");
		
		// questionIdx is zero-based. The Min caps the label at the total once the index passes the
		// last question, so index 10 of a 10-question quiz still shows "10 of 10".
		GUI.Label(new Rect(0, Screen.height - statusBarHeight, 80 * guiModifier(), statusBarHeight), Mathf.Min(quiz.questions.Count,referenceManager.quizManager().questionIdx + 1)+" of "+quiz.questions.Count, "QuizBlue");
		GUI.Box(new Rect(80 * guiModifier(), Screen.height - statusBarHeight, 2 * guiModifier(), statusBarHeight),string.Empty, "TabDivider");
		
		// The score appears only after the first record, which also keeps the divisor from being
		// zero. Integer division truncates the percent, so 2 of 3 shows 66%.
		if (referenceManager.quizManager().questionRecords.Count > 0) GUI.Label(new Rect(80 * guiModifier(), Screen.height - statusBarHeight, Screen.width - 160 * guiModifier(), statusBarHeight), referenceManager.quizManager().correctQuestions+" of "+referenceManager.quizManager().questionRecords.Count+" correct ("+(referenceManager.quizManager().correctQuestions*100/referenceManager.quizManager().questionRecords.Count) + "%)", "QuizBlue");
		
		GUI.Box(new Rect(Screen.width - 80 * guiModifier(), Screen.height - statusBarHeight, 2 * guiModifier(), statusBarHeight),string.Empty, "TabDivider");
		
		if (GUI.Button(new Rect(Screen.width - 80 * guiModifier(), Screen.height - statusBarHeight, 80 * guiModifier(), statusBarHeight),"Exit Quiz","QuizBlue")) exitQuizButton(needsExitDialog);
	}
	/// <summary>
	/// Lists each question's result with two navigation buttons. Records are walked twice: the
	/// first pass measures the total text height to size the window, and the second draws each row
	/// at the running height. Both passes must therefore measure the same strings at the same
	/// widths.
	/// </summary>
	public virtual void drawQuizAnswerSheet(int windowID) {
		var windowRect = new Rect(0,topBarHeight,Screen.width,Screen.height - topBarHeight - bottomBarHeight);
		
		GUI.BeginGroup(windowRect);
		Quiz sourceQuiz = null; // either here or there
		// answersInMenu picks takeQuizTarget and the stored targetRecords; otherwise the sheet
		// uses the quiz manager's chosen quiz and its live records.
		if (answersInMenu) sourceQuiz = takeQuizTarget;
		else sourceQuiz = referenceManager.quizManager().chosenQuiz;
		
		var contentHeight = 0.0F;
		
		var margin = 72*guiModifier();
		var margin2 = 96*guiModifier();
		
		var HTMLMarginY = 64*guiModifier();
		List<reviewObject> revNodes = null;
		
		var result = 0.0F;
		
		var questionNum = 0;
		
		GUI.skin = quizSkin;
		// go through to get the total height of objects
		foreach (QuestionRecord record in (!answersInMenu) ? referenceManager.quizManager().questionRecords : targetRecords) {
			if (sourceQuiz.type == "MC") {
				var question = record.question;
				// MC record text must contain ". " after its number. Everything up to and
				// including it is stripped, so "3. Which..." is measured as "Which...". The
				// appended newlines make these heights match the drawn ones.
				while (!question.StartsWith(". ")) {
					question = question.Remove(0,1);
				}
				question = question.Remove(0,2);
				contentHeight += GUI.skin.GetStyle("QuizTextBigLeftSmall").CalcHeight(new GUIContent(question+"\n"),400*guiModifier());
				contentHeight += GUI.skin.GetStyle("QuizTextBigLeftSmall").CalcHeight(new GUIContent("Correct answer: "+record.correctAnswer+"\n"),380*guiModifier());
			}
			else contentHeight += Mathf.Max(40.0F*guiModifier(), GUI.skin.GetStyle("QuizTextBigLeftSmall").CalcHeight(new GUIContent(record.question),380*guiModifier()));
		}
		
		var totalHeight = contentHeight;
		
		// Adds 44 units for the header and 70 for the button row. The height is capped so the
		// window fits below the top bar with 80 units to spare; past that, the scroll view takes
		// over.
		var targetHeightOfWindow = 44*guiModifier() + totalHeight + 70*guiModifier();
		var scaledHeight = Mathf.Min(Screen.height - 60 * guiModifier() - topBarHeight - 20 * guiModifier(), targetHeightOfWindow);
		var scaledWidth = 600*guiModifier();
		var windowBigRect = new Rect((windowRect.width - scaledWidth)/2,(windowRect.height - scaledHeight)/2,scaledWidth,scaledHeight);
		
		quizAnswerRect = new Rect(windowBigRect.x,(windowBigRect.y + topBarHeight),windowBigRect.width,(windowBigRect.height - topBarHeight - bottomBarHeight));
		
		GUI.BeginGroup(windowBigRect);
		GUI.skin = homescreenSkin;
		var tabHeight = 24*guiModifier();
		GUI.Box(new Rect(0,0,windowBigRect.width,tabHeight),""+sourceQuiz.fullName,"DefinitionHeaderTab");
		GUI.Box(new Rect(0,tabHeight,windowBigRect.width,(windowBigRect.height - tabHeight)),string.Empty,"RoundDialogBox");
		
		GUI.skin = homescreenSkin;
		// The viewport starts 20 units under the tab and stops 80 units above the window bottom,
		// leaving room for the buttons. Its content height is the measured total plus 2.
		quizResultsScrollPos = GUI.BeginScrollView(new Rect(10*guiModifier(),20*guiModifier()+tabHeight,windowBigRect.width - 20*guiModifier(),scaledHeight - 80 * guiModifier() - tabHeight), quizResultsScrollPos, new Rect(0, 0,windowBigRect.width - 40*guiModifier(),contentHeight+2*guiModifier()));
		
		GUI.skin = quizSkin;
		var yPos = 0;
		// From here on, contentHeight is reused as the y position of the next row.
		contentHeight = 0;
		var padding = 0.0F;
		foreach (QuestionRecord record in (!answersInMenu) ? referenceManager.quizManager().questionRecords : targetRecords) {
			var digit = 0.0F;
			padding = 0;
			if (sourceQuiz.type == "MC") {
				var question = record.question+"\n";
				var pre = "";
				// Strips the number as the measuring pass does, but collects the removed
				// characters in pre. The final question[0] is the '.', so "3. Which..." gives pre
				// "3." for the number column and the text "Which...\n".
				while (!question.StartsWith(". ")) {
					pre += question[0];
					question = question.Remove(0,1);
				}
				pre += question[0];
				question = question.Remove(0,2);
				var correctAnswer = "Correct answer: "+record.correctAnswer+"\n";
				result = GUI.skin.GetStyle("QuizTextBigLeftSmall").CalcHeight(new GUIContent(question),400*guiModifier());
				GUI.Label(new Rect(10*guiModifier(),contentHeight,20*guiModifier(),40*guiModifier()),pre,"QuizTextBigLeftSmallNumber");
				GUI.Label(new Rect(30*guiModifier(),contentHeight,400*guiModifier(),result),question,"QuizTextBigLeftSmall");
				digit = GUI.skin.GetStyle("QuizTextBigLeftSmall").CalcHeight(new GUIContent(correctAnswer),380*guiModifier());
				GUI.Label(new Rect(50*guiModifier(),contentHeight + result,380*guiModifier(),digit),correctAnswer,"QuizTextBigLeftSmall");
				result += digit;
				padding = 50*guiModifier();
			}
			else {
				result = Mathf.Max(40.0F*guiModifier(), GUI.skin.GetStyle("QuizTextBigLeftSmall").CalcHeight(new GUIContent(record.question),380*guiModifier()));
				GUI.Label(new Rect(10*guiModifier(),contentHeight,380*guiModifier(),result),record.question,"QuizTextBigLeftSmall"); // Only the question, not the correct answer
				padding = 50*guiModifier();
			}
			
			// At guiModifier 1 the result label starts at 380 + 50 = 430 units for both quiz types
			// and spans the row height. Only the exact string "Correct" is drawn green; any other
			// result is red.
			if (record.result == "Correct") GUI.Label(new Rect(380*guiModifier() + padding, contentHeight, 120*guiModifier(), result),record.result,"QuizTextBigGreen");
			else GUI.Label(new Rect(380*guiModifier() + padding, contentHeight, 120*guiModifier(), result),record.result,"QuizTextBigRed");
			
			contentHeight += result;
			yPos++;
		}
		
		GUI.EndScrollView();
		// The scrubber is given the measured total rather than the running contentHeight, though
		// both add up the same rows.
		drawVerticalScrubber(new Rect(windowBigRect.width - 10*guiModifier(),20*guiModifier()+tabHeight,6*guiModifier(),scaledHeight - 80 * guiModifier() - tabHeight),quizResultsScrollPos.y,(totalHeight+2*guiModifier()),quizResultsScrollFadeTime);
		GUI.skin = homescreenSkin;
		
		// The buttons sit at 225 minus and plus 100 units, which is 125 and 325 at guiModifier 1.
		// Each is 150 wide, 50 units above the window bottom.
		padding = 100*guiModifier();
		if (GUI.Button(new Rect(225*guiModifier() - padding,scaledHeight - 50*guiModifier(), 150*guiModifier(),24*guiModifier()),"View Quiz Record","GenericBlueBtn")) {
			// From the menu, this only closes the popup and the sheet. During a live quiz it ends
			// the quiz and sets the culling masks of the main camera and the two named lights to
			// 0. It then returns to quiz_system titled "Quizzes" with the saved state deleted.
			if (answersInMenu) {
				takeQuizPopup = false;
				showingAnswerSheet = false;
			}
			else {
				showEndMoviePopup = false;
				showingAnswerSheet = false;
				onLastQV = false;
				readyForLastQV = false;
				showingAnswerSheet = false;
				quizRecordSheet = false;
				showQuizRecordFromMenu = false;
				showQuizResultsFromRecord = false;
				referenceManager.quizManager().endQuiz();
				selectedQuizIndex = -1;
				mainScriptReference.mainCamera.camera.cullingMask = 0;
				mainScriptReference.mainCamera.light.cullingMask = 0;
				(GameObject.Find("Reflected light").light as Light).cullingMask = 0;
				(GameObject.Find("Key light").light as Light).cullingMask = 0;
				
				quizFlag = false;
				
				mockup_reviewPageMode = "quiz_system";
				titleString = "Quizzes";
				deleteSavedState();
				lastSelectedSectionIndex = -1;
				selectedSectionIndex = -1;
				displayedImage = null;
			}
		}
		
		if (GUI.Button(new Rect(225*guiModifier() + padding,scaledHeight - 50*guiModifier(), 150*guiModifier(),24*guiModifier()),"Go to Chapter","GenericBlueBtn")) {
			showingAnswerSheet = false;
			quizRecordSheet = false;
			showQuizRecordFromMenu = false;
			showQuizResultsFromRecord = false;
			
			quizFlag = false;
			mockup_reviewPageMode = "index";
			deleteSavedState();
			
			// Uses the same chapter lookup as the popup's Go To Chapter, with questionNum reused
			// as the counter. The quiz comes from sourceQuiz, so this works for both the menu
			// sheet and the live sheet.
			foreach (systemObject sys in systems) {
				if (sys.name == sourceQuiz.system) {
					selectedSystem = sys;
					selectedSystemIndex = questionNum;
					lastSelectedSystemIndex = -1;
				}
				questionNum++;
			}
			questionNum = 0;
			foreach(reviewSection sec in selectedSystem.sections) {
				if (sec.name == sourceQuiz.chapter) {
					selectedChapterIndex = questionNum;
					lastSelectedChapterIndex = -1;
					selectedChapter = sec;
				}
				questionNum++;
			}
			lastSelectedSectionIndex = -1;
			selectedSectionIndex = 0;
			referenceManager.quizManager().endQuiz();
			revNodes = selectedChapter.nodes;
			movieThumb = null;
			var type = revNodes[selectedSectionIndex].type;
			if (type == "movie") {
				openMovie(revNodes[selectedSectionIndex].target,revNodes[selectedSectionIndex].time,revNodes[selectedSectionIndex].name);
				readyForLastQV = true;
			}
			else if (type == "image") {
				openImage(revNodes[selectedSectionIndex].target,revNodes[selectedSectionIndex].name);
				readyForLastQV = true;
			}
			else if (type == "view") {
				if (!timelineManagerFunctionsReference.initialized) currentlyLoading = true;
				openQuickview_old(revNodes[selectedSectionIndex].target,revNodes[selectedSectionIndex].buttons,revNodes[selectedSectionIndex].name,revNodes[selectedSectionIndex].scene);
				readyForLastQV = false;
			}
			
			if (selectedSystem.sections.Count > 6 || ((Screen.width < 1024 || Screen.width < 768 ) && selectedSystem.sections.Count > 5)) {
				currentBottomHeight = filmstripTabHeight*2 + filmstripHeight + bottomBarHeight;
			}
			else currentBottomHeight = filmstripTabHeight + filmstripHeight + bottomBarHeight;
			filmstripCurrentTime = Time.time;
			onReviewScreen = false;
			
			mockup_reviewPageMode = "button";
			lastSelectedChapterIndex = -1;
			lastSelectedSectionIndex = selectedSectionIndex;
			selectedSectionIndex = 0;
			selectedButtonIndex = -1;
			fixBarPosition = true;
			saveState();
		}
		
		GUI.EndGroup();
		GUI.EndGroup();
		
		// Only the menu sheet closes on an outside click. Both groups are closed at this point, so
		// the rects add the windowRect and windowBigRect offsets. During a live quiz the sheet
		// closes only through its buttons.
		if (answersInMenu) {
			if (
				GUI.Button(new Rect(0, 0, Screen.width, windowRect.y + (windowRect.height - scaledHeight)/2), string.Empty, "Background")
				|| GUI.Button(new Rect(0, 0, windowRect.x + windowBigRect.x, Screen.height), string.Empty, "Background")
				|| GUI.Button(new Rect(0, windowRect.y + windowBigRect.y + windowBigRect.height, Screen.width, Screen.height - (windowRect.y + windowBigRect.y + windowBigRect.height)), string.Empty, "Background")
				|| GUI.Button(new Rect(windowRect.x + windowBigRect.x + windowBigRect.width, 0, Screen.width - (windowRect.x + windowBigRect.x + windowBigRect.width), Screen.height), string.Empty, "Background")
			) {
				showingAnswerSheet = false;
			}
		}
	}
}
