/*
 * Handles a button that, on each release, jumps the challenge timeline to the next time in
 * skipButtonUpTime and plays rewards at the button. It then disables its collider for 2 seconds
 * and re-enables it only while unused times remain.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game_557_InteractionManager : InteractionManager
{
    [SerializeField] private Collider2D interactionButtonCollider;
    
    [SerializeField] private List<double> skipButtonUpTime;

    /// <summary>
    /// Index into skipButtonUpTime; OnButtonTouched advances it after each jump.
    /// </summary>
    private int count;

    private RewardController rewardController;
    
    private void OnEnable()
    {
    }

    public override void Awake()
    {
        base.Awake();
        rewardController = FindObjectOfType<RewardController>();    }


    public override void OnMouseDown()
    {
        StartCoroutine(base.VisualEffetManager.MouseOverEffect(this.gameObject));
    }
    
    public override void OnMouseUpAsButton()
    {
        challengeControllerInstance.JumpToSpecificTime(skipButtonUpTime[count]);
        OnButtonTouched();
    }

    public void OnButtonTouched()
    {
        count++;
        rewardController.PlayRewardsWithAsync(gameObject.transform.position);
        interactionButtonCollider.enabled = false;
        Invoke(nameof(ResetCollider), 2.0f);
    }

    private void ResetCollider()
    {
        if(count < skipButtonUpTime.Count)
        {
            interactionButtonCollider.enabled = true;
        }
    }
}
