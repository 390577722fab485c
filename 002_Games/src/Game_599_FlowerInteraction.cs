/*
 * Toggles a wiggle on a flower when it is clicked: the first tap starts the effect's coroutine and
 * keeps its handle, and the next tap stops it and restores the rotation. Clicks count only while
 * StaticGameValues.CanClickGameOptions is true, and the challenge controller also resets FirstTap
 * and LastCoroutine and can stop the wiggle itself.
 */
using UnityEngine;

public class Game_599_FlowerInteraction : MonoBehaviour
{
    protected VisualEffetManager effectManagerInstance;
    private bool firstTap;
    private Coroutine lastCoroutine;
    public Coroutine LastCoroutine { get => lastCoroutine; set => lastCoroutine = value; }
    public bool FirstTap { get => firstTap; set => firstTap = value; }

    private void Start()
    {
        effectManagerInstance = FindObjectOfType<VisualEffetManager>();
        firstTap = false;
        LastCoroutine = null;
    }
    public void OnMouseDown()
    {
        if(StaticGameValues.CanClickGameOptions)
        {
            if (!firstTap)
            {
                lastCoroutine = StartCoroutine(effectManagerInstance.WiggleOption(gameObject.transform, 0.4f, 2, true));
                firstTap = true;
            }
            else
            {
                FlowerCoroutineStop();
                // Stopping leaves the flower at whatever angle the wiggle reached, so the rotation
                // is put back to upright.
                gameObject.transform.rotation = Quaternion.identity;
                firstTap = false;
            }
        }
    }
    public void FlowerCoroutineStop()
    {
        // Skips when no wiggle is running, so the controller and a tap can both call this.
        if(LastCoroutine!=null)
        {
            StopCoroutine(LastCoroutine);
            LastCoroutine = null;
        }
        
    }
    public void ResetRotation()
    {
        gameObject.transform.rotation = Quaternion.identity;
    }
}
