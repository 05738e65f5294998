// Stand-in for Unity's player loop (Unity engine, stand-in-only class): runs frames, the physics step, coroutines, invokes, OnGUI, destroys and posted async continuations.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly FrameSyncContext context = new FrameSyncContext();

        internal class PendingInvoke { public MonoBehaviour owner; public MethodInfo method; public float due; public float repeat; }

        public static bool QuitRequested { get; set; }

        static EngineLoop() { InstallContext(); }
        internal static void InstallContext()
        {
            if (SynchronizationContext.Current != context) SynchronizationContext.SetSynchronizationContext(context);
        }

        public static void Run(float seconds, float step = 1f / 60f)
        {
            int n = Math.Max(1, (int)Math.Ceiling(seconds / step - 1e-4));
            for (int i = 0; i < n; i++) Frame(step);
        }

        public static void Frame(float deltaTime)
        {
            InstallContext();
            Time.Advance(deltaTime);
            SceneManager.ProcessPending();

            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.enabledCalled && !mb.started) { mb.started = true; mb.CallMessage("Start"); }

            // FixedUpdate and the physics step run once per frame whenever timeScale is above
            // zero. Unity instead runs them as many times as the fixed timestep fits into the
            // elapsed game time, which can be none or several per frame.
            if (Time.timeScale > 0f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                foreach (var mb in behaviours.ToArray())
                    if (!mb.destroyed && mb.enabledCalled && mb.started) mb.CallMessage("FixedUpdate");
                // Physics advances by the frame's Time.deltaTime here, not by the fixed timestep
                // that Unity's physics step uses.
                Physics2D.Simulate(Time.deltaTime);
                foreach (var c in coroutines.ToArray())
                    if (!c.done && c.waiting is WaitForFixedUpdate && c.lastStepFrame < Time.frameCount) c.Step();
            }

            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.enabledCalled && mb.started) mb.CallMessage("Update");

            RunInvokes();

            foreach (var c in coroutines.ToArray())
                if (c.ReadyInUpdate()) c.Step();

            context.RunPending();

            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.enabledCalled && mb.started) mb.CallMessage("LateUpdate");

            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.enabledCalled && mb.started) mb.CallMessage("OnGUI");

            foreach (var c in coroutines.ToArray())
                if (!c.done && c.waiting is WaitForEndOfFrame) c.Step();

            RunDestroys();
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.due > Time.time || !invokes.Contains(inv)) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat > 0f) inv.due += inv.repeat; else invokes.Remove(inv);
                try { inv.method.Invoke(inv.owner, null); }
                catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex, inv.owner); }
            }
        }

        static void RunDestroys()
        {
            foreach (var d in destroys.ToArray())
            {
                if (d.due > Time.time) continue;
                destroys.Remove(d);
                Object.DestroyNow(d.obj);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            float due = t > 0f ? Time.time + t : float.NegativeInfinity;
            destroys.Add((obj, due));
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            c.Step();
            // as Unity does, a coroutine that ends in its first step hands back no Coroutine
            return c.done ? null : c;
        }

        internal static void StopRoutine(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in coroutines.ToArray())
                if (c.owner == (object)owner && match(c)) c.Finish();
        }

        internal static void StopAllFor(MonoBehaviour owner, bool withInvokes = true)
        {
            foreach (var c in coroutines.ToArray())
                if (c.owner == (object)owner) c.Finish();
            if (withInvokes && owner.destroyed) invokes.RemoveAll(i => i.owner == (object)owner);
        }

        public static void Reset()
        {
            InstallContext();
            Physics2D.Reset();
            foreach (var go in GameObject.all.ToArray())
                if (!go.destroyed && go.transform.parent == null) go.DestroyGameObject();
            foreach (var go in GameObject.all.ToArray()) go.DestroyGameObject();
            GameObject.all.Clear();
            foreach (var so in ScriptableObject.live.ToArray()) so.DestroySO();
            ScriptableObject.live.Clear();
            behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            context.Clear();
            SceneManager.ResetAll();
            Application.ResetEvents();
            Resources.Clear();
            Time.Reset();
            PlayerPrefs.ResetCache();
            QuitRequested = false;
        }

        sealed class FrameSyncContext : SynchronizationContext
        {
            readonly Queue<(SendOrPostCallback cb, object state)> queue = new Queue<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) { lock (queue) queue.Enqueue((d, state)); }
            public override void Send(SendOrPostCallback d, object state) => d(state);
            public override SynchronizationContext CreateCopy() => this;
            internal void Clear() { lock (queue) queue.Clear(); }
            internal void RunPending()
            {
                (SendOrPostCallback cb, object state)[] items;
                lock (queue) { items = queue.ToArray(); queue.Clear(); }
                foreach (var (cb, state) in items)
                {
                    try { cb(state); }
                    catch (Exception ex) { Debug.LogException(ex); }
                }
            }
        }
    }
}
