/*
 * Turns a keyboard submit on the highlighted object into the calls a mouse tap would make. When
 * the option array is active, the object's tag picks the action; when the canvas array is active,
 * the canvas handler runs. Most branches unhighlight the object, set tempIndex to -1 and set
 * tempHighlightedObject to null, so the next navigation starts with nothing selected. The stop
 * button, extra one-shot and drag-and-drop branches can keep the selection instead. A
 * drag-and-drop option takes two submits, tracked by initDrag: the first acts as press and tap,
 * the second as release.
 */
using System;
using Challenge_609;
using UnityEngine;

public class Game_609_KeyBoardAccessibility : KeyboardAccessibilityManagerGenericScript
{
    protected override void SubmitOptionHighlighted()
    {
        // A submit with nothing highlighted is ignored.
        if (tempHighlightedObject != null)
        {
            switch (_activeObjArray)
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
                        // Avatar makes the same HostCharacterSelect call as Host and then clears
                        // the selection the same way.
                        case "Avatar":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            HostCharacterSelect();
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        // The stop button is highlighted again after the press, so it stays
                        // selected for further submits.
                        case "StopButton":
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject);
                            break;

                        // If FunctionForIteration returns true, the case ends there. Otherwise the
                        // tap goes to the cookie end-game script only when
                        // isAnyColliderObjHasDiffScript is set. The highlight is kept in both
                        // outcomes.
                        case "ExtraOptionsOS":
                            if (FunctionForIteration(tempHighlightedObject))
                            {
                                break;
                            }

                            if (isAnyColliderObjHasDiffScript)
                            {
                                tempHighlightedObject.GetComponent<Game_609_EndGameChallengeEatCoockies>().OnMouseUpAsButton();
                            }

                            break;
                        case "ExtraOptionsDD":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            if (FunctionForIteration(tempHighlightedObject))
                            {
                                tempIndex = -1;
                                tempHighlightedObject = null;
                                break;
                            }

                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // The tap is forwarded only while the object's collider is active and
                            // enabled. The selection is cleared either way.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<Game_609_Intraction_Manager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        // While game options cannot be clicked, a submit on any option listed in
                        // currentChallenge[1] returns from the whole method. This skips the drag
                        // step and leaves the highlight in place.
                        case "GameOptionsDD":
                            UpdateLastTouchTime();
                            if (!StaticGameValues.CanClickGameOptions)
                            {
                                foreach (var internalObjects in currentChallenge[1].iteration)
                                {
                                    if (internalObjects.currentOption == tempHighlightedObject)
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
                 // The object is highlighted again before the canvas handler runs, and any
                 // exception from that handler is logged here instead of leaving this method.
                 case IterationScript.activeArray.Canvas_Array:
                     HighlightSelectedSprite(tempHighlightedObject);
                    try
                    {
                        CanvasHandlerFun();
                    }
                    catch (Exception e)
                    {
                        Debug.Log("Error Caught at CC"+ e);
                    }
                    
                    break;;
            }
        }
    }

    /// <summary>
    /// The first submit, with initDrag false, sends press and then tap to the object's
    /// Game_609_Intraction_Manager. It sets initDrag even when no such component exists. The next
    /// submit sends only the release, clears the selection and resets initDrag, so submits
    /// alternate between picking up and dropping.
    /// </summary>
    protected override void InteractWithDDGameObject()
    {
        if (!initDrag)
        {
            if (tempHighlightedObject.GetComponent<Game_609_Intraction_Manager>())
            {
                tempHighlightedObject.GetComponent<Game_609_Intraction_Manager>().OnMouseDown();
                tempHighlightedObject.GetComponent<Game_609_Intraction_Manager>().OnMouseUpAsButton();
            }

            initDrag = true;
        }
        else
        {
            if (tempHighlightedObject.GetComponent<Game_609_Intraction_Manager>())
            {
                tempHighlightedObject.GetComponent<Game_609_Intraction_Manager>().OnMouseUp();
            }

            UnHighlightSelectedSprite(tempHighlightedObject);
            tempHighlightedObject = null;
            tempIndex = -1;
            initDrag = false;
        }
    }
}
