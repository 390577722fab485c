/*
 * Pressing plays the hover effect. Releasing plays rewards at this object's position, disables
 * interactionButtonCollider so mouse clicks stop reaching it, and jumps the challenge timeline to
 * skipButtonUpTime.
 */
using UnityEngine;

public class Game_IGN_24099_InteractionManager : InteractionManager
{
    [SerializeField] private Collider2D interactionButtonCollider;
    [SerializeField] private double skipButtonUpTime;

    private RewardController rewardController;

    private void OnEnable()
    {

    }

    public override void Awake()
    {
        base.Awake();
        // A RewardController must exist in the scene, since OnButtonTouched uses it without a null
        // check.
        rewardController = FindObjectOfType<RewardController>();
    }
    public override void OnMouseDown()
    {
        StartCoroutine(VisualEffetManager.MouseOverEffect(gameObject));
    }
    public override void OnMouseUpAsButton()
    {
        OnButtonTouched();
        challengeControllerInstance.JumpToSpecificTime(skipButtonUpTime);
    }
    public void OnButtonTouched()
    {
        rewardController.PlayRewardsWithAsync(gameObject.transform.position);
        interactionButtonCollider.enabled = false;
    }
}
