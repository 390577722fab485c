/*
 * Runs mouse input for one option in game 626. A drag-drop option is picked up and follows the
 * pointer at a fixed grab offset. On release it is either judged against the target it overlaps or
 * sent back to its start slot. A tap option is judged on click instead. The separately found
 * Game_626_ChallengeController scores drops and resets the trackers, while the inherited
 * controller judges taps. shouldMove links press, drag and release, so a release acts only after a
 * press on the same object.
 */
using UnityEngine;

public class Game_626_InteractionManager : InteractionManager
{
    private enum OptionType
    {
        OptionSelection,
        DragDrop
    }

    /// <summary>
    /// Set in the Inspector. Press, drag and release act only for DragDrop, and the click handler
    /// judges answers only for OptionSelection.
    /// </summary>
    [SerializeField] private OptionType optionType;

    private Game_626_ChallengeController controllerInstance;

    public override void Awake()
    {
        base.Awake();
        controllerInstance = FindObjectOfType<Game_626_ChallengeController>();
    }

    public override void OnMouseDown()
    {
        StaticGameValues.LastTouchTime = Time.time;

        if (!StaticGameValues.CanClickGameOptions || optionType != OptionType.DragDrop)
            return;

        // shouldMove stays true until release, so a second press before then does not replay audio
        // or reset the layer or grab offset.
        if (!shouldMove)
        {
            shouldMove = true;

            audioManagerInstance.PlayPickUpAndDropAudio(sequanceId);
            challengeControllerInstance.TutHandSwitch(false);

            effectManagerInstance.SetLayerOfOption(gameObject);
            if (gameObject.GetComponent<UnityEngine.Rendering.SortingGroup>() != null)
            {
                gameObject.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingLayerName = "Foreground";
            }
            effectManagerInstance.GetTransformValueOfOption(gameObject);

            // The Animator stays off for the rest of the drag, and nothing in this class turns it
            // back on.
            if (gameObject.GetComponent<Animator>() != null)
            {
                gameObject.GetComponent<Animator>().enabled = false;
            }

            // The offset is measured in world units: a pointer at x 2.5 over an object at x 2.0
            // gives offsetX 0.5, so a later pointer x of 3.0 places the object at 2.5.
            offsetX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - transform.position.x;
            offsetY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y - transform.position.y;
        }
    }

    public override void OnMouseDrag()
    {
        if (!StaticGameValues.CanClickGameOptions || optionType != OptionType.DragDrop)
            return;

        if (shouldMove)
        {
            // A new scaling coroutine toward 0.85 over 0.2 seconds starts on every drag frame.
            StartCoroutine(effectManagerInstance.ScaleObject(gameObject, 0.2f, 0.85f, 0.85f));
            StaticGameValues.LastTouchTime = Time.time;

            Vector2 position = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
            transform.position = new Vector3(position.x - offsetX, position.y - offsetY, transform.position.z);
        }
    }

    public void ScaleDownObjAccordingToTarget()
    {
        StartCoroutine(effectManagerInstance.ScaleObject(gameObject, 0.2f, 0.85f, 0.85f));
    }

    public override void OnMouseUp()
    {
        if (!StaticGameValues.CanClickGameOptions)
            return;

        if (!shouldMove)
            return;

        if (optionType != OptionType.DragDrop)
            return;
        StaticGameValues.LastTouchTime = Time.time;

        challengeControllerInstance.SetVariablesBeforeAnswerCheck();

        // collidingObj is the target the option overlaps. If it is set, the controller judges the
        // drop; otherwise the option returns to initialPositionsForopp4[sequanceId].
        if (collidingObj != null)
        {
            controllerInstance.CheckForDDCorrectAnswer(gameObject, collidingObj, sequanceId);
            if (gameObject.GetComponent<UnityEngine.Rendering.SortingGroup>() != null)
                gameObject.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingLayerName = "Foreground_Mid";
        }
        else
        {
            StartCoroutine(controllerInstance.MoveObj(this.gameObject, controllerInstance.initialPositionsForopp4[sequanceId], 0.3f, 1));
            if (gameObject.GetComponent<UnityEngine.Rendering.SortingGroup>() != null)
                gameObject.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingLayerName = "Foreground_Mid";

            StartCoroutine(effectManagerInstance.ScaleObject(gameObject, 0.3f, 1f, 1f));
            // Called by name after 0.3 seconds, matching the move and scale times, so the reset
            // follows the return. Renaming ResetVariable breaks this call without a compile error.
            Invoke("ResetVariable", 0.3f);

            controllerInstance.ResetTrackerDataAfterDraggingFromTarget(sequanceId);
            // Once the tracker is reset, the first child of every target whose tracker slot is
            // empty is hidden, read through the current challenge's first option entry.
            for (int i = 0; i < controllerInstance.opp4Tracker.Count; i++)
            {
                if (controllerInstance.opp4Tracker[i].currentObj == null)
                {
                    controllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[0].TargetObjData[i].TargetObject.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
        }
        shouldMove = false;
    }

    private void ResetVariable()
    {
        controllerInstance.ResetVerablesAfterDragDrop();
    }

    public override void OnMouseUpAsButton()
    {
        StaticGameValues.LastTouchTime = Time.time;

        // This check runs before the clickability guards, so Book_Cover responds whenever the
        // controller allows book interaction, even for a drag-drop option.
        if (this.gameObject.name == "Book_Cover" && controllerInstance.canInteractWithBook)
        {
            controllerInstance.AfterBookInteraction();
        }

        if (!this.gameObject.activeInHierarchy || !StaticGameValues.CanClickGameOptions || optionType == OptionType.DragDrop)
            return;
        // TappedOnce stops an option from being judged twice, and nothing is judged after the
        // challenge is complete.
        if (!challengeControllerInstance.ChallengeInfoHolder[(gameControllerInstance.CurrentChallengeId - 1)].OptionInfoHolder[sequanceId].TappedOnce && !StaticGameValues.IsChallengeCompleted)
        {
            if (effectManagerInstance.IsMouseOverEffect)
                StartCoroutine(VisualEffetManager.MouseOverEffect(this.gameObject));

            challengeControllerInstance.CheckForCorrectAnswer(sequanceId);
        }
    }
}
