// Stand-in for Unity's engine (UnityEngine): coroutines and Invoke. A coroutine runs at once up to its first
// yield; `yield return null` resumes next frame, WaitForSeconds in scaled time, WaitForSecondsRealtime in
// unscaled time, WaitForEndOfFrame at the end of this frame, WaitForFixedUpdate at the next fixed step, a nested
// IEnumerator or Coroutine when it has finished. Coroutines of a destroyed or deactivated object stop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal int yieldFrame;
        internal float resumeAt;
        internal bool done;

        internal Coroutine() { }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float waitUntil = -1f;

        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0f) waitUntil = Time.realtimeSinceStartup + waitTime;
                // The wait ends once the clock is within 1e-5 seconds of the end time, whereas
                // Unity's WaitForSecondsRealtime compares the real time with the end time exactly.
                bool wait = Time.realtimeSinceStartup < waitUntil - 1e-5f;
                if (!wait) waitUntil = -1f;
                return wait;
            }
        }
    }
}

namespace UnityEngine.StandIn
{
    public static partial class Engine
    {
        internal enum Phase { FixedUpdate, Update, EndOfFrame }

        static readonly List<Coroutine> coroutines = new List<Coroutine>();

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
        }

        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            var co = new Coroutine { owner = owner };
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Report(new UnityException("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!"));
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.owner.destroyed)
                {
                    co.done = true;
                    break;
                }
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    co.done = true;
                    Report(e);
                    break;
                }
                if (co.done) break;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingOn = y;
                co.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            coroutines.Remove(co);
        }

        static bool Ready(Coroutine co, Phase phase)
        {
            var y = co.waitingOn;
            switch (y)
            {
                case WaitForEndOfFrame _:
                    return phase == Phase.EndOfFrame;
                case WaitForFixedUpdate _:
                    // The coroutine resumes no earlier than the next frame's fixed phase, even
                    // when it yielded during FixedUpdate, whereas Unity resumes it after the
                    // physics of the next fixed step, which can fall in the same frame.
                    return phase == Phase.FixedUpdate && Time.frameCount > co.yieldFrame;
                case WaitForSeconds _:
                    return phase == Phase.Update && Time.time >= co.resumeAt - 1e-5f;
                case Coroutine other:
                    return phase == Phase.Update && other.done;
                case CustomYieldInstruction custom:
                    if (phase != Phase.Update) return false;
                    try { return !custom.keepWaiting; }
                    catch (Exception e)
                    {
                        Report(e);
                        co.done = true;
                        return false;
                    }
                case AsyncOperation op:
                    return phase == Phase.Update && op.isDone;
                default:
                    return phase == Phase.Update && Time.frameCount > co.yieldFrame;
            }
        }

        static void ResumeCoroutines(Phase phase)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    coroutines.Remove(co);
                    continue;
                }
                if (Ready(co, phase)) Step(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.Where(c => c.owner == (object)owner).ToArray())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time });
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.owner.destroyed)
                {
                    invokes.Remove(inv);
                    continue;
                }
                if (inv.at > Time.time + 1e-5f || !inv.owner.gameObject.activeInHierarchy) continue;
                invokes.Remove(inv);
                try { CallByName(inv.owner, inv.method, null); }
                catch (Exception e) { Report(e); }
            }
        }
    }
}
