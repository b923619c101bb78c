/*
 * Parses a tilde-separated "object~method~parameter" string and forwards it with SendMessage to
 * the named GameObject. It passes an empty string when no parameter is given.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DispatchFunctions : MonoBehaviour
{
	public virtual void dispatch(string inValue)
	{
		// Example: "Body~playSegment~seg2" finds Body and sends playSegment("seg2"). With only an
		// object name, funcName stays null. Fields after the third are ignored.
		string[] fields = inValue.Split('~');
		string funcName = null;
		string funcParam = null;
		GameObject target = GameObject.Find(fields[0]);
		if (fields.Length > 1)
		{
			funcName = fields[1];
		}
		if (fields.Length > 2)
		{
			funcParam = fields[2];
		}
		if (target != null && funcParam != null)
		{
			Debug.Log("DEBUG! Calling " + funcName + " with " + funcParam + " on " + target.name);
			target.SendMessage(funcName, funcParam);
		}
		else if (target != null)
		{
			Debug.Log("DEBUG! Calling " + funcName + " with no parameters on " + target.name);
			target.SendMessage(funcName, string.Empty);
		}
		else
		{
			Debug.Log("DEBUG! Game Object: " + fields[0] + " does not exist!");
		}
	}
}
