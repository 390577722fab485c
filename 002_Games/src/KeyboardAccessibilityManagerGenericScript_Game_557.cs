/*
 * Handles a keyboard submit for this game. For a highlighted object in the option array, the
 * action depends on its tag: select the host, press stop, activate extra or game options, or just
 * clear the highlight. Most cases clear the highlight by setting tempIndex to -1 and the object to
 * null. For the canvas array it calls CanvasHandlerFun and logs any exception.
 */
using System;
using MorphemsCHAM;
using UnityEngine;

public class KeyboardAccessibilityManagerGenericScript_Game_557 : KeyboardAccessibilityManagerGenericScript
{
    protected override void SubmitOptionHighlighted()
    {
        // Set true at the start of each submit; the ExtraOptionsOS case reads it after calling
        // FunctionForIteration.
        isAnyColliderObjHasDiffScript = true;
        if (tempHighlightedObject != null)
        {
            switch (_activeObjArray)
            {
                case activeArray.Option_Array:
                    var tempObjectTag = tempHighlightedObject.tag;
                    switch (tempObjectTag)
                    {
                        // Host and Avatar tags both run HostCharacterSelect and clear the
                        // highlight.
                        case "Host":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            HostCharacterSelect();
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "Avatar":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            HostCharacterSelect();
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        // The stop button keeps its highlight after being pressed.
                        case "StopButton":
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject, false);
                            break;
                        case "ExtraOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // When FunctionForIteration returns false and the flag is still set, a
                            // mouse press and release is simulated on Game_557_InteractionManager,
                            // so a keyboard submit takes the same timeline jump and reward path as
                            // a click.
                            if (!FunctionForIteration(tempHighlightedObject))
                            {
                                if (isAnyColliderObjHasDiffScript)
                                {
                                    tempHighlightedObject.GetComponent<Game_557_InteractionManager>().OnMouseDown();
                                    tempHighlightedObject.GetComponent<Game_557_InteractionManager>().OnMouseUpAsButton();
                                }
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;

                        case "ExtraOptionsDD":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            FunctionForIteration(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;

                        case "GameOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // Forwards the submit only when the option's collider is active and
                            // enabled, so options switched off after completion ignore the
                            // keyboard.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;

                        case "GameOptionsDD":
                            UpdateLastTouchTime();
                            // While option clicks are disabled, it returns early when the
                            // highlighted object is one of currentChallenge[1]'s iteration
                            // options, and the highlight stays in place.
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
                            InteractWithDDGameObject();
                            break;
                        case "Anonymous":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                            
                    }
                    break;

                case activeArray.Canvas_Array:
                    HighlightSelectedSprite(tempHighlightedObject, false);
                    // An exception from the canvas handler is logged here instead of being passed
                    // to the caller.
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
