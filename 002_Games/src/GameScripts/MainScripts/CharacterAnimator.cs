using UnityEngine;
using UnityEngine.U2D.Animation;

/// <summary>
/// Speaking character: which mouth sprite set talks, and whether hand gestures go with the speech.
/// </summary>
public class CharacterAnimator : MonoBehaviour
{
    [SerializeField] private SpriteResolver mouthSprite;

    public bool IsHandGestureRequired { get; set; }
    public SpriteResolver MouthSprite => mouthSprite;

    public void ChangeMouthSprite(SpriteResolver newMouthSprite)
    {
        mouthSprite = newMouthSprite;
    }
}
