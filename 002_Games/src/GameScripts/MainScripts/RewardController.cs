using System;
using Cysharp.Threading.Tasks;
using UnityEngine;

/// <summary>
/// The reward effect (stars) shown where a correct answer was given.
/// </summary>
public class RewardController : MonoBehaviour
{
    [SerializeField] private GameObject rewardEffect;
    [SerializeField] private float rewardDuration = 1.5f;

    /// <summary>Shows the reward at pos and hides it again after rewardDuration.</summary>
    public async void PlayRewardsWithAsync(Vector3 pos)
    {
        PlayRewardsWithoutAsync(pos);
        await UniTask.Delay(TimeSpan.FromSeconds(rewardDuration));
        rewardEffect.SetActive(false);
    }

    /// <summary>Shows the reward at pos; it stays until the next reward.</summary>
    public void PlayRewardsWithoutAsync(Vector3 pos)
    {
        rewardEffect.transform.position = pos;
        rewardEffect.SetActive(false);
        rewardEffect.SetActive(true);
    }
}
