/*
 * Runs a five-challenge drag-and-drop activity in which options are dropped onto targets,
 * including two animated child characters, and the answer is judged later in a separate step.
 * CheckForDDCorrectAnswer records each drop in per-challenge state (boolCarrier flags,
 * objEachChildrenHave counts) and moves the option onto its target. CheckForCorrectAnswer reads
 * that state: challenges 1 and 4 pass when both per-child counts are equal and nonzero, and the
 * others pass when every isRight flag of the current challenge is true. The outcome drives
 * rewards, result reporting, resets and a timeline jump through CheckAnswer_OptionSelection, after
 * which CorrectAnswerFinished or IncorrectAnswerFinished either ends the challenge or re-opens
 * input. Update handles idle prompting and timeout, and nearly every method indexes challenge data
 * by CurrentChallengeId - 1, so that id must be 1 or more while they run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Cysharp.Threading.Tasks;
using System.Threading;

public class Game_564_ChallengeController : ChallengeController
{
	/// <summary>
	/// Local positions of the current challenge's options, captured in StartChallenge and restored
	/// by ResetAllObjPositions. Entries are assigned by index rather than added, so the list must
	/// already hold at least as many entries as the challenge has options.
	/// </summary>
	public List<Vector3> initialPosin;
	[SerializeField] private Animator boyChildAnimator, girlChildAnimator;

	/// <summary>
	/// Per-target drop counters indexed by the matched target index from CheckForDDCorrectAnswer;
	/// entries 0 and 1 are compared in challenges 1 and 4, so the list needs at least two entries.
	/// </summary>
	public List<int> objEachChildrenHave;
	/// <summary>
	/// One entry per challenge (index CurrentChallengeId - 1); each holds isRight, finalScale and
	/// targetObj arrays indexed by option sequence id.
	/// </summary>
	[SerializeField] public BoolCarrier[] boolCarrier;
	public GameObject greenButton;
	RewardController rewardController;
	/// <summary>
	/// Holds whether all isRight flags of the current challenge were true after the latest drop;
	/// CheckForCorrectAnswer uses it for challenges other than 1 and 4.
	/// </summary>
	[SerializeField] bool correctCheck=false;
	[SerializeField] Material AvatarSprites;

	/// <summary>
	/// Track whether each child's hand-up trigger has fired, so each hand rises at most once per
	/// challenge and a hand-down trigger fires only for a hand that is up.
	/// </summary>
	bool girlHandUp, boyHandUp;
	
	public override void Awake()
	{
		base.Awake();
		rewardController = FindObjectOfType<RewardController>();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		
		// The avatar material's alpha may have been left partly faded by FadeAvatar; it is set
		// back to 1 here so the next enable starts opaque.
		Color colour = AvatarSprites.color;
		colour.a = 1f;
		AvatarSprites.color = colour;

	}

	public override void Update()
	{
		// Only acts while a challenge is running, not yet completed, and waiting for input. With
		// null GameData the nullable comparisons below evaluate to false, so neither the prompt
		// nor the timeout fires.
		if (uniGameControllerInstance?.CurrentChallengeId > 0 && !challengeCompleted && canStartWaitForAnswer)
		{
			// First stage: after FirstPromptDuration seconds without a touch, the idle timer is
			// restarted and the message prompt plays.
			if (!PromptOnce && Time.time - StaticGameValues.LastTouchTime > uniGameControllerInstance?.GameData?.FirstPromptDuration)
			{
				StaticGameValues.LastTouchTime = Time.time;
				SetVariablesForPromptTime();
				CallOptionVisibilityDelegate();
				PlayMessagePrompt();
				uniGameControllerInstance?.SwitchAvatar(false);
			}
			else if (PromptOnce)
			{
				// Second stage, once the prompt has played: after MaxDurationForChallenge seconds
				// of idling the challenge times out.
				if (Time.time - StaticGameValues.LastTouchTime > uniGameControllerInstance?.GameData?.MaxDurationForChallenge)
				{
					isChallengeTimeOut = true;
					// In first-opportunity tutorial mode challenge 1 is not reported and later
					// challenges report as id - 1, so challenge 3 is recorded as 2; otherwise the
					// id is used as is.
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
					// The timeout behaviour is looked up by the configured TimeoutType and
					// invoked.
					timeoutActionMap[uniGameControllerInstance.GameData.TimeoutType]();
					uniGameControllerInstance?.SwitchAvatar(false);
				}
			}
		}
	}

	public override void StartChallenge()
	{
		base.StartChallenge();
		
		// Snapshots option positions after base.StartChallenge, so ResetAllObjPositions can later
		// return each option to where this challenge began.
		for (int i=0; i<challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder.Count;i++)
		{
			initialPosin[i] = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[i].InteractionObject.transform.localPosition;
		}
		
		// Per-challenge drop counts and hand state start clean; boolCarrier flags are not reset
		// here but by ResetBoolCarrier after a wrong answer.
		ResetEachChildHaveObjCount();
		
		correctCheck=false;
		boyHandUp = false;
		girlHandUp = false;
	}

	public override void QuestionFinished()
	{
		base.QuestionFinished();

		greenButton.GetComponent<ObjPulse>().StopPulsing();

	}

	#region Extra Functions
	public async void GreenButtonEffect()
    {
		// Shows the button's first child for 0.2 seconds as a brief flash; async void, so callers
		// do not wait for it.
		greenButton.transform.GetChild(0).gameObject.SetActive(true);
		await WaitForSecondAsync(0.2f);
		greenButton.transform.GetChild(0).gameObject.SetActive(false);
	}
	public async void FadeInGreenButton()
    {
		// The collider is enabled only after the fade duration has passed, so the button cannot be
		// tapped while still fading in.
		StartCoroutine(effectManagerInstance.FadeSprite(greenButton.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 1f));
		await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
		greenButton.GetComponent<Collider2D>().enabled = true;
	}
	public void FadeOutGreenButton()
    {
		// Fades to half alpha rather than zero, leaving the button visible but dimmed; the
		// collider is disabled immediately rather than after the fade.
		StartCoroutine(effectManagerInstance.FadeSprite(greenButton.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0.5f));
		greenButton.GetComponent<Collider2D>().enabled = false;
	}
	public void FadeInAllOptions()
	{
		for (int i=0; i<challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder.Count; i++)
		{
			OptionDataContainer _optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[i];
			// Challenge 2 options are composite objects whose visible sprites sit on child
			// objects, so their children are faded individually; other challenges fade the
			// option's own renderer when it has one.
			if (uniGameControllerInstance.CurrentChallengeId != 2)
			{
				if (_optionDataContainer.InteractionObject.GetComponent<SpriteRenderer>() != null)
				{
					StartCoroutine(effectManagerInstance.FadeSprite(_optionDataContainer.InteractionObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 1f));
				}
			}
            else
            {
				for (int j = 0; j < _optionDataContainer.InteractionObject.transform.childCount; j++)
				{
					StartCoroutine(effectManagerInstance.FadeSprite(_optionDataContainer.InteractionObject.transform.GetChild(j).gameObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 1f));
				}
			}
		}
	}
	/// <summary>
	/// Each frame lerps from the current scale, not the starting one, toward scaleUnit by
	/// elapsed/duration, so the change front-loads; with a 0.5 s duration the fraction is 0.5 at
	/// 0.25 s. The final line snaps to the exact target, and a zero duration skips the loop and
	/// snaps at once.
	/// </summary>
	public IEnumerator ScaleAnswers(GameObject objToScale, float timetoScale, Vector3 scaleUnit)
	{
		var startTime = Time.time;
		var objPos = objToScale.transform.localScale;

		while (Time.time < startTime + timetoScale)
		{
			objToScale.transform.localScale = Vector3.Lerp(objToScale.transform.localScale, scaleUnit, (Time.time - startTime) / timetoScale);
			yield return null;
		}

		objToScale.transform.localScale = scaleUnit;

	}
	/// <summary>
	/// Same per-frame lerp-and-snap scheme as ScaleAnswers, applied to local position.
	/// </summary>
	public IEnumerator MoveAnswer(GameObject objToMove, float timetoMove, Vector3 targetPos)
	{
		var startTime = Time.time;
		var objPos = objToMove.transform.localPosition;

		while (Time.time < startTime + timetoMove)
		{
			objToMove.transform.localPosition = Vector3.Lerp(objToMove.transform.localPosition, targetPos, (Time.time - startTime) / timetoMove);
			yield return null;
		}

		objToMove.transform.localPosition = targetPos;
	}
	/// <summary>
	/// World-space variant of MoveAnswer; the option's sorting layer is reset before the final snap
	/// to targetPos.
	/// </summary>
	public IEnumerator MoveAnswerToTarget(GameObject objToMove, float timetoMove, Vector3 targetPos, int interactedChild)
	{
		var startTime = Time.time;
		var objPos = objToMove.transform.position;

		while (Time.time < startTime + timetoMove)
		{
			objToMove.transform.position = Vector3.Lerp(objToMove.transform.position, targetPos, (Time.time - startTime) / timetoMove);
			yield return null;
		}
		effectManagerInstance.ResetLayerOfOption(objToMove);

		var currentChallenge = uniGameControllerInstance.CurrentChallengeId;

		objToMove.transform.position = targetPos;
	}
	public void ResetAllObjPositions()
	{
		// Each option is moved back to its StartChallenge position and rescaled to 1 over
		// FadeSpeed; both coroutines run concurrently per option.
		for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
		{
			StartCoroutine(MoveAnswer(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId- 1].OptionInfoHolder[i].InteractionObject, effectManagerInstance.FadeSpeed, initialPosin[i]));
			StartCoroutine(effectManagerInstance.ScaleObject(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId- 1].OptionInfoHolder[i].InteractionObject, effectManagerInstance.FadeSpeed, normalScale: 1f, zoomedScale: 1f));
		}

		// Clears the correct-answer counter and per-child counts so a retried challenge is judged
		// from zero.
		correctAnsGivenForCurrentChallenge = 0;
		ResetEachChildHaveObjCount();
	}
	public void ResetEachChildHaveObjCount()
	{
		for (int i = 0; i < objEachChildrenHave.Count; i++)
		{
			objEachChildrenHave[i] = 0;
		}
	}
	
	public void ResetBoolCarrier()
	{
		// Clears every isRight flag of the current challenge so the all-true check in
		// CheckForDDCorrectAnswer starts over.
		for(int i=0; i<boolCarrier[uniGameControllerInstance.CurrentChallengeId - 1].isRight.Length; i++)
		{
			boolCarrier[uniGameControllerInstance.CurrentChallengeId - 1].isRight[i] = false;
		}
	}
	
	#endregion
	/// <summary>
	/// Handles one drop: finds which of the option's targets was hit, records the result, and
	/// either moves the option onto that target or sends it back. The method first awaits a
	/// zero-second wait before evaluating.
	/// </summary>
	public override async void CheckForDDCorrectAnswer(GameObject optionObj, GameObject collidingObj, int sequenceId)
	{
		await WaitForSecondAsync(0f);
		var optionRightTargetId = -1;

		// Scans the option's target list for the colliding object; if several entries match, the
		// last one wins, and -1 means no target was hit.
		for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData.Length; i++)
		{
			if (collidingObj == ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[i].TargetObject)
			{
				optionRightTargetId = i;
			}

		}

		// Input and idle timing are suspended during the drop; they are turned back on in the
		// MoveTo callback below.
		StaticGameValues.CanClickGameOptions = false;
		canStartWaitForAnswer = false;
		if (optionRightTargetId > -1)
		{
			// The drop result for the specific target is stored under the option's sequence id,
			// then the loop replaces isCorrect with the AND of all flags for this challenge. For
			// example, flags {true, false, true} give false, so correctCheck becomes true only
			// once every option sits on its right target.
			var isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].GetObjDropResult(optionRightTargetId);
			boolCarrier[uniGameControllerInstance.CurrentChallengeId - 1].isRight[sequenceId] = isCorrect;

			for(int i=0; i<boolCarrier[uniGameControllerInstance.CurrentChallengeId - 1].isRight.Length; i++)
			{
				if(boolCarrier[uniGameControllerInstance.CurrentChallengeId - 1].isRight[i])
				{
					isCorrect = true;
				}
                else
                {
					isCorrect = false;
					break;
                }
			}
			correctCheck = isCorrect;

			// Counts the drop against the target index whether or not the drop was right;
			// challenges 1 and 4 later compare these counts.
			objEachChildrenHave[optionRightTargetId]++;

			if (StaticGameValues.ShouldCorrectObjMoveToTarget)
			{
				// The first drop onto each child raises that child's hand with the trigger for the
				// current challenge id; later drops leave the hand alone because of the boyHandUp
				// and girlHandUp flags.
				if (collidingObj == boyChildAnimator.gameObject)
				{
					if (!boyHandUp)
					{
						boyHandUp = true;
						if (uniGameControllerInstance.CurrentChallengeId == 1)
							boyChildAnimator.SetTrigger("1_H_F_Up");
						else if (uniGameControllerInstance.CurrentChallengeId == 2)
							boyChildAnimator.SetTrigger("2_H_F_Up");
						else if (uniGameControllerInstance.CurrentChallengeId == 3)
							boyChildAnimator.SetTrigger("3_H_F_Up");
						else if (uniGameControllerInstance.CurrentChallengeId == 4)
							boyChildAnimator.SetTrigger("4_H_F_Up");
						else if (uniGameControllerInstance.CurrentChallengeId == 5)
							boyChildAnimator.SetTrigger("5_H_F_Up");
					}
				}
				else if (collidingObj == girlChildAnimator.gameObject)
                {
					if (!girlHandUp)
					{
						girlHandUp = true;
						if (uniGameControllerInstance.CurrentChallengeId == 1)
							girlChildAnimator.SetTrigger("1_H_F_Up");
						else if (uniGameControllerInstance.CurrentChallengeId == 2)
							girlChildAnimator.SetTrigger("2_H_F_Up");
						else if (uniGameControllerInstance.CurrentChallengeId == 3)
							girlChildAnimator.SetTrigger("3_H_F_Up");
						else if (uniGameControllerInstance.CurrentChallengeId == 4)
							girlChildAnimator.SetTrigger("4_H_F_Up");
						else if (uniGameControllerInstance.CurrentChallengeId == 5)
							girlChildAnimator.SetTrigger("5_H_F_Up");
					}
                }



				// Every matched drop on this path increments the counter that
				// CheckForCorrectAnswer also increments and compares to
				// TotalCorrectOptionsInEachChallenge.
				correctAnsGivenForCurrentChallenge++;
				// The option shrinks or grows to its per-challenge final scale while it travels to
				// the target's sprite position; the completion callback restores its layer and
				// re-enables input.
				StartCoroutine(ScaleAnswers(optionObj, effectManagerInstance.FadeSpeed, boolCarrier[uniGameControllerInstance.CurrentChallengeId - 1].finalScale[sequenceId]));
				optionObj.GetComponent<TransformAnimation>()?.MoveTo(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[optionRightTargetId].SpriteObject.transform.position, false, new Action<GameObject>((_targetCollider) =>
				{
					effectManagerInstance.ResetLayerOfOption(_targetCollider);
					canStartWaitForAnswer = true;
					StaticGameValues.CanClickGameOptions = true;
				}));
				// Disabling the collider stops the placed option from being dragged again until
				// something re-enables it.
				optionObj.GetComponent<Collider2D>().enabled = false;
				timeLineControllerInstance.Pause();
				audioManagerInstance.ManageBgAudioUp();
			}
		}
        else
        {
			// No target matched, so the option is returned to its initial drag position.
			MoveObjToAPosition(effectManagerInstance.InitialObjPos, optionObj, true);
        }
	}

	public void InternalObjActivate()
    {
		for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
		{
			OptionDataContainer _optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

			// On a correct answer, challenge 3 swaps each option for its pre-placed target object,
			// shown fully opaque, and hides the draggable option.
			if (uniGameControllerInstance.CurrentChallengeId == 3)
				{
					boolCarrier[uniGameControllerInstance.CurrentChallengeId - 1].targetObj[i].SetActive(true);
					boolCarrier[uniGameControllerInstance.CurrentChallengeId - 1].targetObj[i].GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

					_optionDataContainer.InteractionObject.SetActive(false);
				}

			// Challenge 2 instead hides the option's child sprites (alpha 0) and shows the child
			// sprites of each target marked IsCorrectTarget at full alpha.
			if (uniGameControllerInstance.CurrentChallengeId == 2)
			{
				for (int j = 0; j < _optionDataContainer.InteractionObject.transform.childCount; j++)
				{
					_optionDataContainer.InteractionObject.transform.GetChild(j).gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
				}

				for (var j = 0; j < _optionDataContainer.TargetObjData.Length; j++)
				{
					if (_optionDataContainer.TargetObjData[j].IsCorrectTarget)
					{
						for (int k = 0; k < _optionDataContainer.TargetObjData[j].SpriteObject.transform.childCount; k++)
						{
							_optionDataContainer.TargetObjData[j].SpriteObject.transform.GetChild(k).gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
						}
					}
				}
			}
		}
	}
	public override async void CheckForCorrectAnswer(int itemSeqId)
    {
		// This initial value from option data is always overwritten by the branch below.
		var tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
		OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

		SetVariablesBeforeAnswerCheck();
		if (uniGameControllerInstance.CurrentChallengeId == 1 || uniGameControllerInstance.CurrentChallengeId == 4)
		{
			// Both clauses require equal counts, so the condition is counts equal and nonzero:
			// {2,2} is correct, while {0,0} and {3,1} are wrong.
			if (objEachChildrenHave[0] == objEachChildrenHave[1] && objEachChildrenHave[0] > 0 || objEachChildrenHave[0] == objEachChildrenHave[1] && objEachChildrenHave[1] > 0)
			{
				tempIsCorrect = true;
			}
			else
			{
				tempIsCorrect = false;
			}
		}
        else
        {
			// Other challenges use the all-flags result left by the latest drop.
			tempIsCorrect = correctCheck;
		}

		if (tempIsCorrect)
		{
			// The correct path swaps in the final objects, dims the green button, and makes the
			// children smile; after 0.5 s the reward plays at the button's position and the avatar
			// celebrates.
			InternalObjActivate();
			FadeOutGreenButton();
			ChildSmile();
			await WaitForSecondAsync(0.5f);
			rewardController.PlayRewardsWithAsync(greenButton.transform.position);

			uniGameControllerInstance.SwitchAvatar(true);
			activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

			if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
			{
				if (uniGameControllerInstance.CurrentChallengeId != 1)
				{
					// Reports "1" with the 1-based option number, using the same tutorial
					// renumbering as the timeout path.
					QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
				}
			}
			else
			{
				QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
			}


			if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
			{
				ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
			}
			// Pre-increments the shared counter; reaching the configured total completes the
			// challenge and turns option colliders off.
			if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
			{
				challengeCompleted = true;
				ManageOptionColliderActivation(TurnInteractionON: false);
				ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
			}

			// A completed challenge counts as a success only if no wrong answer was given during
			// it, and never for tutorial challenge 1.
			if (!wrongSelectedOnce && challengeCompleted)
			{
				if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
				{
					uniGameControllerInstance.SuccessfullCompleteChallenges++;
				}
			}

		}
		else // Incorrect
		{
			// Hands are lowered on a wrong answer except in challenges 3 and 5.
			if (uniGameControllerInstance.CurrentChallengeId != 3 && uniGameControllerInstance.CurrentChallengeId != 5)
			{
				ChildHandDown();
			}

			// Options go back to their starting positions and all drop flags and counts are
			// cleared, so the player rebuilds the answer from scratch.
			ResetAllObjPositions();
			ResetBoolCarrier();

			audioManagerInstance?.PlaySfxAudios(false);

			correctAnsGivenForCurrentChallenge = 0;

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
			if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
			{
				ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
			}
			// The chosen option's sprites fade only when configured, and never in the EntryExit
			// experience.
			if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
			{
				FadeOutOptionSprites(optionDataContainer, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
			}

			// A wrong answer counts as a penalty unless this is guided practice whose challenge
			// data says wrong answers carry no penalty.
			if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
			{
				wrongSelectedOnce = true;
				wrongAnsGivenCount++;
			}
		}

		CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
	}
	public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
	{
		// Once enough correct answers are in, wrong or other options are faded, using
		// FadeOtherOptions only in the EntryExit experience.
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


		timeLineControllerInstance.Pause();
		await WaitForSecondAsync(0.1f);

		// Equality means the skip triggers exactly on the third penalised wrong answer; option
		// sprites are shown again first if configured, then the skip runs after one fade duration.
		if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && (wrongAnsGivenCount == 3))
		{
			if (effectManagerInstance.ShouldWrongAnswerShowBack)
			{
				for (var i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
				{
					OptionDataContainer _optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
					FadeInOptionSprites(_optionDataContainer);
				}
			}
			CallOptionVisibilityDelegate();
			await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
			SkipAnimationCriteria();
		}
		else if (tempIsCorrect)
		{
			// A correct answer jumps the timeline to the option's interaction time; a wrong one
			// jumps to the first target's time, so each option needs at least one target entry.
			JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
		}
		else
		{
			JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TargetObjData[0].TargetObjIntTime);
		}
	}


	#region Timeout Functions
	/// <summary>
	/// Forces a skip: counts are cleared, the challenge is flagged as timed out and reported with
	/// empty result fields, skip-state objects fade, hands drop, and after one second
	/// SkipAnimFinished runs.
	/// </summary>
	public async void SkipAnimationCriteria()
	{
		ResetEachChildHaveObjCount();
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

		SetVariablesForSkipTime();
		FadeOutObjectsForSkip();
		ChildHandDown();
		await WaitForSecondAsync(1f);
		SkipAnimFinished();
	}
	public void FadeOutObjectsForSkip()
	{
		// The sprites to fade are listed on the first option of the current challenge, so the
		// challenge must have at least one option.
		for (var i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].InteractionOptionData.OverrideFadingSprites.Length; i++)
		{
			StartCoroutine(effectManagerInstance.FadeSprite(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].InteractionOptionData.OverrideFadingSprites[i].GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0f));
		}
	}
	public void FadeOutObjAfterCorrectAns()
	{
		// Same fade as FadeOutObjectsForSkip, used when a completed challenge should fade its
		// correct options before ending.
		for (var i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].InteractionOptionData.OverrideFadingSprites.Length; i++)
		{
			StartCoroutine(effectManagerInstance.FadeSprite(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].InteractionOptionData.OverrideFadingSprites[i].GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0f));
		}
	}
	#endregion

	#region Event Listeners - Animation Events
	public override void IncorrectAnswerFinished()
	{
		audioManagerInstance.ManageBgAudioUp();
		// Input comes back after the wrong-answer animation, and the idle timer restarts so Update
		// does not prompt straight away.
		ManageOptionColliderActivation(true);
		StaticGameValues.LastTouchTime = Time.time;

		if (effectManagerInstance.ShouldWrongAnswerShowBack)
		{
			for (var i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
			{
				OptionDataContainer _optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
				FadeInOptionSprites(_optionDataContainer);
			}
		}

		CallOptionVisibilityDelegate();

		// With a wrong-answer prompt, clicks are allowed but canStartWaitForAnswer stays false, so
		// Update's prompt and timeout checks are held off while the prompt plays.
		if (uniGameControllerInstance.GameData.IsPromptAfterWrongAnswer)
		{
			StaticGameValues.CanClickGameOptions = true;
			canStartWaitForAnswer = false;
			if (uniGameControllerInstance.GameData.UniqueWrongAnswerPrompt)
			{
				PlayFailedOptionPrompt();
			}
			else
			{
				PlayMessagePrompt();
			}
		}
		else
		{
			// Without a prompt, waiting resumes at once and both the idle timer and the challenge
			// start time are reset to now.
			uniGameControllerInstance.SwitchAvatar(true);
			timeLineControllerInstance.Pause();
			StaticGameValues.CanClickGameOptions = true;
			canStartWaitForAnswer = true;
			StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
		}
	}
	public override async void CorrectAnswerFinished()
	{
		audioManagerInstance.ManageBgAudioUp();
		timeLineControllerInstance.Pause();
		CallOptionVisibilityDelegate();

		// Only a completed challenge proceeds to the end sequence; otherwise input and timers are
		// reopened for further answers.
		if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
		{
			if (effectManagerInstance.ShouldCorrectOptionsFadesBeforeChallengeEnds)
			{
				FadeOutObjAfterCorrectAns();
			}

			ChildHandDown();
			await WaitForSecondAsync(0.8f); //This delay is added when all options are correct, but special animation need to be played
			if (!uniGameControllerInstance.GameData.IsSpecialAnimAfterChallenge)
			{
				// Without a special animation, progress is recorded with the challenge start time
				// and now, and the challenge update delegate is called with false.
				AddChallengeProgressData(challengeStartTime, DateTime.Now.ToString());
				CallChallengeUpdateDelgate(false);
			}
			else
			{
				// With a special animation the timeline either pauses for input or jumps to the
				// skip time or the special animation time, depending on GameData.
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
		}
		else
		{
			StaticGameValues.CanClickGameOptions = true;
			canStartWaitForAnswer = true;
			StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
		}
	}
	/// <summary>
	/// Maps ids to Animator trigger pairs. Per challenge n, hand-up/hand-down/smile ids are 18/19/1
	/// for n=1, 4/5/14 for n=2, 6/7/15 for n=3, 8/9/16 for n=4 and 10/11/17 for n=5. Up ids set
	/// both hand flags, and down ids fire only for hands whose flag is set, then clear it. Unlisted
	/// ids do nothing.
	/// </summary>
	public void ChildAnimationPlay(int animationId) //Non Looping Animation Id
    {
		switch(animationId)
        {
			case 1:
				girlChildAnimator.SetTrigger("Smile");
				boyChildAnimator.SetTrigger("Smile");
				break;
			case 2:
				girlChildAnimator.SetTrigger("Bounce");
				boyChildAnimator.SetTrigger("Bounce");
				break;
			case 3:
				girlChildAnimator.SetTrigger("Idle");
				boyChildAnimator.SetTrigger("Idle");
				break;
			case 4:
				girlChildAnimator.SetTrigger("2_H_F_Up");
				boyChildAnimator.SetTrigger("2_H_F_Up");
				boyHandUp = true;
				girlHandUp = true;
				break;
			case 5:
				if (boyHandUp)
				{
					boyChildAnimator.SetTrigger("2_H_F_Down");
					boyHandUp = false;
				}
				if (girlHandUp)
				{
					girlChildAnimator.SetTrigger("2_H_F_Down");
					girlHandUp = false;
				}
				break;
			case 6:
				girlChildAnimator.SetTrigger("3_H_F_Up");
				boyChildAnimator.SetTrigger("3_H_F_Up");
				boyHandUp = true;
				girlHandUp = true;
				break;
			case 7:
				if (boyHandUp)
				{
					boyChildAnimator.SetTrigger("3_H_F_Down");
					boyHandUp = false;
				}
				if (girlHandUp)
				{
					girlChildAnimator.SetTrigger("3_H_F_Down");
					girlHandUp = false;
				}
				break;
			case 8:
				girlChildAnimator.SetTrigger("4_H_F_Up");
				boyChildAnimator.SetTrigger("4_H_F_Up");
				boyHandUp = true;
				girlHandUp = true;
				break;
			case 9:
				if (boyHandUp)
				{
					boyChildAnimator.SetTrigger("4_H_F_Down");
					boyHandUp = false;
				}
				if (girlHandUp)
				{
					girlChildAnimator.SetTrigger("4_H_F_Down");
					girlHandUp = false;
				}
				break;
			case 10:
				girlChildAnimator.SetTrigger("5_H_F_Up");
				boyChildAnimator.SetTrigger("5_H_F_Up");
				boyHandUp = true;
				girlHandUp = true;
				break;
			case 11:
				if (boyHandUp)
				{
					boyChildAnimator.SetTrigger("5_H_F_Down");
					boyHandUp = false;
				}
				if (girlHandUp)
				{
					girlChildAnimator.SetTrigger("5_H_F_Down");
					girlHandUp = false;
				}
				break;
			case 12:
				girlChildAnimator.SetTrigger("Shrink");
				boyChildAnimator.SetTrigger("Shrink");
				break;
			case 13:
				girlChildAnimator.SetTrigger("FoldSmile");
				boyChildAnimator.SetTrigger("FoldSmile");
				break;
			case 14:
				girlChildAnimator.SetTrigger("2_H_F_Smile");
				boyChildAnimator.SetTrigger("2_H_F_Smile");
				break;
			case 15:
				girlChildAnimator.SetTrigger("3_H_F_Smile");
				boyChildAnimator.SetTrigger("3_H_F_Smile");
				break;
			case 16:
				girlChildAnimator.SetTrigger("4_H_F_Smile");
				boyChildAnimator.SetTrigger("4_H_F_Smile");
				break;
			case 17:
				girlChildAnimator.SetTrigger("5_H_F_Smile");
				boyChildAnimator.SetTrigger("5_H_F_Smile");
				break;
			case 18:
				girlChildAnimator.SetTrigger("1_H_F_Up");
				boyChildAnimator.SetTrigger("1_H_F_Up");
				boyHandUp = true;
				girlHandUp = true;
				break;
			case 19:
				if (boyHandUp)
				{
					boyChildAnimator.SetTrigger("1_H_F_Down");
					boyHandUp = false;
				}
				if (girlHandUp)
				{
					girlChildAnimator.SetTrigger("1_H_F_Down");
					girlHandUp = false;
				}
				break;
			default:
				return;
		}
    }
	/// <summary>
	/// Fires the Bounce trigger on one child only: 0 for the girl, 1 for the boy; other ids are
	/// ignored.
	/// </summary>
	public void PlayBounceAnimation(int animationId) //Looping Animation Id
    {
		switch (animationId)
		{
			case 0:
				girlChildAnimator.SetTrigger("Bounce");
				break;
			case 1:
				boyChildAnimator.SetTrigger("Bounce");
				break;
			default:
				return;
		}
	}
	/// <summary>
	/// Chooses the hand-up id for the current challenge from the table in ChildAnimationPlay; ids
	/// outside 1 to 5 do nothing.
	/// </summary>
	public void ChildHandUp()
    {
		if(uniGameControllerInstance.CurrentChallengeId == 1)
			ChildAnimationPlay(18);
		if (uniGameControllerInstance.CurrentChallengeId == 2)
			ChildAnimationPlay(4);
		if (uniGameControllerInstance.CurrentChallengeId == 3)
			ChildAnimationPlay(6);
		if (uniGameControllerInstance.CurrentChallengeId == 4)
			ChildAnimationPlay(8);
		if (uniGameControllerInstance.CurrentChallengeId == 5)
			ChildAnimationPlay(10);
	}
	/// <summary>
	/// Hand-down counterpart of ChildHandUp, so only raised hands are lowered.
	/// </summary>
	public void ChildHandDown()
    {
		if (uniGameControllerInstance.CurrentChallengeId == 1)
			ChildAnimationPlay(19);
		if (uniGameControllerInstance.CurrentChallengeId == 2)
			ChildAnimationPlay(5);
		if (uniGameControllerInstance.CurrentChallengeId == 3)
			ChildAnimationPlay(7);
		if (uniGameControllerInstance.CurrentChallengeId == 4)
			ChildAnimationPlay(9);
		if (uniGameControllerInstance.CurrentChallengeId == 5)
			ChildAnimationPlay(11);
	}
	/// <summary>
	/// Challenge 1 uses the plain Smile trigger, while challenges 2 to 5 use their numbered smile
	/// triggers.
	/// </summary>
	public void ChildSmile()
    {
		if (uniGameControllerInstance.CurrentChallengeId == 1)
			ChildAnimationPlay(1);
		if (uniGameControllerInstance.CurrentChallengeId == 2)
			ChildAnimationPlay(14);
		if (uniGameControllerInstance.CurrentChallengeId == 3)
			ChildAnimationPlay(15);
		if (uniGameControllerInstance.CurrentChallengeId == 4)
			ChildAnimationPlay(16);
		if (uniGameControllerInstance.CurrentChallengeId == 5)
			ChildAnimationPlay(17);
	}
	public void EndGameAnimationPlay()
    {
		// Dims the green button to half alpha and disables its collider through
		// FadeOutGreenButton.
		FadeOutGreenButton(); 
	}
	#endregion

	#region Override Funcitons - Note: Use This Instead Of IEnumerator
	public override void StartEndGameAnimation()
	{
		base.StartEndGameAnimation();
		// Unlike FadeOutGreenButton this fades the button fully to zero alpha before the end
		// animation, and its collider is disabled immediately.
		StartCoroutine(effectManagerInstance.FadeSprite(greenButton.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0f));
		greenButton.GetComponent<Collider2D>().enabled = false;
	}

	#endregion

	#region Fade
	public void FadeAvatar(bool fadeout)
    {
		if (fadeout)
		{
			// Fades the shared avatar material over 0.3 seconds to alpha 0 or 1; OnDisable
			// restores full alpha.
			StartCoroutine(FadeSprite(AvatarSprites, 0.3f, 0f));
		}
		else
		{
			StartCoroutine(FadeSprite(AvatarSprites, 0.3f, 1f));
		}
	}

	/// <summary>
	/// Unlike ScaleAnswers, this lerps between fixed start and target colours, so alpha changes
	/// linearly. Only alpha differs between them, and the final assignment snaps to the exact
	/// value; a zero duration skips the loop.
	/// </summary>
	public IEnumerator FadeSprite(Material objectSprite, float duration, float fadeValue)
    {
		var initialColour = objectSprite.color;
		var spriteColour = objectSprite.color;
		spriteColour.a = fadeValue;
		var startTime = Time.time;

		if (objectSprite)
		{
			while (Time.time < startTime + duration)
			{
				objectSprite.color = Color.Lerp(initialColour, spriteColour, (Time.time - startTime) / duration);
				yield return null;
			}

			var colour = objectSprite.color;
			colour.a = fadeValue;
			objectSprite.color = colour;
		}
	}
	#endregion
}
