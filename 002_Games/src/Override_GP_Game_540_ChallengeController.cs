/*
 * Runs one mini-game's challenges. Starting a challenge jumps the timeline to that challenge's
 * start, resets each option's scale and rotation, and for challenges 1 to 3 sets a coloured frame
 * sprite. A tap goes to CheckForCorrectAnswer, which scores and reports the pick and updates the
 * shared counters. It then hands off to CheckAnswer_OptionSelection, which pauses the timeline and
 * either skips after the third wrong tap or jumps to the tapped option's timeline point. A wrong
 * pick wiggles through a coroutine held in optionCoroutine and WigglingObj, and StopWiggleOptions
 * straightens that option before the next pick or challenge. Every helper acts on the options of
 * challengeInfoHolder[CurrentChallengeId - 1].
 */
using System;
using UnityEngine;
using UnityEngine.U2D.Animation;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class Override_GP_Game_540_ChallengeController : ChallengeController
{
    /// <summary>
    /// Plays the reward effect at the position of a correctly picked option.
    /// </summary>
    [SerializeField] private RewardController rewardManager;
   [SerializeField] private Color frameColor;
    private Coroutine WiggleCoroutine;
    /// <summary>
    /// Handle of the wiggle started by a wrong pick; while it is non-null, WigglingObj holds the
    /// object being wiggled.
    /// </summary>
    private Coroutine optionCoroutine;
    private GameObject WigglingObj;
    /// <summary>
    /// Frame sprite given to a correct pick; the other three are the starting frames for challenges
    /// 1, 2 and 3.
    /// </summary>
    [SerializeField] private Sprite GreenSprite;
    [SerializeField] private Sprite YellowSprite;
    [SerializeField] private Sprite PurpleSprite;
    [SerializeField] private Sprite RedSprite;

    /// <summary>
    /// Being async void, this returns to its caller at the first await, so callers cannot wait for
    /// the challenge setup to finish. The next-challenge delegate runs only after a 0.05 s wait
    /// that follows the timeline jump.
    /// </summary>
    public override async void StartChallenge()
    {
        // Challenge ids are 1-based, so id 1 reads element 0; an id of 0 would index -1 and throw.
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);
        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();
        // Any wiggle still running from the previous challenge is stopped and its option set
        // upright before the handle is dropped.
        StopWiggleOptions();
        WigglingObj = null;
        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            for (var i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                FadeInOptionSprites(item);
            }
        }

        // The scale is reset to 1 so the 1.1 enlargement from an earlier correct pick does not
        // carry over. The rotation is reset in world space, while StopWiggleOptions resets local
        // rotation.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId -1].OptionInfoHolder.Count; i++)
        {
            var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

            item.InteractionObject.gameObject.transform.localScale=new Vector3(1,1,1);
            item.InteractionObject.transform.rotation=Quaternion.identity;

        }

        // Any id other than 1, 2 or 3 leaves the frames as they were.
        switch (uniGameControllerInstance.CurrentChallengeId)
        {
            case 1:
                // The sprites that change are those of the current challenge.
                SwitchFrames(1,YellowSprite);
                break;
            case 2:
                SwitchFrames(2,PurpleSprite);
                break;
            case 3:
                SwitchFrames(1, RedSprite);
                break;
        }
    }

    /// <summary>
    /// itemSeqId is the 0-based index of the tapped option and is reported as itemSeqId + 1; for
    /// example, option 0 is sent as "1".
    /// </summary>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        var tempIsCorrect =
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId]
                .InteractionOptionData.IsCorrect;
        var tempShouldStayVisible =
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId]
                .InteractionOptionData.ShouldStayVisible;
        var optionItem = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        

        if (WiggleCoroutine !=null)
        {
            StopCoroutine(WiggleCoroutine);
            optionItem.InteractionObject.transform.rotation = Quaternion.identity;
            WiggleCoroutine =null;
        }
        // Stops a wiggle left by an earlier wrong tap, which may be on a different option, before
        // this pick is handled.
        StopWiggleOptions();
        
        SetVariablesBeforeAnswerCheck();
        if (tempIsCorrect)
        {
            audioManagerInstance.PlaySfxAudios(true);
            rewardManager.PlayRewardsWithAsync(optionItem.InteractionObject.transform.position);
            
            
            // Turns the picked option's frame, element 1 of OverrideFadingSprites, green. This
            // needs at least two entries in that array.
            optionItem.InteractionOptionData.OverrideFadingSprites[1].gameObject.GetComponent<SpriteRenderer>().sprite = GreenSprite;
            
            // Sets the scale to 1.1 rather than multiplying it, so repeated correct picks do not
            // grow the option further.
            EnlargeCorrectOption(optionItem.InteractionObject);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            // In challenge 2 the parent of the picked option has its local rotation zeroed.
            if (uniGameControllerInstance.CurrentChallengeId ==2)
            {
                if (optionCoroutine !=null)
                {
                    StopCoroutine(optionCoroutine);
                }
                optionItem.InteractionObject.transform.parent.localRotation = Quaternion.Euler(0, 0, 0);
            }
            // In first-opportunity tutorial games, challenge 1 is not reported and later ids are
            // shifted down by one; for example, challenge 3 is reported as 2.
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

            // Completion comes when this count reaches TotalCorrectOptionsInEachChallenge. For
            // example, with 2 required, the second correct pick completes the challenge and
            // switches the colliders off.
            correctAnsGivenForCurrentChallenge += 1;
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId]
                    .TappedOnce = false;
            }

            // A challenge counts as successful only if no penalised wrong pick was made before it
            // was completed. The tutorial's challenge 1 is never counted.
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
            // In the EntryExit group a wrong pick still completes the challenge, with the positive
            // sound and the celebration animation.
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
            
           // The wrong option wiggles in every group. Its handle is kept so that StopWiggleOptions
           // can straighten it on the next tap or challenge.
           WiggleOptions(optionItem.InteractionObject);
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

            // The wrong option is faded to FadeValue over FadeSpeed only when the global flag is
            // set, and never in EntryExit.
            if (StaticGameValues.ShouldWrongAnswerFade &&
                uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(optionItem, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // wrongSelectedOnce is set only by a penalised pick: any pick outside guided practice,
            // or a guided-practice pick whose challenge has IncorrectAnswerHasPenlty set.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice ||
                uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty)
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }

            // An unpenalised guided-practice tap adds one here, so every wrong tap adds 1 in total.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice &&
                !challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty)
            {
                wrongAnsGivenCount++;
            }
        }

        // The counters above are updated before CheckAnswer_OptionSelection reads them, so this
        // call must come last.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId,tempShouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId,tempIsCorrect);
    }
    
    /// <summary>
    /// After completion outside EntryExit, the wrong options are faded and every incorrect option's
    /// sprites also go to alpha 0 over 0.35 s. In EntryExit only the options other than the tapped
    /// one are faded.
    /// </summary>
    public override async void CheckAnswer_OptionSelection(int itemSeqId,bool tempIsCorrect)
    {
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
               
                FadeWrongOptions(tempIsCorrect);
                FadeOptionsAfterCorrect();
            }
            else
            {
                FadeOtherOptions(itemSeqId);
            }
        }

        // The timeline is paused in every case, even when a jump follows.
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.1f);
        // The skip runs only when the count equals exactly 3; each wrong tap adds 1.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            // Options that were faded by wrong picks are brought back before the skip when
            // ShouldWrongAnswerShowBack is set.
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId -1].OptionInfoHolder.Count; i++)
                {
                    var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(item);
                }
            }
            CallOptionVisibilityDelegate();
            // Waits one fade duration so the fade-in can finish before the skip starts.
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            // A skipped challenge adds to the successful-challenge count only with no penalised wrong pick.
            if (!wrongSelectedOnce)
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            SkipAfter3WrongAns();
        }
        else
        {
            // Resumes the timeline at the tapped option's own point, so each option can lead to
            // its own segment.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }

    }
    
    /// <summary>
    /// Ends the skip. It clears the timeout flag, raises the background audio and blocks option
    /// clicks and colliders. It then logs progress from challengeStartTime to the current local
    /// time and notifies the update delegate with false.
    /// </summary>
    public override void SkipAnimFinished()
    {
        isChallengeTimeOut = false;
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.CanClickGameOptions = false;
        ManageOptionColliderActivation(false);
        AddChallengeProgressData(challengeStartTime, System.DateTime.Now.ToString());
        CallChallengeUpdateDelgate(false);
    }
    
    /// <summary>
    /// Jumps to the challenge's skip time. When ShouldAllOptionsFadeInSkip is set, it fades every
    /// option's sprites to alpha 0 over 0.35 s.
    /// </summary>
    public override void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId -1].OptionInfoHolder.Count; i++)
        {
            var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(item, 0.35f, 0);
            }
        }
    }
    
    /// <summary>
    /// A call while another wiggle is running overwrites the handle, so StopWiggleOptions could
    /// then stop only the newer one; CheckForCorrectAnswer calls StopWiggleOptions first.
    /// </summary>
    public void WiggleOptions(GameObject gameObject)
    {
       optionCoroutine=  StartCoroutine(effectManagerInstance.WiggleOption(gameObject.transform, 0.4f, 2, false));
        WigglingObj = gameObject;
    }

    /// <summary>
    /// Does nothing when no wiggle is running.
    /// </summary>
    public void StopWiggleOptions()
    {
        if (optionCoroutine !=null)
        {
            StopCoroutine(optionCoroutine);
            WigglingObj.transform.localRotation= Quaternion.identity;
            optionCoroutine = null;
            WigglingObj = null;
        }
    }

    public void EnlargeCorrectOption(GameObject optionObj)
    {
        optionObj.transform.localScale=new Vector3(1.1f,1.1f,1.1f);
    }

    /// <summary>
    /// A single-sprite option whose own alpha is below 0.9 fades in at FadeSpeed. Otherwise each
    /// override sprite below 0.9 alpha fades in over 0.75 s. For example, a single-sprite option at
    /// alpha 0.95 falls to the else branch, and its override sprites are checked instead.
    /// </summary>
    protected void FadeInOptionSpritesNew(OptionDataContainer item)
    {
        if (!uniGameControllerInstance.GameData.OptionHasMultipleSprites &&
            item.InteractionObject.GetComponent<SpriteRenderer>().color.a < 0.9f)
        {
            StartCoroutine(effectManagerInstance.FadeInSprite(item.InteractionObject.GetComponent<SpriteRenderer>(),
                effectManagerInstance.FadeSpeed));
        }
        else
        {
            for (int i = 0; i < item.InteractionOptionData.OverrideFadingSprites.Length; i++)
            {
                if (item.InteractionOptionData.OverrideFadingSprites[i].GetComponent<SpriteRenderer>().color.a < 0.9f)
                {
                    StartCoroutine(effectManagerInstance.FadeInSprite(
                        item.InteractionOptionData.OverrideFadingSprites[i].GetComponent<SpriteRenderer>(), 0.75f));
                }
            }
        }
    }
    
    /// <summary>
    /// Stops at the first option with OptionId 2, so options listed after it are skipped. For
    /// example, with ids 1, 2, 3 only the first option is handled. The frame tint is set to white
    /// at once, not faded.
    /// </summary>
    public void FadeInAllOptions()
    {
        for (var i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

            if (item.InteractionOptionData.OptionId ==2)
            {
                return;
            }
            FadeInOptionSpritesNew(item);
            item.InteractionOptionData.OverrideFadingSprites[1].GetComponent<SpriteRenderer>().color =
                Color.white;
        }
    }

    /// <summary>
    /// Handles only the options with OptionId 2, which FadeInAllOptions leaves out.
    /// </summary>
    public void FadeInBigOptions()
    {
        for (var i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

            if (item.InteractionOptionData.OptionId ==2)
            {
                FadeInOptionSpritesNew(item);
                item.InteractionOptionData.OverrideFadingSprites[1].GetComponent<SpriteRenderer>().color =
                    Color.white;
            }
        }
    }

    /// <summary>
    /// Fades every override sprite of each incorrect option to alpha 0 over 0.35 s.
    /// </summary>
    public void FadeOptionsAfterCorrect()
    {
        for (var i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (item.InteractionOptionData.IsCorrect==false)
            {
                foreach (var sprites in item.InteractionOptionData.OverrideFadingSprites)
                {
                    StartCoroutine(effectManagerInstance.FadeSprite(sprites.GetComponent<SpriteRenderer>(),
                        0.35f, 0));
                }
            }
        }
    }

    /// <summary>
    /// Fades the override sprites of every option, correct or not, to alpha 0 over 0.35 s.
    /// </summary>
    public void FadeOutEveryOptionAfterOpp()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            var item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            foreach (var sprites in item.InteractionOptionData.OverrideFadingSprites)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(sprites.GetComponent<SpriteRenderer>(),
                    0.35f, 0));
            }
        }
    }

    /// <summary>
    /// Sets the frame sprite, element 1 of OverrideFadingSprites, on the current challenge's options.
    /// </summary>
    public void SwitchFrames(int currentchallengeId,Sprite sprite)
    {
        // Needs every option of the challenge to have at least two OverrideFadingSprites entries.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i]
                .InteractionOptionData.OverrideFadingSprites[1].GetComponent<SpriteRenderer>().sprite =
                sprite;
        }
    }
}
