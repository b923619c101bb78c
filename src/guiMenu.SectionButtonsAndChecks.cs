/*
 * Draws part of an IMGUI review menu and handles the input state around it. It draws a scrolling
 * filmstrip of the chosen chapter's section thumbnails and a side panel with the section
 * description, back/next arrows and subview buttons. Both views change the same selection fields
 * (selectedSectionIndex, lastSelectedSectionIndex, lastSelectedChapterIndex, fixBarPosition,
 * onLastQV, readyForLastQV) and end with saveState or saveReviewQuizState. Other methods poll
 * PlayerPrefs flags for navigation, move and resize the notecard inside the area between the
 * menus, and collect on-screen keyboard input for search and notecard text. The draw methods make
 * GUI calls, which Unity allows only during OnGUI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class guiMenu : MonoBehaviour {
	/// <summary>
	/// Lays out one slot per node, each thumbSize+thumbSidePadding wide. With guiModifier() at 1 a
	/// slot is 158 px, so thumbnail i starts at 158*i+64. Clicking a thumbnail or its caption opens
	/// a movie, image or view, or launches a quiz.
	/// </summary>
	public virtual void drawSectionSelection (){
		
		if (selectedChapter == null) { return; }
		
		// Drawn only when no drawing is open and the bottom area is taller than two filmstrip tabs
		// plus the bottom bar.
		if (!drawOpen && currentBottomHeight > filmstripTabHeight*2+bottomBarHeight)
		{
			if(showQuizRecordFromMenu)
			{
				GUI.enabled = false;
				GUI.color = new Color(1,1,1,2);
			}
			// The group sits right of the side menu and just above the bottom bar, so every rect
			// below is relative to that corner.
			GUI.BeginGroup(new Rect(sideWidth,Screen.height - filmstripHeight - bottomBarHeight,Screen.width - sideWidth,filmstripHeight));
			GUI.Box(new Rect(0,0,Screen.width - sideWidth,filmstripHeight),string.Empty,"ThumbBarBg");
			List<reviewObject> sectionNodes = selectedChapter.nodes;
			float thumbSize = 62 * guiModifier();
			float thumbTopPadding = 62 * guiModifier();
			float thumbSidePadding = 96 * guiModifier();
			float barSidePadding = 64 * guiModifier();
			int numThumbs = sectionNodes.Count;
			// Content width grows with the node count. At modifier 1, ten nodes give 158*10+64 =
			// 1644 px.
			sectionScrollPos = GUI.BeginScrollView(new Rect(0,0,Screen.width - sideWidth,130 * guiModifier()),sectionScrollPos,new Rect(0,0,(thumbSize+thumbSidePadding) * numThumbs + barSidePadding,110 * guiModifier()));
			sectionScrollMax = (thumbSize+thumbSidePadding) * numThumbs + barSidePadding;
			GUI.skin = vbSkin;
			for (int i = 0; i < numThumbs; i++)
			{
				string thumbName;
				string thumbQV = string.Empty;
				string thumbType = sectionNodes[i].type;
				// Every occurrence of that marker is removed from the target before it becomes
				// part of the resource path.
				thumbName = sectionNodes[i].target.Replace("AAAAA",String.Empty);
				// A node named as a multiple choice quiz borrows the first node's type and target
				// for its image, and gets no "_quiz" suffix.
				if(sectionNodes[i].name.Contains("Multiple Choice Quiz"))
				{
					thumbType = sectionNodes[0].type;
					thumbName = sectionNodes[0].target;
				}
				else
				{
					if(thumbType == "quizzes")
					{
						thumbQV = "_quiz";
					}
				}
				// Reduces to: the system matches the last selected system,
				// lastSelectedChapterIndex is -1 or equals selectedChapterIndex, and i equals
				// selectedSectionIndex. When lastSelectedChapterIndex is some other chapter, no
				// thumbnail is highlighted.
				bool selected = (lastSelectedSystemIndex == selectedSystemIndex) && !((lastSelectedChapterIndex == -1 && selectedSectionIndex != i) || (lastSelectedChapterIndex != selectedChapterIndex && lastSelectedChapterIndex != -1) || (lastSelectedChapterIndex == selectedChapterIndex && selectedSectionIndex != i));
				// fixBarPosition is set by the side panel's back/next arrows. The strip scrolls
				// once to the highlighted thumbnail, then the flag is cleared.
				if(fixBarPosition){
					if(selected){
						fixBarPosition = false;
						// Puts the thumbnail's centre in the middle of the visible width, capped
						// at the content width. At modifier 1, i = 5 and an 800 px view:
						// 158*5+64+31-400 = 485.
						sectionScrollPos.x = Mathf.Min((thumbSize + thumbSidePadding) * numThumbs + barSidePadding, (thumbSize + thumbSidePadding) * i + barSidePadding + thumbSize / 2 - (Screen.width - sideWidth) / 2);
					}
				}
				if(selected){
					// The 170-wide highlight is centred on the 62-wide thumbnail, so its x offset
					// is (62-170)/2 = -54 at modifier 1.
					GUI.Box(new Rect((thumbSize + thumbSidePadding) * i + barSidePadding + (thumbSize - guiModifier() * 170) / 2, guiModifier() * 5, guiModifier() * 170, guiModifier() * 120), string.Empty, "SelectedBG");
				}

				// these lines will be for checking to see if buttons are disabled.
				bool origGUIState = GUI.enabled;
				// The saved state already includes any disabling from the quiz-record case above.
				// The dragging override below is undone right after the buttons.
				Color origGUIColor = GUI.color;
				if (beingDragged)
				{
					GUI.enabled = false;
					GUI.color = new Color(1,1,1,2);
				}

				// Either button (the image or the caption under it) runs the same action. The path
				// is "quickviews" or "quickviews_hd", then "/small/", the type, the name and the
				// suffix. Resources.Load returns null for a missing asset, so the button then has
				// no image.
				if(GUI.Button(new Rect((thumbSize+thumbSidePadding) * i + barSidePadding, guiModifier() * 10, thumbSize, thumbTopPadding), Resources.Load("quickviews" + (usingiPad2() ? "" : "_hd") + "/small/" + thumbType + "/" + thumbName + thumbQV) as Texture2D, (selected ? "quickviewsThumbSelected" : "quickviewsThumb")) ||
					GUI.Button(new Rect((thumbSize + thumbSidePadding) *i + barSidePadding - thumbSize/2 - guiModifier() * 10, 10 * guiModifier() + thumbTopPadding, thumbSize*2 + guiModifier() * 20, guiModifier() * 30), sectionNodes[i].name, (selected ? "quickviewsThumbTextSelected" : "quickviewsThumbText")))
				{
					// While a drawing is open, a click only raises the warning popup and changes
					// no selection.
					if (drawOpen){
						showingDrawPopupWarning = true;
					} else {
						showEndMoviePopup = false;
						filmstripCurrentTime = -1;
						if(sectionNodes[i].type == "quizzes")
						{
							displayedImage = null;
							checklistOpen = false;
							onLastQV = false;
							quizFlag = true;
							mainScriptReference.shiftDown = false;
							Quiz tempReviewQuiz = null;
							// Finds the quiz-manager chapter named like the current system, then
							// the quiz whose shortName equals this node's target. The break leaves
							// only the inner loop, so the outer loop keeps scanning later
							// chapters.
							for(int chapterNum = 0;chapterNum < referenceManager.quizManager().chapters.Count;chapterNum++)
							{
								if(referenceManager.quizManager().chapters[chapterNum].name == systems[selectedSystemIndex].name)
								{
									for(int chapNum = 0;chapNum < referenceManager.quizManager().chapters[chapterNum].quizzes.Count;chapNum++)
									{
										if(referenceManager.quizManager().chapters[chapterNum].quizzes[chapNum].shortName == sectionNodes[i].target)
										{
											tempReviewQuiz = referenceManager.quizManager().chapters[chapterNum].quizzes[chapNum];
											selectedQuizSystem = referenceManager.quizManager().chapters[chapterNum];
											selectedQuizSystemIndex = chapterNum;
											selectedQuizIndex = chapNum;
											break;
										}
									}
								}
							}
							
							// Expands the bottom area to its full filmstrip height. The cached
							// screen and size values are zeroed so they no longer match the
							// current screen.
							currentBottomHeight = filmstripTabHeight+filmstripHeight+bottomBarHeight;
							filmstripCurrentTime = -1;
							lastScreenWidth = 0;
							lastScreenHeight = 0;
							lastHeight = 0;
							lastWidth = 0;
							// "MC" quizzes start at once through the quiz manager. Other quiz
							// types prepare the scene and are stored in quizToLaunch instead.
							if (tempReviewQuiz.type == "MC")
							{
								mockup_reviewPageMode = "mc_quiz_review";
								referenceManager.quizManager().startQuiz(tempReviewQuiz);
							}
							else
								{
								// If the timeline is not initialized, any existing "component"
								// object is deselected and destroyed, and a load code is written
								// to PlayerPrefs for the loader.
								if(!timelineManagerFunctionsReference.initialized)
								{
									if(GameObject.Find("component"))
									{
										selectionFunctionsReference.deselectAll("placeholder");
										Destroy(GameObject.Find("component"));
									}
									loadedCurrentScene = false;
									PlayerPrefs.SetInt("_load_content",26);
								}
								else
								{

									// A gender mismatch between the quiz and the current model
									// writes a different load code.
									if(!tempReviewQuiz.isMale && mainScriptReference.gender != "female")
									{
										PlayerPrefs.SetInt("_load_content",22);
									}
									else if(tempReviewQuiz.isMale && mainScriptReference.gender != "male")
									{
										PlayerPrefs.SetInt("_load_content",23);
									}
									// The extra scene is swapped only when it differs from the
									// current one. An empty scene name leaves none loaded after
									// the old ones are destroyed.
									if(currExtraScene != tempReviewQuiz.scene)
									{
										destroyExtraScenes();
										currExtraScene = tempReviewQuiz.scene;
										if(currExtraScene != string.Empty)
											loadExtraScene(currExtraScene);
									}
								}
								mockup_reviewPageMode = "select_quiz_review";
								quizToLaunch = tempReviewQuiz;
								mainScriptReference.wheel.guiTexture.enabled = false;
								mainScriptReference.joystick.renderer.enabled = false;
							}
							// Tips are marked as shown once, on the first non-MC quiz.
							if(!hasQuizShownTips && tempReviewQuiz.type != "MC")
							{
								tipsShowing = false;
								hasQuizShownTips = true;
							}
							// Setting lastSelectedChapterIndex to -1 makes the highlight test
							// depend only on selectedSectionIndex.
							lastSelectedChapterIndex = -1;
							lastSelectedSectionIndex = selectedSectionIndex;
							selectedSectionIndex = i;
							saveReviewQuizState(i);
							titleString = tempReviewQuiz.fullName;
							leaveReviewScreen();
						}else{
						onLastQV = false;
						showEndMoviePopup = false;
						definitionsOpen = false;
						fixBarPosition = false;
						// Same centring formula as above, applied at once. fixBarPosition is
						// cleared so the strip is not centred a second time.
						sectionScrollPos.x = Mathf.Min((thumbSize + thumbSidePadding) * numThumbs + barSidePadding, (thumbSize + thumbSidePadding) * i + barSidePadding + thumbSize / 2 - (Screen.width - sideWidth) / 2);
						turnOffSearch();
						lastSelectedSystemIndex = selectedSystemIndex;
						movieThumb = null;
						// Movies and images set readyForLastQV and views clear it. A node of any
						// other type opens nothing, but the bookkeeping below still runs.
						switch (sectionNodes[i].type) {
							case "movie":
								openMovie(sectionNodes[i].target, sectionNodes[i].time, sectionNodes[i].name);
								readyForLastQV = true;
								break;
							case "image":
								openImage(sectionNodes[i].target, sectionNodes[i].name);
								readyForLastQV = true;
								break;
							case "view":
								if(!timelineManagerFunctionsReference.initialized)
									currentlyLoading = true;
								openQuickview_old(sectionNodes[i].target, sectionNodes[i].buttons, sectionNodes[i].name, sectionNodes[i].scene);
								readyForLastQV = false;
								break;
						}
						// onLastQV was reset earlier in this branch, so it ends true only when
						// isLastQV says so.
						if (isLastQV(selectedChapter,i))
							onLastQV = true;
						onReviewScreen = false;
						mockup_reviewPageMode = "button";
						lastSelectedChapterIndex = -1;
						lastSelectedSectionIndex = selectedSectionIndex;
						selectedSectionIndex = i;
						selectedButtonIndex = -1;
						saveState();
						}
					}
				}


				// Restoring here limits the dragging override to the two buttons. The type mask
				// and later slots use the state from before it.
				GUI.enabled = origGUIState;
				GUI.color = origGUIColor;
				GUI.skin = homescreenSkin;
				// A type-specific mask strip is drawn over the bottom of the thumbnail with the
				// homescreen skin. The skin is then switched back for the next slot.
				switch (sectionNodes[i].type) {
					case "movie":
						GUI.Box(new Rect((thumbSize+thumbSidePadding) * i + barSidePadding, thumbSize - guiModifier() * 8, thumbSize, guiModifier() * 18), string.Empty, "ButtonMaskMovie");
						break;
					case "image":
						GUI.Box(new Rect((thumbSize+thumbSidePadding) * i + barSidePadding, thumbSize - guiModifier() * 8, thumbSize, guiModifier() * 18), string.Empty, "ButtonMaskImage");
						break;
					case "view":
						GUI.Box(new Rect((thumbSize+thumbSidePadding) * i + barSidePadding, thumbSize - guiModifier() * 8, thumbSize, guiModifier() * 18), string.Empty, "ButtonMaskQuickview");
						break;
				}
				GUI.skin = vbSkin;
			}
			GUI.EndScrollView();
			// The scrubber runs along the bottom edge of the strip and gets the scroll offset and
			// full content width to size its thumb.
			drawHorizontalScrubber(new Rect(0,guiModifier() * 125, Screen.width - sideWidth, guiModifier() * 5), sectionScrollPos.x, (thumbSize + thumbSidePadding) * numThumbs + barSidePadding, sectionScrollFadeTime);
			GUI.skin = homescreenSkin;
			GUI.EndGroup();
			// Sets GUI.enabled and full colour outright, not back to the values held before this
			// method.
			if(showQuizRecordFromMenu)
			{
				GUI.enabled = true;
				GUI.color = new Color(1,1,1,1);
			}
		}
	}

	/// <summary>
	/// Lays out the side panel from the top down: the description scroll view, back/next arrows,
	/// then one button per subview. When lastSelectedSystemIndex or lastSelectedChapterIndex is -1,
	/// the system or chapter falls back to the current selection. Button labels come from
	/// qvButtons, but the loop runs only when the node's own button list is non-empty.
	/// </summary>
	public virtual void drawButtonSelection (){
		float heightOfPanel = Screen.height - topBarHeight - bottomBarHeight;
		GUI.BeginGroup(new Rect(0, topBarHeight, sideWidth, heightOfPanel));
		GUI.Box(new Rect(0,0,sideWidth,heightOfPanel),string.Empty);
		systemObject currentSystem = (lastSelectedSystemIndex != -1 ? systems[lastSelectedSystemIndex] : selectedSystem);
		reviewSection currentSection = currentSystem.sections[(lastSelectedChapterIndex != -1 ? lastSelectedChapterIndex : selectedChapterIndex)];
		reviewObject sectionNode = currentSection.nodes[selectedSectionIndex];
		List<reviewButton> currentButtons = qvButtons;
		float buttonWidth = 210 * guiModifier();
		float buttonHeight = 40 * guiModifier();
		float buttonYGap = 12 * guiModifier();
		float backNextSize = 28 * guiModifier();
		float backNextPadding = 42 * guiModifier();
		float reviewTitleSpace = 0;

		string qvDescription = sectionNode.text;
		// Measured at 226 units wide, the same width the label is drawn at below, so the scroll
		// content fits the text exactly.
		float descriptionHeight = GUI.skin.GetStyle("Label").CalcHeight(new GUIContent(qvDescription),guiModifier() * 226);
		
		float maxHeightOfScrollView;

		if (currentButtons != null && currentButtons.Count > 0)
		{
			// If the description and every button fit, the description gets the space left after
			// the buttons. Otherwise the buttons shrink to fill the panel and the description is
			// capped at 140 units. At modifier 1 with a 600 px panel and 10 buttons, the test
			// fails and buttonHeight becomes (600-42-225)/10-12 = 21.3.
			if(25 * guiModifier() + reviewTitleSpace + (buttonHeight + buttonYGap) * currentButtons.Count + descriptionHeight + 20 * guiModifier() <= heightOfPanel - backNextPadding - 10 * guiModifier())
			{
				float spaceLeft = heightOfPanel - backNextPadding - 85 * guiModifier() - reviewTitleSpace - (buttonHeight + buttonYGap) * currentButtons.Count;
				maxHeightOfScrollView = Mathf.Min(spaceLeft, descriptionHeight);
			}
			else
			{
				buttonHeight = (heightOfPanel - backNextPadding - 225 * guiModifier() - reviewTitleSpace) / currentButtons.Count - buttonYGap;
				maxHeightOfScrollView = Mathf.Min(guiModifier() * 140, descriptionHeight);
			}
		}
		else
		{
			// With no buttons, the description can take the whole panel except the arrows and 65
			// units.
			maxHeightOfScrollView = Mathf.Min(heightOfPanel - backNextPadding - 65 * guiModifier() - reviewTitleSpace, descriptionHeight);
		}

		float allOtherHeight = 25 * guiModifier() + reviewTitleSpace;
		// Stored in screen coordinates, so topBarHeight is added back to the group-relative y.
		sideBtnScrollRect =  new Rect(0, topBarHeight + allOtherHeight, guiModifier() * 246, maxHeightOfScrollView);
		sideBtnScrollPos = GUI.BeginScrollView(new Rect(0,allOtherHeight,guiModifier() * 246,maxHeightOfScrollView), sideBtnScrollPos, new Rect(0,0,guiModifier() * 226,descriptionHeight));
		GUI.Label(new Rect(10 * guiModifier(),0,226 * guiModifier(),descriptionHeight), qvDescription);
		GUI.EndScrollView();
		drawVerticalScrubber(new Rect(guiModifier() * 240, allOtherHeight, 5 * guiModifier(), maxHeightOfScrollView), sideBtnScrollPos.y, descriptionHeight, sideBtnScrollFadeTime);

		// The arrows sit 20 units below the description. The subview buttons start 20 units below
		// the arrows.
		float topOffset = allOtherHeight + maxHeightOfScrollView + 20 * guiModifier();
		// Back is shown only after the first node. It opens the previous node and sets
		// fixBarPosition so the filmstrip recentres on its next draw. Unlike next, it leaves
		// readyForLastQV as it was.
		if (selectedSectionIndex > 0){
			if(GUI.Button(new Rect((sideWidth - backNextSize)/2 - backNextSize * 2,topOffset,backNextSize,backNextPadding),String.Empty, "ButtonBack"))
			{
				if (drawOpen){
					showingDrawPopupWarning = true;
				} else {
					onLastQV = false;
					showEndMoviePopup = false;
					movieThumb = null;
					switch (currentSection.nodes[selectedSectionIndex-1].type) {
						case "movie":
							openMovie(currentSection.nodes[selectedSectionIndex-1].target, currentSection.nodes[selectedSectionIndex-1].time, currentSection.nodes[selectedSectionIndex-1].name);
							break;
						case "image":
							openImage(currentSection.nodes[selectedSectionIndex-1].target, currentSection.nodes[selectedSectionIndex-1].name);
							break;
						case "view":
							if(!timelineManagerFunctionsReference.initialized)
								currentlyLoading = true;
							openQuickview_old(currentSection.nodes[selectedSectionIndex-1].target, currentSection.nodes[selectedSectionIndex-1].buttons, currentSection.nodes[selectedSectionIndex-1].name, currentSection.nodes[selectedSectionIndex-1].scene);
							break;
					}
					mainScriptReference.shiftDown = false;
					mockup_reviewPageMode = "button";
					definitionsOpen = false;
					fixBarPosition = true;
					lastSelectedSectionIndex = selectedSectionIndex;
					selectedSectionIndex--;
					selectedButtonIndex = -1;
					turnOffSearch();
					saveState();
				}
			}
		}
		// Next is always shown. On the last node, or for a node of unknown type, it only sets both
		// last-QV flags and does not advance.
		if(GUI.Button(new Rect((sideWidth - backNextSize)/2 + backNextSize * 2,topOffset,backNextSize,backNextPadding),String.Empty, "ButtonNext"))
		{
			if (drawOpen){
				showingDrawPopupWarning = true;
			} else {
				showEndMoviePopup = false;
				if(currentSection.nodes.Count <= selectedSectionIndex + 1)
				{
					readyForLastQV = true;
					onLastQV = true;
				}else{
					movieThumb = null;
					mainScriptReference.shiftDown = false;
					switch (currentSection.nodes[selectedSectionIndex+1].type) {
						case "movie":
							openMovie(currentSection.nodes[selectedSectionIndex+1].target, currentSection.nodes[selectedSectionIndex+1].time, currentSection.nodes[selectedSectionIndex+1].name);
							readyForLastQV = true;
							mockup_reviewPageMode = "button";
							if(isLastQV(currentSection,selectedSectionIndex+1))
								onLastQV = true;
							else
								onLastQV = false;
							definitionsOpen = false;
							fixBarPosition = true;
							lastSelectedSectionIndex = selectedSectionIndex;
							selectedSectionIndex++;
							selectedButtonIndex = -1;
							turnOffSearch();
							saveState();
							break;
						case "image":
							openImage(currentSection.nodes[selectedSectionIndex+1].target, currentSection.nodes[selectedSectionIndex+1].name);
							readyForLastQV = true;
							mockup_reviewPageMode = "button";
							if(isLastQV(currentSection,selectedSectionIndex+1))
								onLastQV = true;
							else
								onLastQV = false;
							definitionsOpen = false;
							fixBarPosition = true;
							lastSelectedSectionIndex = selectedSectionIndex;
							selectedSectionIndex++;
							selectedButtonIndex = -1;
							turnOffSearch();
							saveState();
							break;
						case "view":
							if(!timelineManagerFunctionsReference.initialized)
								currentlyLoading = true;
							openQuickview_old(currentSection.nodes[selectedSectionIndex+1].target, currentSection.nodes[selectedSectionIndex+1].buttons, currentSection.nodes[selectedSectionIndex+1].name, currentSection.nodes[selectedSectionIndex+1].scene);
							readyForLastQV = false;
							mockup_reviewPageMode = "button";
							if(isLastQV(currentSection,selectedSectionIndex+1))
								onLastQV = true;
							else
								onLastQV = false;
							definitionsOpen = false;
							fixBarPosition = true;
							lastSelectedSectionIndex = selectedSectionIndex;
							selectedSectionIndex++;
							selectedButtonIndex = -1;
							turnOffSearch();
							saveState();
							break;
						default :
							readyForLastQV = true;//if movie is not found at all...
							onLastQV = true;
							break;
					}
				}
			}
		}

		float buttonOffset = topOffset + backNextPadding +  20 * guiModifier();

		if (sectionNode.buttons != null && sectionNode.buttons.Count > 0)
		{
			for(int qvButNum = 0;qvButNum < currentButtons.Count;qvButNum++)
			{
				if(GUI.Button(new Rect(guiModifier() * 20, buttonOffset + (buttonHeight + buttonYGap)*qvButNum, buttonWidth, buttonHeight), currentButtons[qvButNum].name, (selectedButtonIndex != qvButNum ? "GenericBlueBtn" : "GenericBlueBtnDown"))){
					if (drawOpen){
						showingDrawPopupWarning = true;
					} else {
						turnOffSearch();
						// Tapping the selected button again deselects it, restores the parent
						// timeline and clears the stored parent. Tapping another button opens that
						// subview.
						if(selectedButtonIndex == qvButNum)
						{
							selectedButtonIndex = -1;
							quickviewsTimeline = parentQuickviewsTimeline;
							parentQuickviewsTimeline = string.Empty;
							StartCoroutine(timelineManagerFunctionsReference.initTimeline(quickviewsTimeline));
						}else{
							selectedButtonIndex = qvButNum;
							openSubview(currentButtons[qvButNum].target);
						}
					}
				}
			}
		}
		GUI.EndGroup();
	}
	
	public virtual void drawBlueNotification (string str) {
		// Skipped for an empty string, while the notecard saver is saving, and once more than
		// maxFadeTime has passed since blueNotificationFadeTime.
		if (str == string.Empty || referenceManager.notecardSaver().isCurrentlySaving() || !(Time.time - blueNotificationFadeTime <= maxFadeTime)) { return; }
		float fadeValue;
		// Fully opaque for the first two thirds of maxFadeTime, then fades linearly from that
		// point.
		fadeValue = Time.time - blueNotificationFadeTime < maxFadeTime * 2/3 ? 1f : 1f - (Time.time - blueNotificationFadeTime - maxFadeTime * 2/3) * (1/(maxFadeTime * 2/3));
		GUISkin oldSkin = GUI.skin;
		GUI.skin = homescreenSkin;
		Color c = GUI.color;
		GUI.color = new Color (1,1,1,c.a*fadeValue);
		float tempWidth = GUI.skin.GetStyle("BlueNotification").CalcSize(new GUIContent(str)).x;
		// Right-aligned just above the bottom bar, as wide as the style needs for the text. The
		// previous skin and colour are restored afterwards.
		GUI.Box(new Rect(Screen.width - tempWidth, Screen.height - bottomBarHeight - 24 * guiModifier(), tempWidth, 24 * guiModifier()), str,"BlueNotification");
		GUI.skin = oldSkin;
		GUI.color = c;
	}
		
	/// <summary>
	/// PlayerPrefs keys serve as one-shot signals. Each is reset to 0 before it is acted on, so a
	/// signal runs once per setting.
	/// </summary>
	public virtual void checkPlayerPrefs () {
		// Home and overview requests both stop the timeline, clear selection, turn off the ew
		// flags and quizFlag, and unload unused assets before navigating.
		if(PlayerPrefs.GetInt("_gotoHomeScreen") == 1)
		{
			PlayerPrefs.SetInt("_gotoHomeScreen",0);
			ewToolBool = false;
			ewInfoBool = false;
			ewAniBool = false;
			ewQuizBool = false;
			endOfScene = false;
			timelineManagerFunctionsReference.stopTimeline(string.Empty);
			selectionFunctionsReference.deselectAll("placeholder");
			quizFlag = false;
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			if(onReviewScreen)
				leaveReviewScreen();
			goToHomeScreen();
		}
		if(PlayerPrefs.GetInt("_gotoOverviewScreen") == 1)
		{
			PlayerPrefs.SetInt("_gotoOverviewScreen",0);
			ewToolBool = false;
			ewInfoBool = false;
			ewAniBool = false;
			ewQuizBool = false;
			endOfScene = false;
			timelineManagerFunctionsReference.stopTimeline(string.Empty);
			selectionFunctionsReference.deselectAll("placeholder");
			quizFlag = false;
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			goToReviewScreen();
		}
		// 1 means back from a movie, and 2 means no movie or a skipped one, per the existing
		// comments. Only 1 navigates, and only when movie mode was set.
		if(PlayerPrefs.GetInt("_returningFromMovie") == 1)
		{
			PlayerPrefs.SetInt("_returningFromMovie",0);//handle if we returned from either watching or skipping a movie
			if(PlayerPrefs.GetInt("_movieMode") == 1)	//we are returning from a movie!!!
			{
				PlayerPrefs.SetInt("_movieMode",0);//need to reset b/c we are leaving movie
				timelineManagerFunctionsReference.stopTimeline(string.Empty);
				goToReviewScreen();
			}
		}
		else if(PlayerPrefs.GetInt("_returningFromMovie") == 2)//no movie found or movie was skipped
		{
			PlayerPrefs.SetInt("_returningFromMovie",0);
			// Playback resumes only for load codes below 22, when no menu screen is showing and
			// playback was not paused by hand.
			if(PlayerPrefs.GetInt("_load_content") < 22 && !onMediaScreen && !onReviewScreen && !onHomeScreen && !manuallyPaused)
				timelineManagerFunctionsReference.playTimeline("nomovie");
		}
		else if(PlayerPrefs.GetInt("_returningFromMovie") == 3)
		{
			PlayerPrefs.SetInt("_returningFromMovie",0);
			if(PlayerPrefs.GetInt("_load_content") < 22 && !onMediaScreen && !onReviewScreen && !onHomeScreen)
			{
				int currQV = PlayerPrefs.GetInt("_load_content");
				// For odd load codes and the listed even ones, the timeline is first sought back
				// to 0 before resuming.
				if (currQV % 2 == 1 || currQV == 2 || currQV == 10 || currQV == 14 || currQV == 16)
				{
					StartCoroutine(timelineManagerFunctionsReference.seekTimeline("0|true"));
				}
				if(!manuallyPaused)
					timelineManagerFunctionsReference.playTimeline("nomovie");
			}
		}
		if(PlayerPrefs.GetInt("_goToMovie") == 1)
		{
			PlayerPrefs.SetInt("_goToMovie",0);//reset b/c we are going to movie
			// The thumbnail comes from "moviescreens/" plus the movie name saved in PlayerPrefs.
			movieThumb = Resources.Load("moviescreens/" + PlayerPrefs.GetString("_movieStr")) as Texture2D;
		}
	}
	
	public virtual bool shouldStopTelestraterDrawing () {
		// Input.mousePosition has its origin at the bottom left and GUI rects at the top left, so
		// y is flipped before the rect test.
		Vector2 fingerPos = Input.mousePosition;
		fingerPos.y = Screen.height - fingerPos.y;
		// && binds tighter than ||, so a screenshot alone is enough. Otherwise the notecard must
		// be visible and being resized, dragged, touched or under the finger.
		return tookScreenshot || notecardVisible && (resizingNotecard > 0 || insideNotecard || draggingNotecard || isInsideRect(fingerPos, notecardRect));
	}
	
	/// <summary>
	/// Moves the card by the finger's movement since the last call, then keeps it inside the area
	/// between the side menu, top bar, screen edge and bottom bar. Example: x 300, width 200,
	/// screen 1024, drag +600 gives x 900 and xMax 1100, so x becomes 824.
	/// </summary>
	public virtual void updateNotecardPosition (Vector2 fingerPos) {
		if(pinching) return;
		float menuWidth = sideWidth;
		float maxWidth = Screen.width; //width of divided screen
		float menuHeight = topBarHeight;
		float maxHeight = Screen.height - bottomBarHeight;
		Vector2 diff = new Vector2(fingerPos.x - notecardStartPos.x,fingerPos.y - notecardStartPos.y);
		Rect temp = notecardRect;
		temp.x += diff.x;
		temp.y += diff.y;
		if (temp.x < menuWidth) temp.x = menuWidth;
		if (temp.y < menuHeight) temp.y = menuHeight;
		if (temp.xMax > maxWidth) temp.x = maxWidth - temp.width;
		if (temp.yMax > maxHeight) temp.y = maxHeight - temp.height;
		notecardRect = temp;
		// Storing the finger position makes the next call's difference incremental. While
		// pinching, neither the rect nor this start point changes.
		notecardStartPos = fingerPos;
	}
	
	/// <summary>
	/// Each edge follows the finger that is currently on its side: the left or upper finger moves
	/// xMin/yMin, the other moves xMax/yMax. Each moves by that finger's change since the last
	/// call.
	/// </summary>
	public virtual void updateNotecardSize (Vector2 fingerPos1, Vector2 fingerPos2) {
		if(Input.GetMouseButtonUp(0))
		{
			// Zeroed when mouse button 0 is released. The last lines still overwrite both start
			// points with this frame's positions.
			notecardResizeStart1 = Vector2.zero;
			notecardResizeStart2 = Vector2.zero;
		}
		
		float menuWidth = sideWidth;
		float maxWidth = Screen.width; //width of divided screen
		float menuHeight = topBarHeight;
		float maxHeight = Screen.height - bottomBarHeight;
		float minWidth = guiModifier() * 80;
		float minHeight = guiModifier() * 80;
	
		Rect temp = notecardRect;
		
		if (fingerPos1.x < fingerPos2.x)
		{
			temp.xMin += fingerPos1.x - notecardResizeStart1.x;
			temp.xMax += fingerPos2.x - notecardResizeStart2.x;
		}else{
			temp.xMin += fingerPos2.x - notecardResizeStart2.x;
			temp.xMax += fingerPos1.x - notecardResizeStart1.x;
		}
		
		if (fingerPos1.y < fingerPos2.y)
		{
			temp.yMin += fingerPos1.y - notecardResizeStart1.y;
			temp.yMax += fingerPos2.y - notecardResizeStart2.y;
		}else{
			temp.yMin += fingerPos2.y - notecardResizeStart2.y;
			temp.yMax += fingerPos1.y - notecardResizeStart1.y;
		}

		// Clamping sets xMin and yMin rather than x and y, so the opposite edge stays put and the
		// card shrinks.
		if (temp.x < menuWidth) temp.xMin = menuWidth;
		if (temp.y < menuHeight) temp.yMin = menuHeight;
		if (temp.xMax > maxWidth) temp.xMax = maxWidth;
		if (temp.yMax > maxHeight) temp.yMax = maxHeight;
		// Below 80 units at modifier 1: if both fingers moved right, the right edge is kept and
		// xMin is pulled to xMax-80. Otherwise the left edge is kept and the width is set to 80.
		// Height works the same way with y.
		if (temp.width < minWidth)
			if (Mathf.Min(fingerPos1.x - notecardResizeStart1.x, fingerPos2.x - notecardResizeStart2.x) > 0) temp.xMin = temp.xMax - minWidth;
			else temp.width = minWidth;
		if (temp.height < minHeight)
			if (Mathf.Min(fingerPos1.y - notecardResizeStart1.y, fingerPos2.y - notecardResizeStart2.y) > 0) temp.yMin = temp.yMax - minHeight;
			else temp.height = minHeight;
		
		notecardRect = temp;

		notecardResizeStart1 = fingerPos1;
		notecardResizeStart2 = fingerPos2;
	}

	/// <summary>
	/// Maps the current extra-scene key to the name of its root object. An unlisted key leaves
	/// nameToFind null.
	/// </summary>
	public virtual bool reparentExtraScene () {
		string nameToFind = null;
		switch (currExtraScene) {
			case "animal_cell":
				nameToFind = "Animal Cell#~300824";
				break;
			case "auditory_apparatus":
				nameToFind = "Auditory Apparatus#~300819";
				break;
			case "bone":
				nameToFind = "Bone#~400755";
				break;
			case "ear":
				nameToFind = "Ear#~300818";
				break;
			case "eye":
				nameToFind = "Eye#~300820";
				break;
			case "femur":
				nameToFind = "Femur Cross Section#~200755";
				break;
			case "osteoporosis":
				nameToFind = "Healthy and Osteoporotic Bone#~300755";
				break;
			case "skin":
				nameToFind = "Skin Cross Section#~300821";
				break;
			case "tongue":
				nameToFind = "Tongue#~300822";
				break;
			case "tongue_surface":
				nameToFind = "Tongue Cross Section#~300823";
				break;
			case "vasculature":
				nameToFind = "Microscopic Vasculature#~200000";
				break;
		}
		
		GameObject extraSceneTransform = GameObject.Find(nameToFind);
		// A found object is moved under "component" and its data registered through the XML
		// functions. The return value says whether it was found.
		if(extraSceneTransform != null)
		{
			extraSceneTransform.transform.parent = GameObject.Find("component").transform;
			xmlFunctionsReference.addExtraObjectData(extraSceneTransform);
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Polled while a search keyboard is open. Cancel just ends the search. Done runs the search on
	/// the typed text.
	/// </summary>
	public virtual void checkSearchFinished () {
		if (beginSearch)
		{
			if (keyboard.wasCanceled) beginSearch = false;
			else if (keyboard.done)
			{
				beginSearch = false;
				searchString = keyboard.text;
				// Strings under 3 characters are rejected, and a rejected or empty search leaves
				// the result list null.
				stringTooSmall = searchString.Length < 3;
				List<indexedObject> tempSavedSearchResults = qvSearchResults;
				if (!stringTooSmall && searchString != string.Empty) qvSearchResults = findViewsWithSubstring(searchString);
				else qvSearchResults = null;
				if (qvSearchResults == null || qvSearchResults.Count == 0)
				{
					//unsuccessful search code: show bubble saying we didn't find anything so go backwards.
					blueNotificationFadeTime = Time.time;
					if(stringTooSmall)
						blueNotificationString = "Please provide a search string of at least 3 characters.";
					else
						blueNotificationString = "Your search returned 0 results.";
					// On failure, drawBlueNotification shows the message from now, and the
					// previous results are put back.
					qvSearchResults = tempSavedSearchResults;
				}
				else
				{
					mainScriptReference.shiftDown = false;
					//successful search code: go to search screen!
					mockup_reviewPageMode = "search";
					// A culling mask of 0 renders no layers, so the main camera and all three
					// lights stop drawing the 3D scene behind the search screen.
					mainScriptReference.mainCamera.camera.cullingMask = 0;
					mainScriptReference.mainCamera.light.cullingMask = 0;
					GameObject.Find("Reflected light").light.cullingMask = 0;
					GameObject.Find("Key light").light.cullingMask = 0;
					verticalScrollPos = Vector2.zero;
					int sysCounter = 0;
					for(sysCounter = 0;sysCounter < systemScrollPos.Length;sysCounter++)
					{
						systemScrollPos[sysCounter] = Vector2.zero;
					}
					showSystemsBox = false;
					tipsShowing = false;
					editingNotecards = false;
					checklistOpen = false;
					definitionsOpen = false;
					// The checklist was just closed, so 0 is stored.
					PlayerPrefs.SetInt("_savedReviewChecklist",(!checklistOpen) ? 0 : 1);
					onLastQV = false;
					showEndMoviePopup = false;
					titleString = "Search";
					searchSortedBySystem = new UnityScript.Lang.Array();
					string currentIterSystem = string.Empty;
					List<indexedObject> system = new List<indexedObject>();
					// Groups runs of consecutive results with the same systemName. Only neighbours
					// are merged, so systems A, A, B, A give [A, A], [B], [A].
					foreach (indexedObject obj in qvSearchResults)
					{
						if (currentIterSystem == string.Empty)
						{
							currentIterSystem = obj.systemName;
						}
						else if (obj.systemName != currentIterSystem)
						{
							currentIterSystem = obj.systemName;
							searchSortedBySystem.Add(system);
							system = new List<indexedObject>();
						}
						system.Add(obj);
					}
					// Adds the final group, which the loop never pushes itself.
					searchSortedBySystem.Add(system);
				}
			}
		}
	}
	
	/// <summary>
	/// A title edit takes priority over a text edit. The temp field mirrors the keyboard live while
	/// typing. Done commits only non-empty text, and cancel leaves the temp field as it is.
	/// </summary>
	public virtual void updateNotecardText () {
		if (beginNotecardTitleChange)
		{
			notecardTempTitle = keyboard.text;
			if (keyboard.wasCanceled) beginNotecardTitleChange = false;
			else if (keyboard.done)
			{
				beginNotecardTitleChange = false;
				if (keyboard.text != string.Empty) notecardTitle = keyboard.text;
				notecardTempTitle = string.Empty;
			}
		}
		else if (beginNotecardTextChange)
		{
			notecardTempText = keyboard.text;
			if (keyboard.wasCanceled) beginNotecardTextChange = false;
			else if (keyboard.done)
			{
				beginNotecardTextChange = false;
				if (keyboard.text != string.Empty) notecardText = keyboard.text;
				notecardTempText = string.Empty;
			}
		}
	}
}
