/*
 * Toggles a wiggle on a tapped gem while game options are clickable. The first tap starts the
 * controller's WiggleGems with infiniteLoop true, so the count of 2 never ends it. The next tap
 * stops it and sets the rotation back to identity.
 */
using UnityEngine;

public class Game_610_GemsWiggle : MonoBehaviour
{
    private Game_610_ChallengeController game_610_ChallengeController;
    private bool firstTap;
    private Coroutine wiggleCoroutine;
    private Transform initialTransform; 
    void Start()
    {
        game_610_ChallengeController = FindObjectOfType<Game_610_ChallengeController>();
        firstTap = false;
    }

    public void OnMouseUpAsButton()
    {
        if (StaticGameValues.CanClickGameOptions)
        {
            if (!firstTap)
            {
                wiggleCoroutine = StartCoroutine(game_610_ChallengeController.WiggleGems(gameObject, true, 2));
                firstTap = true;
            }
            else
            {
                StopCoroutine(wiggleCoroutine);
                gameObject.transform.rotation = Quaternion.identity;
                firstTap = false;
            }
        }
    }
    /// <summary>
    /// Lets the controller stop the wiggle from outside. It does nothing when no coroutine is
    /// stored, and clears firstTap so the next tap starts a new wiggle.
    /// </summary>
    public void StopWiggle()
    {
        
        if (wiggleCoroutine != null)
        {
            StopCoroutine(wiggleCoroutine);
            gameObject.transform.rotation = Quaternion.identity;
            wiggleCoroutine = null;
            firstTap = false;
        }
        
    }
}
