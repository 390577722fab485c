/*
 * Keyboard navigation and selection for game 612, built on
 * KeyboardAccessibilityManagerGenericScript. FunctionForIteration decides by tag which objects are
 * out of reach at the moment. SubmitOptionHighlighted turns a submit press on the highlighted
 * object into the matching click, host action or drag step, and ToCheckObjectDrag moves a dragged
 * object with the arrow axes. Most submit paths clear the inherited tempHighlightedObject and set
 * tempIndex to -1, so no object stays highlighted after acting. EndChallenegeCompleted sets
 * isEndChallengeCompleted, which takes the host and avatar out of reach.
 */
using System;
using UnityEngine;

public class Game_612_KeyboardAccessibility : KeyboardAccessibilityManagerGenericScript
{
    /// <summary>
    /// Found once in Awake. Its FruitDragInteraction flag chooses between dragging and clicking for
    /// ExtraOptionsDD objects, and it also allows movement in ToCheckObjectDrag.
    /// </summary>
    Game_612_ChallangeController game_612_ChallangeController;

    protected override void Awake()
    {
        base.Awake();
        game_612_ChallangeController = FindObjectOfType<Game_612_ChallangeController>();
    }

    /// <summary>
    /// Returns true when the object cannot be used right now. SubmitOptionHighlighted acts on an
    /// ExtraOptionsOS object only when this returns false. Any tag not listed falls to the final
    /// true, while StopButton is always usable.
    /// </summary>
    public override bool FunctionForIteration(GameObject tempObject)
    {
        if (tempObject.tag == "ExtraOptionsDD")
            return (
                (!tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject)));
        else if (tempObject.tag == "ExtraOptionsOS")
        {
            // Falling fruit is also unusable while its Game_612FruitsMoveDown reports it is not
            // InScreen, on top of the inactive, disabled-collider and CheckColliderSize tests.
            return (!tempObject.GetComponent<Game_612FruitsMoveDown>().InScreen ||
                (!tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject)));
        }
        else if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
            return !StaticGameValues.CanClickGameOptions;
        else if (tempObject.tag == "StopButton")
            return false;
        else if (tempObject.tag == "Host")
            return !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || !isIntrofinished || isEndChallengeCompleted;
        else if (tempObject.tag == "Avatar")
            return !isIntrofinished || isEndChallengeCompleted;

        return true;
    }
    /// <summary>
    /// Acts only when something is highlighted. Under Option_Array it dispatches on the object's
    /// tag, and under Canvas_Array it hands control to CanvasHandlerFun.
    /// </summary>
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
                            // The stop button is the one option that keeps its highlight, which is
                            // re-applied after StopButtonSelect.
                            case "StopButton":
                                StopButtonSelect();
                                HighlightSelectedSprite(tempHighlightedObject, false);
                                break;
                            case "ExtraOptionsOS":
                                {
                                    UnHighlightSelectedSprite(tempHighlightedObject);
                                    // Reachability is checked again because the fruit may have
                                    // left the screen or lost its collider since it was
                                    // highlighted.
                                    if (!FunctionForIteration(tempHighlightedObject))
                                    {
                                        if (isAnyColliderObjHasDiffScript)
                                        {
                                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                                            {
                                                tempHighlightedObject.GetComponent<Game_612FruitsMoveDown>().OnMouseDown();
                                            }
                                        }
                                    }
                                    tempIndex = -1;
                                    tempHighlightedObject = null;
                                    break;
                                }
                            case "ExtraOptionsDD":
                                UpdateLastTouchTime();
                                // With FruitDragInteraction on, a submit starts or ends a keyboard
                                // drag. Otherwise it acts as a click.
                                if (game_612_ChallangeController.FruitDragInteraction)
                                {
                                    InteractWithDDGameObject();
                                }
                                else
                                {
                                    if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                                    {
                                        tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                                    }
                                    // Only the index is reset here, and tempHighlightedObject
                                    // stays set.
                                    tempIndex = -1;
                                }
                                break;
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
                                // While game options are locked, a submit on a GameOptionsDD
                                // object listed in currentChallenge[1] is ignored. The index is
                                // fixed at 1.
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
                        // Exceptions from CanvasHandlerFun are logged and do not propagate out of
                        // this method.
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
    /// <summary>
    /// Runs only during a keyboard drag (initDrag) when game options are clickable or fruit
    /// dragging is on. Input.GetAxis gives -1 to 1, scaled by dragSpeed and Time.deltaTime. For
    /// example, with dragSpeed 5 and a 0.02 s frame, a full right press moves the object 0.1 units.
    /// </summary>
    protected override void ToCheckObjectDrag()
    {
        if (initDrag)
        {
            if (tempHighlightedObject)
            {
                if (StaticGameValues.CanClickGameOptions || game_612_ChallangeController.FruitDragInteraction)
                {
                    float X = Input.GetAxis("Horizontal");
                    float Y = Input.GetAxis("Vertical");

                    if (X != 0 || Y != 0)
                    {
                        UpdateLastTouchTime();
                        X = X * dragSpeed * Time.deltaTime;
                        Y = Y * dragSpeed * Time.deltaTime;

                        Vector3 movement = new Vector3(X, Y, 0f);

                        Vector3 newPosition = tempHighlightedObject.transform.position + movement;

                        // Clamping to the bounds shrunk by half the object's size keeps the whole
                        // object inside them. With minX -5 and objectHalfWidth 1, the centre stops
                        // at -4.
                        newPosition.x = Mathf.Clamp(newPosition.x, minX + objectHalfWidth, maxX - objectHalfWidth);
                        newPosition.y = Mathf.Clamp(newPosition.y, minY + objectHalfHeight, maxY - objectHalfHeight);

                        tempHighlightedObject.transform.position = newPosition;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Also drops any highlight on Host or Avatar, since they become unreachable.
    /// </summary>
    public override void EndChallenegeCompleted()
    {
        isEndChallengeCompleted = true;

        if (tempHighlightedObject != null)
        {
            if (tempHighlightedObject.tag == "Host" || tempHighlightedObject.tag == "Avatar")
            {
                UnHighlightSelectedSprite(tempHighlightedObject);
                tempHighlightedObject = null;
            }
        }

        // Uses the last entry of currentChallenge, so the list needs at least one challenge. Each
        // option with one of the four option tags gets its border refreshed and its LineRenderer
        // hidden, so each such object must carry a LineRenderer.
        tempchallengeID = currentChallenge.Count - 1;

        for (int i = 0; i < currentChallenge[tempchallengeID].iteration.Count; i++)
        {
            if (currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsOS"
             || currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsDD" ||
                currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsOS" || currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsDD")
            {
                spriteBorder.UpdateBorder(currentChallenge[tempchallengeID].iteration[i].currentOption);
                currentChallenge[tempchallengeID].iteration[i].currentOption.GetComponent<LineRenderer>().enabled = false;
            }
        }
    }
    public void UnHighlightTheObjectNew()
    {
        if (tempHighlightedObject != null)
        {
            UnHighlightSelectedSprite(tempHighlightedObject);
            tempHighlightedObject = null;
        }
    }

    /// <summary>
    /// Clears the highlight only when Obj is the one currently highlighted, so a caller can drop
    /// its own object without disturbing another selection.
    /// </summary>
    public void UnHighlightTheSameObjectNew(GameObject Obj)
    {
        if (tempHighlightedObject == Obj)
        {
            UnHighlightSelectedSprite(tempHighlightedObject);
            tempHighlightedObject = null;
        }
    }
}
