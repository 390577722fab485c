/*
 * Moves a fruit straight down during the ending sequence and lets the player tap it to send it to
 * the basket. The controller starts the fall with CallLerping. While the fruit falls, it tracks
 * whether it is inside the camera's vertical view and asks the controller to remove its keyboard
 * highlight once it leaves. A tap while the fall coroutine runs stops the fall and passes the
 * fruit to the controller's MoveFruitToBasket.
 */
using System.Collections;
using UnityEngine;

public class Game_612FruitsMoveDown : MonoBehaviour
{
    bool isMovingDown;
    bool inScreen;

    #region Getter Setter
    public bool IsMovingDown
    {
        get
        {
            return isMovingDown;
        }
        set
        {
            isMovingDown = value;
        }
    }
    public bool InScreen
    {
        get
        {
            return inScreen;
        }
        set
        {
            inScreen = value;
        }
    }

    public Coroutine MovingDown
    {
        get
        {
            return movingDown;
        }
        set
        {
            movingDown = value;
        }
    }
    #endregion
    private Game_612_ChallangeController game_612_ChallangeController;
    float time = 0;
    Vector3 startPosition;
    Vector3 TargetPosition;
    protected float minX;
    protected float maxX;
    protected float minY;
    protected float maxY;
    Coroutine movingDown;
    private void Start()
    {
        SetResolutionToScreenBoundParameters();
        InScreen = false;
        IsMovingDown = false;
        game_612_ChallangeController = FindObjectOfType<Game_612_ChallangeController>();
        startPosition = transform.position;
        // The target keeps the start x and lies 300 world units below the start.
        TargetPosition = new Vector3(startPosition.x, startPosition.y - 300f);
    }

    public void OnMouseDown()
    {
        if (game_612_ChallangeController.StartFruitFalling)
        {
            // The coroutine handle also marks the fruit as still falling. Clearing it means a
            // later tap no longer stops the fall or sends the fruit to the basket.
            if (MovingDown != null)
            {
                StopCoroutine(MovingDown);
                MovingDown = null;
                game_612_ChallangeController.MoveFruitToBasket(gameObject);
            }

            InScreen = false;
        }
    }

    public void CallLerping()
    {
        // The duration is 100 seconds. After 50 seconds the interpolation fraction is 0.5, so the
        // fruit is 150 units below its start.
        MovingDown = StartCoroutine(LerpPosition(TargetPosition, 100f));
    }

    private IEnumerator LerpPosition(Vector3 targetPosition, float duration)
    {
        while (time < duration)
        {
            transform.localPosition = Vector3.Lerp(startPosition, targetPosition, time / duration);
            float yPos = transform.position.y;
            // The bounds are exclusive. A fruit exactly on the top or bottom edge counts as off
            // screen.
            if (yPos < maxY && yPos > minY)
            {
                InScreen = true;
            }
            else
            {
                InScreen = false;
                game_612_ChallangeController.UnHighlightSame(gameObject);
            }
            // time is a field, so it continues from its stored value and does not restart at zero
            // on each call.
            time += Time.deltaTime;
            yield return null;
        }
        transform.position = targetPosition;
    }

    protected virtual void SetResolutionToScreenBoundParameters()
    {
        Camera camera = Camera.main;
        float listener = camera.orthographicSize;
        Vector3 positionOfTheObject = camera.transform.position;

        minY = positionOfTheObject.y - listener;
        maxY = positionOfTheObject.y + listener;
    }
}
