/*
 * Drives keyboard navigation and activation for one game's on-screen options, on top of a generic
 * keyboard accessibility manager. Each arrow-key handler resolves the current highlight to a
 * navigation entry and follows that entry's neighbour in the pressed direction. When that move
 * hands back the starting object, it tries a fallback neighbour, then returns the object to
 * highlight. Containers tagged "GameOptions" stand in the navigation graph for the object placed
 * in them, so a placed object is mapped to its container going in and a container to its placed
 * object coming out. Submitting dispatches on the highlighted object's tag, and
 * FunctionForIteration decides which objects count as usable right now.
 */
using IgniteAccessibilityOptions.ClosedCaptioning;
using UnityEngine;

public class Game_622_Keyboard_Accessibility : KeyboardAccessibilityManagerGenericScript
{
    /// <summary>
    /// Supplies the container scripts used to map a placed "GameOptionsDD" object back to the
    /// container that holds it.
    /// </summary>
    public Game_622_new_ContainerManager _ContainerManger;
    /// <summary>
    /// Highlights the new object before unhighlighting the old one, then records the new one as
    /// current. When the old highlight is a container, the outline sits on its placed object, so
    /// that object is unhighlighted instead. Calling with the object already highlighted only
    /// rehighlights it.
    /// </summary>
    protected override void HighlightAndUnHighlightOption(GameObject tempObject)
    {
        HighlightSelectedSprite(tempObject, true);

        if (tempHighlightedObject != null && tempHighlightedObject != tempObject)
        {
            if (tempHighlightedObject.tag == "GameOptions")
            {
                UnHighlightSelectedSprite(tempHighlightedObject.GetComponent<Game_622_new_ContainerScript>().filledObject);
            }
            else
            {
                UnHighlightSelectedSprite(tempHighlightedObject);
            }
        }
        tempHighlightedObject = tempObject;
    }

    public override GameObject LeftKeyPressFunCall()
    {
        // Every arrow press switches navigation back to the option array, so arrow keys always
        // leave the canvas array.
        _activeObjArray = IterationScript.activeArray.Option_Array;
        // Kept so that a move returning the starting object can be detected and retried in another
        // direction.
        previousSelectedGameObject = tempHighlightedObject;

        // A placed object has no navigation entry of its own, so its container's entry is used
        // instead; if several containers hold it, the last match wins.
        if (tempHighlightedObject != null && tempHighlightedObject.tag == "GameOptionsDD")
        {
            for (int i = 0; i < _ContainerManger.game_622_GameContainerScripts.Length; i++)
            {
                if (_ContainerManger.game_622_GameContainerScripts[i].filledObject == tempHighlightedObject)
                {
                    tempHighlightedObject = _ContainerManger.game_622_GameContainerScripts[i].gameObject;
                }
            }
        }
        IterationReference r_IterationReference = GetIterationReferenceByCurrentOption(tempHighlightedObject);
        GameObject tempObject;

        // Nothing highlighted yet: navigation starts at the entry's own option rather than at a
        // neighbour.
        if (tempHighlightedObject == null)
        {
            tempObject = MoveToNextOptionLeftRight(r_IterationReference.currentOption, r_IterationReference.currentOption);
        }
        else
        {
            tempObject = MoveToPreviousOptionLeftRight(r_IterationReference.leftSideOption, r_IterationReference.leftSideOption);

            // If the left neighbour gives back the object highlighted on entry, the top neighbour
            // is tried instead, so a dead end on the left still moves.
            if (previousSelectedGameObject == tempObject)
            {
                tempObject = MoveToPreviousOptionLeftRight(r_IterationReference.topSideOption, r_IterationReference.topSideOption);
            }
        }
        // A container is returned as the object placed in it, which is what gets highlighted; an
        // empty container yields its null filledObject.
        if (tempObject.tag == "GameOptions")
        {
            return tempObject.gameObject.GetComponent<Game_622_new_ContainerScript>().filledObject;
        }
        else
        {
            return tempObject;
        }
    }

