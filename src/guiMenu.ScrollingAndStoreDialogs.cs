/*
 * Routes touch-driven scrolling to the panel under the finger, and draws small modal message
 * windows for quitting and for store outcomes. touchingScroll classifies the current pointer as
 * vertical, horizontal, default or none, and latches scrollBeingTouched to the first horizontal
 * strip it finds. incrementHorizontalScroll then moves only that latched strip, or any strip under
 * the finger while swiping is true. Both increment methods flip the incoming y to the top-left
 * origin used by the GUI rects, and most of the positions they move also get a fade-time field
 * stamped with Time.time. Each dialog button quits the application or resets a field or a
 * PlayerPrefs key.
 */
using UnityEngine;


public partial class guiMenu : MonoBehaviour
{
	
	///////////////
	// *SCROLLING
	///////////////
		
	// incrementVerticalScroll() furthers the position of any UI element that
	// the current TouchCoordinates object is in contact with
	public virtual void incrementVerticalScroll( float distance, Vector2 startPos )
	{
		// Input y grows upward from the bottom while GUI rects grow downward from the top; e.g. on
		// an 800-pixel-high screen a touch at y=100 becomes 700.
		startPos.y = Screen.height - startPos.y;
		
		// Only the first open panel in this chain scrolls: checklist, then answer sheet, then the
		// list modes, then definitions. The side button list is tested separately below, so it can
		// scroll in the same call.
		if( checklistOpen )
		{
			// The checklist scroll area is the lower half of the band between the top bar and the
			// current bottom area, right of the side column; e.g. height 800, top bar 60 and
			// bottom 140 give a 300-high rect starting at y=360.
			if( isInsideRect( startPos, new Rect( sideWidth,
			                                      (Screen.height - topBarHeight - currentBottomHeight) /2 + topBarHeight,
			                                      Screen.width - sideWidth,
			                                      (Screen.height - topBarHeight - currentBottomHeight) /2 )) )
			{
				checkScrollPos.y = checkScrollPos.y + distance;
			}
		}
		else if( showingAnswerSheet )
		{
			if( isInsideRect( startPos, quizAnswerRect ) )
			{
				quizResultsScrollPos.y = quizResultsScrollPos.y + distance;
				quizResultsScrollFadeTime = Time.time;
			}
		}
		else if( mockup_reviewPageMode == "index" || mockup_reviewPageMode == "search" ||
		        mockup_reviewPageMode == "notecard_menu" || mockup_reviewPageMode == "quiz_system" )
		{
			// Touches that start on the top or bottom bar are ignored, so a drag there does not
			// move the list.
			if( isInsideRect( startPos, new Rect(0, 0, Screen.width, topBarHeight) ) ||
			    isInsideRect( startPos, new Rect(0, Screen.height - bottomBarHeight, Screen.width, bottomBarHeight) ) )
				return;
			
			verticalScrollPos.y = verticalScrollPos.y + distance;
		}
		else if( definitionsOpen )
		{
			if( isInsideRect( startPos, definitionRect ) )
			{
				definitionScrollPos.y = definitionScrollPos.y + distance;
				definitionScrollFadeTime = Time.time;
			}
		}
		
		if( mockup_reviewPageMode == "button" )
		{
			if( isInsideRect( startPos, sideBtnScrollRect ) )
			{
				sideBtnScrollPos.y = sideBtnScrollPos.y + distance;
				sideBtnScrollFadeTime = Time.time;
			}
		}
	}
	
	
	// incrementHorizontalScroll() furthers the position a UI element with a
	// horizontal scrollbar relative to the distance value and the current scroll position
	public virtual void incrementHorizontalScroll( float distance, Vector2 startPos, bool swiping )
	{
		// Horizontal gestures are ignored entirely while the checklist is open, before any
		// hit-testing or y flip.
		if( checklistOpen )
			return;
		
		startPos.y = Screen.height - startPos.y;
		
		if( mockup_reviewPageMode == "index" || mockup_reviewPageMode == "search" ||
		   mockup_reviewPageMode == "notecard_menu" || mockup_reviewPageMode == "quiz_system" )
		{
			if( isInsideRect( startPos, new Rect(0, 0, Screen.width, topBarHeight) ) ||
			    isInsideRect( startPos, new Rect(0, Screen.height - bottomBarHeight, Screen.width, bottomBarHeight) ) )
				return;
			
			// The system-name strip is handled first and returns, so a touch over it never reaches
			// the per-system rows.
			if( scrollBeingTouched == "systemNameScrollRect" || swiping )
			{
				if( isInsideRect( startPos, systemNameScrollRect ) )
				{
					systemNameScrollPos.x = systemNameScrollPos.x - distance;
					
					// This strip is not clamped; leaving 0..systemNameScrollMax only ends the
					// active swipe and leaves the overshoot in place.
					if( systemNameScrollPos.x < 0 || systemNameScrollPos.x > systemNameScrollMax )
						referenceManager.menuSwipeController().stopSwipe();
					
					systemNameScrollFadeTime = Time.time;
					return;
				}
			}
			
			// Rows are checked when any strip is latched or a swipe is active; the break ends the
			// loop at the first row that contains the touch.
			if( scrollBeingTouched != string.Empty || swiping )
			{
				for( int i = 0; i < systemScrollRect.Length; i++ )
				{
					// Row rects are stored relative to the vertical list, so they are shifted by
					// the list origin and moved up by verticalScrollPos.y to follow its scroll.
					Rect scrollRect = new Rect(  verticalScrollRect.x + systemScrollRect[i].x,
						                               verticalScrollRect.y + systemScrollRect[i].y - verticalScrollPos.y,
						                               systemScrollRect[i].width, systemScrollRect[i].height );
					
					if( scrollBeingTouched == "systemScrollRect" + i || swiping )
					{
						if( isInsideRect( startPos, scrollRect ) )
						{
							// Movement is accepted when x is strictly inside 0..max-width, or when
							// x sits at an edge and the move heads away from it; a push further
							// into an edge stops the swipe instead. E.g. at x=0 a distance of -10
							// is accepted (x becomes 10), but +10 is not.
							if( ((systemScrollPos[i].x == systemScrollMax[i] - systemScrollRect[i].width && systemScrollPos[i].x - distance < systemScrollMax[i] - systemScrollRect[i].width) || (systemScrollPos[i].x == 0 && systemScrollPos[i].x - distance >= 0)) ||
							    (systemScrollPos[i].x > 0 && systemScrollPos[i].x < systemScrollMax[i] - systemScrollRect[i].width) )
							{
								systemScrollPos[i].x = systemScrollPos[i].x - distance;
								systemScrollFadeTime[i] = Time.time;
								
								// Clamp to 0..max-width after the move; e.g. max 800, width 300,
								// x=480 and distance -40 give 520, which is clamped to 500.
								if( !(systemScrollPos[i].x >= 0) )
									systemScrollPos[i].x = 0;
								
								if( !(systemScrollPos[i].x <= systemScrollMax[i] - systemScrollRect[i].width) )
									systemScrollPos[i].x = systemScrollMax[i] - systemScrollRect[i].width;
							}
							else
								referenceManager.menuSwipeController().stopSwipe();
							
							break;
						}
					}
				}
			}
		}
		else if( mockup_reviewPageMode == "button" )
		{
			// Button mode scrolls the filmstrip strip just above the bottom bar, with the visible
			// width Screen.width - sideWidth as the page size in the same edge rule used for the
			// rows.
			if( isInsideRect( startPos, new Rect(sideWidth, Screen.height - filmstripHeight - bottomBarHeight,
			                                     Screen.width - sideWidth, filmstripHeight) ) )
				if( ((sectionScrollPos.x == sectionScrollMax - (Screen.width - sideWidth) && sectionScrollPos.x - distance < sectionScrollMax - (Screen.width - sideWidth)) || (sectionScrollPos.x == 0 && sectionScrollPos.x - distance >= 0)) ||
			    (sectionScrollPos.x > 0 && sectionScrollPos.x < sectionScrollMax - (Screen.width - sideWidth)) )
				{
					sectionScrollPos.x = sectionScrollPos.x - distance;
					
					// Here overshoot both stops the swipe and is then clamped back into range.
					if( sectionScrollPos.x < 0 || sectionScrollPos.x > sectionScrollMax - (Screen.width - sideWidth) )
						referenceManager.menuSwipeController().stopSwipe();
					
					sectionScrollFadeTime = Time.time;
						
					if( !(sectionScrollPos.x >= 0) )
						sectionScrollPos.x = 0;
					
					if( !(sectionScrollPos.x <= sectionScrollMax - (Screen.width - sideWidth)) )
						sectionScrollPos.x = sectionScrollMax - (Screen.width - sideWidth);
				}
		}
	}
	
	
	/// <summary>
	/// Classifies the pointer at Input.mousePosition: vertical for panels that only scroll up and
	/// down, horizontal for the name strip and the button-mode bottom area, default for the list
	/// where both directions apply, and empty otherwise or while the systems box is shown. It also
	/// latches scrollBeingTouched, but never overwrites a non-empty latch.
	/// </summary>
	public virtual string touchingScroll()
	{
		if( showSystemsBox )
			return string.Empty;
		
		Vector2 touch = Input.mousePosition;
		touch.y = Screen.height - touch.y;
		
		if( checklistOpen && isInsideRect( touch, new Rect( sideWidth,
		                                      (Screen.height - topBarHeight - currentBottomHeight) /2 + topBarHeight,
		                                      Screen.width - sideWidth,
		                                      (Screen.height - topBarHeight - currentBottomHeight) /2 )) )
		{
			return "vertical";
		}
		else if( mockup_reviewPageMode == "button" && isInsideRect( touch, sideBtnScrollRect ) )
		{
			return "vertical";
		}
		else if( mockup_reviewPageMode == "index" || mockup_reviewPageMode == "search" ||
		        mockup_reviewPageMode == "notecard_menu" || mockup_reviewPageMode == "quiz_system" )
		{
			// Every row is tested, but only the first hit is latched, because later iterations see
			// a non-empty key.
			if( isInsideRect( touch, verticalScrollRect ) )
			{
				for( int i = 0; i < systemScrollRect.Length; i++ )
				{
					Rect scrollRect = new Rect(  verticalScrollRect.x + systemScrollRect[i].x,
						                               verticalScrollRect.y + systemScrollRect[i].y - verticalScrollPos.y,
						                               systemScrollRect[i].width, systemScrollRect[i].height );
					
					if( isInsideRect( touch, scrollRect ) && scrollBeingTouched == string.Empty )
						scrollBeingTouched = "systemScrollRect" + i;
				}
				
				return "default";
			}
			else if( isInsideRect( touch, systemNameScrollRect ) )
			{
				if( scrollBeingTouched == string.Empty )
					scrollBeingTouched = "systemNameScrollRect";
				
				return "horizontal";
			}
		}
		
		// These checks run when the list-mode block falls through, so in list modes with the
		// pointer outside both list rects, the definitions and answer-sheet rects are still
		// tested.
		if( definitionsOpen && isInsideRect( touch, definitionRect) )
		{
			return "vertical";
		}
		else if( showingAnswerSheet && isInsideRect( touch, quizAnswerRect ) )
		{
			return "vertical";
		}
		else if( mockup_reviewPageMode == "button" && isInsideRect( touch, new Rect( sideWidth,
		                                  Screen.height - currentBottomHeight,
		                                  Screen.width - sideWidth, currentBottomHeight) ) )
		{
			// The hit test covers the whole current bottom area, not the filmstrip rect that
			// incrementHorizontalScroll uses when moving.
			return "horizontal";
		}
		
		return string.Empty;
	}
	
	
	//////////////////
	// *ABOUT WINDOWS
	//////////////////
	
