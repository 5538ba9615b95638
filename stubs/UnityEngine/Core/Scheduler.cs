// Stand-in for Unity's coroutine and Invoke scheduling in the headless player loop; no rendering, physics or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal enum WaitKind { None, NextFrame, Seconds, EndOfFrame, Nested, Coroutine }

    internal sealed class Routine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Enumerator;
        internal Routine NestedParent;   // the routine that yielded this IEnumerator
        internal Routine Child;          // the nested IEnumerator this routine waits for
        internal Routine Awaited;        // the Coroutine this routine waits for
        internal List<Routine> Waiters;  // routines waiting for this one's Coroutine
        internal WaitKind Kind;
        internal int YieldFrame;
        internal double ResumeAt;
        internal int Seq;
        internal bool Done;
    }

    internal static class Scheduler
    {
        sealed class InvokeEntry
        {
            internal MonoBehaviour Target;
            internal MethodInfo Method;
            internal double Due;
        }

        internal const double Eps = 1e-5;   // absorbs the float rounding of delays such as 0.1f
        static readonly List<Routine> s_Routines = new List<Routine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

        internal static int PendingInvokes
        {
            get
            {
                int n = 0;
                foreach (InvokeEntry e in s_Invokes) if (e.Target.IsAlive) n++;
                return n;
            }
        }

        internal static void Clear()
        {
            foreach (Routine r in s_Routines) r.Done = true;
            s_Routines.Clear();
            s_Invokes.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Engine.LogError("StartCoroutine: routine is null"); return null; }
            if (!owner.IsAlive) return null;
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Engine.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { Owner = owner, Enumerator = routine };
            var handle = new Coroutine(r);
            s_Routines.Add(r);
            Step(r);
            return handle;
        }

        // Runs a routine until its next wait; nested IEnumerators run at once, finished ones let it continue.
        static void Step(Routine r)
        {
            while (!r.Done)
            {
                object current;
                try
                {
                    if (!r.Enumerator.MoveNext()) { Kill(new List<Routine> { r }); return; }
                    current = r.Enumerator.Current;
                }
                catch (Exception ex)
                {
                    Engine.LogException(ex);
                    Kill(new List<Routine> { r });
                    return;
                }
                if (r.Done) return;
                r.Seq++;
                r.YieldFrame = Engine.s_InFrame ? Time.s_FrameCount : Time.s_FrameCount - 1;   // host code between frames counts as the frame before
                switch (current)
                {
                    case WaitForSeconds w:
                        r.Kind = WaitKind.Seconds;
                        r.ResumeAt = Time.s_Time + w.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        r.Kind = WaitKind.EndOfFrame;
                        return;
                    case Coroutine c:
                        Routine target = c.m_Routine;
                        if (target == null || target.Done) continue;
                        r.Kind = WaitKind.Coroutine;
                        r.Awaited = target;
                        (target.Waiters ??= new List<Routine>()).Add(r);
                        return;
                    case IEnumerator nested:
                        var child = new Routine { Owner = r.Owner, Enumerator = nested, NestedParent = r };
                        s_Routines.Add(child);
                        r.Kind = WaitKind.None;
                        r.Child = child;
                        Step(child);
                        if (r.Done) return;
                        if (child.Done) { r.Child = null; continue; }
                        r.Kind = WaitKind.Nested;
                        return;
                    default:
                        r.Kind = WaitKind.NextFrame;
                        return;
                }
            }
        }

        static void MarkDone(Routine r, List<Routine> killed)
        {
            if (r.Done) return;
            r.Done = true;
            s_Routines.Remove(r);
            killed.Add(r);
            Routine child = r.Child;
            r.Child = null;
            if (child != null) MarkDone(child, killed);
        }

        // A finished, failed or stopped routine lets whoever waits for it continue at once.
        static void ResumeDependents(Routine r)
        {
            Routine p = r.NestedParent;
            if (p != null && !p.Done && p.Kind == WaitKind.Nested && p.Child == r)
            {
                p.Child = null;
                Step(p);
            }
            if (r.Waiters == null) return;
            List<Routine> waiters = r.Waiters;
            r.Waiters = null;
            foreach (Routine w in waiters)
                if (!w.Done && w.Kind == WaitKind.Coroutine && w.Awaited == r)
                {
                    w.Awaited = null;
                    Step(w);
                }
        }

        static void Kill(List<Routine> targets)
        {
            var killed = new List<Routine>();
            foreach (Routine r in targets) MarkDone(r, killed);
            foreach (Routine k in killed) ResumeDependents(k);
        }

        internal static void KillOwners(ICollection<MonoBehaviour> owners)
        {
            if (s_Routines.Count == 0 || owners.Count == 0) return;
            var targets = new List<Routine>();
            foreach (Routine r in s_Routines) if (owners.Contains(r.Owner)) targets.Add(r);
            if (targets.Count > 0) Kill(targets);
        }

        internal static void StopAll(MonoBehaviour owner) => KillOwners(new[] { owner });

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            Routine r = routine?.m_Routine;
            if (r != null && !r.Done && r.Owner == owner) Kill(new List<Routine> { r });
        }

        // Step 5 of the frame: null/other waits from an earlier frame, due WaitForSeconds (not while timeScale is 0).
        internal static void RunResumes()
        {
            int frame = Time.s_FrameCount;
            double now = Time.s_Time;
            bool timeRuns = Time.s_TimeScale != 0f;
            var due = new List<(Routine, int)>();
            foreach (Routine r in s_Routines)
            {
                if (r.Done || r.YieldFrame >= frame) continue;
                if (r.Kind == WaitKind.NextFrame || (r.Kind == WaitKind.Seconds && timeRuns && now >= r.ResumeAt - Eps))
                    due.Add((r, r.Seq));
            }
            foreach ((Routine r, int seq) in due)
                if (!r.Done && r.Seq == seq) Step(r);
        }

        // Step 7 of the frame: WaitForEndOfFrame.
        internal static void RunEndOfFrame()
        {
            var due = new List<(Routine, int)>();
            foreach (Routine r in s_Routines)
                if (!r.Done && r.Kind == WaitKind.EndOfFrame) due.Add((r, r.Seq));
            foreach ((Routine r, int seq) in due)
                if (!r.Done && r.Seq == seq) Step(r);
        }

        internal static void Invoke(MonoBehaviour target, string methodName, float time)
        {
            MethodInfo m = Messages.Find(target.GetType(), methodName, 0);
            if (m == null)
            {
                Engine.LogError("Trying to Invoke method: " + target.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            s_Invokes.Add(new InvokeEntry { Target = target, Method = m, Due = Time.s_Time + Math.Max(0f, time) });
        }

        // Step 4 of the frame: the Invokes whose time has come, earliest first; those of destroyed behaviours are dropped.
        internal static void RunInvokes()
        {
            if (s_Invokes.Count == 0) return;
            double now = Time.s_Time;
            var due = new List<InvokeEntry>();
            s_Invokes.RemoveAll(e =>
            {
                if (!e.Target.IsAlive) return true;
                if (now < e.Due - Eps) return false;
                due.Add(e);
                return true;
            });
            foreach (InvokeEntry e in due.OrderBy(e => e.Due))
                if (e.Target.IsAlive) Messages.Invoke(e.Target, e.Method, null);
        }
    }
}
