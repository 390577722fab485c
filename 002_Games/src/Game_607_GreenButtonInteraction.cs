/*
 * Pointer handlers for the green button. Pressing shows a yellow sprite, and releasing hides it. A
 * full click makes the end jump once the end game has started, and otherwise reports the press to
 * the challenge controller while the challenge is still open. The keyboard script calls these same
 * methods.
 */
using UnityEngine;

public class Game_607_GreenButtonInteraction : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _yellowButton;
    protected Game_607ChallangeController challengeControllerInstance;

    public virtual void Awake()
    {
        // The controller is looked up once; the handlers below depend on it.
        challengeControllerInstance = FindObjectOfType<Game_607ChallangeController>();
    }

    public void OnMouseDown()
    {
        if (!this.gameObject.activeInHierarchy || !StaticGameValues.CanClickGameOptions || !challengeControllerInstance.ButtonInteraction)
        {
            return;
        }
        _yellowButton.enabled = true;
    }

    public void OnMouseUp()
    {
        _yellowButton.enabled = false;
    }

    public void OnMouseUpAsButton()
    {
        // The touch time is updated even when the click is then ignored.
        StaticGameValues.LastTouchTime = Time.time;
        if (!this.gameObject.activeInHierarchy || !StaticGameValues.CanClickGameOptions || !challengeControllerInstance.ButtonInteraction)
        {
            return;
        }
        if (challengeControllerInstance.EndGameStarted)
        {
            challengeControllerInstance.PlaySFX();
            challengeControllerInstance.EndGreenButtonJump();
            return;
        }
        if (!StaticGameValues.IsChallengeCompleted && !challengeControllerInstance.ChallengeCompleted)
        {
            challengeControllerInstance.GreenButtonClicked();
        }
    }
}
