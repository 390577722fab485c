/*
 * Handles a keyboard "submit" on the highlighted option. It branches first on which array is
 * active, then on the highlighted object's tag. Most tags unhighlight the object, run its action,
 * and reset tempIndex to -1 and tempHighlightedObject to null, so the next navigation starts with
 * nothing selected. The stop button, the ExtraOptionsOS fallback and the canvas branch keep the
 * object highlighted instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.Timeline;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
using UnityEngine.Events;

public class Game_605_KeyboardAccessibility : KeyboardAccessibilityManagerGenericScript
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
                        // Host and Avatar share one action, HostCharacterSelect, and both clear
                        // the selection afterwards.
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
                        // The stop button is highlighted again after its action and the index is
                        // kept, so focus stays on it for repeated presses.
                        case "StopButton":
                            StopButtonSelect();
                            HighlightSelectedSprite(tempHighlightedObject,false);
                            break;

                        case "ExtraOptionsOS":
                            // The counting object's own click handler is called directly only when
                            // FunctionForIteration returns false and isAnyColliderObjHasDiffScript
                            // is set. The highlight is left as it was in both cases.
                            if (FunctionForIteration(tempHighlightedObject) == false && isAnyColliderObjHasDiffScript)
                            {
                                tempHighlightedObject.GetComponent<Game_605_CountingObject_InteractionManager>().OnMouseUpAsButton();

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
                            // The click fires only while the object's 2D collider is active and
                            // enabled. A disabled option is still unhighlighted and the selection
                            // is reset.
                            if (tempHighlightedObject.GetComponent<Collider2D>().isActiveAndEnabled)
                            {
                                tempHighlightedObject.GetComponent<InteractionManager>().OnMouseUpAsButton();
                            }
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;
                        case "GameOptionsDD":
                            // The last touch time is updated before the click-permission check, so
                            // even a blocked press counts as activity.
                            UpdateLastTouchTime();
                            // While game options are not clickable, submitting any object listed
                            // in currentChallenge[1]'s iteration returns early with the highlight
                            // untouched. Other objects still reach InteractWithDDGameObject.
                            if (!StaticGameValues.CanClickGameOptions){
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
                        // Anonymous objects have no action; submitting one only clears the
                        // highlight.
                        case "Anonymous":
                            UnHighlightSelectedSprite(tempHighlightedObject);
                            tempIndex = -1;
                            tempHighlightedObject = null;
                            break;

                    }
                    break;
                case IterationScript.activeArray.Canvas_Array:
                    
                        HighlightSelectedSprite(tempHighlightedObject, false);
                                                 // Exceptions from CanvasHandlerFun are logged and
                                                 // swallowed, so a failing canvas handler does not
                                                 // end this key handling.
                                                 try
                        {
                            CanvasHandlerFun();
                        }
                        catch (System.Exception e)
                        {
                            Debug.Log("Error Caught at CC"+e);
                        }
                    break;
            }
        }
    }
}
