/*
 * Maps a keyboard submit on the highlighted object to the action a pointer press on it would
 * trigger. It first checks whether the option list or the canvas list is active, then picks the
 * action from the object's tag. FunctionForIteration returns true for objects that should not be
 * acted on, and the submit handler consults it before clicking an extra option. After most actions
 * the highlight is removed and tempIndex and tempHighlightedObject are cleared, so the next submit
 * needs a fresh selection. ReplaceInList, ResetSelection and EndGameObjectSetter let game code
 * swap or lock the objects held in the iteration list of currentChallenge[1].
 */
using System;
using Games.Game_549.Game_549;
using TMPro;
using UnityEngine;

public class Game_549_KeyboardAccessibilityManager : KeyboardAccessibilityManagerGenericScript
{
    protected override void OnEnable()
    {
        base.OnEnable();
            
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    /// <summary>
    /// Does nothing when no object is highlighted. In the canvas list the highlight is re-shown and
    /// CanvasHandlerFun runs; any exception from it is logged rather than passed out of the submit.
    /// </summary>
    protected override void SubmitOptionHighlighted()
    {
        if (tempHighlightedObject != null)
        {
          
            switch (_activeObjArray)
            {
                case IterationScript.activeArray.Option_Array:
                    ;

                    switch (tempHighlightedObject.tag)
                    {
                        // Host and Avatar both run HostCharacterSelect, then clear the selection.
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
                        // The stop button keeps its selection: it is un-highlighted, pressed, then
                        // highlighted again, so the next submit targets it again.
                        case "StopButton":
                            UnHighlightSelectedSprite(tempHighlightedObject);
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
                            // A click happens only when FunctionForIteration reports the object
                            // usable and isAnyColliderObjHasDiffScript is set. A
                            // GreenButtonManager_Game549 gets only the button-up call, while an
                            // ObstacleInteractionManager_Game549 gets mouse-down then button-up to
                            // replay a full press. With neither component nothing is clicked, but
                            // the selection is still cleared.
                            if (!FunctionForIteration(tempHighlightedObject) && isAnyColliderObjHasDiffScript)
                            {
                                if (tempHighlightedObject.GetComponent<Games.Game_Game_9.GreenButtonManager_Game549>())
                                {
                                    tempHighlightedObject.GetComponent<Games.Game_Game_9.GreenButtonManager_Game549>().OnMouseUpAsButton();
                                }
                                else if (tempHighlightedObject.GetComponent<Games.Game_549.Game_549.ObstacleInteractionManager_Game549>())
                                {
                                    tempHighlightedObject.GetComponent<Games.Game_549.Game_549.ObstacleInteractionManager_Game549>().OnMouseDown();
                                    tempHighlightedObject.GetComponent<Games.Game_549.Game_549.ObstacleInteractionManager_Game549>().OnMouseUpAsButton();
                                }
                            }
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsOS":
                            ;
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // The collider check keeps a disabled option from reacting to Enter;
                            // the object must carry an InteractionManager when its collider is
                            // enabled.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                               
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsDD":
                            // The last touch time is updated before the lock check, so even a
                            // blocked submit counts as activity. While CanClickGameOptions is
                            // false, a submit on any currentOption of currentChallenge[1] returns
                            // early and leaves the highlight in place. Otherwise
                            // InteractWithDDGameObject handles it.
                            UpdateLastTouchTime();
                            if (!StaticGameValues.CanClickGameOptions)
                            {
                                // currentChallenge must hold at least two entries, since index 1
                                // is read here and in ReplaceInList and EndGameObjectSetter.
                                for (int i = 0; i < currentChallenge[1].iteration.Count; i++)
                                {
                                    if (currentChallenge[1].iteration[i].currentOption
                                        == tempHighlightedObject)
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
                    ;
                    HighlightSelectedSprite(tempHighlightedObject, false);
                    try
                    {
                       CanvasHandlerFun();
                    }
                    catch (Exception e)
                    {
                        Debug.Log($"Error Caught at CC" + e);
                    }

                    break;
            }
           
        }
    }

    /// <summary>
    /// Extra options are unusable when inactive, when their collider is off, or when
    /// CheckColliderSize is true. Game options are unusable while CanClickGameOptions is false or
    /// their collider is off. The stop button is always usable. Any other tag is unusable unless it
    /// is Host or Avatar, and those two are unusable before the intro finishes or after the end
    /// challenge. Example: Host with isIntrofinished true and isEndChallengeCompleted false gives
    /// !(true) || (false || false) = false, so it is usable.
    /// </summary>
    public override bool FunctionForIteration(GameObject tempObject)
    {
      
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
        {
            
            // Short-circuit order matters: an object inactive in the hierarchy returns true before
            // its Collider2D is read, and CheckColliderSize runs only when the collider is
            // enabled.
            return !tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled ||CheckColliderSize(tempObject);
        }
        else if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
        {
            return !StaticGameValues.CanClickGameOptions || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled;
        }
        else if (tempObject.tag == "StopButton")
        {
            return false;
        }
        else
        {
            return !(tempObject.tag == "Host" || tempObject.tag == "Avatar") || (
                !isIntrofinished || isEndChallengeCompleted);
        }
        
    }

    public void GetInactivityController()
    {
        // FindObjectOfType returns null when no active GameInactivityController exists, and the
        // field then holds null.
        _gameInactivityControllerInstance = FindObjectOfType<GameInactivityController>();
    }

    /// <summary>
    /// The old object is swapped for the new one in every iteration reference. The sprite border
    /// moves onto the new object, its LineRenderer is turned off (so it must have one), and the
    /// selection is cleared so the replaced object is not left highlighted.
    /// </summary>
    public void ReplaceInList(GameObject toReplace, GameObject newGameObject)
    {
        foreach (IterationReference iterationReference in currentChallenge[1].iteration )
        {
            iterationReference.ReplaceGameObject(toReplace, newGameObject);
        }
        spriteBorder.UpdateBorder(newGameObject);
        newGameObject.GetComponent<LineRenderer>().enabled = false;
        ResetSelection();
    }

    public void ResetSelection()
    {
        // Unity's object bool check treats a destroyed object as absent, so it is not
        // un-highlighted; the reference and index are cleared either way.
        if (tempHighlightedObject)
        {
            UnHighlightSelectedSprite(tempHighlightedObject);
        }

        tempHighlightedObject = null;
        tempIndex = -1;
    }

    /// <summary>
    /// Every currentOption's collider is disabled so no option reacts any more, and each must have
    /// a Collider2D. The selection is cleared before the end challenge is reported complete.
    /// </summary>
    public void EndGameObjectSetter()
    {
        foreach (IterationReference iterationReference in currentChallenge[1].iteration)
        {
            DisableGameObjectsCollider(iterationReference.currentOption);
        }

        ResetSelection();
        EndChallenegeCompleted();
    }

    private void DisableGameObjectsCollider(GameObject gameObjects)
    {
        
        
            gameObjects.GetComponent<Collider2D>().enabled = false;
        
        
    }
}
