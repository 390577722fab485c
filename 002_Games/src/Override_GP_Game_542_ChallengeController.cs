/*
 * Runs another mini-game's challenges, with challenge 1 acting as a tutorial that answers itself.
 * When its question ends, QuestionFinished submits the serialized tutorialId, and the answer
 * neither pauses nor jumps the timeline. Later challenges pause the timeline and open the options
 * for tapping, unless the prompt path is taken, and after scoring they jump to the tapped option's
 * timeline point. Correct picks grow the option and give it optionsFrame[0], and wrong picks
 * wiggle it. On the third wrong tap PlaySkipAnimation records an empty result and calls
 * SkipAnimFinished after one second.
 */
using UnityEngine;
using UnityEngine.U2D.Animation;

public class Override_GP_Game_542_ChallengeController : ChallengeController
{
	/// <summary>
	/// ChangeMouthSprite(0) applies mouthSprite1 and ChangeMouthSprite(1) applies mouthSprite2.
	/// </summary>
	[SerializeField] public SpriteResolver mouthSprite1;
	[SerializeField] public SpriteResolver mouthSprite2;
	/// <summary>
	/// 0-based index of the option answered automatically in challenge 1.
	/// </summary>
	[SerializeField] private int tutorialId;
	/// <summary>
	/// Element 0 marks a correct pick, and element N is the border for challenge N. Three
	/// challenges therefore need four sprites.
	/// </summary>
	[SerializeField] private Sprite[] optionsFrame;
	/// <summary>
	/// Found in Awake by a scene search; if no RewardController exists, it stays null and a correct
	/// pick would throw.
	/// </summary>
	private RewardController rewardController;
	
	public override void Awake()
	{
		base.Awake();
		rewardController = FindObjectOfType<RewardController>();
	}
	
	/// <summary>
	/// The intro ends on mouthSprite2; StartEndGameAnimation switches back to mouthSprite1.
	/// </summary>
	public override void IntroFinished()
	{
		base.IntroFinished();
		ChangeMouthSprite(1);
	}

	public override void StartChallenge()
	{
		base.StartChallenge();
		// Stops every coroutine on this component, including wiggles and fades, before resetting,
		// so no running wiggle can turn an option again.
		StopAllCoroutines();
		ResetRotation();
		ResetScale();
	}

	public override void StartEndGameAnimation()
	{
		base.StartEndGameAnimation();
		ChangeMouthSprite(0);
	}

	public override void QuestionFinished()
	{
		audioManagerInstance.ManageBgAudioUp();
		StaticGameValues.LastTouchTime = Time.time;
		uniGameControllerInstance.SwitchAvatar(true);
		if (uniGameControllerInstance.CurrentChallengeId != 1)
		{
			// When the prompt repeats the question, the first pass with QuestionNotPrompt set only
			// clears the flag and opens the options. The next pass goes to PromptFinished and
			// returns without pausing.
			if (uniGameControllerInstance.GameData.IsPromptSameAsQustion)
			{
				if (QuestionNotPrompt)
				{
					QuestionNotPrompt = false;
				}
				else
				{
					PromptFinished();
					return;
				}
			}

			timeLineControllerInstance.Pause();
			StaticGameValues.CanClickGameOptions = true;
			canStartWaitForAnswer = true;
			if (uniGameControllerInstance.CurrentChallengeId==1)
			{
				TutHandSwitch(true);
			}
		}
		else
		{
			// Challenge 1 is answered for the player with tutorialId.
			CheckForCorrectAnswer(tutorialId);
		}

	}
	
