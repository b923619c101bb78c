/*
 * Drives a body Animation and an optional camera Animation by normalized time. playSegment seeks
 * to one of five fixed slices, plays, and waits in a coroutine until each state passes the slice
 * end, then pauses it. gotoAndPlay and gotoAndStop seek by a time in seconds, playAnimation and
 * stopAnimation only change speed, and Update mirrors the body's normalized time into
 * myCurrentAnimationTime. startPoint and duration are shared fields, so starting another seek or
 * segment while a segment coroutine waits changes where that coroutine stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CannedAnimationFunctions : MonoBehaviour
{
	private Main_VB mainScriptReference;
	
	private LoadingFunctions loadingFunctionsReference;
	
	private float duration;
	
	private float startPoint;
	
	public Animation myAnimation;
	
	public float myAnimationLength;
	
	public Animation cameraAnimation;
	
	public float myCurrentAnimationTime;
	
	public virtual void Awake()
	{
		mainScriptReference = (Main_VB)GetComponent("Main_VB");
		loadingFunctionsReference = (LoadingFunctions)GetComponent("LoadingFunctions");
	}
	
	public virtual IEnumerator playSegment(string inValue)
	{
		string segID = inValue;
		
		// Segments abut: each start is the previous start plus its duration. For example, seg1
		// ends at 0.12565444 where seg2 begins, and seg5 ends at about 1.0.
		switch(segID)
		{
			case "seg1":
				startPoint = 0;
				duration = 0.12565444f;
				break;
			case "seg2":
				startPoint = 0.12565444f;
				duration = 0.18324608f;
				break;
			case "seg3":
				startPoint = 0.30890054f;
				duration = 0.16230367f;
				break;
			case "seg4":
				startPoint = 0.4712042f;
				duration = 0.41780105f;
				break;
			case "seg5":
				startPoint = 0.89057595f;
				duration = 0.109424084f;
				break;
			default:
				// For an unknown id, both wait loops below exit at once, because 0.9999 already
				// passes the 0.999 cap.
				startPoint = 0.9999f;
				duration = -1;
				break;
		}
		// Seeking before Play makes playback begin at the segment start.
		foreach (AnimationState state in myAnimation)
		{
			state.normalizedTime = startPoint;
		}
		if (cameraAnimation)
		{
			foreach (AnimationState state in cameraAnimation)
			{
				state.normalizedTime = startPoint;
			}
		}
		if (cameraAnimation)
		{
			cameraAnimation.Play();
		}
		myAnimation.Play();
		foreach (AnimationState state in myAnimation)
		{
			state.speed = 1;
			// States are waited on one after another. Each is paused once it reaches the segment
			// end or 0.999, whichever comes first.
			while (state.normalizedTime < startPoint + duration && state.normalizedTime < 0.999f)
			{
				yield return null;
			}
			state.speed = 0;
		}
		// The camera states' wait starts only after every body state has finished waiting.
		if (cameraAnimation)
		{
			foreach (AnimationState state in cameraAnimation)
			{
				state.speed = 1;
				while (state.normalizedTime < startPoint + duration && state.normalizedTime < 0.999f)
				{
					yield return null;
				}
				state.speed = 0;
			}
		}
	}
	
	public virtual IEnumerator stopSegment(string inValue)
	{
		// Rewinds both animations to 0, waits one frame, then stops them.
		foreach (AnimationState state in myAnimation)
		{
			state.normalizedTime = 0;
		}
		if (cameraAnimation)
		{
			foreach (AnimationState state in cameraAnimation)
			{
				state.normalizedTime = 0;
			}
		}
		yield return null;
		if (cameraAnimation)
		{
			cameraAnimation.Stop();
		}
		myAnimation.Stop();
		yield return null;
	}
	
	public virtual void gotoAndPlay(string inValue)
	{
		if (myAnimation != null)
		{
			// inValue is a time in seconds, divided by each clip's length. For example, "2.5" on a
			// 10-second clip gives a normalized time of 0.25.
			startPoint = UnityBuiltins.parseFloat(inValue);
			foreach (AnimationState state in myAnimation)
			{
				state.normalizedTime = startPoint / state.length;
			}
			myAnimation.Play();
			foreach (AnimationState state in myAnimation)
			{
				state.speed = 1;
			}
		}
		if (cameraAnimation)
		{
			startPoint = UnityBuiltins.parseFloat(inValue);
			foreach (AnimationState state in cameraAnimation)
			{
				state.normalizedTime = startPoint / state.length;
			}
			cameraAnimation.Play();
			foreach (AnimationState state in cameraAnimation)
			{
				state.speed = 1;
			}
		}
	}
	
	public virtual void gotoAndStop(string inValue)
	{
		if (myAnimation != null)
		{
			startPoint = UnityBuiltins.parseFloat(inValue);
			foreach (AnimationState state in myAnimation)
			{
				// Seeks past the end are clamped just under 1. For example, "12" on a 10-second
				// clip gives 1.2, which is clamped to 0.9999999.
				if (startPoint / state.length > 0.9999999f)
				{
					state.normalizedTime = 0.9999999f;
				}
				else
				{
					state.normalizedTime = startPoint / state.length;
				}
				// Speed is zeroed before Play, so the state sits at the sought time without
				// advancing.
				state.speed = 0;
			}
			myAnimation.Play();
		}
		if (cameraAnimation)
		{
			startPoint = UnityBuiltins.parseFloat(inValue);
			foreach (AnimationState state in cameraAnimation)
			{
				if (startPoint / state.length > 0.9999999f)
				{
					state.normalizedTime = 0.9999999f;
				}
				else
				{
					state.normalizedTime = startPoint / state.length;
				}
				state.speed = 0;
			}
			cameraAnimation.Play();
		}
	}
	
	public virtual void playAnimation(string inValue)
	{
		if (myAnimation != null)
		{
			myAnimation.Play();
			foreach (AnimationState state in myAnimation)
			{
				state.speed = 1;
			}
		}
		if (cameraAnimation)
		{
			Debug.Log("Camera playAnimation");
			cameraAnimation.Play();
			foreach (AnimationState state in cameraAnimation)
			{
				state.speed = 1;
			}
		}
	}
	
	public virtual void stopAnimation(string inValue)
	{
		if (myAnimation != null)
		{
			foreach (AnimationState state in myAnimation)
			{
				state.speed = 0;
			}
		}
		if (cameraAnimation != null)
		{
			foreach (AnimationState state in cameraAnimation)
			{
				state.speed = 0;
			}
		}
	}
	
	public virtual void Update()
	{
		if (myAnimation != null)
		{
			foreach (AnimationState state in myAnimation)
			{
				// With several states, the one enumerated last sets the value.
				myCurrentAnimationTime = state.normalizedTime;
			}
		}
	}
}
