/*
 * Draws three full-screen immediate-mode Unity GUI menus for the partial guiMenu class, plus the
 * scrub bars they share. The menus are an index of content thumbnails for one chosen system, a
 * search result grid grouped by system, and a grid of saved notecards per system. Each menu nests
 * an outer vertical scroll view with one horizontal scroll view per row, and all three reuse the
 * per-row arrays systemScrollRect, systemScrollPos, systemScrollMax and systemScrollFadeTime, so
 * those arrays must hold an entry for every row drawn. Rows and thumbnails outside the visible
 * region are skipped, and each drawn row ends with drawHorizontalScrubber, whose bar fades out
 * based on the time stored in systemScrollFadeTime. These methods run on every GUI pass, so scroll
 * positions and the selected system carry between frames only through fields.
 */
using UnityEngine;

public partial class guiMenu : MonoBehaviour {
	
	
	
	/// <summary>
	/// Shows the thumbnails of one system, one row per section, under a scrollable bar of system
	/// abbreviations that switches the selected system.
	/// </summary>
	public virtual void  drawIndexScreen (){
		GUI.DrawTexture (new Rect(0,topBarHeight,Screen.width,Screen.height-topBarHeight-bottomBarHeight),Resources.Load("ipad/box_mynotecards_lighttile") as Texture);
		// On the first call it picks system 0 when the freemium content is purchased and index 8
		// otherwise, and sets the fullscreen targets so the first pass below scrolls to section 0
		// with no asset offset.
		if(selectedSystemIndex==-1){
			if(referenceManager.freemiumMan().isPurchased())
				selectedSystemIndex	=	0;
			else selectedSystemIndex	=	8;
				
			selectedSystem	=	systems[selectedSystemIndex];
			fixFullscreenBarPosition = true;
			targetSystemForFullscreen = 0;
			targetAssetForFullscreen = -1;
			recalculateChecks();
		}
		
		var i	=	selectedSystemIndex;
		
		var	sectionIndex	=	0;
		var nodeIndex	=	0;
		var localX	=	0.0f;
		var systemLabelHeight	=	50 * guiModifier();
		var systemLabelWidth	=	30 * guiModifier();
		var systemLabelFontSize	=	600 * guiModifier();
		var systemLabelHHeight	=	30 * guiModifier();
		var systemLabelFH	=	10 * guiModifier();
		var thumbWidth	=	155 * guiModifier();
		var thumbHeight	=	125 * guiModifier();
		var thumbHH	=	20 * guiModifier();
		var thumbWH	=	30 * guiModifier();
		var extraWidthAtScrollEnd	=	0 * guiModifier();
		var thumbSpacing	=	30 * guiModifier();
		var systemLabelStyle	=	"NotecardSystemText";
		var systemScrubberHeight	=	5 * guiModifier();
		// With guiModifier() at 1 a section row is 50 + 30 + 2*10 + 125 + 20 + 5 = 250 units tall;
		// every row offset and the visibility test below are multiples of this.
		var systemHeight	=	systemLabelHeight + systemLabelHHeight + systemLabelFH*2 + thumbHeight + thumbHH + systemScrubberHeight;
		
		var systemSelectorBarHeight	=	30 * guiModifier();
		systemNameScrollRect	=	new Rect(0, topBarHeight, Screen.width, systemSelectorBarHeight);
		
		var systemNameScrollMaxPos = 0.0f;
		// This first pass only measures: it sums each abbreviation's width plus a guiModifier()
		// gap to get the bar's content width, and while a fullscreen fix is pending it centres the
		// selected label. On a 1024-wide screen with 60-wide labels at modifier 1, j = 10 gives a
		// running sum of 671, so the scroll x becomes 671 - 512 - 30 = 129.
		for(var j = 0; j < systems.Count; j++){
			var width = GUI.skin.GetStyle("SystemTitleText").CalcSize(new GUIContent(systems[j].abbrev)).x;
			systemNameScrollMaxPos += width + guiModifier();
			if(fixFullscreenBarPosition && j == selectedSystemIndex){
				systemNameScrollPos.x = Mathf.Max(0, systemNameScrollMaxPos - Screen.width/2 - width/2);
			}
		}
		GUI.DrawTexture(systemNameScrollRect,Resources.Load("ipad/black") as Texture);
		 				
		// This value is negative when all labels fit inside the screen width.
		systemNameScrollMax	=	systemNameScrollMaxPos-Screen.width;
		systemNameScrollPos	=	GUI.BeginScrollView(systemNameScrollRect,systemNameScrollPos,new Rect(0,0,systemNameScrollMaxPos,systemSelectorBarHeight));
			
		localX	=	0;
		for(var j = 0; j < systems.Count; j++){
			var width2 = GUI.skin.GetStyle("SystemTitleText").CalcSize(new GUIContent(systems[j].abbrev)).x;
			
			// While the checklist is open, a drag is running, or the swipe's stop point lies over
			// this label, the button is drawn disabled so a swipe ending over it does not select
			// it. The matching test after the button turns GUI back on.
			if(checklistOpen || beingDragged || isInsideRect(referenceManager.menuSwipeController().getSwipeStopPos(),new Rect(systemNameScrollRect.x + localX - systemNameScrollPos.x,systemNameScrollRect.y + 20*guiModifier(),width2,30*guiModifier()))){
				GUI.enabled = false;
				GUI.color = new Color(1,1,1,2);
			}
			// Selecting another system resets the vertical scroll and every row's horizontal
			// scroll, then centres the tapped label. For example, localX 610 and width 60 on a
			// 1024 screen give 610 - 512 + 30.5 = 128.5.
			if(GUI.Button(new Rect(localX,0*guiModifier(),width2,30*guiModifier()),systems[j].abbrev,(selectedSystemIndex==j?"SystemTitleTextSelected":"SystemTitleText"))){
				selectedSystemIndex	=	j;
				selectedSystem	=	systems[selectedSystemIndex];
				verticalScrollPos = Vector2.zero;
				for(var yss = 0; yss < systemScrollPos.Length; yss++){
					systemScrollPos[yss] = Vector2.zero;
				}
				systemNameScrollPos.x	=	Mathf.Max(0,localX - Screen.width/2 + (width2 + guiModifier())/2);
				recalculateChecks();
			}
			if(checklistOpen || beingDragged || isInsideRect(referenceManager.menuSwipeController().getSwipeStopPos(),new Rect(systemNameScrollRect.x + localX - systemNameScrollPos.x,systemNameScrollRect.y + 20*guiModifier(),width2,30*guiModifier()))){
				GUI.enabled = true;
				GUI.color = new Color(1,1,1,1);
			}
			localX	+=	width2 + guiModifier();
		}
		
		GUI.EndScrollView();
		
		
		
		localX	=	0;
		i	=	selectedSystemIndex;		
		// Content width equals the screen width because the extra width is zero, so the outer view
		// only scrolls vertically; its height is one systemHeight per section.
		var yScrollMax = Screen.width-extraWidthAtScrollEnd;
		
		var yScrollSize	=	systems[i].sections.Count * systemHeight;
		var yScrollArea	=	Screen.height - topBarHeight - bottomBarHeight - systemSelectorBarHeight;
		
		verticalScrollRect	=	new Rect (0, topBarHeight + systemSelectorBarHeight, Screen.width, yScrollArea);				
		verticalScrollPos	=	GUI.BeginScrollView(verticalScrollRect, verticalScrollPos, new Rect(0, 0, yScrollMax, yScrollSize));

		// GUI.enabled and GUI.color are saved here and restored after the outer view closes,
		// because the drag disable below and the per-thumbnail toggles change them.
		var disableWhileDragging	=	GUI.enabled;
		var prevColor	=	GUI.color;
		
		if(beingDragged){
			GUI.enabled = false;
			GUI.color = new Color(1,1,1,2);
		}
		reviewSection section	=	null;
		for(sectionIndex = 0; sectionIndex < systems[i].sections.Count; sectionIndex++){
			section = systems[i].sections[sectionIndex];
			
			
			// A pending fullscreen fix scrolls to the target section once and then clears the
			// flag; with systemHeight 250 and target section 3 the view jumps to y 750. A target
			// asset also scrolls that row: asset 2 with a 185-unit stride gives x 373.
			if(fixFullscreenBarPosition && targetSystemForFullscreen == sectionIndex){				
				fixFullscreenBarPosition = false;
				verticalScrollPos.y	= systemHeight * sectionIndex;
				
				if(targetAssetForFullscreen != -1)
					systemScrollPos[sectionIndex].x = Mathf.Max(0, ((thumbSpacing + thumbWidth) * targetAssetForFullscreen)+3);
			}
			
			// Rows lying wholly above or below the viewport are skipped. Section 2 spans 500 to
			// 750, so it is skipped when the scroll y is over 750 or under 500 minus the viewport
			// height. Skipped rows keep their previous systemScrollRect and systemScrollPos
			// entries.
			if(systemHeight * (sectionIndex+1) < verticalScrollPos.y || systemHeight * sectionIndex > verticalScrollPos.y + yScrollArea)
				continue;
			GUI.Label(new Rect(systemLabelWidth,systemHeight*sectionIndex+systemLabelHeight,systemLabelFontSize,systemLabelHHeight),section.name,systemLabelStyle);
			
			var nCardsInRow	=	section.nodes.Count;
			// Row content width is one 185-unit stride per node plus a 30-unit margin on each side
			// at modifier 1, so 4 nodes give 800.
			var nLocalWidth	=	nCardsInRow * (thumbWidth + thumbSpacing) + thumbWH*2;
			var nLocalHeight	=	thumbHeight + thumbHH;
	
			// The row's scroll view starts 90 units below its section's top at modifier 1, which
			// is the label offset plus label height plus one gap.
			systemScrollRect[sectionIndex] = new Rect(0, systemHeight*sectionIndex+systemLabelHeight+systemLabelHHeight+systemLabelFH, Screen.width, nLocalHeight + systemLabelFH);
			systemScrollPos[sectionIndex]	=	GUI.BeginScrollView(systemScrollRect[sectionIndex],systemScrollPos[sectionIndex],new Rect(0,0,nLocalWidth,nLocalHeight));
			
			systemScrollMax[sectionIndex] = nLocalWidth;
			
			localX	=	thumbWH;
			nodeIndex	=	0;
			for(; nodeIndex < section.nodes.Count; nodeIndex++){
				var node	=	section.nodes[nodeIndex];
				
				// Thumbnails outside the row's visible span are skipped but still advance localX,
				// so node k always sits at 30 + 185k at modifier 1.
				if(localX + thumbWidth < systemScrollPos[sectionIndex].x || localX > systemScrollPos[sectionIndex].x+Screen.width){
					localX += thumbSpacing + thumbWidth;
					continue;
				}
				
				string currType	=	null;
				string currTarget	=	null;
				var currEnd	=	"";
				// A node whose name contains Multiple Choice Quiz borrows the type and target of
				// the section's first node for its picture; other quiz nodes use their own target
				// with a _quiz suffix. The AAAAA marker is removed from targets before they are
				// used in resource paths.
				currType	=	node.type;
				currTarget	=	node.target.Replace("AAAAA","");
				if(node.name.Contains("Multiple Choice Quiz")){
					currType	=	section.nodes[0].type;
					currTarget	=	section.nodes[0].target.Replace("AAAAA","");
				}else if(currType == "quizzes")currEnd = "_quiz";
				
				var origSkin	=	GUI.skin;
				GUI.skin = vbSkin;
				
				// The hit rect moves the thumbnail into screen space: outer view origin plus row
				// origin plus localX, minus both scroll offsets.
				if(checklistOpen || isInsideRect(referenceManager.menuSwipeController().getSwipeStopPos(),new Rect(verticalScrollRect.x + systemScrollRect[sectionIndex].x + localX - systemScrollPos[sectionIndex].x,verticalScrollRect.y + systemScrollRect[sectionIndex].y - verticalScrollPos.y,thumbWidth,thumbHeight + thumbHH))){
					GUI.enabled = false;
					GUI.color = new Color(1,1,1,2);
				}

				// Loads a 256-unit square picture from Resources under quickviews, or
				// quickviews_hd when usingiPad2() is false. The picture is centred on the 155-wide
				// thumbnail, so at modifier 1 it starts 50.5 units left of localX.
				GUI.DrawTexture(new Rect(localX - (256 * guiModifier() - thumbWidth)/2,0,256*guiModifier(),256*guiModifier()),Resources.Load("quickviews" + (!usingiPad2()?"_hd":"") + "/large/"+currType+"/"+currTarget+currEnd) as Texture);
				if(GUI.Button(new Rect(localX,0,thumbWidth,thumbHeight + thumbHH),node.name,"QuickviewsThumb")){
					// Content with dlc -1 opens for everyone; any other content needs
					// isPurchased(), and otherwise a tap opens the in-app purchase for that dlc.
					if(systems[i].dlc == -1 || referenceManager.freemiumMan().isPurchased()){
						// Clearing the fullscreen targets stops a later index pass from scrolling
						// back to this position.
						targetSystemForFullscreen = -1;
						targetAssetForFullscreen = -1;
						removeIndexThumbs();
						if(node.type != "quizzes")
							setDisplayFromIndexedObject(new indexedObject(node.type,section.name,node.name,node.target,systems[i].name,"",systems[i].dlc));
						else{
							// Quiz nodes bypass setDisplayFromIndexedObject. This branch resets
							// display state, finds the quiz, prepares it and leaves the review
							// screen.
							displayedImage = null;	
							checklistOpen = false;
							onLastQV = false;
							quizFlag = true;
							mainScriptReference.shiftDown = false;
							
							Quiz currQuiz	=	null;
							// Looks for the quiz whose shortName equals node.target inside the
							// quiz chapter whose name matches the selected system; the break ends
							// only the inner loop. currQuiz is used below without a check, so
							// every quiz node's target must match such a quiz.
							for(var n = 0; n < referenceManager.quizManager().chapters.Count; n++)
								if(referenceManager.quizManager().chapters[n].name==systems[selectedSystemIndex].name){
									for(var quizNum = 0;quizNum < referenceManager.quizManager().chapters[n].quizzes.Count;quizNum++){
										if(referenceManager.quizManager().chapters[n].quizzes[quizNum].shortName == node.target){
												currQuiz	=	referenceManager.quizManager().chapters[n].quizzes[quizNum];
												
												selectedQuizSystem	=	referenceManager.quizManager().chapters[n];
												selectedQuizSystemIndex	=	n;
												selectedQuizIndex	=	quizNum;
												break;
										}
									}
								}
								
							currentBottomHeight	=	filmstripTabHeight + filmstripHeight + bottomBarHeight;
							filmstripCurrentTime	=	-1;
							lastScreenWidth	=	0;
							lastScreenHeight	=	0;
							lastHeight		=	0;
							lastWidth		=	0;
							
							// MC quizzes start at once through the quiz manager. Any other type is
							// stored in quizToLaunch with select_quiz_review mode instead of being
							// started here.
							if(currQuiz.type == "MC"){
								mockup_reviewPageMode = "mc_quiz_review";
								referenceManager.quizManager().startQuiz(currQuiz);
							}else{
								// When the timeline manager is not initialized, any existing
								// component object is deselected and destroyed, the scene is
								// marked unloaded and a load code is stored in PlayerPrefs under
								// _load_content.
								if(!timelineManagerFunctionsReference.initialized){
									if(GameObject.Find("component")){
										selectionFunctionsReference.deselectAll("placeholder");
										Destroy(GameObject.Find("component"));
									}
									loadedCurrentScene	=	false;
									PlayerPrefs.SetInt("_load_content",26);
								}else{
									// Otherwise a different load code is stored only when the
									// quiz's gender differs from the current one.
									if(!currQuiz.isMale && mainScriptReference.gender != "female")
										PlayerPrefs.SetInt("_load_content",22);
									else if(currQuiz.isMale && mainScriptReference.gender != "male")
										PlayerPrefs.SetInt("_load_content",23);
									// The extra scene is swapped only when the quiz names a
									// different one; an empty name just destroys the current extra
									// scenes.
									if(currExtraScene != currQuiz.scene){
										destroyExtraScenes();
										currExtraScene = currQuiz.scene;
										if(currExtraScene != "")
											loadExtraScene(currExtraScene);
									}
								}
								
								
								mockup_reviewPageMode = "select_quiz_review";
								quizToLaunch = currQuiz;
								// The wheel texture and joystick renderer stay hidden while the
								// quiz is pending.
								mainScriptReference.wheel.guiTexture.enabled = false;
								mainScriptReference.joystick.renderer.enabled = false;
							}
							// Show Tips if hasn't gone through this quiz before
							if(!hasQuizShownTips && currQuiz.type != "MC"){
								 // hasQuizShownTips is one flag shared by all quizzes, so only the
								 // first non-MC quiz launched sets tipsShowing to false.
								 tipsShowing = false;
								 hasQuizShownTips = true;
							}
							
							
							// Records the section and node index of the tapped quiz and clears the
							// last selected indices. It then saves review quiz state for system i
							// and takes the quiz's full name as the title before leaving the
							// screen.
							selectedChapter= section;
							lastSelectedChapterIndex = -1;
							lastSelectedSectionIndex = -1;
							selectedChapterIndex = sectionIndex;
							selectedSectionIndex = nodeIndex;
							saveReviewQuizState(i);
							titleString = currQuiz.fullName;
							
							leaveReviewScreen();
						}
					}else openInAppPurchase(systems[i].dlc);
				}
				if(checklistOpen || isInsideRect(referenceManager.menuSwipeController().getSwipeStopPos(),new Rect(verticalScrollRect.x + systemScrollRect[sectionIndex].x + localX - systemScrollPos[sectionIndex].x,verticalScrollRect.y + systemScrollRect[sectionIndex].y - verticalScrollPos.y,thumbWidth,thumbHeight + thumbHH))){
					GUI.enabled = true;
					GUI.color = new Color(1,1,1,1);
				}
				
				// Four one-unit strips along the left, top, right and bottom edges form the
				// thumbnail's border, drawn over the button.
				var stripedSelectedBorderTex	=	Resources.Load("ipad/grey_border") as Texture2D;
				GUI.DrawTexture(new Rect(localX,0,guiModifier(),thumbHeight),stripedSelectedBorderTex);
				GUI.DrawTexture(new Rect(localX,0,thumbWidth,guiModifier()),stripedSelectedBorderTex);
				GUI.DrawTexture(new Rect(localX+thumbWidth-guiModifier(),0,guiModifier(),thumbHeight),stripedSelectedBorderTex);
				GUI.DrawTexture(new Rect(localX,thumbHeight-guiModifier(),thumbWidth,guiModifier()),stripedSelectedBorderTex);
				
				// The skin is restored before the type and lock boxes, so their styles come from
				// the original skin rather than vbSkin.
				GUI.skin = origSkin;
				// A 20-unit strip inside the thumbnail's bottom edge gets a style per node type.
				// Types other than movie, image and view, quizzes included, get no strip.
				var typeSprite	=	new Rect(localX+guiModifier(),thumbHeight-20*guiModifier(),thumbWidth - 2*guiModifier(),20*guiModifier());
				switch(node.type){
					case "movie":
						GUI.Box(typeSprite,"","ButtonMaskMovie");
						break;
					case "image":
						GUI.Box(typeSprite,"","ButtonMaskImage");
						break;
					case "view":
						GUI.Box(typeSprite,"","ButtonMaskQuickview");
						break;
				}
				
				// Locked content gets a 51-unit badge in the top-left corner, using the same
				// purchase test as the tap handler.
				if(systems[i].dlc > -1 && !referenceManager.freemiumMan().isPurchased())
					GUI.Box(new Rect(localX,0,51*guiModifier(),51*guiModifier()),"","LockedView");
				localX += thumbSpacing + thumbWidth;
			}

			GUI.EndScrollView();
			
			// The scrubber sits just under the row and fills the extra height that systemHeight
			// reserves for it.
			drawHorizontalScrubber(new Rect(systemScrollRect[sectionIndex].x, systemScrollRect[sectionIndex].y + systemScrollRect[sectionIndex].height, systemScrollRect[sectionIndex].width, systemScrubberHeight),systemScrollPos[sectionIndex].x,nLocalWidth,systemScrollFadeTime[sectionIndex]);
		}
		
		GUI.EndScrollView();
		
		GUI.enabled = disableWhileDragging;
		GUI.color = prevColor;
	}
	
