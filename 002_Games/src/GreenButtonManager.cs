/*
 * Handles clicks on a green button option in game 626. The click is ignored when the object is
 * inactive, when options cannot be clicked, when the game type is drag-drop, when the option was
 * already tapped, or when the challenge is complete. Otherwise the controller runs
 * AfterGreenButtonClick first and then judges the answer for this option's sequanceId.
 */
using UnityEngine;

public class GreenButtonManager : InteractionManager
{
    private Game_626_ChallengeController game_626_ControllerInstance;

    public override void Awake()
    {
        base.Awake();
        game_626_ControllerInstance = FindObjectOfType<Game_626_ChallengeController>();
    }

    public override void OnMouseUpAsButton()
    {
        StaticGameValues.LastTouchTime = Time.time;
        if (!this.gameObject.activeInHierarchy || !StaticGameValues.CanClickGameOptions || gameControllerInstance.GameData.GameType == GameData.GameCategory.DragDrop)
            return;
        if (!challengeControllerInstance.ChallengeInfoHolder[(gameControllerInstance.CurrentChallengeId - 1)].OptionInfoHolder[sequanceId].TappedOnce && !StaticGameValues.IsChallengeCompleted)
        {
            if (effectManagerInstance.IsMouseOverEffect)
                StartCoroutine(VisualEffetManager.MouseOverEffect(this.gameObject));
            
            game_626_ControllerInstance.AfterGreenButtonClick();

            game_626_ControllerInstance.CheckForCorrectAnswer(sequanceId);
        }
    }
}
