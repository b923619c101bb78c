/*
 * Measures the frame rate in real time by averaging per-frame rates over intervals of about one
 * second. Each interval it writes that value, the timeline seek time and the current animation
 * time to the attached GUIText. Awake looks up the timeline and animation components on the "Body"
 * object, and Update does all the sampling.
 */
using System;
using System.Xml.Schema;
using UnityEngine;
[System.Serializable]
public class FPSCounter : MonoBehaviour {
	private float updateInterval;
	private float accum;
	private int frames;
	private float timeleft;
	/// <summary>
	/// Starts at 15, so GetFPS returns 15 until the first interval ends.
	/// </summary>
	private float fps = 15;
	private double lastSample;
	private int gotIntervals;
	private TimelineManagerFunctions timelineManagerFunctionsReference;
	private CannedAnimationFunctions cannedAnimationFunctionsReference;
	public FPSCounter() {
		updateInterval = 1f;
		fps = 15f;
	}
	public virtual void Awake() {
		GameObject body = GameObject.Find("Body");
		timelineManagerFunctionsReference = (TimelineManagerFunctions) body.GetComponent("TimelineManagerFunctions");
		cannedAnimationFunctionsReference = (CannedAnimationFunctions) body.GetComponent("CannedAnimationFunctions");
	}
	public virtual void Start() {
		timeleft = updateInterval;
		lastSample = Time.realtimeSinceStartup;
	}
	
	public virtual float GetFPS() {
		return fps;
	}
	public virtual bool HasFPS() {
		// Becomes true once three intervals have completed.
		return (gotIntervals > 2);
	}
	private float newSample;
	private float deltaTime;
	public virtual void Update() {
		frames += 1;
		newSample = Time.realtimeSinceStartup;
		// Real time since startup is used, so the measurement is not affected by Time.timeScale.
		deltaTime = (float) (newSample - lastSample);
		lastSample = newSample;
		timeleft -= deltaTime;
		// This averages the reciprocals of the frame times: frames of 0.02 s and 0.04 s give
		// (50+25)/2 = 37.5, not 2/0.06 = 33.3.
		accum += 1f / deltaTime;
		if (timeleft <= 0) {
			fps = accum / frames;
			// The animation time is the current normalized animation time multiplied by the
			// animation length.
			guiText.text = (("FPS: " + fps.ToString("f2")) + "\nTime: " + timelineManagerFunctionsReference.seekTime) + "\nAnimation time: " + (cannedAnimationFunctionsReference.myCurrentAnimationTime * cannedAnimationFunctionsReference.myAnimationLength);
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
			gotIntervals += 1;
		}
	}
	public virtual void Main() {
	}
}
