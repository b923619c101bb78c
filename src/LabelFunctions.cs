using UnityEngine;
using System;

[Serializable]
public class LabelFunctions : MonoBehaviour
{
	public bool drawLabels = true;
}
