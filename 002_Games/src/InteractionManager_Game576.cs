/*
 * Treats a press and release on a card less than 0.15 s apart as a tap and asks the game 576
 * controller to jump to the season name for this card's GameObject name.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractionManager_Game576 : InteractionManager
{
   private ChallengeController_Game576 challengeControllerGame576;
    private float buttonPressTime = 0f;
    public override void Awake()
    {
        base.Awake();
        challengeControllerGame576 = FindObjectOfType<ChallengeController_Game576>();
    }

    public override void OnMouseDown()
    {
        buttonPressTime = Time.time;
        base.OnMouseDown();
    }

    public override void OnMouseUpAsButton()
    {
        if (Time.time - buttonPressTime < 0.15f)
        {
            challengeControllerGame576.CallSeasonName(gameObject.name);
        }
    }
}