	public virtual void leavingAppDisplay()
	{
		// Dialog geometry is given in base units and multiplied by guiModifier(); this window is
		// 290 by 222 units, with two 136-wide buttons side by side at y=170.
		GUI.Label( new Rect(0, 0, 290*guiModifier(), 222*guiModifier() ), "Do you want to close Anatomy & Physiology?", "appCloseWindow");
		
		if( GUI.Button( new Rect(5*guiModifier(), 170*guiModifier(), 136*guiModifier(), 45*guiModifier()), "", "appCloseButton" ) )
		{
			Application.Quit();
		}
		
		if( GUI.Button( new Rect(148*guiModifier(), 170*guiModifier(), 136*guiModifier(), 45*guiModifier()), "", "appCancelButton" ) )
		{
			// Cancel only clears askingToLeaveApp; nothing else is changed.
			askingToLeaveApp = false;
		}
	}
	
	public virtual void purchaseRestoredDisplay()
	{
		// A stored 1 selects the restore-all message; any other value, including a missing key
		// (GetInt returns 0), shows the already-purchased text.
		if( PlayerPrefs.GetInt("_restoredPurchase") == 1 )
		{
			GUI.Label( new Rect(0, 0, 290*guiModifier(), 222*guiModifier() ), "All purchased items have been restored.", "appCloseWindow");
		}
		else
		{
			GUI.Label( new Rect(0, 0, 290*guiModifier(), 222*guiModifier() ), "You have already purchased this.  Your purchase will now be restored.", "appCloseWindow");
		}
		
		// A single centred button: (290 - 136) / 2 = 77 units from the left, before scaling.
		if( GUI.Button( new Rect( (290 - 136) /2 *guiModifier(), 170*guiModifier(), 136*guiModifier(), 45*guiModifier()), "", "appCloseButton" ) )
		{
			// Closing writes 0 to the key, which also switches the message above to the
			// already-purchased text if the window is drawn again.
			PlayerPrefs.SetInt("_restoredPurchase", 0);
		}
	}
	
