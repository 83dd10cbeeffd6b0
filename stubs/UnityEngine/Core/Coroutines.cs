// Stands in for Unity's coroutine types (YieldInstruction, WaitForSeconds, WaitForSecondsRealtime, WaitForEndOfFrame,
// CustomYieldInstruction, Coroutine), with the runner and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Unlike Unity's CustomYieldInstruction, this one is not an IEnumerator. The runner therefore
    /// polls keepWaiting itself instead of calling MoveNext.
    /// </summary>
    public abstract class CustomYieldInstruction {
        public abstract bool keepWaiting { get; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction {
        float m_WaitUntil = -1f;
        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting {
            get {
                if (m_WaitUntil < 0f) m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < m_WaitUntil;
                if (!wait) m_WaitUntil = -1f;
                return wait;
            }
        }
    }

    public sealed class Coroutine : YieldInstruction {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Routine, Custom }

        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Wait m_Wait;
        internal float m_Until;
        internal Coroutine m_WaitFor;
        internal CustomYieldInstruction m_Custom;
        internal int m_YieldFrame;

        internal Coroutine() { }
    }

    internal static class CoroutineRunner {
        static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine) {
            if (routine == null) return null;
            if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Stack.Push(routine);
            s_All.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine until its next yield and records what it waits for.
        static void Step(Coroutine co) {
            while (!co.m_Done) {
                if (co.m_Stack.Count == 0) {
                    Finish(co);
                    ResumeWaiters(co);
                    return;
                }
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try {
                    moved = top.MoveNext();
                } catch (Exception e) {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!moved) { co.m_Stack.Pop(); continue; }
                object current = top.Current;
                co.m_YieldFrame = Time.frameCount;
                co.m_WaitFor = null;
                co.m_Custom = null;
                if (current == null) {
                    co.m_Wait = Coroutine.Wait.NextFrame;
                } else if (current is WaitForSeconds) {
                    co.m_Wait = Coroutine.Wait.Seconds;
                    co.m_Until = Time.time + ((WaitForSeconds)current).m_Seconds;
                } else if (current is WaitForEndOfFrame) {
                    co.m_Wait = Coroutine.Wait.EndOfFrame;
                } else if (current is Coroutine) {
                    co.m_Wait = Coroutine.Wait.Routine;
                    co.m_WaitFor = (Coroutine)current;
                } else if (current is CustomYieldInstruction) {
                    // like a nested enumerator: checked at once, then once a frame
                    if (!KeepWaiting((CustomYieldInstruction)current)) continue;
                    co.m_Wait = Coroutine.Wait.Custom;
                    co.m_Custom = (CustomYieldInstruction)current;
                } else if (current is IEnumerator) {
                    co.m_Stack.Push((IEnumerator)current);
                    continue;
                } else {
                    co.m_Wait = Coroutine.Wait.NextFrame;
                }
                return;
            }
        }

        // A coroutine that waits on one that just ended goes on at once.
        static void ResumeWaiters(Coroutine done) {
            foreach (Coroutine co in s_All.ToArray()) {
                if (co.m_Wait == Coroutine.Wait.Routine && ReferenceEquals(co.m_WaitFor, done) && Alive(co)) Step(co);
            }
        }

        static bool KeepWaiting(CustomYieldInstruction instruction) {
            try {
                return instruction.keepWaiting;
            } catch (Exception e) {
                Debug.LogException(e);
                return false;
            }
        }

        static void Finish(Coroutine co) {
            co.m_Done = true;
            co.m_Stack.Clear();
        }

        static bool Alive(Coroutine co) {
            if (co.m_Done) return false;
            if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy) { Finish(co); return false; }
            return true;
        }

        static bool Ready(Coroutine co) {
            switch (co.m_Wait) {
                case Coroutine.Wait.NextFrame:
                    return Time.frameCount > co.m_YieldFrame;
                case Coroutine.Wait.Seconds:
                    return Time.frameCount > co.m_YieldFrame && Time.time >= co.m_Until;
                case Coroutine.Wait.Routine:
                    return Time.frameCount > co.m_YieldFrame && (co.m_WaitFor == null || co.m_WaitFor.m_Done);
                case Coroutine.Wait.Custom:
                    return Time.frameCount > co.m_YieldFrame && !KeepWaiting(co.m_Custom);
                default:
                    return false;
            }
        }

        // After Update: resumes coroutines waiting for a frame, seconds, another coroutine or a custom instruction.
        internal static void RunFrame() {
            foreach (Coroutine co in s_All.ToArray()) {
                if (!Alive(co)) continue;
                if (co.m_Wait == Coroutine.Wait.EndOfFrame) continue;
                if (Ready(co)) Step(co);
            }
            s_All.RemoveAll(co => co.m_Done);
        }

        /// <summary>
        /// Unity resumes WaitForEndOfFrame after rendering. Here these coroutines resume right
        /// after LateUpdate, since the host frame has no render step.
        /// </summary>
        internal static void RunEndOfFrame() {
            foreach (Coroutine co in s_All.ToArray()) {
                if (co.m_Wait == Coroutine.Wait.EndOfFrame && Alive(co)) Step(co);
            }
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine) {
            if (routine != null && ReferenceEquals(routine.m_Owner, owner)) Finish(routine);
        }

        internal static void StopAll(MonoBehaviour owner) {
            foreach (Coroutine co in s_All) {
                if (ReferenceEquals(co.m_Owner, owner)) Finish(co);
            }
        }

        internal static void Clear() {
            foreach (Coroutine co in s_All) Finish(co);
            s_All.Clear();
        }
    }

    // Invoke timers, run after Update in scaled time.
    internal static class InvokeTimers {
        sealed class Entry {
            internal MonoBehaviour owner;
            internal string method;
            internal float time;
            internal bool cancelled;
        }

        static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float delay) {
            if (owner.m_Destroyed) return;
            Entry e = new Entry();
            e.owner = owner;
            e.method = method;
            e.time = Time.time + Mathf.Max(0f, delay);
            s_Entries.Add(e);
        }

        internal static void Cancel(MonoBehaviour owner, string method) {
            foreach (Entry e in s_Entries) {
                if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) e.cancelled = true;
            }
            s_Entries.RemoveAll(e => e.cancelled);
        }

        internal static void Run() {
            foreach (Entry e in s_Entries.ToArray()) {
                if (e.cancelled || e.time > Time.time) continue;
                if (e.owner.m_Destroyed) { e.cancelled = true; continue; }
                e.cancelled = true;
                EngineHost.CallByName(e.owner, e.method);
            }
            s_Entries.RemoveAll(e => e.cancelled);
        }

        internal static void Clear() { s_Entries.Clear(); }
    }
}
