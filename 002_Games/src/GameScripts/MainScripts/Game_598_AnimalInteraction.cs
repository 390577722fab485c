using UnityEngine;

/// <summary>
/// Tapping an animal toggles its wiggle: the first tap starts a looping wiggle, the next one stops
/// it and stands the animal back up. The controller ends a running wiggle with ResetRotation.
/// </summary>
public class Game_598_AnimalInteraction : MonoBehaviour
{
    protected VisualEffetManager effectManagerInstance;
    private bool firstTap;
    private Coroutine lastCoroutine;
    private Quaternion initialRotation;

    public Coroutine LastCoroutine { get => lastCoroutine; set => lastCoroutine = value; }

    private void Start()
    {
        effectManagerInstance = FindObjectOfType<VisualEffetManager>();
        initialRotation = transform.rotation;
    }

    public void OnMouseDown()
    {
        if (!StaticGameValues.CanClickGameOptions)
            return;
        if (!firstTap)
        {
            lastCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(transform, 0.4f, 2, true));
            firstTap = true;
        }
        else
        {
            ResetRotation();
        }
    }

    /// <summary>Stops the wiggle (it runs on this component) and restores the rotation.</summary>
    public void ResetRotation()
    {
        if (lastCoroutine != null)
        {
            StopCoroutine(lastCoroutine);
            lastCoroutine = null;
        }
        firstTap = false;
        transform.rotation = initialRotation;
    }
}
