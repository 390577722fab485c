/*
 * Drives keyboard navigation on top of the generic keyboard manager. FunctionForIteration decides
 * by tag which objects the cursor may land on. SubmitOptionHighlighted acts on the highlighted
 * object when the player submits, and InteractWithDDGameObject turns two submits into a simulated
 * press-and-release drag. The selection lives in the shared fields tempHighlightedObject,
 * tempIndex and initDrag, which the reset paths clear together. OptionsUpdated runs when the
 * option set changes, dropping a stale selection and refreshing option borders, while
 * ReplaceGameObject keeps the iteration lists and the highlight pointing at a swapped object.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class Game_579_KeyboardAccessibilityManager : KeyboardAccessibilityManagerGenericScript
{   
    /// <summary>
    /// Swaps the object in every iteration list of challenge slot 1 only. It then moves the
    /// highlight to the new object when the old one was highlighted, so the cursor never points at
    /// a replaced object.
    /// </summary>
    public void ReplaceGameObject(GameObject toReplace, GameObject newGameObject, bool ChangeTempHighlightedObj)
    {        
        foreach (var iteration in currentChallenge[1].iteration)
        {
            iteration.ReplaceGameObject(toReplace, newGameObject);
        }

        if (ChangeTempHighlightedObj)
        {
            if (tempHighlightedObject == toReplace)
            {
                tempHighlightedObject = newGameObject;
            }
        }
        else
        {
            if (tempHighlightedObject == toReplace)
            {
                tempHighlightedObject = newGameObject;
            }
        }

    }

    /// <summary>
    /// Clears the selection only when the host or avatar is highlighted; a highlighted option or
    /// button stays selected.
    /// </summary>
    public void ResetVariables()
    {
        if (tempHighlightedObject != null && (tempHighlightedObject.tag == "Host" || tempHighlightedObject.tag == "Avatar"))
        {
            UnHighlightSelectedSprite(tempHighlightedObject);
            tempHighlightedObject = null;
            tempIndex = -1;
        }
    }

    /// <summary>
    /// Clears the selection unconditionally and ends any keyboard drag in progress.
    /// </summary>
    public void ResetVariables2()
    {
        UnHighlightSelectedSprite(tempHighlightedObject);
        tempHighlightedObject = null;
        tempIndex = -1;

        if (initDrag)
        {
            initDrag = false;
        }
    }



    #region RT Methods

    /// <summary>
    /// Starts a keyboard drag on the highlighted option, or ends it if one is already running.
    /// </summary>
    protected override void InteractWithDDGameObject()
    {
        // Requires a highlighted object; SubmitOptionHighlighted checks for null before calling.
        // On the first submit, the object's InteractionManager gets a mouse press and a click, as
        // if the object were picked up. initDrag is set even when there is no InteractionManager.
        if (!initDrag)
        {
            if (tempHighlightedObject.GetComponent<InteractionManager>())
            {
                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseDown();
                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
            }

            initDrag = true;
        }
        else
        {
            // On the second submit, the object is dropped by firing mouse-up. The whole selection
            // is then cleared, so the next navigation starts fresh.
            UnHighlightSelectedSprite(tempHighlightedObject);
            if (tempHighlightedObject.GetComponent<InteractionManager>())
            {
                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUp();
            }
            initDrag = false;
            tempHighlightedObject = null;
            tempIndex = -1;
        }
    }
    /// <summary>
    /// This overriden function for changing the functionality after iteration on diffrent gameObjects based on their tag.
    /// </summary>
    /// <param name="tempObject">Gameobject</param>
    /// <returns>a bool value</returns>
    public override bool FunctionForIteration(GameObject tempObject)
    {
        // Returns true when the object can't be used now. That covers extra options that are
        // inactive, have a disabled collider or fail CheckColliderSize, and game options while
        // clicking is locked or their collider is off. It also covers the host and avatar before
        // the intro ends or once the end challenge is completed. The stop button always gives
        // false, and any other tag gives true.
        if (tempObject.tag == "ExtraOptionsOS" ||
            tempObject.tag == "ExtraOptionsDD")
        {
            return (!tempObject.activeInHierarchy) ||
                (!tempObject.GetComponent<Collider2D>().isActiveAndEnabled) ||
                CheckColliderSize(tempObject);
        }
        else if (tempObject.tag == "GameOptionsOS" ||
            tempObject.tag == "GameOptionsDD")
        {
            return (!StaticGameValues.CanClickGameOptions) ||
                (!tempObject.GetComponent<Collider2D>().isActiveAndEnabled);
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
            return true;
        
    }

    /// <summary>
    /// This method for Handle Key Board Functionality
    /// </summary>
    protected override void SubmitOptionHighlighted()
    {
        if (tempHighlightedObject != null)
        {
            // Option_Array handles in-scene objects by tag; Canvas_Array hands off to the canvas
            // handler.
            switch (_activeObjArray)
            {
                case IterationScript.activeArray.Option_Array:
                    switch (tempHighlightedObject.tag)
                    {
                        // Host and avatar both go through HostCharacterSelect and lose the
                        // highlight afterwards.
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
                            // The stop button keeps its highlight after being pressed, so a
                            // repeated submit acts on it again.
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject, false);
                            break;
                        // Extra options only lose the highlight; submitting them triggers no
                        // interaction.
                        case "ExtraOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "ExtraOptionsDD":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // The click is sent only when the collider is enabled; the highlight
                            // is dropped either way.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }

                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;

                        case "GameOptionsDD":

                            UpdateLastTouchTime();

                            // While clicking is locked, the submit is ignored if the highlighted
                            // object is the current option of any iteration in challenge slot 1.
                            // In that case the highlight and drag state stay unchanged.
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

                            // Otherwise each submit toggles between picking up and dropping.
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
                    // Canvas entries keep their highlight. An exception from CanvasHandlerFun is
                    // logged and not rethrown.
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
    #endregion

    /// <summary>
    /// This method call whenever options had Updated
    /// </summary>
    #region IIteration Override Methods
    public override void OptionsUpdated()
    {
        // The first options update marks the intro as finished, which lets FunctionForIteration
        // make the host and avatar selectable. The flag stays true afterwards.
        if (!isIntrofinished)
        {
            isIntrofinished = !isIntrofinished;
        }

        Debug.Log("Log ::  Canvas Acctive" + _isCanvasActive);

        // With no canvas open, a selection that is empty or sits on an option, host or avatar is
        // cleared and any drag is ended. This keeps the old highlight or drag from carrying over
        // into the new option set.
        if (!_isCanvasActive)
        {
            if (!tempHighlightedObject || (
                                tempHighlightedObject.tag == "GameOptionsOS" ||
                                tempHighlightedObject.tag == "GameOptionsDD" ||
                                tempHighlightedObject.tag == "ExtraOptionsOS" ||
                                tempHighlightedObject.tag == "ExtraOptionsDD" ||
                                tempHighlightedObject.tag == "Host" ||
                                tempHighlightedObject.tag == "Avatar"
                                )
                )
            {
                tempIndex = -1;

                if (tempHighlightedObject != null)
                {
                    UnHighlightSelectedSprite(tempHighlightedObject);
                }

                tempHighlightedObject = null;

                if (initDrag)
                {
                    initDrag = false;
                }
            }

        }

        // Picks which challenge's iterations to refresh. With more than 3 entries, the
        // controller's CurrentChallengeId is used directly as the index; otherwise slot 1 is used.
        // For example, Count 5 with CurrentChallengeId 2 gives index 2, and Count 3 gives index 1.
        if (currentChallenge.Count > 3)
        {
            tempchallengeID = _uniGameControllerInstanceTwo.CurrentChallengeId;
        }
        else
        {
            tempchallengeID = 1;
        }

        for (int i = 0; i < currentChallenge[tempchallengeID].iteration.Count; i++)
        {
            if (
                currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsOS" ||
                currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsDD" ||
                currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsOS" ||
                currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsDD"
                )
            {
                // Each option-tagged object in that challenge gets its border rebuilt and its
                // LineRenderer turned off; other tags are left alone.
                spriteBorder.UpdateBorder(currentChallenge[tempchallengeID].iteration[i].currentOption);
                currentChallenge[tempchallengeID].iteration[i].currentOption.GetComponent<LineRenderer>().enabled = false;
            }
        }
    }
    #endregion

}
