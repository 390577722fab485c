/*
 * Keyboard navigation and selection for game 613, built on
 * KeyboardAccessibilityManagerGenericScript. Start hides the border lines of the starting
 * challenge's game options and subscribes OptionsUpdated to GameController.OnUpdateChallengeData.
 * From then on, every challenge update clears a stale option highlight and refreshes the borders
 * of the current challenge. FunctionForIteration filters reachable objects by tag, and
 * SubmitOptionHighlighted maps a submit to the matching click. InteractWithDDGameObject turns two
 * successive submits on a drag option into the start and end of a keyboard drag.
 */
using System;
using UnityEngine;

public class Game_613_AccessibilityScript : KeyboardAccessibilityManagerGenericScript
{
    /// <summary>
    /// Set in Start. FunctionForIteration reads its StartPJTouch flag to hide the host.
    /// </summary>
    protected Game_613_ChallangeController challengeControllerInstanceNew;
    /// <summary>
    /// Uses tempchallengeID as it stands when Start runs, before any OptionsUpdated call has set
    /// it. Each GameOptionsDD or GameOptionsOS object there needs a LineRenderer.
    /// </summary>
    protected override void Start()
    {
        for (int i = 0; i < currentChallenge[tempchallengeID].iteration.Count; i++)
        {
            if (currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsDD" || currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsOS")
            {
                spriteBorder.UpdateBorder(currentChallenge[tempchallengeID].iteration[i].currentOption);
                currentChallenge[tempchallengeID].iteration[i].currentOption.GetComponent<LineRenderer>().enabled = false;
            }
        }
        SetResolutionToScreenBoundParameters();
        InitializeVariable();

        challengeControllerInstanceNew = FindObjectOfType<Game_613_ChallangeController>();

        // Subscribing last means this event can trigger OptionsUpdated only after the setup above
        // has run.
        GameController.OnUpdateChallengeData += OptionsUpdated;
    }
    public override void OptionsUpdated()
    {

        // The first challenge update marks the intro as finished. The toggle runs only from false,
        // so later updates leave it true.
        if (!isIntrofinished)
        {
            isIntrofinished = !isIntrofinished;
        }

        Debug.Log("Log ::  Canvas Acctive" + _isCanvasActive.ToString());
        if (!_isCanvasActive)
        {
            // The ternary treats no highlight as a match. When no canvas is open, any option
            // highlight is dropped and the index reset, while a highlighted Host, Avatar or
            // StopButton survives.
            if (tempHighlightedObject ? tempHighlightedObject.tag == "GameOptionsOS" || tempHighlightedObject.tag == "GameOptionsDD" || tempHighlightedObject.tag == "ExtraOptionsOS" ||
            tempHighlightedObject.tag == "ExtraOptionsDD" : true)
            {
                tempIndex = -1;
                if (tempHighlightedObject != null)
                {
                    UnHighlightSelectedSprite(tempHighlightedObject);
                }
                tempHighlightedObject = null;
            }
        }

        // With more than three challenges the controller's CurrentChallengeId is used, and
        // otherwise the index is 1. For example, a Count of 3 always refreshes
        // currentChallenge[1].
        if (currentChallenge.Count > 3)
            tempchallengeID = _uniGameControllerInstanceTwo.CurrentChallengeId;
        else
            tempchallengeID = 1;

        for (int i = 0; i < currentChallenge[tempchallengeID].iteration.Count; i++)
        {
            if (currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsOS" || currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsDD")
            {
                spriteBorder.UpdateBorder(currentChallenge[tempchallengeID].iteration[i].currentOption);
                currentChallenge[tempchallengeID].iteration[i].currentOption.GetComponent<LineRenderer>().enabled = false;
            }
        }
    }

    /// <summary>
    /// A true result means the object is out of reach. Extra options here are checked only for
    /// being inactive or having a disabled collider.
    /// </summary>
    public override bool FunctionForIteration(GameObject tempObject)
    {
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
            return (!tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled);
        else if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
            return !StaticGameValues.CanClickGameOptions;
        else if (tempObject.tag == "StopButton")
            return false;
        else if (tempObject.tag == "Host")
            return !isIntrofinished || (challengeControllerInstanceNew.StartPJTouch && !isEndChallengeCompleted);
        else if (tempObject.tag == "Avatar")
            return !isIntrofinished || isEndChallengeCompleted;

        return true;
    }
    /// <summary>
    /// Two-step toggle on initDrag. The first call clicks through Game_613_InteractionMnager (mouse
    /// down, then up-as-button) and starts the drag. The second sends OnMouseUp, clears the
    /// highlight and index, and ends it. initDrag flips even when the component is absent, and
    /// tempHighlightedObject must not be null.
    /// </summary>
    protected override void InteractWithDDGameObject()
    {
        if (!initDrag)
        {
            if (tempHighlightedObject.GetComponent<Game_613_InteractionMnager>())
            {
                tempHighlightedObject.GetComponent<Game_613_InteractionMnager>().OnMouseDown();
                tempHighlightedObject.GetComponent<Game_613_InteractionMnager>().OnMouseUpAsButton();
            }
            initDrag = true;
        }
        else
        {
            if (tempHighlightedObject.GetComponent<Game_613_InteractionMnager>())
            {
                tempHighlightedObject.GetComponent<Game_613_InteractionMnager>().OnMouseUp();
            }

            UnHighlightSelectedSprite(tempHighlightedObject);
            tempHighlightedObject = null;
            tempIndex = -1;
            initDrag = false;
        }
    }

    protected override void SubmitOptionHighlighted()
    {
        {
            if (tempHighlightedObject != null)
            {
                global::IterationScript.activeArray tempIndexArray = _activeObjArray;
                switch (tempIndexArray)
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
                                HighlightSelectedSprite(tempHighlightedObject, false);
                                break;
                            case "ExtraOptionsOS":
                                {
                                    UnHighlightSelectedSprite(tempHighlightedObject);
                                    // The animal is acted on only if still reachable and
                                    // isAnyColliderObjHasDiffScript is set. The call toggles its
                                    // wiggle, so a second submit on it stops the wiggle.
                                    if (!FunctionForIteration(tempHighlightedObject))
                                    {
                                        if (isAnyColliderObjHasDiffScript)
                                        {
                                            tempHighlightedObject.GetComponent<Game_613_AnimalInteraction>().OnMouseUpAsButton();
                                        }
                                    }
                                    tempIndex = -1;
                                    tempHighlightedObject = null;
                                    break;
                                }
                            // Here ExtraOptionsDD is always a single click through
                            // Game_613_InteractionMnager, never a drag.
                            case "ExtraOptionsDD":
                                {
                                    UnHighlightSelectedSprite(tempHighlightedObject);

                                    if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                                    {
                                        tempHighlightedObject.GetComponent<Game_613_InteractionMnager>().OnMouseUpAsButton();
                                    }
                                    tempIndex = -1;
                                    tempHighlightedObject = null;
                                    break;
                                }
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
                                // While game options are locked, objects listed in
                                // currentChallenge[1] ignore the submit.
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
                                tempIndex = -1;
                                tempHighlightedObject = null;
                                break;
                        }
                        break;
                    case IterationScript.activeArray.Canvas_Array:
                        HighlightSelectedSprite(tempHighlightedObject, false);
                        // Exceptions from CanvasHandlerFun are logged and not rethrown.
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
    }
}
