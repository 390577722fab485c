/*
 * Runs another option-picking game on ChallengeController and adds its own idle prompt and timeout
 * logic in Update. Input is accepted as soon as a challenge starts, and each frame Update compares
 * the time since the last touch against the prompt and challenge limits. Taps are scored in the
 * shared pattern; a correct tap stores its option in currentObj so that PlaySparkles can later
 * play the reward effect there. After three penalised wrong answers the game skips and records a
 * timeout. FadeOutOptions dims the incorrect options, and FadeInOptions restores all of them.
 */
using UnityEngine;

public class Game_588_ChallengeController : ChallengeController
{
    /// <summary>
    /// Looked up once in Awake by searching the scene rather than set in the Inspector.
    /// </summary>
    private RewardController rewardController;

    /// <summary>
    /// Option object of the most recent correct tap; PlaySparkles reads it.
    /// </summary>
    private GameObject currentObj;


    /// <summary>
    /// FindObjectOfType returns whichever matching RewardController it finds first, so the scene is
    /// expected to hold only one.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        rewardController = FindObjectOfType<RewardController>();
    }

    /// <summary>
    /// Needs a correct tap first, because currentObj is set only in the correct branch of
    /// CheckForCorrectAnswer.
    /// </summary>
    public void PlaySparkles()
    {
        rewardController.PlayRewardsWithAsync(currentObj.transform.position);
    }


    /// <summary>
    /// Opening input right after base.StartChallenge lets options be tapped from the start of the
    /// challenge.
    /// </summary>
    public override void StartChallenge()
    {
        base.StartChallenge();
        AcceptOptionInput();
    }
    
    public override void Update()
    {
        // Timing runs only while a challenge is in progress, not yet completed, and waiting for an
        // answer is allowed. With a null controller, the lifted comparison is false and nothing
        // runs.
        if (uniGameControllerInstance?.CurrentChallengeId > 0 && !challengeCompleted && canStartWaitForAnswer)
        {
            // Lifted comparisons against a null GameData duration are false, so no prompt or
            // timeout fires without data. Example: FirstPromptDuration 10 and
            // MaxDurationForChallenge 20 give a prompt 10 s after the last touch and a timeout 20
            // s after that prompt.
            if (!PromptOnce && Time.time - StaticGameValues.LastTouchTime > uniGameControllerInstance?.GameData?.FirstPromptDuration)
            {
                // Resetting LastTouchTime makes the timeout count from the prompt rather than from
                // the last touch.
                StaticGameValues.LastTouchTime = Time.time;
                SetVariablesForPromptTime();
                CallOptionVisibilityDelegate();
                PlayMessagePrompt();
                uniGameControllerInstance?.SwitchAvatar(false);
            }
            else if (PromptOnce && (Time.time - StaticGameValues.LastTouchTime > uniGameControllerInstance?.GameData?.MaxDurationForChallenge))
            {
                // The timeout result is reported without option arguments, using the tutorial
                // numbering: challenge 1 is not reported and later challenges are reported one
                // lower.
                isChallengeTimeOut = true;
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1);
                }
                else
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId);
                // The timeout reaction is picked from timeoutActionMap by the game's TimeoutType.
                timeoutActionMap[uniGameControllerInstance.GameData.TimeoutType]();
                uniGameControllerInstance?.SwitchAvatar(false);
            }
        }
    }

    #region Option Selection

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool tempIsCorrect = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool tempShouldStayVisible = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer tempData = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        SetVariablesBeforeAnswerCheck();
        if (tempIsCorrect)
        {
            audioManagerInstance.PlaySfxAudios(true);

            // Stores the tapped option for PlaySparkles; the null assignment is replaced on the
            // next line.
            currentObj = null;
            currentObj = tempData.InteractionObject;
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
            }
            else
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }
            correctAnsGivenForCurrentChallenge++;
            // Completion needs TotalCorrectOptionsInEachChallenge correct taps. The last of them
            // turns the colliders off and clears its own TappedOnce.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            if (!wrongSelectedOnce && challengeCompleted)
            {
                if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || !(uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId == 1))
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        else
        {
            // A wrong tap wiggles only the option's own transform.
            StartCoroutine(effectManagerInstance.WiggleOption(tempData.InteractionObject.transform, 0.4f, 2, false));
            // In EntryExit a wrong tap ends the challenge with positive audio and the celebrating
            // avatar. Elsewhere it gets the negative feedback.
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
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            if (StaticGameValues.ShouldWrongAnswerFade)
            {
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                    FadeOutOptionSprites(tempData, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }
            // The penalty applies unless this is GuidedPractice without IncorrectAnswerHasPenlty.
            // Penalised taps raise wrongAnsGivenCount toward the skip and block the success count.
            if ((uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice)
                || ((uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice)
                    && ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }

    /// <summary>
    /// async void: the caller returns at the first await. Fading depends only on the correct-answer
    /// count, and the base FadeWrongOptions or FadeOtherOptions picks which options fade for the
    /// experience.
    /// </summary>
    public async override void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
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
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.1f);
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns)
        {
            // The skip path runs only when the penalised count is exactly 3.
            if (wrongAnsGivenCount == 3)
            {
                if (effectManagerInstance.ShouldWrongAnswerShowBack)
                {
                    for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                    {
                        OptionDataContainer tempData = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                        FadeInOptionSprites(tempData);
                    }
                }
                CallOptionVisibilityDelegate();
                // Waiting FadeSpeed seconds gives any fade-in time before the skip starts.
                await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
                // After the three-wrong skip this game also marks a timeout, logs it under the same
                // challenge id as other results, and ends the skip at once.
                SkipAfter3WrongAns();

                // Challange timeout
                isChallengeTimeOut = true;
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                        QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1);
                }
                else
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId);
                SetVariablesForSkipTime();
                CallOptionVisibilityDelegate();
                SkipAnimFinished();
            }
            else
            {
                // Otherwise the timeline jumps to the tapped option's own time 0.1 s after the
                // pause, whether the tap was right or wrong.
                JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
            }
        }
        else
        {
            JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }

    #endregion

    #region Skip Animation

    /// <summary>
    /// Dims each incorrect option's SpriteRenderer to 0.25 over 0.7 s and leaves correct options as
    /// they are.
    /// </summary>
    public void FadeOutOptions()
    {
        for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer currentOption = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (!(currentOption.InteractionOptionData.IsCorrect))
            {
                StartCoroutine(effectManagerInstance.FadeSprite(currentOption.InteractionObject.GetComponent<SpriteRenderer>(), 0.7f, 0.25f));
            }
        }
    }
    /// <summary>
    /// Fades every option's SpriteRenderer to 1 over 0.65 s, which reverses what FadeOutOptions did
    /// to the incorrect ones.
    /// </summary>
    public void FadeInOptions()
    {
        for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer currentOption = ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            StartCoroutine(effectManagerInstance.FadeSprite(currentOption.InteractionObject.GetComponent<SpriteRenderer>(), 0.65f, 1));
        }
    }

    #endregion
}
