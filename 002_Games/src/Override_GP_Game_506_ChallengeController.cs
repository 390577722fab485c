/*
 * Runs each round of a card-pick game whose cards each carry a background sprite on child 0, using
 * a looping hint wiggle in round 2 and treating three wrong picks as a timeout. StartChallenge
 * hides every card and sets the round's background. QuestionFinished either opens the round for
 * taps or answers at once. CheckForCorrectAnswer stops both wiggles, plays feedback, reports the
 * pick and updates counters, then CheckAnswer_OptionSelection fades the wrong cards and jumps the
 * timeline. Two coroutine-and-object pairs hold the short wiggle on a wrong card and the looping
 * hint, each set and cleared together.
 */
using UnityEngine;

/// <summary>
/// Guided-practice round controller in which round 1 of a tutorial game answers itself as a
/// demo, round 2 keeps hinting with a looping wiggle, and each card's child 0 holds a per-round
/// background.
/// </summary>
public class Override_GP_Game_506_ChallengeController : ChallengeController
{

    /// <summary>
    /// This is the option index auto-answered in round 1 of a tutorial game. It is never assigned
    /// here, so it keeps its default of 0.
    /// </summary>
    private int demoAnswerID;


    /// <summary>
    /// Short wiggle on the last wrong card; StopWiggle resets that card and clears both fields.
    /// </summary>
    Coroutine wigggleCoroutine;
    private GameObject wigglingObj;


    /// <summary>
    /// Looping hint wiggle used in round 2 on the card at index 1.
    /// </summary>
    Coroutine infinteWiggle;
    private GameObject infinitewigglingObj;

    /// <summary>
    /// Set when QuestionFinished first starts the round-2 hint so a later call does not restart it;
    /// after that, IncorrectAnswerFinished restarts it.
    /// </summary>
    bool oppTwoSingleWiggleCall;

    /// <summary>
    /// Background put on child 0 of a correct card.
    /// </summary>
    [SerializeField] Sprite greenBackground;

    /// <summary>
    /// One background per round, read at CurrentChallengeId - 1, so it needs at least as many
    /// entries as there are rounds; round 2 reads entry 1.
    /// </summary>
    [SerializeField] GP_Game_506_BackGroundSprite[] backGroundColor;

    [SerializeField] RewardController rewardController;

    public override async void StartChallenge()
    {
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);

        await WaitForSecondAsync(0.05f);

        CallInitNextChallengeDelegate();
        
