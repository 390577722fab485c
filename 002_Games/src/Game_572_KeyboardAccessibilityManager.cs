/*
 * Keyboard navigation for game 572. SubmitOptionHighlighted acts on the highlighted object by its
 * tag. Drag-and-drop tags toggle a keyboard drag through InteractWithDDGameObject, which calls the
 * intro item's own press and release handlers. While that drag is on, ToCheckObjectDrag moves the
 * item vertically from axis input. FunctionForIteration filters which objects can be visited.
 * Shared state (tempHighlightedObject, tempIndex, initDrag) is cleared by ResetAccessibility.
 */
using UnityEngine;

public class Game_572_KeyboardAccessibilityManager : KeyboardAccessibilityManagerGenericScript
{
    #region Functions
    /// <summary>
    /// Drops any highlight and drag state; tempIndex -1 together with a null object means nothing
    /// is selected.
    /// </summary>
    public void ResetAccessibility()
    {
        UnHighlightSelectedSprite(tempHighlightedObject);
        tempIndex = -1;
        tempHighlightedObject = null;

        if (initDrag)
        {
            initDrag = false;
        }
    }
    #endregion

    #region Virtual Functions
    protected override void SubmitOptionHighlighted()
    {
        // With nothing highlighted, a submit does nothing.
        if (tempHighlightedObject != null)
        {
            switch (_activeObjArray)
            {
                case IterationScript.activeArray.Option_Array:
                    switch (tempHighlightedObject.tag)
                    {
                        // Host and avatar both go to HostCharacterSelect and then clear the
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
                        case "StopButton":
                            // The stop button keeps its highlight after being chosen.
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject, false);
                            break;
                        case "ExtraOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            FunctionForIteration(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "ExtraOptionsDD":
                            UpdateLastTouchTime();
                            // While clicks are blocked, a submit on one of currentChallenge[1]'s
                            // iteration options is ignored. Otherwise the drag is toggled.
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
                            // The click is forwarded only while the collider is enabled, and the
                            // selection is cleared either way.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsDD":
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
                        
                        // Anonymous objects are only unhighlighted and deselected.
                        case "Anonymous":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                    }
                    break;
                case IterationScript.activeArray.Canvas_Array:
                    HighlightSelectedSprite(tempHighlightedObject, false);
                    // Exceptions from CanvasHandlerFun are logged, not rethrown.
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
    /// The first submit acts as a press and the second as the release, which also clears the
    /// selection. initDrag flips even when the object has no intro manager.
    /// </summary>
    protected override void InteractWithDDGameObject()
    {
        if (!initDrag)
        {
            if (tempHighlightedObject.GetComponent<Game_572_Intro_InteractionManager>())
            {
                tempHighlightedObject.GetComponent<Game_572_Intro_InteractionManager>().OnMouseDown();
            }
            initDrag = true;
        }
        else
        {
            UnHighlightSelectedSprite(tempHighlightedObject);
            if (tempHighlightedObject.GetComponent<Game_572_Intro_InteractionManager>())
            {
                tempHighlightedObject.GetComponent<Game_572_Intro_InteractionManager>().OnMouseUp();
            }
            initDrag = false;
            tempIndex = -1;
            tempHighlightedObject = null;
        }
    }
    /// <summary>
    /// Unlike game 568, extra options also require CanClickGameOptions, and game options check only
    /// that flag.
    /// </summary>
    public override bool FunctionForIteration(GameObject tempObject)
    {
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
        {
            if (!tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled ||
                    CheckColliderSize(tempObject) || !StaticGameValues.CanClickGameOptions)
            {
                return true;
            }
        }
        else if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
        {
            if (!StaticGameValues.CanClickGameOptions)
            {
                return true;
            }

        }
        else if (tempObject.tag == "StopButton")
        {
            return false;
        }
        else if (tempObject.tag == "Host")
        {
            if (!isIntrofinished || isEndChallengeCompleted)
            {
                return true;
            }
        }
        else if (tempObject.tag == "Avatar")
        {
            if (!isIntrofinished || isEndChallengeCompleted)
            {
                return true;
            }
            
        }
        else
        {
            return true;
        }
        return false;
    }
    protected override void ToCheckObjectDrag()
    {
        // Movement happens only while a keyboard drag is on, an object is highlighted and clicks
        // are allowed.
        if (initDrag && tempHighlightedObject && StaticGameValues.CanClickGameOptions)
        {
            // Get horizontal and vertical input
            float horizontalInput = Input.GetAxis("Horizontal");
            float verticalInput = Input.GetAxis("Vertical");
            // With no axis input, the method returns without updating the last touch time.
            if (horizontalInput == 0 && verticalInput == 0)
            {
                return;
            }
            else
            {
                UpdateLastTouchTime();
            }

            // Define movement speed
            horizontalInput *= dragSpeed * Time.deltaTime;
            verticalInput *= dragSpeed * Time.deltaTime;

            // Calculate new position based on input
            Vector3 movement = new Vector3(horizontalInput, verticalInput, 0f);
            Vector3 newPosition = tempHighlightedObject.transform.position + movement;
            // The clamp keeps the object's half-extents inside the min/max bounds; for example,
            // maxY 5 with half-height 1 caps y at 4.
            newPosition.x = Mathf.Clamp(newPosition.x, minX + objectHalfWidth, maxX - objectHalfWidth);
            newPosition.y = Mathf.Clamp(newPosition.y, minY + objectHalfHeight, maxY - objectHalfHeight);
            // Update object position
            tempHighlightedObject.transform.position = new Vector3(tempHighlightedObject.transform.position.x, newPosition.y, newPosition.z);

        }
    }
    #endregion

}
