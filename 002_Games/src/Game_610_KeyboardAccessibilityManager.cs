/*
 * Handles keyboard navigation for the gem game. When options change it clears or keeps the current
 * highlight and refreshes borders on gem and drag options; on submit it performs the matching tap.
 * Gems are tapped through Game_610_GemsWiggle and game options through InteractionManager. After
 * the end challenge is completed, a game option keeps its selection so it can be submitted again.
 */
using System;
using Challenge_609;
using UnityEngine;
using UnityEngine.Serialization;

public class Game_610_KeyboardAccessibilityManager : KeyboardAccessibilityManagerGenericScript
{
    /// <summary>
    /// Unhighlights the current object and sets tempIndex to -1 and tempHighlightedObject to null,
    /// so navigation restarts with no selection.
    /// </summary>
    public  void ResetAccessibility()
    {
        UnHighlightSelectedSprite(tempHighlightedObject);
        tempIndex = -1;
        tempHighlightedObject = null;
    }
    public override void OptionsUpdated()
    {
        // isIntrofinished only goes from false to true here, so the first options update marks the
        // intro as done.
        if (!isIntrofinished)
        {
            isIntrofinished = !isIntrofinished;   
        }
        Debug.Log("Log ::  Canvas Acctive"+_isCanvasActive);
        if (!_isCanvasActive)
        {
            // Because ?: binds looser than ||, the test reads as follows. With an object
            // highlighted (Unity's bool test, also false for a destroyed object), it clears only
            // if the tag is one of the four game or extra option tags. With nothing highlighted it
            // clears. An active canvas skips this whole step.
            if (tempHighlightedObject? 
                    tempHighlightedObject.tag == "GameOptionsOS"|| tempHighlightedObject.tag=="GameOptionsDD"||
                    tempHighlightedObject.tag=="ExtraOptionsOS"|| tempHighlightedObject.tag=="ExtraOptionsDD" :
                    true)
            {
                tempIndex = -1;
                if (tempHighlightedObject != null)
                {
                    UnHighlightSelectedSprite(tempHighlightedObject);
                }
                tempHighlightedObject = null;
            }
        }
        
        // The index is the current challenge id when currentChallenge holds more than three
        // entries, otherwise 1. For example, five entries and challenge 2 read
        // currentChallenge[2], while three entries always read currentChallenge[1].
        if (currentChallenge.Count > 3)
        {
            tempchallengeID = _uniGameControllerInstanceTwo.CurrentChallengeId;
        }
        else
        {
            tempchallengeID = 1;
        }
        
        // Updated Temp Border for DD and StOs
        for (int i = 0; i < currentChallenge[tempchallengeID].iteration.Count; i++)
        {
            // Only extra options and drag game options get a refreshed border, and each one's
            // LineRenderer is switched off right after the update.
            if (currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsOS"||
                currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsDD"||
                currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsDD")
                
            {
                spriteBorder.UpdateBorder(currentChallenge[tempchallengeID].iteration[i].currentOption);
                currentChallenge[tempchallengeID].iteration[i].currentOption.GetComponent<LineRenderer>().enabled = false;
            }
        }
    }
    
    //KeyBoard Accessibility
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
                        case "StopButton":
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject);
                            break;

                        // A keyboard submit on a gem calls Game_610_GemsWiggle's tap, toggling the
                        // wiggle just as a click does. The highlight stays in every outcome.
                        case "ExtraOptionsOS":
                            if (FunctionForIteration(tempHighlightedObject))
                            {
                                break;
                            }

                            if (isAnyColliderObjHasDiffScript)
                            {
                                tempHighlightedObject.GetComponent<Game_610_GemsWiggle>().OnMouseUpAsButton();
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
                        // InteractionManager is fetched by its base type, so a
                        // Game_610_InteractionManager on the monster receives the call and routes
                        // it to the end-game particles.
                        case "GameOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }
                            // After the end challenge is completed, the object is highlighted
                            // again and kept selected so repeated submits act on it. Before that,
                            // the selection is cleared as usual.
                            if (isEndChallengeCompleted)
                            {
                                HighlightSelectedSprite(tempHighlightedObject, true);
                            }
                            else
                            {
                                tempIndex = -1;
                                tempHighlightedObject = null;
                            }
                            break;
                        // While game options are locked, returning here exits the whole method and
                        // leaves the highlight on the listed option untouched.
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
                 // Exceptions from the canvas handler are logged and swallowed, so a failure there
                 // does not escape the submit handling.
                 case IterationScript.activeArray.Canvas_Array:
                     HighlightSelectedSprite(tempHighlightedObject);
                    try
                    {
                        CanvasHandlerFun();
                    }
                    catch (Exception e)
                    {
                        Debug.Log("Error Caught at CC"+  e);
                    }
                    break;;
            }
        }
    }

}
