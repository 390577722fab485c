/*
 * Handles keyboard control for game 576: the first submit on a drag option presses and taps it at
 * once and starts a drag, and the next submit releases it. FunctionForIteration reports true or
 * false for each object from its tag and state.
 */
using UnityEngine;

public class KeyboardAccessibilityManagerGenericScript_Game576 : KeyboardAccessibilityManagerGenericScript
{ 
    /// <summary>
    /// Press and tap happen in one call, so Time.time does not change between them; with
    /// InteractionManager_Game576 the 0.15 s tap test sees 0 s and plays the card's season name.
    /// </summary>
    protected override void InteractWithDDGameObject()
    {
           if (!initDrag)
        {
        if (tempHighlightedObject.GetComponent<InteractionManager>())
        {
            tempHighlightedObject.GetComponent<InteractionManager>().OnMouseDown(); 
            tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
        }
            initDrag =true;
        }
        else
        {
            if (tempHighlightedObject.GetComponent<InteractionManager>())
            {
                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUp();
            }
            initDrag =false;
            UnHighlightSelectedSprite(tempHighlightedObject);
            tempHighlightedObject = null;
            tempIndex = -1;

        }
    }

    /// <summary>
    /// Unlike the game 575 version, extra options ignore clickability, while game options must also
    /// be active, have their collider enabled and pass CheckColliderSize.
    /// </summary>
    public override bool FunctionForIteration(GameObject tempObject)
    {
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
        {
            return !tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject);
        }
        else if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
        {
            return !StaticGameValues.CanClickGameOptions || !tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject);
        }
        else if (tempObject.tag == "StopButton")
        {
            return false;
        }
        else if (tempObject.tag == "Host")
        {
            return !isIntrofinished || isEndChallengeCompleted;
        }
        else // for Avatar
        {
            return tempObject.tag != "Avatar" || !isIntrofinished || isEndChallengeCompleted;
        }
    }
}
