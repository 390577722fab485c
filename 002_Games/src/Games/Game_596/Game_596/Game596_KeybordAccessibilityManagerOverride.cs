/*
 * Drives the drop-zone photo game from the keyboard by turning submit presses and axis input into
 * the same calls mouse input would make on each object's Game596_InteractionManagerOverride. A
 * submit on a draggable option first arms a drag (press plus click). Axis input then moves the
 * highlighted object within clamped bounds, and a second submit releases it so the usual drop
 * logic runs. Other tags are dispatched to host, stop-button, photo-pick or answer handling, and
 * FunctionForIteration reports per tag whether an object is currently unavailable. Selection state
 * lives in tempHighlightedObject, tempIndex and initDrag, which the submit handlers reset once an
 * action is done.
 */
using UnityEngine;

namespace Games.Game_596.Game_596
{
    public class Game596_KeybordAccessibilityManagerOverride : KeyboardAccessibilityManagerGenericScript
    {
        private Game596_ChallengeControllerOverride _challengeControllerOverride;
        private Game596_InteractionManagerOverride _game596InteractionManager;
        protected override void Awake()
        {
            base.Awake();
            _challengeControllerOverride = FindObjectOfType<Game596_ChallengeControllerOverride>();
            _game596InteractionManager = FindObjectOfType<Game596_InteractionManagerOverride>();
        }
        protected override void InteractWithDDGameObject()
        {
            // initDrag toggles between two submits. The first emulates pressing and clicking the
            // object and scales it to 0.7 like a mouse drag. The second emulates the release, so
            // OnMouseUp places or returns the photo, and then the highlight is cleared.
            if (!initDrag)
            {
                if (tempHighlightedObject.GetComponent<Game596_InteractionManagerOverride>())
                {
                    tempHighlightedObject.GetComponent<Game596_InteractionManagerOverride>().OnMouseDown();
                    tempHighlightedObject.GetComponent<Game596_InteractionManagerOverride>().OnMouseUpAsButton();
                }
                // Set even when the object has no interaction component, so the next submit still
                // takes the release branch.
                initDrag = true;
                tempHighlightedObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            }
            else
            {
                if (tempHighlightedObject.GetComponent<Game596_InteractionManagerOverride>())
                {
                    tempHighlightedObject.GetComponent<Game596_InteractionManagerOverride>().OnMouseUp();
                }
                UnHighlightSelectedSprite(tempHighlightedObject);
                tempHighlightedObject = null;
                initDrag = false;
            }

        }
        protected override void SubmitOptionHighlighted()
        {
            // Nothing highlighted means nothing to submit.
            if (tempHighlightedObject == null)
            {
                return;
            }
            switch (_activeObjArray)
            {
                case activeArray.Option_Array:

                    switch (tempHighlightedObject.tag)
                    {
                        // Host and Avatar are handled the same way; tempIndex -1 and a null
                        // selection leave nothing highlighted afterwards.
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
                        // The stop button stays highlighted and selected after activation, unlike
                        // the other tags.
                        case "StopButton":
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject);
                            break;
                        case "ExtraOptions":
                            tempHighlightedObject.GetComponent<Game596_InteractionManagerOverride>().OnMouseUpAsButton();
                            // The object's LineRenderer is turned off here instead of calling
                            // UnHighlightSelectedSprite.
                            tempHighlightedObject.GetComponent<LineRenderer>().enabled = false;
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "ExtraOptionsOS":
                            // For ExtraOptionsOS the click submits only when exactly two pairs are
                            // recorded; otherwise the call does nothing.
                            tempHighlightedObject.GetComponent<Game596_InteractionManagerOverride>().OnMouseUpAsButton();
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            FunctionForIteration(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "ExtraOptionsDD":
                            // An ExtraOptionsDD object matches neither tag branch of
                            // OnMouseUpAsButton, so only the unhighlight and reset take effect.
                            tempHighlightedObject.GetComponent<Game596_InteractionManagerOverride>().OnMouseUpAsButton();
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            FunctionForIteration(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // Clicks are forwarded only while the option's collider is active,
                            // matching what a mouse could hit.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsDD":
                            UpdateLastTouchTime();
                            // While clicks are blocked, an option listed as a currentOption in
                            // currentChallenge[1]'s iterations is ignored, which needs
                            // currentChallenge to hold at least two entries. Any other option, or
                            // any option while clicks are allowed, toggles the keyboard drag.
                            if (!StaticGameValues.CanClickGameOptions)
                            {
                                for (int i = 0; i < currentChallenge[1].iteration.Count; i++)
                                {
                                    if (currentChallenge[1].iteration[i].currentOption == tempHighlightedObject) return;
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

                case activeArray.Canvas_Array:
                    HighlightSelectedSprite(tempHighlightedObject);
                    // Exceptions from canvas handling are caught and logged, so they do not escape
                    // the submit handler.
                    try
                    {
                        CanvasHandlerFun();
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log("Error Caught at CC" + e);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Per-tag availability test. It returns true when the object is inactive, its collider is
        /// disabled, clicks are blocked, or, for the OS and DD extra buttons, CheckColliderSize
        /// says so. The stop button is never reported, host and avatar are reported before the
        /// intro ends or after the end challenge, and any other tag always is.
        /// </summary>
        public override bool FunctionForIteration(GameObject tempObject)
        {
            if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
            {
                return (!tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject));
            }
            else if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
            {
                return (!StaticGameValues.CanClickGameOptions || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled);
            }
            else if (tempObject.CompareTag("ExtraOptions"))
            {
                return (!StaticGameValues.CanClickGameOptions || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled);
            }
            else if (tempObject.tag == "StopButton")
            {
                return false;
            }
            else if (tempObject.tag == "Host")
            {
                return (!isIntrofinished || isEndChallengeCompleted);
            }
            else if (tempObject.tag == "Avatar")
            {
                return (!isIntrofinished || isEndChallengeCompleted);
            }
            else
            {
                return true;
            }
        }
        protected override void ToCheckObjectDrag()
        {
            // Keyboard movement applies only in drag mode, with a selection, while clicks are
            // allowed.
            if (initDrag && tempHighlightedObject && StaticGameValues.CanClickGameOptions)
            {
                var horizontalInput = Input.GetAxis("Horizontal");
                var verticalInput = Input.GetAxis("Vertical");

                // No axis input returns before UpdateLastTouchTime, so idle frames do not count as
                // activity.
                if (horizontalInput == 0 && verticalInput == 0)
                {
                    return;
                }

                UpdateLastTouchTime();

                // Scaled by dragSpeed and frame time, so the speed per second does not depend on
                // frame rate.
                horizontalInput *= dragSpeed * Time.deltaTime;
                verticalInput *= dragSpeed * Time.deltaTime;

                var movement = new Vector3(horizontalInput, verticalInput, 0);

                var newPosition = tempHighlightedObject.transform.position + movement;

                // Keeps the whole object inside the bounds by insetting each limit by half its
                // size; for example, minX -5, maxX 5 and objectHalfWidth 1 give x in [-4, 4].
                newPosition.x = Mathf.Clamp(newPosition.x, minX + objectHalfWidth, maxX - objectHalfWidth);
                newPosition.y = Mathf.Clamp(newPosition.y, minY + objectHalfHeight, maxY - objectHalfHeight);

                tempHighlightedObject.transform.position = newPosition;
            }
        }
    }
}
