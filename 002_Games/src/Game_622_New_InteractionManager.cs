/*
 * Drives one option in a challenge, and interactioObjType chooses how it behaves: OptionDD options
 * are picked up, dragged and dropped, while OptionOs options and the greenButton respond only to a
 * tap. On a drop, the object overlapping the option decides the outcome: either the challenge
 * controller checks the placement, or the option returns to the position and scale recorded in
 * Awake. The 2D trigger callbacks keep collidingObj current, and shouldMove holds the pickup state
 * from press to release. All input is ignored while StaticGameValues.CanClickGameOptions is false.
 */
using UnityEngine;
using IgniteAccessibilityOptions.ClosedCaptioning;

public class Game_622_New_InteractionManager : InteractionManager
{
    public enum InteractioObjType
    {
        OptionOs,
        OptionDD,
        greenButton,
    }

   
    public InteractioObjType interactioObjType = InteractioObjType.OptionOs;

    /// <summary>
    /// Set by a tap on an OptionOs option and cleared each time the controller raises its
    /// start-challenge event.
    /// </summary>
    public bool isObjectClicked = false;

    /// <summary>
    /// Captured once in Awake; a drop that lands on no target sends the option back to these
    /// values.
    /// </summary>
    public Vector3 ObjInitailPos, ObjInitialScale;

    Game_622_New_ChallenegeController game_622_ChallenegeController;


    public override void Awake()
    {
        base.Awake();
        game_622_ChallenegeController = FindObjectOfType<Game_622_New_ChallenegeController>();
        // Each option subscribes here, so every option clears isObjectClicked when a new challenge
        // starts.
        game_622_ChallenegeController.Game_622_onstartChallenege += OnstartChallenegFuncall;
        ObjInitailPos = gameObject.transform.position;
        ObjInitialScale = gameObject.transform.localScale;
    }

    protected override void OnTriggerStay2D(Collider2D collision)
    {
        // Other options tagged GameOptions are ignored, so overlapping a sibling option never
        // counts as a drop target.
        if (collision.gameObject.tag != "GameOptions")
        {
            collidingObj = collision.gameObject;
        }
    }

    protected override void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving a sibling option does not clear a target found earlier.
        if (collision.gameObject.tag != "GameOptions")
        {
            collidingObj = null;
        }
    }

    public void OnstartChallenegFuncall()
    {
        isObjectClicked = false;
    }


    public override void OnMouseDown()
    {
        // Stamped before the checks, so even a blocked press counts as activity.
        StaticGameValues.LastTouchTime = Time.time;
        if (!StaticGameValues.CanClickGameOptions || interactioObjType != InteractioObjType.OptionDD)
            return;

        // The setup runs only on the first press of a pickup; the enlarged scale below is applied
        // on every press.
        if (!shouldMove)
        {
            shouldMove = true;

            audioManagerInstance.PlayPickUpAndDropAudio(sequanceId);
            challengeControllerInstance.TutHandSwitch(false);
            effectManagerInstance.SetLayerOfOption(this.gameObject);
            if (this.gameObject.GetComponent<Animator>() != null)
                this.gameObject.GetComponent<Animator>().enabled = false;
            // The offset keeps the grab point under the pointer: with the pointer at x 2.5 and the
            // option at x 2.0, offsetX is 0.5, so dragging the pointer to x 4.0 puts the option at
            // x 3.5.
            offsetX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - transform.position.x;
            offsetY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y - transform.position.y;
        }
        transform.localScale = new Vector3(1.3f, 1.3f, 1f);
    }

    public override void OnMouseDrag()
    {

        if (!StaticGameValues.CanClickGameOptions || interactioObjType != InteractioObjType.OptionDD)
            return;
        if (shouldMove)
        {
            StaticGameValues.LastTouchTime = Time.time;
            Vector2 dist = Camera.main.ScreenToWorldPoint(new Vector2( Input.mousePosition.x, Input.mousePosition.y));
          
            // Only x and y follow the pointer; z is kept from the current position.
            transform.position = new Vector3(dist.x - offsetX,
                                           dist.y - offsetY,
                                             transform.position.z);
        }



    }

    public override void OnMouseUp()
    {
        // A release without shouldMove had no pickup, so it is ignored.
        if (!StaticGameValues.CanClickGameOptions || !shouldMove || interactioObjType != InteractioObjType.OptionDD)
            return;
        StaticGameValues.LastTouchTime = Time.time;
        challengeControllerInstance.SetVariablesBeforeAnswerCheck();
        
        // A target that is not a sibling option triggers the placement check; with no target, the
        // option returns to its start position and scale.
        if (collidingObj != null && collidingObj.tag != "GameOptions")
        {
            game_622_ChallenegeController.CheckForDDCorrectAnswer(gameObject, collidingObj, sequanceId);
        }
        else
        {
            game_622_ChallenegeController.MoveObjToAPosition(ObjInitailPos, gameObject, true);
            transform.localScale = ObjInitialScale;
        }

        // Runs after either branch, so placement completion is checked on every drop; shouldMove
        // is cleared last.
        game_622_ChallenegeController.CheckAllObjectPlaced();
        shouldMove = false;
    }

    public override void OnMouseUpAsButton()
    {
        StaticGameValues.LastTouchTime = Time.time;
        // OptionDD options are handled by the drag handlers, so taps on them do nothing here.
        if (!gameObject.activeInHierarchy || !StaticGameValues.CanClickGameOptions || interactioObjType == InteractioObjType.OptionDD)
            return;

        // Challenge ids are one-based, hence the -1 index. The green button answers only while its
        // option is not marked TappedOnce and the challenge is not complete, and it passes 0 to
        // the controller.
        if (interactioObjType == InteractioObjType.greenButton && !challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequanceId].TappedOnce && !StaticGameValues.IsChallengeCompleted)
        {

            if (effectManagerInstance.IsMouseOverEffect)
            {

                StartCoroutine(VisualEffetManager.MouseOverEffect(this.gameObject));
            }
            game_622_ChallenegeController.CheckForCorrectAnswerForGreenButton(0);
        }

        if (!challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequanceId].TappedOnce && !game_622_ChallenegeController.ChallengeCompleted && interactioObjType== InteractioObjType.OptionOs)
        {
            // Once three or more wrong answers are recorded, further taps on OptionOs options are
            // ignored.
            if (game_622_ChallenegeController.WrongAnsGivenCount >= 3)
                return;

            isObjectClicked = true;
            game_622_ChallenegeController.StopWiggle();
            // The rotation is reset after the wiggle stops, so the option does not stay at the
            // angle the wiggle left it.
            gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            challengeControllerInstance.CheckForCorrectAnswer(sequanceId);   
        }
    }





}
