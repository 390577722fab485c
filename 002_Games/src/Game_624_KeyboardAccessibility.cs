/*
 * Keyboard control for the book game: when the player submits a highlighted object, it dispatches
 * on the active array and the object's tag. For the book objects it checks the book controller's
 * flags through FunctionForIteration, which returns true when an object must not react. Most
 * branches clear the highlight after acting, so the next key press starts from no selection. The
 * controller is found in Start, so both methods need Start to have run.
 */
using UnityEngine;
using IgniteAccessibilityOptions.KeyboardAccessibility;

public class Game_624_KeyboardAccessibility : KeyboardAccessibilityManagerGenericScript
{
    private Game_624_ChallangeController game_624_ChallangeController;

    protected override void Start()
    {
        base.Start();
        // base.Start runs first, then the controller is looked up once; it must exist in the
        // scene, or the book checks in FunctionForIteration would fail.
        game_624_ChallangeController = FindObjectOfType<Game_624_ChallangeController>();
        
    }

    /// <summary>
    /// Does nothing when no object is highlighted; otherwise the tag of the highlighted object
    /// decides what happens.
    /// </summary>
    protected override void SubmitOptionHighlighted() 
    {
        if (tempHighlightedObject != null)
        {
            switch (_activeObjArray)
            {
                case (activeArray.Option_Array):
                    {
                        string tempTag = tempHighlightedObject.tag;
                        switch (tempTag)
                        {
                            case ("ExtraOptionsOS"):
                                UnHighlightSelectedSprite(tempHighlightedObject);
                                // FunctionForIteration returns true when the object is blocked, so
                                // the click handler runs only when it returns false and
                                // isAnyColliderObjHasDiffScript is set.
                                if (!FunctionForIteration(tempHighlightedObject))
                                {
                                    if (isAnyColliderObjHasDiffScript)
                                    {
                                        tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                                    }
                                }
                                // Setting tempIndex to -1 and the highlight to null drops the
                                // selection after the action.
                                tempIndex = -1;
                                tempHighlightedObject = null;
                                break;

                            case ("ExtraOptionsDD"):
                                UnHighlightSelectedSprite(tempHighlightedObject);
                                // The result is not used here; only the calls inside
                                // FunctionForIteration take effect for this tag.
                                FunctionForIteration(tempHighlightedObject);
                                tempIndex = -1;
                                tempHighlightedObject = null;
                                break;

                            case ("GameOptionsOS"):
                                UnHighlightSelectedSprite(tempHighlightedObject);
                                // The click is sent only when the object's Collider2D is active
                                // and enabled.
                                if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                                {
                                    tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                                }
                                tempIndex = -1;
                                tempHighlightedObject = null;
                                break;

                            case ("GameOptionsDD"):
                                UpdateLastTouchTime();
                                // While game option clicks are off, a highlighted object found
                                // among the options of currentChallenge[1] is ignored; with clicks
                                // on, or for any other object, the drag interaction runs. The
                                // highlight is kept in this branch.
                                if (!StaticGameValues.CanClickGameOptions)
                                {
                                    for(int i = 0; i < currentChallenge[1].iteration.Count; i++)
                                    {
                                        if(currentChallenge[1].iteration[i].currentOption == tempHighlightedObject)
                                        {
                                            return;
                                        }
                                    }
                                }
                                InteractWithDDGameObject();
                                break;

                            case ("Anonymous"):
                                UnHighlightSelectedSprite(tempHighlightedObject);//turn the outline off
                                tempIndex = -1;
                                tempHighlightedObject = null;
                                break;

                            case ("StopButton"):
                                // The stop button keeps its highlight and selection after it is
                                // pressed.
                                StopButtonSelect();
                                HighlightSelectedSprite(tempHighlightedObject, false);
                                break;

                            case ("Host"):
                                {
                                    UnHighlightSelectedSprite(tempHighlightedObject);
                                    HostCharacterSelect();
                                    tempIndex = -1;
                                    tempHighlightedObject = null;
                                    break;
                                }

                            case ("Avatar"):
                                {
                                    UnHighlightSelectedSprite(tempHighlightedObject);
                                    // Avatar is handled the same way as Host.
                                    HostCharacterSelect();
                                    tempIndex = -1;
                                    tempHighlightedObject = null;
                                    break;
                                }
                        }
                        break;
                    }

                case (activeArray.Canvas_Array):
                    HighlightSelectedSprite(tempHighlightedObject, false);
                    // Any exception from the canvas handler is caught and logged, so a failing
                    // canvas action does not end this method.
                    try
                    {
                        CanvasHandlerFun();
                    }
                    catch(System.Exception e)
                    {
                        Debug.Log("Error Caught at CC" + e);  
                    }                    
                    break;
            }
        }
    }