	/// <summary>
	/// Draws search results as rows, one per entry of searchSortedBySystem, where each entry is a
	/// list of indexedObject for one system. The layout matches the index screen, but there is no
	/// system bar and systemHeight leaves out the scrubber height, giving 245 at modifier 1.
	/// </summary>
	public virtual void drawSearchScreen (){
		GUI.DrawTexture (new Rect(0,topBarHeight,Screen.width,Screen.height-topBarHeight-bottomBarHeight),Resources.Load("ipad/box_mynotecards_lighttile") as Texture);
		
		
		var localX	=	0.0f;
		var systemLabelHeight	=	50 * guiModifier();
		var systemLabelWidth	=	30 * guiModifier();
		var systemLabelFontSize	=	600 * guiModifier();
		var systemLabelHHeight	=	30 * guiModifier();
		var systemLabelFH	=	10 * guiModifier();
		var thumbWidth	=	155 * guiModifier();
		var thumbHeight	=	125 * guiModifier();
		var thumbHH	=	20 * guiModifier();
		var thumbWH	=	30 * guiModifier();
		var extraWidthAtScrollEnd	=	0 * guiModifier();
		var thumbSpacing	=	30 * guiModifier();
		var systemLabelStyle	=	"NotecardSystemText";
		var systemHeight	=	systemLabelHeight + systemLabelHHeight + systemLabelFH*2 + thumbHeight + thumbHH;
		
		
		var localWidth = Screen.width-extraWidthAtScrollEnd;
		var localHeight = searchSortedBySystem.length * systemHeight;
		
		var disableWhileDragging	=	GUI.enabled;
		var prevColor	=	GUI.color;
		
		if(beingDragged){
			GUI.enabled = false;
			GUI.color = new Color(1,1,1,2);
		}
		
		verticalScrollRect	=	new Rect(0, topBarHeight, Screen.width, Screen.height-topBarHeight-bottomBarHeight);
		verticalScrollPos	=	GUI.BeginScrollView(verticalScrollRect, verticalScrollPos, new Rect(0, 0, localWidth, localHeight));
		
		for(var vertScroller = 0; vertScroller < searchSortedBySystem.length; vertScroller++){
			// This uses the same culling as the index screen, measured against the full viewport
			// height.
			if(systemHeight * (vertScroller+1) < verticalScrollPos.y || systemHeight * vertScroller > verticalScrollPos.y + verticalScrollRect.height)
				continue;
			// The row title comes from the list's first item, so each list must hold at least one
			// item.
			var currSystem	=	searchSortedBySystem[vertScroller] as System.Collections.Generic.List<indexedObject>;
			
			GUI.Label(new Rect(systemLabelWidth,systemHeight*vertScroller+systemLabelHeight,systemLabelFontSize,systemLabelHHeight),currSystem[0].systemName,systemLabelStyle);
			
			var nCardsInRow	=	currSystem.Count;
			var nLocalWidth	=	nCardsInRow * (thumbWidth + thumbSpacing) + thumbWH*2;
			var nLocalHeight	=	thumbHeight + thumbHH;
	
			systemScrollRect[vertScroller] = new Rect(0, systemHeight*vertScroller+systemLabelHeight+systemLabelHHeight+systemLabelFH, Screen.width, nLocalHeight + systemLabelFH);
			systemScrollPos[vertScroller]	=	GUI.BeginScrollView(systemScrollRect[vertScroller],systemScrollPos[vertScroller],new Rect(0,0,nLocalWidth,nLocalHeight));
			
			systemScrollMax[vertScroller] = nLocalWidth;
			
			localX	=	thumbWH;
			for(var i = 0;i < currSystem.Count;i++){
				if(localX + thumbWidth < systemScrollPos[vertScroller].x || localX > systemScrollPos[vertScroller].x+Screen.width){
					localX += thumbSpacing + thumbWidth;
					continue;
				}
				var currObj	=	currSystem[i] as indexedObject;
				
				var origSkin	=	GUI.skin;
				GUI.skin = vbSkin;
				// Drawn disabled while the swipe's stop point lies over this thumbnail in screen
				// space; the test after the button turns GUI back on.
				if(isInsideRect(referenceManager.menuSwipeController().getSwipeStopPos(),new Rect(verticalScrollRect.x + systemScrollRect[vertScroller].x + localX - systemScrollPos[vertScroller].x,verticalScrollRect.y + systemScrollRect[vertScroller].y - verticalScrollPos.y,thumbWidth,thumbHeight + thumbHH))){
					GUI.enabled = false;
					GUI.color = new Color(1,1,1,2);
				}
				GUI.DrawTexture(new Rect(localX - (256 * guiModifier() - thumbWidth)/2,0,256*guiModifier(),256*guiModifier()),Resources.Load("quickviews" + (!usingiPad2()?"_hd":"") + "/large/"+currObj.type+"/"+currObj.target.Replace("AAAAA","")) as Texture);
				if(GUI.Button(new Rect(localX,0,thumbWidth,thumbHeight + thumbHH),currObj.displayName,"QuickviewsThumb")){
					// Search items carry their own dlc, so the purchase check uses currObj.dlc
					// rather than a system's.
					if(currObj.dlc == -1 || referenceManager.freemiumMan().isPurchased())
						setDisplayFromIndexedObject(currObj);
					else openInAppPurchase(currObj.dlc);
				}
				if(isInsideRect(referenceManager.menuSwipeController().getSwipeStopPos(),new Rect(verticalScrollRect.x + systemScrollRect[vertScroller].x + localX - systemScrollPos[vertScroller].x,verticalScrollRect.y + systemScrollRect[vertScroller].y - verticalScrollPos.y,thumbWidth,thumbHeight + thumbHH))){
					GUI.enabled = true;
					GUI.color = new Color(1,1,1,1);
				}
				
				var stripedSelectedBorderTex	=	Resources.Load("ipad/grey_border") as Texture2D;
				GUI.DrawTexture(new Rect(localX,0,guiModifier(),thumbHeight),stripedSelectedBorderTex);
				GUI.DrawTexture(new Rect(localX,0,thumbWidth,guiModifier()),stripedSelectedBorderTex);
				GUI.DrawTexture(new Rect(localX+thumbWidth-guiModifier(),0,guiModifier(),thumbHeight),stripedSelectedBorderTex);
				GUI.DrawTexture(new Rect(localX,thumbHeight-guiModifier(),thumbWidth,guiModifier()),stripedSelectedBorderTex);
				
				GUI.skin = origSkin;
				
				var typeSprite	=	new Rect(localX+guiModifier(),thumbHeight-20*guiModifier(),thumbWidth - 2*guiModifier(),20*guiModifier());
				switch(currObj.type){
					case "movie":
						GUI.Box(typeSprite,"","ButtonMaskMovie");
						break;
					case "image":
						GUI.Box(typeSprite,"","ButtonMaskImage");
						break;
					case "view":
						GUI.Box(typeSprite,"","ButtonMaskQuickview");
						break;
				}
				
				if(currObj.dlc > -1 && !referenceManager.freemiumMan().isPurchased())
					GUI.Box(new Rect(localX,0,51*guiModifier(),51*guiModifier()),"","LockedView");
				
				localX += thumbSpacing + thumbWidth;
			}
			
			GUI.EndScrollView();
			// Each row's scrubber is 5 units tall at modifier 1 and reads that row's fade time.
			drawHorizontalScrubber(new Rect(systemScrollRect[vertScroller].x, systemScrollRect[vertScroller].y + systemScrollRect[vertScroller].height, systemScrollRect[vertScroller].width, 5*guiModifier()),systemScrollPos[vertScroller].x,nLocalWidth,systemScrollFadeTime[vertScroller]);
		}
		GUI.EndScrollView();
		
		GUI.enabled = disableWhileDragging;
		GUI.color = prevColor;
	}
	
