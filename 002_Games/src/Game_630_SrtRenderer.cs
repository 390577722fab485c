/*
 * Times captions for clips started from code: RenderSrtFromCode fades captions in, starts them for
 * the clip, replaces any earlier timer and runs TrackTextBasedSubtitleTimeNew. That timer adds
 * frame time while not paused until the clip length is reached or the caption is cancelled.
 * Finishing uncancelled hands control back to gameplay, and a cancel stops the text coroutine.
 */
using System.Collections;
using IgniteAccessibilityOptions.ClosedCaptioning;
using TMPro;
using UnityEngine;

public class Game_630_SrtRenderer : SRTRenderer
{
    private IEnumerator TrackTextBasedSubtitleTimeNew(float duration, float updateElapsedDuration)
    {
        float elapsedDuration = updateElapsedDuration;

        while (elapsedDuration < duration && !_isTextBasedCaptionCancelled)
        {
            if (!_isTextBasedCaptionPaused)
            {
                elapsedDuration += Time.deltaTime;
            }

            // Updated every frame, paused or not, so the current caption time can be read
            // elsewhere.
            _textBasedCurrentDuration = elapsedDuration;
            yield return null;
        }

        if (!_isTextBasedCaptionCancelled)
        {
            Debug.Log("Timer Complete!");
            InterruptCodeGeneratedCcAndContinueGameplay();
        }
        else
        {
            StopCoroutine(textRenderingCoroutine);
        }
    }

    public override void RenderSrtFromCode(SRTParser data, AudioClip audioClip, AudioSource characterAudioSource)
    {
        StartSubtitleFadeIn();
        StartSubtitleCoroutine(data, audioClip, 0 , 0, characterAudioSource);
        // Only one timer runs at a time; the old one is stopped and the count restarts at zero.
        if (codeGeneratedCcTimer != null)
        {
            StopCoroutine(codeGeneratedCcTimer);
            codeGeneratedCcTimer = null;
        }

        _textBasedCurrentDuration = 0;
        codeGeneratedCcTimer = TrackTextBasedSubtitleTimeNew(audioClip.length, _textBasedCurrentDuration);
        StartCoroutine(codeGeneratedCcTimer);
    }

    public void StopCodeGeneratedCcTimerCoroutine()
    {
        StopCoroutine(codeGeneratedCcTimer);
    }
}
