using System;
using UnityEngine;

/// <summary>
/// A place an option can be dropped on.
/// </summary>
[Serializable]
public class TargetObjData
{
    public GameObject TargetObject;
    /// <summary>Shown when the option is placed here.</summary>
    public GameObject SpriteObject;
    public bool IsCorrectTarget;
    public bool IsOccupied;
    /// <summary>Start of the wrong-drop segment for this target; 0 means none.</summary>
    public float TargetObjIntTime;
}
