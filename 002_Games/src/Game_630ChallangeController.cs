/*
 * Runs game 630's challenges: each challenge shows its own sentence sprite, checks picked options,
 * gives reward or wiggle-and-fade feedback, reports the result, then jumps the paused timeline to
 * the option's time or skips after three wrong answers. Fish objects are extra interactions: a tap
 * pauses the timeline, plays the fish's clip with captions parsed from JSON text assets at Start,
 * and allows answer waiting again once the clip ends. A fish's index in FishObjects is also its
 * caption index in ExtraAudioToPlayParsedSRT. Challenge ids are 1-based, so per-challenge lists
 * are read at CurrentChallengeId - 1.
 */
using System;
using System.Collections.Generic;
using IgniteAccessibilityOptions.ClosedCaptioning;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Pairs a fish object with the clip it plays; serializable so the list can be filled in the
/// inspector.
/// </summary>
[Serializable]
public class FishData
{
    public AudioClip FishAudioClip;
    public GameObject FishObject;
}
public class Game_630ChallangeController : ChallengeController
{
    [SerializeField] private RewardController reward;
    [SerializeField] private GameObject sentenceObject;
    [SerializeField] List<Sprite> sentenceSprite;
    [SerializeField] private List<FishData> FishObjects;

    //For SRT
    [SerializeField] private List<TextAsset> extraAudiosText;
    [SerializeField] private AudioSource characterAudioSource;
    
    [HideInInspector]
    public List<SRTParser> ExtraAudioToPlayParsedSRT = new List<SRTParser>(3);

    /// <summary>
    /// Kept so a new answer can stop a wiggle that is still running.
    /// </summary>
    private Coroutine wiggleObjectCoroutine;
    private Game_630_SrtRenderer _renderer;
    /// <summary>
    /// Captions are parsed before base.Start, then the scene's Game_630_SrtRenderer is found for
    /// fish captions.
    /// </summary>
    protected override void Start()
    {
        ParseExtraOneShotAudios();
        base.Start();
        _renderer = FindObjectOfType<Game_630_SrtRenderer>();
    }

    //To Prepare Challenge
    public override void StartChallenge()
    {
        base.StartChallenge();
        // sentenceSprite is indexed by the 1-based challenge id, so challenge 1 shows
        // sentenceSprite[0]; the sentence is then faded in.
        sentenceObject.GetComponent<SpriteRenderer>().sprite = sentenceSprite[uniGameControllerInstance.CurrentChallengeId - 1];
        StartCoroutine(effectManagerInstance.FadeSprite(sentenceObject?.GetComponent<SpriteRenderer>(), 0.3f, 1));
    }

    // To Handle Answer
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // Reads correctness and the stay-visible flag for the picked option, stops any running
        // wiggle and straightens every option, then handles feedback and counters before handing
        // on to CheckAnswer_OptionSelection.
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool shouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;

        OptionDataContainer optionsDataTemp = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        SetVariablesBeforeAnswerCheck();
        audioManagerInstance.AltCharacterAudioSource?.GetComponent<AudioSource>().Stop();
     

        if (wiggleObjectCoroutine != null)
        {
           StopCoroutine(wiggleObjectCoroutine);
           ResetAllOptionsRotations();
        }

        if (tempIsCorrect)
        {
            reward.PlayRewardsWithAsync(optionsDataTemp.InteractionObject.transform.position);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation(StaticGameValues.AVATAR_ANIMATIONS.celebration.ToString());
            // With a tutorial first challenge, challenge 1 is not reported and later ones are
            // reported one number lower (challenge 3 as 2); option numbers are sent 1-based.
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
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }

