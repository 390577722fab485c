/*
 * Toggles a wiggle on an animal's first child with each tap while game options are clickable, and
 * restores the child's saved rotation when the wiggle stops.
 */
using UnityEngine;

public class Game_613_AnimalInteraction : MonoBehaviour
{
    protected Game_613_ChallangeController challengeControllerInstanceNew;

    bool firstTap;

    Coroutine lastCoroutine;
    Transform initialTransform;
    Quaternion initialRotation;

    /// <summary>
    /// Exposes the running wiggle coroutine to other scripts.
    /// </summary>
    public Coroutine LastCoroutine { get => lastCoroutine; set => lastCoroutine = value; }

    void Start()
    {
        challengeControllerInstanceNew = FindObjectOfType<Game_613_ChallangeController>();
        firstTap = false;
    }

    public void OnMouseUpAsButton()
    {
        if (StaticGameValues.CanClickGameOptions)
        {
            if (!firstTap)
            {
                initialTransform = gameObject.transform.GetChild(0).gameObject.transform;
                // Quaternion is a value type, so this keeps the rotation from before the wiggle
                // while the coroutine turns the child.
                initialRotation = initialTransform.rotation;
                lastCoroutine = StartCoroutine(challengeControllerInstanceNew.WiggleOption(gameObject.transform.GetChild(0).gameObject, true, 2));
                firstTap = true;
            }
            else
            {
                // The second tap stops the stored coroutine and puts the child back, so taps
                // alternate between start and stop.
                StopCoroutine(lastCoroutine);
                gameObject.transform.GetChild(0).gameObject.transform.rotation = initialRotation;

                firstTap = false;
            }
        }
    }
    /// <summary>
    /// Stops any wiggle and resets the toggle. Needs a previous tap, because initialRotation is
    /// only assigned on the first tap.
    /// </summary>
    public void ResetRotation()
    {
        if (LastCoroutine != null)
        {
            StopCoroutine(LastCoroutine);
        }
        firstTap = false;
        gameObject.transform.GetChild(0).gameObject.transform.rotation = initialRotation;
    }
}
