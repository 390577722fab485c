/*
 * Runs one multiple-choice challenge type on a timeline. A tap enters CheckForCorrectAnswer, which
 * reports the result, plays feedback and updates the shared counters
 * correctAnsGivenForCurrentChallenge, wrongAnsGivenCount and wrongSelectedOnce. It then hands off
 * to CheckAnswer_OptionSelection, which pauses, waits and then seeks or resumes the timeline. The
 * finishing methods decide whether options become clickable again or the challenge is closed and
 * its progress recorded. Highlight sprites are found by child index under each option's
 * grandparent, and option 0 of challenge 5 uses a different child. isQuestionFinished links
 * QuestionFinished to later partial answers and decides whether the timeline resumes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Cysharp.Threading.Tasks;

using UnityEngine.SceneManagement;
using UnityEngine.AddressableAssets;

public class Game_559_ChallengeController : ChallengeController
{
    /// <summary>
    /// Pulse effect that CheckForCorrectAnswer stops as soon as any option is chosen.
    /// </summary>
    [SerializeField] PulseAnimation_Game_559 pulseAnimation_Game_559;
  
    [SerializeField] ParticleSystem sparkle;
    [SerializeField] public GameObject glass;
    /// <summary>
    /// Times read by Game_559_InteractionManager, which seeks to entry 0, or to entry 1 once
    /// IncreaseIndex has run, so the array needs at least two entries once that index is raised.
    /// </summary>
    [SerializeField] public float[] timeArray;
    [SerializeField] public RewardController rewardController;
    /// <summary>
    /// Used by VisibleAllOptions: element 0 is deactivated and every later element is activated.
    /// </summary>
    [SerializeField] public GameObject[] visiblegameobj;
    /// <summary>
    /// Objects whose SpriteRenderer alpha VissibleCorrectEleemnts sets to 1 in
    /// CorrectAnswerFinished; each one needs a SpriteRenderer.
    /// </summary>
    [SerializeField] public GameObject[] correctElements;
    /// <summary>
    /// True from QuestionFinished until the next CorrectAnswerFinished, UpdateInteractionOptionData
    /// or PlayMessagePrompt. CheckAnswer_OptionSelection reads it to decide whether a partial
    /// correct answer resumes the timeline or only re-enables clicks.
    /// </summary>
    [SerializeField] bool isQuestionFinished;
    public void GlassOff()
    {
        glass.SetActive(false);
    }
    /// <summary>
    /// Starts one FadeSprite coroutine, with 0.5 and 0 as arguments, on the child 1 sprite of each
    /// of the first three options of the current challenge. The three run side by side, and the
    /// challenge must have at least three options.
    /// </summary>
    public void StartGlassOff()
    {
        for(var i=0; i < 3; i++)
        {
            var temp = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>();
             StartCoroutine(effectManagerInstance.FadeSprite(temp, 0.5f, 0f));
        }
    }
    /// <summary>
    /// Sets the alpha of the child 1 sprite back to 1 on the first three options, skipping index
    /// correctans. A value outside 0 to 2, such as the 99 CheckAnswer_OptionSelection passes,
    /// restores all three.
    /// </summary>
    public void StartGlassOn(int correctans)
    {
        for (var i = 0; i < 3; i++)
        {
            if (i != correctans)
            {
                var temp = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().color;
                temp.a = 1;
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().color = temp;
            }
        }
    }
    /// <summary>
    /// Like StartGlassOn, but it picks options by data: among the first three, only those not
    /// marked IsCorrect get their child 1 alpha set to 1, so with two correct options only the
    /// third is restored.
    /// </summary>
    public void StartGlassOnForTwoOptions()
    {
        for (var i = 0; i < 3; i++)
        {
            if (!challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[i].InteractionOptionData.IsCorrect)
            {
                var temp = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().color;
                temp.a = 1;
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().color = temp;
            }
        }
    }
    /// <summary>
    /// An empty array does nothing; otherwise only element 0 ends up inactive.
    /// </summary>
    public void VisibleAllOptions()
    {
        for (var i = 0; i < visiblegameobj.Length; i++)
        {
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

    /// <summary>
    /// Color is a struct returned by value, so each colour is copied, given alpha 1 with its RGB
    /// kept, and assigned back.
    /// </summary>
    public void VissibleCorrectEleemnts()
    {    
        for (var i = 0; i < correctElements.Length; i++)
        {
            var temp = correctElements[i].GetComponent<SpriteRenderer>().color;
            temp.a = 1;
            correctElements[i].GetComponent<SpriteRenderer>().color = temp;         
        }
    }
    #region CHECK_ANSWER_REGION

    /*///<Summary>
    ///Checks the selected option for a correct or incorrect answer
    ///</Summary>*/

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // The pulse stops before any feedback runs, for right and wrong picks alike.
        pulseAnimation_Game_559.TerminatePulse();
        // The current challenge is element CurrentChallengeId - 1 (challenge 1 is element 0). Its
        // flags are read before any state changes, and itemSeqId indexes its options.
        var tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        var tempShouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        SetVariablesBeforeAnswerCheck();
        if (tempIsCorrect)
        {
            // The picked correct option's collider is turned off so it cannot be chosen again
            // while other correct options remain; its grandparent sprite is then faded in through
            // FadeInSprite.
            ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.GetComponent<Collider2D>().enabled = false;
            FadeInSprite(itemSeqId);
            uniGameControllerInstance.SwitchAvatar(true);
            //playing avatar animation
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration"); // cheering

            // In first-opportunity tutorial mode, challenge 1 is not reported and later ids shift
            // down by one, so challenge 3 is sent as 2. The option is sent 1-based (itemSeqId 0
            // becomes "1"), and "1" here marks a correct result where the wrong branch sends "0".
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
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // The challenge completes only when this count reaches
            // TotalCorrectOptionsInEachChallenge. With a total of 2, the first correct pick takes
            // the else branch below and the second completes the challenge.
            correctAnsGivenForCurrentChallenge++;
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                // On completion, child 1 alpha is restored on the wrong options and a reward plays
                // at each correct option's position. The challenge is then marked completed and
                // the option colliders are disabled.
                StartGlassOnForTwoOptions();
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.IsCorrect)
                    {
                        Vector2 temp = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.position;
                        rewardController.PlayRewardsWithAsync(temp);
                    }
                }   
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
             
               
                // The sparkle goes to child 1 of the option's grandparent, except option 0 of
                // challenge 5, which uses child 2. FadeStars and FadeInSprite follow the same
                // rule.
                if (uniGameControllerInstance.CurrentChallengeId != 5)
                {
                    sparkle.transform.position = ((ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform.parent).transform.parent.GetChild(1).gameObject).transform.position;                   
                }
                else if (itemSeqId != 0)
                {
                    sparkle.transform.position = ((ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform.parent).transform.parent.GetChild(1).gameObject).transform.position;
                }
                else
                {
                    sparkle.transform.position = ((ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform.parent).transform.parent.GetChild(2).gameObject).transform.position;   
                }
                sparkle.Play();
               
            }
            else
            {
                // A partial correct answer plays only the correct sound and the sparkle; no
                // rewards play, and the other options keep their colliders for the remaining
                // correct picks.
                audioManagerInstance.PlaySfxAudios(true);
                if (uniGameControllerInstance.CurrentChallengeId != 5)
                {
                    sparkle.transform.position = ((ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform.parent).transform.parent.GetChild(1).gameObject).transform.position;
                }
                else if (itemSeqId != 0)
                {
                    sparkle.transform.position = ((ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform.parent).transform.parent.GetChild(1).gameObject).transform.position;
                }
                else
                {
                    sparkle.transform.position = ((ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform.parent).transform.parent.GetChild(2).gameObject).transform.position;
                }
                sparkle.Play();
               
            }

            // The challenge counts as successful only if it completed with no penalised wrong
            // pick. In first-opportunity tutorial mode challenge 1 is excluded, matching the
            // reporting rule above.
            if (!wrongSelectedOnce && challengeCompleted && (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))
            {
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }

        }
        else
        {
            // In EntryExit mode a wrong pick still completes the challenge with celebration
            // feedback; it never wiggles and is not faded by the step below.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                //playing avatar animation
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration"); // cheering
            }
            else
            {
                // Only the first two wrong picks wiggle, because the count is still 0 or 1 at this
                // point and is raised only after this check.
                if (wrongAnsGivenCount < 2)
                {
                    StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[itemSeqId].InteractionObject.transform, 0.3f, 2, false));
                }
                uniGameControllerInstance.SwitchAvatar(false);

                audioManagerInstance?.PlaySfxAudios(false);

            }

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
            // Wrong options fade out only when the global flag is set and the mode is not
            // EntryExit; IncorrectAnswerFinished or the three-wrong skip can fade them back in.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(option, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }
            // Wrong picks carry a penalty in every mode except GuidedPractice, where the
            // challenge's IncorrectAnswerHasPenlty decides. An unpenalised pick neither blocks the
            // success count nor moves toward the three-wrong skip.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }

        }
        // Runs for both outcomes, using the visibility flag read at the start, and then passes
        // control to the timeline logic.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }

    /*
        ///<Summary>
        ///Function checks if more than 1 options needs to be checked for correct selection or not.
        ///According to the number of correct selection. Gives different condition statement. If more than 1 options needs to be cheecked for correct selection then the flow goes for logic to fade wrong options.
        ///If only 1 option needs to be checked for correct selection then flow jumps to specific timing of the timeline.
        ///If three incorrect options have been selected then flow goes for logic to skip after 3 wrong ans.
        ///</Summary>
        */

    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // Once every correct answer is in, the remaining options are faded: FadeOtherOptions
        // receives the picked index in EntryExit mode, and FadeWrongOptions receives this pick's
        // correctness otherwise.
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

        // Every branch below starts from a paused timeline. Because the method is async void,
        // callers continue before the 0.1 second wait ends and cannot observe its exceptions.
        timeLineControllerInstance.Pause();

        /*Function waits for some seconds to hault the execution of game to proceed further. 
        /Puspose of this function is to not to proceed with the option output while the particular animation of correct or wrong option check has been played.
        */
        await WaitForSecondAsync(0.1f);


        // The skip fires only when the count equals 3 exactly, and GuidedPractice picks without a
        // penalty never raise the count.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            // 99 matches none of the indices 0 to 2, so every option's child 1 alpha is restored.
            // Options may then fade back in, and the skip runs after one FadeSpeed wait.
            StartGlassOn(99);
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(option);
                }
            }
            CallOptionVisibilityDelegate();
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            SkipAfter3WrongAns();
        }
        else if (tempIsCorrect)
        {
            // A correct pick that completes the challenge seeks to that option's time. For a
            // partial pick after the question has finished, the timeline stays paused and clicks
            // reopen with the wait-for-answer logic on; before that point the timeline resumes and
            // clicks are allowed while it plays, with that logic off.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
            }
            else if (isQuestionFinished)
            {
                StaticGameValues.CanClickGameOptions = true;
                canStartWaitForAnswer = true;
                StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
            }
            else
            {
                timeLineControllerInstance.Play();
                StaticGameValues.CanClickGameOptions = true;
                canStartWaitForAnswer = false;
                StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
            }
        }
        else
        {
            // A wrong pick seeks to the picked option's own InteractionTimeOnTimeline unless the
            // three-wrong skip took over above.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }

    #endregion CHECK_ANSWER_REGION

    #region RESULT_REGION

    /*
     ///<Summary>
     ///This function sets some variable to false to ready them for new challenge.
     ///Adds time stamp of the last moment of the challenge.
     ///Calls delegate to terminate the current challenge and initialize the new challenge.
     ///</Summary>
     */

    public override async void CorrectAnswerFinished()
    {
        // Cleared so that partial correct answers resume the timeline again until QuestionFinished
        // next runs.
        isQuestionFinished = false;

        audioManagerInstance.ManageBgAudioUp();
        timeLineControllerInstance.Pause();
        CallOptionVisibilityDelegate();
        VissibleCorrectEleemnts();
        // Only a completed challenge is closed out; otherwise clicks reopen and both idle timers
        // reset to the current time.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (effectManagerInstance.ShouldCorrectOptionsFadesBeforeChallengeEnds)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    if (option.InteractionOptionData.IsCorrect)
                    {
                        FadeOutOptionSprites(option, effectManagerInstance.FadeSpeed, 0);
                    }
                }

            }

            // FadeStars starts coroutines and returns at once, so the one-second wait is the only
            // gap between those fades and the recording or seeking that follows.
            FadeStars();
            await WaitForSecondAsync(1);

            // Without a special animation, progress from challengeStartTime to now is recorded and
            // the update delegate moves on. With one, the timeline either pauses for input or
            // seeks to the skip time or to the special animation time.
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
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
        }
    }

    /*
    ///<Summary>
    ///This function stops option clicks for the current challenge.
    ///Adds time stamp of the last moment of the challenge.
    ///Calls delegate to terminate the current challenge and initialize the new challenge.
    ///</Summary>
    */

    public override void SkipAnimFinished()
    {
        // Clicks and option colliders are switched off before progress is recorded and the update
        // delegate runs, so no tap lands during the hand-over.
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.CanClickGameOptions = false;
        ManageOptionColliderActivation(false);
        AddChallengeProgressData(challengeStartTime, DateTime.Now.ToString());
        CallChallengeUpdateDelgate(false);
    }

    /// <summary>
    /// For each correct option of the current challenge, starts FadeSprite with FadeSpeed and 0 on
    /// the first child of the grandparent's child 1, or of child 2 for option 0 in challenge 5.
    /// Wrong options are left untouched.
    /// </summary>
    public void FadeStars()
    {
        if(uniGameControllerInstance.CurrentChallengeId != 5)
        {
            for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder.Count; i++)
            {
                if(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.IsCorrect==true)
                {                
                StartCoroutine(effectManagerInstance.FadeSprite(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.parent.transform.parent.GetChild(1).GetChild(0).gameObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0f));
                }
            }
        }
        else
        {
            for (int i = 0; i < ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder.Count; i++)
            {
                if (i != 0)
                {
                    if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.IsCorrect == true)
                    {
                        StartCoroutine(effectManagerInstance.FadeSprite(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.parent.transform.parent.GetChild(1).GetChild(0).gameObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0f));
                    }
                }
                else
                {
                    if (ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.IsCorrect == true)
                    {
                        StartCoroutine(effectManagerInstance.FadeSprite(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.parent.transform.parent.GetChild(2).GetChild(0).gameObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0f));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counterpart of FadeStars for a single option: it fades in the same sprite for itemSeqId
    /// using the same challenge 5 rule, without checking correctness.
    /// </summary>
    public void FadeInSprite(int itemSeqId)
    {
        if (uniGameControllerInstance.CurrentChallengeId != 5)
        {          
            StartCoroutine(effectManagerInstance.FadeInSprite(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform.parent.transform.parent.GetChild(1).GetChild(0).gameObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed));
        }
        else
        {
            if (itemSeqId != 0)
            {
                StartCoroutine(effectManagerInstance.FadeInSprite(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform.parent.transform.parent.GetChild(1).GetChild(0).gameObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed));
                
            }
            else
            {
                StartCoroutine(effectManagerInstance.FadeInSprite(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform.parent.transform.parent.GetChild(2).GetChild(0).gameObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed));
                
            }
        }
       
    }
    /*
    ///<Summary>   
    ///This function when called sets some parameter to false to set up the dependents with new challenge.
    ///Time stamp of the active challenge is collected in the array of challenge.
    ///Then timeline is jumped to the time when the skip animation starts.
    ///</Summary>
    */

    public override void PlaySkipAnimation()
    {
        // Stars fade and the skip variables are set before the seek to the skip time. Afterwards
        // each option is faded with a fixed 0.5 and 0, but only if ShouldAllOptionsFadeInSkip is
        // set.
        FadeStars();
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(option, 0.5f, 0);
            }
        }
    }

    /*
   ///<Summary>
   ///This function when called manages the background music.
   ///Collects the timestamp at the point when the question was asked.
   ///Checks if there needs to be a prompt after the question is eithe played once or more times.
   ///Which further jumps the flow onto specific prompt function.
   ///Otherwise the timeline is paused and options can be clicked.
   ///</Summary>
   */

    public override void QuestionFinished()
    {
        // Set even when the prompt path below returns early, so later partial correct answers no
        // longer resume the timeline.
        isQuestionFinished = true;

        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
    
        uniGameControllerInstance.SwitchAvatar(true);

        // When the question clip doubles as the prompt, the first finish clears QuestionNotPrompt
        // and carries on. Every later finish is treated as a prompt and handed to PromptFinished,
        // which skips the pause and the click enabling below.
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

        // The tutorial hand appears only in challenge 1.
        if (uniGameControllerInstance.CurrentChallengeId == 1)
        {
            TutHandSwitch(true);
        }
    }

    /*
    ///<Summary>
    ///Function is called to update challenge specific interaction data on intialization of the game.
    ///Fucntion goes through all the options of the current challenge with single loop.
    ///</Summary>
    */
    public override void UpdateInteractionOptionData()
    {
        // Each option with a non-negative OptionId gets its list position i as SequanceId; options
        // with a negative OptionId keep the value they had.
        isQuestionFinished = false;
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (option.InteractionOptionData.OptionId >= 0)
            {
                option.InteractionObject.GetComponent<InteractionManager>().SequanceId = i;
            }
            // A null OptionSprite keeps the sprite already on the object. Colliders turned off by
            // an earlier correct pick are re-enabled, and objects without a Collider2D are
            // skipped.
            if (option.InteractionOptionData.OptionSprite != null)
            {
                option.InteractionObject.GetComponent<SpriteRenderer>().sprite = option.InteractionOptionData.OptionSprite;
            }
            if (option.InteractionObject.GetComponent<Collider2D>() != null)
            {
                option.InteractionObject.GetComponent<Collider2D>().enabled = true;
            }
        }
    }


    /*///<Summary>
    ///This function seek to the time where prompt starts.
    ///</Summary>*/

    public override void PlayMessagePrompt()
    {
        // Leaving the question state means a partial correct pick made during the prompt resumes
        // the timeline instead of only reopening clicks.
        isQuestionFinished = false;
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangePromptTime);
    }

    /*
       ///<Summary>
       ///This function when called manages the background music.
       ///Collects the timestamp at the point when the wrong answer was selected.
       ///Calls function to re set visibility for the options if not already visible.
       ///Checks if there needs to be the prompt after the wrong answer feedback.
       ///Which further jumps the flow onto specific prompt function.
       ///otherwise it pauses the timeline and waits for the next answer.
       ///</Summary>
    */

    public override void IncorrectAnswerFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        // Options faded after wrong picks come back only when the effect manager flag asks for it;
        // the visibility delegate then runs in either case.
        if (effectManagerInstance.ShouldWrongAnswerShowBack)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer option = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                FadeInOptionSprites(option);
            }
        }
        CallOptionVisibilityDelegate();
        // With a prompt after wrong answers, clicks open at once but the wait-for-answer logic
        // stays off while the prompt plays. Otherwise the timeline pauses and both idle timers
        // restart from now.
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
            uniGameControllerInstance.SwitchAvatar(true);
            timeLineControllerInstance.Pause();
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
        }
    }

    #endregion RESULT_REGION
}
