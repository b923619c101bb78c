/*
 * Serializable record describing a named system, its tag, DLC number, abbreviation and review
 * sections.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class systemObject
{
    public string name;
    public string fullName;
    public string tag;
    public int dlc;
    public string abbrev;
    public List<reviewSection> sections;

    /// <summary>
    /// Sets only name, so after this constructor sections is null and other fields keep defaults.
    /// </summary>
    public systemObject(string systemName)
    {
        name = systemName;
    }
}