    /// <summary>
    /// Mirror of LeftKeyPressFunCall: tries the right neighbour and, if that returns the object
    /// highlighted on entry, the bottom neighbour.
    /// </summary>
    public override GameObject RightKeyPressFunCall()
    {
        _activeObjArray = IterationScript.activeArray.Option_Array;
        previousSelectedGameObject = tempHighlightedObject;

        if (tempHighlightedObject != null && tempHighlightedObject.tag == "GameOptionsDD")
        {
            for (int i = 0; i < _ContainerManger.game_622_GameContainerScripts.Length; i++)
            {
                if (_ContainerManger.game_622_GameContainerScripts[i].filledObject == tempHighlightedObject)
                {
                    tempHighlightedObject = _ContainerManger.game_622_GameContainerScripts[i].gameObject;
                }
            }
        }
        IterationReference r_IterationReference = GetIterationReferenceByCurrentOption(tempHighlightedObject);

        GameObject tempObject;

        if (tempHighlightedObject == null)
        {
            tempObject = MoveToNextOptionLeftRight(r_IterationReference.currentOption, r_IterationReference.currentOption);
        }
        else
        {
            tempObject = MoveToNextOptionLeftRight(r_IterationReference.rightSideOption, r_IterationReference.rightSideOption);

            if (previousSelectedGameObject == tempObject)
            {
                tempObject = MoveToNextOptionLeftRight(r_IterationReference.bottomSideOption, r_IterationReference.bottomSideOption);
            }
        }
        if (tempObject.tag == "GameOptions")
        {
            return tempObject.gameObject.GetComponent<Game_622_new_ContainerScript>().filledObject;
        }
        else
        {
            return tempObject;
        }
    }

    /// <summary>
    /// Tries the top neighbour, falling back to the right neighbour; with nothing highlighted it
    /// starts through the left/right move like the other keys.
    /// </summary>
    public override GameObject UpKeyPressFunCall()
    {
        _activeObjArray = IterationScript.activeArray.Option_Array;
        previousSelectedGameObject = tempHighlightedObject;

        if (tempHighlightedObject != null && tempHighlightedObject.tag == "GameOptionsDD")
        {
            for (int i = 0; i < _ContainerManger.game_622_GameContainerScripts.Length; i++)
            {
                if (_ContainerManger.game_622_GameContainerScripts[i].filledObject == tempHighlightedObject)
                {
                    tempHighlightedObject = _ContainerManger.game_622_GameContainerScripts[i].gameObject;
                }
            }
        }
        IterationReference r_IterationReference = GetIterationReferenceByCurrentOption(tempHighlightedObject);

        GameObject tempObject;

        if (tempHighlightedObject == null)
        {
            tempObject = MoveToNextOptionLeftRight(r_IterationReference.currentOption, r_IterationReference.currentOption);
        }
        else
        {
            tempObject = MoveToPreviousOptionUpDown(r_IterationReference.topSideOption, r_IterationReference.topSideOption);

            if (previousSelectedGameObject == tempObject)
            {
                tempObject = MoveToPreviousOptionUpDown(r_IterationReference.rightSideOption, r_IterationReference.rightSideOption);
            }
        }

        if (tempObject.tag == "GameOptions")
        {
            return tempObject.gameObject.GetComponent<Game_622_new_ContainerScript>().filledObject;
        }
        else
        {
            return tempObject;
        }
    }

    /// <summary>
    /// Tries the bottom neighbour, falling back to the right neighbour, so both vertical keys share
    /// the same fallback direction.
    /// </summary>
    public override GameObject DownKeyPressFunCall()
    {
        _activeObjArray = IterationScript.activeArray.Option_Array;
        previousSelectedGameObject = tempHighlightedObject;

        if (tempHighlightedObject != null && tempHighlightedObject.tag == "GameOptionsDD")
        {
            for (int i = 0; i < _ContainerManger.game_622_GameContainerScripts.Length; i++)
            {
                if (_ContainerManger.game_622_GameContainerScripts[i].filledObject == tempHighlightedObject)
                {
                    tempHighlightedObject = _ContainerManger.game_622_GameContainerScripts[i].gameObject;
                }
            }
        }
        IterationReference r_IterationReference = GetIterationReferenceByCurrentOption(tempHighlightedObject);
        GameObject tempObject;

        if (tempHighlightedObject == null)
        {
            tempObject = MoveToNextOptionLeftRight(r_IterationReference.currentOption, r_IterationReference.currentOption);
        }
        else
        {
            tempObject = MoveToNextOptionUpDown(r_IterationReference.bottomSideOption, r_IterationReference.bottomSideOption);
            if (previousSelectedGameObject == tempObject)
            {
                tempObject = MoveToNextOptionUpDown(r_IterationReference.rightSideOption, r_IterationReference.rightSideOption);
            }
        }

        if (tempObject.tag == "GameOptions")
        {
            return tempObject.gameObject.GetComponent<Game_622_new_ContainerScript>().filledObject;
        }
        else
        {
            return tempObject;
        }
    }

