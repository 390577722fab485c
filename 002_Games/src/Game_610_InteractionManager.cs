/*
 * Sends a tap on the controller's Monster object to PlayEndGameParticles. Every other object falls
 * through to the base tap handling.
 */
using UnityEngine;

public class Game_610_InteractionManager : InteractionManager
{
    private Game_610_ChallengeController game_610_ChallengeController;

    public override void Awake()
    {
        base.Awake();
        game_610_ChallengeController = FindObjectOfType<Game_610_ChallengeController>();
    }

    public override void OnMouseUpAsButton()
    {
        if (gameObject == game_610_ChallengeController.Monster)
        {
            game_610_ChallengeController.PlayEndGameParticles();
        }
        else
        {
            base.OnMouseUpAsButton();
        }
    }
}
