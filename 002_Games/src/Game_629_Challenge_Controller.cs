/*
 * Runs the challenge flow for game 629. It judges drag-drop answers, moves or returns the dropped
 * option, reports results, and jumps the timeline on skips and wrong drops. Per-challenge arrays
 * such as books and timetoJump are indexed by CurrentChallengeId - 1. The answer counters and
 * wrong-answer flags inherited from ChallengeController carry state across drops within a
 * challenge. The end sequence raises an event and plays particles at the shelf, and a stored
 * coroutine waits before a timeline jump so that StopTheGiveCoroutine can cancel it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class Game_629_Challenge_Controller :ChallengeController
{
    public delegate void EndAnimationOfEndSeqStarts();

    /// <summary>
    /// Raised at the start of EndAnimationForEndSequneceStarts, before the particles play.
    /// </summary>
    public event EndAnimationOfEndSeqStarts endAnimationOfEndSeqStarts;

    /// <summary>
    /// Indexed by CurrentChallengeId - 1; a challenge's book is faded out after its third wrong
    /// drop.
    /// </summary>
    [SerializeField] private GameObject[] books;

    [SerializeField] private float[] timetoJump;

    [SerializeField] public RewardController rewardController;

    [SerializeField] private ParticleSystem particleSystem;

    [SerializeField] private GameObject shelf;

    [SerializeField] private AudioClip audioClipNew;
    [SerializeField] public bool isObjectPlaced=true;

    public bool isbreakwhileloop;

    public int countObjectDrops;

    private Coroutine pauseTimelineCoroutine;

    public void ResetPosition(GameObject gameObject)
    {
        // Moves the object to a fixed world position with z at 0.
        gameObject.transform.position = new Vector3( -1.78f, -0.66f, 0);
    }
    public void PlayeAudio()
    {
        audioManagerInstance.PlayAudioClip(audioClipNew);
    }



    public void JumTimelinegivenfloat()
    {
        timeLineControllerInstance.JumpToSpecificTime(timetoJump[uniGameControllerInstance.CurrentChallengeId - 1]);
    }

    public void JumpToSpecificInstanceinTimelien(float time) {

        timeLineControllerInstance.JumpToSpecificTime(time);
    }

    public void FadeObjects(GameObject gameObject)
    {
        // Fades the root sprite and the sprites on children 1 and 0 to zero over 0.5 seconds, so
        // the object needs at least two children that each carry a SpriteRenderer.
        StartCoroutine(effectManagerInstance.FadeSprite(gameObject.GetComponent<SpriteRenderer>(), 0.5f, 0));
        StartCoroutine(effectManagerInstance.FadeSprite(gameObject.transform.GetChild(1).GetComponent<SpriteRenderer>(), 0.5f, 0));
        StartCoroutine(effectManagerInstance.FadeSprite(gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>(), 0.5f, 0));
    }

    public void GivenFadeInOptions(GameObject gameObject)
    {
        StartCoroutine(effectManagerInstance.FadeInSprite(gameObject.GetComponent<SpriteRenderer>(), 0.5f));
    }
    /// <summary>
    /// Declared async void, so the caller continues at the first await, and the delayed jump for a
    /// wrong drop finishes later without the caller waiting for it.
    /// </summary>
    public override async void CheckForDDCorrectAnswer(GameObject optionObj, GameObject collidingObj, int sequenceId)
    {
        int interactingObjIndex = -1;
        // Finds which target of this option was hit. If nothing matches, the index stays at -1 and
        // the option is returned with clicking allowed.
        for (int i = 0; i < ChallengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId - 1)].OptionInfoHolder[sequenceId].TargetObjData.Length; i++)
        {
            if (collidingObj == ChallengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId - 1)].OptionInfoHolder[sequenceId].TargetObjData[i].TargetObject)
            {
                interactingObjIndex = i;
            }
        }
        if (interactingObjIndex > -1)
        {
            bool isCorrect = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId - 1)].OptionInfoHolder[sequenceId].GetObjDropResult(interactingObjIndex);
            if (isCorrect)
            {
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
                correctAnsGivenForCurrentChallenge++;
                // Completion happens when the correct count reaches the required total. With a
                // total of 2, the first correct drop makes the count 1, and the second makes it 2,
                // completes the challenge and disables the option colliders.
                if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
                {
                    challengeCompleted = true;

                    ManageOptionColliderActivation(false);
                    if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                    {
                        FadeWrongOptions(isCorrect);
                    }
                    else
                    {
                        FadeOtherOptions(sequenceId);
                    }
                }
                // A challenge counts as successful only if it had no wrong drop. When a
                // first-challenge tutorial is present, challenge 1 is not counted.
                if (!wrongSelectedOnce && challengeCompleted)
                {
                    if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
                    {
                        uniGameControllerInstance.SuccessfullCompleteChallenges++;
                    }
                }
                // With a tutorial first challenge, challenge 1 is not reported and later ids shift
                // down by one, so challenge 3 is reported as 2. The option number is sent 1-based.
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                    {
                        QuestionAnswerResult((uniGameControllerInstance.CurrentChallengeId - 1), "1", (sequenceId + 1).ToString());
                    }
                }
                else
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (sequenceId + 1).ToString());
                }
            }
            else
            {
                // In the EntryExit set, a wrong drop still completes the challenge with a
                // celebration. It is still reported as "0" and counted as wrong.
                if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
                {
                    challengeCompleted = true;
                    uniGameControllerInstance.SwitchAvatar(true);
                    activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
                }
                else
                {
                    uniGameControllerInstance.SwitchAvatar(false);
                }
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;

                if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.EntryExit)
                {
                    OptionDataContainer optionDataContainer = challengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId - 1)].OptionInfoHolder[sequenceId];
                    FadeOutOptionSprites(optionDataContainer, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
                }

                if (uniGameControllerInstance.GameData.IsFirstOppTutorial)
                {
                    if (uniGameControllerInstance.CurrentChallengeId != 1)
                    {
                        QuestionAnswerResult((uniGameControllerInstance.CurrentChallengeId - 1), "0", (sequenceId + 1).ToString());
                    }
                }
                else
                {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (sequenceId + 1).ToString());
                }
            }

            if (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.EntryExit)
            {
                // In EntryExit every hit on a target is then placed like a correct answer, so the
                // option goes onto its target instead of returning.
                isCorrect = true;
            }
            if (isCorrect)
            {
                if (StaticGameValues.ShouldCorrectObjMoveToTarget)
                {
                    // Using ?. means that without a TransformAnimation nothing moves and the
                    // callback does not run. When the callback does run, it shows the target
                    // sprite, runs the correct-answer reaction, hides the option and plays rewards
                    // at the target.
                    optionObj.GetComponent<TransformAnimation>()?.MoveTo(collidingObj.transform.position, customCallback: (e) => {

                        if (ChallengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId - 1)].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject)
                            ChallengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId - 1)].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.SetActive(true);
                        CorrectAnsReactionAfterDrag(e, sequenceId);
                        e.SetActive(false);
                        rewardController.PlayRewardsWithAsync((Vector2)collidingObj.transform.position);
                    });
                }
                else
                {
                    if (ChallengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId - 1)].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject)
                        ChallengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId - 1)].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].SpriteObject.SetActive(true);
                    CorrectAnsReactionAfterDrag(optionObj, sequenceId);
                }
                
            }
            else
            {
                MoveObjToAPosition(effectManagerInstance.InitialObjPos, optionObj, uniGameControllerInstance.GameData.CanClickDuringWrongAnswerPrompt);
                // On the third wrong drop, clicks are disabled, the book fades and the timeline
                // jumps to the challenge's skip time.
                if (wrongAnsGivenCount >= 3)
                {
                    StaticGameValues.CanClickGameOptions = false;
                    FadeObjects(books[uniGameControllerInstance.CurrentChallengeId - 1]);
                    JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
                    SkipAfter3WrongAns();
                }
                else if (ChallengeInfoHolder[(uniGameControllerInstance.CurrentChallengeId - 1)].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].TargetObjIntTime != 0)
                {
                    audioManagerInstance?.PlaySfxAudios(false);
                    await WaitForSecondAsync(0.5f);
                    JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequenceId].TargetObjData[interactingObjIndex].TargetObjIntTime);
                }
            }

        }
        else
        {
            MoveObjToAPosition(effectManagerInstance.InitialObjPos, optionObj, true);
        }
    }

    public override void PlaySkipAnimation()
    {
        // Skip variables and option visibility are set before the jump to the skip time.
        SetVariablesForSkipTime();
        CallOptionVisibilityDelegate();

        JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
        
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++)
        {
            OptionDataContainer optionDataContainer = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
            //for all option sprites
            if (effectManagerInstance.ShouldAllOptionsFadeInSkip)
            {
                FadeOutOptionSprites(optionDataContainer, 0.5f, 0);
            }
        }
    }

    public void EndAnimationForEndSequneceStarts()
    {
        endAnimationOfEndSeqStarts?.Invoke();
        // The particles are moved to the shelf before playing, so they appear there whatever their
        // earlier position was.
        particleSystem.transform.position = shelf.transform.position;
        particleSystem.Play();
     }


    public void HandGestureremove() {
        // Needs a CharacterAnimator on this same GameObject.
        this.gameObject.GetComponent<CharacterAnimator>().IsHandGestureRequired = false;

    
    }

    public void EndSequenceStart() {

        // The handle is kept so StopTheGiveCoroutine can cancel the wait. Starting it again
        // replaces the handle, after which only the newest run can be stopped.
        pauseTimelineCoroutine = StartCoroutine(Pausethetimeline());
    }

    private IEnumerator Pausethetimeline() {

        float starttime = Time.time;
        float duration = 5f;

        // Waits up to five seconds and exits early once isbreakwhileloop is set. This class never
        // clears that flag, so after it is set, later runs end at their first check.
        while (Time.time < starttime + duration)
        {
            if (isbreakwhileloop)
            {
                break;
            }
            yield return null;
        }
        // The jump happens after either the timeout or an early break; only StopTheGiveCoroutine
        // prevents it.
        timeLineControllerInstance.JumpToSpecificTime(817);
     }
            
    public void StopTheGiveCoroutine()
    {
        if (pauseTimelineCoroutine != null)
        {
            StopCoroutine(pauseTimelineCoroutine);
            pauseTimelineCoroutine = null;
        }
    }        
}
