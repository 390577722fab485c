/*
 * Runs each challenge of a timeline-driven choice game. StartChallenge moves the timeline to the
 * challenge start and shows three per-challenge middle sprites. QuestionFinished pauses the
 * timeline and opens input, and a tap reaches CheckForCorrectAnswer, which plays feedback, reports
 * the result and updates counters. CheckAnswer_OptionSelection then fades options and either skips
 * the challenge or jumps the timeline to the chosen option's reaction. Every per-challenge list is
 * indexed with CurrentChallengeId - 1, so ids count from 1 and each list needs an entry for every
 * challenge. The wiggle coroutine handle is shared by wrong-answer feedback and answer checks.
 */
using UnityEngine;

public class GP_Game_523ChallangeController : ChallengeController
{
    [SerializeField] private RewardController reward;

    /// <summary>
    /// One entry per challenge, read at CurrentChallengeId - 1; challenge 2 uses element 1, so the
    /// list needs at least as many entries as there are challenges.
    /// </summary>
    [SerializeField] private System.Collections.Generic.List<MiddleOptions> middleOptions;

    [SerializeField] private SpriteRenderer middleOptions1;
    [SerializeField] private SpriteRenderer middleOptions2;
    [SerializeField] private SpriteRenderer middleOptions3;


    /// <summary>
    /// Handle of the running wiggle coroutine, kept so a new wiggle or an answer check can stop it
    /// and reset rotations first. Null until the first wrong answer.
    /// </summary>
    Coroutine wiggleCoroutine;
    public override async void StartChallenge()
    {
        //setting the starting time for the challenge on the timeline
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);


        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();
        // The three shared renderers get this challenge's sprites before the fade coroutines
        // start, so the fades act on the new sprites.
        middleOptions1.sprite = middleOptions[uniGameControllerInstance.CurrentChallengeId - 1].MiddleSprites_1;
        middleOptions2.sprite = middleOptions[uniGameControllerInstance.CurrentChallengeId - 1].MiddleSprites_2;
        middleOptions3.sprite = middleOptions[uniGameControllerInstance.CurrentChallengeId - 1].MiddleSprites_3;
        StartCoroutine(effectManagerInstance.FadeSprite(middleOptions1, 0f, 1f));
        StartCoroutine(effectManagerInstance.FadeSprite(middleOptions2, 0f, 1f));
        StartCoroutine(effectManagerInstance.FadeSprite(middleOptions3, 0f, 1f));


