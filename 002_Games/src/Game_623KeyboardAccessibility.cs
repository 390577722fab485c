/*
 * Adds this game's rules to keyboard navigation. SubmitOptionHighlighted acts on the highlighted
 * object according to its tag, and FunctionForIteration returns true when an object cannot be used
 * right now. For the book, tagged ExtraOptionsOS, submit goes through
 * Game_623BookInteraction.OnMouseUpAsButton, so the keyboard raises the same event as a mouse tap.
 * The book counts as usable only while the challenge controller found in Awake allows book
 * interaction.
 */
using UnityEngine;
using System;

public class Game_623KeyboardAccessibility : KeyboardAccessibilityManagerGenericScript
{
	protected Game_623ChallangeController game_ChallengeControllerNew;
	protected override void Awake()
	{
		base.Awake();
		game_ChallengeControllerNew = FindObjectOfType<Game_623ChallangeController>();
	}
    protected override void SubmitOptionHighlighted()
    {

        if (tempHighlightedObject != null)
        {
            // Option_Array acts according to the tag; Canvas_Array passes submit to the canvas
            // handler.
            IterationScript.activeArray currentActiveArray = _activeObjArray;
            switch (currentActiveArray)
            {
                case IterationScript.activeArray.Option_Array:
                    switch (tempHighlightedObject.tag)
                    {
                        //Change Avatar
                        case "Host":
                        case "Avatar":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            HostCharacterSelect();
                            // Setting tempIndex to -1 and the highlight to null resets the
                            // keyboard selection after the host is selected.
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "StopButton":
                            StopButtonSelect();
                            // The stop button is highlighted again after submit, so the selection
                            // stays on it.
                            HighlightSelectedSprite(tempHighlightedObject,false);
                            break;
                        case "ExtraOptionsOS":
							
							// The book is triggered only when FunctionForIteration reports it
							// usable and isAnyColliderObjHasDiffScript is set.
							if (!FunctionForIteration(tempHighlightedObject) && isAnyColliderObjHasDiffScript)
							{
                                tempHighlightedObject.GetComponent<Game_623BookInteraction>().OnMouseUpAsButton();
                            }
							break;
                        case "ExtraOptionsDD":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            FunctionForIteration(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // A disabled collider skips the tap, but the highlight is still
                            // cleared.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsDD":
                            UpdateLastTouchTime();
                            // While clicks are blocked, submitting an object found in the second
                            // iteration list of currentChallenge does nothing.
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
                    // Canvas errors are logged and swallowed, so keyboard handling carries on.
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







	public override bool FunctionForIteration(GameObject tempObject)
	{
		// Callers act only on false, so true means blocked.
		if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
		{
			// The book is blocked while clicks are off, before the controller allows book
			// interaction, while the object is inactive, while its collider is disabled, or when
			// CheckColliderSize returns true.
			return (!StaticGameValues.CanClickGameOptions || !game_ChallengeControllerNew.CanInteractWithBook || !tempObject.activeInHierarchy
			|| !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject));

		}
		else
		if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
		{
			// Game options follow only the global click flag.
			return !StaticGameValues.CanClickGameOptions;

		}

        else if (tempObject.tag == "StopButton") 
        {
            // The stop button is never blocked. Host and Avatar are blocked before the intro
            // finishes or after the end challenge completes, and any other tag is always blocked.
            return false;
        }
		else if (tempObject.tag == "Host") return (!isIntrofinished || isEndChallengeCompleted);
		else return (tempObject.tag != "Avatar" || (!isIntrofinished || isEndChallengeCompleted));
	}









}
