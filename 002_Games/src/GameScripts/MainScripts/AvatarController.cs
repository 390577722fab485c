using UnityEngine;

/// <summary>
/// The child's avatar: plays its animations (celebration...) and reacts to a tap.
/// </summary>
public class AvatarController : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private string tapAnimation = "tap";

    private void Awake()
    {
        if (animator == null)
            animator = GetComponent<Animator>();
    }

    public void PlayAnimation(string animationName)
    {
        animator.SetTrigger(animationName);
    }

    public void OnMouseDown()
    {
        StaticGameValues.LastTouchTime = Time.time;
        if (StaticGameValues.CanClickGameOptions)
            PlayAnimation(tapAnimation);
    }
}
