/*
 * Runs one challenge of a book-based choice game on a Unity timeline, built on
 * ChallengeController. It pauses the timeline at set points, jumps it to times from the challenge
 * data or from per-page BooksData entries, plays narration clips with lip sync and subtitles, and
 * scores option taps. An option tap goes through CheckForCorrectAnswer and then
 * CheckAnswer_OptionSelection, which either moves the timeline on or starts PlayIncorrectClip,
 * whose end calls IncorrectAnswerFinished. Book, page, text and closed-book taps share
 * activeBookPageindexNumber and the red/blue region flags, and they toggle colliders so only the
 * next expected target can be tapped. Narration coroutines wait through WaitForSecondsNew, which
 * holds while the pause and stop-button handlers have cleared audioCoroutineIsPlaying.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Handling of every specific interactions or things related to current challenge is done here
/// </summary>
public class Game_624_ChallangeController : ChallengeController
{
    #region Variables
    /// <summary>
    /// Plays the reward effect at the position of a correctly tapped option.
    /// </summary>
    [Header("AUDIO")]
    [SerializeField]
    private RewardController reward;
    /// <summary>
    /// Second clip of PlayQuestionPrompts. The three option wiggles are timed from its start, and
    /// it is stopped 6.14 s in (0.96 + 2.45 + 1.6 + 1.13) rather than at its own length.
    /// </summary>
    [SerializeField]
    private AudioClip choicesClip;
    /// <summary>
    /// Closing clip of PlayQuestionPrompts, waited for at its full length before QuestionFinished
    /// runs.
    /// </summary>
    [SerializeField]
    private AudioClip tapPrompt;
    /// <summary>
    /// Timeline jump times for each page of the red book, indexed by activeBookPageindexNumber. Its
    /// Count is also the page bound that the page and book handlers use for both books.
    /// </summary>
    [SerializeField]
    private List<BooksData> redBooksData;
    /// <summary>
    /// Timeline jump times for each page of the blue book, indexed by the same page number as the
    /// red list.
    /// </summary>
    [SerializeField]
    private List<BooksData> blueBooksData;
    /// <summary>
    /// One feedback clip per challenge, picked with CurrentChallengeId - 1, so it needs an entry
    /// for every challenge that can be answered wrongly.
    /// </summary>
    [SerializeField]
    private List<AudioClip> incorrectAudioClips;
    /// <summary>
    /// One opening clip per challenge for PlayQuestionPrompts, indexed the same way as
    /// incorrectAudioClips.
    /// </summary>
    [SerializeField]
    private List<AudioClip> opportunityPrompt;

    /// <summary>
    /// Tapping the left page jumps to the page's ReverseStartBook time and tapping the right page
    /// jumps to StartBookOrOpenBookJump. Each switch in this class turns both page colliders on or
    /// off together, opposite to the closed book's collider.
    /// </summary>
    [Header("GAMEOBJECT ASSIGNMENT")]
    [SerializeField]
    private GameObject leftPage;
    [SerializeField]
    private GameObject rightPage;

    /// <summary>
    /// Book sprites go back to full alpha on a correct answer or skip, and to zero in
    /// FadeAllObjects. Tapping one book disables its own collider and enables the other's.
    /// </summary>
    [SerializeField]
    private GameObject redBook;
    [SerializeField]
    private GameObject blueBook;
    /// <summary>
    /// Tapping it opens the pages. It is also the object that wiggles while the intro waits for a
    /// tap.
    /// </summary>
    [SerializeField]
    private GameObject closedBook;
    [SerializeField]
    private GameObject poofObject;

    /// <summary>
    /// Select which book's BooksData drives the page, text, fade and idle jumps, and red is checked
    /// first. When neither is set, answer jumps come from the challenge data and the idle prompt in
    /// Update and PlayMessagePrompt is allowed.
    /// </summary>
    private bool redBookregionActive;
    private bool blueBookregionActive;
    /// <summary>
    /// Cleared in StartChallenge; otherwise only read and written through its property.
    /// </summary>
    private bool canClickBookRegions;
    /// <summary>
    /// Set when a book, page or text tap starts a timeline transition. WaitForInputOnBook consumes
    /// it instead of restarting inactivity, and WaitForInput and IncorrectAnswerFinished clear it.
    /// </summary>
    private bool bookTransitionRegionActive;


    /// <summary>
    /// Set when the third wrong answer skips the challenge, so AfterFadeJumpToCorrectAnswer
    /// finishes the skip instead of jumping to the correct option.
    /// </summary>
    private bool opportunitySkipped;

    /// <summary>
    /// The running option wiggle, with only one at a time. Whenever it is stopped, every option's
    /// rotation is reset to identity so no option stays turned.
    /// </summary>
    private Coroutine wiggleCoroutine;

    /// <summary>
    /// The running narration coroutine, either the question prompt or the incorrect clip. Taps stop
    /// it together with the character audio source, which also skips the QuestionFinished call at
    /// its end.
    /// </summary>
    private Coroutine QuestionPromptCoroutine;


    /// <summary>
    /// Timeline times that Update jumps back to when the intro wait goes untouched for
    /// FirstPromptDuration. The red time is used until IntroBookInteraction has run, and the blue
    /// time after.
    /// </summary>
    [Header("BOOK INTERACTABLE")]
    [SerializeField]
    private float introRedRepeatTime, introBlueRepeatTime;

    /// <summary>
    /// True while the intro waits for the closed-book tap; it turns on the repeat check in Update.
    /// </summary>
    private bool introBookInteractionBool;
    /// <summary>
    /// Only ever set to true, in IntroBookInteraction; StartChallenge does not clear it.
    /// </summary>
    private bool introRedInteractionDone;

    /// <summary>
    /// Supplies the parsed subtitle data that ReturnData matches to clips; Awake parses it before
    /// any lookup.
    /// </summary>
    [SerializeField]
    private Game_624_SRT_Extractor _extractor;
    /// <summary>
    /// Shows subtitles for each narration clip, timed against the character audio source.
    /// </summary>
    [SerializeField]
    private global::IgniteAccessibilityOptions.ClosedCaptioning.SRTRenderer _renderer;

    /// <summary>
    /// Gates PlayHostPrompt. It is cleared at each answer check and while PlayQuestionPrompts runs.
    /// </summary>
    private bool isHostInteractable = true;

    /// <summary>
    /// Shared pause flag that WaitForSecondsNew reads every frame. StartChallenge sets it true and
    /// the pause and resume handlers toggle it.
    /// </summary>
    private bool audioCoroutineIsPlaying;

    /// <summary>
    /// Its inactivity is turned on at challenge start and when a book wait begins, and turned off
    /// on a page text tap.
    /// </summary>
    [SerializeField]
    private GameInactivityController inactivityController;

    /// <summary>
    /// Its UpdateBorderMethod is called before the text colliders are rebuilt.
    /// </summary>
    [SerializeField]
    private Game_624_KeyboardAccessibility game_624_KeyboardAccessibility;


    /// <summary>
    /// Current page of the active book, reset to -1 on each StartChallenge. Every book, page and
    /// text handler indexes the BooksData lists with it, so it must lie within both lists when one
    /// of them runs.
    /// </summary>
    private int activeBookPageindexNumber = -1;
    /// <summary>
    /// Intro closed-book wiggle, kept apart from wiggleCoroutine so option wiggles never stop it.
    /// </summary>
    private Coroutine introWiggleCoroutine;
    #endregion

    #region PROPERTIES
    /// <summary>
    /// Plain pass-through properties: a value set from outside lands in the same field that the
    /// handlers and Update read.
    /// </summary>
    public int ActiveBookPageindexNumber { get => activeBookPageindexNumber; set => activeBookPageindexNumber = value; }
    public bool RedBookregionActive { get => redBookregionActive; set => redBookregionActive = value; }
    public bool BlueBookregionActive { get => blueBookregionActive; set => blueBookregionActive = value; }
    public bool CanClickBookRegions { get => canClickBookRegions; set => canClickBookRegions = value; }
    public bool BookTransitionRegionActive { get => bookTransitionRegionActive; set => bookTransitionRegionActive = value; }
    public bool IntroBookInteractionBool { get => introBookInteractionBool; set => introBookInteractionBool = value; }
    public bool IsHostInteractable { get => isHostInteractable; set => isHostInteractable = value; }
    public bool AudioCoroutineIsPlaying { get => audioCoroutineIsPlaying; set => audioCoroutineIsPlaying = value; }
    public GameObject LeftPage { get => leftPage; set => leftPage = value; }
    public GameObject RightPage { get => rightPage; set => rightPage = value; }
    public GameObject RedBook { get => redBook; set => redBook = value; }
    public GameObject BlueBook { get => blueBook; set => blueBook = value; }
    public GameObject ClosedBook { get => closedBook; set => closedBook = value; }
    #endregion

    #region UNITY_METHODS
    /// <summary>
    /// Inactivity and the stop button both send pause and resume to the same pair of handlers, so
    /// either source holds the narration waits and pauses the voice.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        GameInactivityController.gamePauseDelegate += StopAudioPlaying;
        GameInactivityController.gameResumeDelegate += StopAudioResumed;


        StopButtonController.stopButtonGamePauseDelegate += StopAudioPlaying;
        StopButtonController.stopButtonGameResumeDelegate += StopAudioResumed;
    }
    /// <summary>
    /// Removes the same four handlers added in OnEnable, so the static delegates stop calling into
    /// a disabled controller.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        GameInactivityController.gamePauseDelegate -= StopAudioPlaying;
        GameInactivityController.gameResumeDelegate -= StopAudioResumed;


        StopButtonController.stopButtonGamePauseDelegate -= StopAudioPlaying;
        StopButtonController.stopButtonGameResumeDelegate -= StopAudioResumed;
    }
    public override void Awake()
    {
        // The subtitle parse follows base.Awake, so ReturnData has data before any clip plays.
        base.Awake();
        _extractor.ParseExtraOneShotAudios();
    }
    #endregion
    #region INHERITED_METHODS
    /// <summary>
    /// ChallengeInfoHolder is indexed with the 1-based CurrentChallengeId minus one, so challenge 3
    /// reads entry 2. The same indexing is used throughout.
    /// </summary>
    public async override void StartChallenge()
    {
        //Current Animation Start
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);
        // The per-challenge resets below happen only after this await, so for these 0.05 s the
        // previous challenge's flags and page number still apply.
        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();
        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer tempDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                FadeInOptionSprites(tempDataContainer);
            }
        }
        // Fresh state for the challenge: no page selected, no running wiggle or prompt, no book
        // region, no skip, and narration waits allowed to run.
        activeBookPageindexNumber = -1;
        wiggleCoroutine = null;
        QuestionPromptCoroutine = null;
        redBookregionActive = false;
        blueBookregionActive = false;
        CanClickBookRegions = false;

        bookTransitionRegionActive = false;
        opportunitySkipped = false;
        audioCoroutineIsPlaying = true;
        introWiggleCoroutine = null;

        // Both books start tappable again, since a book tap in the previous challenge disables the
        // tapped book's collider.
        redBook.GetComponent<Collider2D>().enabled = true;
        blueBook.GetComponent<Collider2D>().enabled = true;
        inactivityController.ActivateInactivity(true);
    }

    /// <summary>
    /// Two independent idle checks run every frame. If the controller or GameData is null, the
    /// lifted nullable comparison is false, so neither fires.
    /// </summary>
    public override void Update()
    {
        if (introBookInteractionBool)
        {
            // Example: FirstPromptDuration 10, last touch at 20, now 30.5. Then 10.5 > 10 fires,
            // LastTouchTime becomes 30.5, and the next repeat cannot come before 40.5.
            if ((Time.time - StaticGameValues.LastTouchTime) > uniGameControllerInstance?.GameData?.FirstPromptDuration)
            {
                StaticGameValues.LastTouchTime = Time.time;
                timeLineControllerInstance.Pause();
                if (!introRedInteractionDone)
                {
                    JumpToSpecificTime(introRedRepeatTime);
                }
                else
                {
                    JumpToSpecificTime(introBlueRepeatTime);
                }
            }
        }

        if (uniGameControllerInstance?.CurrentChallengeId > 0 && !challengeCompleted && canStartWaitForAnswer)
        {
            // The idle prompt needs a running challenge that waits for an answer, PromptOnce false
            // and no open book. LastTouchTime is reset first so it does not fire again on the next
            // frame.
            if (((Time.time - StaticGameValues.LastTouchTime) > uniGameControllerInstance?.GameData?.FirstPromptDuration) && !PromptOnce && !blueBookregionActive && !redBookregionActive)
            {
                StaticGameValues.LastTouchTime = Time.time;
                SetVariablesForPromptTime();
                PlayMessagePrompt();
                uniGameControllerInstance?.SwitchAvatar(false);
            }
        }
    }
    /// <summary>
    /// Called at the end of PlayQuestionPrompts.
    /// </summary>
    public override void QuestionFinished()
    {
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        uniGameControllerInstance.SwitchAvatar(true);
        // With IsPromptSameAsQustion, a call made while QuestionNotPrompt is set clears it and
        // continues as the end of a question. Any other call is passed to PromptFinished and stops
        // here.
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

        // Opens option taps and the idle prompt timer; only challenge 1 shows the tutorial hand.
        timeLineControllerInstance.Pause();
        StaticGameValues.CanClickGameOptions = true;
        canStartWaitForAnswer = true;
        if (uniGameControllerInstance.CurrentChallengeId == 1)
        {
            TutHandSwitch(true);
        }

        isHostInteractable = true;
    }
    /// <summary>
    /// Handles all answers specifc things and task in this method
    /// </summary>
    /// <param name="itemSeqId"></param>
    /// 
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // itemSeqId is the 0-based position in OptionInfoHolder. Results report it 1-based, so
        // option 0 is sent as "1".
        var tempIsCorrect = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.IsCorrect;
        var tempShouldStayVisible = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.ShouldStayVisible;
        var tempOptionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
        // Host taps stay blocked until a later handler sets the flag again.
        isHostInteractable = false;
        SetVariablesBeforeAnswerCheck();

        // Any running wiggle or narration is cut so feedback starts without overlap, and every
        // option is straightened.
        if (wiggleCoroutine != null)
        {
            StopCoroutine(wiggleCoroutine);

            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.rotation = Quaternion.identity;
            }
        }
        if (QuestionPromptCoroutine != null)
        {
            StopCoroutine(QuestionPromptCoroutine);
            audioManagerInstance.AltCharacterAudioSource.GetComponent<AudioSource>().Stop();
        }

        if (tempIsCorrect)
        {

            // Both books return to full alpha over 0.2 s.
            StartCoroutine(effectManagerInstance.FadeSprite(redBook.GetComponent<SpriteRenderer>(), 0.2f, 1f));
            StartCoroutine(effectManagerInstance.FadeSprite(blueBook.GetComponent<SpriteRenderer>(), 0.2f, 1f));
            
            reward.PlayRewardsWithAsync(tempOptionDataContainer.InteractionObject.transform.position);
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            StartCoroutine(effectManagerInstance.ScaleObject(tempOptionDataContainer.InteractionObject, 0.2f, 1.1f, 1.1f));

            // With IsFirstOppTutorial, challenge 1 is not reported and later challenges are
            // reported one lower, so challenge 2 is sent as 1. Without it the challenge id is sent
            // as is.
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

            // Example: with TotalCorrectOptionsInEachChallenge at 1, the first correct tap
            // completes the challenge and turns all option colliders off.
            correctAnsGivenForCurrentChallenge += 1;

            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // A challenge counts as successful only when it is completed with no penalised wrong
            // tap. Tutorial challenge 1 is excluded when IsFirstOppTutorial is set.
            if (!wrongSelectedOnce && challengeCompleted)
            {
                if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
                {
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
                }
            }

        }
        else
        {
            // The wrong option wiggles in every mode. EntryExit treats any answer as completing
            // the challenge, with the positive sound and the celebration.
            WiggleOption(itemSeqId);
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
            // Reported with the same numbering as correct answers, using "0" for wrong.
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
            // The wrong option fades only when ShouldWrongAnswerFade is set and the mode is not
            // EntryExit.
            if (StaticGameValues.ShouldWrongAnswerFade)
            {
                if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                    FadeOutOptionSprites(tempOptionDataContainer, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // Every wrong tap is penalised, except in GuidedPractice when the challenge's
            // IncorrectAnswerHasPenlty is false. The count feeds the three-wrong skip in
            // CheckAnswer_OptionSelection.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }

        }

        // Runs for both outcomes; CheckAnswer_OptionSelection then decides where the timeline
        // goes.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }
    /// <summary>
    /// This is async void, so callers continue before the 0.1 s wait ends.
    /// </summary>
    public async override void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        // On a correct answer every wrong option fades to 0.3 alpha.
        if (tempIsCorrect)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer tempDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                if (!tempDataContainer.InteractionOptionData.IsCorrect)
                {
                    FadeOutOptionSprites(tempDataContainer, effectManagerInstance.FadeSpeed, 0.3f);
                }
            }
        }

        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.1f);
        // The skip fires only when the penalised wrong count is exactly 3. The options are shown
        // again and given FadeSpeed to fade in before SkipAfter3WrongAns runs.
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            opportunitySkipped = true;
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
                {
                    OptionDataContainer tempDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                    FadeInOptionSprites(tempDataContainer);
                }
            }
            CallOptionVisibilityDelegate();
            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
            SkipAfter3WrongAns();
        }
        else
        {

            // A correct tap while a book is open jumps to that page's FadeBookJump, and otherwise
            // to the option's own timeline time. A wrong tap starts this challenge's incorrect
            // clip as the cancellable narration.
            if (tempIsCorrect)
            {
                if (redBookregionActive)
                {
                    JumpToSpecificTime(redBooksData[activeBookPageindexNumber].FadeBookJump);
                }
                else if (blueBookregionActive)
                {
                    JumpToSpecificTime(blueBooksData[activeBookPageindexNumber].FadeBookJump);
                }
                else
                {
                    JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
                }

            }
            else
            {
                QuestionPromptCoroutine = StartCoroutine(PlayIncorrectClip(incorrectAudioClips[uniGameControllerInstance.CurrentChallengeId - 1]));
            }
        }
    }
    /// <summary>
    /// Runs at the end of PlayIncorrectClip.
    /// </summary>
    public override void IncorrectAnswerFinished()
    {
        bookTransitionRegionActive = false;
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        // With ShouldWrongAnswerShowBack, faded options return before input reopens.
        if (effectManagerInstance.ShouldWrongAnswerShowBack)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer tempDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                FadeInOptionSprites(tempDataContainer);
            }
        }
        CallOptionVisibilityDelegate();
        // After a wrong answer on any challenge except 4, the prompt is replayed. Options are
        // tappable, but canStartWaitForAnswer stays false, so Update's idle prompt waits until the
        // replay ends in QuestionFinished. On challenge 4 the incorrect clip already wiggles the
        // three options in PlayIncorrectClip.
        if (uniGameControllerInstance.GameData.IsPromptAfterWrongAnswer && uniGameControllerInstance.CurrentChallengeId != 4)
        {
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = false;
            if (uniGameControllerInstance.GameData.UniqueWrongAnswerPrompt)
            {
                PlayFailedOptionPrompt();
                return;
            }
            audioManagerInstance.AltCharacterAudioSource.GetComponent<AudioSource>().Stop();
            if (uniGameControllerInstance.CurrentChallengeId != 4)
            {
                QuestionPromptCoroutine = StartCoroutine(PlayQuestionPrompts());
                return;
            }
        }
        else
        {
            // No replay here: the timeline pauses and input reopens directly, restarting both the
            // idle timer and the challenge start time.
            uniGameControllerInstance.SwitchAvatar(true);
            timeLineControllerInstance.Pause();
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            StaticGameValues.LastTouchTime = CurrentChallengeStartTime= Time.time;
        }
    }
    public override void PlayMessagePrompt()
    {
        // No prompt starts while either book region is active.
        if (!redBookregionActive && !blueBookregionActive)
        {
            QuestionPromptCoroutine = StartCoroutine(PlayQuestionPrompts());
        }
    }
    public override void PlayHostPrompt()
    {
        // Host taps count only while the timeline is paused and options are tappable.
        // hostTouchCount lets the first two through, and later taps do nothing.
        if (timeLineControllerInstance.isTimelinePaused && StaticGameValues.CanClickGameOptions && IsHostInteractable)
        {
            hostTouchCount += 1;
            if (hostTouchCount <= 2)
            {
                canStartWaitForAnswer = false;
                // GuidedPractice returns before clearing isHostInteractable. In the other branch
                // the coroutine clears the flag itself and sets it back when it ends.
                if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice)
                {
                    PlayHostCharacterPrompt();
                    return;
                }
                else
                {
                    QuestionPromptCoroutine = StartCoroutine(PlayQuestionPrompts());
                }

                isHostInteractable = false;
            }
        }
    }
    public async override void PlaySkipAnimation()
    {
        // Skip state is set first, then the books go to full alpha and every option fades to 0.3
        // over 0.75 s.
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();
        StartCoroutine(effectManagerInstance.FadeSprite(redBook.GetComponent<SpriteRenderer>(), 0.2f, 1f));
        StartCoroutine(effectManagerInstance.FadeSprite(blueBook.GetComponent<SpriteRenderer>(), 0.2f, 1f));
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer tempDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            FadeOutOptionSprites(tempDataContainer, 0.75f, 0.3f);
        }
        // With a book open, the page's FadeBookJump carries on. Otherwise the 0.8 s wait outlasts
        // the 0.75 s fade before SkipAnimFinished.
        if (redBookregionActive)
        {
            JumpToSpecificTime(redBooksData[activeBookPageindexNumber].FadeBookJump);
        }
        else if (blueBookregionActive)
        {
            JumpToSpecificTime(blueBooksData[activeBookPageindexNumber].FadeBookJump);
        }
        else
        {

            await WaitForSecondAsync(0.8f);
            SkipAnimFinished();
        }

    }
    public async override void CorrectAnswerFinished()
    {
        // Background audio goes back up and the timeline is held before choosing between finishing
        // and waiting for more correct taps.
        audioManagerInstance.ManageBgAudioUp();
        timeLineControllerInstance.Pause();
        CallOptionVisibilityDelegate();
        // All required correct answers are given: correct options get ScaleObject with 1 where
        // CheckForCorrectAnswer used 1.1, fade to 0.3, and get 0.8 s before the flow moves on.
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer tempDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
                if (tempDataContainer.InteractionOptionData.IsCorrect)
                {
                    StartCoroutine(effectManagerInstance.ScaleObject(tempDataContainer.InteractionObject, 1f, 1f, 1f));
                    FadeOutOptionSprites(tempDataContainer, effectManagerInstance.FadeSpeed, 0.3f);
                }
            }
            await WaitForSecondAsync(0.8f);

            // Without a special animation, progress is recorded with the challenge start time and
            // the current time, then the challenge-update delegate fires. With one, the timeline
            // either pauses for input or sets skip state and jumps to the skip time or the special
            // animation time.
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
            // More correct answers are still needed, so input reopens and the timers restart.
            StaticGameValues.CanClickGameOptions = true;
            canStartWaitForAnswer = true;
            StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
        }
    }


    #endregion
    #region CUSTOM_METHODS
    /// <summary>
    /// for waiting input on books
    /// </summary>

    public void WaitForInputOnBook()
    {
        // Pauses for a book, page or text tap. canStartWaitForAnswer stays false, so Update's idle
        // prompt does not fire during this wait.
        StaticGameValues.LastTouchTime = Time.time;
        timeLineControllerInstance.Pause();
        StaticGameValues.CanClickGameOptions = true;
        canStartWaitForAnswer = false;
        // Arriving from a tap-driven transition only consumes the flag; otherwise the inactivity
        // timer is restarted.
        if (bookTransitionRegionActive)
        {
            bookTransitionRegionActive = false;
        }
        else
        {
            inactivityController.ActivateInactivity(true);         
        }
    }
    public void WaitForInput()
    {

        // Pauses with option taps off and no idle prompt, and ends any book transition.
        timeLineControllerInstance.Pause();
        StaticGameValues.CanClickGameOptions = false;
        canStartWaitForAnswer = false;
        bookTransitionRegionActive = false;
    }
    /// <summary>
    /// for jumping animation to correct answer after fade out if any
    /// </summary>
    public void AfterFadeJumpToCorrectAnswer()
    {
        // Jumps to the first option marked correct, and does nothing if none is marked. After a
        // three-wrong skip, the skip is finished instead.
        if (opportunitySkipped == false)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.IsCorrect)
                {
                    JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionOptionData.InteractionTimeOnTimeline);
                    return;
                }
            }
        }
        else
        {
            SkipAnimFinished();
        }
    }
    /// <summary>
    /// Coroutine for wrong answer
    /// </summary>
    /// <param name="IncorrectClip"></param>
    /// <returns></returns>
    public IEnumerator PlayIncorrectClip(AudioClip IncorrectClip)
    {
        // Background audio is lowered and the timeline paused before any jump.
        audioManagerInstance.ManageBgAudioDown();
        StaticGameValues.LastTouchTime = Time.time;
        timeLineControllerInstance.Pause();
        // With a book open, the page's IdleAnimationJump plays under the clip. Otherwise a fixed
        // timeline time is used and the timeline is paused again.
        if (redBookregionActive)
        {
            JumpToSpecificTime(redBooksData[activeBookPageindexNumber].IdleAnimationJump);
        }
        else if (blueBookregionActive)
        {
            JumpToSpecificTime(blueBooksData[activeBookPageindexNumber].IdleAnimationJump);
        }
        else
        {
            JumpToSpecificTime(1060d);
            timeLineControllerInstance.Pause();
        }
        // A 0.15 s gap comes before the voice, then the clip plays with lip sync and with its
        // subtitles looked up by clip name.
        yield return StartCoroutine(WaitForSecondsNew(0.15f, audioCoroutineIsPlaying));
        audioManagerInstance.PlayAudioClipForLipSync(IncorrectClip);
        _renderer.RenderSrtFromCode(ReturnData(IncorrectClip), IncorrectClip, audioManagerInstance.AltCharacterAudioSource.GetComponent<AudioSource>());
        Debug.Log(string.Format("LOG:: Audio Clip Started:: {0}", Time.time));
        // Challenge 4 ignores the clip length and waits 4.45 + 2.02 + 1.58 + 3.67 = 11.72 s,
        // wiggling options 0, 1 and 2 along the way, so it needs at least three options. Other
        // challenges wait for the clip's length.
        if (uniGameControllerInstance.CurrentChallengeId == 4)
        {
            yield return StartCoroutine(WaitForSecondsNew(4.45f, audioCoroutineIsPlaying));
            WiggleOption(0);
            yield return StartCoroutine(WaitForSecondsNew(2.02f, audioCoroutineIsPlaying));
            WiggleOption(1);
            yield return StartCoroutine(WaitForSecondsNew(1.58f, audioCoroutineIsPlaying));
            WiggleOption(2);
            yield return StartCoroutine(WaitForSecondsNew(3.67f, audioCoroutineIsPlaying));
        }
        else
        {
            yield return StartCoroutine(WaitForSecondsNew(IncorrectClip.length, audioCoroutineIsPlaying));
        }
        Debug.Log(string.Format("LOG:: Audio Clip Finished:: {0}", Time.time));

        // The voice is stopped explicitly before IncorrectAnswerFinished reopens input.
        audioManagerInstance.AltCharacterAudioSource.GetComponent<AudioSource>().Stop();
        Debug.Log("Incorrect Audio Finished");

        IncorrectAnswerFinished();
    }
    /// <summary>
    /// coroutine for question prompt
    /// </summary>
    /// <returns></returns>
    public IEnumerator PlayQuestionPrompts()
    {
        // Host taps are blocked for the whole sequence and re-enabled at its end. If the coroutine
        // is stopped early, that reset and QuestionFinished are both skipped.
        IsHostInteractable = false;
        audioManagerInstance.ManageBgAudioDown();
        StaticGameValues.LastTouchTime = Time.time;
        timeLineControllerInstance.Pause();
        audioManagerInstance.AltCharacterAudioSource.GetComponent<AudioSource>().Stop();
        // First comes the challenge's opportunity clip, waited for at its full length.
        var tempClip = opportunityPrompt[uniGameControllerInstance.CurrentChallengeId - 1];
        audioManagerInstance.PlayAudioClipForLipSync(tempClip);
        _renderer.RenderSrtFromCode(ReturnData(tempClip), tempClip, audioManagerInstance.AltCharacterAudioSource.GetComponent<AudioSource>());
        yield return StartCoroutine(WaitForSecondsNew(tempClip.length, audioCoroutineIsPlaying));
        audioManagerInstance.AltCharacterAudioSource.GetComponent<AudioSource>().Stop();
        // Then choicesClip plays, with wiggles of options 0, 1 and 2 starting at 0.96, 3.41 and
        // 5.01 s, and is cut at 6.14 s. The challenge needs at least three options.
        audioManagerInstance.PlayAudioClipForLipSync(choicesClip);
        _renderer.RenderSrtFromCode(ReturnData(choicesClip), choicesClip, audioManagerInstance.AltCharacterAudioSource.GetComponent<AudioSource>());
        yield return StartCoroutine(WaitForSecondsNew(0.96f, audioCoroutineIsPlaying));
        WiggleOption(0);
        yield return StartCoroutine(WaitForSecondsNew(2.45f, audioCoroutineIsPlaying));
        WiggleOption(1);
        yield return StartCoroutine(WaitForSecondsNew(1.6f, audioCoroutineIsPlaying));
        WiggleOption(2);
        yield return StartCoroutine(WaitForSecondsNew(1.13f, audioCoroutineIsPlaying));
        audioManagerInstance.AltCharacterAudioSource.GetComponent<AudioSource>().Stop();
        // tapPrompt plays last, then QuestionFinished opens input and the subtitles fade out.
        audioManagerInstance.PlayAudioClipForLipSync(tapPrompt);
        _renderer.RenderSrtFromCode(ReturnData(tapPrompt), tapPrompt, audioManagerInstance.AltCharacterAudioSource.GetComponent<AudioSource>());
        yield return StartCoroutine(WaitForSecondsNew(tapPrompt.length, audioCoroutineIsPlaying));
        audioManagerInstance.AltCharacterAudioSource.GetComponent<AudioSource>().Stop();
        QuestionFinished();
        IsHostInteractable = true;
        _renderer.StartSubtitleFadeOut();
    }
    /// <summary>
    /// for red and purple page interaction
    /// </summary>
    public async void FadeInAllOptions()
    {
        // Shows option sprites with 0.25 while the timeline is held, and resumes it after 0.26 s,
        // just past that value.
        ShowSpriteImmediately(0.25f);
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(0.26f);
        timeLineControllerInstance.Play();
    }
    /// <summary>
    /// handles option object wiggle
    /// </summary>
    /// <param name="seqId"></param>
    public void WiggleOption(int seqId)
    {
        // Stops any current wiggle and straightens every option before starting the new one, so at
        // most one option turns at a time. seqId must be a valid OptionInfoHolder index.
        if (wiggleCoroutine != null)
        {
            StopCoroutine(wiggleCoroutine);
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.rotation = Quaternion.identity;
            }
        }
        wiggleCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[seqId].InteractionObject.transform, 0.4f, 2, false));
    }
    /// <summary>
    /// page on click methods
    /// </summary>
    public void PagesClicked(GameObject Page)
    {
        // Any running narration is stopped before the page turn.
        bookTransitionRegionActive = true;
        if (QuestionPromptCoroutine != null)
        {
            StopCoroutine(QuestionPromptCoroutine);
            audioManagerInstance.AltCharacterAudioSource.GetComponent<AudioSource>().Stop();
        }
        // Page colliders close when the page number is above Count - 2 or equal to 0. With 5 red
        // pages, 4 > 3 closes them and 3 does not. The closed book then becomes the page target.
        if (activeBookPageindexNumber > (redBooksData.Count - 2) || (activeBookPageindexNumber == 0))
        {          
            leftPage.GetComponent<Collider2D>().enabled = false;
            rightPage.GetComponent<Collider2D>().enabled = false;
            closedBook.GetComponent<Collider2D>().enabled = true;
        }
        // The left page runs the page's ReverseStartBook and the right page its
        // StartBookOrOpenBookJump. The page's text region, if any, gets a new collider and becomes
        // the only enabled text region.
        if (redBookregionActive)
        {
            if (Page == leftPage)
            {
                JumpToSpecificTime(redBooksData[activeBookPageindexNumber].ReverseStartBook);
            }
            else if (Page == rightPage)
            {
                JumpToSpecificTime(redBooksData[activeBookPageindexNumber].StartBookOrOpenBookJump);
            }
            if (redBooksData[activeBookPageindexNumber].TextRegion != null)
            {
                ReattachCollidersForTextObject(redBooksData[activeBookPageindexNumber].TextRegion.gameObject);
                EnableCollider(redBooksData[activeBookPageindexNumber].TextRegion.gameObject);
            }
            else
            {
                for (int i = 0; i < blueBooksData.Count; i++)
                {
                    if (blueBooksData[i].TextRegion != null)
                    {
                        blueBooksData[i].TextRegion.GetComponent<Collider2D>().enabled = false;
                    }
                }
            }

        }
        else if (blueBookregionActive)
        {
            if (Page == leftPage)
            {
                JumpToSpecificTime(blueBooksData[activeBookPageindexNumber].ReverseStartBook);
            }
            else if (Page == rightPage)
            {
                JumpToSpecificTime(blueBooksData[activeBookPageindexNumber].StartBookOrOpenBookJump);
            }
            if (blueBooksData[activeBookPageindexNumber].TextRegion != null)
            {
                ReattachCollidersForTextObject(blueBooksData[activeBookPageindexNumber].TextRegion.gameObject);
                EnableCollider(blueBooksData[activeBookPageindexNumber].TextRegion.gameObject);
            }
            else
            {
                for (int i = 0; i < blueBooksData.Count; i++)
                {
                    if (blueBooksData[i].TextRegion != null)
                    {
                        blueBooksData[i].TextRegion.GetComponent<Collider2D>().enabled = false;
                    }
                }

            }
        }
        // The page number is not advanced here; a number at or past the red Count is wrapped to 0
        // and the book is closed.
        if (activeBookPageindexNumber >= redBooksData.Count)
        {
            leftPage.GetComponent<Collider2D>().enabled = false;
            rightPage.GetComponent<Collider2D>().enabled = false;
            closedBook.GetComponent<Collider2D>().enabled = true;
            activeBookPageindexNumber = 0;
        }
        
    }
    /// <summary>
    /// red and purple book onclick methods
    /// </summary>
    /// <param name="Book"></param>
    /// 

    public void Red_PurpleBookClicked(GameObject Book)
    {
        // Host taps open again, since this tap may cut a prompt that would otherwise restore the
        // flag.
        IsHostInteractable = true;
        bookTransitionRegionActive = true;
        // Tapping the closed book opens the pages and wraps an out-of-range page number to 1.
        // Tapping an open book closes it instead.
        if (Book == closedBook)
        {
            if(activeBookPageindexNumber >= redBooksData.Count)
            {
                activeBookPageindexNumber = 1;
            }
            leftPage.GetComponent<Collider2D>().enabled = true;
            rightPage.GetComponent<Collider2D>().enabled = true;
            closedBook.GetComponent<Collider2D>().enabled = false;
        }
        else
        {
            closedBook.GetComponent<Collider2D>().enabled = true;
            leftPage.GetComponent<Collider2D>().enabled = false;
            rightPage.GetComponent<Collider2D>().enabled = false;
        }

        if (QuestionPromptCoroutine != null)
        {
            StopCoroutine(QuestionPromptCoroutine);
            audioManagerInstance.AltCharacterAudioSource.GetComponent<AudioSource>().Stop();
        }
        // The tapped book's collider goes off and the other book's goes on, so only a switch to
        // the other book stays tappable. Then the page's text collider is set and the timeline
        // jumps to StartBookOrOpenBookJump.
        if (redBookregionActive)
        {
            redBook.GetComponent<Collider2D>().enabled = false;
            blueBook.GetComponent<Collider2D>().enabled = true;
            if (redBooksData[activeBookPageindexNumber].TextRegion != null)
            {
                ReattachCollidersForTextObject(redBooksData[activeBookPageindexNumber].TextRegion.gameObject);
                EnableCollider(redBooksData[activeBookPageindexNumber].TextRegion.gameObject);
            }
            else
            {
                for (int i = 0; i < blueBooksData.Count; i++)
                {
                    if (blueBooksData[i].TextRegion != null)
                    {
                        blueBooksData[i].TextRegion.GetComponent<Collider2D>().enabled = false;
                    }
                }

            }
            JumpToSpecificTime(redBooksData[activeBookPageindexNumber].StartBookOrOpenBookJump);
        }
        else if (blueBookregionActive)
        {
            blueBook.GetComponent<Collider2D>().enabled = false;
            redBook.GetComponent<Collider2D>().enabled = true;
            if (blueBooksData[activeBookPageindexNumber].TextRegion != null)
            {
                ReattachCollidersForTextObject(blueBooksData[activeBookPageindexNumber].TextRegion.gameObject);
                EnableCollider(blueBooksData[activeBookPageindexNumber].TextRegion.gameObject);
            }
            else
            {
                for (int i = 0; i < blueBooksData.Count; i++)
                {
                    if (blueBooksData[i].TextRegion != null)
                    {
                        blueBooksData[i].TextRegion.GetComponent<Collider2D>().enabled = false;
                    }
                }

            }
            JumpToSpecificTime(blueBooksData[activeBookPageindexNumber].StartBookOrOpenBookJump);
        }
    }
    /// <summary>
    /// enable colliders for text objects
    /// </summary>
    /// <param name="TextObject"></param>

    public void EnableCollider(GameObject TextObject)
    {
        // Within the active book's list, only the entry whose TextRegion is the given object gets
        // an enabled collider, and every other non-null region is disabled. With no book region
        // active, nothing changes.
        if (redBookregionActive)
        {
            for (int i = 0; i < redBooksData.Count; i++)
            {
                if (redBooksData[i].TextRegion != null)
                {
                    if (TextObject == redBooksData[i].TextRegion)
                    {
                        TextObject.GetComponent<Collider2D>().enabled = true;
                    }
                    else
                    {
                        redBooksData[i].TextRegion.GetComponent<Collider2D>().enabled = false;
                    }
                }
            }
        }
        else if (blueBookregionActive)
        {
            for (int i = 0; i < blueBooksData.Count; i++)
            {
                if (blueBooksData[i].TextRegion != null)
                {
                    if (TextObject == blueBooksData[i].TextRegion)
                    {
                        TextObject.GetComponent<Collider2D>().enabled = true;
                    }
                    else
                    {
                        blueBooksData[i].TextRegion.GetComponent<Collider2D>().enabled = false;
                    }
                }
            }
        }
    }
    /// <summary>
    /// page text onclick
    /// </summary>
    public void PageTextClicked()
    {
        // Stops narration, marks a transition and jumps to the page's ReadBookTextJump. Inactivity
        // is turned off here, and WaitForInputOnBook consumes the transition flag without turning
        // it back on.
        if(QuestionPromptCoroutine != null)
        {
            StopCoroutine(QuestionPromptCoroutine);
            audioManagerInstance.AltCharacterAudioSource.GetComponent<AudioSource>().Stop();
        }
        bookTransitionRegionActive = true;
        if (redBookregionActive)
        {
            JumpToSpecificTime(redBooksData[activeBookPageindexNumber].ReadBookTextJump);
        }
        else if (blueBookregionActive)
        {
            JumpToSpecificTime(blueBooksData[activeBookPageindexNumber].ReadBookTextJump);
        }
        inactivityController.ActivateInactivity(false);
    }
    /// <summary>
    /// for iphone start intro dialog animation
    /// </summary>
    public async void ShowSpritesWithDelay()
    {
        // Holds the timeline while sprites show with 0.2, then resumes after 0.21 s.
        timeLineControllerInstance.Pause();
        ShowSpriteImmediately(0.2f);
        await WaitForSecondAsync(0.21f);
        timeLineControllerInstance.Play();
    }
    /// <summary>
    /// for intro red and purple book interaction
    /// </summary>

    public void WaitforIntroBookInteraction()
    {
        // Resets the idle clock and sets introBookInteractionBool so Update replays the intro
        // after FirstPromptDuration. Any previous closed-book wiggle is stopped and straightened
        // before a new one starts.
        StaticGameValues.LastTouchTime = Time.time;
        timeLineControllerInstance.Pause();
        introBookInteractionBool = true;
        if (introWiggleCoroutine != null)
        {
            StopCoroutine(introWiggleCoroutine);
            closedBook.transform.rotation = Quaternion.identity;
        }
        introWiggleCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(closedBook.transform, 0.4f, 2, true));
    }

    public void IntroBookInteraction()
    {
        // Resumes the timeline, ends the repeat check, and marks the red intro done so later
        // repeats use introBlueRepeatTime.
        timeLineControllerInstance.Play();
        introBookInteractionBool = false;
        introRedInteractionDone = true;
        if (introWiggleCoroutine != null)
        {
            StopCoroutine(introWiggleCoroutine);
            closedBook.transform.rotation = Quaternion.identity;
        }
    }
    /// <summary>
    /// fading sprites
    /// </summary>
    /// <param name="ObjectToFade"></param>
    /// <param name="fadeTime"></param>
    /// <param name="fadeValue"></param>
    public void FadeSprites(GameObject ObjectToFade, float fadeTime, float fadeValue)
    {
        // The object needs a SpriteRenderer. The fade runs as a coroutine on this controller, so
        // deactivating this object stops the fade.
        StartCoroutine(effectManagerInstance.FadeSprite(ObjectToFade.GetComponent<SpriteRenderer>(), fadeTime, fadeValue));
    }
    /// <summary>
    /// to get srt file of the respective audio clip
    /// </summary>
    /// <param name="clip"></param>
    /// <returns></returns>
    public IgniteAccessibilityOptions.ClosedCaptioning.SRTParser ReturnData(AudioClip clip)
    {
        // Linear search by clip name. The loop counts the parsed list but reads names from
        // ExtraAudiosText, so both lists must hold the same clips at the same indexes. Returns
        // null when no name matches.
        for (int i = 0; i < _extractor.ExtraAudioToPlayParsedSRT.Count; i++)
        {
            if (_extractor.ExtraAudiosText[i].name == clip.name)
            {
                return _extractor.ExtraAudioToPlayParsedSRT[i];
            }
        }
        return null;
    }
    /// <summary>
    /// fade all objects
    /// </summary>
    public void FadeAllObjects()
    {
        // Options fade with 0.3, and both books fade to 0 alpha over 0.3 s.
        FadeAllOptions(0.3f);
        StartCoroutine(effectManagerInstance.FadeSprite(redBook.GetComponent<SpriteRenderer>(), 0.3f, 0f));
        StartCoroutine(effectManagerInstance.FadeSprite(blueBook.GetComponent<SpriteRenderer>(), 0.3f, 0f));
    }
    /// <summary>
    /// for reattaching colliders of text objects of the page
    /// </summary>
    /// <param name="ObjToCompair"></param>
    public void ReattachCollidersForTextObject(GameObject ObjToCompair)
    {
        // The keyboard border is refreshed first. Each red page region loses its BoxCollider2D and
        // gets a new one, enabled only on the given object. Destroy takes effect at the end of the
        // frame, so until then the old collider is still present.
        game_624_KeyboardAccessibility.UpdateBorderMethod();
        foreach(BooksData books in redBooksData)
        {
            if(books.TextRegion != null)
            {
                Destroy(books.TextRegion.GetComponent<BoxCollider2D>());
                if(ObjToCompair == books.TextRegion.gameObject)
                {
                    books.TextRegion.AddComponent<BoxCollider2D>().enabled = true; 
                }
                else
                {
                    books.TextRegion.AddComponent<BoxCollider2D>().enabled = false;
                }
            }
        }
    }
    /// <summary>
    /// game inactivity/stop button actions
    /// </summary>
    public void StopAudioPlaying()
    {
        // Pause and resume share this flag with the prompt waits. Waits that are already running
        // read it on every frame and hold while it is false.
        audioCoroutineIsPlaying = false;
        // Pause rather than Stop, so UnPause in StopAudioResumed continues the clip from where it
        // was.
        audioManagerInstance.AltCharacterAudioSource.GetComponent<AudioSource>().Pause();
    }
    /// <summary>
    /// Lets held waits count again; deadlines they pushed forward during the pause stay pushed.
    /// </summary>
    public void StopAudioResumed()
    {
        audioCoroutineIsPlaying = true;
        audioManagerInstance.AltCharacterAudioSource.GetComponent<AudioSource>().UnPause();
    }
    /// <summary>
    /// wait for time
    /// </summary>
    /// <param name="TimeSec"></param>
    /// <param name="isRunning"></param>
    /// <returns></returns>

    public IEnumerator WaitForSecondsNew(float TimeSec, bool isRunning)
    {
        // Example: TimeSec 2 starting at 10 gives a deadline of 12, and if 1.5 s of frames pass
        // while paused, the deadline moves to about 13.5. A TimeSec of 0 or less skips the loop,
        // and a final 0.01 s wait follows in every case.
        float Timer = Time.time;
        float waitTill = Time.time + TimeSec;
        // The shared audioCoroutineIsPlaying flag is read on every frame. While it is false, the
        // deadline moves forward by the frame time, so the wait holds during a pause. The loop
        // runs until Time.time reaches the deadline.
        while (Timer < waitTill)
        {
            if (!audioCoroutineIsPlaying)
            {
                waitTill += Time.deltaTime;
            }
            Timer = Time.time;
            Debug.Log(string.Format("Timer For Time {0} :- ", TimeSec) + Timer);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.01f);

    }

    #endregion
}
