/*
 * Handles mouse input for each draggable option and for the green check button of the Game_609
 * challenge. On press, an option records its cursor offset and is lifted; while dragged, it
 * follows the cursor. On release, it either reports the drop to the challenge controller and
 * records its id in DraggedId, or, when it touches no target, removes its id from every answer
 * list and returns to its start. The green button shows the yellow sprite while held and, on a
 * click outside drag-drop games, starts the answer check. All answer state lives in the controller
 * and is changed here through its public properties.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attach this to ever intraction option
/// </summary>
public class Game_609_Intraction_Manager : InteractionManager
{
    private Game_609_Challenge_Controller challangeController;
    [SerializeField]
    private bool optionSelection;
    public override void Awake()
    {
        challangeController = FindObjectOfType<Game_609_Challenge_Controller>();
        base.Awake();
    }
    public override void OnMouseDown()
    {

        // The pressed sprite is set before the input guard, so the button reacts visually even
        // while clicks are blocked.
        if (this.gameObject == challangeController.GreenButton)
        {
            challangeController.GreenButton.GetComponent<SpriteRenderer>().sprite = challangeController.YellowButton;
        }

        StaticGameValues.LastTouchTime = Time.time;
        if (!StaticGameValues.CanClickGameOptions || (gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop && optionSelection))
            return;
        // A drag starts only for objects that are not selection buttons and are not already
        // moving.
        if (!shouldMove && !optionSelection)
        {
            shouldMove = true;
            audioManagerInstance.PlayPickUpAndDropAudio(sequanceId);
            challengeControllerInstance.TutHandSwitch(false);
            effectManagerInstance.SetLayerOfOption(this.gameObject);
            effectManagerInstance.GetTransformValueOfOption(this.gameObject);

            // The Animator stays off while dragging so it cannot override the position;
            // MoveObjToAPosition turns it back on.
            if (this.gameObject.GetComponent<Animator>() != null)
                this.gameObject.GetComponent<Animator>().enabled = false;

            // The offset between cursor and object keeps the grab point, so the object does not
            // jump to the cursor.
            offsetX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - transform.position.x;
            offsetY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y - transform.position.y;
        }
    }



    public override void OnMouseDrag()
    {
        if (!StaticGameValues.CanClickGameOptions || (gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop && optionSelection))
        {
            return;
        }

        if (shouldMove && !optionSelection)
        {
            StaticGameValues.LastTouchTime = Time.time;
            var mousPos = Camera.main.ScreenToWorldPoint((new Vector2(Input.mousePosition.x, Input.mousePosition.y)));
            // Keeps the object's own z, so its draw depth does not change while it is dragged.
            transform.position = new Vector3(mousPos.x - offsetX, mousPos.y - offsetY, transform.position.z);
            Debug.Log("The Position = " + this.gameObject.transform.position);
        }
    }
    public override void OnMouseUp()
    {
        if (this.gameObject == challangeController.GreenButton)
        {
            challangeController.GreenButton.GetComponent<SpriteRenderer>().sprite = challangeController.GreenSprite;
        }
        if (!StaticGameValues.CanClickGameOptions || !shouldMove || (gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop && optionSelection))
            return;
        StaticGameValues.LastTouchTime = Time.time;
        challengeControllerInstance.SetVariablesBeforeAnswerCheck();

        // collidingObj is the target currently touched; when it is non-null, the drop goes to the
        // controller for grading.
        if (collidingObj != null)
        {
            challangeController.CheckForDDCorrectAnswer(this.gameObject, collidingObj, sequanceId);
            bool println = false;
            if (challangeController.DraggedId == null || challangeController.DraggedId.Count < 1)
            {
                challangeController.DraggedId.Add(sequanceId);
            }
            else
            {
                // The same once-only check as for correct ids: the id is added only when the scan
                // reaches the last entry with no match.
                for (int i = 0; i < challangeController.DraggedId.Count; i++)
                {
                    if (challangeController.DraggedId[i] == sequanceId)
                    {
                        break;
                    }
                    else if (challangeController.DraggedId[i] != sequanceId && i == challangeController.DraggedId.Count - 1 && i >= 0)
                    {
                        println = true;
                        break;
                    }
                }
                if (println)
                {
                    challangeController.DraggedId.Add(sequanceId);
                }
            }
        }

        else
        {
            // Dropped off every target: the option no longer counts, so its correct id is removed
            // and the correct count drops with it.
            if (challangeController.CorrectAnsId.Count != 0)
            {
                for (int i = 0; i < challangeController.CorrectAnsId.Count; i++)
                {
                    if (challangeController.CorrectAnsId[i] == sequanceId)
                    {
                        challangeController.CorrectAnsId.RemoveAt(i);
                        challengeControllerInstance.CorrectAnsGivenForCurrentChallenge--;
                    }
                }
            }

            if (challangeController.IncorrectAnsId.Count != 0)
            {
                for (int i = 0; i < challangeController.Targets[gameControllerInstance.CurrentChallengeId - 1].oppObj.Count; i++)
                {
                    for (int j = 0; j < challangeController.IncorrectAnsId.Count; j++)
                    {
                        if (challangeController.IncorrectAnsId[j] == sequanceId)
                        {
                            challangeController.IncorrectAnsId.RemoveAt(j);
                        }
                    }
                }
            }

            if (challangeController.DraggedId.Count != 0)
            {
                for (int j = 0; j < challangeController.DraggedId.Count; j++)
                {
                    if (challangeController.DraggedId[j] == sequanceId)
                    {
                        challangeController.DraggedId.RemoveAt(j);
                    }
                }
            }

            // The option returns to the position stored in oldLocalPos for its sequence id.
            challangeController.MoveObjToAPosition(effectManagerInstance.InitialObjPos, this.gameObject, true, sequanceId);
            challangeController.PlayFittingSound();
        }

        // Runs for every accepted release; for drops on a target, the move callback in
        // CheckForDDCorrectAnswer adds the option back.
        challangeController.DraggedObjects.Remove(this.gameObject);
        shouldMove = false;

    }
    public override void OnMouseUpAsButton()
    {
        if (this.gameObject == challangeController.GreenButton)
        {
            challangeController.GreenButton.GetComponent<SpriteRenderer>().sprite = challangeController.GreenSprite;
        }
        StaticGameValues.LastTouchTime = Time.time;
        // Clicks act here only in game types other than drag-and-drop.
        if (!this.gameObject.activeInHierarchy || gameControllerInstance.GameData.GameType == GameData.GameCategory.DragDrop)
            return;
        // Selection objects stop the button pulse and run the full answer check.
        if (optionSelection)
        {
            challangeController.GreenButton.transform.parent.GetComponent<Animator>().enabled = false;
            StartCoroutine(VisualEffetManager.MouseOverEffect(this.gameObject));
            challangeController.CheckForCorrectAnswer();
        }

    }
}
