/*
 * Handles keyboard control for game 575: a submit on the highlighted object is routed by the
 * active array and the object's tag. Drag-and-drop options use a two-step toggle in which the
 * first submit presses the option and the second releases it. While initDrag is set,
 * ToCheckObjectDrag moves the held option with axis input, and FunctionForIteration reports true
 * or false for each object from its tag and the game state. Most actions end by clearing
 * tempHighlightedObject and setting tempIndex to -1, the same reset ResetAccessibility performs.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game_575_KeyboardAccessibilityManager : KeyboardAccessibilityManagerGenericScript
{
    /// <summary>
    /// Leaves nothing highlighted and ends any drag in progress, so the next submit starts a fresh
    /// press.
    /// </summary>
    public void ResetAccessibility()
    {
        UnHighlightSelectedSprite(tempHighlightedObject);
        tempIndex = -1;
        tempHighlightedObject = null;
        if (initDrag)
        {
            initDrag=false;
        }
    }
    protected override void SubmitOptionHighlighted()
    {
        if (tempHighlightedObject != null)
        {
            switch (_activeObjArray)
            {
                case IterationScript.activeArray.Option_Array:
                    switch (tempHighlightedObject.tag)
                    {
                        // Host and Avatar are handled alike: both are unhighlighted and both call
                        // HostCharacterSelect.
                        case "Host":
                            if (tempHighlightedObject.tag == "Host")
                            {
                                UnHighlightSelectedSprite(tempHighlightedObject);
                                HostCharacterSelect();
                                tempIndex = -1;
                                tempHighlightedObject = null;
                            }
                            break;
                        case "Avatar":
                            if (tempHighlightedObject.tag == "Avatar")
                            {
                                UnHighlightSelectedSprite(tempHighlightedObject);
                                HostCharacterSelect();
                                tempIndex = -1;
                                tempHighlightedObject = null;
                            }
                            break;
                        // Unlike the other tags, the stop button keeps its highlight and stays
                        // selected after being pressed.
                        case "StopButton":
                            if (tempHighlightedObject.tag == "StopButton")
                            {
                                StopButtonSelect();
                                HighlightSelectedSprite(tempHighlightedObject);
                            }
                            break;
                        // ExtraOptionsOS only drops the selection; no action runs for it.
                        case "ExtraOptionsOS":
                            if (tempHighlightedObject.tag == "ExtraOptionsOS")
                            {
                                UnHighlightSelectedSprite(tempHighlightedObject);
                                tempIndex = -1;
                                tempHighlightedObject = null;
                            }
                            break;
                        case "ExtraOptionsDD":
                            if (tempHighlightedObject.tag == "ExtraOptionsDD")
                            {
                                // While options are not clickable, a submit on any object listed
                                // in currentChallenge[1] returns early, so no drag starts or ends
                                // then; other objects still toggle.
                                UpdateLastTouchTime();
                                if (!StaticGameValues.CanClickGameOptions)
                                {
                                    for (int i = 0; i < currentChallenge[1].iteration.Count; i++)
                                    {
                                        if (currentChallenge[1].iteration[i].currentOption == tempHighlightedObject) return;
                                    }
                                }
                                InteractWithDDGameObject();
                            }
                            break;
                        case "GameOptionsOS":
                            if (tempHighlightedObject.tag == "GameOptionsOS")
                            {
                                UnHighlightSelectedSprite(tempHighlightedObject);
                                // The simulated click is sent only while the option's collider is
                                // active and enabled.
                                if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                                {
                                    tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                                }
                                tempIndex = -1;
                                tempHighlightedObject = null;
                            }
                            break;
                        case "GameOptionsDD":
                            if (tempHighlightedObject.tag == "GameOptionsDD")
                            {
                                UpdateLastTouchTime();
                                if (!StaticGameValues.CanClickGameOptions)
                                {
                                    for (int i = 0; i < currentChallenge[1].iteration.Count; i++)
                                    {
                                        if (currentChallenge[1].iteration[i].currentOption == tempHighlightedObject) return;
                                    }
                                }
                                InteractWithDDGameObject();
                            }
                            break;
                        // Anonymous objects are only unhighlighted and deselected.
                        case "Anonymous":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                    }
                    break;
                // Canvas items are highlighted before CanvasHandlerFun runs; any exception it
                // throws is logged and swallowed instead of escaping the submit handler.
                case IterationScript.activeArray.Canvas_Array:
                    HighlightSelectedSprite(tempHighlightedObject);
                    try
                    {
                        CanvasHandlerFun();
                    }
                    catch (System.Exception err)
                    {
                        Debug.Log("Error Caught at CC" + err);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// On the first submit it calls OnMouseDown on the option's Game_575_Intro_InteractionManager,
    /// if one is present, and sets initDrag even when none is. On the second it unhighlights the
    /// option, calls OnMouseUp and clears the selection.
    /// </summary>
    protected override void InteractWithDDGameObject()
    {
        if (!initDrag)
        {
            if (tempHighlightedObject.GetComponent<Game_575_Intro_InteractionManager>())
            {
                tempHighlightedObject.GetComponent<Game_575_Intro_InteractionManager>().OnMouseDown();
            }
            initDrag = true;
        }
        else
        {
            UnHighlightSelectedSprite(tempHighlightedObject);
            if (tempHighlightedObject.GetComponent<Game_575_Intro_InteractionManager>())
            {
                tempHighlightedObject.GetComponent<Game_575_Intro_InteractionManager>().OnMouseUp();
            }
            initDrag = false;
            tempIndex = -1;
            tempHighlightedObject = null;
        }
    }

    /// <summary>
    /// Returns true for an extra option that is inactive, has its collider off, fails
    /// CheckColliderSize or shows while options are not clickable. Game options depend only on
    /// clickability, and the stop button is always false. Host and Avatar are true before the intro
    /// finishes or after the end challenge; any other tag is true.
    /// </summary>
    public override bool FunctionForIteration(GameObject tempObject)
    {
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
        {
            return !tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject) || !StaticGameValues.CanClickGameOptions;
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
            return !isIntrofinished || isEndChallengeCompleted;
        }
        else // for Avatar
        {
            return tempObject.tag != "Avatar" || !isIntrofinished || isEndChallengeCompleted;
        }
    }
    protected override void ToCheckObjectDrag()
    {
        // Moves the held option only while a drag is active, an object is selected and options are
        // clickable; zero axis input returns before the idle timer is refreshed.
        if (initDrag && tempHighlightedObject && StaticGameValues.CanClickGameOptions)
        {
            float horizontalInput = Input.GetAxis("Horizontal");
            float verticalInput = Input.GetAxis("Vertical");

            if (horizontalInput == 0 && verticalInput == 0)
            {
                return;
            }
            UpdateLastTouchTime();
            // Scaling by dragSpeed and Time.deltaTime makes the speed per second rather than per
            // frame.
            horizontalInput *= dragSpeed * Time.deltaTime;
            verticalInput *= dragSpeed * Time.deltaTime;
            // Calculate the movement vector
            Vector3 movement = new Vector3(horizontalInput, verticalInput, 0f);
            Vector3 newPosition = tempHighlightedObject.transform.position + movement;

            // Clamp the position to stay within the bounds
            newPosition.x = Mathf.Clamp(newPosition.x, minX + objectHalfWidth, maxX - objectHalfWidth);
            // The bounds are inset by half the object's size: with minY -5 and objectHalfHeight 1,
            // the lowest centre y is -4, which keeps the object's edge at -5.
            newPosition.y = Mathf.Clamp(newPosition.y, minY + objectHalfHeight, maxY - objectHalfHeight);
            tempHighlightedObject.transform.position = new Vector3(tempHighlightedObject.transform.position.x, newPosition.y, newPosition.z);
        }
    }
   
}
