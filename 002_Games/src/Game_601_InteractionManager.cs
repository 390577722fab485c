using UnityEngine;

/// <summary>
/// It contains functionalities of input customization.
/// </summary>
public class Game_601_InteractionManager : InteractionManager
{
    #region Variables

    /// <summary>
    /// Held apart from the inherited challenge controller because only this 601 type has
    /// MoveObjToAPositionNew, used to send a dropped option back home.
    /// </summary>
    protected Game_601_ChallengeController challengeControllerInstanceNew;

    private bool answerGiven; //private field
    public bool AnswerGiven // public calling of private fields 
    {
        get
        {
            return answerGiven;
        }
        set
        {
            answerGiven = value;
        }
    }
    #endregion

    #region UnityCalls
    /// <summary>
    /// where all variables are initialised
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        challengeControllerInstanceNew = FindObjectOfType<Game_601_ChallengeController>();
    }
    #endregion

    #region Interaction_Functionality
    /// <summary>
    /// function called when mouse button is pressed on any specific gameobject
    /// this function is used to play pop sound and also used to activate game rule 2
    /// i.e. stores default posistion of specific gameobject
    /// </summary>
    public override void OnMouseDown()
    {
        // The touch time is stamped before the guard, so even a blocked press counts as activity
        // for idle timing.
        StaticGameValues.LastTouchTime = Time.time;
        if (!StaticGameValues.CanClickGameOptions || gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop)
        {
            return;
        }

        // shouldMove makes the press a one-shot: a second press during the same drag does not
        // record the start position again or replay the pickup sound.
        if (shouldMove == false)
        {
            shouldMove = true;
            audioManagerInstance.PlayPickUpAndDropAudio(sequanceId);
            challengeControllerInstance.TutHandSwitch(false);

            effectManagerInstance.SetLayerOfOption(gameObject);

            // The start transform is stored here, and OnMouseUp reads it back through
            // InitialObjPos when the option is dropped on nothing.
            effectManagerInstance.GetTransformValueOfOption(gameObject);

            if (gameObject.GetComponent<Animator>() != null)
            {
                // The Animator is switched off so it does not overwrite the position and scale the
                // drag sets each frame.
                gameObject.GetComponent<Animator>().enabled = false;
            }

            // The grab offset is kept so the option does not jump to centre itself under the
            // pointer. For example, a press at x 2.3 on an option at x 2.0 stores 0.3.
            offsetX = (Camera.main.ScreenToWorldPoint(Input.mousePosition).x - gameObject.transform.position.x);
            offsetY = (Camera.main.ScreenToWorldPoint(Input.mousePosition).y - gameObject.transform.position.y);

            // This needs a second child under the option's parent; GetChild(1) throws if that
            // child is missing.
            gameObject.transform.parent.GetChild(1).gameObject.SetActive(true);

            StartCoroutine(effectManagerInstance.ScaleObject(gameObject, 0.1f, 0.7f, 0.7f));
        }
    }

    /// <summary>
    /// function called when mouse button is released against any specific gameobject
    /// this function check both game rule one and two with the help of challengecontroller script
    /// i.e. plays correct answer and incorrect answer sounds, also help in animating particle effect or animation on object along with few on sreen effcts
    /// </summary>
    public override void OnMouseUp()
    {
        // Without shouldMove, a release with no matching press, or one after input was locked
        // mid-drag, would be judged as an answer.
        if (!StaticGameValues.CanClickGameOptions || !shouldMove|| gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop)
        {
            // A drag cut short by locked input still ends: the option goes home, input stays locked.
            if (shouldMove && gameControllerInstance.GameData.GameType == GameData.GameCategory.DragDrop)
            {
                challengeControllerInstanceNew.MoveObjToAPositionNew((Vector2)effectManagerInstance.InitialObjPos, gameObject, false);
            }
            shouldMove = false;
            return;
        }

        StaticGameValues.LastTouchTime = Time.time;
        challengeControllerInstance.SetVariablesBeforeAnswerCheck();

        // collidingObj is the target the option was dropped on; with no target the option only
        // goes back to its start and no answer is recorded.
        if (collidingObj != null)
        {
            challengeControllerInstance.CheckForDDCorrectAnswer(gameObject, collidingObj, sequanceId);
        }
        else
        {
            challengeControllerInstanceNew.MoveObjToAPositionNew((Vector2)effectManagerInstance.InitialObjPos, gameObject, true);
        }

        // Reset last, so the next press can start a new drag.
        shouldMove = false;
    }
    #endregion
}
