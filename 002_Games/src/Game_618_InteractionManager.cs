/*
 * Routes a click on an options, frog or hat object, chosen in the inspector, to the base option
 * handling, a one-time frog jump with sound, or the controller's PJOut timeline jump.
 */
using UnityEngine;

public class Game_618_InteractionManager : InteractionManager
{
    private Game_618_ChallangeController controller;

    [SerializeField] InteractionObject _interactionObject;

    public override void Awake()
    {
        base.Awake();
        controller = FindObjectOfType<Game_618_ChallangeController>();
    }

    public override void OnMouseUpAsButton()
    {
        if (_interactionObject == InteractionObject.options)
        {
            base.OnMouseUpAsButton();
        }
        else if (_interactionObject == InteractionObject.frog)
        {
            StaticGameValues.LastTouchTime = Time.time;
            audioManagerInstance.PlayAudioClip(controller.FrogJump);
            this.gameObject.GetComponent<Animator>().SetTrigger("ScreenJump");
            // Disabling the collider makes the jump play only once.
            this.gameObject.GetComponent<Collider2D>().enabled = false;
        }
        else if (_interactionObject == InteractionObject.hat)
        {
            // Unlike the frog, the hat does not update LastTouchTime.
            this.GetComponent<Collider2D>().enabled = false;
            controller.PJOut();
        }
    }

    public enum InteractionObject
    {
        options,
        frog,
        hat
    }
}
