// Stands in for Unity's AudioClip and AudioSource: nothing is heard; playing lasts the clip's length on game time.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>A blank placeholder clip of length 0.</summary>
        public AudioClip() { }
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public float length => frequency == 0 ? 0f : (float)samples / frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        double endTime, oneShotEnd, pausedAt;
        bool playing, paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying => !paused && (playing && (loop || World.time < endTime) || World.time < oneShotEnd);

        public void Play()
        {
            playing = true;
            paused = false;
            NoticeSound(clip);
            endTime = World.time + (clip != null ? clip.length : 0f);
        }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            NoticeSound(clip);
            if (clip != null)
                oneShotEnd = System.Math.Max(oneShotEnd, World.time + clip.length);
        }
        // A sound is named by its clip, or by its source's object where the clip is a blank placeholder.
        void NoticeSound(AudioClip played) => StandIn.Host.Notice("sound " + (string.IsNullOrEmpty(played?.name) ? gameObject.name : played.name));

        public void Stop()
        {
            playing = paused = false;
            oneShotEnd = 0;
        }
        public void Pause()
        {
            if (paused)
                return;
            paused = true;
            pausedAt = World.time;
        }
        public void UnPause()
        {
            if (!paused)
                return;
            paused = false;
            double d = World.time - pausedAt;
            endTime += d;
            if (oneShotEnd > pausedAt)
                oneShotEnd += d;
        }
    }
}