        // Puts every option of the new challenge back at unit scale, so an enlargement left by
        // ScaleObject on an earlier correct answer does not carry over.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.localScale = Vector3.one;
        }

        FadeAllOptions(0f);
    }

    public override void QuestionFinished()
    {
        // Challenge 1 of a tutorial game skips waiting for input and auto-answers with option 0.
        if(!uniGameControllerInstance.GameData.IsFirstOppTutorial || uniGameControllerInstance.CurrentChallengeId != 1)
        {
            GameData gameData = uniGameControllerInstance.GameData;
            audioManagerInstance.ManageBgAudioUp();
            StaticGameValues.LastTouchTime = Time.time;
            uniGameControllerInstance.SwitchAvatar(true);
            // When the prompt and the question are the same audio, this method runs twice. The
            // first call clears QuestionNotPrompt and opens input below; the next call hands off
            // to PromptFinished and returns without pausing.
            if (gameData.IsPromptSameAsQustion)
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
            // Input opens only after the timeline is paused, so the game waits on this frame for a
            // tap.
            timeLineControllerInstance.Pause();
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            // The tutorial hand is shown only on the first challenge.
            if (uniGameControllerInstance.CurrentChallengeId == 1)
            {
                TutHandSwitch(true);
            }
        }
        else
        {
            CheckForCorrectAnswer(0);
        }
    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // All three values come from the tapped option of the current challenge; itemSeqId is its
        // 0-based position in OptionInfoHolder.
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool tempShouldOptionStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer tempOptionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();
        // A wiggle still running from an earlier wrong tap is stopped and every option's rotation
        // reset, so no option is left tilted when the new feedback starts.
        if (wiggleCoroutine != null)
        {
            StopCoroutine(wiggleCoroutine);
            ResetAngle();
        }
        if (tempIsCorrect)
        {
            StartCoroutine(effectManagerInstance.ScaleObject(tempOptionData.InteractionObject,0.3f,1.1f,1.1f));
            reward.PlayRewardsWithAsync(tempOptionData.InteractionObject.transform.position);            
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            // In a tutorial game challenge 1 is not reported, and later ids are shifted down by
            // one; challenge 3 is reported as 2. The result is "1" for correct, and the option
            // number is 1-based (itemSeqId 0 becomes "1").
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }
            //Check for challenge completion
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                // The counter is pre-incremented before the comparison. With
                // TotalCorrectOptionsInEachChallenge 2, the first correct tap makes it 1 and the
                // second makes it 2, which completes the challenge and turns off every option
                // collider.
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            // The success count rises only if no wrong pick was flagged for this challenge, and
            // never for the tutorial's first challenge.
            if (!wrongSelectedOnce && challengeCompleted && (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))
            {
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        else
        {
            //Wiggle the selected option on wrong selection
            WiggleOption(tempOptionData.InteractionObject);
            // In the EntryExit experience a wrong pick still ends the challenge, with the positive
            // sound and the celebration; other experiences show the negative avatar and sound.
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
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());
            }
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            // The wrong option fades using the effect manager's speed and value, except in
            // EntryExit, where it stays as it is.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(tempOptionData, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }
            // Feeds the exact-three check in CheckAnswer_OptionSelection.
            wrongAnsGivenCount++;
        }
        // Visibility is set before the follow-up step so the option's state is settled before the
        // fades and timeline jump there.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldOptionStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }

    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Fading runs only once the required number of correct answers is reached; EntryExit keeps
        // the picked option and fades all others.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {

            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                FadeWrongOptions(tempIsCorrect);
            else
                FadeOtherOptions(itemSeqId);
        }
        // The timeline stays paused through the 0.1 s wait, so the jump or skip below starts from
        // a stopped state.
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.1f);



        // The skip fires only when the count equals exactly 3, so a fourth wrong answer does not
        // trigger it again. It counts as a successful challenge only with no penalised wrong pick.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            if (!wrongSelectedOnce)
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            // When the effect manager asks for it, every option of the challenge fades back in
            // before the skip, including any faded after wrong answers.
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer tempOptionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(tempOptionData);
                }
            }
            CallOptionVisibilityDelegate();
            // Waiting FadeSpeed seconds lets the fade-in run before SkipAfter3WrongAns takes over.
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            SkipAfter3WrongAns();
        }
        else
        {
            // Each option has its own start time on the timeline, so playback goes on from the
            // reaction for the tapped option.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }

    public override async void PlaySkipAnimation()
    {

        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempOptionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            // Option sprites fade out only when ShouldAllOptionsFadeInSkip is set; the three
            // middle sprites below fade in every case.
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(tempOptionData, 0.75f, 0f);
            }
        }

        StartCoroutine(effectManagerInstance.FadeSprite(middleOptions1, 0.75f, 0f));
        StartCoroutine(effectManagerInstance.FadeSprite(middleOptions2, 0.75f, 0f));
        StartCoroutine(effectManagerInstance.FadeSprite(middleOptions3, 0.75f, 0f));

        // The 0.8 s wait is longer than the 0.75 passed to each fade; isChallengeTimeOut is
        // cleared just before SkipAnimFinished is called.
        await WaitForSecondAsync(0.8f);
        isChallengeTimeOut = false;
        SkipAnimFinished();
    }

    public void WiggleOption(GameObject option)
    {
        // Only one wiggle runs at a time; stopping the earlier one and resetting angles keeps two
        // coroutines from rotating options together.
        if (wiggleCoroutine != null)
        {
            StopCoroutine(wiggleCoroutine);
            ResetAngle();
        }
        // The handle is stored so the next wiggle or answer check can stop this one.
        wiggleCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(option.transform,0.4f,2,false));
    }

    public void ResetAngle()
    {
        // Sets every option of the current challenge to identity rotation, not only the one that
        // wiggled.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.rotation = Quaternion.identity;
        }
    }
}

[System.Serializable]
public class MiddleOptions
{
    /// <summary>
    /// The three sprites for one challenge, shown in middleOptions1 to middleOptions3 by
    /// StartChallenge.
    /// </summary>
    public Sprite MiddleSprites_1;
    public Sprite MiddleSprites_2;
    public Sprite MiddleSprites_3;
}
