/*
 * Drives keyboard control of game 629's options: a submit on the highlighted object is routed by
 * its tag, and drag-and-drop options are picked up by one submit, moved with the horizontal and
 * vertical input axes each frame, and dropped by the next submit. The initDrag flag is the state
 * that links these steps: InteractWithDDGameObject toggles it, ToCheckObjectDrag moves the object
 * only while it is set, and InitDragFalseSet clears it from outside. After most actions the
 * highlight is dropped by setting tempHighlightedObject to null and tempIndex to -1.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game_629_KeyBoardAccessibilityGeneric : KeyboardAccessibilityManagerGenericScript
{
    /// <summary>
    /// Ends any drag in progress and drops the highlight, unless the highlight sits on the stop
    /// button, which stays selected.
    /// </summary>
    public void InitDragFalseSet()
    {
        initDrag = false;
        if (tempHighlightedObject != null)
        {
            if (tempHighlightedObject.tag != "StopButton")
            {
                tempHighlightedObject = null;
                tempIndex = -1;
            }
        }
    }

    /// <summary>
    /// Acts only when something is highlighted; under the option array the object's tag picks the
    /// action, and under the canvas array the canvas handler runs instead.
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
                        // Host and Avatar both lead to HostCharacterSelect, then clear the
                        // highlight.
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
                        // The stop button keeps its highlight after being selected, unlike the
                        // other tags.
                        case "StopButton":
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject,false);
                            break;
                        case "ExtraOptionsOS":
                        {
                            UnHighlightSelectedSprite(tempHighlightedObject);

                            FunctionForIteration(tempHighlightedObject);

                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        }
                        // The drag toggle runs only when FunctionForIteration returns false and
                        // isAnyColliderObjHasDiffScript is set; the highlight is not cleared here,
                        // because InteractWithDDGameObject drops it on the second submit.
                        case "ExtraOptionsDD":
                        {

                            UpdateLastTouchTime();
                            

                            if (!FunctionForIteration(tempHighlightedObject))
                            {
                                if (isAnyColliderObjHasDiffScript)
                                {
                                    InteractWithDDGameObject();
                                }
                            }

                            break;
                        }
                        case "GameOptionsOS":
                        {
                            UnHighlightSelectedSprite(tempHighlightedObject);

                            // The option is clicked only if its 2D collider is active and enabled;
                            // the highlight is cleared either way.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled == true)
                            {
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }

                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        }
                        case "GameOptionsDD":
                            {
                                UpdateLastTouchTime();

                                // While game options are locked, an object found in the iteration
                                // list of currentChallenge[1] makes the submit return early, with
                                // no drag and the highlight kept; other objects still reach the
                                // drag toggle.
                                if (!StaticGameValues.CanClickGameOptions)
                                {
                                    for (int i = 0; i < currentChallenge[1].iteration.Count; i++)
                                    {
                                        if (currentChallenge[1].iteration[i].currentOption == tempHighlightedObject)
                                            return;
                                    }
                                }
                              
                                InteractWithDDGameObject();
            
                                break;
                            }
                        case "Anonymous":     //Anonymous(For Empty Gameobject)
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                    }
                    break;
                case IterationScript.activeArray.Canvas_Array:
                    HighlightSelectedSprite(tempHighlightedObject,false);
                    // An exception from the canvas handler is logged and not rethrown, so the
                    // submit ends normally.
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

    /// <summary>
    /// Toggles a keyboard drag: the first submit sends mouse-down (plus mouse-up-as-button for game
    /// options) to the object's handler and sets initDrag; the second sends mouse-up, clears
    /// initDrag and drops the highlight. Game options use InteractionManager, extra options use
    /// Game_629_EndSequencePlay, and any other tag does nothing. Example: submit, arrow keys,
    /// submit gives down, moves, then up.
    /// </summary>
    protected override void InteractWithDDGameObject()
    {
        if (tempHighlightedObject.tag == "GameOptionsDD")
        {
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
                if (tempHighlightedObject.GetComponent<InteractionManager>())
                {
                    tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUp();
                }

                initDrag = false;
                UnHighlightSelectedSprite(tempHighlightedObject);
                tempHighlightedObject = null;
                tempIndex = -1;
            }
        }
        else if (tempHighlightedObject.tag == "ExtraOptionsDD")
        {
            if (!initDrag)
            {
                if (tempHighlightedObject.GetComponent<Game_629_EndSequencePlay>())
                {
                    tempHighlightedObject.GetComponent<Game_629_EndSequencePlay>().OnMouseDown();
                }

                initDrag = true;
            }
            else
            {
                if (tempHighlightedObject.GetComponent<Game_629_EndSequencePlay>())
                {
                    tempHighlightedObject.GetComponent<Game_629_EndSequencePlay>().OnMouseUp();
                }

                initDrag = false;
                UnHighlightSelectedSprite(tempHighlightedObject);
                tempHighlightedObject = null;
                tempIndex = -1;
            }
        }
    }

    /// <summary>
    /// Moves the held object by the input axes every frame; game options also need
    /// CanClickGameOptions to be true.
    /// </summary>
    protected override void ToCheckObjectDrag()
    {
        if (tempHighlightedObject.tag == "GameOptionsDD")
        {
            if (initDrag && tempHighlightedObject && StaticGameValues.CanClickGameOptions)
            {
                float moveHorizontal = Input.GetAxis("Horizontal");
                float moveVertical = Input.GetAxis("Vertical");

                // With no axis input it returns before the last-touch time is refreshed, so a held
                // but unmoved object still counts as idle.
                if (moveHorizontal == 0.0f && moveVertical == 0.0f)
                {
                    return;
                }

                UpdateLastTouchTime();
              
                // Scaling by dragSpeed and Time.deltaTime keeps the speed independent of frame
                // rate; e.g. axis 1, dragSpeed 5 and a 0.02 s frame move 0.1 units.
                moveHorizontal = moveHorizontal * dragSpeed * Time.deltaTime;
                moveVertical = moveVertical * dragSpeed * Time.deltaTime;

                Vector3 tempVect = new Vector3(moveHorizontal, moveVertical, 0);
                Vector3 tempNewPos = tempHighlightedObject.transform.position + tempVect;
                // Offsetting the limits by the half sizes keeps the whole object inside, not just
                // its centre; e.g. minX -8 and half width 1 give -7 as the lowest x.
                tempNewPos.x = Mathf.Clamp(tempNewPos.x, minX + objectHalfWidth, maxX - objectHalfWidth);//clamping between the limits of the screen
                tempNewPos.y = Mathf.Clamp(tempNewPos.y, minY + objectHalfHeight, maxY - objectHalfHeight);
                tempHighlightedObject.transform.position = tempNewPos;
            }
        }
        else if (tempHighlightedObject.tag == "ExtraOptionsDD")
        {
            // Extra options move the same way but do not need CanClickGameOptions.
            if (initDrag && tempHighlightedObject)
            {
                float moveHorizontal = Input.GetAxis("Horizontal");
                float moveVertical = Input.GetAxis("Vertical");

                if (moveHorizontal == 0.0f && moveVertical == 0.0f)
                {
                    return;
                }

                UpdateLastTouchTime();

                moveHorizontal = moveHorizontal * dragSpeed * Time.deltaTime;
                moveVertical = moveVertical * dragSpeed * Time.deltaTime;

                Vector3 tempVect = new Vector3(moveHorizontal, moveVertical, 0);
                Vector3 tempNewPos = tempHighlightedObject.transform.position + tempVect;
                tempNewPos.x = Mathf.Clamp(tempNewPos.x, minX + objectHalfWidth, maxX - objectHalfWidth);//clamping between the limits of the screen
                tempNewPos.y = Mathf.Clamp(tempNewPos.y, minY + objectHalfHeight, maxY - objectHalfHeight);
                tempHighlightedObject.transform.position = tempNewPos;
            }
        }
    }
}