	/// <summary>
	/// Shows a single notecard when currNotecardTex is set; otherwise it draws one row per system
	/// listing its saved notecards, followed by five blank slots. Tapping a notecard fills
	/// currNotecardTex, so the next pass switches to drawNotecardScreen.
	/// </summary>
	public virtual void drawNotecardMenu (){
		
		if(currNotecardTex)drawNotecardScreen ();
		else{
			GUI.DrawTexture (new Rect(0,topBarHeight,Screen.width,Screen.height-topBarHeight-bottomBarHeight),Resources.Load("ipad/box_mynotecards_lighttile") as Texture);
			
			// Unlike the index screen, the default here is always system 0, with no purchase
			// check.
			if(selectedSystemIndex==-1){
				selectedSystemIndex	=	0;
				selectedSystem	=	systems[0];
			}
			
			var localX	=	0.0f;
			var systemLabelHeight	=	50 * guiModifier();
			var systemLabelWidth	=	30 * guiModifier();
			var systemLabelFontSize	=	600 * guiModifier();
			var systemLabelHHeight	=	30 * guiModifier();
			var systemLabelFH	=	10 * guiModifier();
			var thumbWidth	=	155 * guiModifier();
			var thumbHeight	=	125 * guiModifier();
			var thumbHH	=	20 * guiModifier();
			var thumbWH	=	30 * guiModifier();
			var extraWidthAtScrollEnd	=	0 * guiModifier();
			var thumbSpacing	=	30 * guiModifier();
			// currentNotecard counts the real notecards drawn in this pass. It is not reset per
			// system, so it runs across all rows and is the value passed to removeNotecard and
			// editNotecardIndex.
			var currentNotecard	=	0;
			var labelSW	=	20 * guiModifier();
			
			var systemHeight	=	systemLabelHeight + systemLabelHHeight + systemLabelFH*2 + thumbHeight + thumbHH;
			
			var localWidth = Screen.width-extraWidthAtScrollEnd;
			var localHeight = systems.Count * systemHeight;
			
			verticalScrollRect	=	new Rect(0, topBarHeight, Screen.width, Screen.height - topBarHeight - bottomBarHeight);
			verticalScrollPos	=	GUI.BeginScrollView(verticalScrollRect, verticalScrollPos, new Rect(0, 0, localWidth, localHeight));

			var disableWhileDragging	=	GUI.enabled;
			var prevColor	=	GUI.color;
			
			if(beingDragged){
				GUI.enabled = false;
				GUI.color = new Color(1,1,1,2);
			}
			
			for(var yi = 0; yi < systems.Count; yi++){
				// Unlike the index screen, this also clears targetSystemForFullscreen after
				// scrolling to the target system.
				if(fixFullscreenBarPosition && targetSystemForFullscreen == yi){				
					fixFullscreenBarPosition = false;
					targetSystemForFullscreen = -1;
					verticalScrollPos.y	= systemHeight * yi;
				}	
				var section	=	systems[yi];
				
				
				GUI.Label(new Rect(systemLabelWidth,systemHeight*yi+systemLabelHeight,systemLabelFontSize,systemLabelHHeight),section.fullName,"NotecardSystemText");

				// The list holds indexes into notecardList for the notecards saved under this
				// system's name.
				var notecardsInSection	=	referenceManager.notecardSaver().getNotecardsForSystem(section.name) as System.Collections.Generic.List<int>;
		
				// Row width counts five extra blank slots, so 3 notecards give (3 + 5) * 185 + 60
				// = 1540 at modifier 1. Row height adds half of labelSW so the minus button, which
				// sits half above the thumbnail, fits inside.
				var sectionWidth	=	(notecardsInSection.Count + 5) * (thumbWidth + thumbSpacing) + thumbWH*2;
				var sectionHeight	=	thumbHeight + thumbHH + systemLabelFH + extraWidthAtScrollEnd + labelSW/2;
		
				// The row rect is raised by labelSW/2 and thumbnails are drawn labelSW/2 down,
				// which leaves the top band for the minus button at y 0.
				systemScrollRect[yi] = new Rect(0, systemHeight*yi+systemLabelHeight+systemLabelHHeight+systemLabelFH-labelSW/2, Screen.width, sectionHeight);
				systemScrollPos[yi] = GUI.BeginScrollView(systemScrollRect[yi],systemScrollPos[yi],new Rect(0,0,sectionWidth,sectionHeight));
			
				systemScrollMax[yi] = sectionWidth;
				
				localX	=	thumbWH;
				for(var xi = 0; xi < notecardsInSection.Count+5; xi++){
					// Slots past the last notecard only draw a blank picture; they have no button
					// and do not advance currentNotecard.
					if(xi >= notecardsInSection.Count){
						GUI.DrawTexture(new Rect(localX,labelSW/2,thumbWidth,thumbHeight),Resources.Load("ipad/BlankView") as Texture);
					}else{
						var currNotecard	=	referenceManager.notecardSaver().notecardList[notecardsInSection[xi]] as CustomNotecard;
						
						var origSkin	=	GUI.skin;
						GUI.skin = vbSkin;
						// The hit rect adds labelSW/2 to match the lowered thumbnail.
						if(isInsideRect(referenceManager.menuSwipeController().getSwipeStopPos(),new Rect(verticalScrollRect.x + systemScrollRect[yi].x + localX - systemScrollPos[yi].x,verticalScrollRect.y + systemScrollRect[yi].y + labelSW/2 - verticalScrollPos.y,thumbWidth,thumbHeight + thumbHH))){
							GUI.enabled = false;
							GUI.color = new Color(1,1,1,2);
						}
						GUI.DrawTexture(new Rect(localX,labelSW/2,thumbWidth,thumbHeight),currNotecard.thumb);
		
						// In edit mode the minus button removes a notecard and ends editing, and a
						// tap on the thumbnail edits its title instead of opening it.
						if(editingNotecards){
							if(GUI.Button(new Rect(localX - labelSW/2,0,labelSW,labelSW),"","MinusButton")){
								// Taps are ignored while the on-screen keyboard is active.
								if(keyboard == null || !keyboard.active){
									referenceManager.notecardSaver().removeNotecard(currentNotecard);
									editingNotecards = false;
								}
							}
							var label	=	currNotecard.actualName;
							if(GUI.Button(new Rect(localX,labelSW/2,thumbWidth,thumbHeight + thumbHH),label,"QuickviewsThumb")){
								if(keyboard == null || !keyboard.active){
									// Opens the touch keyboard prefilled with the current name and
									// records the system, slot and notecard index that the title
									// edit applies to.
									keyboard = TouchScreenKeyboard.Open(label,TouchScreenKeyboardType.Default,false,false,false,false,"Type the notecard title here.");
									editNotecardSystem	=	yi;
									editNotecardSection	=	xi;
									editNotecardIndex	=	currentNotecard;
									editNotecardTitle = true;
								}
							}
						}else{
							if(GUI.Button(new Rect(localX,labelSW/2,thumbWidth,thumbHeight + thumbHH),currNotecard.actualName,"QuickviewsThumb")){
								// Loads the full notecard image and calls unloadNotecardThumbs
								// once the single notecard view takes over.
								this.currNotecard	=	currNotecard;
								currNotecardTex	=	referenceManager.notecardSaver().loadNotecardImage(currNotecard);
								referenceManager.notecardSaver().unloadNotecardThumbs();
							}
						}
						if(isInsideRect(referenceManager.menuSwipeController().getSwipeStopPos(),new Rect(verticalScrollRect.x + systemScrollRect[yi].x + localX - systemScrollPos[yi].x,verticalScrollRect.y + systemScrollRect[yi].y + labelSW/2 - verticalScrollPos.y,thumbWidth,thumbHeight + thumbHH))){
							GUI.enabled = true;
							GUI.color = new Color(1,1,1,1);
						}
						GUI.skin = origSkin;
						currentNotecard++;
					}
					localX += thumbSpacing + thumbWidth;
				}
				
				GUI.EndScrollView();
				drawHorizontalScrubber(new Rect(systemScrollRect[yi].x, systemScrollRect[yi].y + systemScrollRect[yi].height, systemScrollRect[yi].width, 5*guiModifier()),systemScrollPos[yi].x,sectionWidth,systemScrollFadeTime[yi]);
			}
			GUI.EndScrollView();
			
			GUI.enabled = disableWhileDragging;
			GUI.color = prevColor;
		}
	}

