/*
 * Draws immediate-mode Unity GUI for part of the menu: the drawing tool column with its movable
 * notecard, the quiz chapter browser, and the question screens for multiple-choice and other
 * quizzes. drawSideButtons places and clamps the notecard and picks, from the screenshot-save
 * state, between drawDrawBox and the naming window. drawQuizSystemSelection lays out one
 * horizontally scrolling row per chapter and fills takeQuiz* fields for the take-quiz popup. The
 * question screens hand grading and advancing to quizManager, and exitQuizButton either raises an
 * exit prompt or tears the quiz down. Instance flags such as showingDrawPopupWarning,
 * exitingQuizPrompt, showMCAnswer and tipsShowing decide which clicks are acted on.
 */
using UnityEngine;
using System;

public partial class guiMenu : MonoBehaviour
{
    public virtual void drawDrawBox(Rect drawRegion)
    {
        // Everything inside the group is positioned relative to drawRegion's top-left corner, so
        // the button coordinates below are local to the box.
        GUI.BeginGroup(drawRegion);

        // Button styles such as "MarkerBtn" and "HighlightBox" are looked up in popupsSkin, so the
        // skin must be switched before any control is drawn.
        GUI.skin = popupsSkin;

        GUI.Box(new Rect(0, 0, drawRegion.width, drawRegion.height), string.Empty, "DrawBG");

        //Marker
        var buttonWidth = 45 * guiModifier();
        // Buttons form one column spaced by height plus padding. At a scale of 1 the five buttons
        // start at y 28, 79, 130, 181 and 232 and end at 278, inside the 307-high box that
        // drawSideButtons passes in.
        var buttonHeight = 46 * guiModifier();
        var buttonPadding = 5 * guiModifier();
        var buttonX = 10 * guiModifier();
        var buttonY = 28 * guiModifier();

        // The highlight is drawn before the button, so the active tool's button sits on top of its
        // highlight.
        if (referenceManager.telestrater().isUsingMarker())
            GUI.Box(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), string.Empty, "HighlightBox");

