/*
 * Draws and measures the review checklist for the selected system, whose sections hold bullets
 * made of bold or linked phrases followed by plain text. Each bullet's check state is stored in
 * PlayerPrefs under a key built from the system name, section name and first phrase text.
 * drawReviewChecklist and recalculateChecks both read these keys, and the draw updates them. The
 * scroll view's content height comes from calculateChecklistSpace, which repeats the draw's
 * word-wrap layout without drawing. A link phrase calls checklistLink, which selects the matching
 * chapter, opens the matching node and closes the checklist. The file also draws the structure
 * definition panel, the discard-drawing warning and the screenshot save dialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class guiMenu : MonoBehaviour
{
	// total height of the review checklist's contents, used to size its scroll view
	public virtual float calculateChecklistSpace()
	{
		// These sizes match the ones drawReviewChecklist uses, so the measured height agrees with
		// the drawn layout; each is scaled by guiModifier().
		float titleHeight = 30 * guiModifier();
		float totalHeight = 20 * guiModifier();
		float titleSpacing = 5 * guiModifier();
		float bulletHeight = 20 * guiModifier();
		float bulletSpacing = 10 * guiModifier();
		float maxLineWidth = 600 * guiModifier();

		// Each section adds a title block, and each bullet adds a fixed height plus one extra line
		// height for every wrap the draw would make.
		List<checklistSection> sections = checklistHash[systems[selectedSystemIndex].name] as List<checklistSection>;
		foreach(checklistSection section in sections) {
			totalHeight += titleHeight + titleSpacing;
			foreach(checklistBullet bullet in section.bullets) {
				float extraHeight = 0;
				float lineWidth = 0;
				// Each bold phrase and each text piece advances the line by its measured width
				// plus a 4-unit gap, the same as in the draw.
				for(int phraseIndex = 0; phraseIndex < bullet.phrases.Count; phraseIndex++) {
					bulletPhrase phrase = bullet.phrases[phraseIndex];
					Vector2 boldSize = GUI.skin.GetStyle("LabelChecklistBulletBold").CalcSize(new GUIContent(phrase.boldText));
					lineWidth += boldSize.x + 4;
					string phraseText = phrase.otherText;
					// Text after a bold phrase is punctuated: the first phrase of a continuous
					// bullet ends with " and ", other unlinked phrases end with ". ", and a linked
					// phrase drops its plain text entirely.
					if(phrase.boldText != "") {
						bool hasTarget = !string.IsNullOrEmpty(phrase.target);
						if(bullet.continuous && phraseIndex == 0 && !hasTarget) phraseText += " and ";
						else if(!hasTarget) phraseText += ". ";
						else phraseText = "";
					}

					Vector2 textSize = GUI.skin.GetStyle("LabelChecklistBullet").CalcSize(new GUIContent(phraseText));
					// Text that fits is added to the current line; otherwise it is wrapped word by
					// word below.
					if(lineWidth + textSize.x <= maxLineWidth) {
						lineWidth += textSize.x + 4;
					}
					else {
						// the text doesn't fit on this line, so wrap it word by word
						string[] words = phraseText.Split(' ');
						string line = "";
						// Words are appended one at a time. When the running line overflows, a new
						// line starts with that word and extraHeight grows by one bold-phrase
						// height.
						for(int wordIndex = 0; wordIndex < words.Length; wordIndex++) {
							line += words[wordIndex] + " ";
							textSize = GUI.skin.GetStyle("LabelChecklistBullet").CalcSize(new GUIContent(line));
							if(lineWidth + textSize.x > maxLineWidth) {
								line = words[wordIndex] + " ";
								lineWidth = 0;
								extraHeight += boldSize.y;
								// If the overflowing word is the last one, it alone sets the width
								// of the new line.
								if(wordIndex == words.Length - 1) {
									textSize = GUI.skin.GetStyle("LabelChecklistBullet").CalcSize(new GUIContent(words[wordIndex]));
									lineWidth += textSize.x + 4;
								}
							}
							else if(wordIndex == words.Length - 1) {
								lineWidth += textSize.x + 4;
							}
						}
					}
				}
				// extraHeight plays the role of the draw's lineY, so a bullet that wraps twice
				// adds two line heights.
				totalHeight += bulletHeight + extraHeight + bulletSpacing;
			}
		}
		return totalHeight;
	}


	/// <summary>
	/// Called when a linked phrase is clicked. It jumps from the checklist to the chapter named
	/// section and the node whose target matches, then closes the checklist.
	/// </summary>
	public virtual void checklistLink(string section, string target)
	{
		int chapterIndex = 0;
		// Uses the last selected system when one is recorded (not -1). Otherwise it uses the
		// current one.
		for(chapterIndex = 0; chapterIndex < systems[lastSelectedSystemIndex != -1 ? lastSelectedSystemIndex : selectedSystemIndex].sections.Count; chapterIndex++)
		{
			reviewSection chapter = systems[lastSelectedSystemIndex != -1 ? lastSelectedSystemIndex : selectedSystemIndex].sections[chapterIndex];
			// find the state that the checklist bullet is in
			if(chapter.name == section)
			{
				// The previous chapter index is recorded only if none is recorded yet. If no
				// chapter name matches, selectedChapter stays the chapter that was already
				// selected.
				if(lastSelectedChapterIndex == -1) lastSelectedChapterIndex = selectedChapterIndex;
				selectedChapterIndex = chapterIndex;
				selectedChapter = chapter;
				recalculateChecks();
				break;
			}
		}
		
		// The loop does not stop at the first match, so every node with this target is opened in
		// turn and the selection ends on the last one.
		for(int nodeIndex = 0; nodeIndex < selectedChapter.nodes.Count; nodeIndex++)
		{
			reviewObject node = selectedChapter.nodes[nodeIndex];
			if(node.target == target)
			{
				onLastQV = false;
				movieThumb = null;		// reset the current thumbnail

				// Movie and image nodes mark the quick view as ready. A "view" node clears that
				// flag and sets the loading flag when the timeline manager is not yet initialized.
				switch(node.type)
				{
				case "movie":
					openMovie(node.target, node.time, node.name);
					readyForLastQV = true;
					break;
				case "image":
					openImage(node.target, node.name);
					readyForLastQV = true;
					break;
				case "view":
					if(!timelineManagerFunctionsReference.initialized) currentlyLoading = true;
					openQuickview_old(node.target, node.buttons, node.name, node.scene);
					readyForLastQV = false;
					break;
				}

				// Sets the selection to the opened node and leaves the review screen before
				// saveState() stores it.
				if(isLastQV(selectedChapter, nodeIndex)) onLastQV = true;
				onReviewScreen = false;
				mockup_reviewPageMode = "button";
				lastSelectedChapterIndex = selectedChapterIndex;
				lastSelectedSectionIndex = selectedSectionIndex;
				selectedSectionIndex = nodeIndex;
				selectedButtonIndex = -1;
				fixBarPosition = true;
				saveState ();
			}
		}
		// The closed state is written to PlayerPrefs, and the wheel and joystick overlays are
		// hidden.
		checklistOpen = false;
		PlayerPrefs.SetInt("_savedReviewChecklist", checklistOpen ? 1 : 0);
		mainScriptReference.wheel.guiTexture.enabled = false;
		mainScriptReference.joystick.renderer.enabled = false;
	}


	/// <summary>
	/// Draws the scrolling checklist with a toggle per bullet, then a header showing completion,
	/// and closes when the area outside it is clicked.
	/// </summary>
	public virtual void drawReviewChecklist(int windowID)
	{
		GUI.skin = homescreenSkin;
		GUI.Box(new Rect(reviewCheckRect.x, reviewCheckRect.y, reviewCheckRect.width, reviewCheckRect.height), "", "SquareDialogBox");
		GUI.BeginGroup(reviewCheckRect);
		Rect scrollRect = new Rect(30 * guiModifier(), 10 * guiModifier(), reviewCheckRect.width - 35 * guiModifier(), reviewCheckRect.height - 20 * guiModifier());
		// The content height comes from calculateChecklistSpace(), so the scroll range follows the
		// bullets' wrapped text.
		checkScrollPos = GUI.BeginScrollView(scrollRect, checkScrollPos, new Rect(0, 0, scrollRect.width - 20 * guiModifier(), calculateChecklistSpace()));

		float toggleX = 10 * guiModifier();
		float textIndent = 30 * guiModifier();
		float titleHeight = 30 * guiModifier();
		float currentY = 20 * guiModifier();
		float titleSpacing = 5 * guiModifier();
		float bulletHeight = 20 * guiModifier();
		float toggleWidth = 15 * guiModifier();
		float toggleHeight = 15 * guiModifier();
		float checkWidth = 21 * guiModifier();
		float checkHeight = 16 * guiModifier();
		float bulletSpacing = 10 * guiModifier();
		float maxLineWidth = reviewCheckRect.width - (textIndent + 50 * guiModifier());
		bool checksChanged = false;
		int sectionIndex = 0;

		List<checklistSection> sections = checklistHash[systems[selectedSystemIndex].name] as List<checklistSection>;
		foreach(checklistSection section in sections) {
			// checklistJump is clamped to the last section. When it equals this section's index,
			// the view scrolls to the section title and the request is cleared to -1. A value of
			// -1 stays -1 and matches nothing.
			checklistJump = Mathf.Min(checklistJump, sections.Count - 1);
			if(checklistJump == sectionIndex) {
				checklistJump = -1;
				checkScrollPos.y = currentY;
			}
			GUI.Label(new Rect(0, currentY, maxLineWidth, titleHeight), section.name, "LabelChecklistTitle");

			bool isSelectedChapter = selectedChapterIndex > -1 && section.name == selectedChapter.name;
			// A pending request scrolls to the currently selected chapter's title, 8 scaled units
			// above it, and the request is consumed.
			if(fixChecklistPosition && isSelectedChapter) {
				fixChecklistPosition = false;
				checkScrollPos.y = currentY - 8 * guiModifier();
			}
			currentY += titleHeight + titleSpacing;

			bool wasEnabled = GUI.enabled;
			Color oldColor = GUI.color;
			// While something is being dragged, the bullets' controls are disabled. The previous
			// enabled state and color are restored after each section.
			if(beingDragged) {
				GUI.enabled = false;
				GUI.color = new Color(1, 1, 1, 2);
			}

			foreach(checklistBullet bullet in section.bullets) {
				float lineY = 0;
				float lineX = 0;
				// The key joins system name, section name and the first phrase's text. Two bullets
				// with the same first text in the same section therefore share one check state.
				string key = systems[selectedSystemIndex].name + section.name + bullet.phrases[0].otherText;
				bool wasChecked = PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == 1;
				bool isChecked = GUI.Toggle(new Rect(toggleX, currentY, toggleWidth, toggleHeight), wasChecked, "");
				if(isChecked) GUI.DrawTexture(new Rect(toggleX, currentY - (checkHeight - toggleHeight), checkWidth, checkHeight), (Texture)Resources.Load("ipad/im_check_en_" + (usingiPad2() ? "sd" : "hd")));
				// A changed toggle is written at once and the counts are recomputed. The disk save
				// waits until all sections are drawn.
				if(isChecked != wasChecked) {
					PlayerPrefs.SetInt(key, isChecked ? 1 : 0);
					checksChanged = true;
					recalculateChecks();
				}

				for(int phraseIndex = 0; phraseIndex < bullet.phrases.Count; phraseIndex++) {
					bulletPhrase phrase = bullet.phrases[phraseIndex];
					Vector2 boldSize = GUI.skin.GetStyle("LabelChecklistBulletBold").CalcSize(new GUIContent(phrase.boldText));
					// A bullet part with no bold text just indents its plain text by 10 units.
					if(phrase.boldText == "") {
						lineX += 10;
					}
					else {
						if(string.IsNullOrEmpty(phrase.target)) {
							boldSize = GUI.skin.GetStyle("LabelChecklistBulletBold").CalcSize(new GUIContent(phrase.boldText));
							if(lineX + boldSize.x > maxLineWidth) {
								lineX = 0;
								lineY += boldSize.y;
							}
							GUI.Label(new Rect(lineX + textIndent, lineY + currentY, boldSize.x, boldSize.y), phrase.boldText, "LabelChecklistBulletBold");
						}
						else {
							boldSize = GUI.skin.GetStyle("LabelChecklistBulletLink").CalcSize(new GUIContent(phrase.boldText));
							if(lineX + boldSize.x > maxLineWidth) {
								lineX = 0;
								lineY += boldSize.y;
							}
							if(GUI.Button(new Rect(lineX + textIndent, lineY + currentY, boldSize.x, boldSize.y), phrase.boldText, "LabelChecklistBulletLink")) {
								// the link text starts with the chapter number, counted over all systems
								int chapterNumber = int.Parse(phrase.boldText.Split('.')[0]);
								// For example, with link text "12.3" and 10 chapters in earlier
								// systems, chapterNumber becomes 2 and the link goes to
								// sections[1] of the selected system.
								int precedingChapters = 0;
								for(int systemIndex = 0; systemIndex < selectedSystemIndex; systemIndex++) precedingChapters += systems[systemIndex].sections.Count;
								chapterNumber -= precedingChapters;
								checklistLink(systems[selectedSystemIndex].sections[chapterNumber - 1].name, phrase.target);
							}
						}
						lineX += boldSize.x + 4;
					}

					string phraseText = phrase.otherText;
					// Uses the same punctuation rules as calculateChecklistSpace, so a linked
					// phrase shows only its link.
					if(phrase.boldText != "") {
						bool hasTarget = !string.IsNullOrEmpty(phrase.target);
						if(bullet.continuous && phraseIndex == 0 && !hasTarget) phraseText += " and ";
						else if(!hasTarget) phraseText += ". ";
						else phraseText = "";
					}

					Vector2 textSize = GUI.skin.GetStyle("LabelChecklistBullet").CalcSize(new GUIContent(phraseText));
					if(lineX + textSize.x <= maxLineWidth) {
						GUI.Label(new Rect(lineX + textIndent, lineY + currentY, textSize.x, textSize.y), phraseText, "LabelChecklistBullet");
						lineX += textSize.x + 4;
					}
					else {
						// the text doesn't fit on this line, so wrap it word by word
						string[] words = phraseText.Split(' ');
						string line = "";
						// previousLine keeps the words that still fit. On overflow that text is
						// drawn, and the overflowing word starts the next line at the left edge.
						for(int wordIndex = 0; wordIndex < words.Length; wordIndex++) {
							string previousLine = line;
							line += words[wordIndex] + " ";
							textSize = GUI.skin.GetStyle("LabelChecklistBullet").CalcSize(new GUIContent(line));
							// The new line's height step is the last measured bold-phrase height,
							// and calculateChecklistSpace uses that same step.
							if(lineX + textSize.x > maxLineWidth) {
								GUI.Label(new Rect(lineX + textIndent, lineY + currentY, textSize.x, textSize.y), previousLine, "LabelChecklistBullet");
								line = words[wordIndex] + " ";
								lineX = 0;
								lineY += boldSize.y;
								// An overflowing last word is drawn alone on its new line, because
								// the loop ends before it could be drawn as part of a line.
								if(wordIndex == words.Length - 1) {
									textSize = GUI.skin.GetStyle("LabelChecklistBullet").CalcSize(new GUIContent(words[wordIndex]));
									GUI.Label(new Rect(lineX + textIndent, lineY + currentY, textSize.x, textSize.y), words[wordIndex], "LabelChecklistBullet");
									lineX += textSize.x + 4;
								}
							}
							else if(wordIndex == words.Length - 1) {
								GUI.Label(new Rect(lineX + textIndent, lineY + currentY, textSize.x, textSize.y), line, "LabelChecklistBullet");
								lineX += textSize.x + 4;
							}
						}
					}
				}
				// lineY holds the wrapped lines' added height, so the next bullet starts below
				// this one's last line.
				currentY += bulletHeight + lineY + bulletSpacing;
			}

			GUI.enabled = wasEnabled;
			GUI.color = oldColor;
			sectionIndex++;
		}
		// PlayerPrefs.Save() runs once per draw call, and only when some toggle changed.
		if(checksChanged) PlayerPrefs.Save();

		GUI.EndScrollView();
		GUI.EndGroup();

		// Integer division rounds down, so 3 of 8 checked shows 37%. With no bullets it shows 0
		// instead of dividing by zero.
		int percentComplete = maxCheckedNum > 0 ? currCheckedNum * 100 / maxCheckedNum : 0;
		GUI.Box(new Rect(reviewCheckRect.x, reviewCheckRect.y, reviewCheckRect.width, 24 * guiModifier()), "", "HeaderTab");
		GUI.Box(new Rect(reviewCheckRect.x, reviewCheckRect.y + 2 * guiModifier(), reviewCheckRect.width - 228 * guiModifier(), 24 * guiModifier()), systems[selectedSystemIndex].fullName + " Review Checklist", "NotecardTitle");
		GUI.Box(new Rect(reviewCheckRect.x + reviewCheckRect.width - 228 * guiModifier(), reviewCheckRect.y + 2 * guiModifier(), 228 * guiModifier(), 24 * guiModifier()), currCheckedNum + " of " + maxCheckedNum + " complete (" + percentComplete + "%)", "NotecardTitle");
		GUI.Box(new Rect(reviewCheckRect.x + reviewCheckRect.width - 228 * guiModifier(), reviewCheckRect.y, 2 * guiModifier(), 24 * guiModifier()), "", "TabDivider");

		// clicking outside of the checklist closes it
		if(GUI.Button(new Rect(0, 0, Screen.width, Screen.height - bottomBarHeight - reviewCheckRect.height), "", "Background")
			|| (mockup_reviewPageMode == "button" && GUI.Button(new Rect(0, Screen.height - bottomBarHeight - reviewCheckRect.height, sideWidth, reviewCheckRect.height), "", "Background"))) {
			// The catch-all area covers the screen above the checklist. In "button" mode it also
			// covers the side strip to its left.
			checklistOpen = false;
		}
		GUI.skin = vbSkin;
	}


	/// <summary>
	/// Counts every bullet of the selected system as the total, and as checked only those whose
	/// stored value is 1. This feeds the header in drawReviewChecklist.
	/// </summary>
	public virtual void recalculateChecks()
	{
		currCheckedNum = 0;
		maxCheckedNum = 0;
		List<checklistSection> sections = checklistHash[systems[selectedSystemIndex].name] as List<checklistSection>;
		foreach(checklistSection section in sections) {
			foreach(checklistBullet bullet in section.bullets) {
				maxCheckedNum++;
				// This must build the same key as drawReviewChecklist, or the counts would not
				// match the toggles.
				string key = systems[selectedSystemIndex].name + section.name + bullet.phrases[0].otherText;
				if(PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == 1) currCheckedNum++;
			}
		}
	}


	/// <summary>
	/// Shows the name and definition of the last selected structure in a scroll view, with
	/// placeholder text when nothing is selected.
	/// </summary>
	public virtual void drawDefinition(Rect drawRegion)
	{
		GUI.skin = homescreenSkin;
		GUI.BeginGroup(drawRegion);
		GUI.Box(new Rect(0, 0, drawRegion.width, drawRegion.height), "", "SquareDialogBox");

		string structureID = "";
		string definition = "Select a structure to view its definition.";
		string structureName = "No structure selected.";
		if(selectionFunctionsReference.lastSelectedObject != null) {
			structureID = utilityFunctionsReference.getID(selectionFunctionsReference.lastSelectedObject.gameObject);
			// The ID has its "@" characters removed before the definition lookup.
			structureID = structureID.Replace("@", "");
			structureName = selectionFunctionsReference.lastSelectedObject.name;
			// The display name is cut at the first '#' and square brackets become parentheses, so
			// "Bone[L]#2" shows as "Bone(L)".
			if(structureName.IndexOf("#") != -1) structureName = structureName.Substring(0, structureName.IndexOf("#"));
			structureName = structureName.Replace("[", "(");
			structureName = structureName.Replace("]", ")");
			// A null entry for the ID gives the "No definition available." text.
			if(systemLoadingBarReference.definitionsHash[structureID] != null) {
				definition = (string)systemLoadingBarReference.definitionsHash[structureID];
			}
			else {
				definition = "No definition available.";
			}
		}

		// The scroll content height is definitionHeight minus 34 scaled units. The scrubber is
		// given that same height so it tracks the scroll position.
		definitionScrollPos = GUI.BeginScrollView(new Rect(0, 24 * guiModifier(), drawRegion.width, drawRegion.height - 24 * guiModifier()), definitionScrollPos, new Rect(0, 0, drawRegion.width - 20 * guiModifier(), definitionHeight - 34 * guiModifier()));
		GUI.Box(new Rect(10 * guiModifier(), 10 * guiModifier(), drawRegion.width - 40 * guiModifier(), definitionHeight - 34 * guiModifier()), definition, "LabelChecklistBullet");
		GUI.EndScrollView();
		drawVerticalScrubber(new Rect(drawRegion.width - 10 * guiModifier(), 24 * guiModifier(), 5 * guiModifier(), drawRegion.height - 24 * guiModifier()), definitionScrollPos.y, definitionHeight - 34 * guiModifier(), definitionScrollFadeTime);
		GUI.Box(new Rect(0, 0, drawRegion.width, 24 * guiModifier()), structureName, "DefinitionHeaderTab");
		GUI.skin = vbSkin;
		GUI.EndGroup();
	}


	/// <summary>
	/// Asks whether to leave the notecard. Cancel only hides the prompt, while OK discards the
	/// drawing and notecard.
	/// </summary>
	public virtual void drawDrawPopupWarning(int windowID)
	{
		GUI.Box(new Rect(0, 0, drawPopupWarningRect.width, 21 * guiModifier()), "", "HeaderTab");
		GUI.Box(new Rect(0, 21 * guiModifier(), drawPopupWarningRect.width, drawPopupWarningRect.height - 21 * guiModifier()), "", "RoundDialogBox");
		GUI.Label(new Rect(15 * guiModifier(), 2 * guiModifier(), drawPopupWarningRect.width - 30 * guiModifier(), 18 * guiModifier()), "Close Notecard", "NotecardTitle");
		GUI.Label(new Rect(10 * guiModifier(), 30 * guiModifier(), drawPopupWarningRect.width - 20 * guiModifier(), drawPopupWarningRect.height - 31 * guiModifier()), "If you exit, all unsaved changes will be lost. Would you like to exit?", "LightBlueDialogText");

		float buttonWidth = 100 * guiModifier();
		float buttonHeight = 24 * guiModifier();
		if(GUI.Button(new Rect(50 * guiModifier(), 80 * guiModifier(), buttonWidth, buttonHeight), "Cancel", "GenericBlueBtn")) {
			showingDrawPopupWarning = false;
		}
		// OK turns off the telestrator, clears the notecard's text, title and rect, and hides the
		// joystick and wheel.
		if(GUI.Button(new Rect(175 * guiModifier(), 80 * guiModifier(), buttonWidth, buttonHeight), "OK", "GenericBlueBtn")) {
			showingDrawPopupWarning = false;
			drawFlag = false;
			drawOpen = false;
			referenceManager.telestrater().setActive(drawOpen);
			notecardVisible = false;
			notecardText = "";
			notecardTitle = "";
			notecardRect = new Rect(0, 0, 0, 0);
			mainScriptReference.joystick.renderer.enabled = false;
			mainScriptReference.wheel.guiTexture.enabled = false;
			// The remembered screen and window sizes are zeroed, so they no longer equal the
			// current sizes.
			lastScreenWidth = 0;
			lastScreenHeight = 0;
			lastHeight = 0;
			lastWidth = 0;
		}
	}


	/// <summary>
	/// Offers two ways to save the screenshot: as a named notecard, or exported as a picture.
	/// </summary>
	public virtual void drawScreenshotName(int windowID)
	{
		float buttonWidth = 150 * guiModifier();
		float buttonHeight = 24 * guiModifier();
		float spacing = 20 * guiModifier();
		// The dialog is centered in the area right of the side bar and between the top and bottom
		// bars.
		Rect dialogRect = new Rect((Screen.width - sideWidth - (spacing * 3 + buttonWidth * 2)) / 2 + sideWidth, (Screen.height - topBarHeight - 80 * guiModifier() - bottomBarHeight) / 2 + topBarHeight, spacing * 3 + buttonWidth * 2, 80 * guiModifier());

		GUI.BeginGroup(dialogRect);
		GUI.Box(new Rect(0, 0, dialogRect.width, 21 * guiModifier()), "", "HeaderTab");
		GUI.Box(new Rect(0, 21 * guiModifier(), dialogRect.width, dialogRect.height - 21 * guiModifier()), "", "RoundDialogBox");
		if(GUI.Button(new Rect(dialogRect.width - 25 * guiModifier(), 3 * guiModifier(), 18 * guiModifier(), 16 * guiModifier()), "", "NotecardHelpBtn")) {
			Application.OpenURL("http://support.example/entries/create-notecards");
		}
		// Type 2 needs a name, so the on-screen keyboard opens for it.
		if(GUI.Button(new Rect(spacing, 36 * guiModifier(), buttonWidth, buttonHeight), "Save to My Notecards", "GenericBlueBtn")) {
			saveNotecardType = 2;
			screenshotKeyboard = true;
			keyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default, false, false, false, false, "Type the notecard name here.");
		}
		// Type 1 needs no name, so the name is accepted at once and the wait counter is reset.
		if(GUI.Button(new Rect(spacing * 2 + buttonWidth, 36 * guiModifier(), buttonWidth, buttonHeight), "Export to Pictures", "GenericBlueBtn")) {
			saveNotecardType = 1;
			waitUntilNextUpdateForScreenshot = 0;
			acceptedScreenshotName = true;
		}
		GUI.EndGroup();

		// clicking anywhere around the dialog dismisses it
		if(GUI.Button(new Rect(0, 0, Screen.width, dialogRect.y), "", "Background")
			|| GUI.Button(new Rect(0, 0, dialogRect.x, Screen.height), "", "Background")
			|| GUI.Button(new Rect(0, dialogRect.y + dialogRect.height, Screen.width, Screen.height - (dialogRect.y + dialogRect.height)), "", "Background")
			|| GUI.Button(new Rect(dialogRect.x + dialogRect.width, 0, Screen.width - (dialogRect.x + dialogRect.width), Screen.height), "", "Background")) {
			// Four background buttons cover the areas above, left of, below and right of the
			// dialog. A click in any of them drops the screenshot and so closes the dialog.
			tookScreenshot = false;
		}
	}
}
