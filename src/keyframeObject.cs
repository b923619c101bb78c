using System;

/// <summary>
/// One line of a view's timeline: from startTime on, the camera stands where camera says and the
/// listed parts (by the ID after '~' in their names) are hidden, faded or selected.
/// </summary>
[Serializable]
public class keyframeObject
{
	public float startTime;
	public String camera;
	public String[] hidden;
	public String[] faded;
	public String[] selected;
}
