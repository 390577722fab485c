/*
 * Tells the shared keyboard-navigation base which game 603 objects can be focused right now and
 * what submit does on the focused one. FunctionForIteration answers per object by tag.
 * SubmitOptionHighlighted calls it again before forwarding a submit to an option's
 * InteractionManager as if it were clicked. The two Replace methods change the object registered
 * in every iteration entry of the current challenge, using a box's highlight object and its
 * numbers object.
 */
using UnityEngine;
using TMPro;
using UnityEngine.AddressableAssets;
using UnityEngine.EventSystems;

public class Game_603_KeyBoardAccessibility : KeyboardAccessibilityManagerGenericScript
{

    /// <summary>
    /// Returns true when the object can't be used now and false when it can. Extra options must be
    /// active, with an enabled collider and CheckColliderSize false; game options also need
    /// CanClickGameOptions. The stop button is always usable; host and avatar only after the intro
    /// and before the end challenge completes. Any other tag is never usable.
    /// </summary>
    public override bool FunctionForIteration(GameObject tempObject)
    {
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
        {
            return !tempObject.activeInHierarchy
            || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled
            || CheckColliderSize(tempObject);
        }
        else if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
        {
            return !StaticGameValues.CanClickGameOptions
            || !tempObject.activeInHierarchy
            || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled
            || CheckColliderSize(tempObject);
        }
        else if (tempObject.tag == "StopButton")
        {
            return false;
        }
        else if (tempObject.tag == "Host")
        {
            return (!isIntrofinished)
               || isEndChallengeCompleted;
        }
        else if (tempObject.tag == "Avatar")
        {
           return (!isIntrofinished)
              || isEndChallengeCompleted;
        }
        return true;
    }

  
    /// <summary>
    /// Passes highlightingObj and then numbersActivate to ReplaceGameObject for every iteration
    /// entry of the challenge at tempchallengeID; ReplaceObjectWithNumber passes the same pair in
    /// the reverse order.
    /// </summary>
    public void ReplaceObjectWithBox(Game_603_ChallengeController.Game_603_BoxNumberData activeObj)
    {
        for (int i = 0; i < currentChallenge[tempchallengeID].iteration.Count; i++)
        {
            currentChallenge[tempchallengeID].iteration[i].ReplaceGameObject(activeObj.highlightingObj, activeObj.numbersActivate);
        }
    }

    public void ReplaceObjectWithNumber(Game_603_ChallengeController.Game_603_BoxNumberData activeObj)
    {
        for (int i = 0; i < currentChallenge[tempchallengeID].iteration.Count; i++)
        {
            currentChallenge[tempchallengeID].iteration[i].ReplaceGameObject(activeObj.numbersActivate, activeObj.highlightingObj);
        }
    }

    /// <summary>
    /// Does nothing when nothing is highlighted; the active array picks between tag-based option
    /// handling and the canvas handler.
    /// </summary>
    protected override void SubmitOptionHighlighted()
    {
        if (tempHighlightedObject != null)
        {
            switch (_activeObjArray)
            {
                case IterationScript.activeArray.Option_Array:
                    {
                        switch (tempHighlightedObject.tag)
                        {
                            // Host and avatar both go to HostCharacterSelect. As in most branches,
                            // setting tempIndex to -1 and tempHighlightedObject to null then
                            // clears the keyboard selection.
                            case "Host":
                                {
                                    UnHighlightSelectedSprite(tempHighlightedObject);
                                    HostCharacterSelect();
                                    tempIndex = -1;
                                    tempHighlightedObject = null;
                                    break;
                                }
                            case "Avatar":
                                {
                                    UnHighlightSelectedSprite(tempHighlightedObject);
                                    HostCharacterSelect();
                                    tempIndex = -1;
                                    tempHighlightedObject = null;
                                    break;
                                }
                            // The stop button keeps its highlight after submit, unlike the other
                            // tags.
                            case "StopButton":
                                {
                                    StopButtonSelect();
                                    HighlightSelectedSprite(tempHighlightedObject);
                                    break;
                                }
                            case "ExtraOptionsOS":
                                {
                                    UnHighlightSelectedSprite(tempHighlightedObject);
                                    // The submit is forwarded as a click only if
                                    // FunctionForIteration still reports the object usable and
                                    // isAnyColliderObjHasDiffScript is set.
                                    if (!FunctionForIteration(tempHighlightedObject) && isAnyColliderObjHasDiffScript)
                                        tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                                    tempIndex = -1;
                                    tempHighlightedObject = null;
                                    break;
                                }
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
                                    // Forwarded as a click only while the collider is active and
                                    // enabled; the option's own OnMouseUpAsButton then applies its
                                    // own checks.
                                    if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                                        tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                                    tempIndex = -1;
                                    tempHighlightedObject = null;
                                    break;
                                }
                            case "GameOptionsDD":
                                {
                                    // While options are locked, a drag-drop object found as
                                    // currentOption in the iteration list at currentChallenge
                                    // index 1 is ignored. Every other case, including unlocked
                                    // options, goes to InteractWithDDGameObject.
                                    UpdateLastTouchTime();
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
                    }
                case IterationScript.activeArray.Canvas_Array:
                    {
                        HighlightSelectedSprite(tempHighlightedObject);
                        // An exception from CanvasHandlerFun is logged rather than thrown further,
                        // and the highlight set just before stays in place.
                        try
                        {
                            CanvasHandlerFun();
                        }
                        catch (System.Exception e)
                        {
                            Debug.Log("Error Caught at CC" + e);
                        }
                        break;
                    }
            }
        }
    }
}
