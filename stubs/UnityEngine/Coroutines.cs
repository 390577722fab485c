// Stands in for Unity's coroutines (StartCoroutine, yield instructions) and MonoBehaviour.Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        enum Wait { NextFrame, Seconds, EndOfFrame, Other }

        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly List<Coroutine> waiters = new List<Coroutine>();
        Wait wait;
        double resumeAt;
        int yieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            root = routine;
            this.methodName = methodName;
            stack.Push(routine);
            running.Add(this);
        }

        // Runs until the next yield; a nested IEnumerator runs to completion first, as in Unity.
        internal void Run()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Finish();
                    return;
                }
                if (done)
                    return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Finish();
                        return;
                    }
                    continue;
                }
                yieldFrame = World.frame;
                switch (top.Current)
                {
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    case Coroutine other:
                        if (other.done)
                            continue;
                        wait = Wait.Other;
                        other.waiters.Add(this);
                        return;
                    case WaitForSeconds w:
                        wait = Wait.Seconds;
                        resumeAt = World.time + w.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        wait = Wait.EndOfFrame;
                        return;
                    // Every other yielded value resumes on the next frame, where Unity waits on
                    // some of them, such as an AsyncOperation, until they finish.
                    default:
                        wait = Wait.NextFrame;
                        return;
                }
            }
        }

        // Finished or stopped: whoever yielded on it goes on, if its own object is still live.
        internal void Finish()
        {
            if (done)
                return;
            done = true;
            running.Remove(this);
            ResumeWaiters();
        }
        internal void ResumeWaiters()
        {
            foreach (var w in waiters.ToArray())
                if (!w.done && w.wait == Wait.Other && !w.owner.destroyed && w.owner.go.activeInHierarchy)
                    w.Run();
        }

        internal static void ResumeFrame()
        {
            foreach (var c in running.ToArray())
                if (!c.done && c.yieldFrame < World.frame
                    && (c.wait == Wait.NextFrame || c.wait == Wait.Seconds && World.time + 1e-6 >= c.resumeAt))
                    c.Run();
        }

        internal static void ResumeEndOfFrame()
        {
            foreach (var c in running.ToArray())
                if (!c.done && c.wait == Wait.EndOfFrame && c.yieldFrame <= World.frame)
                    c.Run();
        }
    }

    public partial class MonoBehaviour
    {
        /// <summary>Runs synchronously to the first yield; refused (logged, null) when the object is inactive, as in Unity.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            // A name with no parameterless instance method leaves m null, so the call throws,
            // where Unity logs that the coroutine couldn't be started.
            return Begin((IEnumerator)m.Invoke(this, null), methodName);
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, methodName);
            c.Run();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.owner, this))
                routine.Finish();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in Coroutine.running.ToArray())
                if (ReferenceEquals(c.owner, this) && c.root == routine)
                    c.Finish();
        }

        // As in Unity: stops only coroutines started with StartCoroutine(string).
        public void StopCoroutine(string methodName)
        {
            foreach (var c in Coroutine.running.ToArray())
                if (ReferenceEquals(c.owner, this) && c.methodName == methodName)
                    c.Finish();
        }

        public void StopAllCoroutines()
        {
            var mine = Coroutine.running.FindAll(c => ReferenceEquals(c.owner, this));
            foreach (var c in mine)
            {
                c.done = true; // all at once, so none of them resumes another of this behaviour's
                Coroutine.running.Remove(c);
            }
            foreach (var c in mine)
                c.ResumeWaiters();
        }

        /// <summary>Calls the named method after time seconds of game time.</summary>
        public void Invoke(string methodName, float time) => World.invokes.Add((this, methodName, World.time + time, World.frame));
    }
}
