/*
 * Handles dragging the intro item, by mouse or through the keyboard manager's calls. A press
 * starts a vertical-only drag. A release over targetPosition pauses the timeline, jumps to
 * jumpTime[oppNo - 1] and advances oppNo. Any other release snaps the item back and shows the hand
 * hint. oppNo is shared through IntroOppNo, which the challenge controller uses to pick intro
 * sprites.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Threading.Tasks;
using UnityEngine;

public class Game_572_Intro_InteractionManager : InteractionManager
{
    #region PrivateMembers
    [SerializeField] private GameObject targetPosition;
    /// <summary>
    /// One timeline time per intro step, indexed by oppNo - 1.
    /// </summary>
    [SerializeField] private float[] jumpTime;
    [SerializeField] private GameObject parentObj;
    [SerializeField] private GameObject handObject;

    /// <summary>
    /// Starts at 1; both a successful drop and ResetPosition add one.
    /// </summary>
    private int oppNo = 1;

    private Game_572_ChallengeController game_572_ChallengeController;
    #endregion

    #region Properties
    public int IntroOppNo
    {
        get => oppNo;
        set => oppNo = value;
    }
    #endregion

    #region Overriden Functions
    public override void Awake()
    {
        challengeControllerInstance = FindObjectOfType<ChallengeController>();
        gameControllerInstance = FindObjectOfType<GameController>();
        effectManagerInstance = FindObjectOfType<VisualEffetManager>();
        audioManagerInstance = FindObjectOfType<AudioManager>();
        game_572_ChallengeController = FindObjectOfType<Game_572_ChallengeController>();
    }
    protected override void OnTriggerStay2D(Collider2D collision)
    {
        Debug.Log("LOG ::: Trigger enter : " + collision.gameObject);

        // Tracks the object currently overlapped, and is cleared again on exit; the release
        // handler checks it.
        collidingObj = collision.gameObject;
    }
    protected override void OnTriggerExit2D(Collider2D collision)
    {
        Debug.Log("LOG ::: Trigger Exit : " + collision.gameObject);
        collidingObj = null;
    }
    public override void OnMouseDown()
    {
        StaticGameValues.LastTouchTime = Time.time;
        if (!StaticGameValues.CanClickGameOptions)
            return;

        // The shouldMove guard keeps a second press from restarting the drag. The offsets store
        // where the item was grabbed relative to its centre.
        if (!shouldMove)
        {
            Debug.Log("LOG ::: Clicked Obj -  " + gameObject);
            handObject.SetActive(false);
            shouldMove = true;
            challengeControllerInstance.TutHandSwitch(false);
            effectManagerInstance.SetLayerOfOption(gameObject);
            if (gameObject.GetComponent<Animator>() != null)
            {
                gameObject.GetComponent<Animator>().enabled = false;
            }
            offsetX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - transform.position.x;
            offsetY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y - transform.position.y;
        }

    }

    public override void OnMouseDrag()
    {
        if (!StaticGameValues.CanClickGameOptions)
            return;

        if (shouldMove)
        {
            StaticGameValues.LastTouchTime = Time.time;
            Vector2 vector2 = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
            // Only y follows the pointer, so x and z stay fixed.
            transform.position = new Vector3(transform.position.x, vector2.y - offsetY, transform.position.z);
        }
    }
    public override async void OnMouseUp()
    {
        if (!StaticGameValues.CanClickGameOptions || !shouldMove)
            return;

        StaticGameValues.LastTouchTime = Time.time;
        challengeControllerInstance.SetVariablesBeforeAnswerCheck();
     
            
        // The drop succeeds only if the last overlapped object is exactly targetPosition.
        if (collidingObj != null && collidingObj == targetPosition)
        {
            
            game_572_ChallengeController.PauseTimeline();
            // A 0.01 s wait separates the pause from the jump.
            await WaitForSecondAsync(0.01f);
            // For example, oppNo 1 jumps to jumpTime[0], snaps the item to its parent's origin,
            // and becomes 2.
            game_572_ChallengeController.JumpToSpecificTime(jumpTime[oppNo - 1]);
            gameObject.transform.localPosition = Vector3.zero;
            oppNo++;
        }
        else
        {
            //Move back the item to it's returning pos
            handObject.SetActive(true);
            gameObject.transform.localPosition = Vector3.zero;
            // Clicks reopen so that the drag can be tried again.
            StaticGameValues.CanClickGameOptions = true;

        }
        shouldMove = false;
    }
    public override void OnMouseUpAsButton()
    {
        StaticGameValues.LastTouchTime = Time.time;
    }
    #endregion

    #region Functions
    /// <summary>
    /// Ends the current step without a drop: clicks are blocked, the item returns to its parent's
    /// origin, the hint reappears and oppNo advances.
    /// </summary>
    public void ResetPosition()
    {
        shouldMove = false;
        StaticGameValues.CanClickGameOptions = false;
        StaticGameValues.LastTouchTime = Time.time;
        gameObject.transform.localPosition = Vector3.zero;
        handObject.SetActive(true);
        oppNo++;
    }
    /// <summary>
    /// Waits the given seconds via UniTask.Delay, then logs the time.
    /// </summary>
    protected async Task WaitForSecondAsync(float waitValue)
    {
        await UniTask.Delay(TimeSpan.FromSeconds(waitValue));
        Debug.Log(DateTime.Now.ToString() + "|| || Finished waiting.");
    }
    #endregion
}
