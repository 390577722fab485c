/*
 * Maps keyboard submits onto the pointer actions of game 607. The action depends on the active
 * array and, for options, on the highlighted object's tag. FunctionForIteration reports which
 * objects can't be used right now. tempHighlightedObject and tempIndex hold the current highlight,
 * and most branches reset them to null and -1 after acting, so the next move starts with nothing
 * selected. The end-of-challenge helpers all act on the iteration list at tempchallengeID, which
 * EndChallenegeCompletedNew points at the last challenge entry.
 */
using UnityEngine;

public class Game_607KeyboardAccessibility : KeyboardAccessibilityManagerGenericScript
{

    /// <summary>
    /// Does nothing when no object is highlighted.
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
                        // Host and Avatar take the same path: the highlight is removed,
                        // HostCharacterSelect runs, and the selection is cleared.
                        case "Host":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            HostCharacterSelect();
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "Avatar":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            HostCharacterSelect();   // character select and host select are same variables so used previous method so to avoid redundancy
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        // The stop button is highlighted again and the selection is kept, so focus
                        // stays on it after pressing.
                        case "StopButton":
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject, false);
                            break;
                        case "ExtraOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // A usable answer item with a script of its own gets the tap that a pointer gives it.
                            if (!FunctionForIteration(tempHighlightedObject) && isAnyColliderObjHasDiffScript)
                            {
                                // DontRequireReceiver lets the message pass without an error when
                                // no component on the object has an OnMouseUpAsButton method.
                                tempHighlightedObject.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "ExtraOptionsDD":
                            // While options can't be clicked, an object listed in the iteration
                            // list at index 1 of currentChallenge is ignored. The method returns,
                            // leaving the highlight and tempIndex as they are.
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
                        case "GameOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // The green button is pressed only while its collider is active and
                            // enabled. Its three pointer handlers are called in the order of a
                            // real click: down shows the yellow sprite, up hides it, and
                            // up-as-button performs the press.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled == true)
                            {
                                tempHighlightedObject.GetComponent<Game_607_GreenButtonInteraction>().OnMouseDown();
                                tempHighlightedObject.GetComponent<Game_607_GreenButtonInteraction>().OnMouseUp();
                                tempHighlightedObject.GetComponent<Game_607_GreenButtonInteraction>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsDD":
                            // This branch refreshes the last touch time first, then applies the
                            // same blocked-option check as ExtraOptionsDD before the drag
                            // interaction.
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
                        // An Anonymous object only loses its highlight and is deselected.
                        case "Anonymous":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                    }
                    break;
                case IterationScript.activeArray.Canvas_Array:
                    // The canvas highlight is set before CanvasHandlerFun runs. Any exception from
                    // it is logged and not rethrown, so the submit returns normally.
                    HighlightSelectedSprite(tempHighlightedObject, false);
                    try
                    {
                        CanvasHandlerFun();
                    }
                    catch (System.Exception ex)
                    {
                        Debug.Log("Error Caught at CC" + ex);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Returns true when the object can't be used now and false when it can. Extra options are
    /// blocked when inactive, when their collider is off, or when CheckColliderSize is true. Game
    /// options are blocked when inactive or while option clicks are off. The stop button is never
    /// blocked. Host and Avatar are blocked before the intro ends and after the end challenge. Any
    /// other tag is blocked.
    /// </summary>
    public override bool FunctionForIteration(GameObject tempObject)
    {
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
        {
            if (tempObject.activeInHierarchy == false || tempObject.GetComponent<Collider2D>().isActiveAndEnabled == false || CheckColliderSize(tempObject) == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
        {
            if (tempObject.activeInHierarchy == false || StaticGameValues.CanClickGameOptions == false)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (tempObject.tag == "StopButton")
        {
            return false;
        }
        else if (tempObject.tag == "Host")
        {
            if (isIntrofinished == false || isEndChallengeCompleted == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (tempObject.tag == "Avatar")
        {
            if (isIntrofinished == false || isEndChallengeCompleted == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }

    public void UpdateBorderForEnd()
    {
        // For every option-tagged object of the challenge at tempchallengeID, spriteBorder
        // refreshes its border and its LineRenderer outline is switched off.
        for (int i = 0; i < currentChallenge[tempchallengeID].iteration.Count; i++)
        {
            if (currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsOS" || currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsDD"
                || currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsOS" || currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsDD")
            {
                spriteBorder.UpdateBorder(currentChallenge[tempchallengeID].iteration[i].currentOption);
                currentChallenge[tempchallengeID].iteration[i].currentOption.GetComponent<LineRenderer>().enabled = false;
            }
        }
    }

    public void ResetLayersToForegroundMid()
    {
        for (int i = 0; i < currentChallenge[tempchallengeID].iteration.Count; i++)
        {
            // Only ExtraOptionsDD objects go back to the Foreground_Mid sorting layer; other tags
            // keep their layer.
            if (currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsDD")
            {
                currentChallenge[tempchallengeID].iteration[i].currentOption.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingLayerName = "Foreground_Mid";
            }
        }
    }

    public void ManageCollider()
    {
        for (int i = 0; i < currentChallenge[tempchallengeID].iteration.Count; i++)
        {
            // Turning these colliders off stops pointer input on them. FunctionForIteration then
            // also reports them blocked, because it checks collider state.
            if (currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsDD")
            {
                currentChallenge[tempchallengeID].iteration[i].currentOption.GetComponent<Collider2D>().enabled = false;
            }
        }
    }

    public void EndChallenegeCompletedNew()
    {
        // Set first, so Host and Avatar count as blocked from this point on.
        isEndChallengeCompleted = true;
        if (tempHighlightedObject != null)
        {
            if (tempHighlightedObject.tag == "Host" || tempHighlightedObject.tag == "Avatar")
            {
                UnHighlightSelectedSprite(tempHighlightedObject);
                tempHighlightedObject = null;
            }
            else if (tempHighlightedObject.tag == "ExtraOptionsDD")
            {
                UnHighlightSelectedSprite(tempHighlightedObject);
                InteractWithDDGameObject();
                tempHighlightedObject = null;
            }
        }
        // Points the end-of-challenge helpers at the last entry: with 3 entries, tempchallengeID
        // becomes 2.
        tempchallengeID = currentChallenge.Count - 1;
    }

    public void ResetAfterSkip()
    {
        InitializeVariable();
    }

}