        // GUI.Button still reports the click while the warning popup is up; the flag check makes
        // those clicks do nothing.
        if (GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), string.Empty, "MarkerBtn") && !showingDrawPopupWarning)
            referenceManager.telestrater().useMarker();

        //Eraser
        buttonY += buttonPadding + buttonHeight;

        if (referenceManager.telestrater().isUsingEraser())
            GUI.Box(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), string.Empty, "HighlightBox");

        if (GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), string.Empty, "EraserBtn") && !showingDrawPopupWarning)
            referenceManager.telestrater().useEraser();

        //Erase
        buttonY += buttonPadding + buttonHeight;

        if (GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), string.Empty, "EraseAllBtn") && !showingDrawPopupWarning)
            referenceManager.telestrater().eraseAll();

        //Notecard
        buttonY += buttonPadding + buttonHeight;
		
		// Input.mousePosition counts y from the bottom, so Screen.height minus it gives GUI
		// top-down coordinates. Only the vertical span of definitionRect is tested; the notecard
		// button is disabled whenever the pointer sits in that band while definitions are open.
		if(definitionsOpen && Screen.height - Input.mousePosition.y >= definitionRect.y && Screen.height - Input.mousePosition.y <= definitionRect.y + definitionRect.height){
			GUI.enabled = false;
			GUI.color = new Color(1, 1, 1, 2);
		}

        if (GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), string.Empty, "NotecardBtn") && !showingDrawPopupWarning)
            notecardVisible = !notecardVisible;
		
		// The same test is run again to undo the change. The values put back are fixed (enabled,
		// alpha 1) rather than saved ones.
		if(definitionsOpen && Screen.height - Input.mousePosition.y >= definitionRect.y && Screen.height - Input.mousePosition.y <= definitionRect.y + definitionRect.height){
			GUI.enabled = true;
			GUI.color = new Color(1, 1, 1, 1);
		}

        //Save
        buttonY += buttonPadding + buttonHeight;

        if (GUI.Button(new Rect(buttonX, buttonY, buttonWidth, buttonHeight), string.Empty, "SaveBtn") && !showingDrawPopupWarning)
        {
			// These settings start the save flow. With tookScreenshot set, drawSideButtons stops
			// drawing this box. Because acceptedScreenshotName is false and saveNotecardType is 0,
			// it shows the screenshot naming window in the same spot instead.
			tookScreenshot = true;
			saveNotecardType = 0;
			acceptedScreenshotName = false;
			screenshotName = string.Empty;
        }

        GUI.EndGroup();

        // The skin is set to homescreenSkin, not to whatever skin was active on entry, so callers
        // always come back to homescreenSkin.
        GUI.skin = homescreenSkin;
    }

    public virtual void drawSideButtons()
    {
        // The notecard is drawn before the draw-mode controls, so the draw box and the warning
        // window render over it.
        if (notecardVisible)
        {
            //Initialize
            if (notecardRect == new Rect(0, 0, 0, 0)) notecardRect = new Rect(sideWidth + 10 * guiModifier(), Screen.height - defaultNotecardSize - 10 * guiModifier() - bottomBarHeight, defaultNotecardSize, defaultNotecardSize);

            //Constrain
            if (notecardRect.x < sideWidth) notecardRect.x = sideWidth;
            // The clamps keep x in [sideWidth, Screen.width - width] and y in [topBarHeight,
            // Screen.height - height]. For example, with a 1024-wide screen and a 300-wide card, x
            // = 900 becomes 724. If the card is wider than the free space, the right-edge clamp
            // runs last and wins.
            if (notecardRect.x > Screen.width - notecardRect.width) notecardRect.x = Screen.width - notecardRect.width;
            if (notecardRect.y < topBarHeight) notecardRect.y = topBarHeight;
            if (notecardRect.y > Screen.height - notecardRect.height) notecardRect.y = Screen.height - notecardRect.height;

            drawNotecard();
        }

        if (drawOpen)
        {
            if (showingDrawPopupWarning)
            {
                var w = 325 * guiModifier();
                var h = 110 * guiModifier();
                // Centres the warning in the area right of the side panel and between the top bar
                // and currentBottomHeight. For example, screen width 1024, sideWidth 200 and w 325
                // give x = (1024 - 200 - 325) / 2 + 200 = 449.5.
                drawPopupWarningRect = new Rect((Screen.width - sideWidth - w) / 2 + sideWidth, (Screen.height - topBarHeight - currentBottomHeight - h) / 2 + topBarHeight, w, h);
                GUI.Window(8, drawPopupWarningRect, drawDrawPopupWarning, string.Empty, "Background");
            }

            var buttonWidth = 68 * guiModifier();
            var numButton = 9;
            // The screen is split into 9 equal slots, each one button wide plus one padding. At a
            // scale of 1 on a 1024-wide screen, padding = (1024 - 612) / 9 ≈ 45.8.
            var buttonPadding = (Screen.width - buttonWidth * numButton) / (numButton);
            var drawBoxWidth = 65 * guiModifier();
            var drawBoxHeight = 307 * guiModifier();

            // Right-aligns the draw box with the ninth, last, button slot. Continuing the example:
            // 22.9 + 113.8 * 8 + 3 ≈ 936.1. The box then ends at about 1001.1, the same right edge
            // as the last button.
            var middle = buttonPadding / 2 + (buttonPadding + buttonWidth) * (numButton - 1) + (buttonWidth - drawBoxWidth);
            drawRect = new Rect(middle, Screen.height - bottomBarHeight - drawBoxHeight, drawBoxWidth, drawBoxHeight);

            // The tool box appears only when no save is pending at any stage: no screenshot
            // request, no frame wait, no active save and no stored save string. Any recent blue
            // notification must also have faded past maxFadeTime.
            if (!tookScreenshot
                && waitUntilNextUpdateForScreenshot == -1
                && !referenceManager.notecardSaver().isCurrentlySaving()
                && PlayerPrefs.GetString("_saveScreenString") == string.Empty
                && (Time.time - blueNotificationFadeTime > maxFadeTime))
            {
                drawDrawBox(drawRect);
            }
            else if (!acceptedScreenshotName
                && waitUntilNextUpdateForScreenshot == -1
                && !referenceManager.notecardSaver().isCurrentlySaving()
                && saveNotecardType == 0
                && (Time.time - blueNotificationFadeTime > maxFadeTime))
            {
                // The naming window covers the whole screen while the screenshot still needs a
                // name. It stays hidden during a frame wait, an active save or the fade.
                GUI.Window(12, new Rect(0, 0, Screen.width, Screen.height), drawScreenshotName, string.Empty, "Background");
            }
        }
    }

    #region Notecard
    public virtual void drawNotecard()
    {
        // The group clips the notecard's contents to notecardRect. It also makes every coordinate
        // below relative to the card.
        GUI.BeginGroup(notecardRect);

        //Background
        GUI.Box(new Rect(0, 0, notecardRect.width, 21 * guiModifier()), string.Empty, "HeaderTab");
        // The body starts under the 21-unit header tab and fills the rest of the card's height.
        GUI.Box(new Rect(0, 21 * guiModifier(), notecardRect.width, notecardRect.height - 21 * guiModifier()), string.Empty, "RoundDialogBox");

        //Title
        GUI.Label(new Rect(15 * guiModifier(), 2 * guiModifier(), notecardRect.width - 30 * guiModifier(), 18 * guiModifier()),
            notecardTempTitle != string.Empty ? notecardTempTitle : (notecardTitle != string.Empty ? notecardTitle : notecardDefaultTitle),
            "NotecardTitle");

        //Text
        GUI.Label(new Rect(5 * guiModifier(), 30 * guiModifier(), notecardRect.width - 10 * guiModifier(), notecardRect.height - 31 * guiModifier()),
            notecardTempText != string.Empty ? notecardTempText : (notecardText != string.Empty ? notecardText : notecardHelpText),
            "BlackText");

        // The GUI state is saved here so the close button can be disabled during a pinch or drag
        // and then put back exactly as it was.
        var enabled = GUI.enabled;
        var c = GUI.color;
		if(pinching || draggingNotecard){
			GUI.enabled = false;
			GUI.color = new Color(1, 1, 1, 2);
		}

        //Close
        if (GUI.Button(new Rect(notecardRect.width - 30 * guiModifier(), 3 * guiModifier(), 18 * guiModifier(), 16 * guiModifier()), string.Empty, "NotecardCloseBtn"))
            notecardVisible = false;

        GUI.enabled = enabled;
        GUI.color = c;

        GUI.EndGroup();
    }

    public virtual bool isInsideRect(Vector2 pos, Rect area)
    {
        // All four edges count as inside. For example, the point (110, 50) is inside the rect (10,
        // 10, 100, 40) because 110 = 10 + 100 and 50 = 10 + 40.
        return pos.x >= area.x && pos.x <= area.x + area.width && pos.y >= area.y && pos.y <= area.y + area.height;
    }
    #endregion

    #region QuizSystem
    public virtual void drawQuizSystemSelection()
    {
        //Background
        GUI.DrawTexture(new Rect(0, topBarHeight, Screen.width, Screen.height - topBarHeight - bottomBarHeight), (Texture)Resources.Load("ipad/box_mynotecards_lighttile"));

        //Variables
        var x = 0f;
        // Row layout values are all scaled by guiModifier(). At a scale of 1 one chapter row is 30
        // + 30 + 20 + 125 + 20 = 225 units tall.
        var chapterLabelLeftMargin = 50 * guiModifier();
        var chapterLabelTopMargin = 30 * guiModifier();
        var chapterLabelWidth = 600 * guiModifier();
        var chapterLabelHeight = 30 * guiModifier();
        var chapterLabelPadding = 10 * guiModifier();
        var viewWidth = 155 * guiModifier();
        var viewHeight = 125 * guiModifier();
        var labelHeight = 20 * guiModifier();
        var leftmargin = 30 * guiModifier();
        var rightMargin = 0 * guiModifier();
        var systemPadding = 30 * guiModifier();
        var fontSize = 14 * guiModifier();

        var systemHeight = chapterLabelTopMargin + chapterLabelHeight + chapterLabelPadding * 2 + viewHeight + labelHeight;
        var scrollWidth = Screen.width - rightMargin;
        // The content height comes from systems.Count, but the loop below runs over quizManager
        // chapters. It also indexes systems and the systemScroll* arrays by the same i, so those
        // must hold an entry for each chapter index.
        var scrollHeight = (systems.Count) * systemHeight;
        var height = Screen.height - topBarHeight - bottomBarHeight;

        verticalScrollRect = new Rect(0, topBarHeight, Screen.width, height);
        // From here until the matching EndScrollView, coordinates are relative to the scrolled
        // content, not the screen.
        verticalScrollPos = GUI.BeginScrollView(verticalScrollRect, verticalScrollPos, new Rect(0, 0, scrollWidth, scrollHeight));

        var enabled = GUI.enabled;
        var col = GUI.color;
        // Every thumbnail is disabled while a drag, the take-quiz popup or the answer sheet is
        // active. That way the overlays receive taps instead of the list underneath.
        if (beingDragged || takeQuizPopup || showingAnswerSheet)
        {
            GUI.enabled = false;
            GUI.color = new Color(1, 1, 1, 2);
        }

        for (var i = 0; i < referenceManager.quizManager().chapters.Count; i++)
        {
            //For fullscreen drawer
            if (fixFullscreenBarPosition && targetSystemForFullscreen == i)
            {
                // This is a one-shot jump: the flag is cleared and the list scrolls so row i sits
                // at the top of the view.
                fixFullscreenBarPosition = false;
                targetSystemForFullscreen = 0;
                verticalScrollPos.y = systemHeight * i;
            }

            //Skip if following system isn't going to be drawn, and this one isn't on screen
            if (systemHeight * (i + 1) < verticalScrollPos.y || systemHeight * (i) > verticalScrollPos.y + height) continue;

            var chapter = referenceManager.quizManager().chapters[i];
            GUI.Label(new Rect(chapterLabelLeftMargin, systemHeight * i + chapterLabelTopMargin, chapterLabelWidth, chapterLabelHeight), chapter.fullName, "NotecardSystemText");

            var numViews = chapter.quizzes.Count;
            var currView = 0;
            Quiz currentQuiz = null;

            // Inner scroll width gives every quiz one thumbnail plus padding, with the left margin
            // on both ends. For example, 4 quizzes at a scale of 1 give 4 * 185 + 60 = 800.
            var scrollWidth2 = numViews * (viewWidth + systemPadding) + leftmargin * 2;
            var scrollHeight2 = viewHeight + labelHeight;
            // The row's horizontal scroller starts below the chapter label and its padding. It is
            // stored per chapter so the hit tests below and the scrubber can use the same rect.
            systemScrollRect[i] = new Rect(0, systemHeight * i + chapterLabelTopMargin + chapterLabelHeight + chapterLabelPadding, Screen.width, scrollHeight2 + chapterLabelPadding);
            systemScrollMax[i] = scrollWidth2;
            systemScrollPos[i] = GUI.BeginScrollView(systemScrollRect[i], systemScrollPos[i], new Rect(0, 0, scrollWidth2, scrollHeight2));

            x = leftmargin;
            currView = 0;
            for (; currView < chapter.quizzes.Count; currView++)
            {
                currentQuiz = chapter.quizzes[currView];

                // Horizontal culling skips thumbnails outside the visible strip. x still advances,
                // so thumbnails further on keep their positions.
                if (x + viewWidth < systemScrollPos[i].x || x > systemScrollPos[i].x + Screen.width) { x += systemPadding + viewWidth; continue; }

                var origSkin = GUI.skin;
                GUI.skin = vbSkin;

                // This key reads a stored score from PlayerPrefs; the score overlay further down
                // appears only when the key exists.
                var dictKey = currentQuiz.system + "_" + currentQuiz.fullName;

                string imageString = null;
                if (currentQuiz.type == "select")
                {
                    // Select-type quizzes use an image named from the quiz short name. The "_hd"
                    // folder is chosen whenever usingiPad2() is false.
                    imageString = "quickviews" + (!usingiPad2() ? "_hd" : String.Empty) + "/large/quizzes/" + currentQuiz.shortName + "_quiz";
                }
                else
                {
                    string stype = null;
                    string shortname = null;
                    // Other quiz types take their image from the first node of the section whose
                    // name matches the quiz chapter; if several match, the last one wins. If none
                    // matches, stype and shortname stay null and concatenate as empty strings in
                    // the path.
                    foreach (reviewSection sect in systems[i].sections)
                    {
                        if (sect.name == currentQuiz.chapter)
                        {
                            stype = sect.nodes[0].type;
                            shortname = ((sect.nodes[0].target.Replace("AAAAA", String.Empty)));
                        }
                    }
                    imageString = "quickviews" + (!usingiPad2() ? "_hd" : String.Empty) + "/large/" + stype + "/" + shortname;
                }

                //Disable overlay
                var thumbEnabled = GUI.enabled;
                var thumbColor = GUI.color;
                // Converts the thumbnail's local rect to screen space by adding the outer and row
                // offsets and subtracting both scroll positions. If the last swipe stopped on this
                // thumbnail, its button is disabled for this draw so that swipe does not count as
                // a tap.
                if (isInsideRect(referenceManager.menuSwipeController().getSwipeStopPos(), new Rect(verticalScrollRect.x + systemScrollRect[i].x + x - systemScrollPos[i].x, verticalScrollRect.y + systemScrollRect[i].y - verticalScrollPos.y, viewWidth, viewHeight + labelHeight)))
                {
                    GUI.enabled = false;
                    GUI.color = new Color(1, 1, 1, 2);
                }

                // The 256-unit image is centred on the 155-unit thumbnail. At a scale of 1 it
                // starts 50.5 units left of x and spills past both sides.
                GUI.DrawTexture(new Rect(x - (256 * guiModifier() - viewWidth) / 2, 0, 256 * guiModifier(), 256 * guiModifier()), (Texture)Resources.Load(imageString));
                if (GUI.Button(new Rect(x, 0, viewWidth, viewHeight + labelHeight), currentQuiz.fullName, "QuickviewsThumb"))
                {
                    // A dlc value of -1, or a completed purchase, opens the take-quiz popup with
                    // the chosen quiz and its indexes. Any other value sends the user to the
                    // in-app purchase for that dlc.
                    if (systems[i].dlc == -1 || referenceManager.freemiumMan().isPurchased())
                    {
                        takeQuizPopup = true;
                        takeQuizTarget = currentQuiz;
                        takeQuizChapter = chapter;
                        takeQuizChapterIndex = i;
                        takeQuizIndex = currView;
                    }
                    else
                    {
                        openInAppPurchase(systems[i].dlc);
                    }
                }

                // The hit test is repeated so GUI state is restored only when it was changed
                // above.
                if (isInsideRect(referenceManager.menuSwipeController().getSwipeStopPos(), new Rect(verticalScrollRect.x + systemScrollRect[i].x + x - systemScrollPos[i].x, verticalScrollRect.y + systemScrollRect[i].y - verticalScrollPos.y, viewWidth, viewHeight + labelHeight)))
                {
                    GUI.enabled = thumbEnabled;
                    GUI.color = thumbColor;
                }

                var mediaFrame2 = Resources.Load("ipad/grey_border") as Texture2D;
                // Four one-unit strips outline the image area only; the label strip below
                // viewHeight gets no border.
                GUI.DrawTexture(new Rect(x, 0, 1* guiModifier(), viewHeight), mediaFrame2);
                GUI.DrawTexture(new Rect(x, 0, viewWidth, 1 * guiModifier()), mediaFrame2);
                GUI.DrawTexture(new Rect(x + viewWidth - 1 * guiModifier(), 0, 1* guiModifier(), viewHeight), mediaFrame2);
                GUI.DrawTexture(new Rect(x, viewHeight - 1 * guiModifier(), viewWidth, 1 * guiModifier()), mediaFrame2);

                GUI.skin = origSkin;

                if (systems[i].dlc > -1 && !referenceManager.freemiumMan().isPurchased())
                {
                    // The lock badge uses the opposite test from the tap handler: dlc above -1 and
                    // nothing purchased.
                    GUI.Box(new Rect(x, 0, 51 * guiModifier(), 51 * guiModifier()), string.Empty, "LockedView");
                }

                if (PlayerPrefs.HasKey(dictKey))
                {
                    // The percentage uses integer division and truncates. For example, 7 of 9
                    // gives 700 / 9 = 77%.
                    var statsString = PlayerPrefs.GetInt(dictKey) + " out of " + currentQuiz.questions.Count + " correct \n" +
                      "(" + ((PlayerPrefs.GetInt(dictKey) * 100) / currentQuiz.questions.Count) + "%)";
                    GUI.Box(new Rect(x, viewHeight / 3, viewWidth, viewHeight / 3), statsString, "QuizOverlay");
                }

                x += systemPadding + viewWidth;
            }

            GUI.EndScrollView();
            // The scrubber is drawn after EndScrollView, in the outer list's coordinates, just
            // below the row's scroll rect.
            drawHorizontalScrubber(new Rect(systemScrollRect[i].x, systemScrollRect[i].y + systemScrollRect[i].height, systemScrollRect[i].width, 5 * guiModifier()), systemScrollPos[i].x, scrollWidth2, systemScrollFadeTime[i]);
        }

        GUI.EndScrollView();
        // The enabled state and colour are put back before the overlays, so the answer sheet or
        // popup drawn next can take input.
        GUI.enabled = enabled;
        GUI.color = col;

        // The answer sheet takes precedence; the take-quiz popup is drawn only when no answer
        // sheet is showing.
        if (showingAnswerSheet)
        {
            answersInMenu = true;
            GUI.Window(14, new Rect(0, 0, Screen.width, Screen.height), drawQuizAnswerSheet, String.Empty, "Background");
        }
        else if (takeQuizPopup)
        {
            drawTakeQuizPopup();
        }
    }

    public virtual void exitQuizButton(bool needsExitDialog)
    {
        // While the exit prompt is up, further exit requests are ignored.
        if (exitingQuizPrompt) return;

        // A "select_quiz" mode also contains "select", so exitingQuizFrom becomes "select" for it
        // and "mc" for "mc_quiz".
        if (needsExitDialog && (mockup_reviewPageMode.IndexOf("select_quiz") >= 0 || mockup_reviewPageMode.IndexOf("mc_quiz") >= 0))
        {
            exitingQuizPrompt = true;

            if (mockup_reviewPageMode.Contains("select")) exitingQuizFrom = "select";
            else exitingQuizFrom = "mc";
        }
        else
        {
            // Teardown clears every quiz-record and answer-sheet view before the quiz manager ends
            // the quiz.
            showingAnswerSheet = false;
            quizRecordSheet = false;
            showQuizRecordFromMenu = false;
            showQuizResultsFromRecord = false;

            referenceManager.quizManager().endQuiz();
            selectedQuizIndex = -1;

            // Culling masks of 0 make the main camera and the named lights exclude every layer.
            // GameObject.Find needs objects named exactly "Reflected light" and "Key light" to
            // exist.
            mainScriptReference.mainCamera.camera.cullingMask = 0;
            mainScriptReference.mainCamera.light.cullingMask = 0;
            GameObject.Find("Reflected light").light.cullingMask = 0;
            GameObject.Find("Key light").light.cullingMask = 0;

            // A mode without "review" goes back to the quiz list with the filmstrip-sized bottom
            // area. Otherwise the flow returns to the course topic index and the saved state is
            // deleted.
            if (!mockup_reviewPageMode.Contains("review"))
            {
                mockup_reviewPageMode = "quiz_system";

                currentBottomHeight = filmstripTabHeight + filmstripHeight + bottomBarHeight;
                filmstripCurrentTime = -1;
                lastScreenWidth = 0;
                lastScreenHeight = 0;
                titleString = "Quizzes";
                lastHeight = 0;
                lastWidth = 0;
            }
            else
            {
                quizFlag = false;
                mockup_reviewPageMode = "index";
                titleString = "Course Topics";
                deleteSavedState();
                lastSelectedSectionIndex = -1;
				selectedSectionIndex = -1;
            }

            displayedImage = null;
        }
    }

    public virtual void drawMCQuizQuestion()
    {
        Quiz currQuiz = referenceManager.quizManager().chosenQuiz;

        var bounds = new Rect();
        var i = 0;

        var quizY = 1f;

        if (referenceManager.quizManager().showingFinalResults)
        {
            drawQuizResults();
        }
        else
        {
            // The bottom bar is drawn on every frame that the question view is up, including while
            // the exit prompt is showing.
            drawQuizBottomBar(true);

            bounds = new Rect(0, topBarHeight, Screen.width, Screen.height - topBarHeight - statusBarHeight);
            GUI.BeginGroup(bounds);

            // While the exit prompt is up, the group is closed at once and no question is drawn.
            if (exitingQuizPrompt)
            {
                GUI.EndGroup();
            }
            else
            {
                // The question index comes from quizManager and must be within currQuiz.questions.
                var currQuestion = currQuiz.questions[referenceManager.quizManager().questionIdx];

                var curTopBarHeight = 24 * guiModifier();
                var answerX = 50 * guiModifier();
                var betweenAnswersHeight = 80 * guiModifier();
                var beforeAnswersHeight = 70 * guiModifier();
                var answerWidth = 450 * guiModifier();
                var answerHeight = 60 * guiModifier();
                var textBoxXMargin = 25 * guiModifier();

                // The feedback view needs 160 units around the prompt text and 80 per answer. The
                // plain question view below allows 90.
                if (referenceManager.quizManager().showingFeedback)
                {
                    // 500 equals the label width, 550 minus two 25-unit margins, so the measured
                    // height matches the label drawn below.
                    var textHeight = GUI.skin.GetStyle("BlueDialogTextLeft").CalcHeight(new GUIContent(currQuestion.prompt), 500 * guiModifier()); //450 + margins
                    var answerBoxHeight = 160 * guiModifier() + textHeight + currQuestion.answers.Count * betweenAnswersHeight;

                    if (answerBoxHeight > bounds.height)
                    {
                        // Shrink factor for answer rows when the box is too tall. At a scale of 1,
                        // with bounds.height 600, a 60-high prompt and 5 answers, 160 + 60 + 400 =
                        // 620 > 600. The factor is (600 - 220) / 5 / 80 = 0.95, giving a row pitch
                        // of 76 and answers 57 high.
                        quizY = (bounds.height - (160 * guiModifier() + textHeight)) / currQuestion.answers.Count / betweenAnswersHeight;
                        betweenAnswersHeight *= quizY;
                        answerHeight *= quizY;

                        answerX = 35 * guiModifier();
                        answerWidth = 480 * guiModifier();
                        answerBoxHeight = bounds.height;
                    }

                    var answerBounds = new Rect((bounds.width - 550 * guiModifier()) / 2, (bounds.height - answerBoxHeight) / 2, 550 * guiModifier(), answerBoxHeight);
                    GUI.BeginGroup(answerBounds);

                    GUI.Box(new Rect(0, 0, answerBounds.width, curTopBarHeight), currQuiz.fullName, "DefinitionHeaderTab");
                    GUI.Box(new Rect(0, curTopBarHeight, answerBounds.width, answerBoxHeight - curTopBarHeight), string.Empty, "RoundDialogBox");

                    GUI.Label(new Rect(textBoxXMargin, 40 * guiModifier(), answerBounds.width - textBoxXMargin * 2, textHeight), currQuestion.prompt, "BlueDialogTextLeft");

                    // With showMCAnswer set the correct answer is highlighted; otherwise the
                    // answer the user picked is highlighted.
                    for (i = 0; i < currQuestion.answers.Count; i++)
                        if (showMCAnswer && i == currQuestion.correctAnswer)
                            GUI.Box(new Rect(answerX, betweenAnswersHeight * i + beforeAnswersHeight + textHeight, answerWidth, answerHeight), currQuestion.answers[i], "GenericBlueBtnDown");
                        else if (!showMCAnswer && i == referenceManager.quizManager().lastAnswerIndex)
                            GUI.Box(new Rect(answerX, betweenAnswersHeight * i + beforeAnswersHeight + textHeight, answerWidth, answerHeight), currQuestion.answers[i], "GenericBlueBtnDown");
                        else
                            GUI.Box(new Rect(answerX, betweenAnswersHeight * i + beforeAnswersHeight + textHeight, answerWidth, answerHeight), currQuestion.answers[i], "GenericBlueBtn");

                    // When the See Answer button is shown, the Next button moves 100 units right
                    // to make room beside it.
                    var tempXMargin = 0f;

                    if (referenceManager.quizManager().lastQuestionCorrect)
                    {
                        GUI.Label(new Rect(0, currQuestion.answers.Count * betweenAnswersHeight + beforeAnswersHeight + textHeight, answerBounds.width, 20 * guiModifier()), "That is correct.", "BlueDialogText");
                    }
                    else
                    {
                        if (!showMCAnswer)
                        {
                            GUI.Label(new Rect(0, currQuestion.answers.Count * betweenAnswersHeight + beforeAnswersHeight + textHeight, answerBounds.width, 20 * guiModifier()), "That is incorrect.", "BlueDialogText");

                            //See Answer
                            if (GUI.Button(new Rect(100 * guiModifier(), currQuestion.answers.Count * betweenAnswersHeight + beforeAnswersHeight + 30 * guiModifier() + textHeight, 150 * guiModifier(), 30 * guiModifier()), "See Answer", "GenericBlueBtn"))
                            {
                                showMCAnswer = true;
                            }

                            tempXMargin = 100 * guiModifier();
                        }
                    }

                    //Moves to next question
                    if (GUI.Button(new Rect(200 * guiModifier() + tempXMargin, currQuestion.answers.Count * betweenAnswersHeight + beforeAnswersHeight + 30 * guiModifier() + textHeight, 150 * guiModifier(), 30 * guiModifier()), referenceManager.quizManager().questionIdx + 1 != currQuiz.questions.Count ? "Next Question" : "Finish Quiz", "GenericBlueBtn"))
                    {
                        referenceManager.quizManager().advanceQuestion();
                    }

                    GUI.EndGroup();
                }
                else
                {
                    var textHeight = GUI.skin.GetStyle("BlueDialogTextLeft").CalcHeight(new GUIContent(currQuestion.prompt), 500 * guiModifier()); //450 + margins
                    var answerBoxHeight = 90 * guiModifier() + textHeight + currQuestion.answers.Count * betweenAnswersHeight;

                    if (answerBoxHeight > bounds.height)
                    {
                        // The question view subtracts only beforeAnswersHeight and the prompt,
                        // unlike the 160 used in feedback. For example, 6 answers in 600 units
                        // with a 60-high prompt give (600 - 130) / 6 / 80 ≈ 0.98.
                        quizY = (bounds.height - (beforeAnswersHeight + textHeight)) / currQuestion.answers.Count / betweenAnswersHeight;
                        betweenAnswersHeight *= quizY;
                        answerHeight *= quizY;

                        answerX = 35 * guiModifier();
                        answerWidth = 480 * guiModifier();
                        answerBoxHeight = bounds.height;
                    }

                    var answerBounds = new Rect((bounds.width - 550 * guiModifier()) / 2, (bounds.height - answerBoxHeight) / 2, 550 * guiModifier(), answerBoxHeight);
                    GUI.BeginGroup(answerBounds);

                    GUI.Box(new Rect(0, 0, answerBounds.width, curTopBarHeight), currQuiz.fullName, "DefinitionHeaderTab");
                    GUI.Box(new Rect(0, curTopBarHeight, answerBounds.width, answerBoxHeight - curTopBarHeight), string.Empty, "RoundDialogBox");

                    GUI.Label(new Rect(textBoxXMargin, 40 * guiModifier(), answerBounds.width - textBoxXMargin * 2, textHeight), currQuestion.prompt, "BlueDialogTextLeft");

                    for (i = 0; i < currQuestion.answers.Count; i++)
                        if (GUI.Button(new Rect(answerX, betweenAnswersHeight * i + beforeAnswersHeight + textHeight, answerWidth, answerHeight), currQuestion.answers[i], "GenericBlueBtn"))
                        {
                            // Resetting showMCAnswer makes the feedback that follows start by
                            // highlighting the user's own pick.
                            referenceManager.quizManager().gradeCurrentMCQuestion(i);
                            showMCAnswer = false;
                        }

                    GUI.EndGroup();
                }

                // The skin is set to homescreenSkin before the outer group is closed, whatever
                // skin was active on entry.
                GUI.skin = homescreenSkin;

                GUI.EndGroup();
            }
        }
    }

    public virtual void drawQuizQuestion()
    {
        Quiz currQuiz = null;

        currQuiz = referenceManager.quizManager().chosenQuiz;

        var bounds = new Rect();

		// Until the scene is loaded, only a full-screen background texture is drawn, with no
		// bottom bar or question panel.
		if(!loadedCurrentScene)
			GUI.DrawTexture(new Rect(0, -7 * guiModifier(), Screen.width, Screen.height), (Texture)Resources.Load("ipad/bg_neuronspic_en_sd"));
		else if (referenceManager.quizManager().showingFinalResults)
        {
            drawQuizResults();
        }
        else
        {
            drawQuizBottomBar(true);

            // The panel is 144 units tall and starts 172 units above the bottom, which leaves 28
            // units below it.
            bounds = new Rect(0, Screen.height - 172 * guiModifier(), Screen.width, 144 * guiModifier());
            GUI.BeginGroup(bounds);

            var tempTopBarHeight = 24 * guiModifier();
            GUI.Box(new Rect(0, 0, bounds.width, tempTopBarHeight), currQuiz.fullName, "DefinitionHeaderTab");
            GUI.Box(new Rect(0, tempTopBarHeight, bounds.width, bounds.height - tempTopBarHeight), string.Empty, "SquareDialogBox");

            var width = 150 * guiModifier();
            var height = 24 * guiModifier();

            // During the exit prompt every control in the panel is disabled; the same flag check
            // at the end turns GUI back on.
            if (exitingQuizPrompt)
            {
                GUI.enabled = false;
                GUI.color = new Color(1, 1, 1, 2);
            }

            if (referenceManager.quizManager().showingFeedback)
            {
                if (referenceManager.quizManager().lastQuestionCorrect)
                {
                    GUI.Label(new Rect(0, tempTopBarHeight + 10 * guiModifier(), bounds.width, 20 * guiModifier()), currQuiz.questions[referenceManager.quizManager().questionIdx].prompt, "BlueDialogText");
                    GUI.Label(new Rect(0, tempTopBarHeight + 30 * guiModifier(), bounds.width, 20 * guiModifier()), "That is correct.", "BlueDialogText");

                    //Goes to Next Question
                    if (GUI.Button(new Rect((bounds.width - width) / 2, tempTopBarHeight + 60 * guiModifier(), width, height), (referenceManager.quizManager().questionIdx + 1 != currQuiz.questions.Count ? "Next Question" : "Finish Quiz"), "GenericBlueBtn"))
                    {
                        // While tips are showing, the click is taken but nothing advances.
                        if(!tipsShowing)
                            referenceManager.quizManager().advanceQuestion();
                    }
                }
                else
                {
                    GUI.Label(new Rect(0, tempTopBarHeight + 10 * guiModifier(), bounds.width, 20 * guiModifier()), currQuiz.questions[referenceManager.quizManager().questionIdx].prompt, "BlueDialogText");
                    GUI.Label(new Rect(0, tempTopBarHeight + 30 * guiModifier(), bounds.width, 20 * guiModifier()), "That is incorrect.", "BlueDialogText");

                    //See Answer
                    if (GUI.Button(new Rect((bounds.width - width) / 2 - 100 * guiModifier(), tempTopBarHeight + 60 * guiModifier(), width, height), "See Answer", "GenericBlueBtn"))
                    {
                        if (!tipsShowing)
                        {
                            // Setting remainingTries to 0 and sawAnswer before selectCorrectAnswer
                            // means this question cannot be retried once revealed.
                            referenceManager.quizManager().remainingTries = 0;
                            referenceManager.quizManager().selectCorrectAnswer();
                            referenceManager.quizManager().sawAnswer = true;
                        }
                    }

                    //Goes to Next Question
                    if (GUI.Button(new Rect((bounds.width - width) / 2 + 100 * guiModifier(), tempTopBarHeight + 60 * guiModifier(), width, height), (referenceManager.quizManager().questionIdx + 1 != currQuiz.questions.Count ? "Next Question" : "Finish Quiz"), "GenericBlueBtn"))
                    {
                        if (!tipsShowing)
                            referenceManager.quizManager().advanceQuestion();
                    }
                }
            }
            else
            {
                GUI.Label(new Rect(0, tempTopBarHeight + 20 * guiModifier(), bounds.width, 20 * guiModifier()), currQuiz.questions[referenceManager.quizManager().questionIdx].prompt, "BlueDialogText");

                //Submit
                if (GUI.Button(new Rect((bounds.width - width) / 2, tempTopBarHeight + 60 * guiModifier(), width, height), "Submit", "GenericBlueBtn"))
                {
					// Grading is left to quizManager; the feedback branch above is drawn once
					// quizManager reports showingFeedback.
					if(!tipsShowing)
                    referenceManager.quizManager().gradeCurrentQuestion();
                }
            }
			
			if (exitingQuizPrompt)
			{
				GUI.enabled = true;
				GUI.color = new Color(1, 1, 1, 1);
			}
			
            GUI.skin = homescreenSkin;

            GUI.EndGroup();
        }
    }
    #endregion
}
