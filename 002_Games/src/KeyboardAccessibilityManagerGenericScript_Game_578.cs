/*
 * Adapts keyboard navigation and keyboard dragging to this game's containers. The arrow-key
 * handlers treat a dragged option held in a container as that container, so movement follows the
 * container's neighbours, and when navigation lands on a container they return the option inside
 * it. Submitting a drag option toggles a keyboard drag: the first submit simulates a press, axis
 * input then moves the object, and the next submit simulates a release through
 * Interaction_Manager_Game_578. FunctionForIteration reports per tag whether an object is
 * inactive, disabled or otherwise flagged, and containers are judged by the option they hold.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class KeyboardAccessibilityManagerGenericScript_Game_578 : KeyboardAccessibilityManagerGenericScript
{
    /// <summary>
    /// Containers searched to map a highlighted option to the container that holds it.
    /// </summary>
    public ContainerManager_Game_578 _ContainerManger;


    /// <summary>
    /// Moves the object being keyboard-dragged while a drag is active, an object is highlighted and
    /// clicks are allowed.
    /// </summary>
    protected override void ToCheckObjectDrag()
    {
        if (initDrag && tempHighlightedObject && StaticGameValues.CanClickGameOptions)
        {

            float moveX = Input.GetAxis("Horizontal");
            float moveY = Input.GetAxis("Vertical");

            // With no axis input it returns early, so the touch time and the target search update
            // only while the object moves.
            if (moveX == 0 && moveY == 0)
            {
                return;
            }
            UpdateLastTouchTime();

            // The target search runs before the move below, so it sees the position from the
            // previous frame.
            tempHighlightedObject.GetComponent<Interaction_Manager_Game_578>().InteractionManagerForAccessibility();

            // Scaling by dragSpeed and deltaTime makes the speed independent of frame rate. A full
            // axis value moves dragSpeed units per second.
            moveX = moveX * dragSpeed * Time.deltaTime;
            moveY = moveY * dragSpeed * Time.deltaTime;
            
            Vector3 move = new Vector3(moveX, moveY, 0);
            
            Vector3 checkMove = tempHighlightedObject.transform.position + move;
            // The clamp keeps the whole object inside the bounds. Example: minX -8, maxX 8 and
            // objectHalfWidth 1 limit the center x to between -7 and 7.
            checkMove.x = Mathf.Clamp(checkMove.x, minX + objectHalfWidth, maxX - objectHalfWidth);
            checkMove.y = Mathf.Clamp(checkMove.y, minY + objectHalfHeight, maxY - objectHalfHeight);
            tempHighlightedObject.transform.position = checkMove;
        }
    }
    /// <summary>
    /// Highlights the new object first and then unhighlights the old one. If the old one is a
    /// container ("GameOptions"), its filled object is unhighlighted instead.
    /// </summary>
    protected override void HighlightAndUnHighlightOption(GameObject tempObject)
    {
      
        HighlightSelectedSprite(tempObject, true);
        if (tempHighlightedObject != null && tempHighlightedObject != tempObject)
        {
            if (tempHighlightedObject.tag == "GameOptions")
            {
                UnHighlightSelectedSprite(tempHighlightedObject.GetComponent<ContainerScript_Game_578>().filledObject);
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
        // Arrow keys always navigate the option array.
        _activeObjArray = IterationScript.activeArray.Option_Array;

        // Stored before the container mapping, so the fallback below compares against the object
        // the player actually had highlighted.
        previousSelectedGameObject = tempHighlightedObject;
        if (tempHighlightedObject != null)
        {
            // A held option is replaced by the container that lists it, and that container becomes
            // the highlighted object. Without a match it stays unchanged. There is no break, so if
            // several containers list it, the last one wins.
            if (tempHighlightedObject.tag == "GameOptionsDD")
            {
                for (int i = 0; i < _ContainerManger.containerScript_Game_578.Length; i++)
                {
                    if (_ContainerManger.containerScript_Game_578[i].filledObject == tempHighlightedObject)
                    {
                        tempHighlightedObject = _ContainerManger.containerScript_Game_578[i].gameObject;
                    }

                }
            }
        }
        IterationReference tempIterationReference = GetIterationReferenceByCurrentOption(tempHighlightedObject);
        
        GameObject tempObject;
        // With nothing highlighted, navigation starts from the reference's current option.
        if (tempHighlightedObject == null)
        {
            tempObject = MoveToNextOptionLeftRight(tempIterationReference.currentOption, tempIterationReference.currentOption);
        }
        else
        {
            tempObject = MoveToPreviousOptionLeftRight(tempIterationReference.leftSideOption, tempIterationReference.leftSideOption);

            // If moving left lands back on the previously highlighted object, the top neighbour is
            // tried instead.
            if (previousSelectedGameObject == tempObject)
            {
                tempObject = MoveToPreviousOptionLeftRight(tempIterationReference.topSideOption, tempIterationReference.topSideOption);

            }
        }
        // Landing on a container returns the option inside it, which is null for an empty
        // container.
        if (tempObject.tag == "GameOptions")
        {
            return tempObject.gameObject.GetComponent<ContainerScript_Game_578>().filledObject;
        }
        else
        {
            return tempObject;
        }
    }
    /// <summary>
    /// Runs after the options change. It marks the intro finished, drops a stale option highlight
    /// and prepares hidden borders.
    /// </summary>
    public override void OptionsUpdated()
    {
        if (!isIntrofinished)
        {
            isIntrofinished = !isIntrofinished;
        }
        Debug.Log("Log ::  Canvas Acctive" + _isCanvasActive);
        if (!_isCanvasActive)
        {
            
            // The condition is true when nothing is highlighted or the highlight is an option tag.
            // In that case the highlight and tempIndex are reset, but only while the canvas is not
            // active.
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

        // With more than 3 challenge entries the current challenge id is the index; otherwise
        // index 1 is used. Example: with 5 entries and challenge 2 the index is 2, and with 3
        // entries it is always 1.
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
                // Only options without a LineRenderer get a border built. The renderer fetched
                // right after is disabled, so the new border starts hidden.
                if (!currentChallenge[tempchallengeID].iteration[i].currentOption.TryGetComponent<LineRenderer>(out LineRenderer temp))
                {
                    spriteBorder.UpdateBorder(currentChallenge[tempchallengeID].iteration[i].currentOption);
                    currentChallenge[tempchallengeID].iteration[i].currentOption.GetComponent<LineRenderer>().enabled = false;
                }
            }
        }
       
    }
    /// <summary>
    /// Same flow as LeftKeyPressFunCall, moving right and falling back to the bottom neighbour.
    /// </summary>
    public override GameObject RightKeyPressFunCall()
    {
        _activeObjArray = IterationScript.activeArray.Option_Array;


        previousSelectedGameObject = tempHighlightedObject;
        if (tempHighlightedObject != null)
        {
            if (tempHighlightedObject.tag == "GameOptionsDD")
            {
                for (int i = 0; i < _ContainerManger.containerScript_Game_578.Length; i++)
                {
                    if (_ContainerManger.containerScript_Game_578[i].filledObject == tempHighlightedObject)
                    {
                        tempHighlightedObject = _ContainerManger.containerScript_Game_578[i].gameObject;
                    }

                }
            }
        }
        IterationReference tempIterationReference = GetIterationReferenceByCurrentOption(tempHighlightedObject);

        GameObject tempObject;
        if (tempHighlightedObject == null)
        {
            tempObject = MoveToNextOptionLeftRight(tempIterationReference.currentOption, tempIterationReference.currentOption);
        }
        else
        {
            tempObject = MoveToNextOptionLeftRight(tempIterationReference.rightSideOption, tempIterationReference.rightSideOption);
            if (previousSelectedGameObject == tempObject)
            {
                tempObject = MoveToNextOptionLeftRight(tempIterationReference.bottomSideOption, tempIterationReference.bottomSideOption);
            }
        }
        if (tempObject.tag == "GameOptions")
        {
            return tempObject.gameObject.GetComponent<ContainerScript_Game_578>().filledObject;

        }
        else
        {
            return tempObject;
        }
    }
    /// <summary>
    /// Same flow, moving up and falling back to the right neighbour through
    /// MoveToPreviousOptionUpDown.
    /// </summary>
    public override GameObject UpKeyPressFunCall()
    {
        _activeObjArray = IterationScript.activeArray.Option_Array;


        // Setting previousSelectedPosition

        previousSelectedGameObject = tempHighlightedObject;
        if (tempHighlightedObject != null)
        {
            if (tempHighlightedObject.tag == "GameOptionsDD")
            {
                for (int i = 0; i < _ContainerManger.containerScript_Game_578.Length; i++)
                {
                    if (_ContainerManger.containerScript_Game_578[i].filledObject == tempHighlightedObject)
                    {
                        tempHighlightedObject = _ContainerManger.containerScript_Game_578[i].gameObject;
                    }

                }
            }
        }
        IterationReference tempIterationReference = GetIterationReferenceByCurrentOption(tempHighlightedObject);
        
        GameObject tempObject;
        if (tempHighlightedObject == null)
        {
            tempObject = MoveToNextOptionLeftRight(tempIterationReference.currentOption, tempIterationReference.currentOption);
        }
        else
        {
            tempObject = MoveToPreviousOptionUpDown(tempIterationReference.topSideOption, tempIterationReference.topSideOption);

            if (previousSelectedGameObject == tempObject)
            {
                tempObject = MoveToPreviousOptionUpDown(tempIterationReference.rightSideOption, tempIterationReference.rightSideOption);

            }
        }
       
        if (tempObject.tag == "GameOptions")
        {
            return tempObject.gameObject.GetComponent<ContainerScript_Game_578>().filledObject;
        }
        else
        {
            return tempObject;
        }
    }
    /// <summary>
    /// Same flow, moving down and falling back to the right neighbour through
    /// MoveToNextOptionUpDown.
    /// </summary>
    public override GameObject DownKeyPressFunCall()
    {
        _activeObjArray = IterationScript.activeArray.Option_Array;


        // Setting previousSelectedPosition

        previousSelectedGameObject = tempHighlightedObject;
        if (tempHighlightedObject != null)
        {
            if (tempHighlightedObject.tag == "GameOptionsDD")
            {
                for (int i = 0; i < _ContainerManger.containerScript_Game_578.Length; i++)
                {
                    if (_ContainerManger.containerScript_Game_578[i].filledObject == tempHighlightedObject)
                    {
                        tempHighlightedObject = _ContainerManger.containerScript_Game_578[i].gameObject;
                    }

                }
            }
        }
        IterationReference tempIterationReference = GetIterationReferenceByCurrentOption(tempHighlightedObject);
        
        GameObject tempObject;
        if (tempHighlightedObject == null)
        {
            tempObject = MoveToNextOptionLeftRight(tempIterationReference.currentOption, tempIterationReference.currentOption);
        }
        else
        {
            tempObject = MoveToNextOptionUpDown(tempIterationReference.bottomSideOption, tempIterationReference.bottomSideOption);

            if (previousSelectedGameObject == tempObject)
            {
                tempObject = MoveToNextOptionUpDown(tempIterationReference.rightSideOption, tempIterationReference.rightSideOption);

            }
        }
        
        if (tempObject.tag == "GameOptions")
        {
            return tempObject.gameObject.GetComponent<ContainerScript_Game_578>().filledObject;
        }
        else
        {
            return tempObject;
        }
    }

    
    /// <summary>
    /// Acts on the highlighted object by tag when the option array is active, or runs the canvas
    /// handler otherwise.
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
                        // Host and Avatar both run HostCharacterSelect and clear the selection.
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
                        // The stop button keeps its highlight after being used.
                        case "StopButton":
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject, false);
                            break;
                        case "ExtraOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);

                            // Only an enabled collider triggers the tap. "Green_Button" goes
                            // through Interaction_Manager_Game_578, and every other extra option
                            // goes through Animal_Interaction_Manager_Game_578.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled == true)
                            {
                                if (tempHighlightedObject.name == "Green_Button")
                                {
                                    tempHighlightedObject.GetComponent<Interaction_Manager_Game_578>().OnMouseUpAsButton();
                                }
                                else
                                {
                                    tempHighlightedObject.GetComponent<Animal_Interaction_Manager_Game_578>().OnMouseUpAsButton();
                                }

                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "ExtraOptionsDD":
                            // Unhighlights the object, runs FunctionForIteration on it and clears
                            // the selection.
                            UnHighlightSelectedSprite(tempHighlightedObject);


                            FunctionForIteration(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsOS":

                            UnHighlightSelectedSprite(tempHighlightedObject);


                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled == true)
                            {
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }

                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsDD":
                            // The selection is kept here, because the keyboard drag keeps working
                            // on this object until the next submit.
                            UpdateLastTouchTime();
                            #region Interaction with GameOptions
                            if (!StaticGameValues.CanClickGameOptions)
                            {
                                // While clicks are blocked, an option listed in challenge 1's
                                // iteration list ends the submit without toggling the drag.
                                for (int i = 0; i < currentChallenge[1].iteration.Count; i++)
                                {
                                    if (currentChallenge[1].iteration[i].currentOption == tempHighlightedObject)
                                    {
                                   
                                        return;
                                    }
                                }

                            }
                            #endregion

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
                    
                    try
                    {
                        // Exceptions from the canvas handler are logged and go no further.
                        CanvasHandlerFun();
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log("Error Caught at CC"+e);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Toggles a keyboard drag with initDrag. The first call runs OnMouseDown and then
    /// OnMouseUpAsButton in the same frame, so the press time difference is 0, below 0.35, and the
    /// tap sound plays. The second call runs OnMouseUp to drop the object.
    /// </summary>
    protected override void InteractWithDDGameObject()
    {
        if (!initDrag)
        {

            if (tempHighlightedObject.GetComponent<Interaction_Manager_Game_578>())
            {
                tempHighlightedObject.GetComponent<Interaction_Manager_Game_578>().OnMouseDown();
                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
            }

            initDrag = true;
        }
        else
        {

            if (tempHighlightedObject.GetComponent<Interaction_Manager_Game_578>())
            {
                tempHighlightedObject.GetComponent<Interaction_Manager_Game_578>().OnMouseUp();
            }
            initDrag = false;
        }

    }


    /// <summary>
    /// Clears the keyboard highlight and tempIndex so navigation starts fresh.
    /// </summary>
    public void ResetTempHighlighte()
    {
        if (tempHighlightedObject)
        {
            UnHighlightSelectedSprite(tempHighlightedObject);
        }
        tempHighlightedObject = null;
        tempIndex = -1;
    }

   

   

    #region FunctionForIterations

    /// <summary>
    /// Returns true, by tag, when the object is inactive, has a disabled collider or
    /// CheckColliderSize reports it. Game options also return true while clicks are blocked. The
    /// stop button always returns false, Host and Avatar return true until the intro is finished or
    /// after the end challenge, and unknown tags return true.
    /// </summary>
    public override bool FunctionForIteration(GameObject tempObject)
    {
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
        {
            return tempObject.activeInHierarchy == false || tempObject.GetComponent<Collider2D>().isActiveAndEnabled == false || CheckColliderSize(tempObject);
        }
        if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
        {
            return !StaticGameValues.CanClickGameOptions || tempObject.GetComponent<Collider2D>().isActiveAndEnabled == false || CheckColliderSize(tempObject);
        }
        if (tempObject.tag == "GameOptions")
        {
            return FunctionForLastOpportunity(tempObject);
        }
        if (tempObject.tag == "StopButton")
        {
            return false;
        }
        if (tempObject.tag == "Host")
        {
            return !isIntrofinished || isEndChallengeCompleted;
        }
        if (tempObject.tag == "Avatar")
        {
            return !isIntrofinished || isEndChallengeCompleted;
        }
        return true;
    }
    /// <summary>
    /// A container is judged by its filled object under the game-option rules, and an empty
    /// container returns true.
    /// </summary>
    bool FunctionForLastOpportunity(GameObject tempObj)
    {
        if (tempObj.GetComponent<ContainerScript_Game_578>().filledObject != null)
        {
            return !StaticGameValues.CanClickGameOptions || tempObj.GetComponent<ContainerScript_Game_578>().filledObject.GetComponent<Collider2D>().isActiveAndEnabled == false || CheckColliderSize(tempObj.GetComponent<ContainerScript_Game_578>().filledObject);
        }
        else
        {
            return true;
        }
    }
    #endregion


}
