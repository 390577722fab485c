/*
 * Runs each gem-cave challenge. It starts the challenge's timeline segment, checks a picked
 * option, reports the result, counts correct and wrong answers, and drives the gem, chest, sparkle
 * and end-game effects. Every per-challenge lookup indexes with CurrentChallengeId - 1, so
 * challengeInfoHolder, bottomGems, leftCaveGems, opendChestGO and opendChestNumber each need an
 * entry for every challenge id from 1 up. CheckForCorrectAnswer updates the counters and flags,
 * then calls CheckAnswer_OptionSelection. That method either skips the challenge after the third
 * penalised wrong answer, when ShouldSkipAfter3WrongAns is set, or moves the timeline to the
 * picked option. The fade and wiggle helpers start coroutines on the effect manager and return
 * without waiting for them.
 */
using System.Collections;
using System.Collections.Generic;
using Challenge_609;
using UnityEngine;

public class Game_610_ChallengeController : ChallengeController
{
    /// <summary>
    /// Each entry is the parent of one challenge's bottom gems; only its direct children are faded
    /// or have their colliders toggled.
    /// </summary>
    [SerializeField] private GameObject[] bottomGems;
    [SerializeField] private GameObject[] leftCaveGems;
    [SerializeField] private GameObject[] opendChestGO; 
    [SerializeField] private GameObject[] opendChestNumber; 
    [SerializeField] private GameObject bottomGemsSparkle;
    [SerializeField] private GameObject leftCaveSparkle;
    [SerializeField] private GameObject monster;
    [SerializeField] private AudioClip gemOutAudio;
    [SerializeField] private RewardController rewardManager;
    /// <summary>
    /// Entries are removed as they play, so each particle object is triggered at most once while
    /// this list lives.
    /// </summary>
    [SerializeField] private List<GameObject> endGameParticles;
    [SerializeField] private List<GameObject> endGameGemsBurst;

    private Game_610_GemsWiggle game_610_GemsWiggle;
    /// <summary>
    /// Filled once in Start with the gem scripts found at that moment, and walked by StopGemWiggle.
    /// </summary>
    private Game_610_GemsWiggle[] gemScripts;
    
    /// <summary>
    /// Multiplies Time.time in WiggleGems. A larger value shortens each swing, since one swing
    /// spans 24 units of Time.time * rotationSpeed.
    /// </summary>
    private float rotationSpeed = 60f;
    /// <summary>
    /// Exposed so Game_610_InteractionManager can tell whether a tapped object is the monster.
    /// </summary>
    public GameObject Monster { get => monster; set => monster = value; }

    public override void Awake()
    {
        base.Awake();
        game_610_GemsWiggle = FindObjectOfType<Game_610_GemsWiggle>();
    }

    protected override void Start()
    {
        base.Start();
        gemScripts = FindObjectsOfType<Game_610_GemsWiggle>();
    }

