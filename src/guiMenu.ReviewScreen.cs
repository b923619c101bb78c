using System.Linq;
using UnityEngine;
using System;


public partial class guiMenu
{
	public virtual void drawBottomBar()
	{
		GUI.skin = bottomBarSkin;
		
		GUI.BeginGroup(new Rect(0, Screen.height - bottomBarHeight, Screen.width, bottomBarHeight));
		
		
		GUI.Box(new Rect(0, 0, Screen.width, bottomBarHeight), "", "SolidBg");
		
		GUI.DrawTexture(new Rect(Screen.width - 996 * guiModifier(), 0, 996 * guiModifier(), 2 * guiModifier()), (Texture)Resources.Load("ipad/bg_toolbar_line_en_" + ((usingiPad2() == true) ? "sd" : "hd")));
		
		float btnWidth = 69 * guiModifier();
		float btnHeight = 48 * guiModifier();
		
		int numBtns = 9;
		
		float spaceBetweenButtons = (Screen.width - (btnWidth * numBtns)) / numBtns;
		float currXpos = spaceBetweenButtons / 2;

		if (GUI.Button(new Rect(currXpos, (bottomBarHeight - btnHeight) / 2, btnWidth, btnHeight), "", "HomeBtn"))
		{
            if(drawOpen)
            {
	            showingDrawPopupWarning = true;
            }
            else
            {
    			if(exitingQuizPrompt == false)
                {
                    if(referenceManager.quizManager().showingFinalResults == false &&
                       (mockup_reviewPageMode.IndexOf("select_quiz") >= 0 ||
                        mockup_reviewPageMode.IndexOf("mc_quiz") >= 0))
                    {
                        exitingQuizPrompt = true;
                        exitingQuizFrom = "home";
                    }
                    else
                    {
                        showSystemsBox = false;
                        referenceManager.notecardSaver().unloadNotecardThumbs();
                        movieThumb = null;

                        targetSystemForFullscreen = -1;
                        targetAssetForFullscreen = -1;

                        tipsShowing = false;
                        editingNotecards = false;
                        showQuizRecordFromMenu = false;
                        showQuizResultsFromRecord = false;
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

                        mainScriptReference.shiftDown = false;

                        mainScriptReference.mainCamera.camera.cullingMask = 0;
                        mainScriptReference.mainCamera.light.cullingMask = 0;
                        GameObject.Find("Reflected light").light.cullingMask = 0;
                        GameObject.Find("Key light").light.cullingMask = 0;

                        mockup_reviewPageMode = "index";
                        if(!(PlayerPrefs.HasKey("_systemsDialog") && PlayerPrefs.GetInt("_systemsDialog") == 1))
                        {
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

                        if(thumbArray != null)
                        {
                            for(int i=0; i<thumbArray.Length; i++)
                            {
                                thumbArray[i] = null;
                            }
                            thumbArray = null;
                        }
                        Resources.UnloadUnusedAssets();
                        GC.Collect();

                        if(onReviewScreen == true)
                        {
                            leaveReviewScreen();
                        }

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
            }
		}
		
		currXpos += btnWidth + spaceBetweenButtons;

		if (GUI.Button(new Rect(currXpos, (bottomBarHeight - btnHeight) / 2, btnWidth, btnHeight), "", "TOCBtn"))
		{
            if(drawOpen)
            {
	            showingDrawPopupWarning = true;
            }
            else
            {
                if(exitingQuizPrompt == false)
                {
                    if(referenceManager.quizManager().showingFinalResults == false &&
                       (mockup_reviewPageMode.IndexOf("select_quiz") >= 0 || 
                        mockup_reviewPageMode.IndexOf("mc_quiz") >= 0))
                    {
                        exitingQuizPrompt = true;
                        exitingQuizFrom = "review";
                    }
                    else
                    {
                        checklistOpen = false;
                        showSystemsBox = false;
                        definitionsOpen = false;

                        mainScriptReference.shiftDown = false;

                        referenceManager.notecardSaver().unloadNotecardThumbs();
                        movieThumb = null;

                        tipsShowing = false;
                        editingNotecards = false;
                        filmstripCurrentTime = -1;
                        showQuizRecordFromMenu = false;
                        showQuizResultsFromRecord = false;
                        leaveQuizScreen();

                        goToReviewScreen();
                        titleString = "Course Topics";

                        verticalScrollPos = Vector2.zero;
                        for(int i=0; i<systemScrollPos.Length; i++)
                        {
                            systemScrollPos[i] = Vector2.zero;
                        }

                        fixFullscreenBarPosition = true;
                        targetSystemForFullscreen = (selectedChapterIndex == -1) ? 0 : selectedChapterIndex; 
                        targetAssetForFullscreen = (selectedSectionIndex == -1) ? -1 : selectedSectionIndex;
                    }
                }
            }
		}
		
		currXpos += btnWidth + spaceBetweenButtons;

		if (GUI.Button(new Rect(currXpos, (bottomBarHeight - btnHeight) / 2, btnWidth, btnHeight), "", "QuizBtn"))
		{
            if(drawOpen)
            {
	            showingDrawPopupWarning = true;
            }
            else
            {
                checklistOpen = false;
                showSystemsBox = false;
                referenceManager.notecardSaver().unloadNotecardThumbs();
                movieThumb = null;
                tipsShowing = false;
                definitionsOpen = false;
                editingNotecards = false;
                filmstripCurrentTime = -1;
                showSearchAZIndex = false;
                showSearchResults = false;
                displayedImage = null;
                onLastQV = false;
                showQuizRecordFromMenu = false;
                showQuizResultsFromRecord = false;
                showEndMoviePopup = false;

                mainScriptReference.shiftDown = false;

                leaveReviewScreen();
                goToQuizScreen();

                titleString = "Quiz";
                verticalScrollPos = Vector2.zero;
                for(int i=0; i<systemScrollPos.Length; i++)
                {
                    systemScrollPos[i] = Vector2.zero;
                }

                fixFullscreenBarPosition = true;
                targetSystemForFullscreen = selectedSystemIndex;
                targetAssetForFullscreen = -1;
            }
		}

		currXpos += btnWidth + spaceBetweenButtons;

		if (GUI.Button(new Rect(currXpos, (bottomBarHeight - btnHeight) / 2, btnWidth, btnHeight), "", "SearchBtn"))
		{
            if(drawOpen)
            {
                showingDrawPopupWarning = true;
            }
            else
            {
                tipsShowing = false;
                checklistOpen = false;
                definitionsOpen = false;
                if (showSearchAZIndex == false)
                {
#if !UNITY_FLASH					
                    keyboard = TouchScreenKeyboard.Open(searchString, TouchScreenKeyboardType.Default, false, false, false, false, "Type your search here.");
#endif				
                    beginSearch = true;
                }
                else
                {
                    turnOffSearch();
                }
            }
		}
		
		currXpos += btnWidth + spaceBetweenButtons;

		if (GUI.Button(new Rect(currXpos, (bottomBarHeight - btnHeight) / 2, btnWidth, btnHeight), "", "HelpBtn"))
		{
            if(drawOpen)
            {
	            showingDrawPopupWarning = true;
            }
            else
            {
                if(exitingQuizPrompt == false)
                {
                    if(referenceManager.quizManager().showingFinalResults == false &&
                       (mockup_reviewPageMode.IndexOf("select_quiz") >= 0 || 
                        mockup_reviewPageMode.IndexOf("mc_quiz") >= 0))
                    {
                        exitingQuizPrompt = true;
                        exitingQuizFrom = "help";
                    }
                    else
                    {
                        checklistOpen = false;
                        tipsShowing = false;
                        Application.OpenURL("http://support.example/categories/20074600-Anatomy-Physiology-for-Android");
                    }
                }
            }
		}
		
		currXpos += btnWidth + spaceBetweenButtons;
		
        bool defaultEnabledState = GUI.enabled;

		if ((mockup_reviewPageMode != "button") || (movieThumb != null || displayedImage != null))
		{
			GUI.enabled = false;
		}

		if (GUI.Button(new Rect(currXpos, (bottomBarHeight - btnHeight) / 2, btnWidth, btnHeight), "", "DefinitionBtn"))
		{
            if(drawOpen)
            {
	            showingDrawPopupWarning = true;
            }
            else
            {
                definitionsOpen = !definitionsOpen;
                definitionScrollPos = Vector2.zero;

                if(checklistOpen == true)
                {
                    mainScriptReference.wheel.guiTexture.enabled = false;
                    mainScriptReference.joystick.renderer.enabled = false;
                }

                checklistOpen = false;
                PlayerPrefs.SetInt("_savedReviewChecklist", (checklistOpen == true) ? 1 : 0);
            }
		}

		GUI.enabled = defaultEnabledState;
		
		currXpos += btnWidth + spaceBetweenButtons;
		
        if((mockup_reviewPageMode != "button" && mockup_reviewPageMode != "index") || 
           (selectedSystemIndex != -1 && selectedSystemIndex != 8 && !referenceManager.freemiumMan().isPurchased()))
		{
			GUI.enabled = false;	
		}

		if (GUI.Button(new Rect(currXpos, (bottomBarHeight - btnHeight) / 2, btnWidth, btnHeight), "", "ReviewChecklistBtn"))
		{
            if(drawOpen)
            {
	            showingDrawPopupWarning = true;
            }
            else
            {
                if(exitingQuizPrompt == false)
                {
                    if(referenceManager.quizManager().showingFinalResults == false &&
                       (mockup_reviewPageMode.IndexOf("select_quiz") >= 0 || 
                        mockup_reviewPageMode.IndexOf("mc_quiz") >= 0))
                    {
                        exitingQuizPrompt = true;
                        exitingQuizFrom = "notecard";
                    }
                    else
                    {
                        showSystemsBox = false;
                        filmstripCurrentTime = -1;
                        definitionsOpen = false;
                        checklistOpen = !checklistOpen;
                        fixChecklistPosition = checklistOpen;
                    }
                }
            }
		}
		
		GUI.enabled = defaultEnabledState;

		currXpos += btnWidth + spaceBetweenButtons;

		if (GUI.Button(new Rect(currXpos, (bottomBarHeight - btnHeight) / 2, btnWidth, btnHeight), "", "MyNotecardsBtn"))
		{
            if(drawOpen)
            {
                showingDrawPopupWarning = true;
            }
            else
            {
                if(exitingQuizPrompt == false)
                {
                    if(referenceManager.quizManager().showingFinalResults == false &&
                       (mockup_reviewPageMode.IndexOf("select_quiz") >= 0 || 
                        mockup_reviewPageMode.IndexOf("mc_quiz") >= 0))
                    {
                        exitingQuizPrompt = true;
                        exitingQuizFrom = "notecard";
                    }
                    else
                    {
                        showSystemsBox = false;
                        movieThumb = null;

                        quizRecordSheet = false;
                        showQuizRecordFromMenu = false;
                        onLastQV = false;
                        checklistOpen = false;
                        readyForLastQV = false;

                        titleString = "My Notecards";

                        mockup_reviewPageMode = "notecard_menu";
                        referenceManager.notecardSaver().loadNotecardThumbs();

                        displayedImage = null;

                        mainScriptReference.shiftDown = false;

                        verticalScrollPos = Vector2.zero;
                        for(int i=0; i<systemScrollPos.Length; i++)
                        {
                            systemScrollPos[i] = Vector2.zero;
                        }

                        //turn off the 3D model

                        mainScriptReference.mainCamera.camera.cullingMask = 0;
                        mainScriptReference.mainCamera.light.cullingMask = 0;
                        GameObject.Find("Reflected light").light.cullingMask = 0;
                        GameObject.Find("Key light").light.cullingMask = 0;
                    }
                }
            }
		}
		
		currXpos += btnWidth + spaceBetweenButtons;

		if(mockup_reviewPageMode != "button")
		{
			GUI.enabled = false;
		}

		if (GUI.Button(new Rect(currXpos, (bottomBarHeight - btnHeight) / 2, btnWidth, btnHeight), "", "NotecardBtn"))
		{
            if(drawOpen)
            {
	            showingDrawPopupWarning = true;
            }
            else
            {
                drawOpen = true;
    			PlayerPrefs.SetString("_saveScreenString", "");

                referenceManager.telestrater().setActive(drawOpen);
                definitionsOpen = false;

                checklistOpen = false;

                lastScreenWidth = 0;
                lastScreenHeight = 0;
                lastHeight = 0;
                lastWidth = 0;

                referenceManager.telestrater().useMarker();

                mainScriptReference.wheel.guiTexture.enabled = false;
                mainScriptReference.joystick.renderer.enabled = false;
            }
		}
		
		GUI.enabled = defaultEnabledState;
		
		GUI.EndGroup();
		
		GUI.skin = homescreenSkin;
	}

    public virtual void drawReviewScreen()
    {
        GUI.skin = homescreenSkin;
        
        if (definitionsOpen)
        {
            if (!((Screen.height - Input.mousePosition.y) < definitionRect.y))
            {
                if (!((Screen.height - Input.mousePosition.y) > (definitionRect.y + definitionRect.height)))
                {
                    GUI.enabled = false;
                    GUI.color = new Color(1, 1, 1, 2);
                }
            }
        }
        
        if (onLastQV == true && readyForLastQV == true && checklistOpen == false && definitionsOpen == false && showingDrawPopupWarning == false)
        {
            float qvBtnWidth = 130 * guiModifier();
            float qvBtnSpacing = 20 * guiModifier();

            Rect qvBoxRect = new Rect();

            if (selectedSectionIndex + 1 >= ((lastSelectedChapterIndex != -1) ? selectedSystem.sections[lastSelectedChapterIndex].nodes.Count : selectedChapter.nodes.Count))
            {
                qvBoxRect = new Rect(sideWidth, Screen.height - (95 * guiModifier()) - bottomBarHeight, (qvBtnWidth * 2) + (qvBtnSpacing * 3), 95 * guiModifier());
            }
            else
            {
                qvBoxRect = new Rect(sideWidth, Screen.height - bottomBarHeight - (95 * guiModifier()), (qvBtnWidth * 3) + (qvBtnSpacing * 4), 95 * guiModifier());
            }

            lastQVRect = qvBoxRect;

            GUI.Window(6, new Rect(0, 0, Screen.width, Screen.height), drawLastQVBox, "", "Background");
            
            if (!((Input.mousePosition.x) < lastQVRect.x))
            {
                if (!((Input.mousePosition.x) > (lastQVRect.x + lastQVRect.width)))
                {
                    if (!((Screen.height - Input.mousePosition.y) < lastQVRect.y))
                    {
                        if (!((Screen.height - Input.mousePosition.y) > (lastQVRect.y + lastQVRect.height)))
                        {
                            GUI.enabled = false;
                            GUI.color = new Color(1, 1, 1, 2);
                        }
                    }
                }
            }
        }
        
        if (exitingQuizPrompt == true)
        {
            Rect popupRect = new Rect((Screen.width - 550 * guiModifier()) / 2, (Screen.height - topBarHeight - 110 * guiModifier()) / 2, 550 * guiModifier(), 110 * guiModifier());
            exitQuizRect = popupRect;
            GUI.Window(6, exitQuizRect, drawExitingQuizPrompt, "", "Background");
        }
        
        if (exitingQuizPrompt == true)
        {
            GUI.enabled = false;
            GUI.color = new Color(1, 1, 1, 2);
        }
        
        if(displayedImage == null &&
           movieAsset == null &&
           checklistOpen == false &&
           drawOpen == false &&
           showSearchResults == false &&
           showSearchAZIndex == false &&
           searchFlag == false &&
           stringTooSmall == false &&
           mockup_reviewPageMode != "toc" &&
           mockup_reviewPageMode != "system" &&
           mockup_reviewPageMode != "quiz_toc" &&
           mockup_reviewPageMode != "quiz_system" &&
           mockup_reviewPageMode != "search" &&
           mockup_reviewPageMode != "notecard_menu" &&
           mockup_reviewPageMode != "index")
        {
            joyToolsExplore();
        }
        
        if(GUI.enabled == false)
        {
            GUI.enabled = true;
            GUI.color = new Color(1, 1, 1, 1);
        }

        switch(mockup_reviewPageMode)
        {
        case "quiz_system": 
            {
                drawWindowBackground();
                drawQuizSystemSelection();
            } break;
        case "quiz": 
            {
                drawWindowBackground();
            } break;
        case "select_quiz":
            {
                drawWindowBackground();

                if(timelineManagerFunctionsReference.initialized == true && 
                   quizToLaunch == null)
                {
                    drawQuizQuestion();
                }
            } break;
        case "mc_quiz":
            {
                drawWindowBackground();
                drawMCQuizQuestion();
            } break;
        case "select_quiz_review":
            {
                if(timelineManagerFunctionsReference.initialized == true && 
                   quizToLaunch == null)
                {
                    drawQuizQuestion();
                }
                
                drawWindowBackground();
            } break;
        case "mc_quiz_review":
            {
                drawWindowBackground();
                drawMCQuizQuestion();
            } break;
        case "quiz_toc": 
            {
                drawTOC();
            } break;
        case "toc": 
            {
                drawTOC();
            } break;
        case "system": 
            {
                drawSystemSelection();
            } break;
        case "chapter": 
            {
                if(selectedSectionIndex >= 0)
                {
                    drawButtonSelection();
                }
                
                drawWindowBackground();
            } break;
        case "section":
            {
                if(selectedSectionIndex >= 0)
                {
                    drawButtonSelection();
                }
                
                drawWindowBackground();
            } break;
        case "button": 
            {
                drawWindowBackground();
                drawButtonSelection();
            } break;
        case "notecard_menu": 
            {
                drawNotecardMenu();
            } break;
        case "index":
            {
                drawIndexScreen();

                if(showSystemsBox)
                {
                    GUI.Window(11, new Rect(0, 0, Screen.width, Screen.height - topBarHeight - bottomBarHeight + 10 * guiModifier()), drawSystemsBox, "", "Background");
                }
            } break;
        case "search":
            {
                drawSearchScreen();
            } break;
        default: break;
        }
        
        if(currNotecardTex == null)
        {
            drawTopBar();
            
            if(!mockup_reviewPageMode.Contains("mc_quiz") && !mockup_reviewPageMode.Contains("select_quiz"))
            {
                drawBottomBar();
            }
        }
        
        if(mockup_reviewPageMode == "notecard_menu")
        {
            drawBlueNotification(blueNotificationString);
        }
        else
        {
            if(movieSpinner == 0)
            {
                drawSpinner();
            }
            
            if(referenceManager.telestrater().telestraterIsActive())
            {
                GUI.skin = referenceManager.telestrater().telestraterSkin;
                GUI.Box(referenceManager.telestrater().texturePosition, "", "TS_Overlay");
                GUI.skin = homescreenSkin;
            }
            
            drawBlueNotification(blueNotificationString);
            
            if(quizFlag == false && showSearchResults == false && showSearchAZIndex == false && searchFlag == false && stringTooSmall == false && onReviewScreen == false)
            {
                if(selectedSectionIndex > -1)
                {
                    drawSideButtons();
                }
            }
            
            if(checklistOpen)
            {
                if (mockup_reviewPageMode == "button")
                {
                    reviewCheckRect = new Rect(sideWidth, ((Screen.height - topBarHeight - bottomBarHeight) / 2) + topBarHeight, Screen.width - sideWidth, (Screen.height - topBarHeight - bottomBarHeight) / 2);
                }
                else
                {
                    reviewCheckRect = new Rect(0, ((Screen.height - topBarHeight - bottomBarHeight) / 2) + topBarHeight, Screen.width, (Screen.height - topBarHeight - bottomBarHeight) / 2);
                }
                
                GUI.Window(15, new Rect(0, 0, Screen.width, Screen.height), drawReviewChecklist, "", "Background");
            }
            
            if(definitionsOpen == true)
            {
                string definitionString = "";
				if(selectionFunctionsReference.lastSelectedObject != null)
				{
                    string structId = utilityFunctionsReference.getID(selectionFunctionsReference.lastSelectedObject.gameObject);
                    structId = structId.Replace("@", "");
                    if(systemLoadingBarReference.definitionsHash[structId] != null)
                    {
                        definitionString = (string) systemLoadingBarReference.definitionsHash[structId];
                    }
                    else
                    {
                        definitionString = "No definition available.";
                    }
				}
				else
				{
					definitionString = "Select a structure to view its definition.";
				}
				
                definitionHeight = (homescreenSkin.GetStyle("LabelChecklistBullet").CalcHeight(new GUIContent(definitionString), Screen.width - sideWidth - (40 * guiModifier()))) + (44 * guiModifier());
				definitionRect = new Rect(sideWidth, (Screen.height - currentBottomHeight) - Mathf.Min(200 * guiModifier(), definitionHeight), Screen.width - sideWidth, Mathf.Min(200 * guiModifier(), definitionHeight));

                drawDefinition(definitionRect);
            }
            
            if(mockup_reviewPageMode == "button" && displayedImage == null && movieThumb == null && definitionsOpen == false && drawOpen == false && checklistOpen == false)
            {
                if(tipsShowing == false)
                {
                    if(GUI.Button(new Rect(Screen.width - (45 * guiModifier()), topBarHeight + (20 * guiModifier()), 39 * guiModifier(), 39 * guiModifier()), "", "TipsBtn"))
                    {
                        tipsShowing = true;
                    }
                }
                else
                {
                    GUI.Window(18, new Rect(0, 0, Screen.width, Screen.height), (int id) => drawTips(), "", "Background");
                }
            }
            
            GUI.skin = vbSkin;
        }
    }
	
	public virtual void drawTips()
	{
		GUI.color = new Color(1, 1, 1, .5f);
		if(GUI.Button(new Rect(0, 0, Screen.width, Screen.height), "", "Background"))
		{
			tipsShowing = false;
		}

		GUI.Button(new Rect(sideWidth, topBarHeight, Screen.width - sideWidth, Screen.height - topBarHeight - bottomBarHeight), "", "WhiteBg");
		GUI.color = new Color(1, 1, 1, 1);

		float width = 765 * guiModifier();
		float height = 664 * guiModifier();
		float newWidth = width;
		float newHeight = height;

		if(newWidth > Screen.width - sideWidth)
		{
			newWidth = Screen.width - sideWidth;
			newHeight = height * ((newWidth * 1f) / (width * 1f));
		}

		if(newHeight > Screen.height - currentBottomHeight - topBarHeight)
		{
			newHeight = Screen.height - currentBottomHeight - topBarHeight;
			newWidth = width * ((newHeight * 1f) / (height * 1f));
		}

		GUI.Box(new Rect(sideWidth + (Screen.width - sideWidth - newWidth) / 2, topBarHeight + (Screen.height - currentBottomHeight - topBarHeight - newHeight) / 2, newWidth, newHeight), (usingiPad2() == true) ? (Texture2D)Resources.Load ("ipad/im_tips_overlay_en_sd") : (Texture2D)Resources.Load ("ipad/im_tips_overlay_en_hd"), "Background");
	}
	
    public virtual void drawExitingQuizPrompt(int windowID)
    {
        GUI.BeginGroup(new Rect(0, 0, exitQuizRect.width, exitQuizRect.height));
        
        Quiz chosenQuiz = referenceManager.quizManager().chosenQuiz;
        
        GUI.Box(new Rect(0, 0, exitQuizRect.width, 24 * guiModifier()), chosenQuiz.fullName, "DefinitionHeaderTab");
        GUI.Box(new Rect(0, 24 * guiModifier(), exitQuizRect.width, exitQuizRect.height - (24 * guiModifier())), "", "RoundDialogBox");
        
        GUI.Label(new Rect(10 * guiModifier(), (24 + 4) * guiModifier(), exitQuizRect.width - (20 * guiModifier()), 40 * guiModifier()), "Are you sure you want to exit the quiz? Any progress in the current quiz will be lost if you exit.", "BlueDialogText");
        
        if(GUI.Button(new Rect((exitQuizRect.width / 2) - (145 * guiModifier()), 70 * guiModifier(), 125 * guiModifier(), 24 * guiModifier()), "Exit Quiz", "GenericBlueBtn"))
        {
            exitingQuizPrompt = false;
            doExitQuiz(exitingQuizFrom);
        }
        
        if(GUI.Button(new Rect((exitQuizRect.width / 2) + (20 * guiModifier()), 70 * guiModifier(), 125 * guiModifier(), 24 * guiModifier()), "Continue Quiz", "GenericBlueBtn"))
        {
            exitingQuizPrompt = false;
        }
        
        GUI.EndGroup();
    }
}