	public virtual void noConnectionDisplay()
	{
		GUI.Label( new Rect(0, 0, 290*guiModifier(), 222*guiModifier() ), "Error: No Connection", "appCloseWindow");
		
		if( GUI.Button( new Rect( (290 - 136) /2 *guiModifier(), 170*guiModifier(), 136*guiModifier(), 45*guiModifier()), "", "appCloseButton" ) )
		{
			// The button's only effect is resetting the flag key to 0.
			PlayerPrefs.SetInt("_noConnectionFlag", 0);
		}
	}
	
	public virtual void noDataToRestoreDisplay()
	{
		// The larger 436 by 334 window gets an extra blank line after the title when usingiPad2()
		// is false.
		GUI.Label( new Rect(0, 0, 436*guiModifier(), 334*guiModifier() ), "Cannot Restore Purchase\n" + ((!usingiPad2()) ? "\n" : "")
			+ "We could not restore your purchase. Please try again and make sure you are signed into " + "Google Play" + " with the same account used for the original purchase.", "couldNotRestoreWindow");

		if( GUI.Button( new Rect( (436 - 136) /2 *guiModifier(), 282*guiModifier(), 136*guiModifier(), 45*guiModifier()), "", "appCloseButton" ) )
		{
			// Closing also sets billingDisabledFlag to -1, the same value billingDisabledDisplay
			// writes on close.
			billingDisabledFlag = -1;
			PlayerPrefs.SetInt("_restoreFailedFlag", 0);
		}
	}
	
