// Stand-in for the Unity engine (not Unity's code): scripts, coroutines and invokes.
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

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal float resumeAt;
        internal int resumeFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<Invocation> invocations = new List<Invocation>();

        internal sealed class Invocation
        {
            public string method;
            public float due;
            public float rate;
        }

        public static void print(object message) { Debug.Log(message); }

        /// <summary>Runs the routine up to its first yield now; the engine resumes it each frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Messages.Find(GetType(), methodName);
            if (m == null) throw new MissingMethodException(GetType().Name, methodName);
            return StartCoroutine((IEnumerator)Messages.Call(this, m, null));
        }

        internal void Advance(Coroutine co)
        {
            if (!co.routine.MoveNext()) { co.done = true; return; }
            // Nothing resumes in the frame it yielded in; a wait also needs the scaled clock to reach it.
            co.resumeFrame = Engine.frameCount + 1;
            co.resumeAt = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : float.MinValue;
        }

        internal void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !IsAlive || !gameObject.activeInHierarchy) continue;
                if (Engine.frameCount >= co.resumeFrame && Time.time + 1e-4f >= co.resumeAt) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal void StopCoroutines() { coroutines.Clear(); }

        public void Invoke(string methodName, float time) { invocations.Add(new Invocation { method = methodName, due = Time.time + time, rate = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { invocations.Add(new Invocation { method = methodName, due = Time.time + time, rate = repeatRate }); }
        public void CancelInvoke() { invocations.Clear(); }
        public void CancelInvoke(string methodName) { invocations.RemoveAll(i => i.method == methodName); }

        internal void RunInvocations()
        {
            foreach (Invocation inv in invocations.ToArray())
            {
                if (!IsAlive || !invocations.Contains(inv) || Time.time + 1e-4f < inv.due) continue;
                // A rate of zero or below makes a single call here, while Unity rejects such a
                // small repeat rate with an exception.
                if (inv.rate > 0) inv.due += inv.rate; else invocations.Remove(inv);
                Messages.CallEvent(this, inv.method);
            }
        }
    }
}
