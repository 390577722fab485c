/*
 * Turns a keyboard submit into the action a tap would trigger, branching first on which array is
 * active and then on the tag of the highlighted object. Most option-array branches clear the
 * highlight, run the matching selection routine and reset tempIndex to -1 and
 * tempHighlightedObject to null, so the next navigation starts with nothing highlighted. The stop
 * button and game-option branches leave the highlight in place. Canvas-array submits keep the
 * object highlighted and hand off to CanvasHandlerFun, logging rather than rethrowing any
 * exception it raises.
 */
using System;
using UnityEngine;

public class Game_548_OptionsSelectionUsingKeyBoard : KeyboardAccessibilityManagerGenericScript
{
    protected override void SubmitOptionHighlighted()
    {
        // Every branch below reads tempHighlightedObject, so a submit with nothing highlighted
        // does nothing at all.
        if (tempHighlightedObject != null)
        {
            var cases = _activeObjArray;
            switch (cases)
            {
                case IterationScript.activeArray.Option_Array:
                    switch (tempHighlightedObject.tag)
                    {
                        case "Host":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            HostCharacterSelect();
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        // Avatar is handled exactly like Host: both call HostCharacterSelect and
                        // then clear the selection.
                        case "Avatar":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            HostCharacterSelect();
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        // The stop button re-applies the highlight and leaves tempIndex untouched,
                        // so repeated submits keep acting on the same button.
                        case "StopButton":
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject,false);
                            break;
                        case "ExtraOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // FunctionForIteration runs first. The tap is forwarded to the
                            // option's Game_IGN_24091_InteractionManager only when that call
                            // returns false and isAnyColliderObjHasDiffScript is set.
                            if (!FunctionForIteration(tempHighlightedObject) && isAnyColliderObjHasDiffScript)
                            {
                                tempHighlightedObject.GetComponent<Game_IGN_24091_InteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;

                        case "ExtraOptionsDD":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // Here the result of FunctionForIteration is ignored, and there is no
                            // fallback tap.
                            FunctionForIteration(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;

                        case "GameOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // The tap is forwarded only while the object's Collider2D is active
                            // and enabled.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsDD":
                            // A submit counts as activity, so the last-touch time is refreshed
                            // even when the submit is then dropped.
                            UpdateLastTouchTime();
                            // While game options are locked, a submit on an object that is the
                            // current option of any entry in currentChallenge[1].iteration is
                            // dropped with its highlight kept. Other objects still go through.
                            if (!StaticGameValues.CanClickGameOptions)
                            {
                                for (var i = 0; i < currentChallenge[1].iteration.Count; i++)
                                {
                                    if (currentChallenge[1].iteration[i].currentOption == tempHighlightedObject)
                                    {
                                        return;
                                    }
                                }
                            }

                            // Unlike the other branches, this one leaves tempIndex and
                            // tempHighlightedObject as they are.
                            InteractWithDDGameObject();
                            break;

                        // Anonymous objects only lose their highlight and selection, and no action
                        // runs.
                        case "Anonymous":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                    }
                    break;
                case IterationScript.activeArray.Canvas_Array:
                    HighlightSelectedSprite(tempHighlightedObject,false);
                    // Exceptions from CanvasHandlerFun are logged and not passed on to the caller
                    // of this submit.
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
}
