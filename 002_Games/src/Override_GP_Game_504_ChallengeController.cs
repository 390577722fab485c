/*
 * Runs each round of a tap-the-right-card game on a shared timeline, recoloring card frames per
 * round and reacting to each pick. StartChallenge jumps to the round's start, resets every card's
 * scale and rotation and picks a frame color. A tap goes to CheckForCorrectAnswer, which plays
 * feedback, reports the result and updates the counters. It then hands off to
 * CheckAnswer_OptionSelection, which fades cards and either jumps to that card's feedback point or
 * skips the round after three wrong picks. Rounds are 1-based, so every lookup reads the challenge
 * list at CurrentChallengeId - 1, and wiggle state lives in optionCoroutine and WigglingObj, which
 * are set and cleared together.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

public class Override_GP_Game_504_ChallengeController : ChallengeController
{
    /// <summary>
    /// Plays the reward effect at the position of a correctly picked card.
    /// </summary>
    [SerializeField]
    private RewardController rewardManager;
    Coroutine WiggleCoroutine;
   /// <summary>
   /// Handle of the wiggle on the last wrongly picked card; StopWiggleOptions stops it and clears
   /// it together with WigglingObj.
   /// </summary>
   private Coroutine optionCoroutine;
   /// <summary>
   /// Card being wiggled, kept so its rotation can be reset to identity when the wiggle is stopped
   /// early.
   /// </summary>
   private GameObject WigglingObj;


   /// <summary>
   /// GreenSprite marks the frame of a correct pick; the other three are the per-round frame colors
   /// chosen by StartChallenge.
   /// </summary>
   [SerializeField] private Sprite GreenSprite;
    [SerializeField] private Sprite YellowSprite;
    [SerializeField] private Sprite PurpleSprite;
    [SerializeField] private Sprite RedSprite;





    public override async void StartChallenge()
    {

        // Rounds are numbered from 1, so round 1 reads entry 0 of the challenge list; this moves
        // the timeline to that round's start.
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);

        // Waits 0.05 s after the jump before announcing the new round through the delegate.
        await WaitForSecondAsync(0.05f);

        CallInitNextChallengeDelegate();

        // Drops the reference to any card wiggled in an earlier round.
        WigglingObj = null;

        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {

            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer optionInfo = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

                

                FadeInOptionSprites(optionInfo);
            }

        }
        // Undoes the 1.1 enlargement and any leftover rotation from an earlier round on every
        // card, whether or not the fade-in above ran.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {

            OptionDataContainer optionInfo = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

            optionInfo.InteractionObject.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

            optionInfo.InteractionObject.transform.rotation = Quaternion.identity;

        }
        // Frame color by round: 1 yellow, 2 purple, 3 red; any other round keeps whatever frame
        // sprite the cards already have.
        switch (uniGameControllerInstance.CurrentChallengeId)
        {
            case 1:
                SwitchFrames(1,YellowSprite);
                break;
            case 2:
                SwitchFrames(2,PurpleSprite);
                  break;
            case 3:
                SwitchFrames(1,RedSprite);
                break;
        }
    }

  

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // All three reads use the same 0-based card index; itemSeqId + 1 is what gets reported as
        // the picked answer.
        bool TempCorrectData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool TempStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;

        OptionDataContainer TempOptionInfoData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        // Stops the coroutine held in WiggleCoroutine, if any, and straightens the picked card.
        if (WiggleCoroutine != null)
        {
            StopCoroutine(WiggleCoroutine);
            TempOptionInfoData.InteractionObject.transform.rotation = Quaternion.identity;
            WiggleCoroutine = null;
        }
        // Stops the wiggle left by the previous wrong pick and resets that card, so at most one
        // card wiggles at a time.
        StopWiggleOptions();
        
        SetVariablesBeforeAnswerCheck();

        if (TempCorrectData)
        {

           
            audioManagerInstance.PlaySfxAudios(true);

            rewardManager.PlayRewardsWithAsync(TempOptionInfoData.InteractionObject.transform.position);

             // Frame sprite index 1 is the colored frame that SwitchFrames set; turning it green
             // marks this card as correct.
             TempOptionInfoData.InteractionOptionData.OverrideFadingSprites[1].gameObject.GetComponent<SpriteRenderer>().sprite = GreenSprite;

            // Enlarges the card to 1.1; StartChallenge sets it back to 1 in the next round.
            EnlargeCorrectOption(TempOptionInfoData.InteractionObject);

            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            // In round 2 the picked card's parent is straightened to zero local rotation, with any
            // stored wiggle coroutine stopped first.
            if (uniGameControllerInstance.CurrentChallengeId == 2)
            {
                if (optionCoroutine != null)
                {
                    StopCoroutine(optionCoroutine);
                }
                
                TempOptionInfoData.InteractionObject.transform.parent.localRotation = Quaternion.Euler(0, 0, 0);

            }




            // In a tutorial game round 1 is not reported and later rounds shift down by one, so
            // round 2 is reported as question 1; otherwise the round id is sent as is. The card is
            // sent 1-based, so index 0 goes out as "1".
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

            // Keeping TappedOnce set stops the same right card from being counted again.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }

            // The round ends once this count reaches TotalCorrectOptionsInEachChallenge. With a
            // total of 2, the first correct pick leaves the round open; the second sets
            // challengeCompleted, turns off every card collider and clears this card's TappedOnce.
            correctAnsGivenForCurrentChallenge += 1;

            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;

                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            

            // A round counts toward SuccessfullCompleteChallenges only when it is finished with no
            // penalised wrong pick; the tutorial's round 1 never counts.
            if (!wrongSelectedOnce && challengeCompleted)
            {
                if (!(uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId == 1))
                {
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
                }
            }
        }
        else
        {
            // In EntryExit a wrong pick still ends the round and gets the same happy sound and
            // celebration as a right one; other modes show the sad avatar and the wrong sound.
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

            // The wrong card wiggles in every mode; this stored handle is what StopWiggleOptions
            // stops on the next pick.
            WiggleOptions(TempOptionInfoData.InteractionObject);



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

            // Clearing TappedOnce lets the same wrong card be tapped again.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            
            // The wrong card fades toward FadeValue unless the mode is EntryExit, where the round
            // has already ended.
            if (StaticGameValues.ShouldWrongAnswerFade)
            {
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                {
                  FadeOutOptionSprites(TempOptionInfoData, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
                }
            }

            // Every wrong pick adds to wrongAnsGivenCount, but wrongSelectedOnce is set only
            // outside GuidedPractice or when that round's guided practice has a penalty. A
            // penalty-free guided round with three wrong picks ends with wrongAnsGivenCount 3 and
            // wrongSelectedOnce not set here, so the skip can still credit the round.
            if ((uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice) || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {

                wrongSelectedOnce = true;
                

                wrongAnsGivenCount += 1;

            }

            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && !challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty)
            {
                wrongAnsGivenCount += 1;
            }
        }

        // Runs after all feedback so the visibility rule sees this card's ShouldStayVisible value;
        // the selection step then decides whether to fade, skip or jump.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, TempStayVisible);

        CheckAnswer_OptionSelection(itemSeqId, TempCorrectData);
    }



  

    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {

        // Fading happens only once enough correct picks are in: outside EntryExit all wrong cards
        // fade, frame sprites included; in EntryExit every card but the picked one fades.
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

        // Pauses the timeline and waits 0.1 s before choosing where it goes next.
        timeLineControllerInstance.Pause();

        await WaitForSecondAsync(0.1f);


        // The skip fires only on the pick that makes wrongAnsGivenCount exactly 3; otherwise the
        // timeline jumps to the picked card's own feedback point.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer optionInfo = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

                    FadeInOptionSprites(optionInfo);
                }
            }
         

            CallOptionVisibilityDelegate();

            // Waits for the fade-in to finish before skipping. The skipped round is added to
            // SuccessfullCompleteChallenges only with no penalised wrong pick.
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);

            if (!wrongSelectedOnce)
                uniGameControllerInstance.SuccessfullCompleteChallenges += 1;

            SkipAfter3WrongAns();
        }
        else
        {
            // Each card has its own point on the timeline, and jumping there plays that card's
            // response.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);

        }

    }

    public override void SkipAnimFinished()
    {
        // Runs after the skip animation: clears the timeout flag, restores background audio,
        // blocks further taps, logs the round from challengeStartTime to now, and signals the
        // round update with false.
        isChallengeTimeOut = false;

        audioManagerInstance.ManageBgAudioUp();

        StaticGameValues.CanClickGameOptions = false;

        ManageOptionColliderActivation(false);

        // The end time is the local clock as a default-formatted string.
        AddChallengeProgressData(challengeStartTime, System.DateTime.Now.ToString());

        CallChallengeUpdateDelgate(false);
    }


    public override void PlaySkipAnimation()
    {
        // Moves to the round's skip point on the timeline and, when ShouldAllOptionsFadeInSkip is
        // set, fades every card to alpha 0 over 0.35 s.
        SetVariablesForSkipTime();

        CallOptionVisibilityDelegate();

        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);

        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionInfo = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            


            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(optionInfo, 0.35f , 0);

            }
        }
    }


    public void WiggleOptions(GameObject gameObject)
    {
       

        // Wiggles the card with effect settings 0.4, 2 and false, storing both the handle and the
        // card so they can be stopped and reset together.
        optionCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(gameObject.transform, 0.4f, 2,false));
        WigglingObj = gameObject;
    }

    public void StopWiggleOptions()
    {
        // Does nothing when no wiggle is stored; otherwise it stops it, zeroes the card's local
        // rotation and clears both fields.
        if(optionCoroutine != null)
        {

            StopCoroutine(optionCoroutine);
            if (WigglingObj != null) WigglingObj.transform.localRotation = UnityEngine.Quaternion.identity;
            optionCoroutine = null;
            WigglingObj = null;
        }
    }


    public void EnlargeCorrectOption(GameObject optionObj)
    {

        optionObj.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);

    }

    protected void FadeInOptionSpritesNew(OptionDataContainer item)
    {
        // Single-sprite cards fade the main renderer in at FadeSpeed only while its alpha is under
        // 0.9. Every other case, including a single-sprite card already at 0.9 or more, fades in
        // each frame sprite under 0.9 over 0.45 s, so a single-sprite card at alpha 1 only has its
        // faded frame sprites restored.
        if (!uniGameControllerInstance.GameData.OptionHasMultipleSprites && item.InteractionObject.GetComponent<SpriteRenderer>().color.a < 0.9f)
        {

            StartCoroutine(effectManagerInstance.FadeInSprite(item.InteractionObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed));
        }
        else
        {
            for (int j = 0; j < item.InteractionOptionData.OverrideFadingSprites.Length; j++)
            {
                if (item.InteractionOptionData.OverrideFadingSprites[j].GetComponent<SpriteRenderer>().color.a < 0.9f)
                {
                    StartCoroutine(effectManagerInstance.FadeInSprite(item.InteractionOptionData.OverrideFadingSprites[j].GetComponent<SpriteRenderer>(), 0.45f));

                }
            }
        }

    }

    public void FadeInAllOptions()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

            // This returns rather than skipping: the first card with OptionId 2 ends the loop, so
            // cards after it are not faded in either. With ids 1, 2, 3 in that order, only the
            // first card is handled.
            if(item.InteractionOptionData.OptionId == 2)
            {
                
                return;
            }

            FadeInOptionSpritesNew(item);
            // Sets frame sprite 1 to opaque white at once while the other sprites fade.
            item.InteractionOptionData.OverrideFadingSprites[1].GetComponent<SpriteRenderer>().color = Color.white;

        }
    }

    public void FadeOptionsAfterCorrect()
    {
        // Fades every sprite of each wrong card, frames included, to alpha 0 over 0.35 s; correct
        // cards stay as they are.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

            if(!item.InteractionOptionData.IsCorrect)
            {
                foreach (var item2 in item.InteractionOptionData.OverrideFadingSprites)
                {
                    StartCoroutine(effectManagerInstance.FadeSprite(item2.GetComponent<SpriteRenderer>(), 0.35f, 0f));
                }
            }
            
        }
    }

    /// <summary>
    /// Same fade as FadeOptionsAfterCorrect, but applied to every card, correct ones too.
    /// </summary>
    public void FadeOutEveryOptionAfterOpp()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

            foreach (var item2 in item.InteractionOptionData.OverrideFadingSprites)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(item2.GetComponent<SpriteRenderer>(), 0.35f, 0f));
            }
        }
    }

    public void SwitchFrames(int currentchallengeId, Sprite sprite)
    {
        // Sets frame sprite 1 of every card in the round given by CurrentChallengeId to the given
        // sprite.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.OverrideFadingSprites[1].GetComponent<SpriteRenderer>().sprite = sprite;
        }
    }
}
