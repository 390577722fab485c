// Stands in for UnityEngine.Playables.PlayableDirector: a clock that advances while playing, with signal markers laid out by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public class PlayableDirector : Behaviour
    {
        readonly List<(double time, Action call)> signals = new List<(double, Action)>();
        double now, explicitDuration = -1;
        bool inclusive = true; // the first advance after a jump (or from the start) also fires a marker at its start time
        int jumps;

        public PlayState state { get; private set; } = PlayState.Paused;
        /// <summary>Setting the time is a jump: markers in between do not fire.</summary>
        public double time
        {
            get => now;
            set
            {
                StandIn.Host.Notice($"timeline {now:0.0} s -> {value:0.0} s");
                now = value;
                inclusive = true;
                jumps++;
            }
        }
        /// <summary>As set; until set, the latest marker's time.</summary>
        public double duration
        {
            get => explicitDuration >= 0 ? explicitDuration : signals.Count == 0 ? 0 : signals.Max(s => s.time);
            set => explicitDuration = value;
        }

        public void Play() => state = PlayState.Playing;
        public void Resume() => state = PlayState.Playing;
        public void Pause() => state = PlayState.Paused;
        public void Stop()
        {
            state = PlayState.Paused;
            time = 0;
        }

        /// <summary>Nothing to evaluate here: no tracks, markers fire only while playing.</summary>
        public void Evaluate() { }

        /// <summary>Host side: a signal marker at time that makes call when the playing time passes it.</summary>
        public void AddSignal(double time, Action call) => signals.Add((time, call));
        public void ClearSignals() => signals.Clear();

        // Markers with from < t <= to fire in time order; a jump made by a marker's call ends this advance.
        internal void Advance(double deltaTime)
        {
            if (state != PlayState.Playing)
                return;
            double from = now, end = duration, to = Math.Min(now + deltaTime, end);
            bool fromInclusive = inclusive;
            inclusive = false;
            now = to;
            int jumpsBefore = jumps;
            foreach (var s in signals.Where(s => (fromInclusive ? s.time >= from - 1e-9 : s.time > from + 1e-9) && s.time <= to + 1e-9).OrderBy(s => s.time).ToArray())
            {
                try
                {
                    s.call();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
                if (jumps != jumpsBefore)
                    return;
            }
            if (now >= end)
                state = PlayState.Paused;
        }
    }
}
