/*
 * Runs each challenge of a drag-and-drop equation game in which four options must each be dropped
 * into a separate answer slot. StartChallenge loads the slot sprites from the CalculationBox for
 * the 1-based CurrentChallengeId and clears every option's AnswerGiven flag. The option's
 * interaction manager calls CheckForDDCorrectAnswer on release. A correct drop claims the slot,
 * closes it to the other options and adds to the count of four, then ends in
 * CorrectAnsReactionAfterDrag, which finishes the challenge on the last answer. A wrong drop
 * returns the option and picks a timeline jump from the wrong-answer count.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
public class Game_598_ChallangeController : ChallengeController
{

	#region SerializeField Variables
	[SerializeField] private List<SpriteRenderer> NumberSpriteRenderer;
	[SerializeField] private List<SpriteRenderer> ExtraNumberSpriteRenderer;
	[SerializeField] private List<SpriteRenderer> AnswerBoxSpriteRenderer;
	[SerializeField] private List<SpriteRenderer> AnswerBoxNumberSpriteRenderer;
	/// <summary>
	/// One entry per challenge, indexed by CurrentChallengeId - 1. StartChallenge reads three
	/// equation sprites and three border sprites from each entry, so each entry needs at least
	/// three of each.
	/// </summary>
	[SerializeField] private List<CalculationBox> calculationBox;
	[SerializeField]
	private Animator poofObject;
	[SerializeField] private RewardController rewardController;
	/// <summary>
	/// Timeline time that PlayHostPrompt jumps to on the one-time host tap in the last challenge.
	/// </summary>
	[SerializeField] private float PJJumpTime;
	#endregion

	#region private 
	/// <summary>
	/// Makes that last-challenge host jump happen at most once. Start clears it.
	/// </summary>
	private bool touchHostOnce;
	/// <summary>
	/// Must be set true through StartPJTouch before that jump can fire. PlayHostPrompt clears it
	/// when the jump fires.
	/// </summary>
	private bool startPJTouch;
	/// <summary>
	/// Index into TargetObjData of the slot hit by the latest counted correct drop.
	/// CorrectAnsReactionAfterDrag uses it to place the reward. It is -1 until a correct drop is
	/// made.
	/// </summary>
	private int targetObjectIndex;
	#endregion
	#region Public API
	public bool StartPJTouch{
		get{ return startPJTouch;}
		set{startPJTouch = value;}
	}
	#endregion
	#region Unity CallBacks
	protected override void Start(){
		base.Start();
		touchHostOnce = false;
		startPJTouch = false;
		targetObjectIndex = -1;
	}
	#endregion

	#region Private API
	public void HandGestureTurnOff()
	{
		GetComponent<CharacterAnimator>().IsHandGestureRequired = false;
	}
	#endregion

	#region Public API
	public override void StartEndGameAnimation() {
		base.StartEndGameAnimation();
		GetComponent<CharacterAnimator>().IsHandGestureRequired = true;
	}
	public override void StartChallenge() {
		base.StartChallenge();
		targetObjectIndex = -1;
		// Challenge ids start at 1, hence the -1. Number sprites go to entries 0-2 of
		// AnswerBoxNumberSpriteRenderer and border sprites to entries 3-5 of
		// AnswerBoxSpriteRenderer. Entries 0-2 of that second list keep their sprites.
		AnswerBoxNumberSpriteRenderer[0].sprite = calculationBox[uniGameControllerInstance.CurrentChallengeId-1].EquationboxSprites[0];
		AnswerBoxNumberSpriteRenderer[1].sprite = calculationBox[uniGameControllerInstance.CurrentChallengeId-1].EquationboxSprites[1];
		AnswerBoxNumberSpriteRenderer[2].sprite = calculationBox[uniGameControllerInstance.CurrentChallengeId-1].EquationboxSprites[2];
		AnswerBoxSpriteRenderer[3].sprite = calculationBox[uniGameControllerInstance.CurrentChallengeId-1].AnsBoxBorderSprite[0];
		AnswerBoxSpriteRenderer[4].sprite = calculationBox[uniGameControllerInstance.CurrentChallengeId-1].AnsBoxBorderSprite[1];
		AnswerBoxSpriteRenderer[5].sprite = calculationBox[uniGameControllerInstance.CurrentChallengeId-1].AnsBoxBorderSprite[2];
		// Cleared so that each option's first correct drop in this challenge is counted in
		// CheckForDDCorrectAnswer.
		for(int i = 0; i<challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder.Count; i++) {
			challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[i].InteractionObject.GetComponent<Game_598_InteractionManager>().AnswerGiven = false;
		}
		// The challenge completes once four correct drops have been counted.
		uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge = 4;

	}
	/// <summary>
	/// Called on release over a collider. A hit object that is not one of this option's targets
	/// sends the option home. A hit is judged by GetObjDropResult, then scored and reported, and
	/// the option is either shown in the slot or bounced back.
	/// </summary>
	public override async void CheckForDDCorrectAnswer(GameObject optionObj, GameObject collidingObj, int sequenceId) {
        int interactingObjIndex = -1;
        // There is no break, so if an object is listed twice the last index wins.
        for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData.Length; i++) {
            if (collidingObj == ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[i].TargetObject) {
                interactingObjIndex = i;
            }
        }
        if (interactingObjIndex > -1) {
            bool result = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].GetObjDropResult(interactingObjIndex);
            if (result) {
				// An option that already filled a slot is not counted again. It only replays the
				// correct reaction and returns, skipping scoring and reporting.
				if (optionObj.GetComponent<Game_598_InteractionManager>().AnswerGiven) {
        			CorrectAnsReactionAfterDrag(optionObj, sequenceId);
					return;
				}
				optionObj.GetComponent<Game_598_InteractionManager>().AnswerGiven = true;
				// Closes this option's other correct slots and marks them occupied, so one option
				// can fill only one slot.
				for (int j = 0; j < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData.Length; j++) {

					if(collidingObj != ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[j].TargetObject && ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[j].IsCorrectTarget==true)
					{
						ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[j].IsCorrectTarget = false;
						ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[j].IsOccupied = true;
					}
				}
				//answers removed from other anims
				for (int j = 0; j < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; j++) {
					if(optionObj != ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j].InteractionObject && ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j].InteractionOptionData.IsCorrect)
					{

						for(int k = 0; k < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j].TargetObjData.Length; k++) 
						{
					
							if(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j].TargetObjData[k].TargetObject == collidingObj)
							{
								ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[j].TargetObjData[k].IsCorrectTarget = false;
                              break;
							}
						}
					}
				}
				targetObjectIndex = interactingObjIndex;
                uniGameControllerInstance.SwitchAvatar(true);
				activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
				correctAnsGivenForCurrentChallenge++;
				// With the total set to 4, the fourth counted drop sets challengeCompleted and
				// turns off the option colliders.
				if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge) {
                    challengeCompleted = true;
					ManageOptionColliderActivation(false);
                    if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit) {
						FadeWrongOptions(result);
					}
					else {
						FadeOtherOptions(sequenceId);
					}
                }
				// The success count rises only for a challenge finished with no penalised wrong
				// drop. It never rises for challenge 1 of a first-opportunity tutorial.
				if (!wrongSelectedOnce && challengeCompleted) {
					//static score
					if (!(uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId == 1)) {
                    	uniGameControllerInstance.SuccessfullCompleteChallenges++;
					}
				}
                // In a tutorial run, challenge 1 is not reported and later ids are reported one
                // lower; for example, challenge 3 reports as 2. The chosen answer is reported as
                // sequenceId + 1.
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                    {

                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (sequenceId + 1).ToString());

                    }
                }
                else
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (sequenceId + 1).ToString());

                }

            } else {
				// In EntryExit a wrong drop also ends the challenge with a celebration. Below, it
				// is then treated as correct for placement.
				if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit) {
					challengeCompleted = true;
                    uniGameControllerInstance.SwitchAvatar(true);
                    activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
				}
				else {
					uniGameControllerInstance.SwitchAvatar(false);
				}
                // A wrong drop counts against the player unless it is guided practice whose data
                // says wrong answers carry no penalty.
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty)) {
                    wrongSelectedOnce = true;
                    wrongAnsGivenCount++;
                }

                //Dark overaly Code
                if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit) {
					OptionDataContainer selectedObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId];
					FadeOutOptionSprites(selectedObject, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
				}
				if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                    {

                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (sequenceId + 1).ToString());

                    }
                }
                else
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (sequenceId + 1).ToString());

                }
			}
			// From here on, result decides only presentation. EntryExit forces it true, so any
			// drop there is placed in the slot.
			if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit) {
				result = true;
			}
			if (result) {
				if (StaticGameValues.ShouldCorrectObjMoveToTarget) {
					// After the move ends, the slot's SpriteObject, if one is set, takes the
					// option's sprite and is shown, then the shared correct reaction runs.
					optionObj.GetComponent<TransformAnimation>()?.MoveTo(collidingObj.transform.position, true, (a) => {
						if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject) {
							ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.GetComponent<SpriteRenderer>().sprite = a.GetComponent<SpriteRenderer>().sprite;
							ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.SetActive(true);
						} 
						CorrectAnsReactionAfterDrag(a, sequenceId);
					});
				}
				else {
					// Without the move, the slot sprite is set and shown at once and a fade is
					// started on it.
					if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject) {
						ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.GetComponent<SpriteRenderer>().sprite = optionObj.GetComponent<SpriteRenderer>().sprite;
						ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.SetActive(true);
						StartCoroutine(effectManagerInstance.FadeSprite(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.GetComponent<SpriteRenderer>(), 0f, 1f));
					}
					CorrectAnsReactionAfterDrag(optionObj, sequenceId);
				}
			}
			else {
				audioManagerInstance?.PlaySfxAudios(false);
				// The puff animator is moved to the option and triggered. A fade runs on the
				// option's sprite, and after 0.3 s a second fade runs and its layer and transform
				// are restored.
				poofObject.transform.position = optionObj.transform.position;
				poofObject.SetTrigger("PlayPoof");
				StartCoroutine(effectManagerInstance.FadeSprite(optionObj.GetComponent<SpriteRenderer>(), 0.2f, 0f));
				await WaitForSecondAsync(0.3f);
				StartCoroutine(effectManagerInstance.FadeSprite(optionObj.GetComponent<SpriteRenderer>(), 0f, 1f));
				optionObj.transform.parent.GetChild(1).gameObject.SetActive(false);
				effectManagerInstance.ResetLayerOfOption(optionObj);
				effectManagerInstance.SetInitialTransformValueOfOption(optionObj);
				await WaitForSecondAsync(0.5f);
				// Options are made clickable again here only from the second penalised wrong drop
				// on.
				if (wrongAnsGivenCount > 1) {
					StaticGameValues.CanClickGameOptions = true;
				}
				// The third penalised wrong drop times the challenge out. Clicks are locked, an
				// empty result is reported under the same tutorial id rules, wiggles stop and the
				// timeline jumps to the skip time. With fewer wrong drops, the jump goes to the
				// failed prompt if nothing is correct yet, and otherwise to the auto-complete
				// time.
				if (wrongAnsGivenCount > 2) {
					isChallengeTimeOut = true;
					StaticGameValues.CanClickGameOptions = false;
					if (!uniGameControllerInstance.GameData.IsFirstOppTutorial) {
						QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "", "");
					}
					else if (uniGameControllerInstance.CurrentChallengeId != 1) {
						QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "", "");
					}
					StopWiggleCoroutine();
					for (int i = 0; i < NumberSpriteRenderer.Count; i++) {
						StartCoroutine(effectManagerInstance.FadeSprite(NumberSpriteRenderer[i], 0.25f,0.3f));
					}
					JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].ChallangeData.ChallangeSkiptTime);
				}
				else if (correctAnsGivenForCurrentChallenge < 1) {
					JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].ChallangeData.ChallangeFailedPromptTime);
				}
				else {
					JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].ChallangeData.ChallangeAutoCompleteTime);
				}
			}
			}
		else {
			// The hit object is not one of this option's targets, so the option is sent back and
			// the drag state is reset.
			MoveObjToAPositionNew(effectManagerInstance.InitialObjPos, optionObj, true);
		}
	}
	/// <summary>
	/// Shared end of a placed drop, also reached when an already-answered option is dropped again.
	/// It resets the option, keeps it active only if ShouldStayVisible, marks it tapped and hides
	/// its parent's second child. After 0.05 s it pauses the timeline. When all answers are in,
	/// rewards play at the slot named by targetObjectIndex.
	/// </summary>
	public override async void CorrectAnsReactionAfterDrag(GameObject optionObj, int objID) {
		if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge) {
            StopWiggleCoroutine();
			rewardController.PlayRewardsWithAsync(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].TargetObjData[targetObjectIndex].TargetObject.transform.position);
		}
		effectManagerInstance.ResetLayerOfOption(optionObj);
		optionObj.SetActive(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].InteractionOptionData.ShouldStayVisible);
		effectManagerInstance.SetInitialTransformValueOfOption(optionObj);
		ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[objID].TappedOnce = true;
		audioManagerInstance?.PlaySfxAudios(true);
		optionObj.transform.parent.GetChild(1).gameObject.SetActive(false);
		await WaitForSecondAsync(0.05f);
		timeLineControllerInstance.Pause();
		await WaitForSecondAsync(0.1f);
		// Final answer: the number sprites fade, then after 0.7 s the timeline jumps to the
		// special animation and plays with the background audio lowered. Otherwise PromptFinished
		// runs.
		if(correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge) {
			for (int i = 0; i < NumberSpriteRenderer.Count; i++) {
				StartCoroutine(effectManagerInstance.FadeSprite(NumberSpriteRenderer[i], 0.25f,0.3f));
			}
			await WaitForSecondAsync(0.7f);
			JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].ChallangeData.ChallengeSpecialAnimTime);
			timeLineControllerInstance.Play();
			audioManagerInstance.ManageBgAudioDown();
		}
		else
		{
		PromptFinished();
		}
	}
	/// <summary>
	/// Host taps while the timeline is paused and options are clickable play a prompt for the first
	/// two taps only. Later taps are counted but do nothing.
	/// </summary>
	public override void PlayHostPrompt() {
		if (timeLineControllerInstance.isTimelinePaused && StaticGameValues.CanClickGameOptions) {
			hostTouchCount++;
			if (hostTouchCount <= 2) {
				canStartWaitForAnswer = false;
				if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice)
				{
					PlayHostCharacterPrompt();
				}
				else
				{
				PlayMessagePrompt();
				}
			}
		}
		else {
			// Otherwise, on the last challenge, a tap pauses the timeline and jumps to PJJumpTime.
			// This happens once, and only after StartPJTouch has been set.
			if (uniGameControllerInstance?.CurrentChallengeId == StaticGameValues.ChallengeCount && !touchHostOnce && startPJTouch) {
				startPJTouch = false;
				touchHostOnce = true;
				StaticGameValues.LastTouchTime = Time.time;
				timeLineControllerInstance.Pause();
				JumpToSpecificTime(PJJumpTime);// Should move to PJback idle point
			}
		}
	}

	#endregion

	#region Private API
	/// <summary>
	/// The answer-box number sprites are not faded in here, though FadeOutNumberAndAnswerBoxes
	/// fades them out.
	/// </summary>
	public void FadeInNumberAndANswerBoxes() {
		for (int i = 0; i < NumberSpriteRenderer.Count; i++) {
			StartCoroutine(effectManagerInstance.FadeInSprite(NumberSpriteRenderer[i], 0.25f));
		}
		for (int i = 0; i < AnswerBoxSpriteRenderer.Count; i++) {
			StartCoroutine(effectManagerInstance.FadeInSprite(AnswerBoxSpriteRenderer[i], 0.25f));
		}
	}

	public void FadeOutNumberAndAnswerBoxes() {
		for (int i = 0; i < AnswerBoxSpriteRenderer.Count; i++) {
			StartCoroutine(effectManagerInstance.FadeSprite(AnswerBoxSpriteRenderer[i], 0.25f, 0f));
		}
		for (int i = 0; i < AnswerBoxNumberSpriteRenderer.Count; i++) {
			StartCoroutine(effectManagerInstance.FadeSprite(AnswerBoxNumberSpriteRenderer[i], 0.25f, 0f));
		}
		// Number sprites are faded out only on challenge 5; on other challenges they stay as they
		// are.
		if(uniGameControllerInstance.CurrentChallengeId == 5) {
			for (int i = 0; i < NumberSpriteRenderer.Count; i++) {
				StartCoroutine(effectManagerInstance.FadeSprite(NumberSpriteRenderer[i], 0.25f, 0f));
			}
		}
	}
	/// <summary>
	/// After 0.1 s, animates the object to pos. On arrival it hides the parent's second child shown
	/// at pickup, re-enables the Animator that OnMouseDown turned off, and restores layer and
	/// transform. If setOppVariable is true, it also resets the drag-drop state.
	/// </summary>
	public async void MoveObjToAPositionNew(Vector2 pos, GameObject objToMove, bool setOppVariable) {
		await WaitForSecondAsync(0.1f);
		objToMove.GetComponent<TransformAnimation>()?.MoveTo(pos, (a) => {
			a.transform.parent.GetChild(1).gameObject.SetActive(false);
			if (a.GetComponent<Animator>() != null) {
				a.GetComponent<Animator>().enabled = true;
			}
			effectManagerInstance.ResetLayerOfOption(a);
			effectManagerInstance.SetInitialTransformValueOfOption(a);
			if (setOppVariable) {
				ResetVerablesAfterDragDrop();
			}
		});
	}
	public void WiggleObject(GameObject obj) {
		StartCoroutine(effectManagerInstance.WiggleOption(obj.transform, 0.4f, 2, false));
	}
	public void HandGestureRequiredbool(bool handGestureRequired) {
		gameObject.GetComponent<CharacterAnimator>().IsHandGestureRequired = handGestureRequired;
	}
	/// <summary>
	/// Stops the wiggle coroutine recorded by each animal of the current challenge and resets its
	/// rotation. Animals with none recorded are left alone.
	/// </summary>
	public void StopWiggleCoroutine() {
		for (int i = 0; i < calculationBox[uniGameControllerInstance.CurrentChallengeId - 1].Animals.Count; i++) {
			if (calculationBox[uniGameControllerInstance.CurrentChallengeId - 1].Animals[i].gameObject.GetComponent<Game_598_AnimalInteraction>().LastCoroutine != null) {
				StopCoroutine(calculationBox[uniGameControllerInstance.CurrentChallengeId - 1].Animals[i].gameObject.GetComponent<Game_598_AnimalInteraction>().LastCoroutine);
				calculationBox[uniGameControllerInstance.CurrentChallengeId-1].Animals[i].gameObject.GetComponent<Game_598_AnimalInteraction>().ResetRotation();
			}
		}
	}
	#endregion
}

/// <summary>
/// Per-challenge sprites and animals, set in the Inspector through private serialized lists that
/// sit behind public properties.
/// </summary>
[Serializable]
public class CalculationBox {
	[SerializeField] private List<Sprite> equationboxSprites;
	[SerializeField] private List<GameObject> animals;
	[SerializeField] private List<Sprite> ansBoxBorderSprite;

	public List<Sprite> EquationboxSprites {get{return equationboxSprites;}set{equationboxSprites = value;}}
	public List<GameObject> Animals {get{return animals;}set{animals = value;}}
	public List<Sprite> AnsBoxBorderSprite {get{return ansBoxBorderSprite;}set{ansBoxBorderSprite = value;}}
}
