/*
 * Runs a challenge in which the player picks options and can then tap a book to jump the timeline
 * to a special animation. The controller listens to the static book event while enabled. Book taps
 * count only while canInteractWithBook is true: StartChallenge clears it, and QuestionFinished or
 * IncorrectAnswerFinished set it. CheckForCorrectAnswer scores a tapped option, plays reward or
 * wrong-answer feedback, reports the result and updates the counters that decide completion. A
 * single wiggleCoroutine field tracks the one active wiggle, and each place that stops it also
 * resets the rotation of every option.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;

public class Game_623ChallangeController : ChallengeController
{
	[SerializeField] private RewardController reward;
	[SerializeField] private GameObject avatar;
	/// <summary>
	/// Holds the running wiggle so a new one can stop it first; null means no wiggle is running.
	/// </summary>
	Coroutine wiggleCoroutine;

	private bool canInteractWithBook;
	public bool CanInteractWithBook { get { return canInteractWithBook; } set { canInteractWithBook = value; } }
    #region UnityCallbacks

    protected override void OnEnable()
    {
        base.OnEnable();
        // Subscribing on enable and removing on disable keeps a disabled controller from reacting
        // to book taps through the static event.
        Game_623BookInteraction.bookInteractionDone += BookInteractionDone;
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        Game_623BookInteraction.bookInteractionDone -= BookInteractionDone;
    }

    #endregion

    #region Methods



    public override void StartChallenge()
    {
        base.StartChallenge();
        // The field is cleared without stopping a coroutine, and the book stays locked until the
        // question finishes.
        wiggleCoroutine = null;
        canInteractWithBook = false;
    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // Challenge ids are one-based, hence CurrentChallengeId - 1 as the list index throughout.
        bool isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool shouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer tempOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        ResetInactivity();
        SetVariablesBeforeAnswerCheck();

        // Stopping a wiggle partway could leave an option rotated, so every option is set back to
        // the identity rotation.
        if (wiggleCoroutine != null)
        {
            StopCoroutine(wiggleCoroutine);
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.rotation = Quaternion.identity;
            }

            wiggleCoroutine = null;
        }

        if (isCorrect)
        {
            reward.PlayRewardsWithAsync(tempOption.InteractionObject.transform.position);
            uniGameControllerInstance.SwitchAvatar(true);
            avatar?.GetComponent<AvatarController>()?.PlayAnimation("AvatarSittingCleb");
            
			// With a first-opportunity tutorial, challenge 1 is not reported and later ones shift
			// down, so challenge 3 is reported as 2. Option numbers are sent one-based: itemSeqId
			// 0 is sent as "1".
			if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
			{
				if (uniGameControllerInstance.CurrentChallengeId != 1)
					QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
			}
			else
				QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());

			// When options may be touched repeatedly, the correct option is marked as tapped.
			if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            correctAnsGivenForCurrentChallenge++;

            // Completion needs the configured number of correct taps. With 2 required, the first
            // correct answer leaves the count at 1, and the second completes the challenge, turns
            // option colliders off and clears TappedOnce.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // A challenge counts as successful only when it finishes without any wrong answer, and
            // never for the tutorial challenge.
            if (!wrongSelectedOnce && challengeCompleted && (uniGameControllerInstance.GameData.IsFirstOppTutorial == false || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))
                uniGameControllerInstance.SuccessfullCompleteChallenges++;


        }
        else
        {
            WiggleOption(itemSeqId);
            // In the EntryExit experience, a wrong answer still ends the challenge, with the
            // positive audio and a celebration animation.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {
                uniGameControllerInstance.SwitchAvatar(false);
                audioManagerInstance?.PlaySfxAudios(false);
            }


			if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
			{
				if (uniGameControllerInstance.CurrentChallengeId != 1)
					QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (itemSeqId + 1).ToString());
			}
			else
				QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());

			// Clearing TappedOnce lets a wrong option be tapped again.
			if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;

            // Wrong options fade only when the global flag allows it and the experience is not
            // EntryExit.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(tempOption, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }
            // Every experience except GuidedPractice counts the wrong answer; GuidedPractice
            // counts it only when the challenge data sets IncorrectAnswerHasPenlty. Setting
            // wrongSelectedOnce also blocks the success count above.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }


        // Option visibility and the shared selection handling run for both outcomes.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, isCorrect);
    }


    public override void QuestionFinished()
    {
        base.QuestionFinished();
        // Both the end of the question and the end of a wrong-answer sequence unlock the book.
        canInteractWithBook = true;
    }


    public override void IncorrectAnswerFinished()
    {
        canInteractWithBook = true;
        base.IncorrectAnswerFinished();
    }


    public override void PromptFinished()
    {
        // Hands control to the player: background audio goes up, the timeline pauses and clicks
        // are enabled. The answer start time and LastTouchTime are both stamped with the current
        // time.
        audioManagerInstance.ManageBgAudioUp();
        uniGameControllerInstance.SwitchAvatar(true);
        timeLineControllerInstance.Pause();
		StaticGameValues.CanClickGameOptions = true;
        canStartWaitForAnswer = true;
        StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;

        uniGameControllerInstance.CallOnInactivityStartDelegate(true);
    }

    /// <summary>
    /// Declared async void, so callers cannot await it. When ShouldAllOptionsFadeInSkip is set,
    /// every option is faded with speed 0.75 toward 0; the method then waits 0.8 s before calling
    /// SkipAnimFinished.
    /// </summary>
    public override async void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
                FadeOutOptionSprites(tempData, 0.75f, 0f);
        }
        await WaitForSecondAsync(0.8f);
        SkipAnimFinished();
    }
    #endregion


    #region New Methods


    public void BookInteractionDone()
    {
        // Ignored until canInteractWithBook is set. Otherwise it passes false to the inactivity
        // delegate, jumps the timeline to the challenge's ChallengeSpecialAnimTime and stops
        // waiting for an answer.
        if (canInteractWithBook)
        {
            uniGameControllerInstance.CallOnInactivityStartDelegate(false);
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallengeSpecialAnimTime);
            canStartWaitForAnswer = false;
        }
    }

    public void FadeInAllOptions()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            FadeInOptionSprites(tempData);
        }
    }

    public void WiggleOption(int optionIndex)
    {
        // Any running wiggle is stopped and all rotations are reset first, so only the most
        // recently tapped option wiggles.
        if (wiggleCoroutine != null)
        {
            StopCoroutine(wiggleCoroutine);
            for (int k = 0; k < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; k++)
            {
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[k].InteractionObject.transform.rotation = Quaternion.identity;
            }

            wiggleCoroutine = null;
        }
        OptionDataContainer tempOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[optionIndex];
        wiggleCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(tempOption.InteractionObject.transform, 0.4f, 2, false));
    }

    public void ResetInactivity()
    {
        // Calls the inactivity delegate with true, the same value PromptFinished uses;
        // BookInteractionDone passes false.
        uniGameControllerInstance.CallOnInactivityStartDelegate(true);
    }
    #endregion
}
