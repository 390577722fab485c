/*
 * Runs a game whose challenge 1 answers itself. When its question finishes, CheckForCorrectAnswer
 * is called with the serialized tutorialId, and the timeline is neither paused nor jumped for that
 * challenge. In challenge 2 one option wiggles nonstop from the end of the question until an
 * answer arrives, and answering stops it through ResetRotation or StopAllCoroutines. Correct picks
 * grow the option by 1.1 and set frameSprite[0] as its border. The three-wrong skip runs this
 * class's own PlaySkipAnimation, which logs an empty result, fades the options, waits, and calls
 * SkipAnimFinished. Mouth sprites switch after the intro and at the end-game animation.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.U2D.Animation;

public class Override_GP_Game_508_ChallengeController : ChallengeController
{
    /// <summary>
    /// Passed to CharacterAnimator at the start of the end-game animation (mouthSprite1) and after
    /// the intro (mouthSprite2).
    /// </summary>
    [SerializeField] public SpriteResolver mouthSprite1;
    [SerializeField] public SpriteResolver mouthSprite2;
    /// <summary>
    /// Option index that challenge 1 answers automatically in QuestionFinished.
    /// </summary>
    [SerializeField] private int tutorialId;
    /// <summary>
    /// Index into the current challenge's options of the option that RotateOptionContinuously
    /// wiggles in challenge 2.
    /// </summary>
    [SerializeField] private int continuouslyOptionRotationId;
    /// <summary>
    /// Index 0 is the correct-answer border; ChangeBorderFrame indexes by challenge id, so the
    /// array needs at least highest id + 1 entries.
    /// </summary>
    [SerializeField] private Sprite[] frameSprite;

    /// <summary>
    /// Set in Awake from the first active RewardController found in the scene.
    /// </summary>
    private RewardController rewardController;
    /// <summary>
    /// Iterator of the looping wiggle; a non-null value means one is running, and only
    /// ResetRotation sets it back to null.
    /// </summary>
    private IEnumerator infiniteOptionWiggle;

    public override void Awake()
    {
        base.Awake();
        rewardController = FindObjectOfType<RewardController>();
    }

    public override void IntroFinished()
    {
        base.IntroFinished();
        ChangeMouthSprite(1);
    }

    public override void StartChallenge()
    {
        // StopAllCoroutines ends leftover wiggles and fades on this component, and ResetRotation
        // then clears the iterator field so challenge 2 can start a new wiggle.
        base.StartChallenge();
        StopAllCoroutines();
        ResetRotation();
        ResetScale();
    }

    public override void StartEndGameAnimation()
    {
        base.StartEndGameAnimation();
        ChangeMouthSprite(0);
    }

    /// <summary>
    /// In challenge 1, no taps are enabled and the tutorial option is answered straight away.
    /// </summary>
    public override void QuestionFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        uniGameControllerInstance.SwitchAvatar(true);

        if (uniGameControllerInstance.CurrentChallengeId != 1)
        {
            if (uniGameControllerInstance.CurrentChallengeId == 2)
            {
                RotateOptionContinuously();
            }

            // When the prompt matches the question, the first pass only clears QuestionNotPrompt
            // and waits for input; later passes go to PromptFinished and return without pausing.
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

            if(uniGameControllerInstance.CurrentChallengeId == 1)
            {
                TutHandSwitch(true);
            }
        }
        else
        {
            CheckForCorrectAnswer(tutorialId);
        }
    }

    /// <summary>
    /// ResetRotation runs first, stopping the looping wiggle and straightening every option before
    /// any feedback.
    /// </summary>
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        bool isCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        bool faceInOrFadeoutCorrectlySelectedOptions = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;

        OptionDataContainer tempOptionObject = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        ResetRotation();
        SetVariablesBeforeAnswerCheck();

        if (isCorrect)
        {
            if(uniGameControllerInstance.CurrentChallengeId == 2)
            {
                // Challenge 2 also stops every coroutine on this component, such as earlier
                // one-shot wiggles or fades.
                StopAllCoroutines();
                ResetRotation();
            }
            audioManagerInstance.PlaySfxAudios(true);
            // Multiplies the current scale, so a second call would give 1.21; StartChallenge's
            // ResetScale restores 1.
            tempOptionObject.InteractionObject.transform.localScale = tempOptionObject.InteractionObject.transform.localScale * 1.1f;
            // The first child of the option holds the border renderer.
            tempOptionObject.InteractionObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite = frameSprite[0];
            rewardController.PlayRewardsWithAsync(tempOptionObject.InteractionObject.transform.position);

            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            // With the first-opportunity tutorial, challenge 1 is not reported and challenge 3
            // reports as 2; otherwise the id is reported unchanged.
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
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }

            // Pre-increment: with two required correct picks, the second one completes the
            // challenge and disables colliders.
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            if (!wrongSelectedOnce && challengeCompleted && (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))
            {
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        else
        {
            if (uniGameControllerInstance.CurrentChallengeId == 2)
            {
                StopAllCoroutines();
                ResetRotation();
            }
            // This one-shot wiggle's coroutine is not stored, so only StopAllCoroutines can halt
            // it early.
            StartCoroutine(effectManagerInstance.WiggleOption(tempOptionObject.InteractionObject.transform, 0.4f,2,false));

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
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(tempOptionObject, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // Wrong picks count toward the skip only outside guided practice or when the challenge
            // has a penalty, so unpenalised guided-practice picks never reach 3.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice ||
                uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty)
            {
                wrongAnsGivenCount++;
            }
        }

        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, faceInOrFadeoutCorrectlySelectedOptions);
        CheckAnswer_OptionSelection(itemSeqId, isCorrect);
    }

    /// <summary>
    /// Challenge 1 neither pauses nor jumps the timeline, so the tutorial keeps playing after the
    /// auto-answer.
    /// </summary>
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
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
        if (uniGameControllerInstance.CurrentChallengeId != 1)
        {
            timeLineControllerInstance.Pause();
        }
        await WaitForSecondAsync(.1f);

        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer tempOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(tempOption);
                }
            }

            CallOptionVisibilityDelegate();
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            // Runs this class's PlaySkipAnimation, which finishes with SkipAnimFinished.
            PlaySkipAnimation();
        }
        else
        {
            if(uniGameControllerInstance.CurrentChallengeId != 1)
            {
                JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
            }
        }
    }

    /// <summary>
    /// A skipped challenge logs empty answer fields and counts as a success only with no earlier
    /// wrong pick.
    /// </summary>
    public override async void PlaySkipAnimation()
    {
        if (!wrongSelectedOnce)
            uniGameControllerInstance.SuccessfullCompleteChallenges++;
        if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
        {
            if (uniGameControllerInstance.CurrentChallengeId != 1)
            {
                // Empty answer and option fields mark a skipped challenge, with the same tutorial
                // id shift as answered ones.
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId -1, "", "");
            }
        }
        else
        {
            QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId , "", "");
        }
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                // Options fade to alpha 0 over 0.75s, and the 1s wait below outlasts that fade
                // before SkipAnimFinished runs.
                FadeOutOptionSprites(tempOption, 0.75f, 0f);
            }
        }
        await WaitForSecondAsync(1);
        SkipAnimFinished();
    }

    /// <summary>
    /// Fades every sprite of each correct option to alpha 0 over 0.4s.
    /// </summary>
    public void FadeOutCorrectOption()
   {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            if (item.InteractionOptionData.IsCorrect)
            {
                for (int j = 0; j < item.InteractionOptionData.OverrideFadingSprites.Length; j++)
                {
                    StartCoroutine(effectManagerInstance.FadeSprite(item.InteractionOptionData.OverrideFadingSprites[j].GetComponent<SpriteRenderer>(),
                        0.4f,0));
                }
            }
        }

    }

    /// <summary>
    /// Every option gets its challenge border from ChangeBorderFrame, then all its sprites fade to
    /// alpha 1 over 0.4s.
    /// </summary>
    public void FadeInAllOptions()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer item = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            ChangeBorderFrame(item.InteractionObject.transform.GetChild(0).gameObject);
            for (int j = 0; j < item.InteractionOptionData.OverrideFadingSprites.Length; j++)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(item.InteractionOptionData.OverrideFadingSprites[j].GetComponent<SpriteRenderer>(),
                    0.4f, 1));
            }
        }
    }

    /// <summary>
    /// Skips a null object; challenge 2 uses frameSprite[2].
    /// </summary>
    public void ChangeBorderFrame(GameObject objToChangeFrame)
    {
        if (objToChangeFrame != null)
        {
            objToChangeFrame.GetComponent<SpriteRenderer>().sprite = frameSprite[uniGameControllerInstance.CurrentChallengeId];
        }
    }

    /// <summary>
    /// Guarded by the iterator field, so repeated calls start only one looping wiggle. All options
    /// are straightened first.
    /// </summary>
    public void RotateOptionContinuously()
    {
        if (infiniteOptionWiggle == null)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.rotation = Quaternion.identity;
            }
            // The wiggled option is taken from the current challenge's list. The iterator is kept
            // so ResetRotation can stop it.
            infiniteOptionWiggle = effectManagerInstance.WiggleOption(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[continuouslyOptionRotationId].InteractionObject.transform,
                0.6f, 2, true);
            StartCoroutine(infiniteOptionWiggle);
        }
    }

    /// <summary>
    /// Stopping the stored iterator and nulling it lets RotateOptionContinuously run again. World
    /// rotation of every option is then set to identity.
    /// </summary>
    public void ResetRotation()
    {
        if (infiniteOptionWiggle != null)
        {
            StopCoroutine(infiniteOptionWiggle);
            infiniteOptionWiggle = null;
        }
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// Restores scale 1 on every option, undoing the 1.1 multiplier of a correct pick.
    /// </summary>
    public void ResetScale()
    {
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Ids other than 0 and 1 change nothing; CharacterAnimator is looked up on this GameObject on
    /// each call.
    /// </summary>
    public void ChangeMouthSprite(int mouthId)
    {
        switch (mouthId)
        {
            case 0:
                GetComponent<CharacterAnimator>().ChangeMouthSprite(mouthSprite1);
                break;
            case 1:
                GetComponent<CharacterAnimator>().ChangeMouthSprite(mouthSprite2);
                break;
        }
    }

    /// <summary>
    /// Untracked one-shot wiggle of 0.4 with 2 on the indexed option of the current challenge.
    /// </summary>
    public void WiggleOptions(int optionId)
    {
        StartCoroutine(effectManagerInstance.WiggleOption(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[optionId].InteractionObject.transform, 0.4f, 2, false));
    }
}
