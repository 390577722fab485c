/*
 * Filters objects for keyboard navigation by tag. FunctionForIteration returns true when an object
 * is inactive, has an inactive collider or fails CheckColliderSize, and game options also return
 * true while options cannot be clicked.
 */
using UnityEngine;

public class GP_Game_520_KeyboardAccessibilityManager : KeyboardAccessibilityManagerGenericScript
{
    public override bool FunctionForIteration(GameObject tempObject)
    {
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
        {
            return !tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject);
        }
        else if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
        {
            return (!StaticGameValues.CanClickGameOptions || !tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject));
        }
        else if (tempObject.tag == "StopButton")
        {
            // The stop button always returns false.
            return false;
        }
        else if (tempObject.tag == "Host")
        {
            return (!isIntrofinished || isEndChallengeCompleted);
        }
        else
        {
            // Any tag other than Avatar returns true; Avatar, like Host, returns false only after
            // the intro finishes and before the end challenge completes.
            return (tempObject.tag != "Avatar" || (!isIntrofinished || isEndChallengeCompleted));
        }
    }
}