    /// <summary>
    /// Runs when the option set changes: marks the intro finished, drops a stale highlight, and
    /// builds hidden borders for the current challenge's interactive objects.
    /// </summary>
    public override void OptionsUpdated()
    {
        // Only ever flips false to true; nothing here sets it back.
        if (!isIntrofinished)
        {
            isIntrofinished = !isIntrofinished;
        }
        Debug.Log("Log ::  Canvas Acctive" + _isCanvasActive);
        if (!_isCanvasActive)
        {
            // Unity's object-to-bool test makes this true for a null or destroyed highlight, so
            // the highlight is cleared when it is missing or carries one of the four interactive
            // tags; hosts, avatars and the stop button keep theirs. Nothing is cleared while the
            // canvas is active.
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

        // With more than three challenges the controller's current ID picks the list; otherwise
        // index 1 is used, e.g. a list of 2 challenges always reads entry 1. ReplaceBookElements
        // reuses this ID.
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
            if (currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsOS" || currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsDD" || currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsOS")
            {
                // Only objects without a LineRenderer get a border, so repeated calls do not
                // rebuild it; the LineRenderer read right after is switched off so the new border
                // starts hidden.
                if (!currentChallenge[tempchallengeID].iteration[i].currentOption.TryGetComponent(out LineRenderer _))
                {
                    spriteBorder.UpdateBorder(currentChallenge[tempchallengeID].iteration[i].currentOption);
                    currentChallenge[tempchallengeID].iteration[i].currentOption.GetComponent<LineRenderer>().enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Acts on the highlighted object when submit is pressed; with nothing highlighted it does
    /// nothing.
    /// </summary>
    protected override void SubmitOptionHighlighted()
    {
        if (tempHighlightedObject != null)
        {
            switch (_activeObjArray)
            {
                case IterationScript.activeArray.Option_Array:
                    // Most cases clear the highlight (tempIndex -1, object null) after acting, so
                    // the next arrow press starts from the entry's own option; the stop button and
                    // draggable options keep theirs.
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
                        // The stop button keeps its highlight, re-applied after the press.
                        case "StopButton":
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject, false);
                            break;
                        case "ExtraOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // The book interaction fires only when FunctionForIteration reports
                            // the object usable (false) and isAnyColliderObjHasDiffScript is set.
                            if (!FunctionForIteration(tempHighlightedObject) && isAnyColliderObjHasDiffScript)
                            {
                                tempHighlightedObject.GetComponent<Game_622_New_BookInteraction>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "ExtraOptionsDD":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            if (!FunctionForIteration(tempHighlightedObject) && isAnyColliderObjHasDiffScript)
                            {
                                tempHighlightedObject.GetComponent<Game_622_New_InteractionManager>().OnMouseUpAsButton();
                                Debug.Log("log ::: Obj");
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // Unlike the extra options, this only checks that the collider is
                            // active before firing.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<Game_622_New_InteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        // Draggable options keep their highlight so a second submit can drop what
                        // the first one picked up.
                        case "GameOptionsDD":
                            UpdateLastTouchTime();
                            // While game options are locked, a submit on any object listed in
                            // challenge 1's entries is ignored; this lookup uses index 1, not
                            // tempchallengeID.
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
                // In the canvas array the highlight is re-applied and the canvas handler runs; its
                // exceptions are logged so they do not escape submit.
                case IterationScript.activeArray.Canvas_Array:
                    HighlightSelectedSprite(tempHighlightedObject, false);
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

    /// <summary>
    /// Alternates pick-up and drop: one submit sends OnMouseDown, the next OnMouseUp, mimicking a
    /// mouse drag. initDrag is a single flag, not per object, and flips even when the object has no
    /// interaction manager.
    /// </summary>
    protected override void InteractWithDDGameObject()
    {
        if (!initDrag)
        {
            if (tempHighlightedObject.GetComponent<Game_622_New_InteractionManager>())
            {
                tempHighlightedObject.GetComponent<Game_622_New_InteractionManager>().OnMouseDown();
            }
            initDrag = !initDrag;
        }
        else
        {
            if (tempHighlightedObject.GetComponent<Game_622_New_InteractionManager>())
            {
                tempHighlightedObject.GetComponent<Game_622_New_InteractionManager>().OnMouseUp();
            }
            initDrag = !initDrag;
        }
    }

    /// <summary>
    /// Rewires the navigation neighbours of the entry whose option is bookclosed, using the options
    /// of fixed entries in the current challenge's list, so that list needs at least nine entries.
    /// When clicked: top and bottom go to entry 8, left to 5, right to 6. Otherwise: bottom to 8,
    /// left and right both to 3, top to 0.
    /// </summary>
    public void ReplaceBookElements(GameObject bookclosed, bool isbookClicked)
    {
        if (isbookClicked)
            for (int i = 0; i < currentChallenge[tempchallengeID].iteration.Count; i++)
            {
                if (currentChallenge[tempchallengeID].iteration[i].currentOption == bookclosed)
                {
                    currentChallenge[tempchallengeID].iteration[i].bottomSideOption = currentChallenge[tempchallengeID].iteration[8].currentOption;
                    currentChallenge[tempchallengeID].iteration[i].leftSideOption = currentChallenge[tempchallengeID].iteration[5].currentOption;
                    currentChallenge[tempchallengeID].iteration[i].rightSideOption = currentChallenge[tempchallengeID].iteration[6].currentOption;
                    currentChallenge[tempchallengeID].iteration[i].topSideOption = currentChallenge[tempchallengeID].iteration[8].currentOption;
                }
            }
        else
            for (int i = 0; i < currentChallenge[tempchallengeID].iteration.Count; i++)
            {
                if (currentChallenge[tempchallengeID].iteration[i].currentOption == bookclosed)
                {
                    currentChallenge[tempchallengeID].iteration[i].bottomSideOption = currentChallenge[tempchallengeID].iteration[8].currentOption;
                    currentChallenge[tempchallengeID].iteration[i].leftSideOption = currentChallenge[tempchallengeID].iteration[3].currentOption;
                    currentChallenge[tempchallengeID].iteration[i].rightSideOption = currentChallenge[tempchallengeID].iteration[3].currentOption;
                    currentChallenge[tempchallengeID].iteration[i].topSideOption = currentChallenge[tempchallengeID].iteration[0].currentOption;
                }
            }
    }

    /// <summary>
    /// Returns true when an object is to be treated as unavailable and false when it can be used;
    /// submit only fires extra options on false. Any tag not listed below returns true.
    /// </summary>
    public override bool FunctionForIteration(GameObject tempObject)
    {
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
        {
            // Extra options are unavailable when inactive in the hierarchy, when their collider is
            // off, or when CheckColliderSize says so; the || chain stops at the first true.
            return !tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject);
        }
        else if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
        {
            // Game options also depend on the global click lock, which is checked first.
            return !StaticGameValues.CanClickGameOptions || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject);
        }
        else if (tempObject.tag == "GameOptions")
        {
            return FunctionForLastOpportunity(tempObject);
        }
        else if (tempObject.tag == "StopButton")
        {
            return false;
        }
        else if (tempObject.tag == "Host")
        {
            // Host and avatar are usable only after the intro and before the end challenge is
            // completed.
            return !isIntrofinished || isEndChallengeCompleted;
        }
        else if (tempObject.tag == "Avatar")
        {
            return !isIntrofinished || isEndChallengeCompleted;
        }
        return true;
    }

    /// <summary>
    /// Judges a container by the object placed in it: an empty container, the global lock, a
    /// disabled collider on the placed object, or CheckColliderSize on it each make it unavailable.
    /// The null test comes first, so the later calls never see a null filledObject.
    /// </summary>
    public bool FunctionForLastOpportunity(GameObject tempObj)
    {
        return tempObj.GetComponent<Game_622_new_ContainerScript>().filledObject == null || !StaticGameValues.CanClickGameOptions || !tempObj.GetComponent<Game_622_new_ContainerScript>().filledObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObj.GetComponent<Game_622_new_ContainerScript>().filledObject);
    }
}
