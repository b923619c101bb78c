/*
 * Exposes a version string, which is "1.0" unless it is set in the Inspector.
 */
using UnityEngine;
using System;

[Serializable]
public class VersionChecker : MonoBehaviour
{
	public string version = "1.0";
}
