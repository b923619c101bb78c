using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DispatchFunctions : MonoBehaviour
{
	public virtual void dispatch(string inValue)
	{
		// The expected format is "objectName~methodName~param"; only the first three fields are
		// used.
		char splitParam = "~"[0];
		string[] tempArray = inValue.Split(splitParam);
		GameObject tempObject = null;
		string funcName = null;
		string funcParam = null;
		tempObject = GameObject.Find((string)tempArray[0]);
		if (tempArray.Length > 1)
		{
			funcName = (string)tempArray[1];
		}
		if (tempArray.Length > 2)
		{
			funcParam = (string)tempArray[2];
		}
		if (tempObject != null && funcParam != (string)null)
		{
			Debug.Log("DEBUG! Calling " + funcName + " with " + funcParam + " on " + tempObject.name);
			// SendMessage targets every script on the object.
			tempObject.SendMessage(funcName, funcParam);
		}
		else if (tempObject != null)
		{
			Debug.Log("DEBUG! Calling " + funcName + " with no parameters on " + tempObject.name);
			// With no param, an empty string is still sent, so receivers always get one string
			// argument.
			tempObject.SendMessage(funcName, string.Empty);
		}
		else
		{
			Debug.Log("DEBUG! Game Object: " + tempArray[0] + " does not exist!");
		}
	}
}
