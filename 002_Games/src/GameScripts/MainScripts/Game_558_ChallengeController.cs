using System.Linq;
using UnityEngine;

/// <summary>
/// Game 558: each round's question asks the child to pick a card, and the card picked (any card
/// not answered yet, Game_558_Cards_InteractionManager) makes its challenge current and plays its
/// prompt; the prompt's end sets up and shows that challenge's options. Once a challenge is over
/// its card stays answered, and the game moves on by the number of cards answered, not by the
/// picked id, so the end comes after the last card whatever the order of picking.
/// </summary>
public class Game_558_ChallengeController : ChallengeController
{
    /// <summary>The round's question has played, so cards take taps.</summary>
    public bool questionFinished;
    private Game_558_Cards_InteractionManager cardsInteractionManager;

    public override void Awake()
    {
        base.Awake();
        cardsInteractionManager = FindObjectOfType<Game_558_Cards_InteractionManager>();
    }

    public override void StartChallenge()
    {
        questionFinished = false;
        base.StartChallenge();
    }

    public override void QuestionFinished()
    {
        base.QuestionFinished();
        questionFinished = true;
    }

    /// <summary>The picked card's prompt is over: its challenge's options are set up and shown.</summary>
    public override void PromptFinished()
    {
        CallInitNextChallengeDelegate();
        base.PromptFinished();
    }

    // The base hands the challenge on after the 0.8 s wait that this call returns at.
    public override void CorrectAnswerFinished()
    {
        bool isChallengeOver = correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge;
        base.CorrectAnswerFinished();
        if (isChallengeOver && !uniGameControllerInstance.GameData.IsSpecialAnimAfterChallenge)
            EndCardChallenge();
    }

    public override void IncorrectAnswerFinished()
    {
        if (challengeCompleted)
            EndCardChallenge();
        base.IncorrectAnswerFinished();
    }

    public override void SkipAnimFinished()
    {
        EndCardChallenge();
        base.SkipAnimFinished();
    }

    /// <summary>Another card was picked: its challenge starts with no wrong answers.</summary>
    public void setWrongAnsCount(int count)
    {
        wrongAnsGivenCount = count;
    }

    // The picked card is the hidden one not yet answered (picking shows every other card again).
    private void EndCardChallenge()
    {
        foreach (SpriteRenderer card in cardsInteractionManager.cardSprites)
        {
            if (!card.gameObject.activeSelf)
                card.GetComponent<Game_558_CardInteractionHandler>().isAnswerd = true;
        }
        uniGameControllerInstance.CurrentChallengeId = cardsInteractionManager.cardSprites.Count(c => c.GetComponent<Game_558_CardInteractionHandler>().isAnswerd);
    }
}
