/*
 * Runs a Unity number-filling challenge in which each challenge shows a row of boxes, the player
 * taps number options to fill the orange-highlighted box, and the highlight then moves on to the
 * next empty box. Once no empty box is found, the options are dimmed and locked and the green
 * button is animated. Checking passes only when every box shows its correct number; a correct
 * result jumps the timeline to the special animation, while a wrong one wiggles, clears and poofs
 * the wrong boxes so IncorrectAnswerFinished can reopen the first of them. All per-challenge
 * arrays are indexed by CurrentChallengeId - 1, and activeObject, isAllOptionsFilled,
 * firstpromptDone and incorrectAnswerList carry the fill state between these calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Game_603_ChallengeController : ChallengeController
{
    #region VARIABLE_DECLERATION
    /// <summary>
    /// Plays the star reward at the green button on a correct check and at each egg in
    /// PlayEggsInBasket.
    /// </summary>
    [SerializeField]
    private RewardController rewardController;
    /// <summary>
    /// One object per challenge, indexed by CurrentChallengeId - 1; StartChallenge activates only
    /// the current one.
    /// </summary>
    [SerializeField]
    private GameObject[] activeAnimalList;
    /// <summary>
    /// Header sprites that StartChallenge lights or dims using the index mapping shown there.
    /// </summary>
    [SerializeField]
    private GameObject[] headerScheduleObj;
    [SerializeField]
    public Game_603_Options[] game_603_Options_Data;
    [SerializeField]
    private Sprite orangeSprite,whiteSprite;
    [SerializeField]
    private Material fadematerial;
    [SerializeField]
    public Sprite orangeSpriteForOpt, whiteSpriteForOpt;
    [SerializeField]
    private AudioClip poofaudio, greenbuttonadiuo;
    [SerializeField]
    private Game_603_KeyBoardAccessibility game_603_Key;
    /// <summary>
    /// One timeline time per challenge, indexed by CurrentChallengeId - 1, used the first time all
    /// boxes are filled and by PlayMessagePrompt once they are.
    /// </summary>
    [SerializeField]
    private float[] jump_time_AfterFillingALlAns;


    [SerializeField]
    public GameObject poofObj;

    [SerializeField]
    public List<GameObject> wrongPoofObj;

    [SerializeField]
    public GameObject greenbuttonpoof;

    [SerializeField]
    private GameObject greenButtton;

    /// <summary>
    /// Set by IncreaseggIndex after the twelfth egg to end the PlaytimelineEgg wait early.
    /// </summary>
    public bool isbreakwhileloop;
    /// <summary>
    /// True while PlaytimelineEgg holds the timeline paused; PauseTimelineForEggs ignores calls
    /// while it is set.
    /// </summary>
    public bool timelinepauseforegg;
    #endregion

    // local variable declearation
    private Game_603_BoxNumberData activeObject = null;

    /// <summary>
    /// Boxes cleared by a wrong check, in boxData order; IncorrectAnswerFinished reopens the first
    /// and then replaces the list.
    /// </summary>
    private List<Game_603_BoxNumberData> incorrectAnswerList = null;

    /// <summary>
    /// True after MoveTheOrangeBox finds no empty box and the options are dimmed; ChangeToActiveBox
    /// clears it and restores the options.
    /// </summary>
    private bool isAllOptionsFilled = false;
    /// <summary>
    /// Set the first time the boxes are all filled in a challenge, so only that fill jumps the
    /// timeline; PlayMessagePrompt clears it again.
    /// </summary>
    private bool firstpromptDone = false;
    /// <summary>
    /// True only while ChangeToActiveBox runs.
    /// </summary>
    public bool ischangespritedone = false;

    /// <summary>
    /// Counted up by IncreaseggIndex; the twelfth increment ends the egg sequence.
    /// </summary>
    public int indexEggCount;

    // Reset material on enable
    protected override void OnEnable()
    {
        // Base enable logic runs first, then the shared schedule material is made fully opaque.
        base.OnEnable();

        // Color is a struct, so the copy is edited and assigned back; setting temp.a alone would
        // not change the material.
        Color temp = fadematerial.color;
        temp.a = 1f;
        fadematerial.color = temp;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    #region OVERRIDE_FUNCTIONS
    /// <summary>
    /// async void so the Unity-facing override can await; callers cannot wait for it to finish.
    /// </summary>
    public override async void StartChallenge()
    {
        // initialize the incorrect AnsList
        incorrectAnswerList = new List<Game_603_BoxNumberData>();

        // Challenge ids are 1-based, so challenge 1 reads entry 0.
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeStartTime);

        // Waits 0.05 s after the jump, so listeners of the next-challenge delegate run after it
        // rather than in the same call.
        await WaitForSecondAsync(0.05f);
        CallInitNextChallengeDelegate();

        // Clears the fill state left by the previous challenge before any box is chosen.
        firstpromptDone = false;
        isAllOptionsFilled = false;
        ischangespritedone = false;
        activeObject = null;

        // Here we activate our curresponding active GameObject.
        for (int i = 0; i < activeAnimalList.Length; i++)
        {
            // For example, challenge 3 activates element 2 and hides all the others.
            if (i == uniGameControllerInstance.CurrentChallengeId - 1)
            {
                activeAnimalList[i].SetActive(true);
            }
            else
            {
                activeAnimalList[i].SetActive(false);
            }
        }

        // first box 
        activeObject = game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[0];

        // Fades in the highlight of every box in the current row.
        for (int i = 0; i < game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData.Length; i++)
        {
            StartCoroutine(effectManagerInstance.FadeInSprite(game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i].highlightingObj.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed));
        }

        #region FADE_IN_SCHEDULE_HEADER
        // We Fade the header 
        for (int i = 0; i < headerScheduleObj.Length; i++)
        {
            // Up to index 4 the match is CurrentChallengeId - 1, and above 4 it is 5 +
            // CurrentChallengeId - 1; for challenge 2 the two lit headers are indexes 1 and 6, and
            // every other header is faded to 0.4 alpha.
            if (i == (i > 4 ? (5 + (uniGameControllerInstance.CurrentChallengeId - 1)) : (uniGameControllerInstance.CurrentChallengeId - 1)))
            {
                StartCoroutine(effectManagerInstance.FadeInSprite(headerScheduleObj[i].GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed));
            }
            else
            {
                StartCoroutine(effectManagerInstance.FadeSprite(headerScheduleObj[i].GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0.4f));
            }
        }
        #endregion

        // For prev
        if ((uniGameControllerInstance.CurrentChallengeId - 1) != 0)
        {
            // The loop bound comes from the current row but also indexes the previous row, so the
            // previous row needs at least as many boxes.
            for (int i = 0; i < game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData.Length; i++)
            {
                // Dims the previous row's numbers to 0.4 alpha and turns off its colliders, so
                // only the current row takes taps.
                StartCoroutine(effectManagerInstance.FadeSprite(game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 2].boxData[i].numbersActivate.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0.4f));
                game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 2].boxData[i].numbersActivate.GetComponent<Collider2D>().enabled = false;
                // for prev highlightingObj
                game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 2].boxData[i].highlightingObj.GetComponent<Collider2D>().enabled = false;
                // for live 
                game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i].numbersActivate.GetComponent<Collider2D>().enabled = true;
                game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i].highlightingObj.GetComponent<Collider2D>().enabled = true;

            }
        }

        #region FADE_IN_OPTIONS        
        // We Fade the sprite at given time like instant/fade_in
        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            // We loop through the options
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                OptionDataContainer optionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

                // Fades the option sprites through the base helper, then fades in child 0, which
                // also supplies the digit sprite that AutoReplaceNumbers copies.
                FadeInOptionSprites(optionData);

                StartCoroutine(effectManagerInstance.FadeInSprite(optionData.InteractionObject.transform.GetChild(0).GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed));

                // Makes each option tappable as soon as it starts fading in.
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<Collider2D>().enabled = true;
            }
        }
        #endregion
    }

    // For some conditions
    public override void QuestionFinished()
    {
        // Raises background audio and resets the idle timer, so idle logic counts from the end of
        // the question.
        audioManagerInstance.ManageBgAudioUp();
        StaticGameValues.LastTouchTime = Time.time;
        uniGameControllerInstance.SwitchAvatar(true);

        // This condition is required in the first challenge of game.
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

        // Holds the timeline and opens input until the player answers.
        timeLineControllerInstance.Pause();
        StaticGameValues.CanClickGameOptions = true;
        canStartWaitForAnswer = true;

        //If this is the first challenge, then initialize the tut hand.
        if (uniGameControllerInstance.CurrentChallengeId == 1)
        {
            // The tutorial hand appears only in challenge 1.
            TutHandSwitch(true);
        }
    }

    // Here we check for the correct sequence of ans in the options
    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // Correct only if every box has isCorrectAns set and its number visible; the first box
        // that fails ends the loop with false. With four boxes where box 2 is wrong, the loop
        // stops at i = 2 and the result is false. An empty row leaves the result false.
        bool tempIsCorrect = false;

        // We cycle through all option and check weather the answers is correct or not.
        for (int i = 0; i < game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData.Length; i++)
        {
            if (game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i].isCorrectAns && game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i].numbersActivate.activeInHierarchy)
            {
                tempIsCorrect = true;
            }
            else
            {
                tempIsCorrect = false;
                break;
            }
        }

        // We get our option data container here
        OptionDataContainer heldOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];

        // Base bookkeeping runs before either result branch.
        SetVariablesBeforeAnswerCheck();
        // If it returns as correct,This block of code will run..........
        if (tempIsCorrect)
        {
            //We play the star reward animation.
            rewardController.PlayRewardsWithAsync(greenButtton.transform.position);

            //Play Different sfx for rewards
            audioManagerInstance.PlaySfxAudios(true);

            //We switch the avatar and we play the celebration animation.
            uniGameControllerInstance.SwitchAvatar(true);

            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");

            //If this is the first opportunity tutorial, the data is sent this way.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)                                  //check whether it is tutorial or not...
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (itemSeqId + 1).ToString());
                }
            }
            else //if it's of secondOpp, we will send the data.
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (itemSeqId + 1).ToString());
            }

            //We set tapped once to false.
            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            // We increment the correct answer given 
            correctAnsGivenForCurrentChallenge++;

            // The challenge completes once the count of correct answers reaches the configured
            // total.
            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                // We set challenge to completed
                challengeCompleted = true;

                // We Disable our option so that it dont bother us further.
                ManageOptionColliderActivation(false);

                // TappedOnce is cleared whether or not repeated touches are allowed, so a
                // completed challenge leaves the option unflagged.
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            // Counts a success only for a completed challenge with no earlier wrong answer, and in
            // a tutorial only when the challenge id is not 1. The condition reduces to: not a
            // tutorial, or challenge id other than 1.
            if (!wrongSelectedOnce && challengeCompleted && (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)))
            {
                uniGameControllerInstance.SuccessfullCompleteChallenges++;
            }
        }
        // If it returns as false then the following lines of code will be executed
        else
        {
            //If the game is entryExit, then we play the correct sfx and play the celebration animations.
            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios(true);
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }
            //Else we just switch the avatar to be sad and play incorrect sfx.
            else
            {
                uniGameControllerInstance.SwitchAvatar(false);
                audioManagerInstance?.PlaySfxAudios(false);
            }

            //If this is the tutorial, the data is sent in this way.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
            {
                if (uniGameControllerInstance.CurrentChallengeId != 1)
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (itemSeqId + 1).ToString());
                }
            }
            //Else the data is sent in the usual way.
            else
            {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (itemSeqId + 1).ToString());
            }

            if (uniGameControllerInstance.GameData.TouchIncorrectOptionsMultipleTimes)
            {
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }

            //If fadeWrongAns is set to true, we fade the wrong ans out.
            if (StaticGameValues.ShouldWrongAnswerFade && (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit))
            {
                FadeOutOptionSprites(heldOption, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }

            // A wrong answer counts against the player unless this is guided practice without a
            // penalty.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;

                // Increasing wrongAnswer given count by 1.
                wrongAnsGivenCount++;
            }
        }
        // Called on both paths; it handles the animation and the timeline jump.
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }

    // Here we do our different types of animations and timeline jump
    public async override void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {

        // Stops the timeline first, so feedback is not overrun while the 0.1 s wait passes.
        timeLineControllerInstance.Pause();

        await WaitForSecondAsync(0.1f);

        // wrongAnsGivenCount
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            CallOptionVisibilityDelegate();

            // Not awaited, so the sprite swap runs alongside this method; each wrong box takes
            // about FadeSpeed in that helper.
            AutoReplaceNumbers();

            await WaitForSecondAsync(effectManagerInstance.FadeSpeed);

            audioManagerInstance.PlayAudioClip(poofaudio);

            // Goes through the wrong boxes one at a time: a poof 0.3 units above the box, a wait
            // of FadeSpeed, then a fade-in of the replaced number. N wrong boxes take about N ×
            // FadeSpeed.
            for (int i = 0; i < game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData.Length; i++)
            {

                if (!game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i].isCorrectAns)
                {
                    wrongPoofObj[i].transform.position = new Vector3(game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i].numbersActivate.transform.position.x, game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i].numbersActivate.transform.position.y + 0.3f, game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i].numbersActivate.transform.position.z);
                    wrongPoofObj[i].GetComponent<Animator>().SetTrigger("PoofPlay");

                    await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
                    StartCoroutine(effectManagerInstance.FadeInSprite(game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i].numbersActivate.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed));

                }
            }

            // The return skips the normal wrong-answer feedback below.
            SkipAfter3WrongAns();

            return;
        }

        // The correct path only jumps to the special animation time; the boxes keep their numbers.
        if (tempIsCorrect)
        {
            // Playing animation for correct ans
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallengeSpecialAnimTime);
            return;
        }
        audioManagerInstance.PlayAudioClip(poofaudio);

        // Getting to to know all the wrong ans and performing op'r
        for (int i = 0; i < game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData.Length; i++)
        {
            if (!game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i].isCorrectAns)
            {
                Transform wrongIndex = game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i].numbersActivate.transform;


                StartCoroutine(effectManagerInstance.WiggleOption(wrongIndex, 0.4f, 2, false));
            }

        }
        // Clears each wrong box: its highlight is shown in white, the box is queued in
        // incorrectAnswerList, and its number is hidden and faded to alpha 0 over 0.35 s.
        for (int i = 0; i < game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData.Length; i++)
        {
            if (!game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i].isCorrectAns)
            {
                Transform index = game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i].numbersActivate.transform;
                GameObject highlightingObj = game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i].highlightingObj;
                highlightingObj.SetActive(true);
                highlightingObj.GetComponent<SpriteRenderer>().sprite = whiteSprite;
                // Queued in boxData order, so the leftmost wrong box is reopened first.
                incorrectAnswerList.Add(game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i]);

                game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i].numbersActivate.SetActive(false);
                StartCoroutine(effectManagerInstance.FadeSprite(index.GetComponent<SpriteRenderer>(), 0.35f, 0f));

                // Poof index i matches box index i.
                wrongPoofObj[i].transform.position = new Vector3(index.position.x, index.position.y + 0.3f, index.transform.position.z);
                wrongPoofObj[i].GetComponent<Animator>().SetTrigger("PoofPlay");
            }
        }

        // The incorrect-answer sequence continues from the auto-complete time.
        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeAutoCompleteTime);
    }

    /// <summary>
    /// Needs at least one queued box, since reading element 0 of an empty list throws.
    /// </summary>
    public override void IncorrectAnswerFinished()
    {
        // Reopens the first wrong box as the active one, which also hides its number and sets its
        // highlight to orange.
        ChangeToActiveBox(incorrectAnswerList[0]);
        incorrectAnswerList = null;
        // We re-initialize the incorrect ans list
        incorrectAnswerList = new List<Game_603_BoxNumberData>();
        // Resets the green button triggers and plays its poof and sound.
        PoofOutButton();
        // Base handling runs last, after the box state is restored.
        base.IncorrectAnswerFinished();
    }

    /// <summary>
    /// Replays the prompt while boxes are still empty and clears firstpromptDone, so the next
    /// complete fill jumps the timeline again; once all are filled, it replays the after-fill
    /// section.
    /// </summary>
    public override void PlayMessagePrompt()
    {
        if (!isAllOptionsFilled)
        {
            JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangePromptTime);
            firstpromptDone = false;
        }
        else
        {
            JumpToSpecificTime(jump_time_AfterFillingALlAns[uniGameControllerInstance.CurrentChallengeId - 1]);
        }


    }
    #endregion

    // For skip after 3 wrong attempt we auto fill them with ans
    public async void AutoReplaceNumbers()
    {
        // fetching the correct ans
        for (int i = 0; i < game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData.Length; i++)
        {
            if (!game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i].isCorrectAns)
            {
                // auto  fill of ans
                StartCoroutine(effectManagerInstance.FadeSprite(game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i].numbersActivate.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0f));
                await WaitForSecondAsync(effectManagerInstance.FadeSpeed);
                game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i].numbersActivate.GetComponent<SpriteRenderer>().sprite = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[i].correctNumber].InteractionObject.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;

            }
        }


    }

    // moving obj from left and right
    public void MoveObjLeftRightMotion(GameObject obj)
    {
        // Moves the object 0.15 units left and right of its current position; see
        // LeftRightMotionCoroutine for the timing.
        StartCoroutine(LeftRightMotionCoroutine(obj, 0.1f, new Vector3(obj.transform.position.x - 0.15f, obj.transform.position.y, obj.transform.position.z), new Vector3(obj.transform.position.x + 0.15f, obj.transform.position.y, obj.transform.position.z), obj.transform.position));

    }

    // increase the ans index to active box
    public void ChangeToActiveBox(Game_603_BoxNumberData objToActive)
    {
        // Set for the whole method and cleared at the end.
        ischangespritedone = true;

        // The previously active box goes back to white, so only one box shows orange.
        if (activeObject != null)
        {
            activeObject.highlightingObj.GetComponent<SpriteRenderer>().sprite = whiteSprite;
        }

        // Applies only to a box that already shows a number, which means a filled box is being
        // reopened for editing.
        if (objToActive.numbersActivate.activeInHierarchy)
        {
            // set the pook in the correct ans position
            poofObj.transform.position = new Vector3(objToActive.numbersActivate.transform.position.x, objToActive.numbersActivate.transform.position.y + 0.3f, objToActive.numbersActivate.transform.position.z);
            // The poof and its sound are skipped when the number is fully transparent, as it is
            // after a wrong check faded it to 0.
            if (objToActive.numbersActivate.GetComponent<SpriteRenderer>().color.a != 0)
            {
                poofObj.GetComponent<Animator>().SetTrigger("PoofPlay");
                audioManagerInstance.PlayAudioClip(poofaudio);
            }

            greenButtton.GetComponent<Animator>().SetTrigger("poofIn");
            greenButtton.GetComponent<Animator>().ResetTrigger("poofout");

            // If the row was complete, the green button poof and sound also play.
            if (isAllOptionsFilled)
            {
                greenbuttonpoof.GetComponent<Animator>().SetTrigger("PoofPlay");
                greenbuttonpoof.GetComponent<Animator>().ResetTrigger("Default");
                audioManagerInstance.PlayAudioClip(greenbuttonadiuo);
            }

        }

        objToActive.highlightingObj.SetActive(true);

        objToActive.highlightingObj.GetComponent<SpriteRenderer>().sprite = orangeSprite;

        // Reopening a box in a complete row undoes the lock that MoveTheOrangeBox applied:
        // colliders back on and option sprites faded back in.
        if (isAllOptionsFilled)
        {
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<Collider2D>().enabled = true;

                StartCoroutine(effectManagerInstance.FadeInSprite(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed));
            }
        }

        isAllOptionsFilled = false;

        activeObject = objToActive;

        // Keeps the keyboard accessibility helper in step with the box that is now active.
        game_603_Key.ReplaceObjectWithNumber(activeObject);

        // Hides the number so the box shows its orange highlight until a new number is filled.
        activeObject.numbersActivate.SetActive(false);
        ischangespritedone = false;

    }

    // filling the correct ans and calc it is correct or incorrect ans
    public void FillTheAnswerToActiveObject(Sprite number, int numberhold)
    {
        if (activeObject != null)
        {
            activeObject.numbersActivate.GetComponent<SpriteRenderer>().sprite = number;
            // After a wrong check the cleared numbers were faded to alpha 0, so a zero-duration
            // fade sets alpha back to 1 before the number is shown.
            if (wrongAnsGivenCount > 0)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(activeObject.numbersActivate.GetComponent<SpriteRenderer>(), 0, 1));
            }
            activeObject.numbersActivate.SetActive(true);
            activeObject.highlightingObj.SetActive(false);

            // The tapped value is compared with the box's expected number; isCorrectAns is
            // overwritten, so refilling a box can change it either way.
            if (activeObject.correctNumber == numberhold)
            {
                activeObject.isCorrectAns = true;
            }
            else
            {
                activeObject.isCorrectAns = false;
            }

            game_603_Key.ReplaceObjectWithBox(activeObject);

            // Starts the search for the next empty box from the position of the box just filled.
            MoveTheOrangeBox(activeObject.indexActive);
        }

    }
    // moving the box position
    public void MoveTheOrangeBox(int index)
    {

        // Looks only at the two positions after index, wrapping to 0; with three boxes and index
        // 2, it checks 0 and then 1.
        for (int i = 0; i < 2; i++)
        {
            index++;
            index = (index >= game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData.Length) ? 0 : index;

            // An inactive number object means the box is still empty.
            if (!game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[index].numbersActivate.activeInHierarchy)
            {

                game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[index].highlightingObj.GetComponent<SpriteRenderer>().sprite = orangeSprite;
                activeObject = game_603_Options_Data[uniGameControllerInstance.CurrentChallengeId - 1].boxData[index];
                activeObject.numbersActivate.SetActive(false);
                isAllOptionsFilled = false;
                break;
            }
            // Reached only when the checked position is already filled, so activeObject is null if
            // neither position is empty.
            activeObject = null;
        }

        // Nothing left to fill, and this is a later fill after the first prompt: the options are
        // dimmed to 0.5 and locked without moving the timeline.
        if (firstpromptDone && activeObject == null && !isAllOptionsFilled)
        {

            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<Collider2D>().enabled = false;

                StartCoroutine(effectManagerInstance.FadeSprite(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0.5f));
            }
            isAllOptionsFilled = true;


            greenButtton.GetComponent<Animator>().SetTrigger("Default");
            greenButtton.GetComponent<Animator>().SetTrigger("poofout");
            greenButtton.GetComponent<Animator>().ResetTrigger("poofIn");
            audioManagerInstance.PlayAudioClip(greenbuttonadiuo);

            greenbuttonpoof.GetComponent<Animator>().SetTrigger("PoofPlay");
            greenbuttonpoof.GetComponent<Animator>().SetTrigger("Default");

        }
        else
        if (activeObject == null && !isAllOptionsFilled && !firstpromptDone)
        {
            firstpromptDone = true;
            timeLineControllerInstance.Pause();
            timeLineControllerInstance.JumpToSpecificTime(jump_time_AfterFillingALlAns[uniGameControllerInstance.CurrentChallengeId - 1]);
            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
            {
                challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<Collider2D>().enabled = false;

                StartCoroutine(effectManagerInstance.FadeSprite(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0.5f));
            }
            isAllOptionsFilled = true;

            greenButtton.GetComponent<Animator>().SetTrigger("Default");
            greenButtton.GetComponent<Animator>().SetTrigger("poofout");
            greenButtton.GetComponent<Animator>().ResetTrigger("poofIn");
            audioManagerInstance.PlayAudioClip(greenbuttonadiuo);

            greenbuttonpoof.GetComponent<Animator>().SetTrigger("PoofPlay");
            greenbuttonpoof.GetComponent<Animator>().SetTrigger("Default");

        }

    }

    // Poofing and hiding the button 
    public void PoofOutButton()
    {
        // Applies the same trigger set and reset as ChangeToActiveBox, then plays the poof and its
        // sound.
        greenButtton.GetComponent<Animator>().SetTrigger("poofIn");
        greenButtton.GetComponent<Animator>().ResetTrigger("poofout");

        greenbuttonpoof.GetComponent<Animator>().SetTrigger("PoofPlay");
        greenbuttonpoof.GetComponent<Animator>().SetTrigger("Default");
        audioManagerInstance.PlayAudioClip(greenbuttonadiuo);
    }

    // Fade out the schedule
    public void FadeOutSchedule()
    {
        // Fades the shared material to alpha 0, which affects every renderer that uses it;
        // OnEnable sets it back to 1.
        StartCoroutine(FadeMaterialSprite(fadematerial, effectManagerInstance.FadeSpeed, 0));
    }

    //Fade in the schedule
    public void FadeInSchedule(GameObject gamObject)
    {
        StartCoroutine(effectManagerInstance.FadeInSprite(gamObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed));
    }

    // Fade our the ans when all correct ans are given 
    public void FadeOutNumbers()
    {
        // Fades both the option sprites and their child digit sprites to 0, and sets each collider
        // enabled.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionData = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];

            FadeOutOptionSprites(optionData, effectManagerInstance.FadeSpeed, 0);

            StartCoroutine(effectManagerInstance.FadeSprite(optionData.InteractionObject.transform.GetChild(0).GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0));

            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.GetComponent<Collider2D>().enabled = true;

        }

    }

    public void PlayEggsInBasket(GameObject egg)
    {
        // Plays the reward at the egg's position and triggers the egg's drop animation.
        rewardController.PlayRewardsWithAsync(egg.transform.position);
        egg.GetComponent<Animator>().SetTrigger("eggDown");
    }
    // for some timeline pause until any other event occurs
    public void PauseTimelineForEggs(int time)
    {
        // Only the first call pauses the timeline; later calls are ignored until PlaytimelineEgg
        // resumes it.
        if (!timelinepauseforegg)
        {

            timeLineControllerInstance.Pause();
            timelinepauseforegg = true;
            StartCoroutine(PlaytimelineEgg(time));


        }
    }

    // increase the egg animation time 
    public void IncreaseggIndex()
    {
        // The twelfth call makes the count 12, which passes the > 11 test; it ends the egg wait
        // and jumps the timeline to a fixed time.
        indexEggCount++;
        if (indexEggCount > 11)
        {
            isbreakwhileloop = true;
            timeLineControllerInstance.JumpToSpecificTime(552.12);
        }
    }
    #region CUSTOM_COROUTINE
    /// <summary>
    /// Waits up to time seconds or until isbreakwhileloop is set, then resumes the timeline and
    /// allows the next egg pause.
    /// </summary>
    IEnumerator PlaytimelineEgg(int time)
    {
        float starttime = Time.time;
        float duration = time;
        while (Time.time < starttime + duration)
        {
            if (isbreakwhileloop)
            {
                break;
            }
            yield return null;
        }
        timeLineControllerInstance.Play();
        timelinepauseforegg = false;
    }

    // for left right moment of obj
    IEnumerator LeftRightMotionCoroutine(GameObject obj, float duration, Vector3 leftPosition, Vector3 rightPosition, Vector3 orgpos)
    {
        // Runs for a fixed 0.8 s. duration is the time for one sweep, so with 0.1 s the object
        // goes left to right in 0.1 s and back in 0.1 s, four round trips in all, and then snaps
        // back to orgpos.
        float startTime = Time.time;
        while (startTime + 0.8 > Time.time)
        {
            float t = Mathf.PingPong((Time.time - startTime) / duration, 1);

            Vector3 newPos = Vector3.Lerp(leftPosition, rightPosition, t);
            obj.transform.position = newPos;
            yield return null;

        }
        obj.transform.position = orgpos;
    }

    // changing the sprite of obj
    public IEnumerator ChangespriteTowhite(GameObject gameObject)
    {
        // Waits 0.2 s before swapping to whiteSpriteForOpt.
        yield return new WaitForSeconds(0.2f);
        gameObject.GetComponent<SpriteRenderer>().sprite = whiteSpriteForOpt;
    }

    // fading tthe material
    public IEnumerator FadeMaterialSprite(Material objectSprite, float duration, float
    fadeValue)
    {
        // Lerps from the current color to the same color with alpha fadeValue over duration; the
        // final assignment sets the exact alpha even if the last frame fell short. With duration 0
        // the loop is skipped and the alpha is set at once.
        Color initialColour = objectSprite.color;
        Color spriteColour = objectSprite.color;
        spriteColour.a = fadeValue;

        float startTime = Time.time;

        if (!objectSprite)
        {
            yield break;
        }

        while (Time.time < startTime + duration)
        {
            objectSprite.color = Color.Lerp(initialColour, spriteColour, (Time.time - startTime) / duration);
            yield return null;
        }

        Color temp = objectSprite.color;
        temp.a = fadeValue;
        objectSprite.color = temp;
    }

    // fade in the material
    public IEnumerator FadeInMaterial(Material objectSprite, float duration)
    {

        // Works like FadeMaterialSprite with a fixed target alpha of 1.
        Color initialColour = objectSprite.color;
        Color spriteColour = objectSprite.color;
        spriteColour.a = 1f;


        float startTime = Time.time;

        while (Time.time < startTime + duration)
        {
            objectSprite.color = Color.Lerp(initialColour, spriteColour, (Time.time - startTime) / duration);
            yield return null;
        }

        Color temp = objectSprite.color;
        temp.a = 1f;
        objectSprite.color = temp;
    }

    #endregion

    #region MY_NEW_UI_SETTINGS

    /// <summary>
    /// Holds one challenge's row of boxes, in the order used for highlight movement and answer
    /// checking.
    /// </summary>
    [System.Serializable]
    public class Game_603_Options
    {
        public Game_603_BoxNumberData[] boxData;
    }

    /// <summary>
    /// Holds the state of one box; its number object being active in the hierarchy is what marks
    /// the box as filled.
    /// </summary>
    [System.Serializable]
    public class Game_603_BoxNumberData
    {
        /// <summary>
        /// Shown while the box is empty or active, orange when active and white otherwise.
        /// </summary>
        public GameObject highlightingObj;
        /// <summary>
        /// Shows the filled number; active only while the box holds a number.
        /// </summary>
        public GameObject numbersActivate;
        /// <summary>
        /// Must equal the box's position in boxData, because MoveTheOrangeBox starts its search
        /// from this value.
        /// </summary>
        public int indexActive;
        /// <summary>
        /// Compared with the tapped value, and also used as an index into OptionInfoHolder to
        /// auto-fill the right digit.
        /// </summary>
        public int correctNumber;
        /// <summary>
        /// Written on every fill and read by CheckForCorrectAnswer.
        /// </summary>
        public bool isCorrectAns;
    }


    #endregion
}
