/*
 * Handles a click on one object: it seeks the timeline to a timeArray entry, plays a reward at the
 * object and disables its CircleCollider2D so the click fires once.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Cysharp.Threading.Tasks;
using UnityEngine.SceneManagement;
using UnityEngine.AddressableAssets;

public class Game_559_InteractionManager : InteractionManager
{
    public Game_559_ChallengeController game_IGN_24091_ChallengeController;
    /// <summary>
    /// Index into timeArray; it is 0 until IncreaseIndex sets it to 1.
    /// </summary>
    int tempincrese = 0;
    public override void OnMouseUpAsButton()
    {
        
        challengeControllerInstance.JumpToSpecificTime(game_IGN_24091_ChallengeController.timeArray[tempincrese]);
        game_IGN_24091_ChallengeController.rewardController.PlayRewardsWithoutAsync(gameObject.transform.position);
        StartCoroutine(VisualEffetManager.MouseOverEffect(gameObject));
        gameObject.GetComponent<CircleCollider2D>().enabled = false;
    }
    public void IncreaseIndex()
    {
        tempincrese = 1;
    }
}