            // When the count reaches TotalCorrectOptionsInEachChallenge the challenge completes
            // and option colliders are turned off; e.g. with 2 required, the second correct pick
            // completes it.
            correctAnsGivenForCurrentChallenge++;
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // A challenge counts as successful only if no counted wrong answer came first and it
            // is not the tutorial challenge.
            if (!wrongSelectedOnce && challengeCompleted && (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))
            {
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        else // Wrong answer Given
        {
            // Stored so the next answer check can stop this wiggle and reset rotations.
            wiggleObjectCoroutine= StartCoroutine(effectManagerInstance.WiggleOption(optionsDataTemp.InteractionObject.transform, 0.4f, 2));

            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit) // handle right selection in case of Entry Exit
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation(StaticGameValues.AVATAR_ANIMATIONS.celebration.ToString());
            }
            else // default incorrect selection feedback selection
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
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0",
                    (itemSeqId + 1).ToString());
            }

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            //for fade out and back
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(optionsDataTemp, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            //Setting this condition because in gudided practice while touching incorrect opotions he drag gets dropped and we stop dragging
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || 
                (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && 
                 challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                // wrongSelectedOnce blocks the success count, and wrongAnsGivenCount drives the
                // skip after three wrong answers.
                wrongSelectedOnce = true;
                wrongAnsGivenCount ++;
            }
        }

        // Runs for both outcomes, before the timeline step.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, shouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }


    /// <summary>
    /// Async void: it fades options if the challenge is complete, pauses the timeline, waits 0.1 s,
    /// then either skips the challenge or jumps the timeline to the picked option's interaction
    /// time. In EntryExit it calls FadeOtherOptions with the picked index instead of
    /// FadeWrongOptions.
    /// </summary>
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if(uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                FadeWrongOptions(tempIsCorrect);
            else
                FadeOtherOptions(itemSeqId);
        }

        timeLineControllerInstance.Pause();

        await WaitForSecondAsync(0.1f);

        // The count must equal exactly 3, so this runs on the third counted wrong answer; options
        // are faded back in first when the effect manager asks for it.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer optionsDataTemp = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(optionsDataTemp);
                }
            }

            CallOptionVisibilityDelegate();
            SkipAfter3WrongAns();
        }
        else
        {
            // After a wrong pick options are made clickable again for a retry; after a correct
            // pick the flag is left unchanged.
            if(!tempIsCorrect)
                StaticGameValues.CanClickGameOptions = true;

            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }

    //To Handle time skip
    public override async void PlaySkipAnimation()
    {
        // Options fade out only when the effect manager asks for it; the sentence always fades,
        // then SkipAnimFinished runs after 0.8 s.
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionDataTemp = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(optionDataTemp, 0.75f, 0);
            }
        }
        FadeMiddleSentence();
        await WaitForSecondAsync(0.8f);
        SkipAnimFinished();
    }


    //To Handle Host Touch On screen
    public override void PlayHostPrompt()
    {
        // Counts host touches only while the timeline is paused and options are clickable; only
        // the first two touches replay a prompt, the host prompt in guided practice and the
        // message prompt otherwise, with answer waiting stopped meanwhile.
        if (timeLineControllerInstance.isTimelinePaused && StaticGameValues.CanClickGameOptions)
        {
            hostTouchCount++;
        
            if (hostTouchCount <= 2)
            {
                canStartWaitForAnswer = false;
                PauseTimeline();
                audioManagerInstance.ManageBgAudioDown();
                audioManagerInstance.AltCharacterAudioSource?.GetComponent<AudioSource>().Stop();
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
    }

    public void WiggleOption(GameObject ToWiggle)
    {
        // Stored so CheckForCorrectAnswer can stop this wiggle too.
        wiggleObjectCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(ToWiggle.transform, 0.4f, 2));
    }
    
    /// <summary>
    /// Sets every option of the current challenge back to identity rotation, undoing a wiggle
    /// stopped partway.
    /// </summary>
    public void ResetAllOptionsRotations()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.rotation = Quaternion.identity;
        }
    }

    public void FadeMiddleSentence()
    {
        // Used by the skip animation to fade the sentence out.
        StartCoroutine(effectManagerInstance.FadeSprite(sentenceObject?.GetComponent<SpriteRenderer>(), 0.4f, 0));
    }

    /// <summary>
    /// Matches the tapped fish by reference in FishObjects; the first match plays its clip, shows
    /// captions from the entry with the same index and allows answer waiting after the clip's
    /// length. An object not in the list only pauses the timeline and audio.
    /// </summary>
    public void FishInteractionDone(GameObject Fish)
    {
        PauseTimeline();
        audioManagerInstance.ManageBgAudioDown();
        audioManagerInstance.AltCharacterAudioSource?.GetComponent<AudioSource>().Stop();

        for (int i = 0; i < FishObjects.Count; i++)
        {
            if (FishObjects[i].FishObject == Fish)
            {
                audioManagerInstance.PlayAudioClipForLipSync(FishObjects[i].FishAudioClip);
                _renderer._isTextBasedCaptionCancelled = false;
                _renderer.RenderSrtFromCode(ExtraAudioToPlayParsedSRT[i],FishObjects[i].FishAudioClip,characterAudioSource);
                UpdateCanStartWaitForAnswer(FishObjects[i].FishAudioClip.length);
                break;
            }
        }
    }

    /// <summary>
    /// Async void; after waitTime seconds it resets LastTouchTime to now, so the idle wait starts
    /// fresh, then allows waiting for an answer.
    /// </summary>
    private async void UpdateCanStartWaitForAnswer(float waitTime = 0.45f)
    {
        await WaitForSecondAsync(waitTime);
        StaticGameValues.LastTouchTime = Time.time;
        canStartWaitForAnswer = true;
    }

    public SRTParser ParseFileContentsNew(string fileContents)
    {
        // Reads the caption data as JSON into an SRTParser through JsonUtility.
        var data = JsonUtility.FromJson<SRTParser>(fileContents);

        return data;
    }
    
    /// <summary>
    /// An asset that fails to parse is logged and skipped, so the list can end up shorter than
    /// extraAudiosText.
    /// </summary>
    public void ParseExtraOneShotAudios()
    {
        for (int i = 0; i < extraAudiosText.Count; i++)
        {
            string audioTextFile = extraAudiosText[i].text ;
            try
            {
                ExtraAudioToPlayParsedSRT.Add(ParseFileContentsNew(audioTextFile));
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
}
