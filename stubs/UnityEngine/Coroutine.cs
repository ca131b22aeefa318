// Stand-in for UnityEngine's coroutines and yield instructions (Unity itself is not here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Yielding this resumes the coroutine in the next frame's update phase, as null does, while
    /// Unity resumes it right after the next fixed-step update.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;
        public bool isDone { get { return m_done; } }
        /// <summary>
        /// Progress is only ever 0 or 1 here, whereas Unity reports fractional progress while
        /// loading.
        /// </summary>
        public float progress { get { return m_done ? 1f : 0f; } }
        public int priority { get; set; }
        /// <summary>
        /// The level loading in EngineHost never reads this, so false does not hold a load back,
        /// unlike Unity, which then stops the load short of activation.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, NextFrame, Seconds, EndOfFrame, WWW, Async, Child }

        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal readonly string m_methodName;
        internal bool m_finished;
        internal bool m_stopped;
        internal Wait m_wait;
        internal int m_yieldFrame;
        internal float m_resumeTime;
        internal int m_endOfFrameFrame;
        internal WWW m_www;
        internal AsyncOperation m_async;
        internal Coroutine m_waitingOn;
        internal readonly List<Coroutine> m_waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_owner = owner;
            m_routine = routine;
            m_methodName = methodName;
        }

        internal bool Done { get { return m_finished || m_stopped; } }

        // Runs the routine up to its next yield (or its end).
        internal void Advance()
        {
            while (true)
            {
                if (Done) return;
                if (Object.IsNullOrDestroyed(m_owner)) { m_stopped = true; return; }
                m_wait = Wait.None;
                bool more;
                try
                {
                    more = m_routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                if (m_stopped) return;
                if (!more) { Finish(); return; }
                object y = m_routine.Current;
                m_yieldFrame = Time.frameCount;
                if (y is IEnumerator)
                {
                    Coroutine child = EngineHost.StartChildCoroutine(m_owner, (IEnumerator)y);
                    if (child.Done) continue;
                    m_wait = Wait.Child;
                    m_waitingOn = child;
                    child.m_waiters.Add(this);
                    return;
                }
                if (y is Coroutine)
                {
                    Coroutine other = (Coroutine)y;
                    if (other.m_finished) continue;
                    m_wait = Wait.Child;
                    m_waitingOn = other;
                    other.m_waiters.Add(this);
                    return;
                }
                if (y is WaitForSeconds)
                {
                    m_wait = Wait.Seconds;
                    m_resumeTime = Time.time + ((WaitForSeconds)y).m_Seconds;
                    return;
                }
                if (y is WaitForEndOfFrame)
                {
                    m_wait = Wait.EndOfFrame;
                    m_endOfFrameFrame = EngineHost.NextEndOfFrame();
                    return;
                }
                if (y is WWW)
                {
                    m_wait = Wait.WWW;
                    m_www = (WWW)y;
                    return;
                }
                if (y is AsyncOperation)
                {
                    m_wait = Wait.Async;
                    m_async = (AsyncOperation)y;
                    return;
                }
                m_wait = Wait.NextFrame;   // null, WaitForFixedUpdate or any other object
                return;
            }
        }

        // Checked in the coroutine phase of each frame.
        internal bool ReadyInUpdatePhase()
        {
            if (Done) return false;
            int frame = Time.frameCount;
            switch (m_wait)
            {
                case Wait.NextFrame: return frame > m_yieldFrame;
                case Wait.Seconds: return frame > m_yieldFrame && Time.time >= m_resumeTime;
                case Wait.WWW: return frame > m_yieldFrame && m_www.isDone;
                case Wait.Async: return frame > m_yieldFrame && m_async.isDone;
                default: return false;
            }
        }

        internal bool ReadyAtEndOfFrame(int frame)
        {
            return !Done && m_wait == Wait.EndOfFrame && m_endOfFrameFrame <= frame;
        }

        void Finish()
        {
            m_finished = true;
            Coroutine[] waiters = m_waiters.ToArray();
            m_waiters.Clear();
            foreach (Coroutine w in waiters)
            {
                if (w.Done || w.m_waitingOn != this) continue;
                w.m_waitingOn = null;
                w.Advance();
            }
        }

        internal void Stop()
        {
            m_stopped = true;
            m_waiters.Clear();
        }
    }
}
