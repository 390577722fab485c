/*
 * Handles keyboard submit for game 560. SubmitOptionHighlighted branches on the active array and
 * then on the highlighted object's tag. It forwards to host selection, the stop button, a click
 * handler or drag-drop interaction, and most branches then clear the highlight index and object.
 * FunctionForIteration returns true when a tagged object is currently unavailable. Submit reuses
 * it to keep an end-game ball from being kicked again once its collider is off.
 */
using Addressler;
using SimpleJSON;
using System;
using TTSNamespace;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Game_560_keyboardAccesssibilityManager : KeyboardAccessibilityManagerGenericScript
{
    protected override void SubmitOptionHighlighted()
    {
        // Submitting with nothing highlighted does nothing.
        if (tempHighlightedObject != null)
        {
            switch (_activeObjArray)
            {
                case IterationScript.activeArray.Option_Array:
                    switch (tempHighlightedObject.tag)
                    {
                        case "Host":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // Host and Avatar both call HostCharacterSelect, so submitting on
                            // either triggers the same selection.
                            HostCharacterSelect();
                            // Index -1 and a null object clear the highlight state after the
                            // action.
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "Avatar":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            HostCharacterSelect();
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "StopButton":
                            // The stop button is re-highlighted rather than cleared, and its index
                            // is kept, so focus stays on it.
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject, false);
                            break;
                        case "ExtraOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // FunctionForIteration is true here when the ball's collider is
                            // inactive, so the kick fires only while the collider is enabled and
                            // only when isAnyColliderObjHasDiffScript is set.
                            if (!FunctionForIteration(tempHighlightedObject))
                            {
                                if ( isAnyColliderObjHasDiffScript)
                                {
                                    tempHighlightedObject.GetComponent<Game_560_EndGame_Ball_Interaction>().OnMouseUpAsButton();
                                }
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "ExtraOptionsDD":
                            // Drag-drop extra options are only unhighlighted; nothing is
                            // triggered.
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // The click is forwarded only while the option's collider is active
                            // and enabled.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsDD":
                            UpdateLastTouchTime();
                            // While options are locked, a highlighted object that is already the
                            // current option of any iteration in currentChallenge[1] makes submit
                            // return early. The highlight is kept and no drag-drop interaction
                            // starts.
                            if (!StaticGameValues.CanClickGameOptions)
                            {
                                for (int i = 0; i < currentChallenge[1].iteration.Count; i++)
                                {
                                    if (currentChallenge[1].iteration[i].currentOption == tempHighlightedObject)
                                    {
                                        return;
                                    }
                                }
                            }
                            // This branch does not reset tempIndex or tempHighlightedObject.
                            InteractWithDDGameObject();
                            break;
                        case "Anonymous":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        default:
                            break;
                    }
                    break;
                case IterationScript.activeArray.Canvas_Array:
                    // Any exception from CanvasHandlerFun is logged and swallowed, so submit
                    // itself does not throw.
                    HighlightSelectedSprite(tempHighlightedObject, false);
                    try
                    {
                        CanvasHandlerFun();
                    }
                    catch (Exception e)
                    {
                        Debug.Log("Error Caught at CC" + e);
                    }

                    break;
            }
        }
    }

    public override bool FunctionForIteration(GameObject tempObject)
    {
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
        {
            // Extra options count as unavailable once their collider is inactive or disabled.
            return !tempObject.GetComponent<Collider2D>().isActiveAndEnabled;
        }

        else if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
        {
            // Game options are unavailable while game-option clicks are locked.
            return !StaticGameValues.CanClickGameOptions;
        }
        else if (tempObject.tag == "StopButton")
        {
            // The stop button is always available.
            return false;
        }
        else if (tempObject.tag == "Host")
        {
            // The host is available only after the intro and before the end challenge completes.
            // For example, with isIntrofinished true and isEndChallengeCompleted false, the method
            // returns false.
            return !isIntrofinished || isEndChallengeCompleted;
        }
        else if (tempObject.tag == "Avatar")
        {
            // The avatar has the host's rule plus one more: it must also be active in the
            // hierarchy.
            return !tempObject.activeInHierarchy || !isIntrofinished || isEndChallengeCompleted;
        }
        else
        {
            // Any other tag, including Anonymous, counts as unavailable.
            return true;
        }
    }
}
