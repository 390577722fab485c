/*
 * Carries out a keyboard submit on the highlighted object according to its tag. Host and avatar
 * run host selection, and game options are forwarded to their InteractionManager click handler. An
 * extra option is forwarded to Game_618_InteractionManager, where the object's own type picks the
 * frog jump, the hat's timeline jump or the normal option click. Most cases unhighlight the object
 * and clear tempIndex and tempHighlightedObject, while the stop button keeps its highlight and a
 * canvas entry is highlighted and handed to CanvasHandlerFun.
 */
using System;
using UnityEngine;

public class Game_618_KeyboardAccessibility : KeyboardAccessibilityManagerGenericScript
{
    protected override void SubmitOptionHighlighted()
    {
        if (tempHighlightedObject != null)
        {
            switch (_activeObjArray)
            {
                case IterationScript.activeArray.Option_Array:
                    //check the highlted tag on which  i will highlight the sprite
                    switch (tempHighlightedObject.tag)
                    {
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
                        // No reset here, so a repeated submit reaches the stop button again.
                        case "StopButton":
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject);
                            break;

                        case "ExtraOptionsOS":
                            {
                                UnHighlightSelectedSprite(tempHighlightedObject);
                                // FunctionForIteration returning false means the object is usable
                                // now; isAnyColliderObjHasDiffScript must also be set for the
                                // click to be forwarded.
                                if (!FunctionForIteration(tempHighlightedObject) && isAnyColliderObjHasDiffScript)
                                {
                                    tempHighlightedObject.GetComponent<Game_618_InteractionManager>().OnMouseUpAsButton();
                                }
                                tempIndex = -1;
                                tempHighlightedObject = null;
                                break;
                            }
                        // Only the highlight is cleared; nothing is triggered for a drag-drop
                        // extra option.
                        case "ExtraOptionsDD":
                            {
                                UnHighlightSelectedSprite(tempHighlightedObject);
                                tempIndex = -1;
                                tempHighlightedObject = null;
                                break;
                            }

                        case "GameOptionsOS":
                            {
                                UnHighlightSelectedSprite(tempHighlightedObject);
                                // An object whose collider is inactive or disabled is
                                // unhighlighted without being clicked.
                                if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                                {
                                    tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                                }
                                tempIndex = -1;
                                tempHighlightedObject = null;
                                break;
                            }
                        case "GameOptionsDD":
                            {
                                UpdateLastTouchTime();
                                // While options cannot be clicked, an object already listed in
                                // currentChallenge[1].iteration causes an early return, so it
                                // stays highlighted and InteractWithDDGameObject is skipped.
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
                                InteractWithDDGameObject();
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
                case IterationScript.activeArray.Canvas_Array:
                    HighlightSelectedSprite(tempHighlightedObject);
                    // Errors from the canvas handler are logged and swallowed, so a failing canvas
                    // action does not throw out of the submit.
                    try
                    {
                        CanvasHandlerFun();
                    }
                    catch (Exception ex)
                    {
                        UnityEngine.Debug.Log("Error Caught at CC" + ex);
                    }
                    break;
            }
        }
    }
}
