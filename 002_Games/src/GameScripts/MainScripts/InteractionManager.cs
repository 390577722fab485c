using UnityEngine;

/// <summary>
/// Input on one challenge option: a tap answers it (option selection), a press, drag and release
/// moves it onto a target (drag-drop). Games use it as it is or override the mouse messages.
/// </summary>
public class InteractionManager : MonoBehaviour
{
    protected GameController gameControllerInstance;
    protected AudioManager audioManagerInstance;
    protected VisualEffetManager effectManagerInstance;
    protected ChallengeController challengeControllerInstance;
    // Pointer-to-centre offset taken on press, so a dragged option does not jump its centre to the pointer.
    protected float offsetX;
    protected float offsetY;
    /// <summary>Index of this option in the challenge's OptionInfoHolder.</summary>
    [SerializeField] protected int sequanceId;
    /// <summary>True from a drag-drop press until its release.</summary>
    protected bool shouldMove;
    /// <summary>The target the option overlaps now; null over nothing.</summary>
    protected GameObject collidingObj;

    public int SequanceId
    {
        get => sequanceId;
        set => sequanceId = value;
    }

    protected VisualEffetManager VisualEffetManager => effectManagerInstance;

    public virtual void Awake()
    {
        challengeControllerInstance = FindObjectOfType<ChallengeController>();
        gameControllerInstance = FindObjectOfType<GameController>();
        effectManagerInstance = FindObjectOfType<VisualEffetManager>();
        audioManagerInstance = FindObjectOfType<AudioManager>();
    }

    /// <summary>
    /// Drag-drop pick-up: the option is lifted to the drag layer, its start transform stored for a
    /// return, and the grab offset kept.
    /// </summary>
    public virtual void OnMouseDown()
    {
        StaticGameValues.LastTouchTime = Time.time;
        if (!StaticGameValues.CanClickGameOptions || gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop)
            return;
        if (!shouldMove)
        {
            shouldMove = true;
            audioManagerInstance.PlayPickUpAndDropAudio(sequanceId);
            challengeControllerInstance.TutHandSwitch(false);
            effectManagerInstance.SetLayerOfOption(gameObject);
            effectManagerInstance.GetTransformValueOfOption(gameObject);
            if (GetComponent<Animator>() != null)
                GetComponent<Animator>().enabled = false;
            Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            offsetX = pointer.x - transform.position.x;
            offsetY = pointer.y - transform.position.y;
        }
    }

    public virtual void OnMouseDrag()
    {
        if (!StaticGameValues.CanClickGameOptions || gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop)
            return;
        if (shouldMove)
        {
            StaticGameValues.LastTouchTime = Time.time;
            Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector3(pointer.x - offsetX, pointer.y - offsetY, transform.position.z);
        }
    }

    /// <summary>
    /// Drop: over a target the controller checks the answer; over nothing the option goes back to
    /// where it was picked up.
    /// </summary>
    public virtual void OnMouseUp()
    {
        if (!StaticGameValues.CanClickGameOptions || !shouldMove || gameControllerInstance.GameData.GameType != GameData.GameCategory.DragDrop)
            return;
        StaticGameValues.LastTouchTime = Time.time;
        challengeControllerInstance.SetVariablesBeforeAnswerCheck();
        if (collidingObj != null)
            challengeControllerInstance.CheckForDDCorrectAnswer(gameObject, collidingObj, sequanceId);
        else
            challengeControllerInstance.MoveObjToAPosition(effectManagerInstance.InitialObjPos, gameObject, true);
        shouldMove = false;
    }

    /// <summary>
    /// Tap on an option-selection option: answered once per challenge, ignored once the challenge
    /// is complete. Drag-drop options are picked by dragging instead.
    /// </summary>
    public virtual void OnMouseUpAsButton()
    {
        StaticGameValues.LastTouchTime = Time.time;
        if (!gameObject.activeInHierarchy || !StaticGameValues.CanClickGameOptions || gameControllerInstance.GameData.GameType == GameData.GameCategory.DragDrop)
            return;
        if (!challengeControllerInstance.ChallengeInfoHolder[gameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[sequanceId].TappedOnce
            && !StaticGameValues.IsChallengeCompleted)
        {
            if (effectManagerInstance.IsMouseOverEffect)
                StartCoroutine(VisualEffetManager.MouseOverEffect(gameObject));
            challengeControllerInstance.CheckForCorrectAnswer(sequanceId);
        }
    }

    // The last target overlapped is where a release drops the option.
    protected virtual void OnTriggerStay2D(Collider2D collision)
    {
        collidingObj = collision.gameObject;
    }

    protected virtual void OnTriggerExit2D(Collider2D collision)
    {
        collidingObj = null;
    }
}
