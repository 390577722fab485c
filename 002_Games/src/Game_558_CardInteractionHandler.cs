/*
 * Forwards a tap on a card to the shared card manager. On release it records the touch time,
 * lowers background audio and stops the answer wait. Then, outside drag-drop games and only after
 * the question has finished, it passes the card and its id on, unless that option was already
 * tapped or the challenge is complete.
 */
using UnityEngine;

public class Game_558_CardInteractionHandler : InteractionManager
{
    private Game_558_ChallengeController _challengeController;
    private Game_558_Cards_InteractionManager _interactionManager;
    [SerializeField] private int id;

    public bool isAnswerd;

    private void OnEnable()
    {
        if (_challengeController == null)
        {
            _challengeController = FindObjectOfType<Game_558_ChallengeController>();
        }
        if (_interactionManager == null)
        {
            _interactionManager = FindObjectOfType<Game_558_Cards_InteractionManager>();
        }
    }

    public override void OnMouseUpAsButton()
    {
        StaticGameValues.LastTouchTime = Time.time;
        audioManagerInstance.ManageBgAudioDown();
        challengeControllerInstance.CanStartWaitForAnswer = false;
        if (gameObject.activeInHierarchy && gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop)
        {
            if (!_challengeController.questionFinished)
            {
                return;
            }
            // Challenge ids are 1-based, hence the minus one, and sequanceId indexes that
            // challenge's options.
            if (!challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequanceId].TappedOnce && !StaticGameValues.IsChallengeCompleted)
            {
                _challengeController.setWrongAnsCount(0);
                _interactionManager.OnCardClick(this.gameObject, id);
            }
        }
    }
}
