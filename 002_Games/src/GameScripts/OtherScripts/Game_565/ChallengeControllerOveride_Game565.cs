/*
 * Adds option effects around the shared answer handling. A wrong pick wiggles the tapped option,
 * and a right pick scales it to 1.1 and plays rewards at its position before the base handling
 * continues. When a correct answer finishes, every option of the current challenge is set back to
 * scale 1. A skip jumps the timeline to the challenge's skip time and can fade the options out.
 */
using GameScripts.MainScripts.Level;
using System.Linq;
using UnityEngine;

namespace GameScripts.OtherScripts.Game_565
{
    /// <summary>
    /// Child class of ChallengeController inheriting its core properties and methods.
    /// </summary>
    public class ChallengeControllerOveride_Game565 : ChallengeController
    {
        /// <summary>
        /// Assigned in the inspector and used for the reward effect on a correct pick.
        /// </summary>
        [SerializeField]
        RewardController rewardController;

        public override void CheckAnswer_OptionSelection(int itemSeqId, bool tempIsCorrect)
        {
            OptionDataContainer options = challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId];
            if (!tempIsCorrect)
            {
                StartCoroutine(effectManagerInstance.WiggleOption(options.InteractionObject.transform));
            }
            else
            {
                StartCoroutine(effectManagerInstance.ScaleObject(options.InteractionObject, 0.25f, 1.1f, 1.1f));
                rewardController.PlayRewardsWithAsync(options.InteractionObject.gameObject.transform.position);
            }
            // The effects are only started as coroutines, so they run alongside the base handling
            // that follows.
            base.CheckAnswer_OptionSelection(itemSeqId, tempIsCorrect);
        }

        public override void CorrectAnswerFinished()
        {
            foreach (OptionDataContainer item in challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder)
            {
                // Undoes the 1.1 scale set on a correct pick before the base finish logic runs.
                item.InteractionObject.transform.localScale = Vector3.one;
            }
            base.CorrectAnswerFinished();
        }

        public override void PlaySkipAnimation()
        {
            SetVariablesForSkipTime();
            CallOptionVisibilityDelegate();
            JumpToSpecificTime(challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].ChallangeData.ChallangeSkiptTime);

            // The Where test does not look at the item, so either every option fades over 0.35
            // seconds or none does, depending on ShouldAllOptionsFadeInSkip.
            foreach (OptionDataContainer item in challengeInfoHolder[uniGameControllerInstance.CurrentChallengeId - 1].OptionInfoHolder.Where(item => effectManagerInstance.ShouldAllOptionsFadeInSkip))
            {
                FadeOutOptionSprites(item, 0.35f);
            }
        }
    }
}
