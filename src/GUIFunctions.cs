using UnityEngine;
using System.Collections;
using System;

using Boo.Lang;

using UnityScript.Lang;

/// <summary>
/// Unity component that must share its GameObject with Main_VB, XMLFunctions, SelectionFunctions,
/// VisibilityFunctions, guiMenu, CameraFunctions, TimelineManagerFunctions and the other fetched
/// scripts, because Awake finds each of them with GetComponent on this object; a missing one leaves
/// its field null and the first method that uses it throws.
/// </summary>
[System.Serializable]
public class GUIFunctions : MonoBehaviour
{
	/// <summary>
	/// Supplies allRenderers, exceptionObjects, exceptionObjectLists, transSecretShader,
	/// transLevel, mouseClickOverGUI and the main and GUI cameras used below.
	/// </summary>
	private Main_VB mainScriptReference;

	/// <summary>
	/// Supplies the shader tables keyed by material name (shaderHash for allRenderers,
	/// extraShaderHash for extraRenderers), the optional extraRenderers list and the extra
	/// exception collections.
	/// </summary>
	private XMLFunctions xmlFunctionsReference;

	/// <summary>
	/// Its selectedObjects list decides whether the "others" methods change anything, and which
	/// objects the per-selection methods act on.
	/// </summary>
	private SelectionFunctions selectionFunctionsReference;

	/// <summary>
	/// Inspection camera script found on the "Main Camera" object rather than on this GameObject;
	/// dragBody moves its pivot.
	/// </summary>
	private ObjectInspectionCamera objectInspectionScript;

	/// <summary>
	/// Provides showObjectByID, hideObjectByID and transparentObjectByID, which take a transform
	/// instance ID as a decimal string, and the addedObjects table read by showAllActive.
	/// </summary>
	private VisibilityFunctions visibilityFunctionsReference;

	/// <summary>
	/// Only its animating flag is written here, by resetView.
	/// </summary>
	private CameraFunctions cameraFunctionsReference;

	private UtilityFunctions utilityFunctionsReference;

	/// <summary>
	/// Consulted by joystickCheck so the joystick ignores presses at the end of the scene or while
	/// a quiz is being exited.
	/// </summary>
	private guiMenu guiMenuReference;

	private KeyboardMouseFunctions keyboardMouseFunctionsReference;

	/// <summary>
	/// Shared timeline state: visibilityHash keyed by transform instance ID, disabledObjects
	/// indexed by frame, lastExecutedFrame, keyframes, seekTime, selectionHash and the onRails,
	/// blinking, fading and timelinePlay flags.
	/// </summary>
	private TimelineManagerFunctions timelineManagerFunctionsReference;

	/// <summary>
	/// True after joystickCheck's raycast hit the "Joystick" collider while the scene and quiz
	/// checks allowed it; any other outcome of that check sets it false.
	/// </summary>
	public bool joystickClicked;

	/// <summary>
	/// True after wheelCheck's raycast hit the "Disc" collider; any other outcome of that check
	/// sets it false.
	/// </summary>
	public bool wheelClicked;

	/// <summary>
	/// Mouse position stored when a joystick press was accepted; a rejected check leaves the
	/// previous value in place.
	/// </summary>
	public Vector3 initJoystickClick;

	/// <summary>
	/// Mouse position stored when a wheel press was accepted; a rejected check leaves the previous
	/// value in place.
	/// </summary>
	public Vector3 initWheelClick;

	public float initWheelDegrees;

	public GUIFunctions()
	{
	}

	/// <summary>
	/// Looks up every collaborator once by component name, so later methods can use the fields
	/// without checks. GameObject.Find returns null when no object is called "Main Camera", and the
	/// ObjectInspectionCamera lookup then throws.
	/// </summary>
	public virtual void Awake()
	{
		GameObject mainCameraObject = GameObject.Find("Main Camera");
		this.mainScriptReference = (Main_VB)this.GetComponent("Main_VB");
		this.xmlFunctionsReference = (XMLFunctions)this.GetComponent("XMLFunctions");
		this.selectionFunctionsReference = (SelectionFunctions)this.GetComponent("SelectionFunctions");
		this.objectInspectionScript = (ObjectInspectionCamera)mainCameraObject.GetComponent("ObjectInspectionCamera");
		this.visibilityFunctionsReference = (VisibilityFunctions)this.GetComponent("VisibilityFunctions");
		this.guiMenuReference = (guiMenu)this.GetComponent("guiMenu");
		this.cameraFunctionsReference = (CameraFunctions)this.GetComponent("CameraFunctions");
		this.utilityFunctionsReference = (UtilityFunctions)this.GetComponent("UtilityFunctions");
		this.keyboardMouseFunctionsReference = (KeyboardMouseFunctions)this.GetComponent("KeyboardMouseFunctions");
		this.timelineManagerFunctionsReference = (TimelineManagerFunctions)this.GetComponent("TimelineManagerFunctions");
	}

