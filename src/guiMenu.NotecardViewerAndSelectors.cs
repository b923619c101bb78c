/*
 * Draws three full-screen or bottom-strip views of one partial menu class through Unity's
 * immediate-mode GUI, so each method runs on every GUI pass and reacts to clicks in the same call.
 * The notecard viewer shows one card image fitted to the screen, with close, previous and next
 * controls that go through the notecard saver. The system-selection grid lists the current
 * system's sections as buttons; choosing one sets the selected chapter, opens its first node and
 * saves state. The two chapter-tab methods draw the filmstrip tab strip on one or two rows, switch
 * chapters and toggle the review checklist, and all of them share the class's selection and
 * bottom-height fields.
 */
using UnityEngine;

public partial class guiMenu : MonoBehaviour 
{
	/// <summary>
	/// Draws the card image centred on a white page, then a frame and a bottom bar over it with the
	/// card name, a close button and previous/next arrows.
	/// </summary>
	public virtual void  drawNotecardScreen (){
		//	Main Box
		GUI.Box (new Rect(0, 0, Screen.width, Screen.height), string.Empty, "WhiteBg");
		
		//	Image
		var imgRect = new Rect((Screen.width - currNotecard.fileWidth) / 2, (Screen.height - currNotecard.fileHeight) / 2, currNotecard.fileWidth, currNotecard.fileHeight);
		// The image is drawn at its own size unless it is larger than the screen. When both sides
		// overflow, the side that overflows more is snapped to the screen so the aspect ratio is
		// kept.
		if(currNotecard.fileWidth > Screen.width && currNotecard.fileHeight > Screen.height)
		{
			// The card is wider in proportion than the screen, so its width is snapped.
			if(currNotecard.fileWidth * Screen.height > currNotecard.fileHeight * Screen.width)
			{
				//	Snap hor
				imgRect.x = 0;
				// Worked case: a 2048x1024 card on a 1024x768 screen overflows both ways, and
				// 2048*768 exceeds 1024*1024, so the width snaps to 1024, the height scales by
				// 1024/2048 to 512, and y becomes (768-512)/2 = 128.
				imgRect.width = Screen.width;
				imgRect.height = imgRect.height * (((Screen.width * 1.0f) / (currNotecard.fileWidth * 1.0f)));
				imgRect.y = (Screen.height - imgRect.height) / 2;
			}
			else
			{
				//	Snap vert
				imgRect.y = 0;
				// The card is taller in proportion, so its height is set to the screen height and
				// its width is scaled by the same factor to keep the aspect ratio.
				imgRect.height = Screen.height;
				imgRect.width = imgRect.width * (((Screen.height * 1.0f) / (currNotecard.fileHeight * 1.0f)));
				imgRect.x = (Screen.width - imgRect.width) / 2;
			}
		}
		else if(currNotecard.fileWidth > Screen.width)
		{
			//	Snap hor
			imgRect.x = 0;
			// Only the width overflows: a 1200x600 card on a 1024x768 screen becomes 1024 wide and
			// 600*1024/1200 = 512 high, centred at y = 128.
			imgRect.width = Screen.width;
			imgRect.height = imgRect.height * (((Screen.width * 1.0f) / (currNotecard.fileWidth * 1.0f)));
			imgRect.y = (Screen.height - imgRect.height) / 2;
		}
		else if (currNotecard.fileHeight > Screen.height)
		{
			//	Snap vert
			imgRect.y = 0;
			// Only the height overflows: an 800x1000 card on a 1024x768 screen becomes 768 high
			// and 800*0.768 = 614.4 wide, centred at x = 204.8.
			imgRect.height = Screen.height;
			imgRect.width = imgRect.width * (((Screen.height * 1.0f) / (currNotecard.fileHeight * 1.0f)));
			imgRect.x = (Screen.width - imgRect.width) / 2;
		}
		GUI.DrawTexture (imgRect, currNotecardTex);
		
		
		//	Border
		float bw = 8 * guiModifier();
		float bh = 50 * guiModifier();
		
		GUI.Box (new Rect(0, 0, Screen.width, bw), string.Empty, "NotecardScreenBorder");
		GUI.Box (new Rect(0, bw, bw, Screen.height - bh - bw), string.Empty, "NotecardScreenBorder");
		GUI.Box (new Rect(Screen.width - bw, bw, bw, Screen.height - bh - bw), string.Empty, "NotecardScreenBorder");
		GUI.Box (new Rect(0, Screen.height - bh, Screen.width, bh), string.Empty, "NotecardScreenBorder");
		GUI.Label (new Rect(0, bw, Screen.width, topBarHeight - bw), "Notecard Viewer Mode", "NotecardScreenRedText");
		GUI.Box (new Rect(bw, Screen.height - bh, 800 * guiModifier(), bh), currNotecard.actualName, "NotecardScreenInfo");
		
		//	Close
		if (GUI.Button (new Rect(Screen.width - (45 * guiModifier()), Screen.height - bh + (8 * guiModifier()), (31 * guiModifier()), (35 * guiModifier())), string.Empty, "NotecardScreenCloseSmall"))
		{
			// Both references are dropped before UnloadUnusedAssets, so the card texture is no
			// longer referenced when the unload runs; the thumbnails are then reloaded for the
			// screen that follows.
			currNotecard = null;
			currNotecardTex = null;
			Resources.UnloadUnusedAssets ();
			referenceManager.notecardSaver().loadNotecardThumbs ();
		}
		
		//	Nav
		float navSize = 28 * guiModifier();
		// Because of the short-circuit, GUI.Button is not called and the back arrow is not drawn
		// when there is no previous card.
		if (referenceManager.notecardSaver().hasPreviousNotecard (currNotecard) && 
			GUI.Button (new Rect(Screen.width / 2 - navSize - (50 * guiModifier()), Screen.height - (((bh - navSize)/ 2)) - navSize, navSize, navSize), string.Empty, "NotecardScreenBack"))
		{
			currNotecard = referenceManager.notecardSaver().getPreviousNotecard (currNotecard);
			// The new texture is assigned before the unload, so only the texture it replaced is
			// left without a reference.
			currNotecardTex = referenceManager.notecardSaver().loadNotecardImage (currNotecard);
			Resources.UnloadUnusedAssets ();
		}
		if (referenceManager.notecardSaver().hasNextNotecard (currNotecard) && 
			GUI.Button (new Rect(Screen.width / 2 + (50 * guiModifier()), Screen.height - (((bh - navSize)/ 2)) - navSize, navSize, navSize), string.Empty, "NotecardScreenNext"))
		{
			currNotecard = referenceManager.notecardSaver().getNextNotecard (currNotecard);
			currNotecardTex = referenceManager.notecardSaver().loadNotecardImage (currNotecard);
			Resources.UnloadUnusedAssets ();
		}
	}
	
	
	/// <summary>
	/// The background is drawn before the index check, so it still shows when no system is selected
	/// (index -1) and the grid is skipped.
	/// </summary>
	public virtual void  drawSystemSelection (){
		//	BG
	GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), (Texture)Resources.Load ("ipad/bg_thoraxpic_en_" + (!usingiPad2() ? "hd" : "sd")));
		
		float bw = sideWidth;
		float bh = 24 * guiModifier();
		
		int i;
		
		
		if(selectedSystemIndex == -1)
			return;
		
		var bgRect = new Rect(0, topBarHeight, Screen.width, Screen.height - topBarHeight - bottomBarHeight);
		
		
		GUI.BeginGroup (bgRect);
			int chosen = -1;
			
			float p = 150 * guiModifier();
			float y = 20 * guiModifier();
			
			// The sections are laid out two per row. Each button is half of the width left after
			// two margins of p. bh splits the height by the number of rows, for example ceil(5/2)
			// = 3 rows for five sections.
			bw = (bgRect.width - (p * 2)) / 2;
			bh = (bgRect.height - (y * 2)) / Mathf.Ceil(selectedSystem.sections.Count / 2.0f);
			
			// With a modifier of 1 on a 1024-wide area: p = 150 and bw = 362. The first column
			// starts at x = 112.5 and the second at 112.5 + 362 + 75 = 549.5, which ends at 911.5
			// and leaves an equal 112.5 margin on the right.
			float x = p * (3.0f / 4.0f);
			float rowY = y / 2;
			
			for(i = 0; i < selectedSystem.sections.Count; i++)
			{
				//	Display row wise
				if(i > 0 && (i % 2 == 0))
				{
					x = p * (3.0f / 4.0f);
					rowY += bh + y;
				}
				else if(i > 0)
				{
					x += bw + (p / 2);
				}
				
				if(GUI.Button (new Rect(x, rowY, bw, bh), string.Empty, "ChapterButton"))
					chosen = i;
				
				var fullWidth = GUI.skin.GetStyle("ChapterButtonTitle").CalcSize(new GUIContent(selectedSystem.sections[i].name)).x;
				
				var useWidth = fullWidth;
				
				// The title width is capped at the button width less 50, so long names wrap, and
				// CalcHeight below then gives the wrapped height that places the bullet text under
				// the title.
				if(useWidth > bw - (50 * guiModifier()))	useWidth = bw  - (50 * guiModifier()); 
				
				var fullHeight = GUI.skin.GetStyle("ChapterButtonTitle").CalcHeight(new GUIContent(selectedSystem.sections[i].name), useWidth);
				var imgDim = 26 * guiModifier();
				GUI.Label (new Rect(x + (10 * guiModifier()) + imgDim, rowY + (9 * guiModifier()), useWidth, fullHeight), selectedSystem.sections[i].name, "ChapterButtonTitle");
				
				//	Get tempMouseDown
				var mpos = Input.mousePosition;
				// Input.mousePosition has its origin at the bottom left while GUI rects have it at
				// the top left, so y is flipped. myRect adds the group offset because the button
				// rect is relative to the group and the mouse is in screen space.
				mpos.y = Screen.height - mpos.y;
				
				var myRect = new Rect(bgRect.x + x, bgRect.y + rowY, bw, bh);
				
				// The play icon uses the Blue style while the left button is held over this
				// section's button and the Gray style otherwise.
				GUI.Box (new Rect(x + (5 * guiModifier()), rowY + (10 * guiModifier()), imgDim, imgDim), string.Empty, "Button" + (((isInsideRect(mpos, myRect) && Input.GetMouseButton(0))) ? "Blue" : "Gray") + "Play");
				
				// Literal "/n" sequences in the bullet text are turned into real newlines before
				// drawing.
				GUI.Label (new Rect(x + (30 * guiModifier()), rowY + (12 * guiModifier()) + fullHeight, bw - (30 * guiModifier()), bh - (80 * guiModifier())), selectedSystem.sections[i].bullet.Replace("/n", "\n"), "ChapterButtonText");
			}
		
			var ssw = 28 * guiModifier();
			var ssh = 43 * guiModifier();
			// The start button at the top of the left margin picks the first section, like
			// clicking section 0.
			if(GUI.Button (new Rect((p * (3.0f / 4.0f) - ssw) / 2, (15 * guiModifier()), ssw, ssh), string.Empty, "ChapterStartButton"))
				chosen = 0;
				
			if(chosen != -1)
			{
				
				if(lastSelectedChapterIndex == -1)
					lastSelectedChapterIndex = selectedChapterIndex;
			
				selectedChapterIndex = chosen;
				isDontChecked = false;
				definitionsOpen = false;
			
				var systemSections = selectedSystem.sections;
							
				selectedChapter = systemSections[chosen];
			
				turnOffSearch();
				recalculateChecks();
				onLastQV = false;
				showEndMoviePopup = false;
				definitionsOpen = false;
				
				fixBarPosition = false;
				
				//	Calculate max scroll for movie screen
				//	Force initial pos
				{
					// Worked case: on a 1024-wide screen with a side width of 200, newMaxX = 64 +
					// 36 - 412 = -312. newX for any node count is at least 64, so the minimum
					// gives -312 here.
					var buttonSize = 72;
					var buttonSpacing = 96;
					var buttonInitialX = 64;
					
					var vNodes = selectedChapter.nodes;
					var nodeCount = vNodes.Count;
					
					//	Max initial pos
					var newX = (buttonSize + buttonSpacing) * nodeCount + buttonInitialX;
					
					//	Max actual pos that would show full
					var newMaxX = buttonInitialX + buttonSize / 2 - ((Screen.width - sideWidth) / 2);
					
					sectionScrollPos.x = Mathf.Min(newX, newMaxX);
					
					turnOffSearch();
				}
				
				//	New load system
				lastSelectedSystemIndex = selectedSystemIndex;
				
				movieThumb = null;
				
				// Reads the first node without a count check, so the chosen chapter must have at
				// least one node or the index throws.
				var firstButton = selectedChapter.nodes[0];
				//	Movie automatic
				if(firstButton.type == "movie")
				{	
					openMovie(firstButton.target, firstButton.time, firstButton.name);
					readyForLastQV = true;
				}
				//	Image automatic
				else if(firstButton.type == "image")
				{
					openImage(firstButton.target, firstButton.name);
					readyForLastQV = true;
				}
				//	Quickview automatic
				else if(firstButton.type == "view")
				{
					// The loading flag is raised only when the timeline manager has not been
					// initialized yet.
					if(!timelineManagerFunctionsReference.initialized)
						currentlyLoading = true;
					
					openQuickview_old(firstButton.target, firstButton.buttons, firstButton.name, firstButton.scene);
					readyForLastQV = false;
				}
				
				// This is true when there are more than six sections, or more than five on a
				// screen under 1024 wide. In that case the bottom area reserves two tab heights,
				// the same height drawChapterTabsOnTwoRows keeps when open.
				if(selectedSystem.sections.Count > 6 || (((Screen.width < 1024 || Screen.width < 768) && selectedSystem.sections.Count > 5)))
					currentBottomHeight = (filmstripTabHeight * 2) + filmstripHeight + bottomBarHeight;	
				else
					currentBottomHeight = filmstripTabHeight + filmstripHeight + bottomBarHeight;	
				
				filmstripCurrentTime = Time.time;
				
				onReviewScreen = false;
				mockup_reviewPageMode = "button";
				
				lastSelectedChapterIndex = -1;
				
				lastSelectedSectionIndex = selectedSectionIndex;
				selectedSectionIndex = 0;
				
				selectedButtonIndex = -1;
				
				// Runs after all selection fields are set, so the saved state holds the new
				// chapter, with section 0 and no selected button.
				saveState();
			}
		GUI.EndGroup();
	}
	
	
	/// <summary>
	/// Draws the one-row tab strip: a toggle that opens or closes the filmstrip, one tab per
	/// section, and a Review Checklist tab in an extra slot. It draws nothing while drawOpen is
	/// set.
	/// </summary>
	public virtual void  drawChapterTabs (){
		if(drawOpen)
			return;
		
		if (showQuizRecordFromMenu)
		{
			// With the quiz record open from the menu, every control drawn here is disabled until
			// the flags are restored at the end of the method.
			GUI.enabled = false;
			GUI.color = new Color (1, 1, 1, 2);
		}
		
		// Any height up to two tab heights plus the bottom bar counts as closed. The branch then
		// sets the exact closed or open height, so a height left by the two-row layout is
		// normalised to the one-row values.
		if(currentBottomHeight <= (filmstripTabHeight * 2) + bottomBarHeight)
		{
			//	Not opened - display down
			currentBottomHeight = filmstripTabHeight + bottomBarHeight;
			if(GUI.Button (new Rect(sideWidth, Screen.height - currentBottomHeight, filmstripTabWidth, filmstripTabHeight), string.Empty, "SectionTabToggleUp"))
			{
				currentBottomHeight = filmstripTabHeight + filmstripHeight + bottomBarHeight;
				filmstripCurrentTime = -1;
				
				// The toggle and every tab click zero these four last-size fields in the same way.
				lastScreenWidth = 0;
				lastScreenHeight = 0;
				lastHeight = 0;
				lastWidth = 0;
				
			}
		}
		else
		{
			//	Opened - display up
			currentBottomHeight = filmstripTabHeight + filmstripHeight + bottomBarHeight;
			if(GUI.Button (new Rect(sideWidth, Screen.height - currentBottomHeight, filmstripTabWidth, filmstripTabHeight), string.Empty, "SectionTabToggleDown"))
			{
				currentBottomHeight = filmstripTabHeight + bottomBarHeight;
				filmstripCurrentTime = -1;
				
				lastScreenWidth = 0;
				lastScreenHeight = 0;
				lastHeight = 0;
				lastWidth = 0;
				
			}
		}
		
		var r = new Rect(sideWidth + filmstripTabWidth, Screen.height - currentBottomHeight, Screen.width - sideWidth - filmstripTabWidth, filmstripTabHeight);
		
		GUI.BeginGroup (r);
		
			var systemSections = selectedSystem.sections;
			
			int multiLimiter = systemSections.Count;
			
			// There is one slot more than there are sections so that the review tab fits. For
			// example, an 800-wide strip with four sections gives 160-wide tabs, with the review
			// tab at x = 640.
			var w = (r.width) / (multiLimiter + 1);
			var h = r.height;
			for(int i = 0; i < multiLimiter; i++)
			{
				// A tab is highlighted only when it is the selected chapter and the last selected
				// system is the current one or is unset (-1).
				if(GUI.Button (new Rect(i * w, 0, w, h), systemSections[i].name, (i == selectedChapterIndex && (lastSelectedSystemIndex == selectedSystemIndex || lastSelectedSystemIndex == -1)) ? "SectionTabSelected" : "SectionTabNormal") && !drawOpen)
				{
					sectionScrollPos.x = 0;
					
					filmstripCurrentTime = -1;
					
					// Any playing movie audio is paused before the chapter changes.
					if(movieAsset != null && movieAsset.audio != null)
						movieAsset.audio.Pause();
					
					if(lastSelectedChapterIndex == -1)
						lastSelectedChapterIndex = selectedChapterIndex;
				
					selectedChapterIndex = i;
					isDontChecked = false;
					definitionsOpen = false;
				
					selectedChapter = systemSections[i];
					
					turnOffSearch();
					recalculateChecks();
					
					
					
					currentBottomHeight = filmstripTabHeight + filmstripHeight + bottomBarHeight;
				
					filmstripCurrentTime = -1;
					
					lastScreenWidth = 0;
					lastScreenHeight = 0;
					lastHeight = 0;
					lastWidth = 0;
				}
				else if(drawOpen)
				{
					showingDrawPopupWarning = true;
				}
				
			}
			
			if(GUI.Button (new Rect(multiLimiter * w, 0, w, h), "Review Checklist", "SectionTabReview"))
			{
				filmstripCurrentTime = -1;
				
				{
					definitionsOpen = false;
					checklistOpen = !checklistOpen;
					fixChecklistPosition = checklistOpen;
					
					// The checklist's open state is stored as 1 or 0 under
					// "_savedReviewChecklist".
					PlayerPrefs.SetInt("_savedReviewChecklist", !checklistOpen ? 0 : 1);
					
					if(!checklistOpen)
					{
						mainScriptReference.wheel.guiTexture.enabled = false;
						mainScriptReference.joystick.renderer.enabled = false;
					}
					else
					{
						mainScriptReference.wheel.guiTexture.enabled = false;
						mainScriptReference.joystick.renderer.enabled = false;
					}
				}
			}
			
		GUI.EndGroup();
		
		if (showQuizRecordFromMenu)
		{
			GUI.enabled = true;
			GUI.color = new Color (1, 1, 1, 1);
		}
	}
	/// <summary>
	/// Does the same as drawChapterTabs but splits the section tabs and the review tab over two
	/// rows, and uses doubled tab heights for the closed and open bottom heights.
	/// </summary>
	public virtual void  drawChapterTabsOnTwoRows (){
		if(drawOpen)
			return;
		
		if (showQuizRecordFromMenu)
		{
			GUI.enabled = false;
			GUI.color = new Color (1, 1, 1, 2);
		}
		
		// A white strip fills the second row behind the lower tabs.
		GUI.Box (new Rect(sideWidth, Screen.height - currentBottomHeight + filmstripTabHeight, Screen.width - sideWidth, filmstripTabHeight), string.Empty, "WhiteBg");
		
		if(currentBottomHeight <= (filmstripTabHeight * 2) + bottomBarHeight)
		{
			//	Not opened - display down
			currentBottomHeight = (filmstripTabHeight * 2) + bottomBarHeight;
			if(GUI.Button (new Rect(sideWidth, Screen.height - currentBottomHeight, filmstripTabWidth, filmstripTabHeight), string.Empty, "SectionTabToggleUp"))
			{
				currentBottomHeight = (filmstripTabHeight * 2) + filmstripHeight + bottomBarHeight;
				filmstripCurrentTime = -1;
				
				lastScreenWidth = 0;
				lastScreenHeight = 0;
				lastHeight = 0;
				lastWidth = 0;
				
			}
		}
		else
		{
			//	Opened - display up
			currentBottomHeight = (filmstripTabHeight * 2) + filmstripHeight + bottomBarHeight;
			if(GUI.Button (new Rect(sideWidth, Screen.height - currentBottomHeight, filmstripTabWidth, filmstripTabHeight), string.Empty, "SectionTabToggleDown"))
			{
				currentBottomHeight = (filmstripTabHeight * 2) + bottomBarHeight;
				filmstripCurrentTime = -1;
				
				lastScreenWidth = 0;
				lastScreenHeight = 0;
				lastHeight = 0;
				lastWidth = 0;
				
			}
		}
		
		var r = new Rect(sideWidth, Screen.height - currentBottomHeight, Screen.width - sideWidth, filmstripTabHeight * 2);
		
		GUI.BeginGroup (r);
		
			var systemSections = selectedSystem.sections;
			
			// The count includes the review tab. The top row takes the larger half. For example,
			// six sections give 7 slots, with sections 0–3 on top and sections 4 and 5 plus the
			// review tab below.
			int multiLimiter = systemSections.Count + 1;
			
			int rowCount = (int)Mathf.Ceil((float)multiLimiter / 2.0f);
			int rowCount2 = multiLimiter - rowCount;
			
			// The top row starts after an offset of twice the tab height, which leaves room for
			// the toggle button at its left end. The bottom row uses the full width.
			var rowWidth = (r.width - (filmstripTabHeight * 2)) / rowCount;
			var rowWidth2 = (r.width) / rowCount2;
			var rowHeight = r.height / 2;
			
			int i = 0;
			for(i = 0; i < rowCount; i++)
			{
				if(GUI.Button (new Rect(i * rowWidth + (filmstripTabHeight * 2), 0, rowWidth, rowHeight), systemSections[i].name, (i == selectedChapterIndex && (lastSelectedSystemIndex == selectedSystemIndex || lastSelectedSystemIndex == -1)) ? "SectionTabSelected" : "SectionTabNormal") && !drawOpen)
				{
					sectionScrollPos.x = 0;
					
					filmstripCurrentTime = -1;
					
					if(movieAsset != null && movieAsset.audio != null)
						movieAsset.audio.Pause();
					
					if(lastSelectedChapterIndex == -1)
						lastSelectedChapterIndex = selectedChapterIndex;
				
					selectedChapterIndex = i;
					isDontChecked = false;
					definitionsOpen = false;
				
					selectedChapter = systemSections[i];
					
					turnOffSearch();
					recalculateChecks();
					
					
					
					currentBottomHeight = (filmstripTabHeight * 2) + filmstripHeight + bottomBarHeight;
				
					filmstripCurrentTime = -1;
					
					lastScreenWidth = 0;
					lastScreenHeight = 0;
					lastHeight = 0;
					lastWidth = 0;
				}
				else if(drawOpen)
				{
					showingDrawPopupWarning = true;
				}
				
			}
			
			// Stops at the section count, so the bottom row's last slot stays free for the review
			// tab.
			for(i = rowCount; i < multiLimiter - 1; i++)
			{
				if(GUI.Button (new Rect((i - rowCount) * rowWidth2, rowHeight, rowWidth2, rowHeight), systemSections[i].name, (i == selectedChapterIndex && (lastSelectedSystemIndex == selectedSystemIndex || lastSelectedSystemIndex == -1)) ? "SectionTabSelected" : "SectionTabNormal") && !drawOpen)
				{
					sectionScrollPos.x = 0;
					
					filmstripCurrentTime = -1;
					
					if(movieAsset != null && movieAsset.audio != null)
						movieAsset.audio.Pause();
					
					if(lastSelectedChapterIndex == -1)
						lastSelectedChapterIndex = selectedChapterIndex;
				
					selectedChapterIndex = i;
					isDontChecked = false;
					definitionsOpen = false;
				
					selectedChapter = systemSections[i];
					
					turnOffSearch();
					recalculateChecks();
					
					
					
					currentBottomHeight = (filmstripTabHeight * 2) + filmstripHeight + bottomBarHeight;
				
					filmstripCurrentTime = -1;
					
					lastScreenWidth = 0;
					lastScreenHeight = 0;
					lastHeight = 0;
					lastWidth = 0;
				}
				else if(drawOpen)
				{
					showingDrawPopupWarning = true;
				}
				
			}
			
			// The review tab takes the last slot of the bottom row. With seven sections that is
			// slot 3, after sections 4–6.
			if(GUI.Button (new Rect((rowCount2 - 1) * rowWidth2, rowHeight, rowWidth2, rowHeight), "Review Checklist", "SectionTabReview"))
			{
				filmstripCurrentTime = -1;
				
				{
					definitionsOpen = false;
					checklistOpen = !checklistOpen;
					fixChecklistPosition = checklistOpen;
					
					PlayerPrefs.SetInt("_savedReviewChecklist", !checklistOpen ? 0 : 1);
					
					if(!checklistOpen)
					{
						mainScriptReference.wheel.guiTexture.enabled = false;
						mainScriptReference.joystick.renderer.enabled = false;
					}
					else
					{
						mainScriptReference.wheel.guiTexture.enabled = false;
						mainScriptReference.joystick.renderer.enabled = false;
					}
				}
			}
			
		GUI.EndGroup();
		
		if (showQuizRecordFromMenu)
		{
			GUI.enabled = true;
			GUI.color = new Color (1, 1, 1, 1);
		}
	}
}
