using UnityEngine;

/// <summary>
/// Tapping a fish wiggles it and plays its voice clip with captions. The wait for an answer
/// pauses meanwhile; the controller restarts it once the clip is over.
/// </summary>
public class Game_630_FishInteraction : MonoBehaviour
{
    private Game_630ChallangeController challengeController;

    private void Start()
    {
        challengeController = FindObjectOfType<Game_630ChallangeController>();
    }

    public void OnMouseUpAsButton()
    {
        if (!StaticGameValues.CanClickGameOptions)
            return;
        StaticGameValues.LastTouchTime = Time.time;
        challengeController.CanStartWaitForAnswer = false;
        challengeController.WiggleOption(gameObject);
        challengeController.FishInteractionDone(gameObject);
    }
}
