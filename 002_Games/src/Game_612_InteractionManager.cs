/*
 * Input handler for each fruit, built on InteractionManager. For DragDrop fruits, it drags the
 * fruit while the controller's drag phase is on and reports the drop to CheckForDDCorrectAnswerNew
 * on release. A tap on a clickable fruit starts a wiggle. Each handler stamps
 * StaticGameValues.LastTouchTime (mouse down always, drag and release only while active), which
 * restarts the controller's idle prompt timer.
 */
using UnityEngine;

public class Game_612_InteractionManager : InteractionManager
{

    #region Getter Setter
    public Coroutine WiggleCorputine { get => wiggleCorputine; set => wiggleCorputine = value; }
    #endregion
    [SerializeField] GameTypes GameType;
    Game_612_ChallangeController game_612_ChallangeController;
    Coroutine wiggleCorputine;

    bool isWiggleOn = false;

    protected override void OnTriggerStay2D(Collider2D collision)
    {
        // Keeps the collider this fruit currently overlaps and clears it on exit.
        collidingObj = collision.gameObject;
    }

    protected override void OnTriggerExit2D(Collider2D collision)
    {
        collidingObj = null;
    }

    public override void Awake()
    {
        base.Awake();
        game_612_ChallangeController = FindObjectOfType<Game_612_ChallangeController>();
    }

    public override void OnMouseDown()
    {
        StaticGameValues.LastTouchTime = Time.time;
        if (game_612_ChallangeController.FruitDragInteraction && GameType==GameTypes.DragDrop)
        {
            // shouldMove makes the pick-up setup run once per drag and must be set for drag and
            // release to act.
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
                // The offset between the cursor and the fruit keeps the fruit from jumping so its
                // centre sits under the cursor.
                offsetX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - transform.position.x;
                offsetY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y - transform.position.y;
                // Enlarges the fruit by 20% while it is held. An initial scale of 1 becomes 1.2.
                transform.localScale = new Vector3(effectManagerInstance.InitialObjScale.x + (effectManagerInstance.InitialObjScale.x * 0.2f), effectManagerInstance.InitialObjScale.y + (effectManagerInstance.InitialObjScale.y * 0.2f));
            }
        }
    }

    public override void OnMouseDrag()
    {
        if (game_612_ChallangeController.FruitDragInteraction && GameType == GameTypes.DragDrop)
        {
            if (shouldMove)
            {
                StaticGameValues.LastTouchTime = Time.time;
                Vector2 posValue = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
                // Keeps the original z so the fruit's depth does not change while it is dragged.
                transform.position = new Vector3(posValue.x - offsetX, posValue.y - offsetY, transform.position.z);
            }
        }
    }

    public override void OnMouseUp()
    {
        if (game_612_ChallangeController.FruitDragInteraction && shouldMove && GameType == GameTypes.DragDrop)
        {
            StaticGameValues.LastTouchTime = Time.time;
            // After a drop has been reported, shouldMove is cleared so the next press starts a new
            // pick-up.
            challengeControllerInstance.SetVariablesBeforeAnswerCheck();
            game_612_ChallangeController.CheckForDDCorrectAnswerNew(gameObject);
            shouldMove = false;
        }
    }

    public override void OnMouseUpAsButton()
    {
        StaticGameValues.LastTouchTime = Time.time;
        if (gameObject.activeInHierarchy && StaticGameValues.CanClickGameOptions)
        {
            if (!StaticGameValues.IsChallengeCompleted)
            {
                // isWiggleOn blocks overlapping wiggles. Only FruitWiggleStop clears it, so a
                // fruit wiggles once until it is stopped.
                if (!isWiggleOn)
                {
                    isWiggleOn = true;
                    wiggleCorputine = StartCoroutine(effectManagerInstance.WiggleOption(gameObject.transform, 0.4f, 2, true));
                }
            }
        }
    }

    public void FruitWiggleStop()
    {
        if (wiggleCorputine != null)
        {
            StopCoroutine(wiggleCorputine);
            // Resets the rotation so a wiggle stopped partway does not leave the fruit tilted.
            gameObject.transform.rotation = Quaternion.identity;
            isWiggleOn = false;
        }
    }

    public enum GameTypes
    {
        OptionSelection,
        DragDrop
    }
}
