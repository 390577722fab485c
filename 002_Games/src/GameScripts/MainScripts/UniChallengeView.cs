using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The challenge controller's view of its options: shows the options and targets of the current
/// challenge and hides those of the others; an answered option stays shown only if its data says so.
/// </summary>
public class UniChallengeView
{
    private readonly ChallengeController challengeController;
    private readonly GameController gameController;

    public UniChallengeView(ChallengeController challengeController, GameController gameController)
    {
        this.challengeController = challengeController;
        this.gameController = gameController;
    }

    /// <summary>
    /// Objects of the current challenge are shown (an answered option only if it stays visible);
    /// objects of other challenges are hidden unless the current challenge uses them too.
    /// </summary>
    public void UpdateOptionVisibility()
    {
        List<ChallengeInfo> challenges = challengeController.ChallengeInfoHolder;
        int current = gameController.CurrentChallengeId - 1;
        HashSet<GameObject> shown = new HashSet<GameObject>();
        if (current >= 0 && current < challenges.Count)
        {
            foreach (OptionDataContainer option in challenges[current].OptionInfoHolder)
            {
                bool visible = !option.TappedOnce || option.InteractionOptionData.ShouldStayVisible;
                option.InteractionObject.SetActive(visible);
                if (visible)
                    shown.Add(option.InteractionObject);
                foreach (TargetObjData target in option.TargetObjData)
                {
                    target.TargetObject.SetActive(true);
                    shown.Add(target.TargetObject);
                }
            }
        }
        for (int i = 0; i < challenges.Count; i++)
        {
            if (i == current)
                continue;
            foreach (OptionDataContainer option in challenges[i].OptionInfoHolder)
            {
                if (!shown.Contains(option.InteractionObject))
                    option.InteractionObject.SetActive(false);
                foreach (TargetObjData target in option.TargetObjData)
                {
                    if (!shown.Contains(target.TargetObject))
                        target.TargetObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>After an answer the option stays shown or is hidden, as its data says.</summary>
    public void MaintainVisibilityOfOptionsAfterAnswerCheck(int itemSeqId, bool shouldStayVisible)
    {
        challengeController.ChallengeInfoHolder[gameController.CurrentChallengeId - 1].OptionInfoHolder[itemSeqId].InteractionObject.SetActive(shouldStayVisible);
    }
}
