using System;
using UnityEngine;

[Serializable]
public class InteractionOptionData
{
    /// <summary>Negative ids leave the option's SequanceId unchanged.</summary>
    public int OptionId;
    public bool IsCorrect;
    /// <summary>Whether the option stays shown after it has been answered.</summary>
    public bool ShouldStayVisible;
    /// <summary>Start of this option's feedback segment on the timeline.</summary>
    public float InteractionTimeOnTimeline;
    /// <summary>Sprite given to the option object when its challenge starts; null keeps it.</summary>
    public Sprite OptionSprite;
    /// <summary>Sprites faded instead of the option's own when GameData.OptionHasMultipleSprites.</summary>
    public GameObject[] OverrideFadingSprites = new GameObject[0];
}