	public override void CheckForCorrectAnswer(int itemSeqId)
	{
		var tempIsCorrect =
			challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId]
				.InteractionOptionData.IsCorrect;
		var tempShouldStayVisible =
			challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId]
				.InteractionOptionData.ShouldStayVisible;
		
		var optionItem = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
		
		// Every option is made upright before scoring, which undoes any wiggle left from earlier
		// taps.
		ResetRotation();

		SetVariablesBeforeAnswerCheck();
		if (tempIsCorrect)
		{
			if (uniGameControllerInstance.CurrentChallengeId == 2)
			{
				// In challenge 2 every coroutine on this component is stopped, including a
				// RotateRightOption wiggle, and the options are straightened again.
				StopAllCoroutines();
				ResetRotation();
			}
			
			// Child 0 of the option is its frame; it gets the correct-pick sprite with an opaque
			// white tint.
			optionItem.InteractionObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = optionsFrame[0];
			optionItem.InteractionObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color =
				new Color(1, 1, 1,1);
			
			audioManagerInstance.PlaySfxAudios(true);
			// Multiplies the scale, so it compounds: 1 becomes 1.1, and a second call gives 1.21.
			// ResetScale in StartChallenge brings it back to 1.
			optionItem.InteractionObject.transform.localScale *= 1.1f;
			rewardController.PlayRewardsWithAsync(optionItem.InteractionObject.transform.position);
			uniGameControllerInstance.SwitchAvatar(true);
			activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
			// Tutorial games leave challenge 1 unreported and report later challenges with the id
			// shifted down by one.
			if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
			{
				if (uniGameControllerInstance.CurrentChallengeId != 1)
				{
					QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1",
						(itemSeqId + 1).ToString());
				}
			}
			else
			{
				QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
			}

			if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
			{
				challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId]
					.TappedOnce = true;
			}
			
			correctAnsGivenForCurrentChallenge += 1;
			if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
			{
				challengeCompleted = true;
				ManageOptionColliderActivation(false);
				challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId]
					.TappedOnce = false;
			}
			if (wrongSelectedOnce == false && challengeCompleted)
			{
				if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
				{
					if (uniGameControllerInstance.CurrentChallengeId != 1)
					{
						uniGameControllerInstance.SuccessfullCompleteChallenges += 1;
					}
				}
				else
				{
					uniGameControllerInstance.SuccessfullCompleteChallenges += 1;
				}
			}
		}
		else
		{
			// No handle is kept for this wiggle, so only StopAllCoroutines and ResetRotation can
			// undo it.
			StartCoroutine(effectManagerInstance.WiggleOption(optionItem.InteractionObject.transform, 0.4f, 2, false));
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
				{
					QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0",
						(itemSeqId + 1).ToString());
				}
			}
			else
			{
				QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());
			}

			if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
			{
				challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId]
					.TappedOnce = false;
			}

			if (StaticGameValues.ShouldWrongAnswerFade &&
			    uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
			{
				FadeOutOptionSprites(optionItem, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
			}
			
			// Only penalised picks count toward the three-wrong skip; an unpenalised
			// guided-practice tap adds nothing here.
			if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice ||
			    uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty)
			{
				wrongAnsGivenCount++;
			}
		}
		// Runs after the counters are updated, because CheckAnswer_OptionSelection reads them.
		uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId,tempShouldStayVisible);
		CheckAnswer_OptionSelection(itemSeqId,tempIsCorrect);
	}
	
	public override async void CheckAnswer_OptionSelection(int itemSeqId,bool tempIsCorrect)
	{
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

		// In challenge 1 the timeline is neither paused nor jumped, so the tutorial keeps playing.
		if (uniGameControllerInstance.CurrentChallengeId != 1)
		{
			timeLineControllerInstance.Pause();
		}
		
		await WaitForSecondAsync(0.1f);
		// The skip fires only when the count equals exactly 3.
		if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
		{
			if (effectManagerInstance.ShouldWrongAnswerShowBack)
			{
				for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId -1].OptionInfoHolder.Count; i++)
				{
					var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
					FadeInOptionSprites(item);
				}
			}
			CallOptionVisibilityDelegate();
			// Waits one fade duration so the restored options finish fading in before the skip.
			await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
			PlaySkipAnimation();
		}
		else if (uniGameControllerInstance.CurrentChallengeId != 1)
		{
			JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
		}

	}
	
	/// <summary>
	/// Records the skip with empty result fields, counts the challenge as successful only with no
	/// earlier wrong pick, then finishes after 1 s.
	/// </summary>
	public override async void PlaySkipAnimation()
	{
		if (!wrongSelectedOnce)
			uniGameControllerInstance.SuccessfullCompleteChallenges++;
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
		SetVariablesForSkipTime();
		CallOptionVisibilityDelegate();
		for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId -1].OptionInfoHolder.Count; i++)
		{
			var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
			// When the flag is set, each option fades to alpha 0 over 0.75 s, and SkipAnimFinished
			// runs after the one-second wait.
			if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
			{
				FadeOutOptionSprites(item, 0.75f, 0);
			}
		}
		await WaitForSecondAsync(1);
		SkipAnimFinished();
	}

	/// <summary>
	/// Fades the own sprite of each correct option to alpha 0 over 0.4 s and hides its frame child
	/// at once.
	/// </summary>
	public void FadeOutCorrectObject()
	{
		for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
		{
			var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
			if (item.InteractionOptionData.IsCorrect)
			{
				StartCoroutine(effectManagerInstance.FadeSprite(item.InteractionObject.GetComponent<SpriteRenderer>(),0.4f,0));
				item.InteractionObject.transform.GetChild(0).gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Fades each option's own sprite to alpha 1 over 0.4 s, then shows the borders for the current
	/// challenge.
	/// </summary>
	public void FadeInAllOptions()
	{
		for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
		{
			var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
			StartCoroutine(effectManagerInstance.FadeSprite(item.InteractionObject.GetComponent<SpriteRenderer>(),0.4f,1));
		}
		ChangeOptionBorder();
	}

	/// <summary>
	/// Wiggles the option at index 1 with the last argument set to true; the challenge needs at
	/// least two options.
	/// </summary>
	public void RotateRightOption()
	{
		StartCoroutine(effectManagerInstance.WiggleOption(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[1].InteractionObject.transform, 0.4f, 2,true));
	}

	public void ResetRotation()
	{
		for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
		{
			// Sets world rotation, not local rotation.
			challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.rotation=Quaternion.identity;
		}
	}

	public void ResetScale()
	{
		for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
		{
			challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.localScale =
				Vector3.one;
		}
	}

	public void ChangeMouthSprite(int mouthId)
	{
		// Ids other than 0 and 1 change nothing. The CharacterAnimator must be on this same
		// GameObject.
		switch (mouthId)
		{
			case 0 :
				GetComponent<CharacterAnimator>().ChangeMouthSprite(mouthSprite1);
				break;
			case 1:
				GetComponent<CharacterAnimator>().ChangeMouthSprite(mouthSprite2);
				break;
		}
	}

	public void ChangeOptionBorder()
	{
		for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder.Count; i++)
		{
			var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
			// Child 0 may have been hidden by FadeOutCorrectObject, so it is reactivated here.
			var tempObj=item.InteractionObject.transform.GetChild(0).gameObject;
			tempObj.SetActive(true);
			// The border is picked by challenge id; for example, challenge 2 uses optionsFrame[2].
			// It then fades to alpha 1 over 0.4 s.
			tempObj.GetComponent<SpriteRenderer>().sprite = optionsFrame[uniGameControllerInstance.CurrentChallengeId];
			StartCoroutine(effectManagerInstance.FadeSprite(tempObj.GetComponent<SpriteRenderer>(),0.4f,1));
		}
	}

	public void WiggleOptions(int optionId)
	{
		// Only option indexes 0 and 1 start a wiggle; any other value does nothing.
		switch (optionId)
		{
			case 0:
				StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].InteractionObject.transform, 0.4f, 2,false));
				break;
			case 1:
				StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[1].InteractionObject.transform, 0.4f, 2,false));
				break;
		}
	}
}
