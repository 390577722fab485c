using UnityEngine;

/// <summary>
/// The item of game 629's end sequence, dragged onto its target by pointer, or by keyboard (which
/// moves it itself between OnMouseDown and OnMouseUp). While it is held, the controller's wait
/// for it is cancelled. Dropped on the target it stays there and the wait ends at once, so the
/// end animation follows; dropped elsewhere it goes back to the reset spot and the wait starts
/// over. Once the end animation starts it can no longer be moved.
/// </summary>
public class Game_629_EndSequencePlay : MonoBehaviour
{
    [SerializeField] private GameObject target;
    private Game_629_Challenge_Controller challengeController;
    private Game_629_KeyBoardAccessibilityGeneric keyboardAccessibility;
    private bool isOverTarget;
    private Vector3 offset;

    private void Awake()
    {
        challengeController = FindObjectOfType<Game_629_Challenge_Controller>();
        keyboardAccessibility = FindObjectOfType<Game_629_KeyBoardAccessibilityGeneric>();
    }

    private void OnEnable()
    {
        challengeController.endAnimationOfEndSeqStarts += OnEndAnimationStarts;
    }

    private void OnDisable()
    {
        challengeController.endAnimationOfEndSeqStarts -= OnEndAnimationStarts;
    }

    // isObjectPlaced is false only while the item is held.
    public void OnMouseDown()
    {
        if (!challengeController.isObjectPlaced)
            return;
        StaticGameValues.LastTouchTime = Time.time;
        challengeController.isObjectPlaced = false;
        challengeController.StopTheGiveCoroutine();
        offset = transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    public void OnMouseDrag()
    {
        if (challengeController.isObjectPlaced)
            return;
        StaticGameValues.LastTouchTime = Time.time;
        Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        transform.position = new Vector3(pointer.x + offset.x, pointer.y + offset.y, transform.position.z);
    }

    public void OnMouseUp()
    {
        if (challengeController.isObjectPlaced)
            return;
        StaticGameValues.LastTouchTime = Time.time;
        challengeController.isObjectPlaced = true;
        challengeController.countObjectDrops++;
        if (isOverTarget)
        {
            GetComponent<Collider2D>().enabled = false;
            transform.position = new Vector3(target.transform.position.x, target.transform.position.y, transform.position.z);
            challengeController.rewardController.PlayRewardsWithAsync(transform.position);
            challengeController.isbreakwhileloop = true;
        }
        else
        {
            challengeController.ResetPosition(gameObject);
        }
        // With the break flag set the wait ends at once and the timeline jumps to the end animation.
        challengeController.EndSequenceStart();
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject == target)
            isOverTarget = true;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject == target)
            isOverTarget = false;
    }

    // The end animation starts whether or not the item was placed: a keyboard drag ends with it.
    private void OnEndAnimationStarts()
    {
        GetComponent<Collider2D>().enabled = false;
        challengeController.isObjectPlaced = true;
        if (keyboardAccessibility != null)
            keyboardAccessibility.InitDragFalseSet();
    }
}
