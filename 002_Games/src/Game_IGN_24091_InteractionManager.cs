/*
 * Handles a tap on an extra option by jumping the timeline to timeArray[0], or to timeArray[1]
 * once IncreaseIndex has run. It then plays a reward and hover effect at the option and disables
 * its CircleCollider2D so mouse taps no longer reach it.
 */
using UnityEngine;

public class Game_IGN_24091_InteractionManager : InteractionManager
{

    public Game_IGN_24091_ChallengeController game_IGN_24091_ChallengeController;
    int tempincrese = 0;
    public override void OnMouseUpAsButton()
    {
        challengeControllerInstance.JumpToSpecificTime(game_IGN_24091_ChallengeController.timeArray[tempincrese]);
        game_IGN_24091_ChallengeController.rewardController.PlayRewardsWithoutAsync(this.gameObject.transform.position);
        base.StartCoroutine(VisualEffetManager.MouseOverEffect(this.gameObject));
        this.gameObject.GetComponent<CircleCollider2D>().enabled = false;

    }

    public void IncreaseIndex()
    {
        // This sets the index rather than increasing it, so repeated calls keep index 1.
        tempincrese = 1;
    }
}