	/// <summary>
	/// Draws a thin horizontal thumb showing where a scrolled row is. Nothing is drawn once more
	/// than maxFadeTime has passed since fade, or when the content fits the rect. The thumb is
	/// fully opaque for the first two thirds of maxFadeTime and then fades linearly; with
	/// maxFadeTime 3, at 2.5 s the alpha is scaled by 1 - 0.5 * 0.5 = 0.75.
	/// </summary>
	public virtual void drawHorizontalScrubber (Rect targetRect, float pos, float maxPos, float fade){
		if(Time.time - fade > maxFadeTime || maxPos <= targetRect.width)return;
		var inOut	=	Time.time - fade >= maxFadeTime*2/3? 1.0f - (Time.time - fade - maxFadeTime*2/3) * (1/(maxFadeTime*2/3)):1.0f;
		
		// The caller's skin and colour are saved and restored, so the fade does not leak into
		// later drawing.
		var origSkin	=	GUI.skin;
		GUI.skin = homescreenSkin;
		var origColor	=	GUI.color;
		GUI.color = new Color(1,1,1,origColor.a*inOut);
		
		GUI.BeginGroup(targetRect);
			
		// Thumb position and length scale by the rect width over the content width: pos 200,
		// content 800 and width 400 give a thumb at 100 that is 200 long.
		var pnt = (pos*(targetRect.width))/maxPos;
		var psz = (targetRect.width*(targetRect.width))/maxPos;
		
		GUI.Box(new Rect(pnt,0,psz,targetRect.height),"","ScrubberHorizontal");
		
		GUI.EndGroup();
		
		GUI.skin = origSkin;
		GUI.color = origColor;
	}
	
	/// <summary>
	/// Works like drawHorizontalScrubber but along the rect's height, with the same timing and fade
	/// rules and the ScrubberVertical style.
	/// </summary>
	public virtual void drawVerticalScrubber (Rect targetRect, float pos, float maxPos, float fade){
		if(Time.time - fade > maxFadeTime || maxPos <= targetRect.height)return;
		var inOut	=	Time.time - fade >= maxFadeTime*2/3? 1.0f - (Time.time - fade - maxFadeTime*2/3) * (1/(maxFadeTime*2/3)):1.0f;
		
		var origSkin	=	GUI.skin;
		GUI.skin = homescreenSkin;
		var origColor	=	GUI.color;
		GUI.color = new Color(1,1,1,origColor.a*inOut);
		
		GUI.BeginGroup(targetRect);
		
		var pnt = (pos*(targetRect.height))/maxPos;
		var psz = (targetRect.height*(targetRect.height))/maxPos;
		
		GUI.Box(new Rect(0,pnt,targetRect.width,psz),"","ScrubberVertical");
		
		GUI.EndGroup();
		
		GUI.skin = origSkin;
		GUI.color = origColor;
	
	}
}
