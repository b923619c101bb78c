/*
 * An empty component with no fields or methods; it only adds this type to Body.
 */
using UnityEngine;
using System;

[Serializable]
public class MovieImageAssetFunctions : MonoBehaviour
{
}
