/*
 * Tracks which footballs have played their kick animation. Once every ball is marked played, it
 * jumps the challenge timeline to timeToJump a single time. Start must run before the other
 * members, because it builds the table that they read.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game_560_EndGameSequenceManager : MonoBehaviour
{
    [SerializeField] private AudioClip ballShootAudio;
    [SerializeField] private AudioSource sfxAudioSource;
    [SerializeField] private float timeToJump;
    private Animator animator;
    public Dictionary<string, bool> ballAnims;
    
    [SerializeField] private GameObject[] footBalls;

    /// <summary>
    /// Built in Start with every ball set to false. Adding the same ball twice would make
    /// Dictionary.Add throw.
    /// </summary>
    public Dictionary<GameObject, bool> ballAnimations;

    Game_560_ChallengeController _challengeController;
    
    bool hasPlayed;
    private void Start()
    {
        _challengeController = FindObjectOfType<Game_560_ChallengeController>();
        animator = gameObject.GetComponent<Animator>();
        ballAnimations = new Dictionary<GameObject, bool>();
        foreach (var footBall in footBalls)
        {
            ballAnimations.Add(footBall, false);
        }
    }

    public void PlayUnplayedBallAnimation()
    {
        sfxAudioSource.PlayOneShot(ballShootAudio);

        // Loops over a copy so entries can be written back inside the loop. Each unplayed ball is
        // kicked, its collider is disabled and it is marked played.
        foreach (var ballAnimation in new List<KeyValuePair<GameObject, bool>>(ballAnimations))
        {
            if (!ballAnimation.Value)
            {
                ballAnimation.Key.GetComponent<Game_560_EndGame_Ball_Interaction>().PlayUnplayedKickAnim();
                ballAnimation.Key.GetComponent<Collider2D>().enabled = false;
                ballAnimations[ballAnimation.Key] = true;
            }
        }
    }

    /// <summary>
    /// Returns true for an empty table, so with no footballs Update jumps on its first frame.
    /// </summary>
    private bool AreAllAnimationsPlayed()
    {
        foreach (var ballAnimation in ballAnimations)
        {
            if (!ballAnimation.Value)
            {
                return false;
            }
        }

        return true;
    }

    private void Update()
    {
        // hasPlayed limits the jump to once, even though the check runs every frame.
        if (AreAllAnimationsPlayed() && !hasPlayed)
        {
            
            _challengeController.JumpToSpecificTime(timeToJump);
            hasPlayed = true;
        }
    }

    /// <summary>
    /// Re-enables every ball's collider but leaves the played marks as they are.
    /// </summary>
    public void TurnFootBallCollidersOn()
    {
        foreach (var footBall in footBalls)
        {
            footBall.GetComponent<Collider2D>().enabled = true;
        }
    }
}
