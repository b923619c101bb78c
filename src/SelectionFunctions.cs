using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class SelectionFunctions : MonoBehaviour
{
    private Main_VB mainScriptReference;
    private XMLFunctions xmlFunctionsReference;
    private ObjectInspectionCamera objectInspectionScript;
    private GUIFunctions guiFunctionsReference;
    private CameraFunctions cameraFunctionsReference;
    private UtilityFunctions utilityFunctionsReference;
    private KeyboardMouseFunctions keyboardMouseFunctionsReference;
    private TimelineManagerFunctions timelineManagerFunctionsReference;
    private guiMenu guiMenuReference;
    private mobileControlFunctions mobileControlFunctionsReference;
    public UnityScript.Lang.Array selectedObjects;
    public GameObject lastSelectedObject;
    public bool selectionOverride;
    public Color emissiveHighlightColor;
    public Color emissiveOffColor;
    public Color highlightColor;
    
    public SelectionFunctions()
    {
        this.emissiveHighlightColor = new Color((float)1, (float)1, (float)1);
        this.emissiveOffColor = new Color((float)0, (float)0, (float)0);
        this.highlightColor = new Color((float)0.3764, (float)0.9647, (float)1, (float)1);
    }
    
    public virtual void Awake()
    {
        GameObject mainCamera = GameObject.Find("Main Camera");
        this.mainScriptReference = (Main_VB)this.GetComponent("Main_VB");
        this.xmlFunctionsReference = (XMLFunctions)this.GetComponent("XMLFunctions");
        this.objectInspectionScript = (ObjectInspectionCamera)mainCamera.GetComponent("ObjectInspectionCamera");
        this.guiFunctionsReference = (GUIFunctions)this.GetComponent("GUIFunctions");
        this.cameraFunctionsReference = (CameraFunctions)this.GetComponent("CameraFunctions");
        this.utilityFunctionsReference = (UtilityFunctions)this.GetComponent("UtilityFunctions");
        this.keyboardMouseFunctionsReference = (KeyboardMouseFunctions)this.GetComponent("KeyboardMouseFunctions");
        this.timelineManagerFunctionsReference = (TimelineManagerFunctions)this.GetComponent("TimelineManagerFunctions");
        this.guiMenuReference = (guiMenu)this.GetComponent("guiMenu");
        this.mobileControlFunctionsReference = (mobileControlFunctions)this.GetComponent("mobileControlFunctions");
        this.emissiveOffColor = new Color((float)0, (float)0, (float)0);
        // Awake replaces the constructor's white highlight with the cyan value, so at runtime the
        // highlight is cyan and highlightColor is unused here.
        this.emissiveHighlightColor = new Color((float)0.3764706, (float)0.9647059, (float)1, (float)1);
        this.selectedObjects = new UnityScript.Lang.Array();
    }
    
    public virtual void  selectObject(GameObject gameObj)
    {
        float origAlpha = 0;
        this.selectedObjects.Push(gameObj);
        
        if (gameObj.renderer != null)
        {
            // renderer.materials returns per-object instances, so highlighting changes only this
            // object and not shared assets.
            Material[] materials = gameObj.renderer.materials;
            for (int i = 0, materials_length = materials.Length; i < materials_length; i++)
            {
                // The alpha is saved first because setting _Color writes the full highlight
                // colour, including its alpha; restoring the alpha afterwards keeps transparent
                // parts transparent.
                origAlpha = materials[i].color.a;
                materials[i].SetColor("_Color", this.emissiveHighlightColor);
                // Clearing _MainTex makes the plain highlight colour show. deselect restores the
                // texture from _OrigTex, so the materials are expected to hold that property.
                materials[i].SetTexture("_MainTex", null);
                Color color = materials[i].color;
                color.a = origAlpha;
                materials[i].color = color;
            }
            this.lastSelectedObject = gameObj;
        }
        else
        {
            // A node with no renderer of its own is highlighted through its renderer-bearing
            // descendants.
            this.highlightChildren(gameObj.transform);
            this.lastSelectedObject = gameObj;
        }
    }
    
    public virtual void  selectVisibleObject(GameObject gameObj)
    {
        float origAlpha = 0;
	
	    // if the renderer exists and the renderer is enabled then add it to the selected list
        if (gameObj.transform.renderer && gameObj.transform.renderer.enabled)
            this.selectedObjects.Push(gameObj);

        if (gameObj.renderer != null)
        {
            if (gameObj.transform.renderer.enabled)
            {
                Material[] materials = gameObj.renderer.materials;
                for (int i = 0, materials_length = materials.Length; i < materials_length; i++)
                {
                    origAlpha = materials[i].color.a;
                    materials[i].SetColor("_Color", this.emissiveHighlightColor);
                    materials[i].SetTexture("_MainTex", null);
                    Color color = materials[i].color;
                    color.a = origAlpha;
                    materials[i].color = color;
                }
                this.lastSelectedObject = gameObj;
            }
        }
        else
            this.highlightVisibleChildren(gameObj.transform);
    }
    
    //i added this so that gameObjects can be selected selected by the global instance IDs which are stored in the color hash
    public virtual void  selectVisibleObjectByID(string inValue)
    {
        GameObject target;
        	
        // parseInt turns the colour-hash key string into the integer key that both object hashes
        // use.
        int uniquekey = UnityBuiltins.parseInt(inValue);

        // extraGamObjHash is checked before gamObjHash, so a key in both resolves to the extra
        // entry.
        if (this.xmlFunctionsReference.extraGamObjHash.ContainsKey(uniquekey))
        {
            target = (GameObject)this.xmlFunctionsReference.extraGamObjHash[uniquekey];
        }
        else
        {
            target = (GameObject)this.xmlFunctionsReference.gamObjHash[uniquekey];
        }

        // The "Saved Views" node is never selectable by ID.
        if (target.name == "Saved Views")
        return;

        // duplicateObjects holds the copy made when a "^" chain was split. The copy replaces the
        // hashed object only while its renderer is enabled, so hidden copies are never selected.
        GameObject duplicate = (GameObject)this.mainScriptReference.duplicateObjects[uniquekey];

        if (duplicate != null && duplicate.transform.renderer.enabled)
        {
            target = duplicate;
        }

        this.selectVisibleObject(target);
    }
    
    //i added this so that gameObjects can be selected selected by the global instance IDs which are stored in the color hash
    public virtual void  selectObjectByID(string inValue)
    {
        GameObject target;
        
        int uniquekey = UnityBuiltins.parseInt(inValue);

        if (this.xmlFunctionsReference.extraGamObjHash.ContainsKey(uniquekey))
        {
            target = (GameObject)this.xmlFunctionsReference.extraGamObjHash[uniquekey];
        }
        else
        {
            target = (GameObject)this.xmlFunctionsReference.gamObjHash[uniquekey];
        }

        if (target.name == "Saved Views")
        return;

        GameObject duplicate = (GameObject)this.mainScriptReference.duplicateObjects[uniquekey];

        if (duplicate != null && duplicate.transform.renderer.enabled)
        {
            target = duplicate;
        }
        this.selectObject(target);
    }

    //this selects only the last (leaf node) of an object with multiple ^s in its name
    public virtual void  highlightVisibleChildren(Transform obj)
    {
        GameObject duplicateObj = null;
        float origAlpha = 0;
		
		//enumerate the contents of the passed in transform
        IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(obj.transform);
        Transform curObj;

        //if the transform passed in has any children; proceed in enumerating the contents
        if (obj.childCount != 0)
            while (childEnumerator.MoveNext())
            {
                curObj = (Transform)childEnumerator.Current;

                //get the GameObject associated with the Transform found in the hash
                duplicateObj = (GameObject)this.mainScriptReference.duplicateObjects[curObj.GetInstanceID()];

                // The Update calls write the current element back into the runtime enumerator;
                // they are kept right after each curObj assignment.
                UnityRuntimeServices.Update(childEnumerator, curObj);

                //check if the current enumerated Transform has a copy in the duplicate GameObjects hash
                //copies are stored in the hash when an object with multiple ^s in its name becomes "broken", and the last element is made to still retain the name of the original GameObject
                //the copy is only used if its renderer is enabled
                if (duplicateObj != null && duplicateObj.transform.renderer.enabled)
                {
                    curObj = duplicateObj.transform;

                    UnityRuntimeServices.Update(childEnumerator, curObj);
                }

                //if the Transform has a direct reference to it's Renderer component; select the leaf object
                if (curObj.renderer != null)
                {
                    //only highlight if the renderer is enabled for this object
                    if (curObj.renderer.enabled)
                    {
                        Material[] materials = curObj.renderer.materials;
                        for (int i = 0, materials_length = materials.Length; i < materials_length; i++)
                        {
                            origAlpha = materials[i].color.a;
                            materials[i].SetColor("_Color", this.emissiveHighlightColor);
                            materials[i].SetTexture("_MainTex", null);
                            Color color = materials[i].color;
                            color.a = origAlpha;
                            materials[i].color = color;
                        }

                        //i added this because for one-lane objects, the last outputted selection is the object that is highlighted
                        this.lastSelectedObject = curObj.gameObject;

                        UnityRuntimeServices.Update(childEnumerator, curObj);
                        // Writing at index length appends to the UnityScript Array. Only visible
                        // leaves are recorded here, unlike highlightChildren, which records every
                        // child it visits.
                        this.selectedObjects[this.selectedObjects.length] = curObj.gameObject;
                        UnityRuntimeServices.Update(childEnumerator, curObj);
                    }
                }
                else//we need to go one level deeper to find the renderer
                {
                    highlightVisibleChildren(curObj);
                    UnityRuntimeServices.Update(childEnumerator, curObj);
                }
            }
    }

    //this selects only the last (leaf node) of an object with multiple ^s in its name
    public virtual void  highlightChildren(Transform obj)
    {
		
        GameObject duplicateObj = null;
        float origAlpha = 0;

        //enumerate the contents of the passed in transform
        IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(obj.transform);
        Transform curObj;

        //if the transform passed in has any children; proceed in enumerating the contents
        if (obj.childCount != 0)
            while (childEnumerator.MoveNext())
            {
                curObj = (Transform)childEnumerator.Current;

                //get the GameObject associated with the Transform found in the hash
                duplicateObj = (GameObject)this.mainScriptReference.duplicateObjects[curObj.GetInstanceID()];

                UnityRuntimeServices.Update(childEnumerator, curObj);

                //check if the current enumerated Transform has a copy in the duplicate GameObjects hash
                //copies are stored in the hash when an object with multiple ^s in its name becomes "broken", and the last element is made to still retain the name of the original GameObject
                if (duplicateObj != null && duplicateObj.transform.renderer.enabled)
                {
                    curObj = duplicateObj.transform;
                    
                    UnityRuntimeServices.Update(childEnumerator, curObj);
                }

                //if the Transform has a direct reference to it's Renderer component; select the leaf object
                if (curObj.renderer != null)
                {
                    Material[] materials = curObj.renderer.materials;
                    for (int i = 0, materials_length = materials.Length; i < materials_length; i++)
                    {
                        origAlpha = materials[i].color.a;
                        materials[i].SetColor("_Color", this.emissiveHighlightColor);
                        materials[i].SetTexture("_MainTex", null);
                        Color color = materials[i].color;
                        color.a = origAlpha;
                        materials[i].color = color;
                    }

                    //i added this because for one-lane objects, the last outputted selection is the object that is highlighted
                    this.lastSelectedObject = curObj.gameObject;

                    UnityRuntimeServices.Update(childEnumerator, curObj);
                }
                else//we need to go one level deeper to find the renderer
                {
                    highlightChildren(curObj);
                    UnityRuntimeServices.Update(childEnumerator, curObj);
                }

                // Every child visited, leaf or group, is appended, including the duplicate when
                // one replaced the child. Later deselects find them through the ancestor test.
                this.selectedObjects[this.selectedObjects.length] = curObj.gameObject;

                UnityRuntimeServices.Update(childEnumerator, curObj);
            }
    }
    
    public virtual void  deselectChildren(Transform obj)
    {
        float alpha = 0;

        IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(obj.transform);
        Transform curObj;
        
        if (obj.childCount != 0)
            while (childEnumerator.MoveNext())
            {
                curObj = (Transform)childEnumerator.Current;
                if (curObj.renderer != null)
                {
                    Material[] materials = curObj.renderer.materials;
                    for (int i = 0, materials_length = materials.Length; i < materials_length; i++)
                    {
                        alpha = materials[i].color.a;
                        // Undoes the highlight from stored _OrigColor/_OrigTex and keeps the
                        // current alpha, like the select path.
                        materials[i].SetColor("_Color", materials[i].GetColor("_OrigColor"));
                        materials[i].SetTexture("_MainTex", materials[i].GetTexture("_OrigTex"));
                        Color color = materials[i].color;
                        color.a = alpha;
                        materials[i].color = color;
                    }
                }
                else
                {
                    this.deselectChildren(curObj);
                    UnityRuntimeServices.Update(childEnumerator, curObj);
                }
                // Clearing each child's timeline flag mirrors addChildrenToHash, so the timeline
                // table drops the whole branch.
                this.timelineManagerFunctionsReference.selectionHash[curObj.GetInstanceID()] = 0;

                UnityRuntimeServices.Update(childEnumerator, curObj);
            }
    }
    
    /// <summary>
    /// inValue is not read; callers pass "placeholder".
    /// </summary>
    public virtual void  deselectAll(string inValue)
    {
        float alpha = 0;
        GameObject gameObj = null;
        
        if (this.selectedObjects.length > 0)
        {
            for (int i = 0; i < this.selectedObjects.length; i++)
            {
                // Entries may be GameObjects (leaf picks) or Transforms (selectParent), so each is
                // converted to a GameObject before its materials are restored.
                if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetTypeOf(this.selectedObjects[i]), typeof(GameObject)))
                {
                    gameObj = (GameObject)this.selectedObjects[i];
                }
                else if (((this.selectedObjects[i] as Transform)).gameObject != null)
                    gameObj = ((this.selectedObjects[i] as Transform)).gameObject;

                // Renderer-less entries are skipped here; their leaves are restored through their
                // own entries in the list.
                if (gameObj.renderer != null)
                {
                    Material[] materials = gameObj.renderer.materials;
                    for (int j = 0, materials_length = materials.Length; j < materials_length; j++)
                    {
                        alpha = materials[j].color.a;
                        materials[j].SetColor("_Color", materials[j].GetColor("_OrigColor"));
                        materials[j].SetTexture("_MainTex", materials[j].GetTexture("_OrigTex"));
                        Color color = materials[j].color;
                        color.a = alpha;
                        materials[j].color = color;
                    }
                }
            }
            this.selectedObjects.Clear();
            this.lastSelectedObject = null;
        }
        // The timeline table is cleared even when nothing was selected, so it never keeps stale
        // flags.
        this.timelineManagerFunctionsReference.selectionHash.Clear();
    }
    
    // this is used to deselect the leaf objects that are highlighted if a parent is deselected
    public virtual void  deselectObject(Transform obj)
    {
        float alpha = 0;
        GameObject gameObj;
        int i = 0;
        int lastIndex = 0;
	
        if (obj.renderer != null)
        {
            Material[] materials = obj.renderer.materials;
            for (int m = 0, materials_length = materials.Length; m < materials_length; m++)
            {
                alpha = materials[m].color.a;
                materials[m].SetColor("_Color", materials[m].GetColor("_OrigColor"));
                materials[m].SetTexture("_MainTex", materials[m].GetTexture("_OrigTex"));
                Color color = materials[m].color;
                color.a = alpha;
                materials[m].color = color;
            }
        }
        else
            this.deselectChildren(obj);
        
        gameObj = null;
        
        for (i = 0; i < this.selectedObjects.length; i++)
        {
            if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetTypeOf(this.selectedObjects[i]), typeof(GameObject)))
            {
                gameObj = (GameObject)this.selectedObjects[i];
            }
            else if (((this.selectedObjects[i] as Transform)).gameObject != null)
                gameObj = ((this.selectedObjects[i] as Transform)).gameObject;
            //find node in selectedObjects whose transform matches obj
            if (gameObj == obj || this.utilityFunctionsReference.isAncestor(gameObj.transform, obj))
            {
                // Removes both the entry itself and any entry under obj's branch, so leaves
                // highlighted through a parent leave the list along with it.
                this.selectedObjects.splice(i, 1, new object[]{});
                
                //this is a fix to make sure we don;t go out of bounds
                i--;
            }
        }
        this.timelineManagerFunctionsReference.selectionHash[obj.transform.GetInstanceID()] = 0;
        
        lastIndex = this.selectedObjects.length;
        if (lastIndex >= 1)
        {
            this.lastSelectedObject = (GameObject)this.selectedObjects[lastIndex - 1];
            // Walks backwards to the nearest selected entry that has a renderer, so parents pushed
            // by selectParent are skipped. The loop can read index -1 once lastIndex reaches 0 and
            // the entry still has no renderer.
            while (!this.lastSelectedObject.renderer && lastIndex >= 1)
            {
                lastIndex--;
                this.lastSelectedObject = (GameObject)this.selectedObjects[lastIndex];
            }
        }
        // Once the list is empty, or no entry with a renderer was found, there is no leaf to
        // report as the last selection.
        if (this.selectedObjects.length == 0 || this.lastSelectedObject.renderer == null)
            this.lastSelectedObject = null;
    }
    
	//i added this so that gameObjects can be selected selected by the global instance IDs which are stored in the color hash
    public virtual void  deselectObjectByID(string inValue)
    {
        float origAlpha = 0;
        GameObject target;
        int uniquekey = UnityBuiltins.parseInt(inValue);

		//color hash stores uniqueIDs

        if (this.xmlFunctionsReference.extraGamObjHash.ContainsKey(uniquekey))
        {
            target = (GameObject)this.xmlFunctionsReference.extraGamObjHash[uniquekey];
        }
        else
        {
            target = (GameObject)this.xmlFunctionsReference.gamObjHash[uniquekey];
        }
        
        GameObject duplicate = (GameObject)this.mainScriptReference.duplicateObjects[uniquekey];
        
        // A duplicate with an enabled renderer stands in for the original key's object, matching
        // the object the select-by-ID paths highlighted.
        if (duplicate != null && duplicate.transform.renderer.enabled)
        {
            target = duplicate;
        }
        
        if (target.renderer != null)
        {
            Material[] materials = target.renderer.materials;
            for (int i = 0, materials_length = materials.Length; i < materials_length; i++)
            {
                origAlpha = materials[i].color.a;
                materials[i].SetColor("_Color", materials[i].GetColor("_OrigColor"));
                materials[i].SetTexture("_MainTex", materials[i].GetTexture("_OrigTex"));
                Color color = materials[i].color;
                color.a = origAlpha;
                materials[i].color = color;
            }
        }
        else
		{
            this.deselectChildren(target.transform);
		}

        int j = 0;
        GameObject gameObj = null;
        for (j = 0; j < this.selectedObjects.length; j++)
        {
            gameObj = null;
            if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetTypeOf(this.selectedObjects[j]), typeof(GameObject)))
            {
                gameObj = (GameObject)this.selectedObjects[j];
            }
            else if (((this.selectedObjects[j] as Transform)).gameObject != null)
			{
                gameObj = ((this.selectedObjects[j] as Transform)).gameObject;
			}

            //find node in selectedObjects whose transform matches obj
            if (gameObj == target || this.utilityFunctionsReference.isAncestor(gameObj.transform, target.transform))
            {
				this.selectedObjects.splice(j, 1, new object[]{});

                //this is a fix to make sure we don;t go out of bounds
                j--;
			}
        }

        int lastIndex = this.selectedObjects.length;
        
		if (lastIndex >= 1)
        {
            this.lastSelectedObject = (GameObject)this.selectedObjects[lastIndex - 1];
            while (!this.lastSelectedObject.renderer && lastIndex >= 1)
            {
                lastIndex--;
                //if the last element of the selected Object doesn't have a reference to a renderer, take the second to last object
                this.lastSelectedObject = (GameObject)this.selectedObjects[lastIndex];
            }
        }

		//this is the case when there is no lastSelected Object

        if (this.selectedObjects.length == 0 || this.lastSelectedObject.renderer == null)
            this.lastSelectedObject = null;
    }
    
    public virtual void  selectParent(Transform obj)
    {
        bool selected = false;
        
        for (int i = 0; i < this.selectedObjects.length; i++)
            if (RuntimeServices.EqualityOperator(this.selectedObjects[i], obj))
                selected = true;
        
        // Clicking an already selected parent toggles it off, except during camera animation or a
        // double click, when it is selected again.
        if (selected && !this.cameraFunctionsReference.animating && !this.mainScriptReference.dblClick)
            this.deselectObject(obj);
        else
        {
            // Shift or a double click adds to the selection; otherwise the previous selection is
            // cleared first.
            if (!this.mainScriptReference.dblClick && !this.mainScriptReference.shiftDown)
            {
                this.deselectAll("placeholder");
                this.timelineManagerFunctionsReference.selectionHash.Clear();
            }
            
            // The parent is stored as a Transform. Because it has no renderer, deselect's search
            // for the last renderer-bearing entry skips it.
            this.selectedObjects[this.selectedObjects.length] = obj.transform;

            this.timelineManagerFunctionsReference.selectionHash[obj.transform.GetInstanceID()] = 1;
            //add all children to selectionHash
            addChildrenToHash(obj.transform);

            highlightChildren(obj);
            this.lastSelectedObject = obj.gameObject;
        }
    }
    
    /// <summary>
    /// Marks the whole subtree as selected in the timeline table, depth first. A leaf with no
    /// children adds only itself.
    /// </summary>
    public virtual void  addChildrenToHash(Transform obj)
    {
        Transform curObj;
        IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(obj);
            while (childEnumerator.MoveNext())
            {
                curObj = (Transform)childEnumerator.Current;
                this.timelineManagerFunctionsReference.selectionHash[curObj.GetInstanceID()] = 1;
                UnityRuntimeServices.Update(childEnumerator, curObj);
                
                if (curObj.childCount != 0)
                {
                    addChildrenToHash(curObj);
                    UnityRuntimeServices.Update(childEnumerator, curObj);
                }
            }
    }

    public virtual void  bubbleSelect(Transform obj)
    {
        Transform curObj;
        IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(obj);
            while (childEnumerator.MoveNext())
            {
                curObj = (Transform)childEnumerator.Current;
                
                // Only children whose names start with "^" are selected. Nested ifs: a "^" leaf is
                // selected, and any other child is searched deeper.
                if (curObj.name.IndexOf("^") == 0)
                if (curObj.childCount == 0)
                {
                    lastSelectedObject = curObj.gameObject;
                    UnityRuntimeServices.Update(childEnumerator, curObj);
                    // The leaf is appended here and again by selectObject's Push, so it appears
                    // twice in selectedObjects.
                    selectedObjects[selectedObjects.length] = lastSelectedObject;
                    mainScriptReference.rightMouseDownSavePosition = true;
                    selectObject(curObj.gameObject);
                    UnityRuntimeServices.Update(childEnumerator, curObj);
                    timelineManagerFunctionsReference.selectionHash[curObj.GetInstanceID()] = 1;
                    UnityRuntimeServices.Update(childEnumerator, curObj);
                }
                else
                {
                    bubbleSelect(curObj);
                    UnityRuntimeServices.Update(childEnumerator, curObj);
                }
            }
    }
    
    public virtual void  selectEvent()
    {
        // Ignores GUI touches and multi-touch gestures (two or more touches), so pinch or pan
        // never changes the selection.
        if (!this.guiMenuReference.Touch(false))
        if (this.mobileControlFunctionsReference.totalTouches < 2)
        {
            // Any pick takes the timeline off its rails.
            this.timelineManagerFunctionsReference.onRails = false;
            GameObject highestParent = null;
            GameObject thisKeyObj = null;
            thisKeyObj = (GameObject)this.mainScriptReference.getColorHash()[this.keyboardMouseFunctionsReference.currentKey];
            highestParent = thisKeyObj;
            if (thisKeyObj != null)
            {
                string checkString = highestParent.transform.name;
                int stringIndex = 0;
                // Counts the leading "^" characters of the clicked part's name; each one moves the
                // selection one parent level up. Example: "^^Bolt" gives 2, so the part's
                // grandparent becomes highestParent. The climb stops early at the scene root.
                while (checkString.IndexOf("^") == 0)
                {
                    stringIndex++;
                    checkString = checkString.Substring(1);
                }
                while (stringIndex > 0 && highestParent.transform.parent)
                {
                    highestParent = highestParent.transform.parent.gameObject;
                    stringIndex--;
                }
            }
            
			//only when the click is not over the GUI, the joystick or the wheel
            if (!this.mainScriptReference.mouseClickOverGUI && !this.guiFunctionsReference.joystickClicked && !this.guiFunctionsReference.wheelClicked)
            {
                if (thisKeyObj != null)
                {
                    GameObject obj = thisKeyObj;
                    if (this.mainScriptReference.pDown && highestParent == thisKeyObj)
                    {
                        // Picks the grandparent of the parent only when the great-grandparent is
                        // named "Body"; a shallower part picks its parent.
                        if (obj.transform.parent.parent && obj.transform.parent.parent.parent && obj.transform.parent.parent.parent.name == "Body")
                            this.selectParent(obj.transform.parent.parent);
                        else
                        this.selectParent(obj.transform.parent);
                    }
                    else
                        if (obj.renderer)
                    {
                        // Only the first material is compared. A part whose first material looks
                        // unchanged is treated as unselected even if other materials are
                        // highlighted.
                        Color origColor = obj.renderer.material.GetColor("_OrigColor");
                        origColor.a = 1;
                        
                        Color highlightedColor = obj.renderer.material.GetColor("_Color");
                        highlightedColor.a = 1;
                        
						//if the object is already highlighted and selection is not overridden
                            if (highlightedColor != origColor && !this.selectionOverride)
                                if (this.mainScriptReference.shiftDown)
                                this.deselectObject(obj.transform);
                            else
                            {
                                this.deselectAll("placeholder");
                                this.timelineManagerFunctionsReference.selectionHash.Clear();
                            }
                        else
                        {
                            if (this.selectedObjects.length > 0 && !this.mainScriptReference.shiftDown)
                            {
                                this.deselectAll("placeholder");
                                this.timelineManagerFunctionsReference.selectionHash.Clear();
                            }
                            this.lastSelectedObject = highestParent;
                            this.mainScriptReference.rightMouseDownSavePosition = true;
                            Transform selectedTransform = this.lastSelectedObject.transform;
                            this.selectObject(this.lastSelectedObject);

							//i added this so that when intializing the lastSelectedObject is output to the xmloutputfunction the correct selection xml data  (if this isnt set the player object seems to intially be set as the lastSelectedObject but never retrived by the button function
							this.lastSelectedObject = highestParent;

                            this.timelineManagerFunctionsReference.selectionHash[selectedTransform.GetInstanceID()] = 1;
                        }

                    }
                }
                else
                {
                    // A click on empty space clears the selection unless shift is held, but the
                    // timeline table is cleared in every case.
                    if (!this.mainScriptReference.shiftDown)
                        this.deselectAll("placeholder");
                    this.mainScriptReference.mouseDownOnBody = false;
                    this.timelineManagerFunctionsReference.selectionHash.Clear();
                }
            }
            else
            {
                this.mainScriptReference.mouseDownOnBody = false;
            }
        }
    }
}
