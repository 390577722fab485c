/*
 * Gives keyboard users the same actions as a mouse in this game's scenes, on top of the shared
 * keyboard accessibility base. Start and every OptionsUpdated call redraw borders on the current
 * challenge's game options, and OptionsUpdated also drops a stale option highlight.
 * FunctionForIteration decides, by tag, which objects keyboard navigation should skip.
 * SubmitOptionHighlighted turns a submit press on the highlighted object into the mouse calls that
 * object expects. Drag-and-drop options take two presses, tracked through the shared initDrag
 * flag.
 */
using System;
using UnityEngine;

public class Game_598_KeyboardAccessibility : KeyboardAccessibilityManagerGenericScript
{
    /// <summary>
    /// Found once in Start; only the Host rule in FunctionForIteration reads it, through its
    /// StartPJTouch flag.
    /// </summary>
    protected Game_598_ChallangeController challengeControllerInstanceNew;

    /// <summary>
    /// Runs before any OptionsUpdated call, so tempchallengeID still holds whatever value the base
    /// class left in it.
    /// </summary>
    protected override void Start()
    {
        for (int j = 0; j < currentChallenge[tempchallengeID].iteration.Count; j++)
        {
            if (currentChallenge[tempchallengeID].iteration[j].currentOption.tag == "GameOptionsDD" || currentChallenge[tempchallengeID].iteration[j].currentOption.tag == "GameOptionsOS")
            {
                spriteBorder.UpdateBorder(currentChallenge[tempchallengeID].iteration[j].currentOption);
                // The border is drawn by spriteBorder, and each option's own LineRenderer is
                // hidden so it does not show at the same time.
                currentChallenge[tempchallengeID].iteration[j].currentOption.GetComponent<LineRenderer>().enabled = false;
            }
        }

        SetResolutionToScreenBoundParameters();
        InitializeVariable();
        challengeControllerInstanceNew = FindObjectOfType<Game_598_ChallangeController>();

        // After this, each challenge-data update re-runs OptionsUpdated, which also recomputes
        // tempchallengeID.
        GameController.OnUpdateChallengeData += OptionsUpdated;
    }

    public override void OptionsUpdated()
    {
        // The first update counts as the end of the intro; later calls leave the flag true.
        if (!isIntrofinished)
            isIntrofinished = !isIntrofinished;

        Debug.Log($"Log ::  Canvas Acctive{_isCanvasActive}");
        if (!_isCanvasActive)
        {
            // A null highlight passes the test, and so does a highlight on one of the four option
            // tags. Host, Avatar and StopButton highlights are kept across the update.
            if (tempHighlightedObject ? (tempHighlightedObject.tag == "GameOptionsOS" || tempHighlightedObject.tag == "GameOptionsDD" || tempHighlightedObject.tag == "ExtraOptionsOS" || tempHighlightedObject.tag == "ExtraOptionsDD") : true)
            {
                // Setting the index to -1 makes the next navigation step start from the beginning
                // of the list.
                tempIndex = -1;
                if (tempHighlightedObject != null)
                {
                    UnHighlightSelectedSprite(tempHighlightedObject);
                }
                tempHighlightedObject = null;
            }
        }

        // For example, with five challenges the controller's current id is used, while with three
        // or fewer entry 1 is always used.
        if (currentChallenge.Count > 3)
        {
            tempchallengeID = _uniGameControllerInstanceTwo.CurrentChallengeId;
        }
        else
        {
            tempchallengeID = 1;
        }
        // Borders are redrawn on the options of the challenge that was just picked.
        for (int j = 0; j < currentChallenge[tempchallengeID].iteration.Count; j++)
        {
            if (currentChallenge[tempchallengeID].iteration[j].currentOption.tag == "GameOptionsOS" || currentChallenge[tempchallengeID].iteration[j].currentOption.tag == "GameOptionsDD")
            {
                spriteBorder.UpdateBorder(currentChallenge[tempchallengeID].iteration[j].currentOption);
                currentChallenge[tempchallengeID].iteration[j].currentOption.GetComponent<LineRenderer>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Returns true when navigation should skip the object, and false when it can be selected. Any
    /// tag not listed here is skipped.
    /// </summary>
    public override bool FunctionForIteration(GameObject tempObject)
    {
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
        {
            // Extra options are skipped when they are inactive or their collider is off, or when
            // CheckColliderSize returns true.
            return !tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject);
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
            // The host is skipped until the intro ends, and also while StartPJTouch is set and the
            // end challenge is not completed.
            return !isIntrofinished || (challengeControllerInstanceNew.StartPJTouch && !isEndChallengeCompleted);
        }
        else if (tempObject.tag == "Avatar")
        {
            return !isIntrofinished || isEndChallengeCompleted;
        }

        return true;
    }

    /// <summary>
    /// The first press picks the object up by sending a mouse down and a button release. The second
    /// press drops it with OnMouseUp and clears the highlight. initDrag changes on each press even
    /// when the object has no interaction component.
    /// </summary>
    protected override void InteractWithDDGameObject()
    {
        if (!initDrag)
        {
            if (tempHighlightedObject.GetComponent<Game_598_InteractionManager>())
            {
                tempHighlightedObject.GetComponent<Game_598_InteractionManager>().OnMouseDown();
                tempHighlightedObject.GetComponent<Game_598_InteractionManager>().OnMouseUpAsButton();
            }
            initDrag = true;
        }
        else
        {
            if (tempHighlightedObject.GetComponent<Game_598_InteractionManager>())
                tempHighlightedObject.GetComponent<Game_598_InteractionManager>().OnMouseUp();
            UnHighlightSelectedSprite(tempHighlightedObject);
            tempHighlightedObject = null;
            tempIndex = -1;
            initDrag = false;
        }
    }

    /// <summary>
    /// Presses with nothing highlighted do nothing. Most branches clear the highlight and reset the
    /// index after acting.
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

                        // The avatar uses the same host-select call as the host.
                        case "Avatar":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            HostCharacterSelect();
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;

                        case "StopButton":
                            StopButtonSelect();
                            // The stop button stays highlighted after it is pressed, so it can be
                            // pressed again.
                            HighlightSelectedSprite(tempHighlightedObject, false);
                            break;

                        case "ExtraOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // Eligibility is checked again, and the animal script gets the press
                            // only when isAnyColliderObjHasDiffScript is set.
                            if (!FunctionForIteration(tempHighlightedObject))
                            {
                                if (isAnyColliderObjHasDiffScript)
                                    tempHighlightedObject.GetComponent<Game_598_AnimalInteraction>().OnMouseDown();
                            }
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
                            // The button release is sent only while the collider is enabled, but
                            // the highlight is cleared either way.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsDD":
                            UpdateLastTouchTime();
                            // While game options are locked, a press on one of challenge entry 1's
                            // options returns early. That keeps the highlight and the drag state
                            // unchanged.
                            if (!StaticGameValues.CanClickGameOptions)
                                for (int j = 0; j < currentChallenge[1].iteration.Count; j++)
                                    if (currentChallenge[1].iteration[j].currentOption == tempHighlightedObject)
                                        return;                            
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
                    HighlightSelectedSprite(tempHighlightedObject, false);
                    // CanvasHandlerFun exceptions are logged and swallowed, so a canvas failure
                    // does not stop keyboard handling.
                    try
                    {
                        CanvasHandlerFun();
                    }catch (Exception e)
                    {
                        Debug.Log("Error Caught at CC" + e);
                    }
                    break;
            }
        }
    }
}
