/*
 * Handles the submit key for the highlighted object. In option mode it dispatches on the object's
 * tag to host selection, the stop button, extra options, game options or drag-drop handling. In
 * canvas mode it calls the canvas handler and logs any exception. Most branches unhighlight the
 * object and clear tempIndex and tempHighlightedObject so the next navigation starts afresh, while
 * StopButton keeps its highlight.
 */
using System;
using UnityEngine;

public class KeyboardAccessibilityManagerGenericScript_Game_556 : KeyboardAccessibilityManagerGenericScript
{
    protected override void SubmitOptionHighlighted()
    {
        // Set before dispatch; the ExtraOptionsOS case reads it after FunctionForIteration has
        // run, so any change that call makes decides the fallback.
        isAnyColliderObjHasDiffScript = true;
        if (tempHighlightedObject != null)
        {
            switch (_activeObjArray)
            {
                case IterationScript.activeArray.Option_Array:
                    switch (tempHighlightedObject.tag)
                    {
                        // Host and Avatar are handled the same way.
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
                        // The stop button stays highlighted and keeps tempIndex, so the focus does
                        // not move.
                        case "StopButton":
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject, false);
                            break;
                        case "ExtraOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // When FunctionForIteration returns false, a mouse press and release
                            // are replayed on the object's Game_IGN_24099_InteractionManager,
                            // which must be present.
                            if (!FunctionForIteration(tempHighlightedObject))
                            {
                                if (isAnyColliderObjHasDiffScript)
                                {
                                    tempHighlightedObject.GetComponent<Game_IGN_24099_InteractionManager>().OnMouseDown();
                                    tempHighlightedObject.GetComponent<Game_IGN_24099_InteractionManager>().OnMouseUpAsButton();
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
                            // The key is forwarded only while the option's collider is active and
                            // enabled, so options switched off for clicking also ignore it.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsDD":
                            UpdateLastTouchTime();

                            // While CanClickGameOptions is false, an object that is the
                            // currentOption of any iteration in currentChallenge[1] is ignored,
                            // and the return leaves the highlight in place.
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

                            // Unlike the other cases, the highlight is not cleared here.
                            InteractWithDDGameObject();

                            break;
                        case "Anonymous":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                    }
                    break;
                case IterationScript.activeArray.Canvas_Array:
                    // Canvas items are highlighted first, and an exception in the handler is
                    // logged rather than thrown.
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
}
