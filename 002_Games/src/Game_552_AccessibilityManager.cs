/*
 * Maps a keyboard submit on the highlighted object to the matching game action, choosing first by
 * whether the option list or the canvas list is active, then by the object's tag.
 * FunctionForIteration returns true for objects that should not be acted on, and the submit
 * handler consults it before clicking an extra option. ChangeCar points the active challenge's
 * iteration entries at a given car object. It sets the first entry's left, right, top and bottom
 * options and every later entry's current option.
 */
using System;
using Games.Game_552.Game_552;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Timeline;
using Random = UnityEngine.Random;

public class Game_552_AccessibilityManager : KeyboardAccessibilityManagerGenericScript
{
    /// <summary>
    /// Does nothing when no object is highlighted. After most option actions the highlight,
    /// tempIndex and tempHighlightedObject are cleared, so the next submit needs a new selection.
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
                        // Host and Avatar both run HostCharacterSelect and then clear the
                        // selection.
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
                        // The stop button is pressed and re-highlighted without being cleared, so
                        // it stays the target of the next submit.
                        case "StopButton":
                            
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject, false);
                            break;
                        case "ExtraOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // A click goes through Game_552_InteractionManager only when
                            // FunctionForIteration reports the object usable and
                            // isAnyColliderObjHasDiffScript is set, and the object must carry that
                            // component. The selection is cleared whether or not a click happens.
                            if (!FunctionForIteration(tempHighlightedObject) && isAnyColliderObjHasDiffScript)
                            {
                                tempHighlightedObject.GetComponent<Game_552_InteractionManager>().OnMouseUpAsButton();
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
                            // The collider check keeps a disabled option from being clicked by
                            // keyboard.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<Game_552_InteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsDD":
                            // The last touch time is updated before the lock check. While
                            // CanClickGameOptions is false, a submit on any currentOption of
                            // currentChallenge[1] returns early and keeps the highlight.
                            UpdateLastTouchTime();
                            if (!StaticGameValues.CanClickGameOptions)
                            {
                                for (int i = 0; i < currentChallenge[1].iteration.Count; i++)
                                {
                                    if (currentChallenge[1].iteration[i].currentOption
                                        == tempHighlightedObject)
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
                    // The canvas list re-shows the highlight, and any exception from
                    // CanvasHandlerFun is only logged.
                    HighlightSelectedSprite(tempHighlightedObject, false);
                    try
                    {
                        CanvasHandlerFun();
                    }
                    catch (Exception e)
                    {
                        Debug.Log($"Error Caught at CC" + e);
                    }
                    break;
            }
            
            
        }
    }
    /// <summary>
    /// Extra options are unusable when inactive or when InsidetheFieldOfView returns true. Game
    /// options are unusable only while CanClickGameOptions is false, with no collider check. The
    /// stop button is never unusable. Host and Avatar are unusable before the intro ends or after
    /// the end challenge, and any other tag falls through to true. Example: an "Anonymous" object
    /// returns true.
    /// </summary>
    public override bool FunctionForIteration(GameObject tempObject)
    {
        
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
        {
           
            Debug.Log("log ::: car object " + tempObject.name);
            // An inactive object returns true without calling InsidetheFieldOfView.
            return (!tempObject.activeInHierarchy || InsidetheFieldOfView(tempObject));
        }
        else if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
        {
            return !StaticGameValues.CanClickGameOptions;
        }
        else if (tempObject.tag == "StopButton")
        {
            return false;
        }
        else if (tempObject.tag == "Host")
        {
            return (!isIntrofinished|| isEndChallengeCompleted);
        }
        else if (tempObject.tag == "Avatar")
        {
            return (!isIntrofinished|| isEndChallengeCompleted);
        }

        return true;
    }

    /// <summary>
    /// tempchallengeID picks the challenge. Entry 0 keeps its own currentOption while all four of
    /// its side options become car, and entries 1 onward have currentOption replaced by car.
    /// Example: with three entries, entry 0's four sides and the currentOption of entries 1 and 2
    /// all become car. An empty list changes nothing.
    /// </summary>
    public void ChangeCar(GameObject car)
    {
        for (int i = 0; i < currentChallenge[tempchallengeID].iteration.Count; i++)
        {
            if (i == 0) {
                currentChallenge[tempchallengeID].iteration[i].leftSideOption = car;
                currentChallenge[tempchallengeID].iteration[i].rightSideOption = car;
                currentChallenge[tempchallengeID].iteration[i].topSideOption = car;
                currentChallenge[tempchallengeID].iteration[i].bottomSideOption = car;
            } else
            {
                currentChallenge[tempchallengeID].iteration[i].currentOption = car;
                    
            }
        }
    }
    
}
