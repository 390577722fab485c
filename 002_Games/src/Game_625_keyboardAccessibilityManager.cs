/*
 * Turns a keyboard submit into the action for the highlighted object, chosen first by the active
 * array and then by the object's tag. Most branches remove the highlight and reset tempIndex to -1
 * so the next navigation starts fresh, while StopButton and GameOptionsDD leave the highlight in
 * place. FunctionForIteration gives the tag-based rule for whether an object is usable now: false
 * means usable, and ExtraOptionsOS acts only then.
 */
using UnityEngine;

public class Game_625_keyboardAccessibilityManager : KeyboardAccessibilityManagerGenericScript
{
    /// <summary>
    /// Does nothing when no object is highlighted.
    /// </summary>
    protected override void SubmitOptionHighlighted()
    {
        if (tempHighlightedObject != null)
        {
            switch (_activeObjArray)
            {
                case IterationScript.activeArray.Option_Array:
                    {
                        var objstr = tempHighlightedObject.tag;
                        switch (objstr)
                        {
                            // Host and Avatar share the same action, HostCharacterSelect, after
                            // clearing the highlight.
                            case "Host":
                                {
                                    UnHighlightSelectedSprite(tempHighlightedObject);
                                    HostCharacterSelect();
                                    tempIndex = -1;
                                    tempHighlightedObject = null;
                                    break;
                                }
                            case "Avatar":
                                {
                                    UnHighlightSelectedSprite(tempHighlightedObject);
                                     HostCharacterSelect();
                                    tempIndex = -1;
                                    tempHighlightedObject = null;
                                    break;
                                }

                            // The highlight is reapplied rather than removed, so focus stays on
                            // the stop button after submit.
                            case "StopButton":
                                {
                                    StopButtonSelect();
                                    HighlightSelectedSprite(tempHighlightedObject, ishighlightow: false);
                                    break;
                                }


                            // The book click is sent only when FunctionForIteration reports the
                            // object usable and isAnyColliderObjHasDiffScript is set; the object
                            // then needs a Game_625_BookInteraction component.
                            case "ExtraOptionsOS":
                                {
                                    UnHighlightSelectedSprite(tempHighlightedObject);
                                    if (!FunctionForIteration(tempHighlightedObject))
                                    {
                                        if (isAnyColliderObjHasDiffScript) { tempHighlightedObject.GetComponent<Game_625_BookInteraction>().OnMouseUpAsButton(); }
                                    }
                                    tempIndex = -1;
                                    tempHighlightedObject = null;
                                    break;
                                }
                            // Clears the highlight after running FunctionForIteration; no click is
                            // sent from this branch.
                            case "ExtraOptionsDD":
                                {
                                    UnHighlightSelectedSprite(tempHighlightedObject);
                                    FunctionForIteration(tempHighlightedObject);
                                    tempIndex = -1;
                                    tempHighlightedObject = null;
                                    break;
                                }
                            // The click goes to the InteractionManager only while the object's
                            // Collider2D is active and enabled.
                            case "GameOptionsOS":
                                {
                                    UnHighlightSelectedSprite(tempHighlightedObject);
                                    if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled) tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                                    tempIndex = -1;
                                    tempHighlightedObject = null;
                                    break;
                                }
                            // When clicking is allowed, it always interacts. Otherwise it
                            // interacts only if no iteration entry of currentChallenge[1] already
                            // has this object as its currentOption, so an object found at any
                            // entry is skipped.
                            case "GameOptionsDD":
                                {
                                    UpdateLastTouchTime();
                                    if (StaticGameValues.CanClickGameOptions)
                                    {
                                        InteractWithDDGameObject();
                                    }
                                    else
                                    {
                                        var isExist = false;
                                        for (int i = 0; i < currentChallenge[1].iteration.Count; i++)
                                        {
                                            if (currentChallenge[1].iteration[i].currentOption == tempHighlightedObject)
                                            {
                                                isExist = true;
                                                break;
                                            }
                                        }
                                        if (isExist == false)
                                            InteractWithDDGameObject();
                                    }
                                    break;
                                }
                            case "Anonymous":
                                {
                                    UnHighlightSelectedSprite(tempHighlightedObject);
                                    tempIndex = -1;
                                    tempHighlightedObject = null;
                                    break;
                                }
                        }

                        break;
                    }

                // Canvas submits highlight the object and run CanvasHandlerFun; any exception is
                // logged, not passed on to the caller.
                case IterationScript.activeArray.Canvas_Array:
                    {
                        HighlightSelectedSprite(tempHighlightedObject, ishighlightow: false);

                        try
                        {
                            CanvasHandlerFun();
                        }
                        catch (System.Exception e)
                        {
                            UnityEngine.Debug.Log("Error Caught at CC" + e);
                        }
                        break;
                    }
            }
        }
    }


    /// <summary>
    /// Returns true when the object cannot be used now. Extra options are blocked while clicking is
    /// off, when inactive, with a disabled collider, or when CheckColliderSize says so. Game
    /// options are blocked only while clicking is off, and the stop button never. Host and Avatar
    /// are blocked before the intro ends or after the end challenge is done, and any other tag is
    /// always blocked.
    /// </summary>
    public override bool FunctionForIteration(GameObject tempObject)
    {
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
        {
            if (!StaticGameValues.CanClickGameOptions)
                return true;
            else
            {
                if (!tempObject.activeInHierarchy)
                    return true;
                if (!tempObject.GetComponent<Collider2D>().isActiveAndEnabled)
                    return true;
                if (CheckColliderSize(tempObject))
                {
                    return true;
                }

                return false;

            }
        }
        else if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
        {
            if (!StaticGameValues.CanClickGameOptions)
                return true;
        }
        else if (tempObject.tag == "StopButton")
        {
            return false;
        }
        else if (tempObject.tag == "Host")
        {
            if ( isIntrofinished == false || isEndChallengeCompleted == true)
                return true;
        }
        else if (tempObject.tag == "Avatar")
        {
            if (isIntrofinished == false || isEndChallengeCompleted == true)
                return true;
        }
        else
        {
            return true;
        }
        // Reached by game options while clicking is on, and by Host or Avatar between the intro
        // and the end challenge.
        return false;
    }
}
