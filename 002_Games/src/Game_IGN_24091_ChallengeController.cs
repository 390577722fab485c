/*
 * Specialises the challenge flow for a three-option game in which each option carries an overlay
 * sprite at child index 1. A correct answer makes the other options' overlays opaque, plays the
 * reward and celebration, and updates the counters. A wrong answer wiggles only while fewer than
 * two penalised mistakes have been recorded. CheckAnswer_OptionSelection then jumps the timeline
 * to the option's response or, on the third penalised mistake with skipping enabled, covers every
 * option and calls SkipAfter3WrongAns. CorrectAnswerFinished reveals correctElements and then
 * either ends the challenge or reopens input. timeArray and rewardController are also read by
 * Game_IGN_24091_InteractionManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Game_IGN_24091_ChallengeController : ChallengeController
{
    [SerializeField] public GameObject glass;

    /// <summary>
    /// Holds timeline times used by Game_IGN_24091_InteractionManager: index 0 before its
    /// IncreaseIndex runs, and index 1 afterwards.
    /// </summary>
    [SerializeField] public float[] timeArray;

    [SerializeField] public RewardController rewardController;

    /// <summary>
    /// VisibleAllOptions hides element 0 and shows every other element.
    /// </summary>
    [SerializeField] public GameObject[] visiblegameobj;

    /// <summary>
    /// These are made fully opaque each time CorrectAnswerFinished runs.
    /// </summary>
    [SerializeField]
    public GameObject[] correctElements;


    public void GlassOff()
    {
        glass.SetActive(false);
    }

    public void StartGlassOff()
    {
        // This fades the overlay at child 1 of options 0 to 2 of the current challenge to alpha 0,
        // all at once, so each challenge needs at least three options and each option a second
        // child.
        for (int i = 0; i < 3; i++)
        {
            base.StartCoroutine(effectManagerInstance.FadeSprite(challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId - 1)].OptionInfoHolder[i].InteractionObject.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>(), 0.5f, 0));

        }
    }
    public void StartGlassOn(int correctans)
    {

        // Overlay alpha is set to 1 immediately, with no fade, for each of options 0 to 2 except
        // correctans. An index outside 0 to 2, such as the 99 passed on the skip path, covers all
        // three options.
        for (int i = 0; i < 3; i++)
        {
            if (i != correctans)
            {
                Color tempcol = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId - 1)].OptionInfoHolder[i].InteractionObject.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().color;

                // Color is a struct, so the copy is changed and then assigned back; editing the
                // copy alone would leave the renderer unchanged.
                tempcol.a = 1;

                challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId - 1)].OptionInfoHolder[i].InteractionObject.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().color = tempcol;

            }
        }
    }
    public void VisibleAllOptions()
    {
        for (int i = 0; i < visiblegameobj.Length; i++)
        {
            // With four objects, the first is hidden and the other three are shown.
            if (i == 0)
            {
                visiblegameobj[i].SetActive(false);
            }
            else
            {
                visiblegameobj[i].SetActive(true);
            }
        }
    }
    public void VissibleCorrectEleemnts()
    {
        for (int i = 0; i < correctElements.Length; i++)
        {
            Color temp = correctElements[i].GetComponent<SpriteRenderer>().color;
            // Only alpha changes, and each element's RGB is kept.
            temp.a = 1;

            correctElements[i].GetComponent<SpriteRenderer>().color = temp;

        }
    }
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool tempIsCorrect = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId - 1)].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool tempShouldStayVisible = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId - 1)].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer tempCurrentOptionDataContainerInLoop = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();

        if (tempIsCorrect)
        {
            // The overlays go on the other two options, leaving only the chosen one uncovered
            // before the reward plays at its position.
            StartGlassOn(itemSeqId);
            var pos = (Vector2)(challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId - 1)].OptionInfoHolder[itemSeqId].InteractionObject.transform.position);
            rewardController.PlayRewardsWithAsync(pos);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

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

            // A correct option is counted once: TappedOnce stays set, so a second tap on it is ignored.
            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;

            // The pre-increment counts this answer first. With a target of 1, the first correct
            // tap completes the challenge, switches option colliders off and clears this option's
            // TappedOnce.
            if ((++correctAnsGivenForCurrentChallenge) >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                this.challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
      

         
            // Success counts only when there was no penalised wrong answer, and not for tutorial
            // challenge 1.
            if (!wrongSelectedOnce && challengeCompleted && (!uniGameControllerInstance.GameData.IsFirstOppTutorial || uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
            {
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        else
        {
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {
                // The count is raised only further down, so with counts 0 and 1 the option
                // wiggles. The wrong tap that arrives at count 2 does not wiggle.
                if (wrongAnsGivenCount < 2)
                {
                    base.StartCoroutine(effectManagerInstance.WiggleOption(
                        ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform, 0.3f, 2));
                }

                uniGameControllerInstance.SwitchAvatar(false);
                audioManagerInstance?.PlaySfxAudios(false);
            }

          

            // Tutorial challenge 1 is not reported, and later ids shift down by one. "0" marks a
            // wrong answer.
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

            // Wrong options fade to FadeValue only with the global fade switch on and outside
            // EntryExit.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(tempCurrentOptionDataContainerInLoop, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // Only penalised answers raise wrongAnsGivenCount, which both the wiggle limit and the
            // three-strike skip read.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice ||
                (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice &&
                    challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }
        }
        // The follow-up is async void, so this method returns at its first await.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }
    public async override void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Once the target is met, the wrong options fade outside EntryExit, and in EntryExit every
        // option except the tapped one fades.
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
        // With exactly three penalised mistakes and skipping enabled, all overlays go on (99
        // excludes none). Options may fade back in, and then every option sprite fades to 0.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            StartGlassOn(99);
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer tempCurrentOptionDataContainerInLoop = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

                    FadeInOptionSprites(tempCurrentOptionDataContainerInLoop);
                }
            }

            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer tempCurrentOptionDataContainerInLoop = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                StartCoroutine(effectManagerInstance.FadeSprite(tempCurrentOptionDataContainerInLoop.InteractionObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0));
            }
            CallOptionVisibilityDelegate();

            // The wait lasts FadeSpeed, the same duration passed to the fades, before
            // SkipAfter3WrongAns runs.
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            SkipAfter3WrongAns();
        }
        else
        {
            // Otherwise the timeline plays the tapped option's response.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }

    public async override void CorrectAnswerFinished()
    {
        // This restores background audio, pauses the timeline and reveals correctElements on every
        // run, even when more correct answers are still needed.
        audioManagerInstance.ManageBgAudioUp();
        timeLineControllerInstance.Pause();
        CallOptionVisibilityDelegate();

        VissibleCorrectEleemnts();
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            // Correct options fade out only when the effect manager asks for it. A 0.8 s wait
            // follows before the challenge ends.
            if (effectManagerInstance.ShouldCorrectOptionsFadesBeforeChallengeEnds)
            {
                for (var i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer tempCurrentOptionDataContainerInLoop = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    if (tempCurrentOptionDataContainerInLoop.InteractionOptionData.IsCorrect)
                    {
                        FadeOutOptionSprites(tempCurrentOptionDataContainerInLoop, effectManagerInstance.FadeSpeed);
                    }
                }
            }

            await WaitForSecondAsync(0.8f);

            // Without a special animation, progress is recorded from the challenge start to now
            // and the update delegate is raised. With one, the timeline either pauses for input
            // or, after the skip variables are set, jumps to the skip time or to the
            // special-animation time.
            if (!uniGameControllerInstance.GameData.IsSpecialAnimAfterChallenge)
            {
                AddChallengeProgressData(challengeStartTime, DateTime.Now.ToString());
                CallChallengeUpdateDelgate(false);
            }
            else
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
        }
        else
        {
            // While the target is not yet reached, options accept taps again. The idle and answer
            // timers restart, because LastTouchTime and CurrentChallengeStartTime both get the
            // current Time.time.
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
        }
    }
}
