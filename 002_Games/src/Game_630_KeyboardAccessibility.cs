/*
 * Keyboard control for game 630: a submit on the highlighted object is routed by its tag, and
 * FunctionForIteration decides per tag whether that object is blocked right now. Extra one-shot
 * options tap Game_630_FishInteraction directly when not blocked. OptionsUpdated runs when the
 * option set changes: it marks the intro finished, clears a stale option highlight while the
 * canvas is closed, and redraws borders for the current challenge's extra options.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game_630_KeyboardAccessibility : KeyboardAccessibilityManagerGenericScript
{
    /// <summary>
    /// Acts only when something is highlighted; under the option array the tag picks the action,
    /// and under the canvas array the canvas handler runs instead.
    /// </summary>
    protected override void SubmitOptionHighlighted()
    {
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
                        case "Avatar":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            HostCharacterSelect();
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        // The stop button keeps its highlight after being selected, unlike the
                        // other tags.
                        case "StopButton":
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject,false);
                            break;
                        case "ExtraOptionsOS":
                        {
                            UnHighlightSelectedSprite(tempHighlightedObject);

                            // The fish is tapped only when not blocked and
                            // isAnyColliderObjHasDiffScript is set; the highlight is cleared in
                            // every case.
                            if (!FunctionForIteration(tempHighlightedObject))
                            {
                                if (isAnyColliderObjHasDiffScript)
                                {
                                    tempHighlightedObject.GetComponent<Game_630_FishInteraction>().OnMouseUpAsButton();
                                }
                            }

                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        }
                        case "ExtraOptionsDD":
                        {
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // The result of FunctionForIteration is not used here; the option is
                            // only unhighlighted and the highlight cleared.
                            FunctionForIteration(tempHighlightedObject);

                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        }
                        case "GameOptionsOS":
                        {
                            UnHighlightSelectedSprite(tempHighlightedObject);

                            // Clicked only when its 2D collider is active and enabled; the
                            // highlight is cleared regardless.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled == true)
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

                            // While options are locked, an object in the iteration list of
                            // currentChallenge[1] makes the submit return early, keeping the
                            // highlight and starting no drag.
                            if (!StaticGameValues.CanClickGameOptions)
                            {
                                for (int i = 0; i < currentChallenge[1].iteration.Count; i++)
                                {
                                    if (currentChallenge[1].iteration[i].currentOption == tempHighlightedObject)
                                        return;
                                }
                            }
                              
                            InteractWithDDGameObject();
            
                            break;
                        }
                        case "Anonymous":     //Anonymous(For Empty Gameobject)
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                    }
                    break;
                case IterationScript.activeArray.Canvas_Array:
                    HighlightSelectedSprite(tempHighlightedObject,false);
                    // An exception from the canvas handler is logged and not rethrown.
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

    /// <summary>
    /// Returns true when the object must be ignored: extra options while options are locked, the
    /// object is inactive, its collider is disabled or CheckColliderSize is true; game options only
    /// while locked; host and avatar before the intro ends or after the end challenge; the stop
    /// button never; any other tag always.
    /// </summary>
    public override bool FunctionForIteration(GameObject tempObject)
    {
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD" )
        {
            return (!StaticGameValues.CanClickGameOptions || !tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject));
        }
        else if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
        {
            return (!StaticGameValues.CanClickGameOptions);
        }
        else if (tempObject.tag == "StopButton")
        {
            return false;
        }
        else if (tempObject.tag == "Host")
        {
            return (!isIntrofinished || isEndChallengeCompleted);
        }
        else if (tempObject.tag == "Avatar")
        {
            return (!isIntrofinished || isEndChallengeCompleted);
        }
        else
        {
            return true;
        }
    }
    
    public override void OptionsUpdated()
    {
        if(!isIntrofinished)
        {
            // Only flips false to true, so later calls leave it set.
            isIntrofinished = !isIntrofinished;
        }
        Debug.Log("Log ::  Canvas Acctive"+_isCanvasActive);
        if (!_isCanvasActive)
        {
            // With no highlight the condition is true; with one, only option-type tags are
            // cleared, so a highlighted host, avatar or stop button stays.
            if (tempHighlightedObject ? tempHighlightedObject.tag == "GameOptionsOS" || tempHighlightedObject.tag == "GameOptionsDD" || tempHighlightedObject.tag == "ExtraOptionsOS" || tempHighlightedObject.tag == "ExtraOptionsDD" : true)
            {
                tempIndex = -1;
                if (tempHighlightedObject != null)
                {
                    UnHighlightSelectedSprite(tempHighlightedObject);
                }

                tempHighlightedObject = null;
            }

            
        }
        
        // With more than three entries the current challenge id indexes currentChallenge directly,
        // otherwise entry 1 is used; e.g. 5 entries and challenge 2 read currentChallenge[2].
        if(currentChallenge.Count >3)
        {
            tempchallengeID = _uniGameControllerInstanceTwo.CurrentChallengeId;
        }
        else
        {
            tempchallengeID = 1;

        }

        for (int i = 0; i < currentChallenge[tempchallengeID].iteration.Count; i++)
        {
            // Extra options get their border redrawn and their LineRenderer switched off.
            if (currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsOS" || currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsDD")
            {
                spriteBorder.UpdateBorder(currentChallenge[tempchallengeID].iteration[i].currentOption);
                currentChallenge[tempchallengeID].iteration[i].currentOption.GetComponent<LineRenderer>().enabled = false;

            }
        }
    }
}
