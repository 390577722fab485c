/*
 * Runs each challenge of a tap-to-answer game that is driven by a timeline. StartChallenge locks
 * input and sets the character's mouth. UpdateInteractionOptionData loads the option sprites with
 * their colliders off, and AcceptAnswers turns them on later. A tap reaches CheckForCorrectAnswer,
 * which scores and reports the option and updates counters shared with the base class. It then
 * hands off to CheckAnswer_OptionSelection, which either skips the challenge after three penalised
 * wrong answers or jumps the timeline to that option's clip. CorrectAnswerFinished then reopens
 * input for more answers or ends the challenge.
 */
using Cysharp.Threading.Tasks;
using System;
using UnityEngine;
using UnityEngine.U2D.Animation;

public class Game_602_ChallengeController : ChallengeController
{

    /// <summary>
    /// Parent whose child sprites MiddleClockOnOff shows or fades; every child needs a
    /// SpriteRenderer.
    /// </summary>
    [SerializeField]
    private GameObject middleClock;
    [SerializeField] private RewardController rewardController;
	[SerializeField] private CharacterAnimator characterAnimator;
	/// <summary>
	/// One resolver per challenge, picked by CurrentChallengeId - 1, so the array needs at least as
	/// many entries as there are challenges.
	/// </summary>
	[SerializeField] private SpriteResolver[] mouthSpriteResolvers;


    /// <summary>
    /// Found once in Awake and may be null; each use checks for null before resetting the keyboard
    /// highlight.
    /// </summary>
    private Game_602_KeyboardAccessibility game_602_KeyboardAccessibility;

	public override void Awake()
    {
        base.Awake();
		game_602_KeyboardAccessibility = FindObjectOfType<Game_602_KeyboardAccessibility>();

    }
	public override void StartChallenge()
	{
        base.StartChallenge();
		// Challenge 1 uses resolver 0 and challenge 3 uses resolver 2.
		characterAnimator.ChangeMouthSprite(mouthSpriteResolvers[uniGameControllerInstance.CurrentChallengeId - 1]);
		characterAnimator.IsHandGestureRequired = false;
		// Option clicks and the answer wait stay off after the base start; AcceptAnswers turns
		// clicks back on.
		StaticGameValues.CanClickGameOptions = false;
		canStartWaitForAnswer= false;
	}