    /// <summary>
    /// This is async void, so callers do not wait. The timeline jumps to the challenge start; after
    /// 0.05 s the next-challenge delegate runs and the options and bottom gems fade in.
    /// </summary>
    public override async void StartChallenge()
    {
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].ChallangeData.ChallangeStartTime);
        await WaitForSecondAsync(0.05F);
        CallInitNextChallengeDelegate();
        if (effectManagerInstance.ShouldOptionsFadeInOnStart)
        {
            foreach (OptionDataContainer selectedOption in challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder)
            {
                FadeInOptionSprites(selectedOption);
            }
        }
        FadeInBottomOption();
    }
    

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        // Both flags are read before any state changes, so the rest of the method works from the
        // option's data as it was at the moment of the pick.
        bool tempIsCorrect =
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[itemSeqId].InteractionOptionData
                .IsCorrect;
        bool tempShouldStayVisible =
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[itemSeqId].InteractionOptionData
                .ShouldStayVisible;

        OptionDataContainer currentOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[itemSeqId];

        // Every option's parent Animator gets the StopWiggle trigger whether the pick is right or
        // wrong, so no box keeps wiggling once an answer is given.
        for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder.Count; i++)
        {
            challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[i].InteractionObject.transform.parent.GetComponent<Animator>().SetTrigger("StopWiggle");
           
        }
        SetVariablesBeforeAnswerCheck();
        
        if (tempIsCorrect)
        {
            audioManagerInstance.PlaySfxAudios();
            uniGameControllerInstance.SwitchAvatar(true);
            activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            rewardManager.PlayRewardsWithAsync(currentOption.InteractionObject.transform.position);
            // Under IsFirstOppTutorial the first challenge is not reported and later ones are
            // reported one lower. For example, challenge 3 with itemSeqId 0 is sent as challenge
            // 2, result "1", option "1".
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
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[itemSeqId].TappedOnce = true;
            }
            
            
            // Example: with TotalCorrectOptionsInEachChallenge set to 2, the first correct pick
            // leaves the challenge open. The second sets challengeCompleted and turns the option
            // colliders off.
            correctAnsGivenForCurrentChallenge += 1;

            if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
            {
                challengeCompleted = true;
                ManageOptionColliderActivation(false);
                // TappedOnce, which may have been set true just above, is reset on completion for
                // the last picked option.
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            

            // A challenge counts as successful only when it was completed with no penalised wrong
            // pick before. The inner test admits every challenge except challenge 1 under
            // IsFirstOppTutorial.
            if (!wrongSelectedOnce && challengeCompleted)
            {
                if (!uniGameControllerInstance.GameData.IsFirstOppTutorial || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1))
                {
                    uniGameControllerInstance.SuccessfullCompleteChallenges += 1;
                }
            }

        }
        else
        {
            // In the EntryExit experience a wrong pick still ends the challenge with celebration
            // feedback. It does not raise correctAnsGivenForCurrentChallenge, so the fade step in
            // CheckAnswer_OptionSelection depends only on earlier correct picks.
            if (uniGameControllerInstance.GameData.ExperianceSet ==  GameData.ExperianceGroup.EntryExit)
            {
                challengeCompleted = true;
                audioManagerInstance?.PlaySfxAudios();
                uniGameControllerInstance.SwitchAvatar(true);
                activeAvatar?.GetComponent<AvatarController>()?.PlayAnimation("celebration");
            }   
            else
            {
                uniGameControllerInstance.SwitchAvatar();
                audioManagerInstance?.PlaySfxAudios(false);
                // Rotation is reset before the wiggle so it starts upright rather than from a tilt
                // left by an earlier wiggle.
                currentOption.InteractionObject.transform.rotation = Quaternion.identity;
                StartCoroutine(effectManagerInstance.WiggleOption(currentOption.InteractionObject.transform, 0.4f, 2, false));
                // Extra option colliders go off after a wrong pick on this path; nothing in this
                // method turns them back on.
                TurnExtraOptionsColliderOnOff(false);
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
                ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[itemSeqId].TappedOnce = false;
            }
            
            if (StaticGameValues.ShouldWrongAnswerFade && uniGameControllerInstance.GameData.ExperianceSet !=  GameData.ExperianceGroup.EntryExit)
            {
                FadeOutOptionSprites(currentOption, effectManagerInstance.FadeSpeed, effectManagerInstance.FadeValue);
            }
            // A wrong pick is penalised in every experience except GuidedPractice without
            // IncorrectAnswerHasPenlty. Only penalised picks raise wrongAnsGivenCount toward the
            // skip and block the success count.
            if (uniGameControllerInstance.GameData.ExperianceSet !=  GameData.ExperianceGroup.GuidedPractice || (uniGameControllerInstance.GameData.ExperianceSet ==  GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].GuidedPracticeData.IncorrectAnswerHasPenlty))
            {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }

        }
        // Option visibility is settled before CheckAnswer_OptionSelection pauses the timeline.
        uniChallengeViewInstance.MaintainVisibilityOfOptionsAfterAnswerCheck(itemSeqId, tempShouldStayVisible);
        CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
    }

    /// <summary>
    /// Also async void. Once the correct-pick target is met it fades options: wrong ones in most
    /// experiences, all others in EntryExit. It then pauses the timeline and waits 0.1 s before
    /// choosing between the skip path and jumping to the option's interaction time.
    /// </summary>
    public override async void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
    {
        if (correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge)
        {
            if(uniGameControllerInstance.GameData.ExperianceSet !=  GameData.ExperianceGroup.EntryExit)
                FadeWrongOptions(tempIsCorrect);
            else
                FadeOtherOptions(itemSeqId);
        }

        timeLineControllerInstance.Pause();

        await WaitForSecondAsync(0.1f);
        //When answer is wrong and skip feature i being used
        if (uniGameControllerInstance.GameData.ShouldSkipAfter3WrongAns && wrongAnsGivenCount == 3)
        {
            // The skip path runs only when wrongAnsGivenCount equals exactly 3. It first restores
            // every option when ShouldWrongAnswerShowBack is set, then fades all option sprites to
            // zero.
            if (effectManagerInstance.ShouldWrongAnswerShowBack)
            {
                foreach (var selectedOption in challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder)
                {
                    FadeInOptionSprites(selectedOption);
                }
            }

            for (int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder.Count; i++)
            {
                if (challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[i].InteractionObject != null)
                {
                    OptionDataContainer currentOption = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[i];
                    StartCoroutine(effectManagerInstance.FadeSprite(currentOption.InteractionObject.GetComponent<SpriteRenderer>(), effectManagerInstance.FadeSpeed, 0f));
                }
            }
            
            foreach (var selectedOption in challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder)
            { 
                FadeOutOptionSprites(selectedOption,effectManagerInstance.FadeSpeed,0f);  
            }
            
            // Gem wiggles stop and both gem groups fade, and their colliders go off before the 0.5
            // s wait, so the gems stop moving and cannot be tapped meanwhile.
            StopGemWiggle();
            FadeOutBottomOption();
            FadeOutLeftCaveGems();
            TurnExtraOptionsColliderOnOff(false);
            CallOptionVisibilityDelegate();
            await WaitForSecondAsync(0.5F);
            // isChallengeTimeOut is set and an empty answer and option are reported, with the same
            // tutorial offset as the answer reports, before SkipAnimFinished runs.
            isChallengeTimeOut = true;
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

            SkipAnimFinished();
        }
        else
        {
            // Without a skip, the timeline moves to the picked option's InteractionTimeOnTimeline.
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder[itemSeqId].InteractionOptionData.InteractionTimeOnTimeline);
        }
    }
    
    
    /// <summary>
    /// The sparkle starts only when it is not already playing, so a second call does not restart
    /// it.
    /// </summary>
    private void FadeInBottomOption()
    {
        foreach (Transform child in bottomGems[uniGameControllerInstance.CurrentChallengeId - 1].transform)
        {
            StartCoroutine(effectManagerInstance.FadeInSprite(child.GetComponent<SpriteRenderer>(), 0.5f));
        }
        if (!bottomGemsSparkle.GetComponent<ParticleSystem>().isPlaying)
        {
            bottomGemsSparkle.GetComponent<ParticleSystem>().Play();
        }
    }

    public void FadeOutBottomOption()
    {
        foreach (Transform child in bottomGems[uniGameControllerInstance.CurrentChallengeId - 1].transform)
        {
            StartCoroutine(effectManagerInstance.FadeSprite(child.GetComponent<SpriteRenderer>(), 0.35f, 0));
        }

    }

    /// <summary>
    /// Stop followed by Clear removes the bottom sparkle's live particles at once, so only the left
    /// cave sparkle shows afterwards.
    /// </summary>
    public void FadeInLeftCaveGems()
    {
        if (bottomGemsSparkle.GetComponent<ParticleSystem>().isPlaying)
        {
            bottomGemsSparkle.GetComponent<ParticleSystem>().Stop();
            bottomGemsSparkle.GetComponent<ParticleSystem>().Clear();
        }
        foreach (Transform child in leftCaveGems[uniGameControllerInstance.CurrentChallengeId - 1].transform)
        {
            StartCoroutine(effectManagerInstance.FadeInSprite(child.GetComponent<SpriteRenderer>(), 0.5f));
        }
        if (!leftCaveSparkle.GetComponent<ParticleSystem>().isPlaying)
        {
            leftCaveSparkle.GetComponent<ParticleSystem>().Play();
        }
    }

    public void FadeOutLeftCaveGems()
    {
        foreach (Transform child in leftCaveGems[uniGameControllerInstance.CurrentChallengeId - 1].transform)
        {
            StartCoroutine(effectManagerInstance.FadeSprite(child.GetComponent<SpriteRenderer>(), 0.35f, 0f));
        }
    }
    
    /// <summary>
    /// Only direct children that have a SpriteRenderer are faded; other children of the current
    /// chest and number groups are skipped.
    /// </summary>
    public void FadeOutOpenedChest()
    {
        foreach (Transform child in opendChestNumber[uniGameControllerInstance.CurrentChallengeId - 1].transform)
        {
            if (child.GetComponent<SpriteRenderer>() != null)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(child.GetComponent<SpriteRenderer>(), 0.8f, 0f));
            }
        }
        
        foreach (Transform child in opendChestGO[uniGameControllerInstance.CurrentChallengeId - 1].transform)
        {
            
            if (child.GetComponent<SpriteRenderer>() != null)
            {
                StartCoroutine(effectManagerInstance.FadeSprite(child.GetComponent<SpriteRenderer>(), 0.8f, 0));
            }

        }
    }

    /// <summary>
    /// Stops and clears the left cave sparkle only when it is playing.
    /// </summary>
    public void StopSparkle()
    {
        if (leftCaveSparkle.GetComponent<ParticleSystem>().isPlaying)
        {
            leftCaveSparkle.GetComponent<ParticleSystem>().Stop();
            leftCaveSparkle.GetComponent<ParticleSystem>().Clear();
        }

    } 
    
    
    /// <summary>
    /// Re-enables each option's parent Animator for the current challenge. These are the same
    /// Animators that CheckForCorrectAnswer sends the StopWiggle trigger.
    /// </summary>
    public void StartBoxWiggle()
    {
       for(int i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId-1].OptionInfoHolder.Count; i++)
       {
           challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i].InteractionObject.transform.parent.GetComponent<Animator>().enabled = true;
       }
    }

    /// <summary>
    /// Picks a random remaining particle: with 4 left, Random.Range(0, 4) returns 0 to 3. The pick
    /// is removed after its trigger, so once the list is empty further calls play neither sound nor
    /// particle.
    /// </summary>
    public void PlayEndGameParticles()
    {
        if (endGameParticles.Count > 0)
        {
            int randomParticle = Random.Range(0, endGameParticles.Count);
            audioManagerInstance.PlayAudioClip(gemOutAudio);
            endGameParticles[randomParticle].GetComponent<Animator>().SetTrigger("Play");
            endGameParticles.RemoveAt(randomParticle);
        }
    }

    /// <summary>
    /// One sound plays and every burst is triggered, and the list is left intact, so this can fire
    /// again.
    /// </summary>
    public void PlayEndGameGemBurst()
    {
        audioManagerInstance.PlayAudioClip(gemOutAudio);
        for (int i = 0; i < endGameGemsBurst.Count; i++)
        {
            endGameGemsBurst[i].GetComponent<Animator>().SetTrigger("Play");
        }
    }
    
    /// <summary>
    /// Rotates z between -6 and +6 degrees. PingPong over 12 at 60 degrees per second gives one
    /// full swing about every 0.4 s. A cycle is counted each time the swing passes +6, whatever
    /// the frame rate. With infiniteLoop the count never increases, so the caller has
    /// to stop it.
    /// </summary>
    public IEnumerator WiggleGems(GameObject obj, bool infiniteLoop, int numCycles)
    {
       
        int cyclesCompleted = 0;
        // lastPeak starts at the current swing number, so only peaks after the coroutine begins
        // are counted. For example, at Time.time 1.0, (60 + 12) / 24 floors to 3.
        int lastPeak = Mathf.FloorToInt((Time.time * rotationSpeed + 12f) / 24f);
        
        while (cyclesCompleted < numCycles)
        {
            // Example: Time.time 1.05 gives PingPong(63, 12) = 9, so z becomes 3 degrees. x and y
            // are carried over from the current rotation.
            float rotationAngle = Mathf.PingPong(Time.time * rotationSpeed, 12) - 6;
            Quaternion targetRotation = Quaternion.Euler(obj.transform.rotation.eulerAngles.x,
                obj.transform.rotation.eulerAngles.y, rotationAngle);

            obj.transform.rotation = targetRotation;

            // The peak check follows the frame yield. Adding peak - lastPeak counts every peak a
            // slow frame skipped past, not just one.
            yield return null;

            int peak = Mathf.FloorToInt((Time.time * rotationSpeed + 12f) / 24f);
            if (peak > lastPeak && !infiniteLoop)
            {
                cyclesCompleted += peak - lastPeak;
                lastPeak = peak;
            }
            
        }
        
        yield return null;
    }

    private void StopGemWiggle()
    {
        foreach (Game_610_GemsWiggle gemScript in gemScripts)
        {
            gemScript.StopWiggle();
        }
    }
    
    /// <summary>
    /// Both loops set each direct child's Collider2D.enabled to onoff, for the current challenge's
    /// left cave group and its bottom group. Children without a Collider2D are left alone.
    /// </summary>
    public void TurnExtraOptionsColliderOnOff(bool onoff)
    {
        foreach (Transform child in leftCaveGems[uniGameControllerInstance.CurrentChallengeId - 1].transform)
        {
            Collider2D childCollider = child.GetComponent<Collider2D>();

            if (childCollider != null)
            {
                if (onoff)
                {
                    childCollider.enabled = true;
                }
                else
                {
                    childCollider.enabled = false;
                }
            }
        }

        foreach (Transform child in bottomGems[uniGameControllerInstance.CurrentChallengeId - 1].transform)
        {
            Collider2D childCollider = child.GetComponent<Collider2D>();

            if (childCollider != null)
            {
                if (onoff)
                {
                    childCollider.enabled = true;
                }
                else
                {
                    childCollider.enabled = false;
                }
            }
        }
    }
}
