using System;
using UnityEngine;

/// <summary>
/// One option of a challenge: its scene object, its answer data and, in drag-drop games, the
/// targets it can be dropped on.
/// </summary>
[Serializable]
public class OptionDataContainer
{
    public GameObject InteractionObject;
    public InteractionOptionData InteractionOptionData = new InteractionOptionData();
    public TargetObjData[] TargetObjData = new TargetObjData[0];
    /// <summary>The option has been answered and takes no more taps in this challenge.</summary>
    public bool TappedOnce;

    /// <summary>
    /// Whether target targetIndex is a correct place for this option: a correct target that is
    /// not already occupied.
    /// </summary>
    public bool GetObjDropResult(int targetIndex)
    {
        return TargetObjData[targetIndex].IsCorrectTarget && !TargetObjData[targetIndex].IsOccupied;
    }
}
