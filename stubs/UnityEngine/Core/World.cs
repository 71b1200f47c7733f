// Stand-in for the Unity engine (UnityEngine): the world of live objects, their messages in the engine's order, destruction and the frame loop. Written from what the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class World
    {
        internal class Invoked { internal MonoBehaviour mb; internal string method; internal float at, repeat; }

        /// <summary>Root objects of the scene (and DontDestroyOnLoad ones) in hierarchy order.</summary>
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> prefabs = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invoked> invokes = new List<Invoked>();
        /// <summary>While above zero (a scene builder runs, a clone is assembled) no message is sent.</summary>
        internal static int building, silent;
        internal static readonly List<GameObject> built = new List<GameObject>();
        internal static bool inFrame;

        internal static void Created(GameObject go)
        {
            roots.Add(go);
            if (building > 0) built.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            Refresh(c.gameObject, false);
        }

        /// <summary>Live scene objects (not prefabs), in hierarchy order, inactive ones too.</summary>
        internal static IEnumerable<GameObject> AllLive()
        {
            var list = new List<GameObject>();
            foreach (GameObject r in roots.ToArray()) Walk(r, list);
            return list;
        }
        static void Walk(GameObject go, List<GameObject> list)
        {
            if (go.destroyed) return;
            list.Add(go);
            foreach (Transform c in go.tr.children) Walk(c.gameObject, list);
        }

        /// <summary>Brings the behaviours of the object (and, if deep, of its children) in line with whether they are active:
        /// Awake the first time the object is active, then OnEnable / OnDisable as they turn on and off.</summary>
        internal static void Refresh(GameObject go, bool deep)
        {
            if (building > 0 || silent > 0 || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is ParticleSystem ps) ps.Activated(go.activeInHierarchy);
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (!mb.awoken && go.activeInHierarchy)
                {
                    mb.awoken = true;
                    Messages.Send(mb, "Awake");
                }
                bool on = mb.awoken && mb.enabled && go.activeInHierarchy && !mb.destroyed;
                if (on && !mb.enableSent) { mb.enableSent = true; Messages.Send(mb, "OnEnable"); }
                else if (!on && mb.enableSent) { mb.enableSent = false; Messages.Send(mb, "OnDisable"); }
                if (!go.activeInHierarchy) Coroutines.Stop(mb);
            }
            if (deep) foreach (Transform child in go.tr.children.ToArray()) Refresh(child.gameObject, true);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                Teardown(go);
                go.tr.Detach();
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                Kill(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void Teardown(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Kill(c);
            foreach (Transform child in go.tr.children.ToArray()) Teardown(child.gameObject);
            go.destroyed = true;
        }
        static void Kill(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.enableSent) { mb.enableSent = false; Messages.Send(mb, "OnDisable"); }
                if (mb.awoken) Messages.Send(mb, "OnDestroy");
                Coroutines.Stop(mb);
                invokes.RemoveAll(i => i.mb == (object)mb);
            }
            c.destroyed = true;
        }

        static void StartPending()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started || mb.destroyed || !mb.awoken || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                if (Messages.Send(mb, "Start") is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
            }
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Messages.Send(mb, message);
        }

        /// <summary>One frame, in the engine's order.</summary>
        internal static void Frame(float frameTime)
        {
            inFrame = true;
            try
            {
                Time.Advance(frameTime);
                Input.BeginFrame();
                StartPending();
                // Unlike Unity, which caps a frame's time at Time.maximumDeltaTime, this runs
                // every fixed step that fits in the frame. For example, a 0.1 s frame with the
                // default 0.02 s step runs five FixedUpdate and physics steps.
                while (Time.NextFixedStep())
                {
                    Time.inFixed = true;
                    try
                    {
                        SendAll("FixedUpdate");
                        Guard(() => Physics2D.Step(Time.fixedDeltaTime));
                    }
                    finally { Time.inFixed = false; }
                }
                Guard(EventSystems.EventSystem.ProcessPointer);
                StartPending();
                SendAll("Update");
                Coroutines.Tick();
                RunInvokes();
                Guard(() => AudioSource.Tick(Time.unscaledDeltaTime));
                Guard(() => Playables.PlayableDirector.Tick(Time.deltaTime));
                SendAll("LateUpdate");
                EndOfFrame();
            }
            finally { inFrame = false; }
            SceneLoading.RunPending();
        }

        /// <summary>An exception in a module's step is logged, as the engine does, and the frame goes on.</summary>
        static void Guard(Action step)
        {
            try { step(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static void RunInvokes()
        {
            foreach (Invoked inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || Time.time < inv.at) continue;
                if (inv.repeat >= 0) inv.at += Math.Max(inv.repeat, 1e-4f);
                else invokes.Remove(inv);
                Messages.Send(inv.mb, inv.method);
            }
        }

        static void EndOfFrame()
        {
            Object[] due = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object obj in due) DestroyNow(obj);
            behaviours.RemoveAll(b => b.destroyed);
        }

        /// <summary>Destroys every scene object (all of them, DontDestroyOnLoad too, when everything is true).</summary>
        internal static void Clear(bool everything)
        {
            foreach (GameObject r in roots.ToArray()) if (everything || !r.dontDestroy) DestroyNow(r);
            if (everything)
            {
                foreach (GameObject p in prefabs) Teardown(p);
                prefabs.Clear();
                roots.Clear();
                behaviours.Clear();
                invokes.Clear();
                Coroutines.all.Clear();
                destroyQueue.Clear();
                built.Clear();
                building = silent = 0;
            }
            behaviours.RemoveAll(b => b.destroyed);
            destroyQueue.RemoveAll(d => !d);
        }
    }
}