    /// <summary>
    /// Returns true when the object must be skipped or blocked. Its three ExtraOptionsOS checks run
    /// in order, and the first that matches decides the result.
    /// </summary>
    public override bool FunctionForIteration(GameObject tempObject)
    {
        if(tempObject.tag == "ExtraOptionsOS")
        {
            // Red book, blue book, or the closed book after the intro (challenge id not 0):
            // blocked when game clicks are off, the object is inactive, its collider is off,
            // CheckColliderSize reports true, or a book transition is running.
            if ((tempObject == game_624_ChallangeController.RedBook) || (tempObject == game_624_ChallangeController.BlueBook) || (tempObject == game_624_ChallangeController.ClosedBook && (_uniGameControllerInstanceTwo.CurrentChallengeId != 0)))
            {
                return !StaticGameValues.CanClickGameOptions || !tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject) || (game_624_ChallangeController.BookTransitionRegionActive);
            }
        }

        // Closed book during the intro (challenge id 0): the game click flag is not checked, but
        // the book stays blocked until IntroBookInteractionBool is set.
        if (tempObject.tag == "ExtraOptionsOS" && tempObject == game_624_ChallangeController.ClosedBook && (_uniGameControllerInstanceTwo.CurrentChallengeId == 0))
        {
            return !tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject) || !(game_624_ChallangeController.IntroBookInteractionBool);
        }

        // Any other ExtraOptionsOS object, such as a page or page text, is also blocked until
        // CanClickBookRegions is set.
        if (tempObject.tag == "ExtraOptionsOS")
        {
            return !StaticGameValues.CanClickGameOptions || !tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject) || (game_624_ChallangeController.BookTransitionRegionActive) || !(game_624_ChallangeController.CanClickBookRegions);
        }

        // Game options are blocked while clicks are off, the stop button never is, Host and Avatar
        // are blocked before the intro ends or after the end challenge, and any other tag is
        // always blocked.
        return tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD" ? (!(StaticGameValues.CanClickGameOptions))
            : tempObject.tag == "StopButton" ? false
            : tempObject.tag == "Host" ? (!isIntrofinished || isEndChallengeCompleted)
            : tempObject.tag == "Avatar" ? (!isIntrofinished || isEndChallengeCompleted) : true;            
    }

    /// <summary>
    /// For each option of the current challenge with one of the four option tags, refreshes its
    /// border and then turns off its LineRenderer, so each such object needs a LineRenderer
    /// component.
    /// </summary>
    public void UpdateBorderMethod()
    {
        for (int i = 0; i < currentChallenge[tempchallengeID].iteration.Count; i++)
        {
            if (currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsOS" || currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "ExtraOptionsDD" || currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsOS" || currentChallenge[tempchallengeID].iteration[i].currentOption.tag == "GameOptionsDD")
            {
                spriteBorder.UpdateBorder(currentChallenge[tempchallengeID].iteration[i].currentOption);
                currentChallenge[tempchallengeID].iteration[i].currentOption.GetComponent<LineRenderer>().enabled = false;
            }
        }
    }
}