	/// <summary>
	/// Makes everything except the selection transparent. With a selection, each enabled renderer
	/// whose first material still has the RGB of its _OrigColor fades to transLevel, every renderer
	/// whose colour differs is re-enabled and made solid, and the selection's exception objects are
	/// then shown again. With no selection, every renderer in both lists fades.
	/// </summary>
	public virtual void transparentOthers(string inValue)
	{
		GameObject selectedObject = null;
		GameObject exceptionObject = null;
		Color origColor = default(Color);
		Material material = null;
		float origAlpha = 0f;
		Renderer renderer = null;
		// An empty selection has nothing to keep solid, so the else branch fades the whole scene
		// without any colour test.
		if (this.selectionFunctionsReference.selectedObjects.length > 0)
		{
			for (IEnumerator rendererEnumerator = this.mainScriptReference.allRenderers.GetEnumerator(); rendererEnumerator.MoveNext(); )
			{
				renderer = (Renderer)rendererEnumerator.Current;
				// Copying the current alpha into origColor makes the equality test compare RGB
				// only: current (1,0,0,0.3) and _OrigColor (1,0,0,1) become equal, so an already
				// faded renderer stays on the transparent path, while a renderer tinted away from
				// _OrigColor takes the solid path.
				origColor = renderer.material.GetColor("_OrigColor");
				origColor.a = renderer.material.color.a;
				if (renderer.material.color == origColor)
				{
					// A disabled renderer that matches its original colour stays hidden, and its
					// visibilityHash entry is left as it was.
					if (renderer.enabled)
					{
						this.timelineManagerFunctionsReference.visibilityHash[renderer.gameObject.transform.GetInstanceID()] = 1;
						// Every material of the renderer is switched, not only the first, and
						// alpha is set to transLevel whatever each material's previous alpha was.
						for (IEnumerator materialEnumerator = renderer.materials.GetEnumerator(); materialEnumerator.MoveNext(); )
						{
							material = (Material)materialEnumerator.Current;
							material.shader = this.mainScriptReference.transSecretShader;
							Color transColor = material.color;
							transColor.a = this.mainScriptReference.transLevel;
							material.color = transColor;
						}
						renderer.transform.tag = "transObject";
					}
				}
				else
				{
					// Renderers whose colour differs from _OrigColor are enabled again and
					// restored, each material getting its shader back from shaderHash and the
					// alpha of its own _OrigColor.
					renderer.enabled = true;
					for (IEnumerator materialEnumerator = renderer.materials.GetEnumerator(); materialEnumerator.MoveNext(); )
					{
						material = (Material)materialEnumerator.Current;
						origAlpha = material.GetColor("_OrigColor").a;
						// The shader is looked up by material name, so shaderHash needs an entry
						// for every material name used by allRenderers.
						material.shader = (Shader)this.xmlFunctionsReference.shaderHash[material.name];
						Color solidColor = material.color;
						solidColor.a = origAlpha;
						material.color = solidColor;
					}
					this.timelineManagerFunctionsReference.visibilityHash[renderer.gameObject.transform.GetInstanceID()] = 0;
					renderer.transform.tag = "solidObject";
				}
			}
			// extraRenderers may be null, so this second pass runs only when the list exists; it
			// applies the same rules but restores shaders from extraShaderHash.
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.xmlFunctionsReference.extraRenderers, null))
			{
				for (IEnumerator rendererEnumerator = this.xmlFunctionsReference.extraRenderers.GetEnumerator(); rendererEnumerator.MoveNext(); )
				{
					renderer = (Renderer)rendererEnumerator.Current;
					origColor = renderer.material.GetColor("_OrigColor");
					origColor.a = renderer.material.color.a;
					if (renderer.material.color == origColor)
					{
						if (renderer.enabled)
						{
							this.timelineManagerFunctionsReference.visibilityHash[renderer.gameObject.transform.GetInstanceID()] = 1;
							for (IEnumerator materialEnumerator = renderer.materials.GetEnumerator(); materialEnumerator.MoveNext(); )
							{
								material = (Material)materialEnumerator.Current;
								material.shader = this.mainScriptReference.transSecretShader;
								Color transColor = material.color;
								transColor.a = this.mainScriptReference.transLevel;
								material.color = transColor;
							}
							renderer.transform.tag = "transObject";
						}
					}
					else
					{
						renderer.enabled = true;
						for (IEnumerator materialEnumerator = renderer.materials.GetEnumerator(); materialEnumerator.MoveNext(); )
						{
							material = (Material)materialEnumerator.Current;
							origAlpha = material.GetColor("_OrigColor").a;
							material.shader = (Shader)this.xmlFunctionsReference.extraShaderHash[material.name];
							Color solidColor = material.color;
							solidColor.a = origAlpha;
							material.color = solidColor;
						}
						this.timelineManagerFunctionsReference.visibilityHash[renderer.gameObject.transform.GetInstanceID()] = 0;
						renderer.transform.tag = "solidObject";
					}
				}
			}
			// After the scene-wide pass, each selected object's related exception objects are
			// shown again so that they stay visible with it.
			for (int i = 0; i < this.selectionFunctionsReference.selectedObjects.length; i++)
			{
				selectedObject = (GameObject)this.selectionFunctionsReference.selectedObjects[i];
				int objectIndex = 0;
				int exceptionIndex = 0;
				int memberIndex = 0;
				ExceptionList exceptionList = null;
				// Exception objects match only as a direct parent: the selected object's immediate
				// parent transform must be the exception object's transform, so a grandparent does
				// not match.
				for (objectIndex = 0; objectIndex < this.mainScriptReference.exceptionObjects.Count; objectIndex++)
				{
					exceptionObject = this.mainScriptReference.exceptionObjects[objectIndex];
					if (selectedObject.transform.parent == exceptionObject.transform)
					{
						// The ID is passed as text by concatenating the empty string with the
						// instance ID, so 12345 becomes "12345".
						this.visibilityFunctionsReference.showObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionObject.transform.GetInstanceID()));
					}
				}
				// Exception lists are all or nothing: if the selected transform equals any member,
				// every member of that list is shown, the selected object included; a transform
				// listed twice causes the whole list to be shown twice.
				for (objectIndex = 0; objectIndex < this.mainScriptReference.exceptionObjectLists.Count; objectIndex++)
				{
					exceptionList = (ExceptionList)this.mainScriptReference.exceptionObjectLists[objectIndex];
					for (exceptionIndex = 0; exceptionIndex < exceptionList.exceptions.Count; exceptionIndex++)
					{
						if (selectedObject.transform == exceptionList.exceptions[exceptionIndex].transform)
						{
							for (memberIndex = 0; memberIndex < exceptionList.exceptions.Count; memberIndex++)
							{
								this.visibilityFunctionsReference.showObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionList.exceptions[memberIndex].transform.GetInstanceID()));
							}
						}
					}
				}
				// The same parent and list checks are repeated against the exception collections
				// loaded into XMLFunctions.
				for (objectIndex = 0; objectIndex < this.xmlFunctionsReference.extraExceptionObjects.Count; objectIndex++)
				{
					exceptionObject = (GameObject)this.xmlFunctionsReference.extraExceptionObjects[objectIndex];
					if (selectedObject.transform.parent == exceptionObject.transform)
					{
						this.visibilityFunctionsReference.showObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionObject.transform.GetInstanceID()));
					}
				}
				for (objectIndex = 0; objectIndex < this.xmlFunctionsReference.extraExceptionObjectLists.Count; objectIndex++)
				{
					exceptionList = (ExceptionList)this.xmlFunctionsReference.extraExceptionObjectLists[objectIndex];
					for (exceptionIndex = 0; exceptionIndex < exceptionList.exceptions.Count; exceptionIndex++)
					{
						if (selectedObject.transform == exceptionList.exceptions[exceptionIndex].transform)
						{
							for (memberIndex = 0; memberIndex < exceptionList.exceptions.Count; memberIndex++)
							{
								this.visibilityFunctionsReference.showObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionList.exceptions[memberIndex].transform.GetInstanceID()));
							}
						}
					}
				}
			}
		}
		else
		{
			// With no selection, every renderer in allRenderers gets transSecretShader, transLevel
			// alpha, visibilityHash 1 and the transObject tag, whether it is enabled or not; its
			// enabled state is not changed.
			for (IEnumerator rendererEnumerator = this.mainScriptReference.allRenderers.GetEnumerator(); rendererEnumerator.MoveNext(); )
			{
				renderer = (Renderer)rendererEnumerator.Current;
				this.timelineManagerFunctionsReference.visibilityHash[renderer.gameObject.transform.GetInstanceID()] = 1;
				for (IEnumerator materialEnumerator = renderer.materials.GetEnumerator(); materialEnumerator.MoveNext(); )
				{
					material = (Material)materialEnumerator.Current;
					material.shader = this.mainScriptReference.transSecretShader;
					Color transColor = material.color;
					transColor.a = this.mainScriptReference.transLevel;
					material.color = transColor;
				}
				renderer.transform.tag = "transObject";
			}
			// The same fade is applied to extraRenderers when that list exists.
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.xmlFunctionsReference.extraRenderers, null))
			{
				for (IEnumerator rendererEnumerator = this.xmlFunctionsReference.extraRenderers.GetEnumerator(); rendererEnumerator.MoveNext(); )
				{
					renderer = (Renderer)rendererEnumerator.Current;
					this.timelineManagerFunctionsReference.visibilityHash[renderer.gameObject.transform.GetInstanceID()] = 1;
					for (IEnumerator materialEnumerator = renderer.materials.GetEnumerator(); materialEnumerator.MoveNext(); )
					{
						material = (Material)materialEnumerator.Current;
						material.shader = this.mainScriptReference.transSecretShader;
						Color transColor = material.color;
						transColor.a = this.mainScriptReference.transLevel;
						material.color = transColor;
					}
					renderer.transform.tag = "transObject";
				}
			}
		}
	}

	/// <summary>
	/// Hides everything except the selection. With a selection, renderers still at their original
	/// RGB are disabled, the others are made solid, the hosting page is notified, and the
	/// selection's exception objects are shown again. With no selection the method changes nothing
	/// and makes no page call.
	/// </summary>
	public virtual void hideOthers(string inValue)
	{
		GameObject selectedObject = null;
		GameObject exceptionObject = null;
		if (this.selectionFunctionsReference.selectedObjects.length > 0)
		{
			Renderer renderer = null;
			Color origColor = default(Color);
			Material material = null;
			float origAlpha = 0f;
			for (IEnumerator rendererEnumerator = this.mainScriptReference.allRenderers.GetEnumerator(); rendererEnumerator.MoveNext(); )
			{
				renderer = (Renderer)rendererEnumerator.Current;
				// Same RGB-only comparison as in transparentOthers: the current alpha is copied
				// over before the test.
				origColor = renderer.material.GetColor("_OrigColor");
				origColor.a = renderer.material.color.a;
				if (renderer.material.color == origColor)
				{
					// visibilityHash gets 2 only when the renderer was visible before this call; a
					// renderer that was already disabled keeps its old entry but is still disabled
					// and tagged solidObject.
					if (renderer.enabled)
					{
						this.timelineManagerFunctionsReference.visibilityHash[renderer.gameObject.transform.GetInstanceID()] = 2;
					}
					renderer.enabled = false;
					renderer.transform.tag = "solidObject";
				}
				else
				{
					// Renderers tinted away from _OrigColor stay visible and are made solid with
					// their original shader and alpha, as in transparentOthers.
					renderer.enabled = true;
					for (IEnumerator materialEnumerator = renderer.materials.GetEnumerator(); materialEnumerator.MoveNext(); )
					{
						material = (Material)materialEnumerator.Current;
						origAlpha = material.GetColor("_OrigColor").a;
						material.shader = (Shader)this.xmlFunctionsReference.shaderHash[material.name];
						Color solidColor = material.color;
						solidColor.a = origAlpha;
						material.color = solidColor;
					}
					this.timelineManagerFunctionsReference.visibilityHash[renderer.gameObject.transform.GetInstanceID()] = 0;
					renderer.transform.tag = "solidObject";
				}
			}
			// Second pass over extraRenderers when present, restoring shaders from extraShaderHash
			// instead.
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.xmlFunctionsReference.extraRenderers, null))
			{
				for (IEnumerator rendererEnumerator = this.xmlFunctionsReference.extraRenderers.GetEnumerator(); rendererEnumerator.MoveNext(); )
				{
					renderer = (Renderer)rendererEnumerator.Current;
					origColor = renderer.material.GetColor("_OrigColor");
					origColor.a = renderer.material.color.a;
					if (renderer.material.color == origColor)
					{
						if (renderer.enabled)
						{
							this.timelineManagerFunctionsReference.visibilityHash[renderer.gameObject.transform.GetInstanceID()] = 2;
						}
						renderer.enabled = false;
						renderer.transform.tag = "solidObject";
					}
					else
					{
						renderer.enabled = true;
						for (IEnumerator materialEnumerator = renderer.materials.GetEnumerator(); materialEnumerator.MoveNext(); )
						{
							material = (Material)materialEnumerator.Current;
							origAlpha = material.GetColor("_OrigColor").a;
							material.shader = (Shader)this.xmlFunctionsReference.extraShaderHash[material.name];
							Color solidColor = material.color;
							solidColor.a = origAlpha;
							material.color = solidColor;
						}
						this.timelineManagerFunctionsReference.visibilityHash[renderer.gameObject.transform.GetInstanceID()] = 0;
						renderer.transform.tag = "solidObject";
					}
				}
			}
			// Application.ExternalCall invokes the JavaScript function unityHideOthers in the page
			// hosting the player; it runs after the renderers are hidden and before the exception
			// objects are shown again.
			Application.ExternalCall("unityHideOthers", new object[]
			{
				"placeholder"
			});
			// Exception objects of each selected object are shown again by the same parent and
			// list matching used in transparentOthers.
			for (int i = 0; i < this.selectionFunctionsReference.selectedObjects.length; i++)
			{
				selectedObject = (GameObject)this.selectionFunctionsReference.selectedObjects[i];
				int objectIndex = 0;
				int exceptionIndex = 0;
				int memberIndex = 0;
				ExceptionList exceptionList = null;
				for (objectIndex = 0; objectIndex < this.mainScriptReference.exceptionObjects.Count; objectIndex++)
				{
					exceptionObject = this.mainScriptReference.exceptionObjects[objectIndex];
					if (selectedObject.transform.parent == exceptionObject.transform)
					{
						this.visibilityFunctionsReference.showObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionObject.transform.GetInstanceID()));
					}
				}
				for (objectIndex = 0; objectIndex < this.mainScriptReference.exceptionObjectLists.Count; objectIndex++)
				{
					exceptionList = (ExceptionList)this.mainScriptReference.exceptionObjectLists[objectIndex];
					for (exceptionIndex = 0; exceptionIndex < exceptionList.exceptions.Count; exceptionIndex++)
					{
						if (selectedObject.transform == exceptionList.exceptions[exceptionIndex].transform)
						{
							for (memberIndex = 0; memberIndex < exceptionList.exceptions.Count; memberIndex++)
							{
								this.visibilityFunctionsReference.showObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionList.exceptions[memberIndex].transform.GetInstanceID()));
							}
						}
					}
				}
				// Repeats the parent and list matching for the exception collections held by
				// XMLFunctions.
				for (objectIndex = 0; objectIndex < this.xmlFunctionsReference.extraExceptionObjects.Count; objectIndex++)
				{
					exceptionObject = (GameObject)this.xmlFunctionsReference.extraExceptionObjects[objectIndex];
					if (selectedObject.transform.parent == exceptionObject.transform)
					{
						this.visibilityFunctionsReference.showObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionObject.transform.GetInstanceID()));
					}
				}
				for (objectIndex = 0; objectIndex < this.xmlFunctionsReference.extraExceptionObjectLists.Count; objectIndex++)
				{
					exceptionList = (ExceptionList)this.xmlFunctionsReference.extraExceptionObjectLists[objectIndex];
					for (exceptionIndex = 0; exceptionIndex < exceptionList.exceptions.Count; exceptionIndex++)
					{
						if (selectedObject.transform == exceptionList.exceptions[exceptionIndex].transform)
						{
							for (memberIndex = 0; memberIndex < exceptionList.exceptions.Count; memberIndex++)
							{
								this.visibilityFunctionsReference.showObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionList.exceptions[memberIndex].transform.GetInstanceID()));
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows everything solid at full opacity, then hides again the objects the timeline disabled
	/// in the last executed frame, then shows the selection's exception objects and every object in
	/// addedObjects. Unlike showAll, alpha is forced to 1 instead of being read from _OrigColor, so
	/// a material whose original alpha was 0.5 comes back opaque.
	/// </summary>
	public virtual void showAllActive(string inValue)
	{
		GameObject selectedObject = null;
		GameObject exceptionObject = null;
		Color origColor = default(Color);
		Renderer renderer = null;
		Material material = null;
		for (IEnumerator rendererEnumerator = this.mainScriptReference.allRenderers.GetEnumerator(); rendererEnumerator.MoveNext(); )
		{
			renderer = (Renderer)rendererEnumerator.Current;
			origColor = renderer.material.GetColor("_OrigColor");
			origColor.a = renderer.material.color.a;
			renderer.enabled = true;
			for (IEnumerator materialEnumerator = renderer.materials.GetEnumerator(); materialEnumerator.MoveNext(); )
			{
				material = (Material)materialEnumerator.Current;
				// Each material's shader is restored from shaderHash by its name; the colour
				// comparison used in the "others" methods plays no part here.
				material.shader = (Shader)this.xmlFunctionsReference.shaderHash[material.name];
				Color solidColor = material.color;
				solidColor.a = 1f;
				material.color = solidColor;
			}
			this.timelineManagerFunctionsReference.visibilityHash[renderer.gameObject.transform.GetInstanceID()] = 0;
			renderer.transform.tag = "solidObject";
		}
		// extraRenderers get the same treatment with shaders from extraShaderHash when the list
		// exists.
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.xmlFunctionsReference.extraRenderers, null))
		{
			for (IEnumerator rendererEnumerator = this.xmlFunctionsReference.extraRenderers.GetEnumerator(); rendererEnumerator.MoveNext(); )
			{
				renderer = (Renderer)rendererEnumerator.Current;
				origColor = renderer.material.GetColor("_OrigColor");
				origColor.a = renderer.material.color.a;
				renderer.enabled = true;
				for (IEnumerator materialEnumerator = renderer.materials.GetEnumerator(); materialEnumerator.MoveNext(); )
				{
					material = (Material)materialEnumerator.Current;
					material.shader = (Shader)this.xmlFunctionsReference.extraShaderHash[material.name];
					Color solidColor = material.color;
					solidColor.a = 1f;
					material.color = solidColor;
				}
				this.timelineManagerFunctionsReference.visibilityHash[renderer.gameObject.transform.GetInstanceID()] = 0;
				renderer.transform.tag = "solidObject";
			}
		}
		// hiddenID carries the current key from the loop body into the loop's iteration clause.
		int hiddenID = 0;
		DictionaryEntry addedEntry = default(DictionaryEntry);
		// disabledObjects is indexed by frame, and this bound check skips the step when
		// lastExecutedFrame is not a valid index, e.g. a length of 3 with frame 3.
		if (this.timelineManagerFunctionsReference.disabledObjects.length > this.timelineManagerFunctionsReference.lastExecutedFrame)
		{
			Hashtable disabledInFrame = (Hashtable)this.timelineManagerFunctionsReference.disabledObjects[this.timelineManagerFunctionsReference.lastExecutedFrame];
			// After each hideObjectByID the third clause of the for statement removes that ID from
			// visibilityHash, so objects hidden for the frame are left with no entry at all rather
			// than one of the codes set above.
			for (IEnumerator keyEnumerator = UnityRuntimeServices.GetEnumerator(disabledInFrame.Keys); keyEnumerator.MoveNext(); UnityRuntimeServices.Update(keyEnumerator, hiddenID), this.timelineManagerFunctionsReference.visibilityHash.Remove(hiddenID), UnityRuntimeServices.Update(keyEnumerator, hiddenID))
			{
				hiddenID = (int)keyEnumerator.Current;
				this.visibilityFunctionsReference.hideObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, hiddenID));
			}
		}
		int selectionIndex = 0;
		// Exception objects of every selected object are shown again, using the same parent and
		// list matching as the other methods.
		while (selectionIndex < this.selectionFunctionsReference.selectedObjects.length)
		{
			selectedObject = (GameObject)this.selectionFunctionsReference.selectedObjects[selectionIndex];
			int objectIndex = 0;
			int exceptionIndex = 0;
			int memberIndex = 0;
			ExceptionList exceptionList = null;
			for (objectIndex = 0; objectIndex < this.mainScriptReference.exceptionObjects.Count; objectIndex++)
			{
				exceptionObject = this.mainScriptReference.exceptionObjects[objectIndex];
				if (selectedObject.transform.parent == exceptionObject.transform)
				{
					this.visibilityFunctionsReference.showObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionObject.transform.GetInstanceID()));
				}
			}
			for (objectIndex = 0; objectIndex < this.mainScriptReference.exceptionObjectLists.Count; objectIndex++)
			{
				exceptionList = (ExceptionList)this.mainScriptReference.exceptionObjectLists[objectIndex];
				for (exceptionIndex = 0; exceptionIndex < exceptionList.exceptions.Count; exceptionIndex++)
				{
					if (selectedObject.transform == exceptionList.exceptions[exceptionIndex].transform)
					{
						for (memberIndex = 0; memberIndex < exceptionList.exceptions.Count; memberIndex++)
						{
							this.visibilityFunctionsReference.showObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionList.exceptions[memberIndex].transform.GetInstanceID()));
						}
					}
				}
			}
			for (objectIndex = 0; objectIndex < this.xmlFunctionsReference.extraExceptionObjects.Count; objectIndex++)
			{
				exceptionObject = (GameObject)this.xmlFunctionsReference.extraExceptionObjects[objectIndex];
				if (selectedObject.transform.parent == exceptionObject.transform)
				{
					this.visibilityFunctionsReference.showObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionObject.transform.GetInstanceID()));
				}
			}
			for (objectIndex = 0; objectIndex < this.xmlFunctionsReference.extraExceptionObjectLists.Count; objectIndex++)
			{
				exceptionList = (ExceptionList)this.xmlFunctionsReference.extraExceptionObjectLists[objectIndex];
				for (exceptionIndex = 0; exceptionIndex < exceptionList.exceptions.Count; exceptionIndex++)
				{
					if (selectedObject.transform == exceptionList.exceptions[exceptionIndex].transform)
					{
						for (memberIndex = 0; memberIndex < exceptionList.exceptions.Count; memberIndex++)
						{
							this.visibilityFunctionsReference.showObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionList.exceptions[memberIndex].transform.GetInstanceID()));
						}
					}
				}
			}
			selectionIndex++;
		}
		// Every key of addedObjects is shown by its string form last, after the frame's hides, so
		// for an ID present in both sets the show call comes last.
		for (IEnumerator addedEnumerator = UnityRuntimeServices.GetEnumerator(this.visibilityFunctionsReference.addedObjects); addedEnumerator.MoveNext(); UnityRuntimeServices.Update(addedEnumerator, addedEntry))
		{
			addedEntry = (DictionaryEntry)addedEnumerator.Current;
			this.visibilityFunctionsReference.showObjectByID(addedEntry.Key.ToString());
		}
	}

	/// <summary>
	/// Enables and solidifies every renderer in allRenderers and extraRenderers, restoring each
	/// material's shader from the shader tables and its alpha from _OrigColor, and sets their
	/// visibilityHash entries to 0. The selection is not consulted. Unless inValue is exactly
	/// "initTimeline", the objects listed for lastExecutedFrame in disabledObjects are then hidden
	/// again and removed from visibilityHash, as in showAllActive.
	/// </summary>
	public virtual void showAll(string inValue)
	{
		Renderer renderer = null;
		Material material = null;
		float origAlpha = 0f;
		for (IEnumerator rendererEnumerator = this.mainScriptReference.allRenderers.GetEnumerator(); rendererEnumerator.MoveNext(); )
		{
			renderer = (Renderer)rendererEnumerator.Current;
			renderer.enabled = true;
			for (IEnumerator materialEnumerator = renderer.materials.GetEnumerator(); materialEnumerator.MoveNext(); )
			{
				material = (Material)materialEnumerator.Current;
				// The original alpha is read per material from its _OrigColor, so materials of one
				// renderer may end with different alphas.
				origAlpha = material.GetColor("_OrigColor").a;
				material.shader = (Shader)this.xmlFunctionsReference.shaderHash[material.name];
				Color solidColor = material.color;
				solidColor.a = origAlpha;
				material.color = solidColor;
			}
			this.timelineManagerFunctionsReference.visibilityHash[renderer.gameObject.transform.GetInstanceID()] = 0;
			renderer.transform.tag = "solidObject";
		}
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.xmlFunctionsReference.extraRenderers, null))
		{
			for (IEnumerator rendererEnumerator = this.xmlFunctionsReference.extraRenderers.GetEnumerator(); rendererEnumerator.MoveNext(); )
			{
				renderer = (Renderer)rendererEnumerator.Current;
				renderer.enabled = true;
				for (IEnumerator materialEnumerator = renderer.materials.GetEnumerator(); materialEnumerator.MoveNext(); )
				{
					material = (Material)materialEnumerator.Current;
					origAlpha = material.GetColor("_OrigColor").a;
					material.shader = (Shader)this.xmlFunctionsReference.extraShaderHash[material.name];
					Color solidColor = material.color;
					solidColor.a = origAlpha;
					material.color = solidColor;
				}
				this.timelineManagerFunctionsReference.visibilityHash[renderer.gameObject.transform.GetInstanceID()] = 0;
				renderer.transform.tag = "solidObject";
			}
		}
		// With "initTimeline" the timeline hide pass is skipped, so every renderer stays visible.
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(inValue, "initTimeline"))
		{
			if (this.timelineManagerFunctionsReference.disabledObjects.length > this.timelineManagerFunctionsReference.lastExecutedFrame)
			{
				int hiddenID = 0;
				Hashtable disabledInFrame = (Hashtable)this.timelineManagerFunctionsReference.disabledObjects[this.timelineManagerFunctionsReference.lastExecutedFrame];
				// The ID removal sits in the iteration clause and runs after each hide, leaving
				// hidden objects without a visibilityHash entry.
				for (IEnumerator keyEnumerator = UnityRuntimeServices.GetEnumerator(disabledInFrame.Keys); keyEnumerator.MoveNext(); UnityRuntimeServices.Update(keyEnumerator, hiddenID), this.timelineManagerFunctionsReference.visibilityHash.Remove(hiddenID), UnityRuntimeServices.Update(keyEnumerator, hiddenID))
				{
					hiddenID = (int)keyEnumerator.Current;
					this.visibilityFunctionsReference.hideObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, hiddenID));
				}
			}
		}
	}

	/// <summary>
	/// Resets the view first, while seekTime still picks the keyframe, then clears the selection
	/// and the timeline's selectionHash, then restores every object with showAll using the same
	/// inValue. Finally it starts the seekTimeline coroutine on this component with seekTime's text
	/// followed by "|true"; for example, 12.5 gives "12.5|true".
	/// </summary>
	public virtual void resetAll(string inValue)
	{
		this.resetView(inValue);
		this.selectionFunctionsReference.deselectAll("placeholder");
		this.timelineManagerFunctionsReference.selectionHash.Clear();
		// showAll runs after the selection is cleared; it does not read the selection, and
		// seekTimeline then starts from a fully visible, solid scene.
		this.showAll(inValue);
		StartCoroutine_Auto(this.timelineManagerFunctionsReference.seekTimeline(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.timelineManagerFunctionsReference.seekTime, "|true")));
	}

	/// <summary>
	/// Stops camera animation, blinking and fading, then moves the camera to the keyframe active at
	/// seekTime. onRails ends true only when inValue is "initTimeline"; any other value leaves it
	/// false before the keyframe camera is executed.
	/// </summary>
	public virtual void resetView(string inValue)
	{
		this.timelineManagerFunctionsReference.onRails = true;
		this.cameraFunctionsReference.animating = false;
		this.timelineManagerFunctionsReference.blinking = false;
		this.timelineManagerFunctionsReference.fading = false;
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(inValue, "initTimeline"))
		{
			this.timelineManagerFunctionsReference.onRails = false;
		}
		int index = 0;
		// Keeps the last keyframe in list order whose startTime is at or before seekTime; with
		// start times 0, 5 and 10 and seekTime 7, the index is 1. If none qualifies, or the list
		// is empty, the index stays 0 and executeKeyframeCamera(0) is still called.
		for (int i = 0; i < this.timelineManagerFunctionsReference.keyframes.length; i++)
		{
			keyframeObject keyframe = (keyframeObject)this.timelineManagerFunctionsReference.keyframes[i];
			if (keyframe.startTime <= this.timelineManagerFunctionsReference.seekTime)
			{
				index = i;
			}
		}
		// PlayerPrefs.GetInt returns 0 for a missing key, so without "_load_content" the else path
		// runs; at 22 or more, timelinePlay is true only during the call and is then set false
		// whatever its earlier value.
		if (PlayerPrefs.GetInt("_load_content") >= 22)
		{
			this.timelineManagerFunctionsReference.timelinePlay = true;
			this.timelineManagerFunctionsReference.executeKeyframeCamera(index);
			this.timelineManagerFunctionsReference.timelinePlay = false;
		}
		else
		{
			this.timelineManagerFunctionsReference.executeKeyframeCamera(index);
		}
	}

	/// <summary>
	/// Hides each selected object's own renderer and hides, rather than shows, its exception parent
	/// and the members of any exception list it belongs to. It then calls the page function
	/// unityHide once, even for an empty selection. Entries of selectedObjects may be GameObjects
	/// or Transforms; both are resolved to a GameObject.
	/// </summary>
	public virtual void hideSelectedObjects()
	{
		GameObject exceptionObject = null;
		GameObject selectedObject = null;
		for (int i = 0; i < this.selectionFunctionsReference.selectedObjects.length; i++)
		{
			// The type test is exact, so only an entry whose runtime type is GameObject takes the
			// first branch; any other entry is read as a Transform through "as".
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityRuntimeServices.GetTypeOf(this.selectionFunctionsReference.selectedObjects[i]), typeof(GameObject)))
			{
				selectedObject = (GameObject)this.selectionFunctionsReference.selectedObjects[i];
			}
			else if ((this.selectionFunctionsReference.selectedObjects[i] as Transform).gameObject != null)
			{
				selectedObject = (this.selectionFunctionsReference.selectedObjects[i] as Transform).gameObject;
			}
			// An object without a renderer gets no tag or visibilityHash change, but its
			// exceptions are still processed below.
			if (selectedObject.renderer != null)
			{
				selectedObject.renderer.enabled = false;
				selectedObject.tag = "solidObject";
				this.timelineManagerFunctionsReference.visibilityHash[selectedObject.transform.GetInstanceID()] = 2;
			}
			int objectIndex = 0;
			int exceptionIndex = 0;
			int memberIndex = 0;
			ExceptionList exceptionList = null;
			// Exception matching is the same as in the "others" methods, but each match goes
			// through hideObjectByID.
			for (objectIndex = 0; objectIndex < this.mainScriptReference.exceptionObjects.Count; objectIndex++)
			{
				exceptionObject = this.mainScriptReference.exceptionObjects[objectIndex];
				if (selectedObject.transform.parent == exceptionObject.transform)
				{
					this.visibilityFunctionsReference.hideObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionObject.transform.GetInstanceID()));
				}
			}
			for (objectIndex = 0; objectIndex < this.mainScriptReference.exceptionObjectLists.Count; objectIndex++)
			{
				exceptionList = (ExceptionList)this.mainScriptReference.exceptionObjectLists[objectIndex];
				for (exceptionIndex = 0; exceptionIndex < exceptionList.exceptions.Count; exceptionIndex++)
				{
					if (selectedObject.transform == exceptionList.exceptions[exceptionIndex].transform)
					{
						for (memberIndex = 0; memberIndex < exceptionList.exceptions.Count; memberIndex++)
						{
							this.visibilityFunctionsReference.hideObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionList.exceptions[memberIndex].transform.GetInstanceID()));
						}
					}
				}
			}
			for (objectIndex = 0; objectIndex < this.xmlFunctionsReference.extraExceptionObjects.Count; objectIndex++)
			{
				exceptionObject = (GameObject)this.xmlFunctionsReference.extraExceptionObjects[objectIndex];
				if (selectedObject.transform.parent == exceptionObject.transform)
				{
					this.visibilityFunctionsReference.hideObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionObject.transform.GetInstanceID()));
				}
			}
			for (objectIndex = 0; objectIndex < this.xmlFunctionsReference.extraExceptionObjectLists.Count; objectIndex++)
			{
				exceptionList = (ExceptionList)this.xmlFunctionsReference.extraExceptionObjectLists[objectIndex];
				for (exceptionIndex = 0; exceptionIndex < exceptionList.exceptions.Count; exceptionIndex++)
				{
					if (selectedObject.transform == exceptionList.exceptions[exceptionIndex].transform)
					{
						for (memberIndex = 0; memberIndex < exceptionList.exceptions.Count; memberIndex++)
						{
							this.visibilityFunctionsReference.hideObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionList.exceptions[memberIndex].transform.GetInstanceID()));
						}
					}
				}
			}
		}
		// Application.ExternalCall notifies the hosting page once, after all selected objects are
		// processed.
		Application.ExternalCall("unityHide", new object[]
		{
			"placeholder"
		});
	}

	/// <summary>
	/// Re-enables each selected renderer without changing its shaders or colours, so an object that
	/// was transparent when hidden comes back transparent. The selection's exception objects are
	/// shown and the page function unityShow is called once at the end.
	/// </summary>
	public virtual void showSelectedObjects()
	{
		GameObject exceptionObject = null;
		GameObject selectedObject = null;
		for (int i = 0; i < this.selectionFunctionsReference.selectedObjects.length; i++)
		{
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityRuntimeServices.GetTypeOf(this.selectionFunctionsReference.selectedObjects[i]), typeof(GameObject)))
			{
				selectedObject = (GameObject)this.selectionFunctionsReference.selectedObjects[i];
			}
			else if ((this.selectionFunctionsReference.selectedObjects[i] as Transform).gameObject != null)
			{
				selectedObject = (this.selectionFunctionsReference.selectedObjects[i] as Transform).gameObject;
			}
			if (selectedObject.renderer != null)
			{
				selectedObject.renderer.enabled = true;
				// The visibilityHash code follows the first material's alpha: alpha 1 records 0,
				// while alpha 0.3 records 1.
				if (selectedObject.renderer.materials[0].color.a >= 1f)
				{
					this.timelineManagerFunctionsReference.visibilityHash[selectedObject.transform.GetInstanceID()] = 0;
				}
				else
				{
					this.timelineManagerFunctionsReference.visibilityHash[selectedObject.transform.GetInstanceID()] = 1;
				}
			}
			int objectIndex = 0;
			int exceptionIndex = 0;
			int memberIndex = 0;
			ExceptionList exceptionList = null;
			// Exception parents and exception list members are shown by the same matching used
			// elsewhere.
			for (objectIndex = 0; objectIndex < this.mainScriptReference.exceptionObjects.Count; objectIndex++)
			{
				exceptionObject = this.mainScriptReference.exceptionObjects[objectIndex];
				if (selectedObject.transform.parent == exceptionObject.transform)
				{
					this.visibilityFunctionsReference.showObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionObject.transform.GetInstanceID()));
				}
			}
			for (objectIndex = 0; objectIndex < this.mainScriptReference.exceptionObjectLists.Count; objectIndex++)
			{
				exceptionList = (ExceptionList)this.mainScriptReference.exceptionObjectLists[objectIndex];
				for (exceptionIndex = 0; exceptionIndex < exceptionList.exceptions.Count; exceptionIndex++)
				{
					if (selectedObject.transform == exceptionList.exceptions[exceptionIndex].transform)
					{
						for (memberIndex = 0; memberIndex < exceptionList.exceptions.Count; memberIndex++)
						{
							this.visibilityFunctionsReference.showObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionList.exceptions[memberIndex].transform.GetInstanceID()));
						}
					}
				}
			}
			for (objectIndex = 0; objectIndex < this.xmlFunctionsReference.extraExceptionObjects.Count; objectIndex++)
			{
				exceptionObject = (GameObject)this.xmlFunctionsReference.extraExceptionObjects[objectIndex];
				if (selectedObject.transform.parent == exceptionObject.transform)
				{
					this.visibilityFunctionsReference.showObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionObject.transform.GetInstanceID()));
				}
			}
			for (objectIndex = 0; objectIndex < this.xmlFunctionsReference.extraExceptionObjectLists.Count; objectIndex++)
			{
				exceptionList = (ExceptionList)this.xmlFunctionsReference.extraExceptionObjectLists[objectIndex];
				for (exceptionIndex = 0; exceptionIndex < exceptionList.exceptions.Count; exceptionIndex++)
				{
					if (selectedObject.transform == exceptionList.exceptions[exceptionIndex].transform)
					{
						for (memberIndex = 0; memberIndex < exceptionList.exceptions.Count; memberIndex++)
						{
							this.visibilityFunctionsReference.showObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionList.exceptions[memberIndex].transform.GetInstanceID()));
						}
					}
				}
			}
		}
		// The page is notified once after the loop, even when nothing was selected.
		Application.ExternalCall("unityShow", new object[]
		{
			"placeholder"
		});
	}

	/// <summary>
	/// Fades each selected object: every material gets transSecretShader and transLevel alpha, the
	/// object is tagged transObject and visibilityHash gets 1. Its exception parent and list
	/// members are faded through transparentObjectByID. There is no page call.
	/// </summary>
	public virtual void transparentSelectedObjects()
	{
		GameObject exceptionObject = null;
		GameObject selectedObject = null;
		for (int i = 0; i < this.selectionFunctionsReference.selectedObjects.length; i++)
		{
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityRuntimeServices.GetTypeOf(this.selectionFunctionsReference.selectedObjects[i]), typeof(GameObject)))
			{
				selectedObject = (GameObject)this.selectionFunctionsReference.selectedObjects[i];
			}
			else if ((this.selectionFunctionsReference.selectedObjects[i] as Transform).gameObject != null)
			{
				selectedObject = (this.selectionFunctionsReference.selectedObjects[i] as Transform).gameObject;
			}
			if (selectedObject.renderer != null)
			{
				int materialIndex = 0;
				// renderer.materials returns the renderer's own material instances, so editing the
				// array's elements changes what the renderer draws.
				Material[] materials = selectedObject.renderer.materials;
				int materialCount = materials.Length;
				while (materialIndex < materialCount)
				{
					materials[materialIndex].shader = this.mainScriptReference.transSecretShader;
					Color transColor = materials[materialIndex].color;
					transColor.a = this.mainScriptReference.transLevel;
					materials[materialIndex].color = transColor;
					materialIndex++;
				}
				selectedObject.tag = "transObject";
				this.timelineManagerFunctionsReference.visibilityHash[selectedObject.transform.GetInstanceID()] = 1;
			}
			int objectIndex = 0;
			int exceptionIndex = 0;
			int memberIndex = 0;
			ExceptionList exceptionList = null;
			// Exception matching works as elsewhere, but each match goes through
			// transparentObjectByID.
			for (objectIndex = 0; objectIndex < this.mainScriptReference.exceptionObjects.Count; objectIndex++)
			{
				exceptionObject = this.mainScriptReference.exceptionObjects[objectIndex];
				if (selectedObject.transform.parent == exceptionObject.transform)
				{
					this.visibilityFunctionsReference.transparentObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionObject.transform.GetInstanceID()));
				}
			}
			for (objectIndex = 0; objectIndex < this.mainScriptReference.exceptionObjectLists.Count; objectIndex++)
			{
				exceptionList = (ExceptionList)this.mainScriptReference.exceptionObjectLists[objectIndex];
				for (exceptionIndex = 0; exceptionIndex < exceptionList.exceptions.Count; exceptionIndex++)
				{
					if (selectedObject.transform == exceptionList.exceptions[exceptionIndex].transform)
					{
						for (memberIndex = 0; memberIndex < exceptionList.exceptions.Count; memberIndex++)
						{
							this.visibilityFunctionsReference.transparentObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionList.exceptions[memberIndex].transform.GetInstanceID()));
						}
					}
				}
			}
			for (objectIndex = 0; objectIndex < this.xmlFunctionsReference.extraExceptionObjects.Count; objectIndex++)
			{
				exceptionObject = (GameObject)this.xmlFunctionsReference.extraExceptionObjects[objectIndex];
				if (selectedObject.transform.parent == exceptionObject.transform)
				{
					this.visibilityFunctionsReference.transparentObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionObject.transform.GetInstanceID()));
				}
			}
			for (objectIndex = 0; objectIndex < this.xmlFunctionsReference.extraExceptionObjectLists.Count; objectIndex++)
			{
				exceptionList = (ExceptionList)this.xmlFunctionsReference.extraExceptionObjectLists[objectIndex];
				for (exceptionIndex = 0; exceptionIndex < exceptionList.exceptions.Count; exceptionIndex++)
				{
					if (selectedObject.transform == exceptionList.exceptions[exceptionIndex].transform)
					{
						for (memberIndex = 0; memberIndex < exceptionList.exceptions.Count; memberIndex++)
						{
							this.visibilityFunctionsReference.transparentObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionList.exceptions[memberIndex].transform.GetInstanceID()));
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Makes each selected object solid and visible again. Every material's shader is restored, its
	/// alpha is set from _OrigColor, the object is tagged solidObject and visibilityHash gets 0.
	/// Its exception parent and list members are shown, and there is no page call.
	/// </summary>
	public virtual void solidSelectedObjects()
	{
		GameObject exceptionObject = null;
		GameObject selectedObject = null;
		for (int i = 0; i < this.selectionFunctionsReference.selectedObjects.length; i++)
		{
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityRuntimeServices.GetTypeOf(this.selectionFunctionsReference.selectedObjects[i]), typeof(GameObject)))
			{
				selectedObject = (GameObject)this.selectionFunctionsReference.selectedObjects[i];
			}
			else if ((this.selectionFunctionsReference.selectedObjects[i] as Transform).gameObject != null)
			{
				selectedObject = (this.selectionFunctionsReference.selectedObjects[i] as Transform).gameObject;
			}
			if (selectedObject.renderer != null)
			{
				selectedObject.renderer.enabled = true;
				int materialIndex = 0;
				Material[] materials = selectedObject.renderer.materials;
				int materialCount = materials.Length;
				while (materialIndex < materialCount)
				{
					float origAlpha = materials[materialIndex].GetColor("_OrigColor").a;
					// A selection can mix renderers from both lists, so extraShaderHash wins
					// whenever it has the material's name, and shaderHash is used otherwise.
					if (this.xmlFunctionsReference.extraShaderHash.ContainsKey(materials[materialIndex].name))
					{
						materials[materialIndex].shader = (Shader)this.xmlFunctionsReference.extraShaderHash[materials[materialIndex].name];
					}
					else
					{
						materials[materialIndex].shader = (Shader)this.xmlFunctionsReference.shaderHash[materials[materialIndex].name];
					}
					Color solidColor = materials[materialIndex].color;
					solidColor.a = origAlpha;
					materials[materialIndex].color = solidColor;
					materialIndex++;
				}
				selectedObject.tag = "solidObject";
				this.timelineManagerFunctionsReference.visibilityHash[selectedObject.transform.GetInstanceID()] = 0;
			}
			int objectIndex = 0;
			int exceptionIndex = 0;
			int memberIndex = 0;
			ExceptionList exceptionList = null;
			// Exception parents and list members are shown with showObjectByID rather than made
			// solid directly.
			for (objectIndex = 0; objectIndex < this.mainScriptReference.exceptionObjects.Count; objectIndex++)
			{
				exceptionObject = this.mainScriptReference.exceptionObjects[objectIndex];
				if (selectedObject.transform.parent == exceptionObject.transform)
				{
					this.visibilityFunctionsReference.showObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionObject.transform.GetInstanceID()));
				}
			}
			for (objectIndex = 0; objectIndex < this.mainScriptReference.exceptionObjectLists.Count; objectIndex++)
			{
				exceptionList = (ExceptionList)this.mainScriptReference.exceptionObjectLists[objectIndex];
				for (exceptionIndex = 0; exceptionIndex < exceptionList.exceptions.Count; exceptionIndex++)
				{
					if (selectedObject.transform == exceptionList.exceptions[exceptionIndex].transform)
					{
						for (memberIndex = 0; memberIndex < exceptionList.exceptions.Count; memberIndex++)
						{
							this.visibilityFunctionsReference.showObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionList.exceptions[memberIndex].transform.GetInstanceID()));
						}
					}
				}
			}
			for (objectIndex = 0; objectIndex < this.xmlFunctionsReference.extraExceptionObjects.Count; objectIndex++)
			{
				exceptionObject = (GameObject)this.xmlFunctionsReference.extraExceptionObjects[objectIndex];
				if (selectedObject.transform.parent == exceptionObject.transform)
				{
					this.visibilityFunctionsReference.showObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionObject.transform.GetInstanceID()));
				}
			}
			for (objectIndex = 0; objectIndex < this.xmlFunctionsReference.extraExceptionObjectLists.Count; objectIndex++)
			{
				exceptionList = (ExceptionList)this.xmlFunctionsReference.extraExceptionObjectLists[objectIndex];
				for (exceptionIndex = 0; exceptionIndex < exceptionList.exceptions.Count; exceptionIndex++)
				{
					if (selectedObject.transform == exceptionList.exceptions[exceptionIndex].transform)
					{
						for (memberIndex = 0; memberIndex < exceptionList.exceptions.Count; memberIndex++)
						{
							this.visibilityFunctionsReference.showObjectByID(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, exceptionList.exceptions[memberIndex].transform.GetInstanceID()));
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Pans the inspection pivot by a screen-space drag. Both points are projected onto the near
	/// clip plane and subtracted, so the result is the world-space size of the drag there. It is
	/// then scaled by the camera's distance to the pivot divided by nearClipPlane, and the camera is
	/// updated.
	/// </summary>
	public virtual void dragBody(float xChange, float yChange)
	{
		Vector3 offset = default(Vector3);
		Vector3 origin = default(Vector3);
		// The deltas are negated, so the pivot moves against the drag direction.
		offset = this.mainScriptReference.mainCamera.camera.ScreenToWorldPoint(new Vector3(-xChange, -yChange, this.mainScriptReference.mainCamera.camera.nearClipPlane));
		// The screen origin is projected at the same depth, and subtracting it leaves only the
		// drag's world-space vector on the near plane.
		origin = this.mainScriptReference.mainCamera.camera.ScreenToWorldPoint(new Vector3(0f, 0f, this.mainScriptReference.mainCamera.camera.nearClipPlane));
		offset -= origin;
		// By similar triangles, a span of w on the near plane covers w times distance over
		// nearClipPlane at the pivot's depth: with near 0.3 and distance 6 the factor is 20, so a
		// 0.01 offset moves the pivot 0.2.
		this.objectInspectionScript.pivotPosition = this.objectInspectionScript.pivotPosition + offset * this.objectInspectionScript.distance / this.mainScriptReference.mainCamera.camera.nearClipPlane;
		// updateCamera runs after the pivot changes so the camera is recomputed from the new
		// pivot.
		this.objectInspectionScript.updateCamera();
	}

	/// <summary>
	/// Casts a ray from the GUI camera through the mouse, up to 10000 units. Only a closest hit
	/// named "Joystick" counts, so any collider in front of it blocks the press. An accepted press
	/// takes the timeline off rails, marks the click as over the GUI and stores the starting mouse
	/// position; mouseClickOverGUI is never set back to false here.
	/// </summary>
	public virtual void joystickCheck()
	{
		Ray ray = this.mainScriptReference.GUICamera.camera.ScreenPointToRay(Input.mousePosition);
		RaycastHit raycastHit = default(RaycastHit);
		if (Physics.Raycast(ray, out raycastHit, 10000f))
		{
			// The press is refused at the end of the scene or while a quiz is being exited, even
			// when the joystick is hit.
			if (raycastHit.collider.gameObject.name == "Joystick" && !this.guiMenuReference.endOfScene && !this.guiMenuReference.isExitingQuiz())
			{
				this.timelineManagerFunctionsReference.onRails = false;
				this.joystickClicked = true;
				this.mainScriptReference.mouseClickOverGUI = true;
				this.initJoystickClick = Input.mousePosition;
			}
			else
			{
				this.joystickClicked = false;
			}
		}
		else
		{
			this.joystickClicked = false;
		}
	}

	/// <summary>
	/// Works like joystickCheck but for the collider named "Disc". It has no scene or quiz check
	/// and leaves onRails unchanged; an accepted press sets wheelClicked, marks the click as over
	/// the GUI and stores initWheelClick.
	/// </summary>
	public virtual void wheelCheck()
	{
		Ray ray = this.mainScriptReference.GUICamera.camera.ScreenPointToRay(Input.mousePosition);
		RaycastHit raycastHit = default(RaycastHit);
		if (Physics.Raycast(ray, out raycastHit, 10000f))
		{
			if (raycastHit.collider.gameObject.name == "Disc")
			{
				this.wheelClicked = true;
				this.mainScriptReference.mouseClickOverGUI = true;
				this.initWheelClick = Input.mousePosition;
			}
			else
			{
				this.wheelClicked = false;
			}
		}
		else
		{
			this.wheelClicked = false;
		}
	}
}
