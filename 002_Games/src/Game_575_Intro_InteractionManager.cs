/*
 * Lets the player drag this intro object vertically onto targetPosition. Each successful drop
 * seeks the challenge timeline to the next intro step and advances a 1-based step counter, while a
 * miss snaps the object back and shows handObject again. Trigger callbacks record the overlapping
 * object, and OnMouseUp compares it with targetPosition at release. The counter is exposed as
 * IntroOppNo and indexes both jumpTime and the challenge controller's intro sprites.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Threading.Tasks;
using UnityEngine;

public class Game_575_Intro_InteractionManager : InteractionManager
{
    [SerializeField] private GameObject targetPosition;
    [SerializeField] private float[] jumpTime;
    [SerializeField] private GameObject parentObj;
    [SerializeField] private GameObject handObject;

    /// <summary>
    /// 1-based intro step, so step n uses jumpTime[n - 1].
    /// </summary>
    private int oppNo = 1;

    private Game_575_ChallengeController game_575_ChallengeController;

    public int IntroOppNo
    {
        get => oppNo;
        set => oppNo = value;
    }

    public override void Awake()
    {
        challengeControllerInstance = FindObjectOfType<ChallengeController>();
        gameControllerInstance = FindObjectOfType<GameController>();
        effectManagerInstance = FindObjectOfType<VisualEffetManager>();
        audioManagerInstance = FindObjectOfType<AudioManager>();
        game_575_ChallengeController = FindObjectOfType<Game_575_ChallengeController>();
    }

    /// <summary>
    /// Overwrites collidingObj while any collider overlaps; leaving any collider clears it, so the
    /// drop test sees only the current overlap.
    /// </summary>
    protected override void OnTriggerStay2D(Collider2D collision)
    {
        collidingObj = collision.gameObject;
    }

    protected override void OnTriggerExit2D(Collider2D collision)
    {
        collidingObj = null;
    }

    public override void OnMouseDown()
    {
        // Recorded before the gate, so even a blocked press counts as activity.
        StaticGameValues.LastTouchTime = Time.time;
        if (!StaticGameValues.CanClickGameOptions)
        {
            return;
        }

        if (!shouldMove)
        {
            handObject.SetActive(false);
            shouldMove = true;
            challengeControllerInstance.TutHandSwitch(false);
            effectManagerInstance.SetLayerOfOption(gameObject);
            if (gameObject.GetComponent<Animator>() != null)
            {
                gameObject.GetComponent<Animator>().enabled = false;
            }

            // The offset between pointer and object stops the object from jumping to the pointer
            // when the drag starts.
            offsetX = (Camera.main.ScreenToWorldPoint(Input.mousePosition).x - transform.position.x);
            offsetY = (Camera.main.ScreenToWorldPoint(Input.mousePosition).y - transform.position.y);
        }
    }

    public override void OnMouseDrag()
    {
        if (!StaticGameValues.CanClickGameOptions)
        {
            return;
        }

        if (shouldMove)
        {
            StaticGameValues.LastTouchTime = Time.time;

            Vector2 mousePos = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
            // Only y follows the pointer: with the object at y 1.0 and a press at 1.3, offsetY is
            // 0.3, so dragging to 2.0 puts the object at 1.7.
            transform.position = new Vector3(transform.position.x, mousePos.y - offsetY, transform.position.z);
        }
    }

    public override async void OnMouseUp()
    {
        if (!StaticGameValues.CanClickGameOptions || !shouldMove)
        {
            return;
        }

        StaticGameValues.LastTouchTime = Time.time;
        challengeControllerInstance.SetVariablesBeforeAnswerCheck();

        if (collidingObj != null && collidingObj == targetPosition)
        {
            game_575_ChallengeController.PauseTimeline();
            await WaitForSecondAsync(0.01f);
            // Step 1 seeks to jumpTime[0] and the counter then becomes 2; a miss leaves the
            // counter unchanged.
            game_575_ChallengeController.JumpToSpecificTime(jumpTime[oppNo - 1]);
            gameObject.transform.localPosition = Vector3.zero;
            oppNo++;
        }
        else
        {
            handObject.SetActive(true);
            gameObject.transform.localPosition = Vector3.zero;
            StaticGameValues.CanClickGameOptions = true;
        }
        shouldMove = false;
    }

    public override void OnMouseUpAsButton()
    {
        StaticGameValues.LastTouchTime = Time.time;
    }

    public void ResetPosition()
    {
        shouldMove = false;
        StaticGameValues.CanClickGameOptions = false;
        gameObject.transform.localPosition = Vector3.zero;
        handObject.SetActive(true);
        // Advances the step just as a successful drop does, but leaves input disabled.
        oppNo++;
    }

    protected async Task WaitForSecondAsync(float waitValue)
    {
        await UniTask.Delay(TimeSpan.FromSeconds(waitValue));
        Debug.Log(DateTime.Now.ToString() + "|| || Finished waiting.");
    }
}
