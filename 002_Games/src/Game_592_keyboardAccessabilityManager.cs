/*
 * Keyboard accessibility for game 592. It builds on the generic manager by hiding the outlines of
 * option objects, turning Enter on a highlighted object into that object's own click handler, and
 * blocking drag options that are still queued. Start hides the borders for the challenge at
 * tempchallengeID and subscribes OptionsUpdated to GameController.OnUpdateChallengeData.
 * EndChallenegeCompleted switches to the last challenge entry, and SubmitOptionHighlighted
 * dispatches on the tag of the highlighted object.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game_592_keyboardAccessabilityManager : KeyboardAccessibilityManagerGenericScript
{
    protected override void Start()
     {
        // Only the four option tags are affected. Each matching object's border is updated and its
        // LineRenderer is disabled, so no outline shows until it is highlighted. Each option needs
        // a LineRenderer, or GetComponent returns null here.
        for (int i = 0; i < currentChallenge[tempchallengeID].iteration.Count; i++)
        {
            if ((currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsDD" || currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsOS" || currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsDD" || currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsOS"))
            {
                spriteBorder.UpdateBorder(currentChallenge[tempchallengeID].iteration[i].currentOption);
                currentChallenge[tempchallengeID].iteration[i].currentOption.GetComponent<LineRenderer>().enabled = false;
            }
        }
        SetResolutionToScreenBoundParameters();
        // The event subscription is added after the variables are initialised, so OptionsUpdated
        // cannot run against unset fields.
        InitializeVariable();

        //Subscribing to the event
        GameController.OnUpdateChallengeData += OptionsUpdated;
    }

    public override void EndChallenegeCompleted()
    {
        isEndChallengeCompleted = true;

        // A Host or Avatar that is still highlighted loses its highlight when the end challenge
        // completes. Other highlighted objects keep it.
        if (tempHighlightedObject != null)
        {
            if (tempHighlightedObject.tag == "Host" || tempHighlightedObject.tag == "Avatar")
            {
                UnHighlightSelectedSprite(tempHighlightedObject);
                tempHighlightedObject = null;
            }
        }
        // The last entry in currentChallenge is used as the end challenge. Only its ExtraOptionsOS
        // objects have their borders hidden.
        tempchallengeID = currentChallenge.Count - 1;
        for (int i= 0; i< currentChallenge[tempchallengeID].iteration.Count; i++)
        {
            if (currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsOS")
            {
                spriteBorder.UpdateBorder(currentChallenge[tempchallengeID].iteration[i].currentOption);
                currentChallenge[tempchallengeID].iteration[i].currentOption.GetComponent<LineRenderer>().enabled = false;
            }
        }
    }

    protected override void SubmitOptionHighlighted()
    {        
        if (tempHighlightedObject != null)
        {
            // Acts only when something is highlighted. With the option array active, the object's
            // tag chooses the action. Most cases clear the highlight and set tempIndex to -1, so
            // the next key press starts the selection over.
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
                        // Host and Avatar share the same action, HostCharacterSelect.
                        case "Avatar":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            HostCharacterSelect();
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "StopButton":
                            StopButtonSelect();
                            // The stop button keeps its highlight, so repeated presses stay on it.
                            HighlightSelectedSprite(tempHighlightedObject);
                            break;
                        case "ExtraOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // An extra option is treated as clicked only when FunctionForIteration
                            // returns false and isAnyColliderObjHasDiffScript is set. The click
                            // goes to the end-game handler on that object.
                            if (!FunctionForIteration(tempHighlightedObject) && isAnyColliderObjHasDiffScript)
                            {
                                tempHighlightedObject.GetComponent<Game_592_EndGameInteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "ExtraOptionsDD":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            if (!FunctionForIteration(tempHighlightedObject) && isAnyColliderObjHasDiffScript)
                            {
                                tempHighlightedObject.GetComponent<Game_592_EndGameInteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // The click is forwarded only while the option's collider is active
                            // and enabled, which matches what a mouse could reach.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsDD":
                            // Unlike the other cases, a drag option keeps its highlight and
                            // tempIndex, and may return before interacting.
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
                    // Any exception from the canvas handler is logged and swallowed, so it never
                    // leaves the key-submit path.
                    try
                    {
                        CanvasHandlerFun();
                    }catch(System.Exception e)
                    {
                        Debug.Log("Error Caught at CC" + e);
                    }
                    break;
                default:
                    break;
            }

        }
    }
}
