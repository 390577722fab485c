/*
 * Provides keyboard and gamepad control for game 626 by driving the same
 * Game_626_InteractionManager handlers that mouse input uses. A highlighted option is picked up on
 * one submit, moved with the Horizontal and Vertical axes inside clamped bounds, and dropped on
 * the next submit. Submit is routed by the highlighted object's tag, and FunctionForIteration
 * decides which objects count as unusable. tempHighlightedObject, tempIndex and initDrag are
 * shared by every method here: clearing the highlight means setting tempIndex to -1 and
 * tempHighlightedObject to null together. OptionsUpdated sets tempchallengeID, which
 * ReplaceObjForOptLast then relies on.
 */
using UnityEngine;

public class Game_626_KeyboardAccessibility : KeyboardAccessibilityManagerGenericScript
{
    private Game_626_ChallengeController game626_ControllerInstance;

    protected override void Awake()
    {
        base.Awake();
        game626_ControllerInstance = FindObjectOfType<Game_626_ChallengeController>();
    }

    protected override void ToCheckObjectDrag()
    {
        // Movement happens only between the pick-up submit (initDrag true) and the drop submit,
        // and only while options are clickable.
        if (initDrag && tempHighlightedObject && StaticGameValues.CanClickGameOptions)
        {
            float horizontal = Input.GetAxis("Horizontal");
            float vertical = Input.GetAxis("Vertical");

            if (horizontal == 0 && vertical == 0) return;

            UpdateLastTouchTime();

            // Scaling by dragSpeed and Time.deltaTime gives a speed in world units per second that
            // does not depend on frame rate.
            horizontal *= dragSpeed * Time.deltaTime;
            vertical *= dragSpeed * Time.deltaTime;

            Vector3 movement = new Vector3(horizontal, vertical, 0);

            Vector3 displacement = tempHighlightedObject.transform.position + movement;

            // Each axis is clamped to the area bounds inset by half the object's size. With minX
            // -8 and objectHalfWidth 1, the centre never goes below x -7, which keeps the whole
            // object inside.
            displacement.x = Mathf.Clamp(displacement.x, minX + objectHalfWidth, maxX - objectHalfWidth);
            displacement.y = Mathf.Clamp(displacement.y, minY + objectHalfHeight, maxY - objectHalfHeight);

            tempHighlightedObject.transform.position = displacement;
            // Called on every moving frame, just as mouse dragging rescales the option on each
            // drag frame.
            tempHighlightedObject.GetComponent<Game_626_InteractionManager>().ScaleDownObjAccordingToTarget();
        }
    }

