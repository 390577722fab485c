/*
 * Maps a keyboard submit on the highlighted object to the action a pointer would trigger, choosing
 * first by which array is active and then by the object's tag. Most branches unhighlight the
 * object and clear the selection by setting tempIndex to -1 and tempHighlightedObject to null, so
 * the next navigation starts fresh. The stop button branch re-highlights instead. A drag option
 * keeps its selection between the submit that picks it up and the one that drops it.
 * FunctionForIteration gives the per-tag availability test, and InteractWithDDGameObject turns two
 * submits into a press-and-release pair on the option's InteractionManager.
 */
using UnityEngine;

public class Game_564_KeyboardAccessibilityManager : KeyboardAccessibilityManagerGenericScript
{
    protected override void SubmitOptionHighlighted()
    {
        if (tempHighlightedObject != null)
        {
            switch (_activeObjArray)
            {
                case IterationScript.activeArray.Option_Array:

                    switch (tempHighlightedObject.tag)
                    {
                        // Host and Avatar are handled the same way; both run HostCharacterSelect.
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
                            // The stop button keeps focus: it is highlighted again rather than
                            // cleared, so repeated submits reach it without navigating back.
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
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            FunctionForIteration(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;

                        case "GameOptionsOS":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // A click is simulated only while the option's collider is active,
                            // matching what a pointer could hit. The selection is cleared either
                            // way.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;

                        case "GameOptionsDD":

                            UpdateLastTouchTime();
                            // While option clicks are blocked, an object found among the iteration
                            // entries of currentChallenge[1] makes the submit return early. It
                            // stays highlighted and the drag toggle is skipped. If clicks are
                            // allowed, or the object is not in that list, the toggle runs.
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
                    }
                    break;

                case IterationScript.activeArray.Canvas_Array:

                    HighlightSelectedSprite(tempHighlightedObject, false);
                    // Exceptions from the canvas handler are logged and swallowed, so a failing
                    // canvas action does not escape the submit.
                    try
                    {
                        CanvasHandlerFun();
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log("Error Caught at CC" + e);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Returns false when the object can be used for its tag and true otherwise. Extra options need
    /// to be active, with an enabled collider that passes CheckColliderSize. Game options need
    /// option clicks allowed, an enabled collider and the same size check. Host and Avatar need the
    /// intro finished and the end challenge not completed. The stop button always gives false, and
    /// any other tag gives true.
    /// </summary>
    public override bool FunctionForIteration(GameObject tempObject)
    {
        if (tempObject.tag == "ExtraOptionsOS" || tempObject.tag == "ExtraOptionsDD")
            return !tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject);
        else
        if (tempObject.tag == "GameOptionsOS" || tempObject.tag == "GameOptionsDD")
            return !StaticGameValues.CanClickGameOptions || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled || CheckColliderSize(tempObject);
        else
        if (tempObject.tag == "StopButton")
            return false;
        else
        if (tempObject.tag == "Host")
            return !isIntrofinished || isEndChallengeCompleted;
        else
        if (tempObject.tag == "Avatar")
            return !isIntrofinished || isEndChallengeCompleted;
        return true;
    }

    /// <summary>
    /// The first submit simulates a press and then a click release. For a drag-mode option the
    /// click release does nothing beyond refreshing the touch time, so the press is what starts the
    /// drag. The second submit simulates the release, letting OnMouseUp judge the option or return
    /// it, and then clears the highlight. initDrag carries this state: submit 1 sets it true and
    /// submit 2 sets it back to false, even when the object has no InteractionManager.
    /// </summary>
    protected override void InteractWithDDGameObject()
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

            tempIndex = -1;
            tempHighlightedObject = null;
        }
    }
}
