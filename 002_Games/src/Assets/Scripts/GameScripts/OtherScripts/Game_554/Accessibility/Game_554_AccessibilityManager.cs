/*
 * Drives keyboard navigation for this game on top of KeyboardAccessibilityManagerGenericScript.
 * FunctionForIteration decides by tag which objects return true while cycling.
 * SubmitOptionHighlighted acts on the highlighted object when the player confirms, and
 * InteractWithDDGameObject turns two confirms into a pick-up and a release. tempHighlightedObject,
 * tempIndex and initDrag are shared state, and most branches clear the highlight and set tempIndex
 * to -1. The challenge controller calls ReplaceGameObject when a placed option is swapped for its
 * successor.
 */
using System;
using GameScripts.OtherScripts.Game_554;
using UnityEngine;

namespace Assets.Scripts.GameScripts.OtherScripts.Game_554.Accessibility
{
    public class Game_554_AccessibilityManager : KeyboardAccessibilityManagerGenericScript
    {
        /// <summary>
        /// Updates every IterationReference of currentChallenge[1] so keyboard navigation reaches
        /// the object that takes the old one's slot, then moves the sprite border to the new
        /// object.
        /// </summary>
        public void ReplaceGameObject(GameObject toReplace, GameObject newGameObject)
        {
            foreach (IterationReference iterationReference in currentChallenge[1].iteration)
                iterationReference.ReplaceGameObject(toReplace, newGameObject);
            spriteBorder.UpdateBorder(newGameObject);
            newGameObject.GetComponent<LineRenderer>().enabled = false;
        }

        public override bool FunctionForIteration(GameObject tempObject)
        {
            // For either ExtraOptions tag the result is true when the object is inactive, its
            // Collider2D is not active and enabled, or CheckColliderSize returns true; only an
            // active, clickable, normally sized object gives false.
            if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
                return !tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled ||
                       CheckColliderSize(tempObject);
            if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
            {
                // The GameOptions tags add one more true case: while
                // StaticGameValues.CanClickGameOptions is false, which the challenge controller
                // sets on a wrong drop.
                if (!StaticGameValues.CanClickGameOptions || !tempObject.activeInHierarchy ||
                    !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject))
                    return true;
            }
            else
            {
                // StopButton always gives false; Host and Avatar give true before the intro
                // finishes or once the end challenge is completed; every other tag gives true.
                if (tempObject.tag == "StopButton")
                    return false;
                if (tempObject.tag == "Host")
                    return !isIntrofinished || isEndChallengeCompleted;
                if (tempObject.tag == "Avatar")
                    return !isIntrofinished || isEndChallengeCompleted;
                return true;
            }

            return false;
        }

        protected override void InteractWithDDGameObject()
        {
            // First confirm: a mouse-down followed at once by a mouse-up-as-button. initDrag is
            // set even without an InteractionManager, so the next confirm always takes the release
            // branch.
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
                // Second confirm: releases through OnMouseUp, then clears initDrag, the highlight
                // and tempIndex so navigation restarts with nothing selected.
                if (tempHighlightedObject.GetComponent<InteractionManager>())
                    tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUp();
                initDrag = false;
                UnHighlightSelectedSprite(tempHighlightedObject);
                tempHighlightedObject = null;
                tempIndex = -1;
            }
        }

        protected override void SubmitOptionHighlighted()
        {
            // Unity's overloaded comparison also treats a destroyed highlighted object as null
            // here.
            if (!(tempHighlightedObject != null)) return;
            switch (_activeObjArray)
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
                        // Unlike the other branches, the highlight and the selection are kept.
                        case "StopButton":
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject, false);
                            break;
                        case "ExtraOptionsOS":
                        {
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // FunctionForIteration is rerun so the obstacle's handlers fire only
                            // while it is active, clickable and normally sized, and only when
                            // isAnyColliderObjHasDiffScript is set.
                            if (!FunctionForIteration(tempHighlightedObject) && isAnyColliderObjHasDiffScript)
                            {
                                tempHighlightedObject.GetComponent<Game_554_ObstacleManager>().OnMouseDown();
                                tempHighlightedObject.GetComponent<Game_554_ObstacleManager>().OnMouseUpAsButton();
                            }

                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        }
                        case "ExtraOptionsDD":
                        {
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        }
                        case "GameOptionsDD":
                        {
                            // The touch time is refreshed before the gate. While game options are
                            // locked, an object that is the currentOption of any iteration entry
                            // is ignored and stays selected.
                            UpdateLastTouchTime();
                            if (!StaticGameValues.CanClickGameOptions)
                            {
                                for (var i = 0; i < currentChallenge[1].iteration.Count; i++)
                                    if (currentChallenge[1].iteration[i].currentOption == tempHighlightedObject)
                                        return;
                            }

                            InteractWithDDGameObject();
                            break;
                        }
                        case "GameOptionsOS":
                        {
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // The tap is forwarded only while the Collider2D is active and
                            // enabled; the selection is cleared either way.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }

                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        }
                        case "Anonymous":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                    }

                    break;
                case IterationScript.activeArray.Canvas_Array:
                    HighlightSelectedSprite(tempHighlightedObject, false);
                    // Exceptions from CanvasHandlerFun are logged and do not leave this method.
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
