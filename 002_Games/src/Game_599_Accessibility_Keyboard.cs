/*
 * Keyboard accessibility for game 599. It replaces the generic manager's submit handling and its
 * per-object check. SubmitOptionHighlighted maps Enter on the highlighted object to that object's
 * own action according to its tag. FunctionForIteration returns a true/false result by tag and
 * state, and in the ExtraOptionsOS case a false result is what lets the tap go through to
 * Game_599_FlowerInteraction.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game_599_Accessibility_Keyboard : KeyboardAccessibilityManagerGenericScript
{
    protected override void SubmitOptionHighlighted()
    {
        if (tempHighlightedObject != null)
        {
            switch (_activeObjArray)
            {
                case IterationScript.activeArray.Option_Array:
                    // Each case that clears the highlight also sets tempIndex to -1, so the next
                    // key press starts over. StopButton and GameOptionsDD keep the current
                    // highlight.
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
                        case "StopButton":
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject);
                            break;
                        case "ExtraOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // A false result from FunctionForIteration, together with
                            // isAnyColliderObjHasDiffScript, sends the press to the flower's
                            // OnMouseDown, just like a mouse click.
                            if (!FunctionForIteration(tempHighlightedObject) && isAnyColliderObjHasDiffScript)
                            {
                                tempHighlightedObject.GetComponent<Game_599_FlowerInteraction>().OnMouseDown();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "ExtraOptionsDD":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // For a drag-type extra option the check runs but its result is not
                            // used, and the highlight is cleared either way.
                            FunctionForIteration(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsDD":
                            UpdateLastTouchTime();
                            ///If true then queue will not work and if statements below will not run.
                            if (!StaticGameValues.CanClickGameOptions)
                            {
                                //As we know GameOptions are in 2nd lowest position (index:1), we can filter game options out of iteration related queue.
                                List<Option> optionQueue = currentChallenge[1].iteration;
                                int tempStorage = optionQueue.Count;
                                for (int i = 0; i < tempStorage; i++)
                                {
                                    if (optionQueue[i].currentOption == tempHighlightedObject)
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
                case IterationScript.activeArray.Canvas_Array:
                    HighlightSelectedSprite(tempHighlightedObject);
                    try
                    {
                        CanvasHandlerFun();
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log("Error Caught at CC" + e);
                    }
                    break;
                default:
                    break;
            }

        }
    }

    /// <summary>
    /// The result depends on the tag. Extra options return true unless game options are clickable
    /// and the object is active with its collider enabled; in that case the result is
    /// CheckColliderSize. Game options return the opposite of CanClickGameOptions. The stop button
    /// always returns false. Host and Avatar return false only after the intro has finished and
    /// before the end challenge completes. Any other tag returns true.
    /// </summary>
    public override bool FunctionForIteration(GameObject tempObject)
    {
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
        {
            // For example, with CanClickGameOptions true, an active object with an enabled
            // collider and CheckColliderSize false, the result is false, so an ExtraOptionsOS
            // press goes through to the flower.
            if (StaticGameValues.CanClickGameOptions == true && tempObject.activeInHierarchy == true && tempObject.GetComponent<Collider2D>().isActiveAndEnabled == true)
            {
                if (CheckColliderSize(tempObject))
                {
                    return true;
                }
                return false;
            }
            return true;
        }
        if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
        {
            return !StaticGameValues.CanClickGameOptions;
        }
        if (tempObject.tag == "StopButton")
        {
            return false;
        }
        // Host and Avatar follow the same rule. Before the intro finishes, isEndChallengeCompleted
        // is never checked.
        if (tempObject.tag == "Host")
        {
            if(isIntrofinished)
            {
                if(isEndChallengeCompleted == true)
                {
                    return true;
                }
                return false;
            }
            return true;
        }
        if (tempObject.tag == "Avatar")
        {
            if (isIntrofinished)
            {
                if (isEndChallengeCompleted == true)
                {
                    return true;
                }
                return false;
            }
            return true;
        }
        return true;
    }
}
