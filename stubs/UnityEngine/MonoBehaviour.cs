// Stand-in for the Unity engine: MonoBehaviour, coroutines and invokes on simulated time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, enableSent, startQueued;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // There is no check for an inactive GameObject. Unity refuses to start the coroutine
            // there and logs an error, while this stub starts it and runs its first step at once.
            var co = new Coroutine(this, routine);
            Runtime.coroutines.Add(co);
            co.Advance();
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Runtime.Call(this, methodName));
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.finished = true; }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in Runtime.coroutines)
                if (co.owner == this && co.Holds(routine)) co.finished = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in Runtime.coroutines)
                if (co.owner == this) co.finished = true;
        }

        public void Invoke(string methodName, float time) { Runtime.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Runtime.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke() { Runtime.invokes.RemoveAll(i => i.owner == this); }

        public void CancelInvoke(string methodName) { Runtime.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

        public bool IsInvoking(string methodName) { return Runtime.invokes.Exists(i => i.owner == this && i.method == methodName); }

        public bool IsInvoking() { return Runtime.invokes.Exists(i => i.owner == this); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.unscaledTime + time; }
        public override bool keepWaiting { get { return Time.unscaledTime < until; } }
    }

    /// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished;
        internal bool atEndOfFrame;
        int resumeFrame;
        float resumeTime = float.NegativeInfinity;
        Coroutine waitFor;
        CustomYieldInstruction custom;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Holds(IEnumerator routine) { return stack.Contains(routine); }

        /// <summary>True when the coroutine may go on in the frame phase given.</summary>
        internal bool Ready(bool endOfFrame)
        {
            if (finished) return false;
            if (atEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (Time.frameCount < resumeFrame || Time.time < resumeTime) return false;
            if (waitFor != null && !waitFor.finished) return false;
            if (custom != null && custom.keepWaiting) return false;
            return true;
        }

        internal void Advance()
        {
            atEndOfFrame = false;
            waitFor = null;
            custom = null;
            resumeTime = float.NegativeInfinity;
            while (!finished)
            {
                if (stack.Count == 0) { finished = true; return; }
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Runtime.Report(e);
                    finished = true;
                    return;
                }
                if (finished) return;
                if (!more) { stack.Pop(); continue; }
                var y = top.Current;
                resumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w) resumeTime = Time.time + w.seconds;
                else if (y is WaitForEndOfFrame) atEndOfFrame = true;
                else if (y is Coroutine c) waitFor = c;
                else if (y is CustomYieldInstruction ci) custom = ci;
                else if (y is IEnumerator nested) { stack.Push(nested); continue; }
                return;
            }
        }
    }
}