        // The card reset runs only when ShouldOptionsFadeInOnStart is set; without it cards keep
        // their scale, color and background from the last round.
        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {

            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer optionInfo = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

                // Resets the 1.1 enlargement, then makes card and background white with alpha 0,
                // so both start hidden and at full brightness for a later fade-in.
                optionInfo.InteractionObject.transform.localScale = new Vector3(1f, 1f, 1f);
                Color iscolor = Color.white;
                iscolor.a = 0;

                optionInfo.InteractionObject.transform.GetChild(0).GetComponent<SpriteRenderer>().color = iscolor;
                optionInfo.InteractionObject.GetComponent<SpriteRenderer>().color = iscolor;

                optionInfo.InteractionObject.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = backGroundColor[uniGameControllerInstance.CurrentChallengeId - 1].backgroudimg;
            }

        }

    }

    /// <summary>
    /// Called when the question audio ends. Rounds wait for a tap, except round 1 of a tutorial game
    /// (GameData.IsFirstOppTutorial), which answers itself with demoAnswerID.
    /// </summary>
    public override void QuestionFinished()
    {



        // Restores background audio and stamps the time as the last touch before deciding who
        // answers.
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;

        uniGameControllerInstance.SwitchAvatar(true);

        // When the prompt is the question itself, only a call with QuestionNotPrompt set runs the
        // question path; any other call goes to PromptFinished and returns.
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

        // Every round except the tutorial's round 1 pauses and waits for a tap.
        if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || uniGameControllerInstance.CurrentChallengeId != 1)
        {
            timeLineControllerInstance.Pause();

            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;

            // Round 1 shows the tutorial hand whether or not the game is a tutorial.
            if (uniGameControllerInstance.CurrentChallengeId == 1)
            {
                TutHandSwitch(true);
            }

            // The round-2 hint goes on the second card, index 1, so that round needs at least two
            // cards.
            if (uniGameControllerInstance.CurrentChallengeId == 2 && !oppTwoSingleWiggleCall)
            {
                oppTwoSingleWiggleCall = true;
                InfiniteWiggleObject(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[1].InteractionObject);
            }

        }
        else
        {
            // Runs the full answer path with the demo index as if that card had been tapped.
            CheckForCorrectAnswer(demoAnswerID);
        }

    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool TempCorrectData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool TempStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;

        OptionDataContainer TempOptionInfoData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        // Base bookkeeping runs before the wiggles stop; both stops are guarded because StopWiggle
        // and StopInfinteWiggle expect a live coroutine.
        SetVariablesBeforeAnswerCheck();

        if (wigggleCoroutine != null)
        {
            StopWiggle();
        }

        if (infinteWiggle != null)
        {
            StopInfinteWiggle();
        }

        if (TempCorrectData)
        {
            audioManagerInstance.PlaySfxAudios(true);
            uniGameControllerInstance.SwitchAvatar(true);

            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            // Marks the correct card by enlarging it to 1.1 and giving its background the green
            // sprite.
            TempOptionInfoData.InteractionObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            TempOptionInfoData.InteractionObject.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = greenBackground;

            rewardController.PlayRewardsWithAsync(TempOptionInfoData.InteractionObject.transform.position);

            // Not reported in tutorial round 1, shifted down by one in later tutorial rounds, and
            // the card is sent 1-based.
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
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }
            correctAnsGivenForCurrentChallenge += 1;

            // With TotalCorrectOptionsInEachChallenge 1, the first correct pick ends the round,
            // disables every collider and clears this card's TappedOnce.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;

                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // Credits a completed round only while wrongSelectedOnce is false, and never the
            // tutorial's round 1.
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
            // EntryExit ends the round with happy feedback even on a wrong pick.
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

            // Starts the short wiggle on the wrong card; the next pick stops it.
            WiggleObject(TempOptionInfoData.InteractionObject);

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

            if (StaticGameValues.ShouldWrongAnswerFade)
            {
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                {
                    FadeOutOptionSprites(TempOptionInfoData, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
                }
            }

            // The condition holds in every experience set, so each wrong pick adds one to
            // wrongAnsGivenCount, and this method never sets wrongSelectedOnce.
            if ((uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice) || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice))
            {
                wrongAnsGivenCount += 1;
            }
        }

        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, TempStayVisible);

        CheckAnswer_OptionSelection(itemSeqId, TempCorrectData);
    }

    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {

        // After enough correct picks, outside EntryExit the wrong cards and their backgrounds
        // fade; in EntryExit every other card fades.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeWrongOptionsNew(tempIsCorrect);
            }
            else
            {
                FadeOtherOptions(itemSeqId);
            }
        }

        timeLineControllerInstance.Pause();

        await WaitForSecondAsync(0.1f);


        // The skip fires only on the pick that brings wrongAnsGivenCount to exactly 3; other picks
        // jump to the card's own feedback point.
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

            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);

            // Credits the round when no penalised wrong pick is recorded, then reports an empty
            // answer and result with the same tutorial shift as normal picks.
            if (!wrongSelectedOnce)
                uniGameControllerInstance.SuccessfullCompleteChallenges += 1;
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
            // Runs the action mapped to this game's TimeoutType, so the three-wrong skip ends the
            // round the way a timeout does.
            timeoutActionMap[uniGameControllerInstance.GameData.TimeoutType]();
        }
        else
        {
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);

        }

    }

    public override void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();

        CallOptionVisibilityDelegate();

        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);

        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {


            OptionDataContainer optionInfo = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

            // When ShouldAllOptionsFadeInSkip is set, each card and its background fade to alpha 0
            // over 0.5 s.
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(optionInfo, 0.5f, 0);

                FadesnewObjectGiven(optionInfo.InteractionObject.transform.GetChild(0).gameObject);
            }
        }
    }

    public override void IncorrectAnswerFinished()
    {
        // In round 2, once wrong-answer feedback ends, the looping hint that CheckForCorrectAnswer
        // stopped is started again on the second card before the base handling runs.
        if (uniGameControllerInstance.CurrentChallengeId == 2)
        {
            InfiniteWiggleObject(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[1].InteractionObject);
        }

        base.IncorrectAnswerFinished();
    }
    public void FadeInObjectGiven(GameObject obj)
    {

        // Fades in the given object's own sprite over 0.5 s.
        StartCoroutine(effectManagerInstance.FadeInSprite(obj.GetComponent<SpriteRenderer>(), 0.5f));
    }

    public void FadesnewObjectGiven(GameObject obj)
    {

        // Fades the given object's own sprite to alpha 0 over 0.5 s; here it is used on the
        // background child 0.
        StartCoroutine(effectManagerInstance.FadeSprite(obj.GetComponent<SpriteRenderer>(), 0.5f, 0f));
    }


    public void WiggleObject(GameObject obj)
    {
        // Uses settings 0.4, 2 and false, and stores the handle and card together so StopWiggle
        // can reset that card.
        wigggleCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(obj.transform, 0.4f, 2,false));
        wigglingObj = obj;
    }

    public void InfiniteWiggleObject(GameObject obj)
    {
        // Stops any running hint first so only one looping wiggle is tracked; this one uses 0.6
        // and true.
        if (infinteWiggle != null)
        {
            StopInfinteWiggle();
        }
        infinteWiggle = StartCoroutine(effectManagerInstance.WiggleOption(obj.transform, 0.6f, 2,true));
        infinitewigglingObj = obj;
    }


    public void StopWiggle()
    {
        // Callers check wigggleCoroutine first; the card's world rotation goes back to identity.
        StopCoroutine(wigggleCoroutine);
        wigglingObj.transform.rotation = Quaternion.identity;
        wigggleCoroutine = null;
        wigglingObj = null;
    }

    public void StopInfinteWiggle()
    {
        // Callers check infinteWiggle first; the hinted card's world rotation goes back to
        // identity.
        StopCoroutine(infinteWiggle);
        infinitewigglingObj.transform.rotation = Quaternion.identity;
        infinteWiggle = null;
        infinitewigglingObj = null;
    }

    protected void FadeWrongOptionsNew(bool tempIsCorrect)
    {
        // Only a correct pick with ShouldOptionsFadesAfterCorrectAnswer set fades anything; both
        // operands are plain bools, so & gives the same result as &&.
        if (effectManagerInstance.ShouldOptionsFadesAfterCorrectAnswer & tempIsCorrect)
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

                if (!item.InteractionOptionData.IsCorrect)
                {
                    // Each wrong card fades to 0 at FadeSpeed, and its background child fades
                    // separately over 0.5 s.
                    FadeOutOptionSprites(item, effectManagerInstance.FadeSpeed, 0f);
                    FadesnewObjectGiven(item.InteractionObject.transform.GetChild(0).gameObject);
                }
            }
    }
}
