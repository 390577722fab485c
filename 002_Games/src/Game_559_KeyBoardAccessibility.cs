/*
 * Turns a keyboard submit on the highlighted object into the action a click would trigger,
 * choosing first by whether an option or a canvas element is active and then by the object's tag.
 * FunctionForIteration is the shared availability check: a true result means the object is
 * skipped, and SubmitOptionHighlighted relies on it for ExtraOptionsOS before calling this game's
 * interaction manager directly. Most option cases end by unhighlighting the object and clearing
 * tempIndex and tempHighlightedObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;


public class Game_559_KeyBoardAccessibility : KeyboardAccessibilityManagerGenericScript
{
    protected override void SubmitOptionHighlighted()
    {
        if (tempHighlightedObject != null)
        {
            switch (_activeObjArray)
            {
                case activeArray.Option_Array:
                    switch (tempHighlightedObject.tag)
                    {
                        // Host and Avatar both trigger HostCharacterSelect.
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
                        // The stop button stays highlighted after selection, and the highlight
                        // state is not cleared.
                        case "StopButton":
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject, false);
                            break;
                        case "ExtraOptionsOS":

                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // The direct call runs only for an available object while
                            // isAnyColliderObjHasDiffScript is set, and it requires a
                            // Game_559_InteractionManager on that object.
                            if (!FunctionForIteration(tempHighlightedObject))
                            {
                                if (isAnyColliderObjHasDiffScript)
                                {
                                    (tempHighlightedObject.GetComponent<Game_559_InteractionManager>()).OnMouseUpAsButton();
                                }
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "ExtraOptionsDD":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            FunctionForIteration(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // Game options fire only while their collider is active and enabled,
                            // the same condition a mouse click depends on.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsDD":
                            // While clicks are blocked, a highlighted object that is a current
                            // option in currentChallenge[1].iteration is ignored and stays
                            // highlighted; anything else goes on to InteractWithDDGameObject.
                            UpdateLastTouchTime();
                            if (!StaticGameValues.CanClickGameOptions)
                            {
                                int tempCount = currentChallenge[1].iteration.Count;
                                for (int index = 0; index < tempCount; index++)
                                {
                                    if (currentChallenge[1].iteration[index].currentOption == tempHighlightedObject)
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
                case activeArray.Canvas_Array:
                    HighlightSelectedSprite(tempHighlightedObject, false);
                    // Exceptions from the canvas handler are logged instead of propagating to the
                    // caller.
                    try
                    {
                        CanvasHandlerFun();
                    }
                    catch (Exception ex)
                    {
                        Debug.Log("Error Caught at CC" + ex);
                    }
                    break;
            }
        }

    }

    public override bool FunctionForIteration(GameObject tempObject)
    {
        // Returns true when the object should be skipped. Extra options are skipped when hidden,
        // when their collider is off or when CheckColliderSize says so; game options are skipped
        // when clicks are blocked or their collider is off.
        if (tempObject.tag == "ExtraOptionsOS"||tempObject.tag== "ExtraOptionsDD")
        {
            return (!tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject));
        }
        else if (tempObject.tag == "GameOptionsOS"||tempObject.tag== "GameOptionsDD")
        {
            return (!StaticGameValues.CanClickGameOptions || !(tempObject.GetComponent<Collider2D>().isActiveAndEnabled));
        }
        else if (tempObject.tag == "StopButton")
        {
            // The stop button is always available. The host is unavailable before the intro
            // finishes or after the end challenge, and any other tag is unavailable unless it is
            // Avatar, which follows the host rule.
            return false;
        }
        else if (tempObject.tag == "Host")
        {
            return (!isIntrofinished || isEndChallengeCompleted);
        }
        else
        {
            return (tempObject.tag != "Avatar" || (!isIntrofinished || isEndChallengeCompleted));
        }
    }
}
