/*
 * Draws the top bar, the tools popup and a breadcrumb trail for the selected anatomy object, and
 * decides whether a pointer press lands on interface elements rather than on the 3D scene. Every
 * layout size is scaled by guiModifier(). The draw methods fill shared rects such as joyToolsRect,
 * bcRect and searchResultsRect, and Touch hit-tests against them, so its answers follow the last
 * drawn layout. establishBreadcrumbTrail turns the selected object's ancestors into bcRect and
 * bcText, which displayBreadcrumb draws as clickable entries. openSubview switches the quickview
 * timeline and defers its start to the next update, and toggleButtons closes every panel flag but
 * the one named.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public partial class guiMenu : MonoBehaviour
{
    /// <summary>
    /// Paints the bar background, a box pinned to the right edge, the title and, depending on
    /// mockup_reviewPageMode, a single mode button. It draws with topAreaSkin and leaves
    /// homescreenSkin active on return.
    /// </summary>
    public virtual void drawTopBar()
    {
        GUI.skin = this.topAreaSkin;
        GUI.Box(new Rect(0f, 0f, Screen.width, this.topBarHeight), string.Empty, "BarBackground");
        float boxWidth = 179f * this.guiModifier();
        float boxHeight = 32f * this.guiModifier();
        // The box sits 10 scaled units from the right edge and is centred vertically; with
        // modifier 1 and a topBarHeight of 44, y = (44 - 32) / 2 = 6.
        GUI.Box(new Rect((Screen.width - (10f * this.guiModifier())) - boxWidth, (this.topBarHeight - boxHeight) / 2f, boxWidth, boxHeight), string.Empty, "VB");
        // The measured title width sets where the mode button starts: the title begins at 10 units
        // and the button at 20 + titleWidth, leaving a 10-unit gap.
        float titleWidth = GUI.skin.GetStyle("Label").CalcSize(new GUIContent(this.titleString)).x;
        GUI.Label(new Rect(10f * this.guiModifier(), 0f, titleWidth, this.topBarHeight), this.titleString);
        if (this.mockup_reviewPageMode == "index")
        {
            // While the checklist is open, the select-unit button is drawn disabled. GUI.enabled
            // persists for every later control in the same pass, so the reset after the button is
            // required.
            if (this.checklistOpen)
            {
                GUI.enabled = false;
                GUI.color = new Color(1f, 1f, 1f, 2f);
            }
            if (GUI.Button(new Rect((20f * this.guiModifier()) + titleWidth, (this.topBarHeight - (23f * this.guiModifier())) / 2f, 100f * this.guiModifier(), 23f * this.guiModifier()), string.Empty, "SelectUnitBtn"))
            {
                this.showSystemsBox = !this.showSystemsBox;
            }
            if (this.checklistOpen)
            {
                GUI.enabled = true;
                GUI.color = new Color(1f, 1f, 1f, 1f);
            }
        }
        else if (this.mockup_reviewPageMode == "notecard_menu")
        {
            // The label style flips between EditBtn and DoneBtn. A click toggles editing only when
            // no on-screen keyboard exists or the existing one is inactive.
            if (GUI.Button(new Rect((20f * this.guiModifier()) + titleWidth, (this.topBarHeight - (23f * this.guiModifier())) / 2f, 54f * this.guiModifier(), 23f * this.guiModifier()), string.Empty, !this.editingNotecards ? "EditBtn" : "DoneBtn") && (this.keyboard == null || !this.keyboard.active))
            {
                this.editingNotecards = !this.editingNotecards;
            }
        }
        GUI.skin = this.homescreenSkin;
    }

    public virtual void joyToolsExplore()
    {
        // rowOffset is the running vertical offset inside the group. It grows by one row
        // (rowHeight) after each button.
        int rowOffset = 0;
        float rowHeight = 32f * this.guiModifier();
        float topOffset = 55f * this.guiModifier();
        // Quiz modes place the popup at x 30; every other mode places it at x 280, both scaled.
        if (this.mockup_reviewPageMode.Contains("quiz"))
        {
            this.joyToolsRect.x = 30f * this.guiModifier();
        }
        else
        {
            this.joyToolsRect.x = 280f * this.guiModifier();
        }
        // Touch reads joyToolsRect to consume presses over the popup, so this position must match
        // the drawn group.
        this.joyToolsRect.y = this.topBarHeight + (15f * this.guiModifier());
        this.joyToolsRect.width = 130f * this.guiModifier();
        this.joyToolsRect.height = topOffset + rowHeight;
        // The height budget repeats the same conditions the buttons use below: three rows for
        // Show/Fade/Hide, one or two for the selection buttons, and two for the "Others" buttons.
        // With modifier 1, a normal scene, no quiz and shiftDown false, the height is 87 + 96 + 32
        // + 64 = 279. Changing a button's condition without changing this block lets buttons
        // overflow the group or leaves empty space.
        if (!this.endOfScene && (this.selectionFunctionsReference.lastSelectedObject != null))
        {
            if (this.isNormalScene())
            {
                this.joyToolsRect.height += rowHeight * 3f;
            }
            if (!this.quizFlag)
            {
                if (!this.mainScriptReference.shiftDown)
                {
                    this.joyToolsRect.height += rowHeight;
                }
                else
                {
                    this.joyToolsRect.height += rowHeight * 2f;
                }
            }
            if (this.isNormalScene())
            {
                this.joyToolsRect.height += rowHeight * 2f;
            }
        }
        GUI.BeginGroup(this.joyToolsRect);
        GUI.skin = this.popupsSkin;
        float width = 108f * this.guiModifier();
        float height = 18f * this.guiModifier();
        float x = 11f * this.guiModifier();
        if (GUI.Button(new Rect(x, topOffset + rowOffset, width, height), "Refresh View"))
        {
            // Restarts the timeline coroutine on the current quickviewsTimeline and closes the
            // tools popup.
            this.StartCoroutine(this.timelineManagerFunctionsReference.initTimeline(this.quickviewsTimeline));
            this.toolsFlag = false;
        }
        // rowHeight is cast to int at every step, so a fractional modifier of 1.1 advances each
        // row by 35 instead of 35.2.
        rowOffset += (int) rowHeight;
        if (!this.endOfScene && (this.selectionFunctionsReference.lastSelectedObject != null))
        {
            if (this.isNormalScene())
            {
                // Show first makes the selection solid and then visible. Fade makes it visible
                // before making it transparent, so hidden objects also appear faded.
                if (GUI.Button(new Rect(x, topOffset + rowOffset, width, height), "Show"))
                {
                    this.guiFunctionsReference.solidSelectedObjects();
                    this.guiFunctionsReference.showSelectedObjects();
                }
                rowOffset += (int) rowHeight;
                if (GUI.Button(new Rect(x, topOffset + rowOffset, width, height), "Fade"))
                {
                    this.guiFunctionsReference.showSelectedObjects();
                    this.guiFunctionsReference.transparentSelectedObjects();
                }
                rowOffset += (int) rowHeight;
                if (GUI.Button(new Rect(x, topOffset + rowOffset, width, height), "Hide"))
                {
                    this.guiFunctionsReference.hideSelectedObjects();
                }
                rowOffset += (int) rowHeight;
            }
            // Selection-mode buttons are absent during a quiz. shiftDown is the multi-select
            // switch, and Deselect All is offered only in multi-select mode.
            if (!this.quizFlag)
            {
                if (!this.mainScriptReference.shiftDown)
                {
                    if (GUI.Button(new Rect(x, topOffset + rowOffset, width, height), "Multiple Select"))
                    {
                        this.mainScriptReference.shiftDown = true;
                        this.toolsFlag = false;
                    }
                    rowOffset += (int) rowHeight;
                }
                else
                {
                    if (GUI.Button(new Rect(x, topOffset + rowOffset, width, height), "Single Select"))
                    {
                        this.mainScriptReference.shiftDown = false;
                        this.toolsFlag = false;
                    }
                    rowOffset += (int) rowHeight;
                    if (GUI.Button(new Rect(x, topOffset + rowOffset, width, height), "Deselect All"))
                    {
                        // The empty-string argument is passed through unchanged to deselectAll.
                        this.selectionFunctionsReference.deselectAll(string.Empty);
                    }
                    rowOffset += (int) rowHeight;
                }
            }
            if (this.isNormalScene())
            {
                if (GUI.Button(new Rect(x, topOffset + rowOffset, width, height), "Fade Others"))
                {
                    this.guiFunctionsReference.transparentOthers("unity");
                    this.toolsFlag = false;
                }
                rowOffset += (int) rowHeight;
                if (GUI.Button(new Rect(x, topOffset + rowOffset, width, height), "Hide Others"))
                {
                    this.guiFunctionsReference.hideOthers("unity");
                    this.toolsFlag = false;
                }
                rowOffset += (int) rowHeight;
            }
        }
        GUI.EndGroup();
        GUI.skin = this.homescreenSkin;
    }

    /// <summary>
    /// Returns false only when the selected system is neither "Digestive" nor "Muscular" and the
    /// current target is one of the listed names; every other case returns true, including an empty
    /// target. The target is the chosen quiz's short name during a quiz, or else the selected
    /// section node's target.
    /// </summary>
    public virtual bool isNormalScene()
    {
        string target = string.Empty;
        if (this.quizFlag)
        {
            target = this.referenceManager.quizManager().chosenQuiz.shortName;
        }
        else if ((this.selectedChapterIndex >= 0) && (this.selectedSectionIndex >= 0))
        {
            // The chapter comes from lastSelectedChapterIndex when it is not -1 and otherwise from
            // selectedChapterIndex. The guard above checks only selectedChapterIndex and
            // selectedSectionIndex.
            target = this.selectedSystem.sections[(this.lastSelectedChapterIndex != -1) ? this.lastSelectedChapterIndex : this.selectedChapterIndex].nodes[this.selectedSectionIndex].target;
        }
        // Example: in the "Nervous" system with target "Cochlea Dissection" the result is false;
        // the same target under "Muscular" gives true.
        return !((this.selectedSystem.name != "Digestive") && (this.selectedSystem.name != "Muscular") &&
            ((target == "Integumentary System Dissection") || (target == "Hair Structure") || (target == "Sudoriferous Glands") ||
             (target == "Sebaceous Glands") || (target == "Dermis Layers") || (target == "Epidermis Cells") ||
             (target == "Epidermis Layers") || (target == "Skin Layers") || (target == "Papillae Dissection") ||
             (target == "Tongue Dissection") || (target == "Cochlea Dissection") || (target == "Tongue Nervous") ||
             (target == "Papillae") || (target == "Cochlea Cross Section") || (target == "Organ of Corti") ||
             (target == "Touch Receptors") || (target == "Skin Cross-Section")));
    }

    /// <summary>
    /// Records the pressed quickview, finds its entry in the current system's view list and, when
    /// the stored load level is low, clears the loaded component. It then swaps quickviewsTimeline
    /// to the entry's timeline and flags it to initialise on the next update.
    /// </summary>
    public virtual void openSubview(string target)
    {
        bool alreadyPressed = false;
        // A linear scan keeps buttonsPressed free of duplicates, which the count comparison below
        // depends on.
        foreach (string pressed in this.buttonsPressed)
        {
            if (pressed == target)
            {
                alreadyPressed = true;
                break;
            }
        }
        if (!alreadyPressed)
        {
            this.buttonsPressed.Add(target);
            // readyForLastQV turns true once the number of distinct targets equals the number of
            // quickview buttons; with five buttons, the fifth distinct target sets it. Touch
            // checks this flag before consuming presses on the last-quickview area.
            if (this.buttonsPressed.Count == this.qvButtons.Count)
            {
                this.readyForLastQV = true;
            }
        }
        int index = 0;
        // Views are keyed by system name, taken from lastSelectedSystemIndex when it is not -1 and
        // otherwise from selectedSystemIndex.
        List<quickviewsObject> systemViews = (List<quickviewsObject>)this.viewsHash[(this.lastSelectedSystemIndex != -1) ? this.systems[this.lastSelectedSystemIndex].name : this.systems[this.selectedSystemIndex].name];
        // The loop leaves index at the first entry whose shortName matches target. The
        // systemViews[index] reads below rely on target being present.
        for (index = 0; index < systemViews.Count; index++)
        {
            if (systemViews[index].shortName == target)
            {
                break;
            }
        }
        // Below the threshold, any loaded component is removed and the joystick and wheel are
        // hidden. The stored value is then raised to 25, so this block does not run again until
        // the value is lowered elsewhere.
        if (PlayerPrefs.GetInt("_load_content") < 22)
        {
            if (GameObject.Find("component") != null)
            {
                this.selectionFunctionsReference.deselectAll("placeholder");
                UnityEngine.Object.Destroy(GameObject.Find("component"));
            }
            this.mainScriptReference.joystick.renderer.enabled = false;
            this.mainScriptReference.wheel.guiTexture.enabled = false;
            this.loadedCurrentScene = false;
            PlayerPrefs.SetInt("_load_content", 25);
        }
        // Clearing endOfScene restores the tools rows in joyToolsExplore and stops Touch from
        // consuming every press because of the scene end.
        this.endOfScene = false;
        if (!this.loadedCurrentScene)
        {
            this.setSpinnerImages();
        }
        // originalSize is stored in unscaled units and multiplied by guiModifier() here.
        this.quickviewsScale = systemViews[index].originalSize * this.guiModifier();
        // The parent timeline is captured only while it is still empty, so opening a second
        // subview keeps the first recorded timeline rather than the intermediate one.
        if (this.parentQuickviewsTimeline == string.Empty)
        {
            this.parentQuickviewsTimeline = this.quickviewsTimeline;
        }
        this.quickviewsTimeline = systemViews[index].timeline;
        // The timeline is not started here. The flag defers initTimeline to the next update, after
        // the fields below are set.
        this.callInitTimelineOnNextUpdate = true;
        // The previous selection is kept and the current one cleared. Touch consumes presses while
        // quickviewsSelection is non-empty.
        this.lastQuickviewsSelection = this.quickviewsSelection;
        this.quickviewsFullName = systemViews[index].fullName;
        this.quickviewsSelection = string.Empty;
    }

    /// <summary>
    /// Lays out one breadcrumb entry per ancestor, from the outermost ancestor down to obj,
    /// wrapping onto new rows when the width runs out. ancestorList is rebuilt only when obj
    /// differs from lastBreadcrumbObj, but rects and texts are recomputed on every call. A null obj
    /// leaves bcRect, bcText and breadcrumbRows untouched.
    /// </summary>
    public virtual void establishBreadcrumbTrail(GameObject obj, bool soundExists)
    {
        int entryWidth;
        int extraRows;
        float rowX = 0f;
        float leftPadding = 2f * this.guiModifier();
        float rowY = 0f;
        float entryGap = 16f * this.guiModifier();
        float laterRowIndent = 45f * this.guiModifier();
        GameObject ancestor = null;
        if (obj != null)
        {
            ancestor = obj;
            if (obj != this.lastBreadcrumbObj)
            {
                this.ancestorList = new UnityScript.Lang.Array();
                // The walk stops at the child of the node named "Anatomy", so that child is
                // included and "Anatomy" is not. obj must sit somewhere under such a node. Index 0
                // holds obj itself and the last index holds the outermost ancestor.
                while (ancestor.transform.parent.name != "Anatomy")
                {
                    this.ancestorList[this.ancestorList.length] = ancestor;
                    ancestor = ancestor.transform.parent.gameObject;
                }
                this.lastBreadcrumbObj = obj;
            }
            rowX = 0f;
            rowY = this.topBarHeight;
            extraRows = 0;
            // Both arrays are sized to the ancestor count and indexed like ancestorList, so
            // bcText[length - 1] is the outermost name that displayBreadcrumb uses for the
            // purchase lookup.
            this.bcRect = new Rect[this.ancestorList.length];
            this.bcText = new string[this.ancestorList.length];
            for (int i = this.ancestorList.length - 1; i >= 0; i--)
            {
                string name = ((GameObject) this.ancestorList[i]).name;
                // Names are cut at '#' and brackets become parentheses, so "Femur [Left]#3"
                // displays as "Femur (Left)".
                if (name.IndexOf("#") != -1)
                {
                    name = name.Substring(0, name.IndexOf("#"));
                }
                name = name.Replace("[", "(");
                name = name.Replace("]", ")");
                // Entry 0, the selected object, is measured in bold and gets 32 scaled units for
                // the definition button, plus 32 more when a sound exists. displayBreadcrumb
                // subtracts this reserve from the entry's button width.
                if (i == 0)
                {
                    entryWidth = (int) GUI.skin.GetStyle("BarTextBold").CalcSize(new GUIContent(name)).x;
                }
                else
                {
                    entryWidth = (int) GUI.skin.GetStyle("BarText").CalcSize(new GUIContent(name)).x;
                }
                if (i == 0)
                {
                    if (soundExists)
                    {
                        entryWidth += (int) (32f * this.guiModifier());
                    }
                }
                if (i == 0)
                {
                    entryWidth += (int) (32f * this.guiModifier());
                }
                // An entry wraps when rowX + width + gap would pass the usable width; rows after
                // the first lose another laterRowIndent. Example with modifier 1, screen 1024 and
                // sideWidth 200: the first-row limit is 822, so rowX 700 plus a 120 entry plus 16
                // (836) wraps, and the next row's limit is 777.
                if (((rowX + entryWidth) + entryGap) > (((Screen.width - this.sideWidth) - leftPadding) - ((rowY != this.topBarHeight) ? laterRowIndent : 0f)))
                {
                    extraRows++;
                    rowX = 0f;
                    rowY += this.breadcrumbHeight;
                }
                // rowX holds the running x offset within the current row, and rowY the row's y.
                Rect rect = new Rect((rowX + this.sideWidth) + leftPadding, rowY, entryWidth, this.breadcrumbHeight);
                this.bcRect[i] = rect;
                this.bcText[i] = name;
                rowX += entryWidth + entryGap;
            }
            // breadcrumbRows counts wraps only, so 0 means a single row. Both the background and
            // Touch's breadcrumb band use breadcrumbRows + 1 rows.
            this.breadcrumbRows = extraRows;
        }
    }

    /// <summary>
    /// Maps a top-level system name to the code that displayBreadcrumb passes to openInAppPurchase.
    /// A result of -1 makes that system's entries usable without a purchase. Every listed name
    /// returns 0 except "Respiratory System", which returns -1, as does any unlisted name.
    /// </summary>
    public virtual int getSystemDLC(string str)
    {
        int num = -1;
        string str2 = str;
        if (str2 == "Circulatory (Cardiovascular) System")
        {
            return 0;
        }
        if (str2 == "Digestive System")
        {
            return 0;
        }
        if (str2 == "Endocrine System")
        {
            return 0;
        }
        if (str2 == "Integumentary (Skin) System")
        {
            return 0;
        }
        if (str2 == "Lymphatic System")
        {
            return 0;
        }
        if (str2 == "Muscular System")
        {
            return 0;
        }
        if (str2 == "Nervous System")
        {
            return 0;
        }
        if (str2 == "Reproductive System")
        {
            return 0;
        }
        if (str2 == "Respiratory System")
        {
            return -1;
        }
        if (str2 == "Skeletal System")
        {
            return 0;
        }
        if (str2 == "Urinary System")
        {
            return 0;
        }
        return -1;
    }

    /// <summary>
    /// Draws the breadcrumb for obj with a background sized to all rows. Ancestor entries are
    /// buttons that show and select that ancestor, and the selected entry carries optional sound
    /// and definition buttons. When the outermost system needs a purchase that has not been made,
    /// entries are dimmed and clicks open the purchase flow instead.
    /// </summary>
    public virtual void displayBreadcrumb(GameObject obj)
    {
        GUI.skin = this.topAreaSkin;
        bool soundExists = false;
        float rightMargin = 45f * this.guiModifier();
        if (obj != null)
        {
            soundExists = this.referenceManager.proMan().doesSoundExistForObject(obj.name);
            // A rebuild with the same obj reuses ancestorList and only recomputes the layout.
            if ((obj != this.lastBreadcrumbObj) || (this.lastBreadcrumbWidth != (Screen.width - this.sideWidth) - rightMargin))
            {
                this.lastBreadcrumbWidth = Screen.width;
                this.establishBreadcrumbTrail(obj, soundExists);
            }
            // A null bcRect resets lastBreadcrumbObj so the next call with an object rebuilds the
            // trail.
            if (this.bcRect == null)
            {
                this.lastBreadcrumbObj = null;
            }
            else
            {
                GUI.Box(new Rect(this.sideWidth, this.topBarHeight, (Screen.width - this.sideWidth) - rightMargin, this.breadcrumbHeight * (this.breadcrumbRows + 1)), string.Empty, "BreadcrumbBackground");
                // The lookup uses the outermost ancestor's display name. For example, "Digestive
                // System" gives 0, so its entries are dimmed and route clicks to the purchase flow
                // until isPurchased() is true.
                int num3 = this.getSystemDLC(this.bcText[this.bcRect.Length - 1]);
                bool flagx = (num3 == -1) || this.referenceManager.freemiumMan().isPurchased();
                Color color = GUI.color;
                // The colour is saved first and restored after entry 0, so the sound and
                // definition buttons always draw at full alpha.
                if (!flagx)
                {
                    GUI.color = new Color(1f, 1f, 1f, 0.5f);
                }
                // The loop draws ancestors from the outermost down to index 1 and leaves i at 0.
                // Entry 0 is drawn separately without a ">" separator.
                int i = this.bcRect.Length - 1;
                for (; i > 0; i--)
                {
                    if (GUI.Button(this.bcRect[i], this.bcText[i], "BarText"))
                    {
                        // An open drawing tool blocks navigation with a warning. Otherwise the
                        // ancestor is shown and selected by its transform's instance ID and
                        // becomes lastSelectedObject.
                        if (this.drawOpen)
                        {
                            this.showingDrawPopupWarning = true;
                        }
                        else if (flagx)
                        {
                            this.visibilityFunctionsReference.showObjectByID(((GameObject) this.ancestorList[i]).transform.GetInstanceID().ToString());
                            this.selectionFunctionsReference.selectObjectByID(((GameObject) this.ancestorList[i]).transform.GetInstanceID().ToString());
                            this.selectionFunctionsReference.lastSelectedObject = (GameObject) this.ancestorList[i];
                        }
                        else
                        {
                            this.openInAppPurchase(num3);
                        }
                    }
                    // The ">" separator sits 4 units right of each entry and 2 units higher.
                    GUI.Label(new Rect((this.bcRect[i].x + this.bcRect[i].width) + 4f, this.bcRect[i].y - 2f, 8f, this.breadcrumbHeight), ">", "BarTextArrow");
                }
                // Since i is 0 here, the bold label's width drops by 64 scaled units when a sound
                // exists and by 32 otherwise, matching the reserve added in
                // establishBreadcrumbTrail. The click handler is empty.
                if (GUI.Button(new Rect(this.bcRect[0].x, this.bcRect[0].y, this.bcRect[0].width - ((i == 0 && soundExists) ? (64f * this.guiModifier()) : (32f * this.guiModifier())), this.bcRect[0].height), this.bcText[0], "BarTextBold"))
                {
                }
                GUI.color = color;
                float soundButtonWidth = 22f * this.guiModifier();
                float soundButtonHeight = 19f * this.guiModifier();
                float definitionButtonWidth = 24f * this.guiModifier();
                float definitionButtonHeight = 19f * this.guiModifier();
                // The sound button sits just left of the 32-unit definition slot. Subtracting half
                // the height difference centres it vertically on the entry.
                if (soundExists && GUI.Button(new Rect((this.bcRect[0].x + this.bcRect[0].width) - (soundButtonWidth + (32f * this.guiModifier())), this.bcRect[0].y - ((soundButtonHeight - this.bcRect[0].height) / 2f), soundButtonWidth, soundButtonHeight), string.Empty, "SoundBtn"))
                {
                    // The sound name is the text after '~' with every '@' removed, so
                    // "Aorta~aorta_1@" plays "aorta_1"; a name without '~' plays nothing.
                    int index = obj.name.IndexOf("~");
                    string soundName = null;
                    if (index != -1)
                    {
                        soundName = obj.name.Substring(index + 1, obj.name.Length - (index + 1));
                        soundName = soundName.Replace("@", string.Empty);
                        this.referenceManager.proMan().playSound(soundName);
                    }
                }
                // Toggling definitions also closes the checklist, hiding the wheel and joystick if
                // the checklist was open, and resets the definition scroll.
                if (GUI.Button(new Rect((this.bcRect[0].x + this.bcRect[0].width) - definitionButtonWidth, this.bcRect[0].y - ((definitionButtonHeight - this.bcRect[0].height) / 2f), definitionButtonWidth, definitionButtonHeight), string.Empty, "DefinitionBtn"))
                {
                    if (this.drawOpen)
                    {
                        this.showingDrawPopupWarning = true;
                    }
                    else
                    {
                        this.definitionsOpen = !this.definitionsOpen;
                        this.definitionScrollPos = Vector2.zero;
                        if (this.checklistOpen)
                        {
                            this.mainScriptReference.wheel.guiTexture.enabled = false;
                            this.mainScriptReference.joystick.renderer.enabled = false;
                        }
                        this.checklistOpen = false;
                        // checklistOpen has just been set to false, so this always stores 0.
                        PlayerPrefs.SetInt("_savedReviewChecklist", !this.checklistOpen ? 0 : 1);
                    }
                }
            }
        }
        // The method leaves vbSkin active, whatever skin was active before the call.
        GUI.skin = this.vbSkin;
    }

    /// <summary>
    /// Recursively returns a newline-separated list of obj and its descendants that have no sound.
    /// It descends only through objects without a renderer, so children of a rendered object are
    /// never visited. A group and two child meshes all lacking sound yield "Group\nMeshA\nMeshB\n".
    /// </summary>
    public virtual string determineAllMissingSounds(GameObject obj)
    {
        string str = string.Empty;
        if (!this.referenceManager.proMan().doesSoundExistForObject(obj.name))
        {
            str = obj.name + "\n";
        }
        if (obj.transform.renderer == null)
        {
            foreach (Transform child in obj.transform)
            {
                str = str + this.determineAllMissingSounds(child.gameObject);
            }
        }
        return str;
    }

    /// <summary>
    /// Mirrors determineAllMissingSounds, but tests the definitions table. The key is getID(obj)
    /// with every '@' removed, and a null entry counts as missing.
    /// </summary>
    public virtual string determineAllMissingDefinitions(GameObject obj)
    {
        string str = string.Empty;
        string id = this.utilityFunctionsReference.getID(obj);
        id = id.Replace("@", string.Empty);
        if (this.systemLoadingBarReference.definitionsHash[id] == null)
        {
            str = obj.name + "\n";
        }
        if (obj.transform.renderer == null)
        {
            foreach (Transform child in obj.transform)
            {
                str = str + this.determineAllMissingDefinitions(child.gameObject);
            }
        }
        return str;
    }

    /// <summary>
    /// True while any one of these panels or overlays is open.
    /// </summary>
    public virtual bool isBlockingPopupShowing() =>
        this.reviewFlag || this.contactFlag || this.storeFlag || this.moreFlag || this.helpFlag || this.searchFlag || this.showSearchResults || this.checklistOpen || this.drawOpen;

    /// <summary>
    /// Uses the single touch position, or the mouse position when there are zero or several
    /// touches. Returns true while a search is running and once more on the first call with no
    /// touches afterwards. isStillOnSearch latches once the pointer is over the results, and this
    /// method never clears it.
    /// </summary>
    public virtual bool touchingSearchResults()
    {
        Vector3 pointer = new Vector3();
        if (Input.touchCount == 1)
        {
            pointer = Input.touches[0].position;
        }
        else
        {
            pointer = Input.mousePosition;
        }
        if (this.touchWhileSearching && (Input.touchCount == 0))
        {
            this.touchWhileSearching = false;
            return true;
        }
        if (this.searchFunctionsReference.isSearching())
        {
            this.touchWhileSearching = true;
            return true;
        }
        // Pointer y grows upward while GUI rects grow downward, so the test flips y. With screen
        // height 768 and a results rect at y 100 with height 300, pointer y must lie in (368,
        // 668].
        if (this.showSearchResults && (pointer.x >= this.searchResultsRect.x) && (pointer.x <= (this.searchResultsRect.x + this.searchResultsRect.width)) && (pointer.y <= (Screen.height - this.searchResultsRect.y)) && (pointer.y > (Screen.height - (this.searchResultsRect.y + this.searchResultsHeight))))
        {
            this.isStillOnSearch = true;
            return true;
        }
        return this.isStillOnSearch;
    }

    public virtual bool isExitingQuiz() => 
        this.exitingQuizPrompt;

    /// <summary>
    /// Returns true when the current press should be treated as interface input rather than scene
    /// input, and false when nothing is pressed. Checks run in order and the first match returns,
    /// so a press matching several regions is decided by the earliest one.
    /// </summary>
    public virtual bool Touch(bool excludeNav)
    {
        if ((Input.touchCount >= 1) || Input.GetMouseButton(0))
        {
            Vector3 pointer = new Vector3();
            if (Input.touchCount == 1)
            {
                pointer = Input.touches[0].position;
            }
            else
            {
                pointer = Input.mousePosition;
            }
            float screenHeight = Screen.height;
            // This reset happens before any return, so a press right of x 250 within the bottom
            // bar clears the filmstrip time even when a later check consumes the press.
            if ((this.filmstripCurrentTime >= 0) && (pointer.x > 250f) && (pointer.y < this.currentBottomHeight))
            {
                this.filmstripCurrentTime = -1;
            }
            // In the select modes the lowest 172 scaled units of the screen belong to the
            // interface.
            if (this.mockup_reviewPageMode.Contains("select") && (pointer.y < (172f * this.guiModifier())))
            {
                return true;
            }
            if (this.showQuizRecordFromMenu || this.showQuizResultsFromRecord)
            {
                return true;
            }
            if (this.reviewFlag || this.contactFlag || this.moreFlag || this.storeFlag)
            {
                return true;
            }
            if (this.referenceManager.quizManager().showingFinalResults)
            {
                return true;
            }
            // These page modes consume every press regardless of position.
            if ((this.mockup_reviewPageMode == "index") || (this.mockup_reviewPageMode == "search") || (this.mockup_reviewPageMode == "notecard_menu") ||
                (this.mockup_reviewPageMode == "mc_quiz") || (this.mockup_reviewPageMode == "mc_quiz_review") || (this.mockup_reviewPageMode == "toc") ||
                (this.mockup_reviewPageMode == "quiz_toc") || (this.mockup_reviewPageMode == "system") || (this.mockup_reviewPageMode == "quiz_system"))
            {
                return true;
            }
            if (this.exitingQuizPrompt)
            {
                return true;
            }
            if (this.tipsShowing || this.onHomeScreen || this.onMediaScreen || this.onReviewScreen || this.endOfScene || this.sliderPressed || this.marketingOpen)
            {
                return true;
            }
            if (this.displayedImage != null)
            {
                return true;
            }
            // The left side panel, the bottom bar and the top bar strips are always interface.
            if (pointer.x <= this.sideWidth)
            {
                return true;
            }
            if (pointer.y <= this.currentBottomHeight)
            {
                return true;
            }
            if (pointer.y >= (screenHeight - this.topBarHeight))
            {
                return true;
            }
            if (this.checklistOpen)
            {
                return true;
            }
            // Consumes a band between the side panel and x 276, placed around the middle of the
            // space between the bars. With screen height 768, a top bar of 44, a bottom height of
            // 60 and modifier 1, the middle offset is 332 and the band runs from y 359.5 to 665.5.
            if ((pointer.x > this.sideWidth) && (pointer.x <= (276f * this.guiModifier())) &&
                (pointer.y <= (screenHeight - ((((Screen.height - this.topBarHeight) - this.currentBottomHeight) / 2) - (229.5f * this.guiModifier())))) &&
                (pointer.y >= (screenHeight - ((((Screen.height - this.topBarHeight) - this.currentBottomHeight) / 2) + (76.5f * this.guiModifier())))))
            {
                return true;
            }
            // The last-quickview area is bounded horizontally and by its top edge only; everything
            // below that edge in the column counts.
            if (this.onLastQV && this.readyForLastQV && !this.checklistOpen && !this.definitionsOpen && (pointer.x >= this.lastQVRect.x) && (pointer.x <= (this.lastQVRect.x + this.lastQVRect.width)) && ((screenHeight - pointer.y) >= this.lastQVRect.y))
            {
                return true;
            }
            // A 39-unit square near the top-right corner, tested in GUI coordinates by flipping
            // the pointer's y.
            if (this.isInsideRect(new Vector2(pointer.x, screenHeight - pointer.y), new Rect(Screen.width - (45f * this.guiModifier()), this.topBarHeight + (20f * this.guiModifier()), 39f * this.guiModifier(), 39f * this.guiModifier())))
            {
                return true;
            }
            // touchingSearchResults is called here only when none of the earlier checks matched,
            // so its latching side effects depend on reaching this point.
            if (this.touchingSearchResults())
            {
                return true;
            }
            // The tools popup area is tested whether or not toolsFlag is set, using the rect left
            // by the last joyToolsExplore call.
            if ((pointer.x > this.joyToolsRect.x) && (pointer.x < (this.joyToolsRect.x + this.joyToolsRect.width)) && (pointer.y > ((screenHeight - this.joyToolsRect.y) - this.joyToolsRect.height)) && (pointer.y < (screenHeight - this.joyToolsRect.y)))
            {
                return true;
            }
            if (this.referenceManager.telestrater().telestraterIsActive())
            {
                return true;
            }
            if (this.autoOffConfirm)
            {
                return true;
            }
            if (pointer.y >= (screenHeight - this.topBarHeight))
            {
                return true;
            }
            // With an object selected, the breadcrumb band below the top bar is consumed, its
            // height following breadcrumbRows. Without a selection, a different set of strips
            // applies.
            if (this.selectionFunctionsReference.lastSelectedObject != null)
            {
                if ((pointer.y <= (screenHeight - this.topBarHeight)) && (pointer.y >= (screenHeight - (this.topBarHeight + (this.breadcrumbHeight * (this.breadcrumbRows + 1))))))
                {
                    return true;
                }
            }
            else
            {
                if (((this.ppOrientation < 2) && (pointer.y >= (screenHeight - this.topBarHeight))) || ((this.ppOrientation >= 2) && (pointer.y >= (screenHeight - this.topBarHeight))))
                {
                    return true;
                }
                // While a quickview selection is pending and the stored load level is at least 22,
                // every press is consumed.
                if ((PlayerPrefs.GetInt("_load_content") >= 22) && (this.quickviewsSelection != string.Empty))
                {
                    return true;
                }
                if (pointer.x <= (32f * this.guiModifier()))
                {
                    return true;
                }
                if (pointer.y <= this.bottomBarHeight)
                {
                    return true;
                }
            }
            // During a quiz a fixed column from x 21 to 129 (scaled) is reserved for quiz
            // controls.
            if (this.referenceManager.quizManager().quizInProgress && (pointer.x >= (21f * this.guiModifier())) && (pointer.x <= (129f * this.guiModifier())) && (pointer.y <= (screenHeight - (this.sideWidth * this.guiModifier()))) && (pointer.y >= (screenHeight - (282f * this.guiModifier()))))
            {
                return true;
            }
            if (this.searchFlag && (pointer.y <= (screenHeight - this.searchTypeRect.y)) && (pointer.y >= (screenHeight - (this.searchTypeRect.y + this.searchTypeRect.height))) && (pointer.x >= this.searchTypeRect.x) && (pointer.x <= (this.searchTypeRect.x + this.searchTypeRect.width)))
            {
                return true;
            }
            if (this.showSearchResults)
            {
                if ((pointer.x >= this.searchResultsRect.x) && (pointer.x <= (this.searchResultsRect.x + this.searchResultsRect.width)) && (pointer.y <= (screenHeight - this.searchResultsRect.y)) && (pointer.y > (screenHeight - (this.searchResultsRect.y + this.searchResultsHeight))))
                {
                    return true;
                }
                if (this.showSearchAZIndex && (pointer.x >= this.AZIndexRect.x) && (pointer.x <= (this.AZIndexRect.x + this.AZIndexRect.width)) && (pointer.y <= (screenHeight - this.AZIndexRect.y)) && (pointer.y > (screenHeight - (this.AZIndexRect.y + this.AZIndexRect.height))))
                {
                    return true;
                }
            }
            if (this.referenceManager.quizManager().touchingQuizPanel(new Vector2(pointer.x, screenHeight - pointer.y)))
            {
                return true;
            }
            // The tools, help, definition and drawing panels are tested by x range and by their
            // top edge only, so any press from the panel's top down to the screen bottom counts.
            if (this.toolsFlag && (pointer.x >= this.toolsRect.x) && (pointer.x <= (this.toolsRect.x + this.toolsRect.width)) && (pointer.y <= (screenHeight - this.toolsRect.y)))
            {
                return true;
            }
            if (this.checklistOpen && (pointer.x >= this.reviewCheckRect.x) && (pointer.x <= (this.reviewCheckRect.x + this.reviewCheckRect.width)) && (pointer.y >= ((screenHeight - this.reviewCheckRect.y) - this.reviewCheckRect.height)) && (pointer.y <= (screenHeight - this.reviewCheckRect.y)))
            {
                return true;
            }
            if (this.helpFlag && (pointer.x >= this.helpRect.x) && (pointer.x <= (this.helpRect.x + this.helpRect.width)) && (pointer.y <= (screenHeight - this.helpRect.y)))
            {
                return true;
            }
            if (this.definitionsOpen && (pointer.x >= this.definitionRect.x) && (pointer.x <= (this.definitionRect.x + this.definitionRect.width)) && (pointer.y <= (screenHeight - this.definitionRect.y)))
            {
                return true;
            }
            return this.drawOpen && (pointer.x >= this.drawRect.x) && (pointer.x <= (this.drawRect.x + this.drawRect.width)) && (pointer.y <= (screenHeight - this.drawRect.y));
        }
        return false;
    }

    /// <summary>
    /// Clears every panel flag except the one named; it never sets the named flag, and an unknown
    /// name clears them all. Clearing quizFlag also changes how isNormalScene picks its target.
    /// </summary>
    public virtual void toggleButtons(string inValue)
    {
        if (inValue != "definition")
        {
            this.definitionFlag = false;
        }
        if (inValue != "views")
        {
            this.viewsFlag = false;
        }
        if (inValue != "tools")
        {
            this.toolsFlag = false;
        }
        if (inValue != "screenshot")
        {
            this.screenshotFlag = false;
        }
        if (inValue != "quiz")
        {
            this.quizFlag = false;
        }
        // Any call not naming "help" unloads unused assets and forces a garbage collection.
        if (inValue != "help")
        {
            this.helpFlag = false;
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        if (inValue != "search")
        {
            this.searchFlag = false;
        }
    }
}