	public virtual void billingDisabledDisplay()
	{
		// The widest window is 500 units, so its button starts at (500 - 136) / 2 = 182 units.
		GUI.Label( new Rect(0, 0, 500*guiModifier(), 334*guiModifier() ), "To make a purchase, please close Anatomy & Physiology"
		                                    + " by tapping the back button on your device. Please make sure you have the Google Play Store app installed on your device. Then, go to Settings, add a Google account, relaunch Anatomy & Physiology" +
		                                    ", and try again.", "billingErrorWindow");

		if( GUI.Button( new Rect( (500 - 136) /2 *guiModifier(), 282*guiModifier(), 136*guiModifier(), 45*guiModifier()), "", "appCloseButton" ) )
		{
			billingDisabledFlag = -1;
		}
	}
	
	public virtual void failedPurchaseDisplay()
	{
		// Logs the stored code on every call, so it repeats for each draw of this dialog.
		Debug.Log ( "Error Code: " + PlayerPrefs.GetInt("_genericPurchaseError") );
		
		GUI.Label( new Rect(0, 0, 290*guiModifier(), 222*guiModifier() ), "Your purchase could not be completed.", "appCloseWindow" );
		
		if( GUI.Button( new Rect( (290 - 136) /2 *guiModifier(), 170*guiModifier(), 136*guiModifier(), 45*guiModifier()), "", "appCloseButton")  )
		{
			PlayerPrefs.SetInt("_genericPurchaseError", 0);
		}
	}
}