	public override void UpdateInteractionOptionData()
	{
			// Walks the current challenge's options in list order. An option with a non-negative
			// id gets its list index as SequanceId, which is the index CheckForCorrectAnswer later
			// receives. A set sprite replaces the renderer's sprite, and any collider stays off
			// until AcceptAnswers.
			for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder.Count; i++)
			{
				var option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[i];

				if (option.InteractionOptionData.OptionId >= 0)
				{
					option.InteractionObject.GetComponent<InteractionManager>().SequanceId = i;
				}

				if (option.InteractionOptionData.OptionSprite != null)
				{
					option.InteractionObject.GetComponent<SpriteRenderer>().sprite = option.InteractionOptionData.OptionSprite;
				}

				if (option.InteractionObject.GetComponent<Collider2D>() != null)
				{
					option.InteractionObject.GetComponent<Collider2D>().enabled = false;
				}
			}
	}

	public override void CheckForCorrectAnswer(int itemSeqId)
	{
		// itemSeqId is the list index assigned in UpdateInteractionOptionData; the option's flags
		// are read before any state changes.
		bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
		bool tempShouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;

		OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

		SetVariablesBeforeAnswerCheck();

		if (tempIsCorrect)
		{
            uniGameControllerInstance.SwitchAvatar(true);
            rewardController.PlayRewardsWithAsync(optionDataContainer.InteractionObject.transform.position);

			// In a first-opportunity tutorial, challenge 1 is never reported and later ids shift
			// down by one, so challenge 3 reports as 2. Option numbers are sent 1-based, so index
			// 0 goes out as "1".
			if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
			{
				if (uniGameControllerInstance.CurrentChallengeId != 1)
				{
					QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
				}
			}
			else
			{
				QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
			}



			if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
			{
				ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
			}

			correctAnsGivenForCurrentChallenge++;

			// With TotalCorrectOptionsInEachChallenge at 2, the first correct tap leaves the count
			// at 1 with input still open. The second tap reaches 2, completes the challenge,
			// disables all option colliders and clears this option's TappedOnce.
			if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
			{
				challengeCompleted = true;
				ManageOptionColliderActivation(false);
				ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
			}

			// A challenge counts as successful only if no penalised wrong answer came before it,
			// and the tutorial's challenge 1 never counts.
			if (!wrongSelectedOnce && challengeCompleted)
			{
				if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
				{
					uniGameControllerInstance.SuccessfullCompleteChallenges++;
				}
			}
		}

		else
		{
			// In EntryExit any pick ends the challenge with the success sound and a celebration,
			// so a wrong option still completes it. In other sets the option wiggles and the
			// failure sound plays.
			if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
			{
				challengeCompleted = true;
				audioManagerInstance?.PlaySfxAudios(true);
				uniGameControllerInstance.SwitchAvatar(true);
				activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
			}
			else
			{
				StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform));
				uniGameControllerInstance.SwitchAvatar(false);
				audioManagerInstance?.PlaySfxAudios(false);
			}

			if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
			{
				if (uniGameControllerInstance.CurrentChallengeId != 1)
				{
					QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (itemSeqId + 1).ToString());
				}
			}
			else
			{
				QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());
			}

			// Clearing TappedOnce leaves a wrong option tappable again.
			if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
			{
				ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
			}

			// Wrong options fade only to the effect manager's FadeValue, not fully out, and never
			// in EntryExit.
			if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
			{
				FadeOutOptionSprites(optionDataContainer, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
			}

			// Guided practice counts a wrong answer only when its challenge data sets a penalty,
			// while every other set always counts it. This count feeds the three-wrong skip check.
			if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
			{
				wrongSelectedOnce = true;
				wrongAnsGivenCount++;
			}
		}

		// Visibility follows the option's ShouldStayVisible flag and is applied before the async
		// follow-up starts.
		uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldStayVisible);

		CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
	}

	public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
	{
		// Once enough correct answers are in, the remaining options fade: the wrong ones normally,
		// or every option except the picked one in EntryExit.
		if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
		{
			if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
			{
				FadeWrongOptions(tempIsCorrect);
			}

			else
			{
				FadeOtherOptions(itemSeqId);
			}
		}

		// The timeline is paused for a short beat before the choice between skipping and playback.
		timeLineControllerInstance.Pause();
		await WaitForSecondAsync(0.1f);


		// The skip runs only while the penalised wrong count is exactly 3, which is the moment the
		// third one is given.
		if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
		{
			// Options first fade back in when the effect manager asks for wrong answers to show
			// again. Then every option that has an object fades to zero alpha.
			if (effectManagerInstance.ShouldWrongAnswerShowBack == true)
			{
				for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
				{
					OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
					FadeInOptionSprites(optionDataContainer);
				}
			}

			for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
			{
				if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject != null)
				{
					OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
					StartCoroutine(effectManagerInstance.FadeSprite(optionDataContainer.InteractionObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0));
				}
			}

			// Challenges 2, 3 and 4 fade the middle clock, and challenge 4 also jumps to its skip
			// time here.
			if (uniGameControllerInstance.CurrentChallengeId >= 2 && uniGameControllerInstance.CurrentChallengeId < 5)
			{
				MiddleClockOnOff(false);
				if (uniGameControllerInstance.CurrentChallengeId == 4)
				{
					JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
				}
			}

			CallOptionVisibilityDelegate();
			await WaitForSecondAsync(0.75f);

			// Marks the challenge as timed out and sends a result with an empty answer and option.
			// It uses the same tutorial id shift as a normal answer.
			isChallengeTimeOut = true;

			if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
			{
				if (uniGameControllerInstance.CurrentChallengeId != 1)
				{
					QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "", "");
				}
			}

			else
			{
				QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "", "");
			}

			if (game_602_KeyboardAccessibility != null)
			{
				game_602_KeyboardAccessibility.ResetAccessibility();
			}
			// The keyboard highlight is reset before the base skip handling continues.
			SkipAnimFinished();


		}

		else
		{
			// Without a skip, the timeline jumps to this option's clip. A correct pick holds the
			// clip paused for 1.5 seconds before playing.
			JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);

			if (tempIsCorrect)
			{
				timeLineControllerInstance.Pause();
				await WaitForSecondAsync(1.5f);

				// The await can outlive the timeline controller. Unity's object test is false once
				// the controller is destroyed, so Play is skipped then.
				if (timeLineControllerInstance)
				{
					timeLineControllerInstance.Play();
				}
			}
		}
	}

	/// <summary>
	/// overriden function from challenge controllser for any additional functionalities that is required after the correct animation
	/// </summary>
	public override async void CorrectAnswerFinished()
	{
		// Clears the keyboard highlight and raises the background audio before checking whether
		// the challenge is over.
		if (game_602_KeyboardAccessibility != null)
		{
			game_602_KeyboardAccessibility.ResetAccessibility();
		}
		audioManagerInstance.ManageBgAudioUp();

		timeLineControllerInstance.Pause();
		CallOptionVisibilityDelegate();

		// The same count test as in CheckAnswer_OptionSelection decides between ending the
		// challenge and reopening input.
		if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
		{
			// When the effect manager asks, correct options fade fully out, along with the middle
			// clock on challenges 2 to 4.
			if (effectManagerInstance.ShouldCorrectOptionsFadesBeforeChallengeEnds)
			{
				for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
				{
					OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
					if (optionDataContainer.InteractionOptionData.IsCorrect)
					{
						FadeOutOptionSprites(optionDataContainer, effectManagerInstance.FadeSpeed, 0);
					}
				}

				if (uniGameControllerInstance.CurrentChallengeId >= 2 && uniGameControllerInstance.CurrentChallengeId < 5)
				{
					MiddleClockOnOff(false);
				}
			}

			CallOptionVisibilityDelegate();
			await WaitForSecondAsync(0.8f);

			// After the 0.8 second pause, a special animation either waits for input with the
			// timeline paused or jumps straight to the skip time or the special animation time.
			if (uniGameControllerInstance.GameData.IsSpecialAnimAfterChallenge)
			{
				if (uniGameControllerInstance.GameData.IsInputRequiredForSpecialAnimation)
				{
					PauseTimeline();
				}
				else
				{
					SetVariablesForSkipTime();
					CallOptionVisibilityDelegate();
					if (uniGameControllerInstance.GameData.IsSpecialAnimSameAsSkip)
					{
						JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
					}
					else
					{
						JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallengeSpecialAnimTime);
					}
				}
			}
			else
			{
				////////// everything to do after a challenge is completed normally, after the correct animation/////////////

				AddChallengeProgressData(challengeStartTime, System.DateTime.Now.ToString());

				// With no special animation, progress is logged from challengeStartTime to the
				// current time and the challenge update delegate is raised with false.
				CallChallengeUpdateDelgate(false);
			}
		}
		else
		{
			// More correct answers are still needed, so input reopens and both idle timers restart
			// from the current time.
			StaticGameValues.CanClickGameOptions = true;
			canStartWaitForAnswer = true;
			StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
		}
	}

	/// <summary>
	/// to activate game option collider which is called from the animation event
	/// </summary>
	public void AcceptAnswers()
	{
		// Enables clicks and every option collider of the current challenge, lifting the lock set
		// in StartChallenge and UpdateInteractionOptionData.
		StaticGameValues.CanClickGameOptions = true;
		for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
		{
			OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
			if (optionDataContainer.InteractionObject.GetComponent<Collider2D>() != null)
			{
				optionDataContainer.InteractionObject.GetComponent<Collider2D>().enabled = true;
			}
		}
	}

	/// <summary>
	/// to fade In the options back to initial colour which is called from animation event
	/// </summary>
	public void FadeInOptions()
	{
		// Starts one FadeInSprite coroutine per option, so each option object needs a
		// SpriteRenderer.
		for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
		{
			OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
			StartCoroutine(effectManagerInstance.FadeInSprite(optionDataContainer.InteractionObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed));
		}
	}
	public void MiddleClockOnOff(bool onoff)
	{
		// true sets each child to opaque white at once, while false starts a fade to zero alpha on
		// each child.
		foreach (Transform child in middleClock.transform)
		{
			if (onoff)
			{
				child.GetComponent<SpriteRenderer>().color = Color.white;
			}
			else
			{
				StartCoroutine(effectManagerInstance.FadeSprite(child.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0));
			}
		}
	}
}
