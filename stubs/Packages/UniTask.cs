// Stands in for Cysharp's UniTask package: an awaitable UniTask whose Delay completes on game time inside the player loop.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// Only eight of UniTask's timings; the package's own enum also has a Last variant of each of
    /// them.
    /// </summary>
    public enum PlayerLoopTiming
    {
        Initialization, EarlyUpdate, FixedUpdate, PreUpdate, Update, PreLateUpdate, PostLateUpdate, TimeUpdate,
    }

    public readonly struct UniTask
    {
        readonly Task task;
        UniTask(Task task) { this.task = task; }

        public Awaiter GetAwaiter() => new Awaiter(task);

        /// <summary>Completes in the loop's frame where the game time (unscaled with ignoreTimeScale) has passed the delay.</summary>
        public static UniTask Delay(TimeSpan delayTimeSpan, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default)
        {
            var tcs = new TaskCompletionSource<bool>();
            if (cancellationToken.IsCancellationRequested)
                tcs.TrySetCanceled(cancellationToken);
            else
            {
                // The delayTiming argument is ignored here, whereas UniTask itself resumes the
                // continuation at the chosen player-loop timing.
                World.timers.Add(((ignoreTimeScale ? World.unscaledTime : World.time) + delayTimeSpan.TotalSeconds, ignoreTimeScale, World.frame, tcs));
                if (cancellationToken.CanBeCanceled)
                    cancellationToken.Register(() => tcs.TrySetCanceled(cancellationToken));
            }
            return new UniTask(tcs.Task);
        }

        public static UniTask Delay(int millisecondsDelay, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default) =>
            Delay(TimeSpan.FromMilliseconds(millisecondsDelay), ignoreTimeScale, delayTiming, cancellationToken);

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly Task task;
            internal Awaiter(Task task) { this.task = task; }
            public bool IsCompleted => task == null || task.IsCompleted;
            public void GetResult() => task?.GetAwaiter().GetResult();
            public void OnCompleted(Action continuation) => task.GetAwaiter().OnCompleted(continuation);
            public void UnsafeOnCompleted(Action continuation) => task.GetAwaiter().UnsafeOnCompleted(continuation);
        }
    }
}
