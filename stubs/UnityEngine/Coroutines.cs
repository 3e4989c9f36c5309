// Stand-in for Unity's coroutine scheduler: Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    /// <summary>
    /// Lacks Unity's completed event and priority; nothing here sets isDone, and its internal
    /// setter leaves that to other code in this assembly.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static List<Coroutine> running = new List<Coroutine>();
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        Coroutine waitingOn;
        readonly List<Coroutine> waiters = new List<Coroutine>();
        int readyFrame;
        bool atEnd;
        double until;
        Func<bool> ready;

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine)
        {
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, routine = routine };
            running.Add(c);
            c.Advance();
            return c;
        }

        internal static void Stop(MonoBehaviour mb, IEnumerator routine)
        {
            foreach (Coroutine c in running) if (c.owner == (object)mb && (routine == null || c.routine == routine)) c.done = true;
        }

        void Advance()
        {
            object y;
            try
            {
                if (!routine.MoveNext()) { Finish(); return; }
                y = routine.Current;
            }
            catch (Exception e) { Engine.LogException(e); Finish(); return; }
            waitingOn = null; ready = null; until = 0; atEnd = false;
            readyFrame = Time.frameCount + 1;
            if (y is WaitForSeconds w) until = Time.now + w.seconds;
            else if (y is WaitForEndOfFrame) { atEnd = true; if (!Engine.inEndPass) readyFrame--; }
            else if (y is CustomYieldInstruction cy) ready = () => !cy.keepWaiting;
            else if (y is AsyncOperation op) ready = () => op.isDone;
            else if (y is IEnumerator e) Wait(Start(owner, e));
            else if (y is Coroutine co) Wait(co);
        }

        void Wait(Coroutine child)
        {
            if (child == null || child.done) return;
            waitingOn = child;
            child.waiters.Add(this);
        }

        void Finish()
        {
            done = true;
            foreach (Coroutine w in waiters) if (!w.done && w.waitingOn == this) { w.waitingOn = null; w.Advance(); }
        }

        internal static void Tick(bool endPass)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (c.atEnd != endPass || Time.frameCount < c.readyFrame || Time.now + 1e-9 < c.until) continue;
                if ((c.waitingOn != null && !c.waitingOn.done) || (c.ready != null && !c.ready())) continue;
                c.Advance();
            }
            running.RemoveAll(c => c.done);
        }
    }
}
