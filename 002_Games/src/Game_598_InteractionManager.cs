/*
 * Handles press and release on one drag-and-drop option in this game. A press lifts the option: it
 * raises its layer, saves its transform, scales it and turns off its Animator. A release either
 * passes the option and the object it overlaps to CheckForDDCorrectAnswer or sends it back to its
 * start position. AnswerGiven, set by the controller, records whether this option already filled a
 * slot.
 */
using UnityEngine;

public class Game_598_InteractionManager : InteractionManager
{
    #region Private 
    protected Game_598_ChallangeController challengeControllerInstanceNew;
    private bool answerGiven;
    #endregion
    public bool AnswerGiven{
		get{ return answerGiven;}
		set{answerGiven = value;}
	}
    #region Unity Callbacks
    public override void Awake() {
        base.Awake();
        // FindObjectOfType returns the first such controller it finds; this one is used only for
        // MoveObjToAPositionNew.
        challengeControllerInstanceNew = FindObjectOfType<Game_598_ChallangeController>();
    }
    #endregion
    #region Public API
    public override void OnMouseDown()
    {
        // The touch time is stamped even when the press is then ignored.
        StaticGameValues.LastTouchTime = Time.time;
        if (!StaticGameValues.CanClickGameOptions || gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop) {
            return;
        }
        if (!shouldMove) {
            shouldMove = true;
            audioManagerInstance.PlayPickUpAndDropAudio(sequanceId);
            challengeControllerInstance.TutHandSwitch(false);
            effectManagerInstance.SetLayerOfOption(this.gameObject);
            effectManagerInstance.GetTransformValueOfOption(this.gameObject);
            // The Animator stays off for the drag; MoveObjToAPositionNew turns it back on when the
            // option returns.
            if (this.gameObject.GetComponent<Animator>() != null) {
                this.gameObject.GetComponent<Animator>().enabled = false;
            }
            // Offset from the object's position to the pointer, in world units, taken at grab
            // time.
            offsetX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - this.transform.position.x;
            offsetY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y - this.transform.position.y;
            this.gameObject.transform.parent.GetChild(1).gameObject.SetActive(true);
            StartCoroutine(effectManagerInstance.ScaleObject(this.gameObject, 0.1f, 0.7f, 0.7f));
        }
    }
    public override void OnMouseUp()
    {
        // A release is ignored unless a press started a drag.
        if (!StaticGameValues.CanClickGameOptions || !shouldMove || gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop) {
            return;
        }
        StaticGameValues.LastTouchTime = Time.time;
        challengeControllerInstance.SetVariablesBeforeAnswerCheck();
        if (collidingObj != null) {
            challengeControllerInstance.CheckForDDCorrectAnswer(this.gameObject, collidingObj, sequanceId);
        }
        else {
            challengeControllerInstanceNew.MoveObjToAPositionNew(effectManagerInstance.InitialObjPos, this.gameObject, true);
        }
        shouldMove = false;
    }
    #endregion
}
