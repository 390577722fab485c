/*
 * Makes an end-game ball kickable by click or keyboard submit. A qualifying click marks the ball
 * in the sequence manager's ballAnimations map and disables its collider. It then plays the kick
 * sound and the avatar celebration, and moves the ball to the target, spawning rewards where it
 * lands. PlayUnplayedKickAnim moves the ball the same way but skips sound, celebration, rewards
 * and the map entry.
 */
using Addressler;
using UnityEngine;
using kids.shared.animations;

public class Game_560_EndGame_Ball_Interaction : InteractionManager
{
    [SerializeField] Transform target = null;
    [SerializeField] private float finalScale = 0.6f;
    TransformAnimation transformAnimation;
    RewardController rewardController;

    [SerializeField] AudioClip ballShootAudio;
    [SerializeField] AudioSource sfxAudioSource;


    Game_560_EndGameSequenceManager _manager;
    Game_560_ChallengeController _challengeController;
    [HideInInspector] public bool isPlayed = false;

    void Start()
    {
        _manager = FindObjectOfType<Game_560_EndGameSequenceManager>();
        transformAnimation = GetComponent<TransformAnimation>();
        rewardController = FindObjectOfType<RewardController>();
        _challengeController = FindObjectOfType<Game_560_ChallengeController>();
    }

    public override void OnMouseUpAsButton()
    {
        // The touch time is refreshed on every click, even when the click is then ignored.
        StaticGameValues.LastTouchTime = Time.time;

        if (gameObject.activeInHierarchy && StaticGameValues.CanClickGameOptions && !(gameControllerInstance.GameData.GameType == GameData.GameCategory.DragDrop))
        {
            Kickball(target.position);
        }
    }

    private void Kickball(Vector3 target)
    {
        // The dictionary indexer adds the ball's entry or overwrites an existing one, flagging it
        // as kicked.
        _manager.ballAnimations[gameObject] = true;
        // With the collider off, later clicks and keyboard submits no longer reach this ball.
        gameObject.GetComponent<Collider2D>().enabled = false;
        sfxAudioSource.PlayOneShot(ballShootAudio);
        _challengeController.PlayAvatarCelebration();
        // The callback receives the animated object, so rewards appear at the ball's final
        // position; no rewards are played when no RewardController was found in Start.
        transformAnimation.MoveTo(target, true,
            (x) =>
            {
                if (rewardController != null)
                {
                    rewardController.PlayRewardsWithAsync(x.transform.position);
                }
            });
    }

    public void PlayUnplayedKickAnim()
    {
        gameObject.GetComponent<Collider2D>().enabled = false;
        transformAnimation.MoveTo(target.position, true);
    }
}
