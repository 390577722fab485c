/*
 * Runs a drag-and-drop photo challenge on a timeline: each placement of a photo on a zone is
 * recorded by AddDropZone, and CheckDDAnswer compares those pairs with the correct pairs that
 * UpdateInteractionOptionData rebuilds from the option target data at the start of each challenge.
 * Every frame, Update shows a green button and jumps the timeline once exactly two placements
 * exist, and hides the button again when the count changes. A correct answer plays a reward and
 * jumps to the first option's timeline time, after which the timeline calls CorrectAnswerCheckOut
 * to slide the placed photos away. A wrong answer returns the photos to their slots, and a third
 * penalised miss skips the challenge. EndGamePlay and EndGamePlyViaTimeLine handle the closing
 * photo choice, either by the player or picked at random.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Games.Game_596.Game_596;
using UnityEngine;

public class Game596_ChallengeControllerOverride : ChallengeController {
    
    /// <summary>
    /// Child 0 holds the clickable button sprite and collider, child 1 a second sprite faded with
    /// it, and child 2 an Animator that plays the poof effect.
    /// </summary>
    [SerializeField] public GameObject greenButtonParent;
    [SerializeField] public AudioClip greenButtonSound;
    [SerializeField] public GameObject endGameOptions;
    [SerializeField] public List<GameObject> extraButtons;
    /// <summary>
    /// Both timeline-time lists are indexed by CurrentChallengeId - 1, so they need one entry per
    /// challenge.
    /// </summary>
    [SerializeField] List<double> updatePromptTime;
    [SerializeField] List<double> greenButtonTime;
    /// <summary>
    /// Live photo-to-zone placements for the current attempt; the green button logic reacts when
    /// this holds exactly two entries.
    /// </summary>
    public List<DropZoneGame596> dropZoneGame596S = new List<DropZoneGame596>();
    /// <summary>
    /// Timeline time that EndGamePlay jumps to after the final photo is chosen.
    /// </summary>
    readonly double _endGameJumpTime = 472.88;
    /// <summary>
    /// With these two values MoveAndScalePhotos moves the photos 8 units in 8 / 17 ≈ 0.47 seconds.
    /// </summary>
    readonly float _moveSpeed = 17f;
    readonly float _moveDistance = 8f;
    readonly Vector3 _targetScale = new Vector3(0.6f, 0.6f, 0.6f);
    /// <summary>
    /// Expected pairs, one per option, rebuilt by UpdateCorrectAnswerData for each challenge.
    /// </summary>
    List<DropZoneGame596> dropZoneGame596CorrectAns = new List<DropZoneGame596>();
    /// <summary>
    /// Set once the green-button jump has played; it makes PlayMessagePrompt use updatePromptTime
    /// and makes PromptFinished start the pulse.
    /// </summary>
    bool greenButtonStatus;
    /// <summary>
    /// Tracks whether the green button is currently shown, so the show and hide branches in
    /// GreenButtonManager each run once per change.
    /// </summary>
    bool greenBtnCall;
    /// <summary>
    /// Set when the player picks an end-game photo, so the timeline-driven random pick is skipped.
    /// </summary>
    bool isExtraPhotoPressed;

    /// <summary>
    /// Animator trigger id hashed once and reused for every poof.
    /// </summary>
    static readonly int PlayPoof = Animator.StringToHash("PlayPoof");
    /// <summary>
    /// Snapshot of the placements taken on a correct answer, because the live list is cleared right
    /// away; MoveAndScalePhotos animates and then empties it.
    /// </summary>
    List<DropZoneGame596> _dropZoneGame596S;
    Game596_InteractionManagerOverride _game596InteractionManer;
    RewardController _rewardController;
    SpriteRenderer sprite1;
    SpriteRenderer sprite2;
    bool _fadeOutCall, _isPulsating;
    Coroutine _pulseCoroutine;

    public override void Awake() {
        // Awake caches the scene's managers and the two green-button renderers; greenButtonParent
        // must have at least two children here.
        _game596InteractionManer = FindObjectOfType<Game596_InteractionManagerOverride>();
        _rewardController = FindObjectOfType<RewardController>();
        sprite1 = greenButtonParent.transform.GetChild(0).GetComponent<SpriteRenderer>();
        sprite2 = greenButtonParent.transform.GetChild(1).GetComponent<SpriteRenderer>();
        base.Awake();
    }
    
    public override void UpdateInteractionOptionData() {
        // Clears the per-challenge flags so the green button, its timeline jump and the end-game
        // choice can run again for the new challenge.
        isExtraPhotoPressed = false;
        callOnce = false;
        greenButtonStatus = false;
        greenBtnCall = false;
        // The correct pairs must be rebuilt before any drop is validated.
        UpdateCorrectAnswerData();
        for (var i = 0; i < challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Count; i++) {
           OptionDataContainer optionInfoH = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[i];
           optionInfoH.InteractionObject.transform.localPosition = Vector3.zero;
            optionInfoH.InteractionObject.transform.localScale = Vector3.one;
           SpriteRenderer sprite = optionInfoH.InteractionObject.GetComponent<SpriteRenderer>();
           // This local sprite1 shadows the field of the same name, so the green-button renderers
           // are not affected by this loop.
           SpriteRenderer sprite1 = optionInfoH.InteractionObject.transform.GetChild(0).GetComponent<SpriteRenderer>();
           StartCoroutine(effectManagerInstance.FadeSprite(sprite, 0.35f, 1.0f));
           StartCoroutine(effectManagerInstance.FadeSprite(sprite1, 0.35f, 1.0f));
            
            // Only options with a non-negative OptionId get a sequence index, which is their
            // position in OptionInfoHolder.
            if (optionInfoH.InteractionOptionData.OptionId >= 0) {
                optionInfoH.InteractionObject.GetComponent<InteractionManager>().SequanceId = i;
            }
            
            if (optionInfoH.InteractionOptionData.OptionSprite != null) {
                optionInfoH.InteractionObject.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = optionInfoH.InteractionOptionData.OptionSprite;
            }

            if (optionInfoH.InteractionObject.GetComponent<Collider2D>() != null) {
                optionInfoH.InteractionObject.GetComponent<Collider2D>().enabled = true;
            }
        }
    }

    // to check the drop for zone enable colider
    public async void CheckDDAnswer(int sequenceId) {
        if (ValidateAnswer()) {
            // Copy before clearing so CorrectAnswerCheckOut can still move these photos after the
            // live list is reset.
            _dropZoneGame596S = new List<DropZoneGame596>(dropZoneGame596S); // for set the scale of end photo selection
            dropZoneGame596S.Clear();
            if (_rewardController)
            
                _rewardController.PlayRewardsWithAsync(greenButtonParent.transform.position);
            foreach (var optionInfoH in challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder) {
                // All options become undraggable once the answer is correct.
                optionInfoH.InteractionObject.GetComponent<Collider2D>().enabled = false;
            }
            
            if (++correctAnsGivenForCurrentChallenge >= uniGameControllerInstance.GameData.TotalCorrectOptionsInEachChallenge) {
                challengeCompleted = true;
            }

            // A challenge counts as successful only if it is completed without any penalised wrong
            // attempt; in first-opportunity tutorial mode, challenge 1 is not counted.
            if (wrongSelectedOnce == false && challengeCompleted) {
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial == false || (uniGameControllerInstance.GameData.IsFirstOppTutorial && uniGameControllerInstance.CurrentChallengeId != 1)) {
                    uniGameControllerInstance.SuccessfullCompleteChallenges++;
                }
            }
            
            // In tutorial mode challenge 1 is not reported and later ids shift down by one, so
            // challenge 3 is reported as 2; the sequence id is sent 1-based.
            if (uniGameControllerInstance.GameData.IsFirstOppTutorial) {
                if (uniGameControllerInstance.CurrentChallengeId != 1) {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "1", (sequenceId + 1).ToString());
                }
            }
            else {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "1", (sequenceId + 1).ToString());
            }
            
            CorrectAnsReactionAfterDrag();
        }
        else {
            // Wrong path: stop waiting for an answer, play the incorrect sound, and send each
            // placed photo back to its slot with its zone marked free.
            canStartWaitForAnswer = false;
            audioManagerInstance?.PlaySfxAudios(false);
            foreach (var dropZone in dropZoneGame596S) {
                dropZone.DropPhoto.GetComponent<Collider2D>().enabled = false;
                UpdateOccupiedState(dropZone.DropZone, false);
                StartCoroutine(_game596InteractionManer.ResetObjectPlacement(dropZone.DropPhoto, Vector3.zero));
            }
            // The list is cleared only after this 0.35 second wait.
            await WaitForSecondAsync(0.35f);
            dropZoneGame596S.Clear();
            // Every wrong answer counts, except in guided practice where the challenge's data says
            // incorrect answers carry no penalty.
            if (uniGameControllerInstance.GameData.ExperianceSet != GameData.ExperianceGroup.GuidedPractice ||
                (uniGameControllerInstance.GameData.ExperianceSet == GameData.ExperianceGroup.GuidedPractice && challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].GuidedPracticeData.IncorrectAnswerHasPenlty)) {
                wrongSelectedOnce = true;
                wrongAnsGivenCount++;
            }

            // On the third counted miss, all options fade out, an empty result is reported and the
            // timeline skips to the challenge's skip time instead of replaying feedback.
            if (wrongAnsGivenCount == 3) {
                isChallengeTimeOut = true;
                foreach (var optionInfoH in challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder) {
                    SpriteRenderer sprite = optionInfoH.InteractionObject.GetComponent<SpriteRenderer>();
                    SpriteRenderer sprite1 = optionInfoH.InteractionObject.transform.GetChild(0).GetComponent<SpriteRenderer>();
                    StartCoroutine(effectManagerInstance.FadeSprite(sprite, 0.35f, 0f));
                    StartCoroutine(effectManagerInstance.FadeSprite(sprite1, 0.35f, 0f));
                }
                await WaitForSecondAsync(0.1f);
                if (uniGameControllerInstance.GameData.IsFirstOppTutorial == false) {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "", "");
                }
                else if (uniGameControllerInstance.CurrentChallengeId != 1) {
                    QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "", "");
                }
                JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);
                return;
            }

            if (uniGameControllerInstance.GameData.IsFirstOppTutorial == false) {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId, "0", (sequenceId + 1).ToString());
            }
            else if (uniGameControllerInstance.CurrentChallengeId != 1) {
                QuestionAnswerResult(uniGameControllerInstance.CurrentChallengeId - 1, "0", (sequenceId + 1).ToString());
            }
            
            // After the "0" result is recorded, the timeline plays from the time stored on the
            // second option, so each challenge needs at least two options.
            await WaitForSecondAsync(0.5f);
           
            
            JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[1].InteractionOptionData.InteractionTimeOnTimeline);
            timeLineControllerInstance.Play();
        }
    }
    
    /// <summary>
    /// Restores dragging on every option after incorrect feedback, before the base class finishes
    /// its own handling.
    /// </summary>
    public override void IncorrectAnswerFinished() {
        foreach (var optionInfoH in challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder) {
             optionInfoH.InteractionObject.GetComponent<Collider2D>().enabled = true;
        }
        base.IncorrectAnswerFinished();
    }
    
    /// <summary>
    /// Correct-answer feedback: sound, a 0.15 s pause, a 0.1 s settle, then a jump to the first
    /// option's timeline time, with background audio lowered.
    /// </summary>
    async void CorrectAnsReactionAfterDrag() {
        audioManagerInstance?.PlaySfxAudios(true);
        await WaitForSecondAsync(0.15f);
        timeLineControllerInstance.Pause();
        await WaitForSecondAsync(.1f);
        JumpToSpecificTime(ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].InteractionOptionData.InteractionTimeOnTimeline);
        timeLineControllerInstance.Play();
        audioManagerInstance.ManageBgAudioDown();
    }
    
    
    /// <summary>
    /// Does nothing if the object has no TransformAnimation; on arrival it re-enables the animator
    /// and collider and stores the object's resting layer and transform.
    /// </summary>
    public override void MoveObjToAPosition(Vector2 pos, GameObject objToMove, bool setOppVariable) {
        objToMove.GetComponent<TransformAnimation>()?.MoveTo(pos, a => {
            if (a.GetComponent<Animator>() != null) {
                a.GetComponent<Animator>().enabled = true;
            }
            effectManagerInstance.ResetLayerOfOption(a.gameObject);
            effectManagerInstance.SetInitialTransformValueOfOption(a.gameObject);
            a.GetComponent<Collider2D>().enabled = true;
            
            // Only drops that end a drag ask for the drag-drop variables to be reset.
            if (setOppVariable) {
                ResetVerablesAfterDragDrop();
            }
        });
    }

    // for corrct answer reaction after timeline jump
    public void CorrectAnswerCheckOut() {
         StartCoroutine(MoveAndScalePhotos());
    }

    /// <summary>
    /// Pauses the timeline while the snapshot photos slide down and shrink, then resumes it.
    /// </summary>
    IEnumerator MoveAndScalePhotos() {
        timeLineControllerInstance.Pause();
        var startPositions = new Vector3[_dropZoneGame596S.Count];
        var targetPositions = new Vector3[_dropZoneGame596S.Count];
        var startScales = new Vector3[_dropZoneGame596S.Count];

        for (var i = 0; i < _dropZoneGame596S.Count; i++) {
            _dropZoneGame596S[i].DropPhoto.GetComponent<Collider2D>().enabled = false;
            startPositions[i] = _dropZoneGame596S[i].DropPhoto.transform.position;
            // Target is 8 units straight below the start; for example, a photo at y = 2 ends at y
            // = -6.
            targetPositions[i] = startPositions[i] - new Vector3(0f, _moveDistance, 0f);
            startScales[i] = _dropZoneGame596S[i].DropPhoto.transform.localScale;
        }

        var startTime = Time.time;

        // The loop lasts distance / speed ≈ 0.47 s; at 0.235 s journeyFraction is about 0.5, so a
        // photo is 4 units down and halfway to scale 0.6.
        while (Time.time < startTime + (_moveDistance / _moveSpeed)) {
            var journeyFraction = ((Time.time - startTime) * _moveSpeed) / _moveDistance;

            for (var i = 0; i < _dropZoneGame596S.Count; i++) {
                _dropZoneGame596S[i].DropPhoto.transform.position = Vector3.Lerp(startPositions[i], targetPositions[i], journeyFraction);
                _dropZoneGame596S[i].DropPhoto.transform.localScale = Vector3.Lerp(startScales[i], _targetScale, journeyFraction);
            }

            yield return null;
        }

        // Snap to the exact end values, since the last frame of the loop can stop short of
        // fraction 1.
        for (var i = 0; i < _dropZoneGame596S.Count; i++) {
            _dropZoneGame596S[i].DropPhoto.transform.position = targetPositions[i];
            _dropZoneGame596S[i].DropPhoto.transform.localScale = _targetScale;
        }
        // Emptying the snapshot means a repeated call has nothing left to move.
        _dropZoneGame596S.Clear();
        timeLineControllerInstance.Play();
    }


    /// <summary>
    /// The pulse moves the scale ratio between 0.7 and 1.1 at 0.75 per second, so each half swing
    /// of 0.4 takes about 0.53 s.
    /// </summary>
    float approachSpeed = .75f, growthBound = 1.1f, shrinkBound = 0.7f;
    /// <summary>
    /// Kept between pulses, so a restarted pulse continues from the last ratio.
    /// </summary>
    float _currentRatio = 1f;

    public override void Update() {
        // Green-button state is updated before the base class's per-frame logic.
        GreenButtonActivity();
        base.Update();
    }
    /// <summary>
    /// After the green-button jump the prompt replays from the per-challenge update time instead of
    /// the challenge prompt time.
    /// </summary>
    public override void PlayMessagePrompt() {
        JumpToSpecificTime(greenButtonStatus ? updatePromptTime[uniGameControllerInstance.CurrentChallengeId - 1] :ChallengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangePromptTime);
    }
    
    public override void PromptFinished() {
        audioManagerInstance.ManageBgAudioUp();
        uniGameControllerInstance.SwitchAvatar(true);
        timeLineControllerInstance.Pause();
        CallOptionVisibilityDelegate();
        StaticGameValues.CanClickGameOptions = true;
        canStartWaitForAnswer = true;
        StaticGameValues.LastTouchTime = CurrentChallengeStartTime = Time.time;
        // Stopping first keeps two pulse coroutines from driving the scale at the same time.
        if (greenButtonStatus) {
            StopPulse();
            StartPulse();
        }
    }

    /// <summary>
    /// Timeline-driven end-game choice; it exits if the player already picked a photo.
    /// </summary>
    public void EndGamePlyViaTimeLine() {
        if (isExtraPhotoPressed) {
            return;
        }
        endGameOptions.GetComponent<Animator>().enabled = false;
        // Range with integer bounds excludes 5, so indexes 0 to 4 are picked, and extraButtons
        // must hold at least five photos.
        var randomIndex = UnityEngine.Random.Range(0, 5);
        var selectedPhoto = extraButtons[randomIndex];
        selectedPhoto.GetComponent<Game596_InteractionManagerOverride>().OnMouseUpAsButton();
        foreach (var photo in extraButtons) {
            photo.GetComponent<Collider2D>().enabled = false;
            if (photo == selectedPhoto) {
                // The picked photo's parent is set back to scale one while the others fade out.
                photo.transform.parent.localScale = Vector3.one;
                
            }
            else {
                SpriteRenderer sprite = photo.GetComponent<SpriteRenderer>();
                SpriteRenderer sprite1 = photo.transform.GetChild(0).GetComponent<SpriteRenderer>();
                StartCoroutine(effectManagerInstance.FadeSprite(sprite, 0.35f, 0f));
                StartCoroutine(effectManagerInstance.FadeSprite(sprite1, 0.35f, 0f)); }
        }
        
    }
    /// <summary>
    /// Player-driven end-game choice: keeps the chosen photo, fades the rest, plays the reward at
    /// it and jumps to the end-game time.
    /// </summary>
    public void EndGamePlay(GameObject SelectedPhoto) {
        
        endGameOptions.GetComponent<Animator>().enabled = false;
        isExtraPhotoPressed = true;
        foreach (var photo in extraButtons) {
            if (photo == SelectedPhoto) {
                photo.transform.parent.localScale = Vector3.one;

            }
            else {
                SpriteRenderer sprite = photo.GetComponent<SpriteRenderer>();
                SpriteRenderer sprite1 = photo.transform.GetChild(0).GetComponent<SpriteRenderer>();
                StartCoroutine(effectManagerInstance.FadeSprite(sprite, 0.35f, 0f));
                StartCoroutine(effectManagerInstance.FadeSprite(sprite1, 0.35f, 0f));
            }
        }

        _rewardController.PlayRewardsWithAsync(SelectedPhoto.transform.position);
        JumpToSpecificTime(_endGameJumpTime);
        timeLineControllerInstance.Play();
    }


    /// <summary>
    /// For each option, the pair uses the first target flagged correct; an option with none still
    /// adds a pair whose zone is null.
    /// </summary>
    void UpdateCorrectAnswerData()
    {
        dropZoneGame596CorrectAns.Clear();
        foreach (var optionInfoH in challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder)
        {
            var dropPhoto = optionInfoH.InteractionObject;
            var dropZoneObject = optionInfoH.TargetObjData.FirstOrDefault(t => t.IsCorrectTarget)?.TargetObject;
            AddCorrectAnswerData(dropPhoto, dropZoneObject);
        }
    }

    /// <summary>
    /// Passes only when the placement count equals the correct-pair count and every placement
    /// matches a correct pair by both the same photo and the same zone; one placement against two
    /// correct pairs fails on the count.
    /// </summary>
    public bool ValidateAnswer() {
        if (dropZoneGame596S.Count != dropZoneGame596CorrectAns.Count) {
            return false;
        }

        foreach (var dropZoneS in dropZoneGame596S) {
            var matchFound = dropZoneGame596CorrectAns.FirstOrDefault(dropZoneCorrect =>
                dropZoneCorrect.DropZone == dropZoneS.DropZone && dropZoneCorrect.DropPhoto == dropZoneS.DropPhoto);

            if (matchFound == null) {
                return false;
            }
        }

        return true;
    }


    public void AddDropZone(GameObject drop, GameObject dropZone) {
        var dropZoneGame596 = new DropZoneGame596(drop, dropZone);
        dropZoneGame596S.Add(dropZoneGame596);
    }

    private void AddCorrectAnswerData(GameObject drop, GameObject dropZone) {
        var dropZoneGame596 = new DropZoneGame596(drop, dropZone);
        dropZoneGame596CorrectAns.Add(dropZoneGame596);
    }

    /// <summary>
    /// Searches all options' targets; if several entries share the target, the last one wins, and
    /// false is returned when none match.
    /// </summary>
    public bool VerifyOccupiedStatus(GameObject target) {
        var status = false;
        foreach (var optionInfoH in challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder) {
            foreach (TargetObjData data in optionInfoH.TargetObjData) {
                if (data.TargetObject == target) {
                   status = data.IsOccupied;
                }
            }
        }
        return status;
    }
    /// <summary>
    /// Sets the flag on every target entry that refers to this object, across all options.
    /// </summary>
    public void UpdateOccupiedState(GameObject target, bool status) {
        foreach (var optionInfoH in challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder) {
            foreach (TargetObjData data in optionInfoH.TargetObjData) {
                if (data.TargetObject == target) {
                   data.IsOccupied = status;
                }
            }
        }
    }

    void GreenButtonActivity() {
        GreenButtonManager();
        // The timeline jump is attempted every frame at two placements; callOnce keeps it to once
        // per challenge.
        if (dropZoneGame596S.Count == 2) {
            GreenButtonTimelineJump();
        }
    }

    public void GreenButtonManager() {
        if (dropZoneGame596S.Count == 2) {
           // Show the button only when both sprites are mostly transparent and it is not already
           // shown; the whole effect is skipped once the challenge is completed.
           if (sprite1.color.a < 0.6f && sprite2.color.a < 0.6f && greenBtnCall==false) {
               
               greenBtnCall = true;
               if (!challengeCompleted) {
                   greenButtonParent.transform.GetChild(2).GetComponent<Animator>().SetTrigger(PlayPoof);
                   audioManagerInstance.PlayAudioClip(greenButtonSound);
                   greenButtonParent.transform.GetChild(0).GetComponent<Collider2D>().enabled = true;
                   greenButtonParent.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
                   greenButtonParent.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

                   StartCoroutine(effectManagerInstance.FadeSprite(sprite1, 0.35f, 1.0f));
                   StartCoroutine(effectManagerInstance.FadeSprite(sprite2, 0.35f, 1.0f));
               }
           } 
        }
        else {
            StopPulse();
            // Hiding needs both sprites mostly visible, which keeps a hide from starting while a
            // show fade is still below 0.6 alpha.
            if (sprite1.color.a > 0.6f && sprite2.color.a > 0.6f && greenBtnCall) {
                greenBtnCall = false;
                if (!challengeCompleted) {
                    greenButtonParent.transform.GetChild(2).GetComponent<Animator>().SetTrigger(PlayPoof);
                    audioManagerInstance.PlayAudioClip(greenButtonSound);
                    greenButtonParent.transform.GetChild(0).GetComponent<Collider2D>().enabled = false;
                    greenButtonParent.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    StartCoroutine(effectManagerInstance.FadeSprite(sprite1, 0.35f, 0f));
                    StartCoroutine(effectManagerInstance.FadeSprite(sprite2, 0.35f, 0f));
                }
            }
        }
    }

    /// <summary>
    /// Halts the pulse at once, so the scale stays wherever the pulse left it.
    /// </summary>
    public void StopPulse() {
        if (_pulseCoroutine != null) {
            _isPulsating = false;
            StopCoroutine(_pulseCoroutine);
            _pulseCoroutine = null;
        }
    }


    void StartPulse() {
        _isPulsating = true;
        _pulseCoroutine = StartCoroutine(Pulse());
    }

    IEnumerator Pulse() {
        while (_isPulsating) {
            // Each inner loop steps toward one bound per frame and exits early if the pulse is
            // stopped.
            while (_currentRatio != growthBound && _isPulsating) {
                _currentRatio = Mathf.MoveTowards(_currentRatio, growthBound, Time.deltaTime * approachSpeed);
                greenButtonParent.transform.localScale = Vector3.one * _currentRatio;
               yield return new WaitForEndOfFrame();
            }

            while (_currentRatio != shrinkBound && _isPulsating) {
                _currentRatio = Mathf.MoveTowards(_currentRatio, shrinkBound, Time.deltaTime * approachSpeed);
                greenButtonParent.transform.localScale = Vector3.one * _currentRatio;
                yield return new WaitForEndOfFrame();
            }
        }
        // Reached only if the flag turns false while the coroutine is still running.
        greenButtonParent.transform.localScale = new Vector2(1.1f, 1.1f);
    }

    bool callOnce;
    /// <summary>
    /// Jumps the timeline to the green-button segment once per challenge and marks the button
    /// active; the button's collider becomes clickable 0.8 seconds later.
    /// </summary>
    async void GreenButtonTimelineJump() {
        if (callOnce) {
            return;
        }
        timeLineControllerInstance.Pause();
        timeLineControllerInstance.JumpToSpecificTime( greenButtonTime[uniGameControllerInstance.CurrentChallengeId - 1]);
        timeLineControllerInstance.Play();
        callOnce = true;
        greenButtonStatus = true;
        greenBtnCall = true;
        await WaitForSecondAsync(0.8f);
        greenButtonParent.transform.GetChild(0).GetComponent<Collider2D>().enabled = true;
    }
}

/// <summary>
/// A photo-to-zone pair; it does not override equality, so ValidateAnswer compares its two fields
/// directly.
/// </summary>
public class DropZoneGame596 {
    public GameObject DropPhoto;
    public GameObject DropZone;

    public DropZoneGame596(GameObject dropPhoto, GameObject dropZone) {
        DropPhoto = dropPhoto;
        DropZone = dropZone;
    }
}
