/*
 * Handles press, release and click on a drag-and-drop option. A press starts the drag only once,
 * storing the option's layer and transform and its offset from the cursor. On release, an option
 * touching another object goes with that object to the inherited challenge controller for answer
 * checking. Otherwise it is sent back to its stored start position through the game-specific
 * controller found in Awake. Press and release both return early unless options are clickable and
 * the game type is drag-drop, and release also needs a drag in progress.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Game_613_InteractionMnager : InteractionManager
{
    protected Game_613_ChallangeController challengeControllerInstanceNew;
    private bool answerGiven;

    public bool AnswerGiven
    {
        get { return answerGiven; }
        set { answerGiven = value; }
    }

    public override void Awake()
    {
        base.Awake();
        challengeControllerInstanceNew = FindObjectOfType<Game_613_ChallangeController>();

    }
    public override void OnMouseDown()
    {
        // Touch time is recorded even when the press is then ignored.
        StaticGameValues.LastTouchTime = Time.time;
        if (!StaticGameValues.CanClickGameOptions || gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop) return;

        if (!shouldMove)
        {
            shouldMove = true;
            audioManagerInstance.PlayPickUpAndDropAudio(sequanceId);
            challengeControllerInstance.TutHandSwitch(false);
            effectManagerInstance.SetLayerOfOption(gameObject);
            effectManagerInstance.GetTransformValueOfOption(gameObject);
            if (gameObject.GetComponent<Animator>() != null)
            {
                gameObject.GetComponent<Animator>().enabled = false;
            }
            // Each offset is the cursor's world position minus the option's position, e.g. cursor
            // x 2.5 over an option at x 2 gives offsetX 0.5.
            offsetX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - transform.position.x;
            offsetY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y - transform.position.y;
            gameObject.transform.parent.GetChild(1).gameObject.SetActive(true);
            StartCoroutine(effectManagerInstance.ScaleObject(gameObject, 0.1f, 0.7f, 0.7f));
        }
    }
    public override void OnMouseUp()
    {
        if (!StaticGameValues.CanClickGameOptions || !shouldMove || gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop) return;

        StaticGameValues.LastTouchTime = Time.time;
        challengeControllerInstance.SetVariablesBeforeAnswerCheck();
        if (collidingObj != null)
        {
            challengeControllerInstance.CheckForDDCorrectAnswer(gameObject, collidingObj, sequanceId);
        }
        else
        {
            challengeControllerInstanceNew.MoveObjToAPositionNew(effectManagerInstance.InitialObjPos, gameObject, true);
        }
        // Cleared after either branch, so a later release without a new press returns early.
        shouldMove = false;
    }
    public override void OnMouseUpAsButton()
    {
        #region Arrangement
        if (gameObject.CompareTag("ExtraOptionsDD"))
        {
            // Disabling the collider stops Unity mouse events reaching this option before
            // PjJumpTimeCall runs.
            gameObject.GetComponent<Collider2D>().enabled = false;
            challengeControllerInstanceNew.PjJumpTimeCall();
        }
        #endregion

        base.OnMouseUpAsButton();
    }
}