    protected override void SubmitOptionHighlighted()
    {
        if (tempHighlightedObject != null)
        {
            switch (_activeObjArray)
            {
                case activeArray.Option_Array:
                    switch (tempHighlightedObject.tag)
                    {
                        // Host and Avatar both run HostCharacterSelect and then drop the
                        // highlight.
                        case "Host":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            HostCharacterSelect();

                            tempIndex = (-1);
                            tempHighlightedObject = null;
                            break;
                        case "Avatar":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            HostCharacterSelect();

                            tempIndex = (-1);
                            tempHighlightedObject = null;
                            break;
                        // The stop button keeps its highlight after being pressed.
                        case "StopButton":
                            StopButtonSelect();

                            HighlightSelectedSprite(tempHighlightedObject, false);

                            break;
                        case "ExtraOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);

                            // FunctionForIteration returns true for an object that cannot be used,
                            // so the click is sent only when it returns false.
                            if (!FunctionForIteration(tempHighlightedObject))
                            {
                                if (isAnyColliderObjHasDiffScript)
                                {
                                    // Book_Cover is handled by Game_626_InteractionManager; any
                                    // other extra tap option is expected to carry a
                                    // GreenButtonManager.
                                    if (tempHighlightedObject.name == "Book_Cover")
                                    {
                                        tempHighlightedObject.GetComponent<Game_626_InteractionManager>().OnMouseUpAsButton();
                                    }
                                    else
                                    {
                                        tempHighlightedObject.GetComponent<GreenButtonManager>().OnMouseUpAsButton();
                                    }
                                }

                            }

                            tempIndex = (-1);
                            tempHighlightedObject = null;
                            break;
                        case "ExtraOptionsDD":
                            int tempTargetObjIndex = -1;
                            // Looks in the fourth challenge entry's first option for a target
                            // whose first child is the highlighted object. If several match, the
                            // last one wins.
                            for (int j = 0; j < game626_ControllerInstance.ChallengeInfoHolder[3].OptionInfoHolder[0].TargetObjData.Length; j++)
                            {
                                if (tempHighlightedObject == game626_ControllerInstance.ChallengeInfoHolder[3].OptionInfoHolder[0].TargetObjData[j].TargetObject.transform.GetChild(0).gameObject)
                                {
                                    tempTargetObjIndex = j;
                                }
                            }
                            // On a match, the highlight moves to the option that opp4Tracker
                            // records as sitting on that target, so submitting on a filled target
                            // picks up the option placed there.
                            if (tempTargetObjIndex != -1)
                            {
                                UnHighlightSelectedSprite(tempHighlightedObject);
                                tempHighlightedObject = game626_ControllerInstance.opp4Tracker[tempTargetObjIndex].currentObj;
                                HighlightAndUnHighlightOption(tempHighlightedObject);
                            }

                            UpdateLastTouchTime();

                            // If the now-highlighted object is listed as a navigation entry of
                            // currentChallenge[1], the submit stops here without a pick-up or
                            // drop.
                            for (int i = 0; i < currentChallenge[1].iteration.Count; i++)
                            {
                                if (currentChallenge[1].iteration[i].currentOption == tempHighlightedObject)
                                {
                                    return;
                                }
                            }
                            InteractWithDDGameObject();
                            break;
                        case "GameOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);

                            // The click is sent only while the option's collider is active.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();

                            tempIndex = (-1);
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsDD":
                            UpdateLastTouchTime();

                            // The navigation-list check applies only while options cannot be
                            // clicked; otherwise the pick-up or drop always goes ahead.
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
                        case "Anonymous":
                            UnHighlightSelectedSprite(tempHighlightedObject);

                            tempIndex = (-1);
                            tempHighlightedObject = null;
                            break;
                        default:
                            break;
                    }
                    break;
                case activeArray.Canvas_Array:
                    HighlightSelectedSprite(tempHighlightedObject, false);

                    // An exception from the canvas handler is logged and swallowed, so it does not
                    // propagate out of the submit.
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

    protected override void HighlightAndUnHighlightOption(GameObject tempObject)
    {
        // The new object is highlighted before the old one is unhighlighted. The old one is
        // skipped when it is the same object, so highlighting an object again leaves it
        // highlighted.
        HighlightSelectedSprite(tempObject, true);

        if (tempHighlightedObject != null && tempHighlightedObject != tempObject)
        {
            UnHighlightSelectedSprite(tempHighlightedObject);
        }
        tempHighlightedObject = tempObject;
    }

    public override void OptionsUpdated()
    {
        if (!isIntrofinished)
        {
            // Only ever sets the flag from false to true; a later call never clears it.
            isIntrofinished = !isIntrofinished;
        }

        Debug.Log("Log ::  Canvas Acctive" + _isCanvasActive);
        if (!_isCanvasActive)
        {
            // The highlight is dropped when nothing is highlighted or when a game or extra option
            // is, because those options may have changed. Host, Avatar and stop-button highlights
            // are kept.
            if (!tempHighlightedObject || (tempHighlightedObject.tag == "GameOptionsOS" || tempHighlightedObject.tag == "GameOptionsDD" || tempHighlightedObject.tag == "ExtraOptionsOS" || tempHighlightedObject.tag == "ExtraOptionsDD"))
            {
                tempIndex = (-1);
                if (tempHighlightedObject != null)
                {
                    UnHighlightSelectedSprite(tempHighlightedObject);
                }
                tempHighlightedObject = null;
            }
        }
        // With more than three challenge entries, the current challenge id is used as the index;
        // otherwise index 1 is used. For example, Count 5 and id 2 give index 2, while Count 3
        // always gives 1.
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
            // ExtraOptionsOS, GameOptionsOS and GameOptionsDD entries get their border refreshed
            // and their LineRenderer switched off. ExtraOptionsDD entries are left unchanged.
            if (currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsOS" ||
                currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsOS" ||
                currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsDD")
            {
                spriteBorder.UpdateBorder(currentChallenge[tempchallengeID].iteration[i].currentOption);
                currentChallenge[tempchallengeID].iteration[i].currentOption.GetComponent<LineRenderer>().enabled = false;
            }
        }
    }

    public override bool FunctionForIteration(GameObject tempObject)
    {
        // A true result marks the object as unusable. Unknown tags return true, and the stop
        // button is always usable.
        if (tempObject.tag == "ExtraOptionsOS")
        {
            return !tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject);
        }
        else if (tempObject.tag == "ExtraOptionsDD")
        {
            return !tempObject.activeInHierarchy;
        }
        else if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
        {
            return !StaticGameValues.CanClickGameOptions || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject);
        }
        else if (tempObject.tag == "StopButton")
        {
            return false;
        }
        else if (tempObject.tag == "Host")
        {
            // Host and Avatar are usable only after the intro has finished and before the end
            // challenge is completed.
            return !isIntrofinished || isEndChallengeCompleted;
        }
        else if (tempObject.tag == "Avatar")
        {
            return !isIntrofinished || isEndChallengeCompleted;
        }
        return true;
    }

    protected override void InteractWithDDGameObject()
    {
        // The first submit presses the option and then sends a click, and sets initDrag so the
        // axes move it. For a drag-drop option, the click does nothing beyond the Book_Cover
        // check.
        if (!initDrag)
        {
            if (tempHighlightedObject.GetComponent<Game_626_InteractionManager>())
            {
                tempHighlightedObject.GetComponent<Game_626_InteractionManager>().OnMouseDown();
                tempHighlightedObject.GetComponent<Game_626_InteractionManager>().OnMouseUpAsButton();
            }
            // initDrag flips even when the object has no Game_626_InteractionManager.
            initDrag = true;
        }
        else
        {
            // The second submit releases the option, which judges or returns it, and then clears
            // the highlight.
            if (tempHighlightedObject.GetComponent<Game_626_InteractionManager>())
            {
                tempHighlightedObject.GetComponent<Game_626_InteractionManager>().OnMouseUp();
            }
            initDrag = false;

            UnHighlightSelectedSprite(tempHighlightedObject);

            tempIndex = (-1);
            tempHighlightedObject = null;
        }
    }

    /// <summary>
    /// Replaces a navigation neighbour of the entry for gameObject in the list chosen by
    /// tempchallengeID: 1 is left, 2 is right and 3 is bottom. Any other value changes nothing.
    /// </summary>
    public void ReplaceObjForOptLast(GameObject gameObject, GameObject objectToreplace, int indexforpos)
    {
        for (int i = 0; i < currentChallenge[tempchallengeID].iteration.Count; i++)
        {
            if (currentChallenge[tempchallengeID].iteration[i].currentOption == gameObject)
            {
                if (indexforpos == 1)
                {
                    currentChallenge[tempchallengeID].iteration[i].leftSideOption = objectToreplace;
                }
                else if (indexforpos == 2)
                {
                    currentChallenge[tempchallengeID].iteration[i].rightSideOption = objectToreplace;
                }
                else if (indexforpos == 3)
                {
                    currentChallenge[tempchallengeID].iteration[i].bottomSideOption = objectToreplace;
                }
            }
        }
    }
}
