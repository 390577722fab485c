/*
 * Adjusts the generic keyboard navigation for this game. It decides by tag which objects are
 * flagged during iteration. It also drops the current highlight when the challenge controller
 * resets it on a skip or after a correct answer.
 */
using UnityEngine;

public class Game_602_KeyboardAccessibility : KeyboardAccessibilityManagerGenericScript
{
    /// <summary>
    /// Function Used to reset the values of tempIndex and tempHighlightedObject
    /// Id called when challenge changes
    /// </summary>
    public void ResetAccessibility()
    {
        // The highlight is removed before the object is forgotten; then the stored index and
        // object are cleared.
        UnHighlightSelectedSprite(tempHighlightedObject);
        tempIndex = -1;
        tempHighlightedObject = null;
    }

    /// <summary>
    /// Returns true for extra options and the host when they are inactive, their collider is
    /// disabled or CheckColliderSize holds, and for game options while clicks are locked. It also
    /// returns true for the host and avatar before the intro ends or after the end challenge, and
    /// for any other tag. The stop button always returns false.
    /// </summary>
    public override bool FunctionForIteration(GameObject tempObject)
    {
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
        {
            if (!tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject))
            {
                return true;
            }
            return false;
        }
        else if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
        {
            if (!StaticGameValues.CanClickGameOptions)
            {
                return true;
            }
            return false;
        }
        else if (tempObject.tag == "StopButton") // for Stop button disable the accessibility while in new techer tip
        {
            return false;
        }
        else if (tempObject.tag == "Host")
        {
            if (!isIntrofinished || isEndChallengeCompleted || !tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject))
            {
                return true;
            }
            return false;
        }
        else if (tempObject.tag == "Avatar")
        {
            if (!isIntrofinished || isEndChallengeCompleted)
            {
                return true;
            }
            return false;
        }

        return true;
    }
}
