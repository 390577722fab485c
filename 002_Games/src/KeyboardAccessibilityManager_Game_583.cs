/*
 * Drives keyboard play for a game whose options are either tapped or dragged. The arrow axes move
 * a picked-up drag option within a bounded area. FunctionForIteration returns a per-object flag
 * based on tag, collider state and game phase. Submit dispatches by tag: for drag options,
 * InteractWithDDGameObject alternates between picking up and dropping, and the initDrag flag it
 * sets is what enables ToCheckObjectDrag to move the object.
 */
using Gallarex.DesignPatterns;
using UnityEngine;

public class KeyboardAccessibilityManager_Game_583 : KeyboardAccessibilityManagerGenericScript
{
    protected override void ToCheckObjectDrag()
    {
        // Movement needs all three: a drag in progress, a highlighted object and option clicks
        // currently allowed.
        if (initDrag)
        {
            if (tempHighlightedObject)
            {
                if (StaticGameValues.CanClickGameOptions)
                {
                    float horizontal = Input.GetAxis("Horizontal");
                    float vertical = Input.GetAxis("Vertical");
                    
                    // Returning before UpdateLastTouchTime means frames without axis input do not
                    // reset the idle timer.
                    if (horizontal == 0f && vertical == 0f)
                    {
                        return; // Ignore fake input events
                    }
                    UpdateLastTouchTime();
                    
                    // Scaling by deltaTime makes speed frame-rate independent. An axis value of 1
                    // with dragSpeed 5 at 0.02 s per frame moves 0.1 units per frame.
                    horizontal *= dragSpeed * Time.deltaTime;
                    vertical *= dragSpeed * Time.deltaTime;
                    Vector3 moveDirection = new Vector3(horizontal,vertical,0);
                    
                    
                    Vector3 newPosition = tempHighlightedObject.transform.position + moveDirection;
                
                    // The half-size offsets keep the whole object inside the bounds, not just its
                    // centre. For example, with minX -5 and objectHalfWidth 1, the centre stops at
                    // -4.
                    newPosition.x = Mathf.Clamp(newPosition.x, minX + objectHalfWidth, maxX - objectHalfWidth);
                    newPosition.y = Mathf.Clamp(newPosition.y, minY + objectHalfHeight, maxY - objectHalfHeight);
                    // The drag callback is sent to the object's InteractionManager before the new
                    // position is written.
                    tempHighlightedObject.GetComponent<InteractionManager>().OnMouseDrag();
                    tempHighlightedObject.transform.position = newPosition;
                }
            }
        }
    }

    public override bool FunctionForIteration(GameObject tempObject)
    {
        // Extra options are flagged when inactive, when their collider is disabled, or when
        // CheckColliderSize returns true.
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
        {
            return !tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject);
        }

        // Game options are flagged while their collider is disabled or while option clicks are
        // blocked.
        if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
        {
            return !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || !StaticGameValues.CanClickGameOptions;
        }
        
        if(tempObject.tag == "StopButton")
        {
            return false;
        }
        
        // Host and Avatar are flagged before the intro finishes and after the end challenge
        // completes. Any other tag not listed is always flagged.
        if(tempObject.tag == "Host")
        {
            return (!isIntrofinished||isEndChallengeCompleted);
        }

        return tempObject.tag != "Avatar" || (!isIntrofinished || isEndChallengeCompleted);
    }

    protected override void SubmitOptionHighlighted()
    {
        if (tempHighlightedObject != null)
        {
            switch (_activeObjArray)
            {
                // Host and Avatar both trigger host selection. Picking most objects clears the
                // highlight, and tempIndex -1 resets the iteration position. The stop button keeps
                // its highlight, and tags not listed do nothing.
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
                            HighlightSelectedSprite(tempHighlightedObject,false);
                            break;
                        case "GameOptionsOS":
                            {
                                UnHighlightSelectedSprite(tempHighlightedObject);
                                // A tap option is only clicked when its collider is enabled, but
                                // its highlight is cleared either way.
                                if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                                {
                                    tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                                }
                                tempIndex = -1;
                                tempHighlightedObject = null;
                            }
                            break;
                        case "ExtraOptionsOS":
                            {
                                UnHighlightSelectedSprite(tempHighlightedObject);
                                tempIndex = -1;
                                tempHighlightedObject = null;
                            }
                            break;
                        case "GameOptionsDD":
                            {
                                UpdateLastTouchTime();
                                // While clicks are blocked, submitting a drag option that appears
                                // in the iteration list of currentChallenge[1] does nothing. Other
                                // drag options still toggle.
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
                            }
                            break;
                        case "ExtraOptionsDD":
                            {
                                UnHighlightSelectedSprite(tempHighlightedObject);
                                tempIndex = -1;
                                tempHighlightedObject = null;
                            }
                            break;
                        case "Anonymous":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                    }
                    break;
                case IterationScript.activeArray.Canvas_Array:
                    HighlightSelectedSprite(tempHighlightedObject,false);
                    // Exceptions from the canvas handler are logged and swallowed, so one failing
                    // canvas action does not stop keyboard handling.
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
    /// A two-press toggle. The first submit simulates a press and a click, then sets initDrag so
    /// the axes move the object. The second submit sends the release, clears the highlight and ends
    /// the drag. initDrag toggles even when the object has no InteractionManager.
    /// </summary>
    protected override void InteractWithDDGameObject()
    {
        if (!initDrag)
        {
            if (tempHighlightedObject.GetComponent<InteractionManager>())
            {
                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseDown();
                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
            }
            initDrag = true;
            return;
        }
        if (tempHighlightedObject.GetComponent<InteractionManager>())
                {
                    tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUp();
                    UnHighlightSelectedSprite(tempHighlightedObject);
                    tempHighlightedObject = null;
                }
        initDrag = false;
    }
}
