/*
 * Drives one challenge type in which a top picture and its frame change per challenge and options
 * are judged right or wrong. StartChallenge loads that challenge's two sprites and hides them. A
 * tap runs CheckForCorrectAnswer, which gives feedback, reports the result and updates the
 * counters. It then calls CheckAnswer_OptionSelection, which either skips after the third wrong
 * tap or moves the timeline to the chosen option's time. During the tutorial, the first challenge
 * answers itself and is not reported, so later challenges are reported one id lower.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GP_Game_510ChallangeController : ChallengeController
{
    [SerializeField] private GameObject topImage;

    [SerializeField] private RewardController reward;

    /// <summary>
    /// One entry per challenge, indexed by CurrentChallengeId - 1. The list needs at least as many
    /// entries as there are challenges, or StartChallenge indexes past its end.
    /// </summary>
    [SerializeField] private List<GP_Game_510_MidImageRed> topImageList;

    private Coroutine wiggleCoroutine;
   
    public override void StartChallenge()
    {
        base.StartChallenge();
        // Challenge ids start at 1, so challenge 1 reads entry 0. Child 0 of topImage is the frame
        // renderer, which gets the matching frame sprite.
        topImage.GetComponent<SpriteRenderer>().sprite = topImageList[uniGameControllerInstance.CurrentChallengeId - 1].TopImageMainList;
        topImage.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = topImageList[uniGameControllerInstance.CurrentChallengeId - 1].TopImageFrameList;
        // Both renderers start fully transparent. They only become visible when FadeImage or
        // another fade raises their alpha later.
        Color temp = topImage.GetComponent<SpriteRenderer>().color;
        temp.a = 0f;
        topImage.GetComponent<SpriteRenderer>().color = temp;
        topImage.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = temp;
    }

    public override void QuestionFinished()
    {
        // The inner block runs for every challenge except challenge 1 while the first-opportunity
        // tutorial is on. That tutorial challenge goes to the else branch and answers itself.
        if(!uniGameControllerInstance.GameData.IsFirstOppTutorial || uniGameControllerInstance.CurrentChallengeId != 1)
        {
            audioManagerInstance.ManageBgAudioUp();
            StaticGameValues.LastTouchTime = Time.time;
            uniGameControllerInstance.SwitchAvatar(true);

            // When the prompt is the same as the question, the first finish after the question
            // only clears the flag and goes on to wait for an answer. Any later finish counts as
            // the prompt ending and hands off to PromptFinished.
            if (uniGameControllerInstance.GameData.IsPromptSameAsQustion) {
                if (QuestionNotPrompt) {
                    QuestionNotPrompt = false;
                } else {
                    PromptFinished(); return;
                }
            }

            // Stops the timeline here so it waits for a tap. A tap later moves it with
            // JumpToSpecificTime.
            timeLineControllerInstance.Pause();
          
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;

            if (uniGameControllerInstance.CurrentChallengeId == 1) { TutHandSwitch(true);}
            ShowSpriteImmediately(0.2f);
        }
        else
        {
            // The tutorial challenge picks option index 1, the second option, for the player. This
            // goes through the normal answer path.
            CheckForCorrectAnswer(1);
        }
           
    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // itemSeqId is a 0-based index into this challenge's options. It is sent to reporting as
        // itemSeqId + 1, so index 1 is reported as "1"-based option 2.
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool tempShouldStay = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer tempOptions = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        SetVariablesBeforeAnswerCheck();

        if (tempIsCorrect)
        {
            reward.PlayRewardsWithAsync(topImage.transform.position);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                // With the tutorial on, challenge 1 is not reported and later ids shift down by
                // one. For example, challenge 3 is reported as 2 with result "1".
                if (uniGameControllerInstance.CurrentChallengeId != 1) QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
            }
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;

            // The challenge completes once the correct-tap count reaches
            // TotalCorrectOptionsInEachChallenge. The option colliders are then turned off so no
            // further taps register.
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // The success tally only grows when the challenge completed with no wrong tap. The
            // tutorial challenge 1 is left out of it.
            if (!wrongSelectedOnce && challengeCompleted && ((!uniGameControllerInstance.GameData.IsFirstOppTutorial) || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
        }
        else
        {
            StartCoroutine(effectManagerInstance.WiggleOption(tempOptions.InteractionObject.transform, 0.4f, 2));
            // In the EntryExit experience a wrong tap still ends the challenge, with the same
            // celebration as a right one. wrongAnsGivenCount still increases below.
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
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;

            // A wrong option is only dimmed to the effect manager's FadeValue outside EntryExit
            // and when the global fade flag is set.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(tempOptions,
                                effectManagerInstance.FadeSpeed,
                                effectManagerInstance.FadeValue);
            }

            wrongAnsGivenCount++;
        }

        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldStay);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }

    /// <summary>
    /// Counts a success if no wrong tap happened, then fades every option over 0.75 seconds.
    /// Options fade to half alpha, except in challenge 3, where they vanish entirely. The
    /// 0.8-second wait lets those fades finish before SkipAnimFinished runs.
    /// </summary>
    public override async void PlaySkipAnimation()
    {
        if (!wrongSelectedOnce)
            uniGameControllerInstance.SuccessfullCompleteChallenges++;
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempInfoContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (uniGameControllerInstance.CurrentChallengeId != 3)
            {
                FadeOutOptionSprites(tempInfoContainer,
                    0.75f,
                    0.5f);
            }
            else
            {
                FadeOutOptionSprites(tempInfoContainer,
                    0.75f,
                    0f);
            }
        }

        await WaitForSecondAsync(0.8f);
        IsChallengeTimeout = false;
        SkipAnimFinished();
    }

    /// <summary>
    /// The timeline is paused and given 0.1 seconds before either branch runs. The equality test
    /// means the skip fires on exactly the third wrong tap counted by CheckForCorrectAnswer.
    /// </summary>
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.1f);

        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            // Wrong options that were faded are first brought back. Then only the correct ones
            // stay at full alpha, while the wrong ones drop to 0.5.
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer tempInfoContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(tempInfoContainer);
                }
            }

            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer tempInfoContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                if (!tempInfoContainer.InteractionOptionData.IsCorrect)
                {
                    FadeOutOptionSprites(tempInfoContainer,
                    effectManagerInstance.FadeSpeed,
                    0.5f);
                }
            }

            // Hides the top picture and its frame over 0.75 seconds. SkipAfter3WrongAns is then
            // called after FadeSpeed seconds.
            StartCoroutine(effectManagerInstance.FadeSprite(topImage.GetComponent<SpriteRenderer>(), 0.75f, 0f));
            StartCoroutine(effectManagerInstance.FadeSprite(topImage.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>(), 0.75f, 0f));
            CallOptionVisibilityDelegate();
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            SkipAfter3WrongAns();
        }
        else
        {
            if (tempIsCorrect)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer tempInfoContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    if (!tempInfoContainer.InteractionOptionData.IsCorrect)
                    {
                        FadeOutOptionSprites(tempInfoContainer,
                            effectManagerInstance.FadeSpeed,
                            0.5f);
                    }
                }
            }

            // Plays the timeline segment tied to the tapped option, right or wrong. On a right tap
            // the wrong options are dimmed first.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }

    /// <summary>
    /// Fades the top picture and its frame together over 0.35 seconds to the given alpha. For
    /// example, 1 shows them and 0 hides them.
    /// </summary>
    public void FadeImage(float FadeValue)
    {
        StartCoroutine(effectManagerInstance.FadeSprite(topImage.GetComponent<SpriteRenderer>(), 0.35f, FadeValue));
        StartCoroutine(effectManagerInstance.FadeSprite(topImage.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>(), 0.35f, FadeValue));
    }

    /// <summary>
    /// Dims only the correct options, to half alpha over 0.35 seconds.
    /// </summary>
    public void FadeOptionImage()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempInfoContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (tempInfoContainer.InteractionOptionData.IsCorrect)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(tempInfoContainer.InteractionObject.GetComponent<SpriteRenderer>(), 0.35f, 0.5f));
            }
        }
    }
}

/// <summary>
/// Holds the picture and frame sprites for one challenge. Values are set in the inspector through
/// the serialized fields.
/// </summary>
[Serializable]
public class GP_Game_510_MidImageRed
{
    [SerializeField] private Sprite topImageMainList;
    [SerializeField] private Sprite topImageFrameList;

    public Sprite TopImageMainList
    {
        get { return topImageMainList; }
        set { topImageMainList = value; }
    }

    public Sprite TopImageFrameList
    {
        get { return topImageFrameList; }
        set { topImageFrameList = value; }
    }
}
