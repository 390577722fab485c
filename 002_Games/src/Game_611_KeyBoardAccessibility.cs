/*
 * Decides which highlighted objects keyboard navigation may act on, and carries out a submit on
 * the highlighted one. FunctionForIteration maps an object's tag to a flag that is true when the
 * object should not be used now, for instance while game options cannot be clicked or before the
 * intro ends. SubmitOptionHighlighted reads the same flag before forwarding a submit on an extra
 * option to the shell's click handler. Submitting usually unhighlights the object and clears
 * tempIndex and tempHighlightedObject, while the stop button keeps its highlight.
 */
using UnityEngine;
using System;

public class Game_611_KeyBoardAccessibility : KeyboardAccessibilityManagerGenericScript
{
    /// <summary>
    /// Any tag not listed returns true, so only the seven named tags can ever be reported as
    /// usable; "Anonymous" objects, for example, always count as unusable here.
    /// </summary>
    public override bool FunctionForIteration(GameObject tempObject)
    {
        if (tempObject.tag == "ExtraOptionsOS" ||
            tempObject.tag == "ExtraOptionsDD")
        {
            // The short-circuit order matters: the collider is only looked up once the object is
            // known to be active in the hierarchy.
            return (!tempObject.activeInHierarchy || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled
                || !StaticGameValues.CanClickGameOptions);
        }
        else if (tempObject.tag == "GameOptionsOS" ||
            tempObject.tag == "GameOptionsDD")
        {
            // Unlike extra options, game options are not checked for being active in the
            // hierarchy, only for clickability and an enabled collider.
            return (!StaticGameValues.CanClickGameOptions || !tempObject.GetComponent<Collider2D>().isActiveAndEnabled);
        }
        //new moved stop button, host and avatar
        else if (tempObject.tag == "StopButton")
        {
            // The stop button is never reported as unusable.
            return false;
        }
        else if (tempObject.tag == "Host")
        {
            // Host and avatar are usable only in the window after the intro has finished and
            // before the end challenge completes.
            return (!isIntrofinished) || isEndChallengeCompleted;
        }
        else if (tempObject.tag == "Avatar")
        {
            return (!isIntrofinished) || isEndChallengeCompleted;
        }
        else
        {
            return true;
        }
    }

    protected override void SubmitOptionHighlighted()
    {
        if (tempHighlightedObject != null)
        {
            // Only Option_Array and Canvas_Array are handled; any other active array value makes
            // the submit do nothing.
            switch (_activeObjArray)
            {
                case IterationScript.activeArray.Option_Array:
                    //check the highlted tag on which  i will highlight the sprite
                    switch (tempHighlightedObject.tag)
                    {
                        // Host and avatar both trigger the same host selection, then drop the
                        // highlight so nothing stays selected.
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
                        // The stop button keeps its highlight and tempIndex, so a second submit
                        // acts on it again.
                        case "StopButton":
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject);
                            break;

                        case "ExtraOptionsOS":
                        {
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // A false flag means usable; the click is then forwarded to the shell,
                            // which starts or stops its wiggle.
                            if (!FunctionForIteration(tempHighlightedObject) && isAnyColliderObjHasDiffScript)
                            {
                                tempHighlightedObject.GetComponent<Game_611_wiggleShells>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        }
                        // A drag-drop extra option gets no action here; only the highlight is
                        // cleared.
                        case "ExtraOptionsDD":
                        {
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        }

                        case "GameOptionsOS":
                        {
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            // The click is forwarded only while the collider is active and
                            // enabled; otherwise the object is just unhighlighted.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        }
                        case "GameOptionsDD":
                        {
                            // While options cannot be clicked, an object listed in
                            // currentChallenge[1].iteration returns early, leaving it highlighted
                            // and not dragged; any other object goes on to
                            // InteractWithDDGameObject.
                            UpdateLastTouchTime();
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
                        }
                        case "Anonymous":
                        {
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        }
                    }
                    break;
                case IterationScript.activeArray.Canvas_Array:
                    HighlightSelectedSprite(tempHighlightedObject);
                    // Exceptions from the canvas handler are logged rather than thrown, so a
                    // failing canvas action does not escape the submit.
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
}
