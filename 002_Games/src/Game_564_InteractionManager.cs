/*
 * Turns pointer input on one game option into answer checks, in one of two modes chosen by
 * optionType. A dragDrop option starts a drag on press and follows the pointer while keeping the
 * grab offset. On release it is either judged against the object it was dropped on or animated
 * back to the effect manager's InitialObjPos. Other options react only to a click release, which
 * checks the answer. shouldMove links the three drag handlers, so drag and release do nothing
 * unless a press started the drag.
 */
using UnityEngine;

public class Game_564_InteractionManager : InteractionManager
{
    public enum OptionType
    {
        optionSelection, dragDrop
    }
    public OptionType optionType;

    #region Reference
    Game_564_ChallengeController g564cc;
    #endregion

    #region Unity CallBacks
    public override void Awake()
    {
        base.Awake();
        g564cc = FindObjectOfType<Game_564_ChallengeController>();
    }
    #endregion

    #region Interactions
    public override void OnMouseDown()
    {
        StaticGameValues.LastTouchTime = Time.time;
        if (StaticGameValues.CanClickGameOptions && optionType == OptionType.dragDrop)
        {
            // A second press during a drag is ignored, so the pickup effects do not run again and
            // the stored offsets are not reset.
            if (!shouldMove)
            {
                g564cc.FadeInGreenButton();
                g564cc.greenButton.GetComponent<ObjPulse>().StopPulsing();
                shouldMove = true;

                audioManagerInstance.PlayPickUpAndDropAudio(sequanceId);
                challengeControllerInstance.TutHandSwitch(false);
                effectManagerInstance.SetLayerOfOption(gameObject);
                effectManagerInstance.GetTransformValueOfOption(gameObject);

                if (gameObject.GetComponent<Animator>() != null)
                    gameObject.GetComponent<Animator>().enabled = false;

                // The offset keeps the grab point under the pointer instead of snapping the
                // option's centre to it. For example, with the pointer at x 2.5 and the option at
                // 2.0, offsetX is 0.5, and a drag to 4.0 places the option at 3.5.
                offsetX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - transform.position.x;
                offsetY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y - transform.position.y;
            }
        }
    }

    public override void OnMouseDrag()
    {
        if (StaticGameValues.CanClickGameOptions && optionType == OptionType.dragDrop)
        {
            if (shouldMove)
            {
                StaticGameValues.LastTouchTime = Time.time;
                var curPos = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
                // Only x and y follow the pointer; the option keeps its own z.
                transform.position = new Vector3(curPos.x - offsetX, curPos.y - offsetY, transform.position.z);
            }
        }
    }

    public override void OnMouseUp()
    {
        if (StaticGameValues.CanClickGameOptions && shouldMove && optionType == OptionType.dragDrop)
        {
            StaticGameValues.LastTouchTime = Time.time;
            // A non-null collidingObj means the option was released over another object, and the
            // controller judges that pair. A release over nothing disables option clicks while the
            // option animates back.
            if (collidingObj != null)
            {
                g564cc.CheckForDDCorrectAnswer(gameObject, collidingObj, sequanceId);
            }
            else
            {
                StaticGameValues.CanClickGameOptions = false;
                g564cc.MoveObjToAPosition(effectManagerInstance.InitialObjPos, gameObject, true);
            }
            shouldMove = false;
        }
    }

    public override void OnMouseUpAsButton()
    {
        StaticGameValues.LastTouchTime = Time.time;
        if (gameObject.activeInHierarchy)
        {
            if (StaticGameValues.CanClickGameOptions && optionType != OptionType.dragDrop)
            {
                g564cc.greenButton.GetComponent<ObjPulse>().StopPulsing();
                // Challenge ids count from 1, so challenge 1 reads entry 0. An option already
                // marked TappedOnce, or any tap after the challenge is completed, skips the check.
                if (!challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequanceId].TappedOnce
                    && !StaticGameValues.IsChallengeCompleted)
                {
                    if (effectManagerInstance.IsMouseOverEffect)
                        StartCoroutine(VisualEffetManager.MouseOverEffect(gameObject));

                    g564cc.GreenButtonEffect();
                    g564cc.CheckForCorrectAnswer(sequanceId);
                }
            }
        }
    }
    #endregion
}
