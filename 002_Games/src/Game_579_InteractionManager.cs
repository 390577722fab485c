/*
 * Handles mouse input on one option, either as a tap or as a drag and drop chosen by optionType.
 * Taps go to the challenge controller's CheckForCorrectAnswer. A drag runs from OnMouseDown
 * through OnMouseDrag to OnMouseUp, with shouldMove holding the drag state between them, and ends
 * in CheckForDDCorrectAnswer or a return to the start position. These handlers refresh
 * LastTouchTime, which the controller's Update uses for prompts and timeouts. The umbrella gets
 * special care because its grandparent Animator is switched off during a drag.
 */
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using System;
using UnityEngine;

public class Game_579_InteractionManager : InteractionManager
{
    [SerializeField]
    private OptionType optionType;

    private Game_579_ChallengeController game_579_ChallengeController;
    public override void Awake()
    {
        base.Awake();
        // The concrete controller is located so OnMouseUp can compare the dragged object with its
        // Umbrella.
        game_579_ChallengeController = FindObjectOfType<Game_579_ChallengeController>();
    }
    public override void OnMouseDown()
    {
        StaticGameValues.LastTouchTime = Time.time;

        // The touch time is refreshed before this check, so even a blocked press delays the idle
        // prompt.
        if (!StaticGameValues.CanClickGameOptions || optionType != OptionType.DragDrop)
        {
            return;
        }

        if (!shouldMove)
        {
            shouldMove = true;
            audioManagerInstance.PlayPickUpAndDropAudio(sequanceId);
            challengeControllerInstance.TutHandSwitch(false);
            effectManagerInstance.SetLayerOfOption(gameObject);
            effectManagerInstance.GetTransformValueOfOption(gameObject);

            // The grandparent's Animator is disabled so it cannot override the position while the
            // object follows the mouse.
            if (gameObject.transform.parent.parent.GetComponent<Animator>() != null)
            {
                gameObject.transform.parent.parent.GetComponent<Animator>().enabled = false;
            }

            // The offset keeps the grab point under the cursor. Grabbing 0.2 units right of centre
            // keeps the object 0.2 units left of the cursor.
            offsetX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - transform.position.x;
            offsetY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y - transform.position.y;
        }
    }

    public override void OnMouseDrag()
    {
        if (!StaticGameValues.CanClickGameOptions || optionType != OptionType.DragDrop)
        {
            return;
        }

        if (shouldMove)
        {
            StaticGameValues.LastTouchTime = Time.time;
            Vector2 curPos = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
            // z is kept so the object's draw depth does not change during the drag.
            transform.position = new Vector3(curPos.x - offsetX, curPos.y - offsetY, transform.position.z);
        }
    }
    public override void OnMouseUp()
    {
        // A drag that was started before input got locked is still ended, without an answer check.
        if (!StaticGameValues.CanClickGameOptions && shouldMove && optionType == OptionType.DragDrop)
        {
            // Only the umbrella's Animator is turned back on at release, even though a press
            // disables it for any option.
            if (gameObject == game_579_ChallengeController.Umbrella && gameObject.transform.parent.parent.GetComponent<Animator>() != null)
            {
                gameObject.transform.parent.parent.GetComponent<Animator>().enabled = true;
            }
            shouldMove = false;
            return;
        }

        if (!StaticGameValues.CanClickGameOptions || !shouldMove || optionType != OptionType.DragDrop)
        {
            return;
        }
        StaticGameValues.LastTouchTime = Time.time;
        // Pre-check state is set before the drop is judged or returned.
        challengeControllerInstance.SetVariablesBeforeAnswerCheck();

        if (collidingObj != null)
        {
            challengeControllerInstance.CheckForDDCorrectAnswer(this.gameObject, collidingObj, sequanceId);
        }
        else
        {
            //move the object
            challengeControllerInstance.MoveObjToAPosition(effectManagerInstance.InitialObjPos, gameObject, true);
        }

        // Re-enabled after the drop is handled, so the animation resumes from wherever the drop
        // left the umbrella.
        if (gameObject == game_579_ChallengeController.Umbrella)
        {
            if (gameObject.transform.parent.parent.GetComponent<Animator>() != null)
            {
                gameObject.transform.parent.parent.GetComponent<Animator>().enabled = true;
            }
        }

        shouldMove = false;
    }

    public override void OnMouseUpAsButton()
    {
        StaticGameValues.LastTouchTime = Time.time;

        if (!gameObject.activeInHierarchy || !StaticGameValues.CanClickGameOptions || optionType == OptionType.DragDrop)
        {
            return;
        }
        // A tap counts only on an option not already marked tapped while the challenge is still
        // open.
        if (!challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequanceId].TappedOnce
            && !StaticGameValues.IsChallengeCompleted)
        {
            if (effectManagerInstance.IsMouseOverEffect)
            {
                StartCoroutine(VisualEffetManager.MouseOverEffect(gameObject));
            }

            challengeControllerInstance.CheckForCorrectAnswer(sequanceId);
        }
    }


    /// <summary>
    /// Moves this object to the world origin, then runs the release logic to end any drag in
    /// progress.
    /// </summary>
    public async void ResetUmbrellaPosition()
    {
        this.gameObject.transform.position = Vector3.zero;
        OnMouseUp();
        await WaitForSecondAsync(0.5f);
    }

    /// <summary>
    /// With ignoreTimeScale false the delay follows Time.timeScale, so it lengthens when the game
    /// is slowed and does not end while the game is paused.
    /// </summary>
    private async Task WaitForSecondAsync(float waitValue)
    {
        await UniTask.Delay(TimeSpan.FromSeconds(waitValue), ignoreTimeScale: false);
    }

    enum OptionType
    {
        OptionSelection, DragDrop
    }
}
