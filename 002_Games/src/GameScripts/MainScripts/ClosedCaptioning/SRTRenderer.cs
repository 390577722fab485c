using System.Collections;
using UnityEngine;

namespace IgniteAccessibilityOptions.ClosedCaptioning
{
    /// <summary>
    /// Shows the lines of a caption file in time with its spoken clip. There is no caption box
    /// here, so each line is written to the log as "[CC] text" when it comes up.
    /// </summary>
    public class SRTRenderer : MonoBehaviour
    {
        // Set when a caption is interrupted; callers clear it before starting a new one.
        public bool _isTextBasedCaptionCancelled;
        // Caption time stands still while the game is paused (inactivity or stop button).
        protected bool _isTextBasedCaptionPaused;
        protected float _textBasedCurrentDuration;
        protected Coroutine textRenderingCoroutine;
        protected IEnumerator codeGeneratedCcTimer;

        private bool _isSubtitleShown;
        private string _shownText;

        protected virtual void OnEnable()
        {
            GameInactivityController.gamePauseDelegate += PauseCaption;
            GameInactivityController.gameResumeDelegate += ResumeCaption;
            StopButtonController.stopButtonGamePauseDelegate += PauseCaption;
            StopButtonController.stopButtonGameResumeDelegate += ResumeCaption;
        }

        protected virtual void OnDisable()
        {
            GameInactivityController.gamePauseDelegate -= PauseCaption;
            GameInactivityController.gameResumeDelegate -= ResumeCaption;
            StopButtonController.stopButtonGamePauseDelegate -= PauseCaption;
            StopButtonController.stopButtonGameResumeDelegate -= ResumeCaption;
        }

        private void PauseCaption()
        {
            _isTextBasedCaptionPaused = true;
        }

        private void ResumeCaption()
        {
            _isTextBasedCaptionPaused = false;
        }

        /// <summary>
        /// Shows the caption for a clip the code plays (not the timeline). A null caption, as for a
        /// clip without a caption file, shows nothing.
        /// </summary>
        public virtual void RenderSrtFromCode(SRTParser data, AudioClip audioClip, AudioSource characterAudioSource)
        {
            StartSubtitleFadeIn();
            StartSubtitleCoroutine(data, audioClip, 0, 0, characterAudioSource);
        }

        public void StartSubtitleFadeIn()
        {
            _isSubtitleShown = true;
        }

        public void StartSubtitleFadeOut()
        {
            _isSubtitleShown = false;
            _shownText = null;
        }

        /// <summary>
        /// Plays the caption lines from startTime (seconds into the clip) and line startIndex on.
        /// A new caption replaces the one still running.
        /// </summary>
        public void StartSubtitleCoroutine(SRTParser data, AudioClip audioClip, float startTime, int startIndex, AudioSource characterAudioSource)
        {
            if (textRenderingCoroutine != null)
            {
                StopCoroutine(textRenderingCoroutine);
            }
            _shownText = null;
            textRenderingCoroutine = StartCoroutine(RenderSubtitles(data, startTime, startIndex));
        }

        private IEnumerator RenderSubtitles(SRTParser data, float elapsed, int index)
        {
            if (data == null)
            {
                yield break;
            }
            while (index < data.subtitles.Count)
            {
                SRTSubtitle line = data.subtitles[index];
                if (elapsed >= line.endTime)
                {
                    // The line goes down; the next one waits for its own start.
                    _shownText = null;
                    index++;
                    continue;
                }
                if (elapsed >= line.startTime && _shownText == null && _isSubtitleShown)
                {
                    _shownText = line.text;
                    Debug.Log("[CC] " + line.text);
                }
                yield return null;
                if (!_isTextBasedCaptionPaused)
                {
                    elapsed += Time.deltaTime;
                }
            }
        }

        /// <summary>
        /// Takes the caption down and hands the game back: the background music comes back up
        /// from under the voice and the idle clock restarts, as when a prompt finishes.
        /// </summary>
        public void InterruptCodeGeneratedCcAndContinueGameplay()
        {
            _isTextBasedCaptionCancelled = true;
            if (textRenderingCoroutine != null)
            {
                StopCoroutine(textRenderingCoroutine);
            }
            StartSubtitleFadeOut();
            FindObjectOfType<AudioManager>().ManageBgAudioUp();
            StaticGameValues.LastTouchTime = Time.time;
        }
    }
}
