/*
 * Runs a three-challenge game on top of a shared challenge flow. StartChallenge shows only the
 * scene group for the current challenge, and QuestionFinished either pauses the timeline for a tap
 * or, in challenge 1 of a tutorial game, answers automatically. CheckForCorrectAnswer scores the
 * chosen option, records the result and hands off to CheckAnswer_OptionSelection, which decides
 * whether the timeline jumps or taps reopen. Challenge 2 is gated: until the pond is chosen, worm
 * taps only replay the prompt, and afterwards prompts jump to a second prompt time. Challenge 3
 * collects correct taps and can finish early once a listed answer set is covered, and correct
 * options glide onto name-matched targets.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;


using UnityEngine;

using Cysharp.Threading.Tasks;
/// <summary>
/// Reads and changes base-class state such as correctAnsGivenForCurrentChallenge,
/// challengeCompleted, wrongAnsGivenCount and canStartWaitForAnswer while checking answers.
/// </summary>
public class GP_Game_520_ChallengeController : ChallengeController
{    
    /// <summary>
    /// Advances by one each time the first challenge's question finishes in a tutorial game, so
    /// that stage answers itself in option order without a tap.
    /// </summary>
    private int demoAnswerID;

    /// <summary>
    /// Faded in by FadeInOptions during challenge 1, and faded out at challenge 3 by FadeOutOptions
    /// and SkipAnimation.
    /// </summary>
    [SerializeField] SpriteRenderer greenLand;
    [SerializeField] SpriteRenderer pinkBox;

    [Header("Opportunity-Wise GameObject To Enable")]
    [SerializeField] GameObject[] opp_GameObject;

    [Header("For Opportunity 2")]
    [SerializeField] double opp2PromptBTime;
    /// <summary>
    /// Jump target in challenge 2 when a correct non-worm option is tapped after the pond while the
    /// challenge is still incomplete.
    /// </summary>
    [SerializeField] double opp2PondJumpTime;
    [SerializeField] double opp2_secondCorrectTime;
    /// <summary>
    /// Set when the pond is tapped in challenge 2; nothing in this class sets it back to false, so
    /// its starting value comes from the inspector.
    /// </summary>
    [SerializeField] bool opp2_hasGivenFirstCorrect;
    /// <summary>
    /// Compared by reference with the tapped object to detect the pond choice.
    /// </summary>
    [SerializeField] GameObject opp2_Pond;
    /// <summary>
    /// Worm wiggles run only while that worm's collider is enabled, which a correct tap switches
    /// off.
    /// </summary>
    [SerializeField] GameObject opp2_Worms;
    [SerializeField] GameObject opp2_GrrenWorms;
    /// <summary>
    /// One entry per challenge, indexed by challenge id minus one; a correct option moves to the
    /// first target whose name contains the option's name, so an option named Shell would match a
    /// target named ShellSpot.
    /// </summary>
    [SerializeField] List<TargetObject> targetObject;

    [Space]
    [Header("For Opportunity2 Skip Animations")]
    [SerializeField] GameObject[] Opp2CorrectOptions;
    /// <summary>
    /// Faded out at the end of the challenge 2 skip animation.
    /// </summary>
    [SerializeField] GameObject Fish;


    [Header("For Opportunity3 Skip Animations")]
    [SerializeField] GameObject[] Opp3CorrectOptions;
    /// <summary>
    /// Faded out at the end of the challenge 3 skip animation.
    /// </summary>
    [SerializeField] GameObject Moose;

    /// <summary>
    /// Challenge 3 completes as soon as givenAnswers holds every object of either this set or
    /// minRequiredAnswers2.
    /// </summary>
    [SerializeField] GameObject[] minRequiredAnswers1;
    [SerializeField] GameObject[] minRequiredAnswers2;

    [Space]
    [SerializeField] RewardController RewardController;


    /// <summary>
    /// Correct options tapped in challenge 3; membership is checked with Contains against the
    /// minimum answer sets, and nothing in this class clears it.
    /// </summary>
    List<GameObject> givenAnswers = new List<GameObject>();

    /// <summary>
    /// Cached so the same running enumerator can be stopped later, after which option rotations are
    /// reset to identity.
    /// </summary>
    IEnumerator infiniteWiggle;
    IEnumerator wormWiggle;
    IEnumerator grrenWormWiggle;
    /// <summary>
    /// Holds the latest MoveAndScale; replacing it does not stop an earlier one, so several moves
    /// can run at once, as in SkipAnimation.
    /// </summary>
    IEnumerator moveAndScaleObject;


    /// <summary>
    /// Acts only while the timeline is paused and options are clickable; with hostTouchCount
    /// starting at zero, only the first two taps replay a prompt and later taps do nothing.
    /// </summary>
    public override void PlayHostPrompt()
    {
        if (timeLineControllerInstance.isTimelinePaused && StaticGameValues.CanClickGameOptions)
        {
            hostTouchCount++;
            if (hostTouchCount <= 2)
            {
                // Clears the wait-for-answer flag while the prompt replays; the pausing path of
                // QuestionFinished sets it again.
                canStartWaitForAnswer = false;
                if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice)
                {
                    // After the pond has been chosen in challenge 2, guided practice plays the
                    // second prompt instead of the host character prompt.
                    if (uniGameControllerInstance.CurrentChallengeId == 2 && opp2_hasGivenFirstCorrect)
                    {
                        JumpToSpecificTime(opp2PromptBTime);
                        return;
                    }

                    PlayHostCharacterPrompt();
                }
                else
                {
                    // Other experience sets use PlayMessagePrompt, which applies the same
                    // challenge 2 rule.
                    PlayMessagePrompt();
                }
            }
        }
    }

    public override void PlayMessagePrompt()
    {
        // Same challenge 2 rule as PlayHostPrompt, so both prompt routes agree once the pond is
        // chosen.
        if (uniGameControllerInstance.CurrentChallengeId == 2 && opp2_hasGivenFirstCorrect)
        {
            JumpToSpecificTime(opp2PromptBTime);
            return;
        }
        // Challenge ids are one-based, so challenge 3 reads ChallengeInfoHolder[2].
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangePromptTime);
    }

    public override void StartChallenge()
    {
        // The base setup runs first, then the group toggle; for challenge 2, entry 1 is shown and
        // entries 0 and 2 are hidden.
        base.StartChallenge();
        for (int i = 0; i < opp_GameObject.Length; i++)
        {
            if (i != uniGameControllerInstance.CurrentChallengeId - 1)
            {
                opp_GameObject[i].SetActive(false);
            }
            else
            {
                opp_GameObject[i].SetActive(true);
            }
        }

    }

    public override void QuestionFinished()
    {   
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        uniGameControllerInstance.SwitchAvatar(true);

        // When the prompt and the question are the same clip, the first finish with
        // QuestionNotPrompt set counts as the question and clears the flag, and any later finish
        // is handed to PromptFinished.
        if (uniGameControllerInstance.GameData.IsPromptSameAsQustion)
        {
            if (QuestionNotPrompt) { QuestionNotPrompt = false; }
            else { PromptFinished(); return; }
        }

        // Challenges pause and wait for a tap. Challenge 1 of a tutorial game feeds the next option
        // automatically, so the option list must hold at least as many items as the question
        // finishes.
        if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || uniGameControllerInstance.CurrentChallengeId != 1)
        {
            timeLineControllerInstance.Pause();
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            // The tutorial hand appears only on challenge 1 of a game whose first challenge is not
            // a tutorial.
            if (uniGameControllerInstance.CurrentChallengeId == 1) TutHandSwitch(true);
        }
        else {
            
            // demoAnswerID is used directly as the option index, so the first automatic answer
            // checks option 0, the next option 1, and so on.
            CheckForCorrectAnswer(demoAnswerID);
            demoAnswerID++;
        }
    }

    /// <summary>
    /// Reads the option at itemSeqId in the current challenge, stops the option wiggle, applies the
    /// challenge 2 gate, scores the tap as correct or wrong, records the result and ends in
    /// CheckAnswer_OptionSelection; the worm early return skips all scoring and that hand-off.
    /// </summary>
    public async override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool tempShouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        OptionDataContainer currentOptionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        // Stopping the coroutine leaves options wherever the wiggle left them, so every option's
        // rotation is reset to identity.
        if (infiniteWiggle != null)
        {
            StopCoroutine(infiniteWiggle);

            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.localRotation = Quaternion.identity;
            }
        }

        SetVariablesBeforeAnswerCheck();

        // Before the pond is chosen in challenge 2, a worm tap plays the wrong sound, waits 0.2
        // seconds and replays the prompt without being scored or recorded; any other option falls
        // through to normal scoring.
        if (uniGameControllerInstance.CurrentChallengeId == 2 && !opp2_hasGivenFirstCorrect)
        {
            // Tapping the pond sets the flag and is then scored by its own IsCorrect value.
            if (currentOptionData.InteractionObject == opp2_Pond)
            {
                opp2_hasGivenFirstCorrect = true;
            }

            else if (currentOptionData.InteractionObject.name.Contains("Worm"))
            {
                audioManagerInstance.PlaySfxAudios(false);
                await WaitForSecondAsync(0.2f);

                JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangePromptTime);
                return;
            }
        }

        if (tempIsCorrect)
        {

            uniGameControllerInstance.SwitchAvatar(true);

            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            // Disabling the collider blocks repeat taps on this option and marks it as answered
            // for the worm-wiggle checks and for SkipAnimation.
            currentOptionData.InteractionObject.GetComponent<Collider2D>().enabled = false;
            Vector2 particalPosition = currentOptionData.InteractionObject.transform.gameObject.transform.position;
            RewardController.PlayRewardsWithAsync(particalPosition);
            // The option is enlarged to 1.1 first; MoveAndScale then starts from this scale and
            // blends to the target's scale.
            currentOptionData.InteractionObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            if (uniGameControllerInstance.CurrentChallengeId == 3)
                givenAnswers.Add((currentOptionData.InteractionObject));

            // Challenge 1 of a tutorial game skips the move; otherwise the option waits 0.3
            // seconds and glides to its name-matched target.
            if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || uniGameControllerInstance.CurrentChallengeId != 1 )
            {
                await WaitForSecondAsync(0.3f);
                CorrectAnswerAnimation(currentOptionData.InteractionObject, System.Array.Find(targetObject[uniGameControllerInstance.CurrentChallengeId - 1].TargetObjects, element => element.name.Contains(currentOptionData.InteractionObject.name)));

                if (uniGameControllerInstance.CurrentChallengeId == 2)
                {


                    // Once a worm has been answered and its collider disabled, its wiggle is
                    // stopped and its rotation is reset.
                    if (wormWiggle != null && opp2_Worms.GetComponent<Collider2D>().enabled == false)
                    {
                        StopCoroutine(wormWiggle);
                        opp2_Worms.transform.localRotation = Quaternion.identity;
                    }
                    if (grrenWormWiggle != null &&opp2_GrrenWorms.GetComponent<Collider2D>().enabled == false)
                    {
                        StopCoroutine(grrenWormWiggle);
                        opp2_GrrenWorms.transform.localRotation = Quaternion.identity;
                    }
                }
            }

            // A tutorial game reports challenge id minus one and does not report challenge 1, so
            // challenge 2 is reported as 1; the option number is one-based, so itemSeqId 0 is sent
            // as "1", and "1" marks a correct answer.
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
            // Clears TappedOnce so the option can register another tap when repeat touches are
            // allowed.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // When a minimum set is covered, the counter is set to the total and the increment
            // below pushes it one past; with a total of 4, the counter becomes 5, which still
            // meets the 4 needed.
            if (uniGameControllerInstance.CurrentChallengeId == 3)
            {
                var minRequiredAnswers = minRequiredAnswers1.Union(minRequiredAnswers2);
                if (minRequiredAnswers1.All(answer => givenAnswers.Contains(answer)) ||
                    minRequiredAnswers2.All(answer => givenAnswers.Contains(answer)) ||
                    minRequiredAnswers.All(answer => givenAnswers.Contains(answer)))
                {
                    correctAnsGivenForCurrentChallenge = uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge;
                }
            }

            // The counter is incremented before the comparison; with a total of 3, the third
            // correct tap makes it 3 and completes the challenge, which disables every option
            // collider.
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // Counts a challenge as successful only if it finished with wrongSelectedOnce false,
            // and never for challenge 1 of a tutorial game.
            if (!wrongSelectedOnce && challengeCompleted && (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))
            {
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }

        else
        {
            // In EntryExit a wrong tap still completes the challenge, with the correct sound and a
            // celebration; other sets wiggle the option and play the wrong sound.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            else
            {
                StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.transform, 0.3f, 2));
                uniGameControllerInstance.SwitchAvatar(false);
                audioManagerInstance?.PlaySfxAudios(false);
            }

            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    // "0" marks a wrong answer, using the same challenge numbering as the correct
                    // branch.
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
            // Wrong options fade only outside EntryExit, where the challenge has already ended.
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(currentOptionData, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice ||
                (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice))
            {
                // CheckAnswer_OptionSelection skips the challenge once this count reaches exactly
                // 3.
                wrongAnsGivenCount++;
            }
 
        }

        // tempShouldStayVisible and tempIsCorrect were read before any state changed, so both
        // reflect the option as it was when tapped.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }

    /// <summary>
    /// Chooses the next timeline step after a scored tap: a skip after three wrong answers, a jump
    /// when the challenge is complete, or reopening taps.
    /// </summary>
    public async override void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // On completion, non-EntryExit sets fade the wrong options, while EntryExit fades every
        // option except the tapped one.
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

        // Challenge 1 of a tutorial game gets no timeline control here; it advances through the
        // automatic answers in QuestionFinished.
        if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || uniGameControllerInstance.CurrentChallengeId != 1)
        {
            timeLineControllerInstance.Pause();
            await WaitForSecondAsync(0.1f);

            // The comparison is equality, so the skip runs on exactly the third wrong tap: faded
            // options come back if configured, SkipAnimation runs without being awaited, an empty
            // result is recorded after 2 seconds and the timeout action for TimeoutType is
            // invoked.
            if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
            {
                if (effectManagerInstance.ShouldWrongAnswerShowBack)
                {
                    for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                    {
                        OptionDataContainer optionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                        FadeInOptionSprites(optionData);
                    }
                }
                CallOptionVisibilityDelegate();

                await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
                SkipAnimation();
                await WaitForSecondAsync(2f);
                // A skipped challenge still counts as successful when wrongSelectedOnce is false.
                if (!wrongSelectedOnce)
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;

                QuestionAnswerResult(uniGameControllerInstance.GameData.IsFirstOppTutorial ? uniGameControllerInstance.CurrentChallengeId - 1 : uniGameControllerInstance.CurrentChallengeId, "", "");
                
                timeoutActionMap[uniGameControllerInstance.GameData.TimeoutType].Invoke();
            }
            else if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                // A completed challenge continues from the tapped option's own timeline position.
                JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
            }
            else if (uniGameControllerInstance.CurrentChallengeId == 2)
            {
                OptionDataContainer optionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

                // After the pond, a correct non-worm tap jumps to opp2PondJumpTime; another
                // non-worm tap jumps to its own timeline time, and a worm tap reopens taps with no
                // jump.
                if (opp2_hasGivenFirstCorrect & tempIsCorrect & !optionData.InteractionObject.name.Contains("Worm"))
                {
                    JumpToSpecificTime(opp2PondJumpTime);
                }
                else
                {
                    if (!optionData.InteractionObject.name.Contains("Worm"))
                    {
                        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
                    }
                    else
                    {
                        StaticGameValues.CanClickGameOptions = true;
                        canStartWaitForAnswer = true;
                    }
 
                }
            }
            else if (tempIsCorrect)
            {
                StaticGameValues.CanClickGameOptions = true;
                canStartWaitForAnswer = true;
            }
            else
            {
                JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
            }
        }
    }

    /// <summary>
    /// Sets the skip state, shows the options, fades every option to zero when
    /// ShouldAllOptionsFadeInSkip is set, then calls SkipAnimFinished after 0.8 seconds.
    /// </summary>
    public async override void PlaySkipAnimation()
    {
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();

        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
                FadeOutOptionSprites(optionData, effectManagerInstance.FadeSpeed, 0);
        }

        await WaitForSecondAsync(0.8f);
        SkipAnimFinished();


    }

    public void FadeInOptions()
    {
        // Only challenge 1 also fades in the green land and pink box.
        if (uniGameControllerInstance.CurrentChallengeId == 1)
        {
            StartCoroutine(effectManagerInstance.FadeInSprite(greenLand, effectManagerInstance.FadeSpeed));
            StartCoroutine(effectManagerInstance.FadeInSprite(pinkBox, effectManagerInstance.FadeSpeed));
        }

        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            FadeInOptionSprites(optionData);
        }
    }

    public void FadeOutOptions()
    {
        // The land and box fade out only at challenge 3, and only correct options are faded out,
        // so wrong ones keep their current look.
        if (uniGameControllerInstance.CurrentChallengeId == 3)
        {
            StartCoroutine(effectManagerInstance.FadeSprite(greenLand, effectManagerInstance.FadeSpeed, 0.0f));
            StartCoroutine(effectManagerInstance.FadeSprite(pinkBox, effectManagerInstance.FadeSpeed, 0.0f));
        }
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (optionData.InteractionOptionData.IsCorrect)
            {
                FadeOutOptionSprites(optionData, effectManagerInstance.FadeSpeed, 0.0f);
            }
        }
    }

    public void WiggleOption(GameObject option)
    {
        // A one-shot wiggle that is not cached, so nothing here can stop it early.
        StartCoroutine(effectManagerInstance.WiggleOption(option.transform, 0.5f, 2));
    }

    public void WiggleOptionInfinite(GameObject option)
    {
        // The enumerator is created only once, bound to the transform of the first option passed;
        // later calls restart that same instance whatever option they pass.
        if (infiniteWiggle == null) infiniteWiggle = effectManagerInstance.WiggleOption(option.transform, 0.5f, 2, true);
        StartCoroutine(infiniteWiggle);
    }
    public void WiggleWorm()
    {
        // Wiggles the worm only while its collider is enabled, meaning it has not been answered
        // yet.
        if (opp2_Worms.GetComponent<Collider2D>().enabled)
        {
            if (wormWiggle == null) wormWiggle = effectManagerInstance.WiggleOption(opp2_Worms.transform, 0.5f, 2, true);
            StartCoroutine(wormWiggle);
        }
    }

    public void WiggleGreenWorm()
    {


        if (opp2_GrrenWorms.GetComponent<Collider2D>().enabled)
        {
            if (grrenWormWiggle == null) grrenWormWiggle = effectManagerInstance.WiggleOption(opp2_GrrenWorms.transform, 0.5f, 2, true);
            StartCoroutine(grrenWormWiggle);
        }
    }

    /// <summary>
    /// Moves the option onto its target over 0.35 seconds, through the MoveAndScale coroutine.
    /// </summary>
    public void CorrectAnswerAnimation(GameObject option, GameObject target)
    {
        if (moveAndScaleObject != null)
        {
            moveAndScaleObject = null;
        }
        moveAndScaleObject = MoveAndScale(option, target, 0.35f);

        StartCoroutine(moveAndScaleObject);
    }

    /// <summary>
    /// The start and target values are captured once, so a target that moves during the glide is
    /// not followed.
    /// </summary>
    private static IEnumerator MoveAndScale(GameObject objectToMove, GameObject targetObject, float duration)
    {
        Vector3 startPosition = objectToMove.transform.position;
        Vector3 startScale = objectToMove.transform.localScale;
        Vector3 targetPosition = targetObject.transform.position;
        Vector3 targetScale = targetObject.transform.localScale;

        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            // t is the elapsed fraction of the duration; with frames 0.1 seconds apart and a
            // duration of 0.35, t runs 0.29, 0.57, 0.86 and then 1.14, which Vector3.Lerp clamps
            // to 1.
            float t = elapsedTime / duration;

            objectToMove.transform.position = Vector3.Lerp(startPosition, targetPosition, t);
            objectToMove.transform.localScale = Vector3.Lerp(startScale, targetScale, t);

            yield return null;
        }

        // Ensure exact final position and scale
        objectToMove.transform.position = targetPosition;
        objectToMove.transform.localScale = targetScale;
    }

    /// <summary>
    /// On a skip after three wrong taps, glides every still-unanswered correct option of challenge
    /// 2 or 3 to its target, waits 2 seconds, then fades the options and that challenge's scenery.
    /// </summary>
    async void SkipAnimation()
    {
        if (uniGameControllerInstance.CurrentChallengeId == 2)
        {
            for (int i = 0; i < Opp2CorrectOptions.Length; i++)
            {
                if (Opp2CorrectOptions[i].gameObject.GetComponent<Collider2D>().enabled)
                {
                    CorrectAnswerAnimation(Opp2CorrectOptions[i].gameObject, System.Array.Find(targetObject[uniGameControllerInstance.CurrentChallengeId - 1].TargetObjects, element => element.name.Contains(Opp2CorrectOptions[i].gameObject.name)));
                }

            }

            if (uniGameControllerInstance.CurrentChallengeId == 2)
            {
                if (infiniteWiggle != null)
                {
                    StopCoroutine(infiniteWiggle);

                    for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                    {
                        challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.localRotation = Quaternion.identity;
                    }
                }

                // Resets the worms that are still unanswered, because their wiggle is still
                // running at this point.
                if (wormWiggle != null && opp2_Worms.GetComponent<Collider2D>().enabled)
                {
                    StopCoroutine(wormWiggle);
                    opp2_Worms.transform.localRotation = Quaternion.identity;
                }
                if (grrenWormWiggle != null && opp2_GrrenWorms.GetComponent<Collider2D>().enabled)
                {
                    StopCoroutine(grrenWormWiggle);
                    opp2_GrrenWorms.transform.localRotation = Quaternion.identity;
                }
            }

            await WaitForSecondAsync(2f);

            FadeAllOptions(0.75f);
            // The fish fades to zero after the options, 2 seconds after the moves started.
            StartCoroutine(effectManagerInstance.FadeSprite(Fish.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0.0f));
            await WaitForSecondAsync(0.5f);
        }

        if (uniGameControllerInstance.CurrentChallengeId == 3)
        {
            for (int i = 0; i < Opp3CorrectOptions.Length; i++)
            {
                if (Opp3CorrectOptions[i].gameObject.GetComponent<Collider2D>().enabled)
                {
                    CorrectAnswerAnimation(Opp3CorrectOptions[i].gameObject, System.Array.Find(targetObject[uniGameControllerInstance.CurrentChallengeId - 1].TargetObjects, element => element.name.Contains(Opp3CorrectOptions[i].gameObject.name)));

                }

            }
            await WaitForSecondAsync(2f);
            FadeAllOptions(0.75f);
            // Challenge 3 also fades out the moose, green land and pink box before the final 0.5
            // second wait.
            StartCoroutine(effectManagerInstance.FadeSprite(Moose.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0.0f));
            StartCoroutine(effectManagerInstance.FadeSprite(greenLand, effectManagerInstance.FadeSpeed, 0.0f));
            StartCoroutine(effectManagerInstance.FadeSprite(pinkBox, effectManagerInstance.FadeSpeed, 0.0f));
            await WaitForSecondAsync(0.5f);
        }

    }


}

/// <summary>
/// Serializable so the per-challenge target arrays can be filled in the inspector through the
/// targetObject list.
/// </summary>
[System.Serializable]
public class TargetObject
{
    public GameObject[] TargetObjects;
}
