    /*
     * Draws three menu screens with Unity's immediate-mode GUI: the quiz result dialog, the table
     * of contents of systems, and the systems drop-down box. Each is called on every GUI pass and
     * reacts to clicks in that same pass. The click handlers write into fields shared across the
     * class, such as the selected system, chapter, section and quiz indices,
     * mockup_reviewPageMode, titleString and the bottom-area height, and other draw methods read
     * these to decide what to show next. Handlers that move on from a quiz call
     * quizManager().endQuiz() before or while changing the selection. goToNextQuiz either starts
     * the next quiz at once or stores it in quizToLaunch and signals a scene load through
     * PlayerPrefs.
     */
    using System;

using System.Collections.Generic;

using UnityEngine;

public partial class guiMenu : MonoBehaviour {
    /// <summary>
    /// Draws the scored quiz dialog over the neuron background, or the full-screen answer sheet
    /// window once See Results has been pressed. The dialog's buttons lead to the answer sheet, the
    /// quiz list, the quiz's chapter, the previous menu, or the next quiz or chapter.
    /// </summary>
    public void drawQuizResults() { 
        Quiz quiz = referenceManager.quizManager().chosenQuiz;
        Rect r = new Rect();
        List<reviewSection> sections = null;
        // These layout constants are used only when Next Chapter stays within the same system, to
        // set the filmstrip's horizontal scroll.
        float pageSpacing = 72 * guiModifier(), itemWidth = 96 * guiModifier(), indent = 64 * guiModifier();
        List<reviewObject> nodes = null;
        reviewSection chapter = null;
        int k = 0;
        // Content area between the top and bottom bars; everything inside the BeginGroup below is
        // placed relative to it.
        r = new Rect(0, topBarHeight, Screen.width, Screen.height - topBarHeight - bottomBarHeight);

        // The background is moved up by 7 scaled pixels, so its top strip is clipped and it ends 7
        // scaled pixels above the bottom of the screen.
        GUI.DrawTexture(new Rect(0, -7 * guiModifier(), Screen.width, Screen.height), (Texture2D)Resources.Load("ipad/bg_neuronspic_en_sd"));
        drawQuizBottomBar(false);
        // While the answer sheet is showing, it is drawn as window 14 covering the screen through
        // drawQuizAnswerSheet, and answersInMenu is cleared on every pass. The result dialog below
        // is skipped in that state.
        if (showingAnswerSheet) {
            answersInMenu = false;
            GUI.Window(14, new Rect(0, 0, Screen.width, Screen.height), drawQuizAnswerSheet,"","Background");
        }
        GUI.BeginGroup(r);
        float buttonShift;
        if (!showingAnswerSheet) {
            float bw = 400 * guiModifier(), bh = 200 * guiModifier();
            // A 400 by 200 scaled dialog centered in the content area; all button coordinates
            // below are relative to it.
            Rect dialogRect = new Rect((r.width - bw) / 2, (r.height - bh) / 2, bw, bh);
            GUI.BeginGroup(dialogRect);
            float add_height = 24 * guiModifier();
            GUI.Box(new Rect(0, 0, dialogRect.width, add_height), "", "HeaderTab");
            GUI.Box(new Rect(0, add_height, dialogRect.width, dialogRect.height - add_height), "", "RoundDialogBox");
            GUI.Label(new Rect(0, add_height + 10 * guiModifier(), dialogRect.width, 20 * guiModifier()), "You got " + referenceManager.quizManager().correctQuestions + " out of " + quiz.questions.Count + " questions correct.", "LightBlueDialogText");
            // Integer percentage, truncated toward zero: 7 correct out of 9 gives 700 / 9 = 77.
            GUI.Label(new Rect(0, add_height + 30 * guiModifier(), dialogRect.width, 20 * guiModifier()), "(" + (referenceManager.quizManager().correctQuestions * 100 / quiz.questions.Count) + "%)", "LightBlueDialogText");
            buttonShift = 100 * guiModifier();
            float btn_w = 150 * guiModifier(), btn_h = 24 * guiModifier();
            // With a guiModifier of 1, the two button columns start at 25 and 225 and are each 150
            // wide, leaving 25 pixels at both sides of the 400-wide dialog. The single bottom
            // button at 125 is centered between the columns.
            float btn_x = 125 * guiModifier(), btn_y = 80 * guiModifier(), add_y = 40 * guiModifier();
            if (GUI.Button(new Rect(btn_x - buttonShift, btn_y, btn_w, btn_h), "See Results", "GenericBlueBtn")) {
                // Resetting the scroll position makes the answer sheet open at its top. From the
                // next pass on, the window above replaces this dialog.
                showingAnswerSheet = true;
                quizResultsScrollPos = Vector2.zero;
            }
            if (GUI.Button(new Rect(btn_x + buttonShift, btn_y, btn_w, btn_h), "View Quiz Record", "GenericBlueBtn")) {
                // Returns to the quiz list (mode quiz_system) with no quiz or section selected and
                // the saved state removed.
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
                // Setting the culling masks of the main camera, its light and the two named lights
                // to 0 makes the camera render no layers and the lights affect none, so no 3D
                // scene shows behind the menu.
                mainScriptReference.mainCamera.camera.cullingMask = 0;
                mainScriptReference.mainCamera.light.cullingMask = 0;
                GameObject.Find("Reflected light").light.cullingMask = 0;
                GameObject.Find("Key light").light.cullingMask = 0;
                quizFlag = false;
                mockup_reviewPageMode = "quiz_system";
                titleString = "Quizzes";
                deleteSavedState();
                lastSelectedSectionIndex = -1;
                selectedSectionIndex = -1;
                displayedImage = null;
            }
            // Leaves the quiz for the chapter the quiz belongs to and opens that chapter's first
            // item.
            if (GUI.Button(new Rect(btn_x - buttonShift, btn_y + add_y, btn_w, btn_h), "Go to Chapter", "GenericBlueBtn")) {
                showingAnswerSheet = false;
                quizRecordSheet = false;
                showQuizRecordFromMenu = false;
                showQuizResultsFromRecord = false;
                quizFlag = false;
                mockup_reviewPageMode = "index";
                deleteSavedState();
                // Linear scan matching the quiz's system name; when names repeat, the last match
                // wins, and if none matches, the previously selected system stays. k ends equal to
                // the number of systems, so it is reset before the chapter scan.
                foreach (systemObject gm in systems) {
                    if (gm.name == quiz.system) {
                        selectedSystem = gm;
                        selectedSystemIndex = k;
                        lastSelectedSystemIndex = -1;
                    }
                    k++;
                }
                k = 0;
                // The same scan over the chapters of the chosen system, matched against the quiz's
                // chapter name.
                foreach (reviewSection systemSection in selectedSystem.sections) {
                    chapter = systemSection;
                    if (chapter.name == quiz.chapter) {
                        selectedChapterIndex = k;
                        lastSelectedChapterIndex = -1;
                        selectedChapter = chapter;
                    }
                    k++;
                }
                lastSelectedSectionIndex = -1;
                selectedSectionIndex = 0;
                referenceManager.quizManager().endQuiz();
                nodes = selectedChapter.nodes;
                movieThumb = null;
                // Opens the first node according to its type. Movies and images set
                // readyForLastQV; a view clears it and marks loading while the timeline manager is
                // not yet initialized. Any other type string opens nothing.
                switch (nodes[selectedSectionIndex].type) {
                    case "movie":
                        openMovie(nodes[selectedSectionIndex].target, nodes[selectedSectionIndex].time, nodes[selectedSectionIndex].name);
                        readyForLastQV = true;
                        break;
                    case "image":
                        openImage(nodes[selectedSectionIndex].target, nodes[selectedSectionIndex].name);
                        readyForLastQV = true;
                        break;
                    case "view":
                        if (!timelineManagerFunctionsReference.initialized)
                            currentlyLoading = true;
                        openQuickview_old(nodes[selectedSectionIndex].target, nodes[selectedSectionIndex].buttons, nodes[selectedSectionIndex].name, nodes[selectedSectionIndex].scene);
                        readyForLastQV = false;
                        break;
                }
                // More than 6 chapters, or more than 5 on a screen narrower than 1024, need a
                // second row of filmstrip tabs, so the bottom area grows by one tab height. For
                // example, 6 chapters on a 960-wide screen take the two-row height.
                if (selectedSystem.sections.Count > 6 ||((Screen.width < 1024 || Screen.width < 768) && selectedSystem.sections.Count > 5))
                    currentBottomHeight = filmstripTabHeight * 2 + filmstripHeight + bottomBarHeight;
                else
                    currentBottomHeight = filmstripTabHeight + filmstripHeight + bottomBarHeight;
                filmstripCurrentTime = Time.time;
                onReviewScreen = false;
                mockup_reviewPageMode = "button";
                lastSelectedChapterIndex = -1;
                // lastSelectedSectionIndex records the section just opened (0), and the selection
                // is left at the first section with no button chosen before saveState stores it.
                lastSelectedSectionIndex = selectedSectionIndex;
                selectedSectionIndex = 0;
                selectedButtonIndex = -1;
                fixBarPosition = true;
                saveState();
            }
            // Returns to the menu the quiz came from: a mode containing review goes back to Course
            // Topics, and any other mode goes to the quiz list. The mode is tested before it is
            // overwritten.
            if (GUI.Button(new Rect(btn_x + buttonShift, btn_y + add_y, btn_w, btn_h), "Exit Quiz", "GenericBlueBtn")) {
                showingAnswerSheet = false;
                quizRecordSheet = false;
                showQuizRecordFromMenu = false;
                showQuizResultsFromRecord = false;
                quizFlag = false;
                selectedQuizIndex = -1;
                mainScriptReference.mainCamera.camera.cullingMask = 0;
                mainScriptReference.mainCamera.light.cullingMask = 0;
                GameObject.Find("Reflected light").light.cullingMask = 0;
                GameObject.Find("Key light").light.cullingMask = 0;
                if (mockup_reviewPageMode.IndexOf("review") >= 0) {
                    mockup_reviewPageMode = "index";
                    titleString = "Course Topics";
                }
                else {
                    mockup_reviewPageMode = "quiz_system";
                    titleString = "Quizzes";
                }
                deleteSavedState();
                lastSelectedSectionIndex = -1;
                selectedSectionIndex = -1;
                referenceManager.quizManager().endQuiz();
            }
            // Quizzes started from the review pages (a mode containing review, or system) offer
            // Next Chapter when the current section is the chapter's last node, and Next Quiz
            // otherwise. Quizzes started from the quiz list get Next Quiz only.
            if (mockup_reviewPageMode.IndexOf("review") >= 0 || mockup_reviewPageMode == "system") { // reviewpage
                if (selectedSectionIndex == selectedChapter.nodes.Count - 1) { // last section
                    // The button is greyed out at the last chapter of the last system. GUI.enabled
                    // is set back to true after the button so that later controls stay active.
                    if (selectedSystemIndex + 1 == systems.Count && selectedChapterIndex + 1 == systems[selectedSystemIndex].sections.Count)
                        GUI.enabled = false;
                    if (GUI.Button(new Rect(btn_x, btn_y + (add_y * 2), btn_w, btn_h), "Next Chapter", "GenericBlueBtn")) {
                        // The branch checks whether another chapter exists in the current system,
                        // the one it then steps through.
                        if (systems[selectedSystemIndex].sections.Count > selectedChapterIndex + 1) {
                            // Moves to the next chapter of the same system and opens its first
                            // node. This follows the Go to Chapter path, but also clears search
                            // and definitions and recalculates the checks for the new chapter.
                            referenceManager.quizManager().endQuiz();
			                quizFlag = false;
                            mockup_reviewPageMode = "index";
                            if (lastSelectedChapterIndex == -1)
                                lastSelectedChapterIndex = selectedChapterIndex;
                            selectedChapterIndex += 1;
                            isDontChecked = false;
                            definitionsOpen = false;

                            selectedSystem = systems[selectedSystemIndex];
                            sections = systems[selectedSystemIndex].sections;
                            selectedChapter = sections[selectedChapterIndex];
                            turnOffSearch();
                            recalculateChecks();
                            onLastQV = false;
                            showEndMoviePopup = false;
                            definitionsOpen = false;
                            fixBarPosition = false;
                            nodes = selectedChapter.nodes;
                            // The filmstrip scroll takes the smaller of the strip's full width and
                            // an offset based on the first item and half the area beside the side
                            // panel. With guiModifier 1, 5 nodes and 800 pixels beside the panel:
                            // 168 * 5 + 64 = 904 against 64 + 36 - 400 = -300, so the scroll
                            // becomes -300.
                            sectionScrollPos.x = Mathf.Min(((pageSpacing + itemWidth) * (nodes.Count) + (indent)), (indent + (pageSpacing / 2) - (Screen.width - sideWidth) / 2));
                            turnOffSearch();
                            lastSelectedSystemIndex = selectedSystemIndex;
                            movieThumb = null;
                            switch (nodes[0].type) {
                                case "movie":
                                    openMovie((nodes[0].target), (nodes[0].time), (nodes[0].name));
                                    readyForLastQV = true;
                                    break;
                                case "image":
                                    openImage((nodes[0].target), (nodes[0].name));
                                    readyForLastQV = true;
                                    break;
                                case "view":
                                    if (!timelineManagerFunctionsReference.initialized)
                                        currentlyLoading = true;
                                    openQuickview_old((nodes[0].target), (nodes[0].buttons), (nodes[0].name), (nodes[0].scene));
                                    readyForLastQV = false;
                                    break;
                            }
                            if (selectedSystem.sections.Count > 6 || ((Screen.width < 1024 || Screen.width < 768) && selectedSystem.sections.Count > 5))
                                currentBottomHeight = filmstripTabHeight * 2 + filmstripHeight + bottomBarHeight;
                            else
                                currentBottomHeight = filmstripTabHeight + filmstripHeight + bottomBarHeight;
                            filmstripCurrentTime = Time.time;
                            onReviewScreen = false;
                            mockup_reviewPageMode = "button";
                            lastSelectedChapterIndex = -1;
                            lastSelectedSectionIndex = selectedSectionIndex;
                            selectedSectionIndex = 0;
                            selectedButtonIndex = -1;
                            saveState();
                        }
                        else if (systems[selectedSystemIndex + 1].dlc == -1 || referenceManager.freemiumMan().isPurchased()) {
                            referenceManager.quizManager().endQuiz();
			                quizFlag = false;
                            mockup_reviewPageMode = "index";
                            selectedSystemIndex += 1;
                            // On this path the previous system index is set equal to the new one,
                            // and the previous chapter and section are set to the new ones (0),
                            // rather than to -1.
                            lastSelectedSystemIndex = selectedSystemIndex;
                            selectedSystem = systems[selectedSystemIndex];
                            selectedChapterIndex = 0;
                            selectedSectionIndex = 0;
                            reviewSection chapter2 = selectedSystem.sections[selectedChapterIndex];
                            reviewObject section = chapter2.nodes[selectedSectionIndex];
                            selectedChapter = chapter2;
                            if (selectedSystem.sections.Count > 6 || ((Screen.width < 1024 || Screen.width < 768) && selectedSystem.sections.Count > 5))
                                currentBottomHeight = filmstripTabHeight * 2 + filmstripHeight + bottomBarHeight;
                            else
                                currentBottomHeight = filmstripTabHeight + filmstripHeight + bottomBarHeight;
                            filmstripCurrentTime = Time.time;
                            movieThumb = null;
                            switch (chapter2.nodes[selectedSectionIndex].type) {
                                case "movie":
                                    openMovie((chapter2.nodes[selectedSectionIndex].target), (chapter2.nodes[selectedSectionIndex].time), (chapter2.nodes[selectedSectionIndex].name));
                                    readyForLastQV = true;
                                    break;
                                case "image":
                                    openImage((chapter2.nodes[selectedSectionIndex].target), (chapter2.nodes[selectedSectionIndex].name));
                                    readyForLastQV = true;
                                    break;
                                case "view":
                                    if (!timelineManagerFunctionsReference.initialized)
                                        currentlyLoading = true;
                                    openQuickview_old((chapter2.nodes[selectedSectionIndex].target), (chapter2.nodes[selectedSectionIndex].buttons), (chapter2.nodes[selectedSectionIndex].name), (chapter2.nodes[selectedSectionIndex].scene));
                                    readyForLastQV = false;
                                    break;
                            }
                            // onLastQV is set only when isLastQV reports true for the opened node;
                            // it is not cleared here in the other case.
                            if (isLastQV(chapter2, selectedSectionIndex))
                                onLastQV = true;
                            mockup_reviewPageMode = "button";
                            definitionsOpen = false;
                            lastSelectedChapterIndex = selectedChapterIndex;
                            lastSelectedSectionIndex = selectedSectionIndex;
                            selectedButtonIndex = -1;
                            turnOffSearch();
                            fixBarPosition = true;
                            saveState();
                        }
                        else
                            openInAppPurchase(systems[selectedSystemIndex + 1].dlc);
                    }
                    GUI.enabled = true;
                }
                else if (GUI.Button(new Rect(btn_x, btn_y + (add_y * 2), btn_w, btn_h), "Next Quiz", "GenericBlueBtn")) {
                    // Passing true makes goToNextQuiz also advance selectedSectionIndex and choose
                    // a _review mode.
                    goToNextQuiz(true);
                }
            }
            else { // quiz only
                // In quiz-list mode the button is disabled at the last quiz of the system, so a
                // click cannot push selectedQuizIndex past the list. GUI.enabled is restored only
                // in that same case.
                if (selectedQuizIndex + 1 == selectedQuizSystem.quizzes.Count)
                    GUI.enabled = false;
                if (GUI.Button(new Rect(btn_x, btn_y + (add_y * 2), btn_w, btn_h), "Next Quiz", "GenericBlueBtn")) {
                    goToNextQuiz(false);
                }
                if (selectedQuizIndex + 1 == selectedQuizSystem.quizzes.Count)
                    GUI.enabled = true;
            }
            GUI.EndGroup();
        }
        GUI.EndGroup();
        // The home screen skin becomes the active skin for whatever GUI code draws after this
        // method.
        GUI.skin = homescreenSkin;
    }
    /// <summary>
    /// Ends the current quiz and moves to the next quiz of selectedQuizSystem. The index is
    /// incremented before it is used, so the caller must make sure a next quiz exists. The quiz
    /// type chooses the select_quiz or mc_quiz mode, with a _review suffix when isReview is set.
    /// </summary>
    public void goToNextQuiz(bool isReview) {
        referenceManager.quizManager().endQuiz();
        quizFlag = true;
        mainScriptReference.shiftDown = false;
        selectedQuizIndex++;
        if (isReview) {
            selectedSectionIndex++;
        }
        onReviewScreen = false;
        if (selectedQuizSystem.quizzes[selectedQuizIndex].type == "select")
            mockup_reviewPageMode = "select_quiz" + ((!isReview) ? "" : "_review");
        else
            mockup_reviewPageMode = "mc_quiz" + ((!isReview) ? "" : "_review");
        showingAnswerSheet = false;
        quizRecordSheet = false;
        showQuizRecordFromMenu = false;
        showQuizResultsFromRecord = false;
        // PlayerPrefs.GetInt returns 0 for a missing key, so a missing _load_content counts as
        // below 22. In that case a select-type quiz is not started here: the component object is
        // removed, the scene is marked not loaded, _load_content is set to 26, and the quiz is
        // stored in quizToLaunch.
        if (PlayerPrefs.GetInt("_load_content") < 22 && mockup_reviewPageMode.IndexOf("mc_quiz") < 0) {
            if (GameObject.Find("component")) {
                selectionFunctionsReference.deselectAll("placeholder");
                UnityEngine.Object.Destroy(GameObject.Find("component"));
            }
            loadedCurrentScene = false;
            PlayerPrefs.SetInt("_load_content", 26);
            quizToLaunch = selectedQuizSystem.quizzes[selectedQuizIndex];
        }
        else {
            // Otherwise the quiz starts right away, after quick views are cleared and the quiz
            // buttons toggled.
            quickviewsFlag = false;
            quickviewsSelection = "";
            toggleButtons("quiz");
            quizFlag = true;
            mainScriptReference.shiftDown = false;
            // For quizzes other than MC, a quiz whose isMale flag does not match the current
            // gender writes 22 (flag false, gender not female) or 23 (flag true, gender not male)
            // to _load_content. A matching gender leaves the value unchanged.
            if (selectedQuizSystem.quizzes[selectedQuizIndex].type != "MC") {
                if (!selectedQuizSystem.quizzes[selectedQuizIndex].isMale && mainScriptReference.gender != "female")
                    PlayerPrefs.SetInt("_load_content", 22);
                else if (selectedQuizSystem.quizzes[selectedQuizIndex].isMale && mainScriptReference.gender != "male")
                    PlayerPrefs.SetInt("_load_content", 23);
                // The extra scene is swapped only when it differs from the current one, so
                // consecutive quizzes on the same scene reuse it. An empty scene name removes the
                // extra scenes without loading another.
                if (currExtraScene != selectedQuizSystem.quizzes[selectedQuizIndex].scene) {
                    destroyExtraScenes();
                    currExtraScene = selectedQuizSystem.quizzes[selectedQuizIndex].scene;
                    if (currExtraScene != "")
                        loadExtraScene(currExtraScene);
                }
            }
            referenceManager.quizManager().startQuiz(selectedQuizSystem.quizzes[selectedQuizIndex]);
        }
        // The first non-MC quiz marks the tips as shown and hides them; later quizzes leave
        // tipsShowing untouched.
        if (!hasQuizShownTips && selectedQuizSystem.quizzes[selectedQuizIndex].type != "MC") {
            tipsShowing = false;
            hasQuizShownTips = true;
        }
        // The state is saved after the index and mode are updated, so the stored quiz state refers
        // to the new quiz.
        saveQuizState();
        titleString = selectedQuizSystem.quizzes[selectedQuizIndex].fullName;
    }
    /// <summary>
    /// Draws the table of contents as two columns of system buttons with thumbnails, plus a
    /// back-home button. Clicking an available system opens either its course topics (from mode
    /// toc) or its quiz list; an unpurchased system opens the in-app purchase instead.
    /// </summary>
    public void drawTOC() {
        GUI.DrawTexture(new Rect(0, -7 * guiModifier(), Screen.width, Screen.height), (Texture2D)Resources.Load("ipad/bg_neuronspic_en_sd"));
        int systemCount = systems.Count;
        // The first systemCount / 2 systems form the left column and the rest form the right one,
        // so rowCount is the taller column: 11 systems give 5 on the left and 6 on the right.
        int colCount = systemCount / 2;
        int rowCount = systemCount - colCount;
        float buttonWidth = (Screen.width - (200 * guiModifier())) / 2;
        float buttonHeight = 92 * guiModifier();
        float thumbWidth = 82 * guiModifier(), thumbHeight = 70 * guiModifier();
        float bottomOffset = 51 * guiModifier();
        float bottomSpace = bottomBarHeight + bottomOffset;
        // If the longer column does not fit between the bars, the button height is shrunk so
        // rowCount buttons plus the 4-pixel gaps fill the available height exactly.
        if((buttonHeight * rowCount + (4 * rowCount) + bottomSpace + topBarHeight) > Screen.height)
            buttonHeight = (Screen.height - topBarHeight - bottomSpace - (4*rowCount)) / rowCount;

        // Because buttonWidth is half the screen minus 100 scaled pixels, x is always 100 / 3
        // scaled pixels. The left column starts at x and the right at half the screen plus 2x,
        // leaving x at both outer edges and 4x between the columns.
        float x = (Screen.width / 2.0f - buttonWidth) / 3;
        // Vertical offset that centers the taller column in the space between the top bar and the
        // back-button area.
        float y = (Screen.height - topBarHeight - bottomSpace - (buttonHeight * rowCount) - 4 * (rowCount - 1) * guiModifier()) / 2;
        float hSep = x;
        float yStart = y + topBarHeight;
        for(int i = 0; i < systemCount; i++) { 
            string n = systems[i].fullName;
            // When the index reaches colCount, drawing moves to the right column and starts again
            // at the top.
            if(i == colCount){
		        hSep = Screen.width / 2 + (x * 2);
		        yStart = y + topBarHeight;
            }

            if (GUI.Button(new Rect(hSep, yStart, buttonWidth, buttonHeight), systems[i].tag + " " + n, "TOCButton")) {
		        // A dlc of -1 marks a free system. Any other value needs the purchase; without it,
		        // openInAppPurchase receives that dlc value.
		        if(systems[i].dlc == -1 || referenceManager.freemiumMan().isPurchased()) {
                    fixBarPosition = false;
                    mainScriptReference.mainCamera.camera.cullingMask = 0;
                    mainScriptReference.mainCamera.light.cullingMask = 0;
                    GameObject.Find("Reflected light").light.cullingMask = 0;
                    GameObject.Find("Key light").light.cullingMask = 0;
                    // The same TOC serves two modes. From toc it opens the system's course topics
                    // at its first chapter; from any other mode it opens the system's quiz list.
                    if (mockup_reviewPageMode == "toc") {
                        mockup_reviewPageMode = "index";
                        titleString = "Course Topics";
                        // The previous system and chapter are recorded only when none is stored
                        // yet.
                        if (lastSelectedSystemIndex == -1)
                            lastSelectedSystemIndex = selectedSystemIndex;
                        selectedSystemIndex = i;
                        selectedSystem = systems[i];
                        showingSystemsDialog = false;
                        isDontChecked = false;
                        // The chapters help dialog is shown unless the _chaptersDialog preference
                        // is stored as 1.
                        if (!PlayerPrefs.HasKey("_chaptersDialog") || PlayerPrefs.GetInt("_chaptersDialog") != 1) {
                            showingChaptersDialog = true;
                        }
                        if (lastSelectedChapterIndex == -1)
                            lastSelectedChapterIndex = selectedChapterIndex;
                        selectedChapterIndex = 0;

                        List<reviewSection> sections;
                        sections = selectedSystem.sections;
                        selectedChapter = sections[0];
                        recalculateChecks();
                        titleString = selectedSystem.fullName;
                        turnOffSearch();
                    }
                    else {
                        mockup_reviewPageMode = "quiz_system";
                        fixFullscreenBarPosition = true;
                        targetSystemForFullscreen = i;
                        targetAssetForFullscreen = -1;

                        selectedSystem = systems[i];
                        // The quizManager chapters are indexed by the same position as systems, so
                        // index i picks the quizzes of the clicked system.
                        selectedQuizSystem = referenceManager.quizManager().chapters[i];
                        selectedQuizSystemIndex = i;
                        selectedQuizIndex = -1;
                        quizScrollPos = new Vector2(0, 0);
                        // The bottom area is set to one filmstrip row, and filmstripCurrentTime
                        // and the cached screen and size values are reset.
                        currentBottomHeight = filmstripTabHeight + filmstripHeight + bottomBarHeight;
                        filmstripCurrentTime = -1;
                        lastScreenWidth = 0;
                        lastScreenHeight = 0;
                        lastHeight = 0;
                        lastWidth = 0;
                        titleString = "Quizzes";
                    }
                }
                else {
                    openInAppPurchase(systems[i].dlc);
                }
            }
            // Each button gets a thumbnail, loaded by the system name in lower case with an sd
            // suffix when usingiPad2 reports true and hd otherwise.
            GUI.DrawTexture(new Rect(hSep + 11 * guiModifier(), yStart + 11 * guiModifier(), thumbWidth, thumbHeight), (Texture2D)Resources.Load("ipad/im_toc1_thumb_" + systems[i].name.ToLower() + "_en_" + ((!usingiPad2()) ? ("hd") : ("sd"))));
	        // Rows advance by the button height plus an unscaled 4-pixel gap.
	        yStart += buttonHeight + 4;
        }
        // The back-home button sits 2x from the left edge just above the bottom bar. It returns to
        // the home screen with every selection index set to -1, the 3D scene hidden through the
        // culling masks, and the top-bar buttons reset.
        if (GUI.Button(new Rect(x * 2, Screen.height - bottomOffset - bottomBarHeight, 36 * guiModifier(), 51 * guiModifier()), "", "ButtonBackHome")) {
            onLastQV = false;
            checklistOpen = false;
            deleteSavedState();
            showEndMoviePopup = false;
            fixBarPosition = false;
            goToHomeScreen();
            selectedSystemIndex = -1;
            selectedChapterIndex = -1;
            selectedSectionIndex = -1;
            lastSelectedSectionIndex = -1;
            lastSelectedChapterIndex = -1;
            lastSelectedSectionIndex = -1;
            selectedButtonIndex = -1;
            selectedSystem = null;
            selectedChapter = null;
            mainScriptReference.mainCamera.camera.cullingMask = 0;
            mainScriptReference.mainCamera.light.cullingMask = 0;
            GameObject.Find("Reflected light").light.cullingMask = 0;
            GameObject.Find("Key light").light.cullingMask = 0;
            mockup_reviewPageMode = "index";
            // The systems help dialog is shown unless _systemsDialog is stored as 1.
            if (!PlayerPrefs.HasKey("_systemsDialog") || PlayerPrefs.GetInt("_systemsDialog") != 1) {
                showingSystemsDialog = true;
            }
            showingChaptersDialog = false;
            isDontChecked = false;
            definitionsOpen = false;
            displayedImage = null;
            turnOffSearch();
            qvButtons = null;
            playbackMode = 0;
            ewToolBool = false;
            ewInfoBool = false;
            ewAniBool = false;
            ewQuizBool = false;
            drawFlag = false;
                    timelineManagerFunctionsReference.stopTimeline("");
            selectionFunctionsReference.deselectAll("placeholder");
            quizFlag = false;
	        // The thumbnail references are dropped before Resources.UnloadUnusedAssets, so this
	        // array no longer refers to those textures when the unload runs. GC.Collect then
	        // reclaims the managed objects.
	        if (thumbArray != null) {
		        for (int j=0; j<thumbArray.Length; j++) 
			        thumbArray[j] = null;
		        thumbArray = null;
	        }
            Resources.UnloadUnusedAssets();
            GC.Collect(); 
            // leaveReviewScreen runs only if the review screen was open.
            if (onReviewScreen)
                leaveReviewScreen();
            goToHomeScreen();
            mockup_isMoreEnabled = true;
            mockup_isSearchEnabled = true;
            mockup_isReviewEnabled = true;
            mockup_isSaveViewEnabled = false;
            mockup_isActionsEnabled = false;
            mockup_isDefinitionEnabled = false;
            mockup_isOverviewEnabled = true;
        }
    }
    public void loadIndexThumbs() { }
    public void removeIndexThumbs() { }
    /// <summary>
    /// Window callback for the systems drop-down: a box beside the title text listing each system's
    /// abbreviation, with the selected one in its own style. Choosing a system closes the box,
    /// resets the vertical and per-system scroll positions, and recalculates the checks.
    /// </summary>
    public void drawSystemsBox(int windowID) {
        float padding = 217 * guiModifier();
        float buttonHeight = 31 * guiModifier(), buttonSpacing = 1 * guiModifier();
        float buttonDispOffset = 24 * guiModifier(), x_offset = 20 * guiModifier();
        // The box's left edge follows the measured width of titleString in the top-area Label
        // style, so the box sits just right of the title. The same rect is rebuilt for the group
        // and for the outside buttons.
        GUI.Box(new Rect(x_offset + topAreaSkin.GetStyle("Label").CalcSize(new GUIContent(titleString)).x, topBarHeight - (10 * guiModifier()), 219 * guiModifier(), 410 * guiModifier()), "", "SystemsBox");
        GUI.BeginGroup(new Rect(x_offset + topAreaSkin.GetStyle("Label").CalcSize(new GUIContent(titleString)).x, topBarHeight - (10 * guiModifier()), 219 * guiModifier(), 410 * guiModifier()));
        for(int i = 0; i < systems.Count; i++) {
            if (GUI.Button(new Rect(buttonSpacing, buttonDispOffset + (buttonHeight * i), padding, buttonHeight), systems[i].abbrev, ((selectedSystemIndex != i) ? ("SystemsBoxBtn") : ("SystemsBoxBtnSelected")))) {
                selectedSystemIndex = i;
                selectedSystem = systems[i];
                showSystemsBox = false;
                verticalScrollPos = Vector2.zero;
                for(int n = 0; n < systemScrollPos.Length; n++)
                    systemScrollPos[n] = Vector2.zero;
                // Scrolls the system-name strip toward the chosen abbreviation. offset adds each
                // width plus one scaled pixel up to and including the chosen entry, and the scroll
                // is that sum minus half the screen and half the entry's width, clamped at 0. With
                // widths 80 and 100, guiModifier 1 and index 1: 182 - 512 - 50 is negative, so the
                // scroll is 0.
                float offset = 0;
                for(int a = 0; a < systems.Count; a++) {
                    float width = GUI.skin.GetStyle("SystemTitleText").CalcSize(new GUIContent(systems[a].abbrev)).x;
                    offset += (width + guiModifier());
                    if(a == selectedSystemIndex)
                        systemNameScrollPos.x = Mathf.Max(0, offset - Screen.width / 2 - (width / 2));
                }
                recalculateChecks();
            }
        }
        GUI.EndGroup();
        Rect r = new Rect(x_offset + topAreaSkin.GetStyle("Label").CalcSize(new GUIContent(titleString)).x, topBarHeight - (10 * guiModifier()), 219 * guiModifier(), 410 * guiModifier());
        // Four Background buttons cover the screen above, left of, right of and below the box, so
        // a click anywhere outside it closes the box.
        if (GUI.Button(new Rect(0, 0, Screen.width, r.y), "", "Background")
            || GUI.Button(new Rect(0, 0, r.x, Screen.height), "", "Background")
            || GUI.Button(new Rect(r.x + r.width, 0, Screen.width - (r.x + r.width), Screen.height), "", "Background")
            || GUI.Button(new Rect(0, r.y + r.height, Screen.width, Screen.height - (r.y + r.height)), "", "Background"))
                showSystemsBox = false;
    }
}
