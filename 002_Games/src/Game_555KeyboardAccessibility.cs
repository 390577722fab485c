/*
 * Drives this game with keyboard or controller input. Start and OptionsUpdated refresh the border
 * of each drag-drop and select option in the active challenge's iteration list and switch off its
 * LineRenderer. OptionsUpdated also runs on GameController.OnUpdateChallengeData.
 * SubmitOptionHighlighted acts on the highlighted object according to its tag. Drag-drop options
 * go through InteractWithDDGameObject, which alternates between pick-up and drop by calling the
 * option's mouse handlers. While an option is held, ToCheckObjectDrag moves it with the axes and
 * lets Game_555InteractionManager.DragPart pick the highlighted target. A tempIndex of -1 with a
 * null tempHighlightedObject means nothing is highlighted.
 */
using System;
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class Game_555KeyboardAccessibility : KeyboardAccessibilityManagerGenericScript
{

    protected override void Start()
    {
        // Uses whatever tempchallengeID holds at Start; every option tagged GameOptionsDD or
        // GameOptionsOS must carry a LineRenderer, since the component is used without a check.
        for (int i = 0; i < currentChallenge[tempchallengeID].iteration.Count; i++)
        {
            if (currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsDD" ||  currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsOS")
            {
                spriteBorder.UpdateBorder(currentChallenge[tempchallengeID].iteration[i].currentOption);
                currentChallenge[tempchallengeID].iteration[i].currentOption.GetComponent<LineRenderer>().enabled = false;
            }
        }
        SetResolutionToScreenBoundParameters();
        InitializeVariable();
        // From now on OptionsUpdated runs on every challenge data update, re-selecting the
        // challenge index and refreshing borders.
        GameController.OnUpdateChallengeData += OptionsUpdated;
    }

    /// <summary>
    /// To Perform the different types of actions on the currently selected objects
    /// </summary>
    protected override void SubmitOptionHighlighted()
    {
        // Submitting with nothing highlighted does nothing.
        if (tempHighlightedObject != null)
        {
            switch (_activeObjArray)
            {
                case IterationScript.activeArray.Option_Array:
                    switch (tempHighlightedObject.tag)
                    {
                        // Host and Avatar share the same action: unhighlight, select the host
                        // character, then clear the highlight.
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
                            // The stop button keeps its highlight after being pressed.
                            HighlightSelectedSprite(tempHighlightedObject, false);
                            break;
                        case "ExtraOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // FunctionForIteration returns false for extra options only while
                            // clicks are allowed, so the star's OnMouseDown runs then and only if
                            // isAnyColliderObjHasDiffScript is set; the object needs a
                            // Game_555StarInteraction.
                            if (!FunctionForIteration(tempHighlightedObject) && isAnyColliderObjHasDiffScript)
                            {
                                tempHighlightedObject.GetComponent<Game_555StarInteraction>().OnMouseDown();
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
                            // The click is forwarded only while the option's collider is active
                            // and enabled.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsDD":
                            UpdateLastTouchTime();
                            // While clicks are blocked, a submit on any object listed in
                            // currentChallenge[1] is ignored; index 1 is used here regardless of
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
                        default:
                            break;
                    }
                    break;
                case IterationScript.activeArray.Canvas_Array:
                    HighlightSelectedSprite(tempHighlightedObject, false);
                    // Exceptions from the canvas handler are logged and do not propagate.
                    try
                    {
                        CanvasHandlerFun();
                    }
                    catch(Exception e)
                    {
                        Debug.Log("Error Caught at CC" + e);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// To Drag and Drop the Sprite Using keyboard accessibility
    /// </summary>
    protected override void InteractWithDDGameObject()
    {
        // The first submit picks the option up (OnMouseDown, then OnMouseUpAsButton) and sets
        // initDrag; the second drops it via OnMouseUp, which checks the answer, then clears the
        // highlight.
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
    /// To Loop through the List and implement the respective functionality based on specific condition given
    /// </summary>
    /// <param name="tempObject"> need the game object as component data</param>
    /// <returns></returns>
    public override bool FunctionForIteration(GameObject tempObject)
    {
        // Option tags return true while clicks are blocked, the stop button always returns false,
        // Host and Avatar return true before the intro ends or after the end challenge, and any
        // other tag returns true.
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
        {
            return !StaticGameValues.CanClickGameOptions;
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
        else if (tempObject.tag == "Avatar")
        {
            return !isIntrofinished || isEndChallengeCompleted;
        }
        return true;
    }

    /// <summary>
    /// To manage the draggingf unctionality using the controller input or the Keyboard input
    /// </summary>
    protected override void ToCheckObjectDrag()
    {
        // Movement applies only while an option is picked up, still highlighted and clicks are
        // allowed.
        if (initDrag && tempHighlightedObject && StaticGameValues.CanClickGameOptions)
        {
            var hAxisValue = Input.GetAxis("Horizontal");
            var vAxisValue = Input.GetAxis("Vertical");

            if (hAxisValue != 0 || vAxisValue != 0)
            {
                UpdateLastTouchTime();
                // Scaling by dragSpeed and deltaTime keeps speed independent of frame rate: axis
                // 1, dragSpeed 5 and deltaTime 0.02 give 0.1 units per frame.
                hAxisValue = hAxisValue * dragSpeed * Time.deltaTime;
                vAxisValue = vAxisValue * dragSpeed * Time.deltaTime;
                Vector3 translation = new Vector3(hAxisValue, vAxisValue, 0);

                Vector3 newPosition = tempHighlightedObject.transform.position + translation;
                // The centre is clamped inset by half the object's size, so the whole object stays
                // inside the screen bounds.
                newPosition.x = Mathf.Clamp(newPosition.x, minX + objectHalfWidth, maxX - objectHalfWidth);
                newPosition.y = Mathf.Clamp(newPosition.y, minY + objectHalfHeight, maxY - objectHalfHeight);
                tempHighlightedObject.transform.position = newPosition;
                // Requires Game_555InteractionManager on the option; DragPart updates which target
                // is highlighted, as during a mouse drag.
                tempHighlightedObject.GetComponent<Game_555InteractionManager>().DragPart();
            }
        }
    }

    /// <summary>
    /// To Update the Option which is playable, as per the current challenge
    /// </summary>
    public override void OptionsUpdated()
    {
        // The first call marks the intro as finished; later calls keep it true.
        if (isIntrofinished == false)
        {
            isIntrofinished = !isIntrofinished;
        }
        Debug.Log("Log ::  Canvas Acctive" + _isCanvasActive);
        if (!_isCanvasActive)
        {
            // With no canvas active, the highlight is cleared when nothing is highlighted or when
            // the highlighted object is an option; Host, Avatar and stop-button highlights
            // survive.
            if (tempHighlightedObject ? (tempHighlightedObject.tag == "GameOptionsOS" || tempHighlightedObject.tag == "GameOptionsDD" || tempHighlightedObject.tag == "ExtraOptionsOS" || tempHighlightedObject.tag == "ExtraOptionsDD") : true)
            {
                tempIndex = -1;
                if (tempHighlightedObject != null)
                {
                    UnHighlightSelectedSprite(tempHighlightedObject);

                }
                tempHighlightedObject = null;
            }
        }
        // With more than three challenge entries the index follows the current challenge id
        // (challenge 3 uses entry 3); otherwise entry 1 is always used.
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
            if (currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsOS" || currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsDD")
            {
                spriteBorder.UpdateBorder(currentChallenge[tempchallengeID].iteration[i].currentOption);
                currentChallenge[tempchallengeID].iteration[i].currentOption.GetComponent<LineRenderer>().enabled = false;
            }
        }
    }

}
