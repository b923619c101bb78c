/*
 * Switches the view each frame between a main camera and an auto camera, based on a stored
 * PlayerPrefs value and the timeline's onRails flag, and swaps each camera's plane object along
 * with it. Each time control returns to the main camera, doCameraFixForOffRailsScrubbing reads the
 * pose of a "Cambox" object, works out a focus point and distance, and hands them to
 * CameraFunctions.cameraMove as one comma-separated string. Awake looks up the other components.
 * Start then replaces mainCamera with the "Main Camera" object.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CameraManager : MonoBehaviour
{
	public Camera mainCamera;
	
	public Camera autoCam;
	
	public Transform mainPlane;
	
	public Transform autoPlane;
	
	public Light mainLight1;
	
	public Light mainLight2;
	
	public Light autoLight1;
	
	public Light autoLight2;
	
	public Transform autoFocusPoint;
	
	private TimelineManagerFunctions timelineManagerFunctionsReference;
	
	private ObjectInspectionCamera objectInspectionReference;
	
	private CameraFunctions cameraFunctionsReference;
	
	private Main_VB mainScriptReference;
	
	public virtual void Awake()
	{
		timelineManagerFunctionsReference = (TimelineManagerFunctions)GameObject.Find("Body").GetComponent("TimelineManagerFunctions");
		objectInspectionReference = (ObjectInspectionCamera)GameObject.Find("Main Camera").GetComponent("ObjectInspectionCamera");
		cameraFunctionsReference = (CameraFunctions)GameObject.Find("Body").GetComponent("CameraFunctions");
		mainScriptReference = (Main_VB)GameObject.Find("Body").GetComponent("Main_VB");
	}
	
	public virtual Camera getActiveCamera()
	{
		// Prefers the main camera when it exists and is enabled, then the auto camera under the
		// same test, and returns null when neither is enabled.
		return ((!mainCamera || !mainCamera.enabled) ? ((!autoCam || !autoCam.enabled) ? null : autoCam) : mainCamera);
	}
	
	public virtual Camera getMainCamera()
	{
		return mainCamera;
	}
	
	public virtual Camera getAutoCamera()
	{
		return autoCam;
	}
	
	public virtual void Start()
	{
		// This overwrites any camera assigned in the inspector. mainPlane is the child named
		// "Plane"; if there is none it stays null and the plane toggles below are skipped.
		mainCamera = (Camera)GameObject.Find("Main Camera").GetComponent("Camera");
		mainPlane = mainCamera.gameObject.transform.Find("Plane");
	}
	
	public virtual void FixedUpdate()
	{
	}
	
	public virtual void Update()
	{
		// Nothing happens until all three references exist. autoCam is never looked up in this
		// class, so it must be assigned in the inspector.
		if (timelineManagerFunctionsReference && mainCamera && autoCam)
		{
			if (PlayerPrefs.GetInt("_load_content") < 22 && timelineManagerFunctionsReference.onRails)
			{
				// This guard makes the switch to the auto camera happen once: on later frames on
				// rails, the main camera is already disabled and nothing is redone.
				if (mainCamera.enabled)
				{
					mainCamera.enabled = false;
					((Light)GameObject.Find("Main Camera").GetComponent("Light")).enabled = false;
					autoCam.enabled = true;
					if ((Light)GameObject.Find("AutoCamera").GetComponent("Light"))
					{
						((Light)GameObject.Find("AutoCamera").GetComponent("Light")).enabled = false;
					}
					if (mainPlane)
					{
						mainPlane.gameObject.SetActive(false);
					}
					if (autoPlane)
					{
						autoPlane.gameObject.SetActive(true);
					}
				}
			}
			else if (!mainCamera.enabled)
			{
				mainCamera.enabled = true;
				((Light)GameObject.Find("Main Camera").GetComponent("Light")).enabled = false;
				autoCam.enabled = false;
				if ((Light)GameObject.Find("AutoCamera").GetComponent("Light"))
				{
					((Light)GameObject.Find("AutoCamera").GetComponent("Light")).enabled = false;
				}
				if (mainPlane)
				{
					mainPlane.gameObject.SetActive(true);
				}
				if (autoPlane)
				{
					autoPlane.gameObject.SetActive(false);
				}
				// Called once per switch back, after the main camera has been re-enabled.
				doCameraFixForOffRailsScrubbing();
			}
		}
	}
	
	public virtual void doCameraFixForOffRailsScrubbing()
	{
		if (!GameObject.Find("Cambox"))
		{
			return;
		}
		Vector3 cameraPosition = GameObject.Find("Cambox").transform.position;
		Vector3 cameraRotation = GameObject.Find("Cambox").transform.rotation.eulerAngles;
		if (autoFocusPoint)
		{
			Vector3 focusPoint = autoFocusPoint.position;
			float distance = (cameraPosition - focusPoint).magnitude;
			// The command has seven fields: focus x, focus y minus 1.5, focus z, yaw plus 180,
			// pitch, distance, and 0. For example, a Cambox at (0,3,-10) with yaw 0 and pitch 10,
			// focused on (0,1,0), gives "0,-0.5,0,180,10,10.198…,0".
			cameraFunctionsReference.cameraMove(focusPoint.x + "," + (focusPoint.y - 1.5f) + "," + focusPoint.z + "," + (180 + cameraRotation.y) + "," + cameraRotation.x + "," + distance + ",0");
		}
		else
		{
			// With no focus point, the focus is projected onto the plane z = 0 along the camera
			// pitch (degrees to radians). At 90 degrees pitch the cosine is near zero, so rayLength
			// grows very large.
			float rayLength = (0 - cameraPosition.z) / Mathf.Cos(Mathf.Deg2Rad * cameraRotation.x);
			float focusZ = 0;
			float focusY = cameraPosition.y - (Mathf.Sin(Mathf.Deg2Rad * cameraRotation.x) * rayLength);
			// Example: at z = -10 with pitch 0, rayLength is 10, focusY equals the camera y, and
			// focusX shifts by sin(yaw)·10.
			float focusX = cameraPosition.x + (Mathf.Sin(Mathf.Deg2Rad * cameraRotation.y) * rayLength);
			GameObject targetReference = GameObject.Find("Target Box");
			// A "Target Box" in the scene overrides the projected focus point.
			if (targetReference)
			{
				focusX = targetReference.transform.position.x;
				focusY = targetReference.transform.position.y;
				focusZ = targetReference.transform.position.z;
			}
			Vector3 focusPoint = new Vector3(focusX, focusY, focusZ);
			float distance = (cameraPosition - focusPoint).magnitude;
			// Uses the same field layout as the focus-point branch.
			cameraFunctionsReference.cameraMove(focusX + "," + (focusY - 1.5f) + "," + focusZ + "," + (180 + cameraRotation.y) + "," + cameraRotation.x + "," + distance + ",0");
		}
	}
}
