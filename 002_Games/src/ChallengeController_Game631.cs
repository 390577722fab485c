/*
 * On each option pick, runs the base answer check, then looks up the picked option of the current
 * challenge (ids are 1-based, hence the minus one) and plays the reward at its position when
 * correct, or wiggles it when wrong.
 */
using UnityEngine;

public class ChallengeController_Game631 : ChallengeController
{
    RewardController rewardController;
    public override void Awake()
    {
        base.Awake();
        rewardController = FindObjectOfType<RewardController>();
    }

    public override void CheckForCorrectAnswer(int itemSeqId)
    {
        base.CheckForCorrectAnswer(itemSeqId);
        int tempChallengeId = uniGameControllerInstance.CurrentChallengeId - 1;
        OptionDataContainer optionsDataTemp = challengeInfoHolder[tempChallengeId].OptionInfoHolder[itemSeqId];
        if (optionsDataTemp.InteractionOptionData.IsCorrect)
        {
            rewardController.PlayRewardsWithAsync(optionsDataTemp.InteractionObject.transform.position);
        }
        else
        {
          StartCoroutine(effectManagerInstance.WiggleOption(optionsDataTemp.InteractionObject.transform, 0.4f, 2));
        }

    }
}
