using UnityEngine;

/// <summary>
/// Background music (lowered while the timeline speaks), answer sounds, pick-up/drop sounds and
/// clips played on demand.
/// </summary>
public class AudioManager : MonoBehaviour
{
    [SerializeField] private AudioSource bgAudioSource;
    [SerializeField] private AudioSource sfxAudioSource;
    [SerializeField] private AudioClip correctAnswerClip;
    [SerializeField] private AudioClip wrongAnswerClip;
    [SerializeField] private AudioClip pickUpAndDropClip;
    /// <summary>Second character voice (with an AudioSource) used for lip-synced clips.</summary>
    [SerializeField] private GameObject altCharacterAudioSource;
    [SerializeField] private float bgVolumeUp = 0.5f;
    [SerializeField] private float bgVolumeDown = 0.1f;

    public GameObject AltCharacterAudioSource => altCharacterAudioSource;

    /// <summary>Plays the correct-answer sound (true) or the wrong-answer sound (false).</summary>
    public void PlaySfxAudios(bool correctAnswerSfxIndex = true)
    {
        sfxAudioSource.PlayOneShot(correctAnswerSfxIndex ? correctAnswerClip : wrongAnswerClip);
    }

    /// <summary>Background music back to full while the game waits for the child.</summary>
    public void ManageBgAudioUp()
    {
        bgAudioSource.volume = bgVolumeUp;
    }

    /// <summary>Background music lowered while the timeline plays voice.</summary>
    public void ManageBgAudioDown()
    {
        bgAudioSource.volume = bgVolumeDown;
    }

    public void PlayAudioClip(AudioClip clip)
    {
        sfxAudioSource.PlayOneShot(clip);
    }

    public void PlayPickUpAndDropAudio(int sequanceId)
    {
        sfxAudioSource.PlayOneShot(pickUpAndDropClip);
    }

    public void PlayAudioClipForLipSync(AudioClip clip)
    {
        AudioSource source = altCharacterAudioSource.GetComponent<AudioSource>();
        source.clip = clip;
        source.Play();
    }
}
