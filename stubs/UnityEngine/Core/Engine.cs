// Stand-in for Unity's native runtime: scenes, object lifecycle, destroy and the player loop, headless (no rendering, physics or sound).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal enum SceneKind { Scene, DontDestroyOnLoad, Templates }

    internal sealed class SceneData
    {
        internal readonly List<GameObject> Roots = new List<GameObject>();
        internal readonly SceneKind Kind;
        internal readonly string Name;
        internal readonly int BuildIndex;

        internal SceneData(SceneKind kind, string name, int buildIndex) { Kind = kind; Name = name; BuildIndex = buildIndex; }
    }

    internal static class Engine
    {
        internal static SceneData s_Active = new SceneData(SceneKind.Scene, "", -1);
        internal static SceneData s_DontDestroy = new SceneData(SceneKind.DontDestroyOnLoad, "DontDestroyOnLoad", -1);
        internal static SceneData s_Templates = new SceneData(SceneKind.Templates, "", -1);
        internal static SceneData s_Building;
        internal static readonly List<(string Name, Action Build)> s_SceneList = new List<(string, Action)>();
        internal static int s_PendingLoad = -1;
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Exception> s_Errors = new List<Exception>();
        static readonly List<(Object Target, double Due)> s_Destroys = new List<(Object, double)>();
        internal static RuntimePlatform s_Platform = RuntimePlatform.WindowsPlayer;
        internal static GameObject s_PointerOver;
        internal static bool s_InFrame;

        // ---- logging ----

        internal static void LogException(Exception ex)
        {
            s_Errors.Add(ex);
            Console.Error.WriteLine(ex.GetType().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace);
        }

        internal static void LogError(string message) => Console.Error.WriteLine(message);

        // ---- scenes and roots ----

        internal static SceneData CurrentScene => s_Building ?? s_Active;

        internal static SceneData SceneOf(GameObject go) => go.transform.root.m_GameObject.m_RootScene;

        internal static void AddRoot(GameObject go, SceneData scene)
        {
            go.m_RootScene = scene;
            scene.Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            go.m_RootScene?.Roots.Remove(go);
            go.m_RootScene = null;
        }

        internal static List<GameObject> ActiveRoots()
        {
            var list = new List<GameObject>(s_Active.Roots);
            list.AddRange(s_DontDestroy.Roots);
            return list;
        }

        internal static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.m_Children) Collect(child.m_GameObject, into);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
            if (go == null || !go.IsAlive) return;
            GameObject root = go.transform.root.m_GameObject;
            if (root.m_RootScene == null || root.m_RootScene.Kind != SceneKind.Scene) return;
            RemoveRoot(root);
            AddRoot(root, s_DontDestroy);
        }

        static bool IsSuppressed(GameObject go) => s_Building != null && SceneOf(go) == s_Building;

        // ---- components and lifecycle ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: '" + type + "' is not a concrete Component type.");
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            // [RequireComponent] is not followed here. Unity also adds the components a type
            // requires, while this stub adds only the one asked for.
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            Cloner.FillSerializedDefaults(c);
            go.m_Components.Add(c);
            if (c is MonoBehaviour mb)
            {
                s_Behaviours.Add(mb);
                Reconcile(mb);
            }
            return c;
        }

        // Brings one behaviour in line with its object: Awake on first activation, then OnEnable/OnDisable
        // as isActiveAndEnabled changes; an inactive object's coroutines die.
        internal static void Reconcile(MonoBehaviour mb)
        {
            if (!mb.IsAlive) return;
            GameObject go = mb.m_GameObject;
            if (!mb.m_Awoken && go.activeInHierarchy && !IsSuppressed(go))
            {
                mb.m_Awoken = true;
                Messages.Send(mb, "Awake");
                if (!mb.IsAlive) return;
            }
            bool active = go.activeInHierarchy;
            bool want = mb.m_Awoken && mb.m_Enabled && active;
            if (want && !mb.m_EnableSent)
            {
                mb.m_EnableSent = true;
                Messages.Send(mb, "OnEnable");
            }
            else if (!want && mb.m_EnableSent)
            {
                mb.m_EnableSent = false;
                Messages.Send(mb, "OnDisable");
            }
            if (!active) Scheduler.StopAll(mb);
        }

        internal static void ReconcileTree(GameObject root)
        {
            var gos = new List<GameObject>();
            Collect(root, gos);
            foreach (GameObject go in gos)
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb) Reconcile(mb);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            s_Destroys.Add((obj, Time.s_Time + Math.Max(0f, t)));
        }

        static void RunDestroys()
        {
            for (int guard = 0; guard < 64 && s_Destroys.Count > 0; guard++)
            {
                double now = Time.s_Time;
                var due = new List<Object>();
                s_Destroys.RemoveAll(d =>
                {
                    if (d.Target.m_Destroyed) return true;
                    if (now < d.Due - Scheduler.Eps) return false;
                    due.Add(d.Target);
                    return true;
                });
                if (due.Count == 0) break;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed || obj.m_Dying) return;
            switch (obj)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform t:
                    LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
                    break;
                case Component c: DestroyComponent(c); break;
                default: obj.m_Destroyed = true; break;
            }
        }

        static void DestroyGameObject(GameObject root)
        {
            var gos = new List<GameObject>();
            Collect(root, gos);
            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in gos)
            {
                go.m_Dying = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Dying = true;
                    if (c is MonoBehaviour mb) behaviours.Add(mb);
                }
            }
            foreach (MonoBehaviour mb in behaviours)
                if (mb.m_EnableSent)
                {
                    mb.m_EnableSent = false;
                    Messages.Send(mb, "OnDisable");
                }
            Scheduler.KillOwners(new HashSet<MonoBehaviour>(behaviours));
            foreach (MonoBehaviour mb in behaviours)
                if (mb.m_Awoken) Messages.Send(mb, "OnDestroy");
            foreach (GameObject go in gos)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            root.transform.Detach();
            if (behaviours.Count > 0) s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        static void DestroyComponent(Component c)
        {
            c.m_Dying = true;
            if (c is MonoBehaviour mb)
            {
                if (mb.m_EnableSent)
                {
                    mb.m_EnableSent = false;
                    Messages.Send(mb, "OnDisable");
                }
                Scheduler.StopAll(mb);
                if (mb.m_Awoken) Messages.Send(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        // ---- lookups ----

        internal static Object[] FindObjectsOfType(Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (!typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("FindObjectsOfType: " + type + " is not a UnityEngine.Object type.");
            var found = new List<Object>();
            foreach (GameObject root in ActiveRoots()) CollectOfType(root, type, found);
            Array array = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
            return (Object[])array;
        }

        static void CollectOfType(GameObject go, Type type, List<Object> found)
        {
            if (!go.m_ActiveSelf || go.m_Dying || go.m_Destroyed) return;
            if (type.IsInstanceOfType(go)) found.Add(go);
            foreach (Component c in go.m_Components)
                if (type.IsInstanceOfType(c)) found.Add(c);
            foreach (Transform child in go.transform.m_Children) CollectOfType(child.m_GameObject, type, found);
        }

        internal static GameObject FindGameObject(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') >= 0)
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? "" : path.Substring(slash + 1);
                foreach (GameObject root in ActiveRoots())
                {
                    if (root.name != first || !root.activeInHierarchy) continue;
                    if (rest.Length == 0) return root;
                    Transform t = root.transform.Find(rest);
                    if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
                }
                return null;
            }
            return FindFirst(go => go.name == name ? go : null);
        }

        internal static T FindFirst<T>(Func<GameObject, T> pick) where T : class
        {
            foreach (GameObject root in ActiveRoots())
            {
                T found = FindFirst(root, pick);
                if (found != null) return found;
            }
            return null;
        }

        static T FindFirst<T>(GameObject go, Func<GameObject, T> pick) where T : class
        {
            if (!go.m_ActiveSelf || go.m_Dying || go.m_Destroyed) return null;
            T found = pick(go);
            if (found != null) return found;
            foreach (Transform child in go.transform.m_Children)
            {
                found = FindFirst(child.m_GameObject, pick);
                if (found != null) return found;
            }
            return null;
        }

        // ---- scene loading ----

        internal static int SceneIndex(string name) => s_SceneList.FindIndex(s => s.Name == name);

        internal static void LoadNow(int index, bool sendLevelLoaded)
        {
            (string name, Action build) = s_SceneList[index];
            for (int pass = 0; pass < 4 && s_Active.Roots.Count > 0; pass++)   // also what OnDisable/OnDestroy create meanwhile
                foreach (GameObject root in s_Active.Roots.ToArray()) DestroyNow(root);
            var scene = new SceneData(SceneKind.Scene, name, index);
            s_Active = scene;
            s_Building = scene;
            try { build?.Invoke(); }
            catch (Exception ex) { LogException(ex); }
            finally { s_Building = null; }
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.IsAlive && IsLoaded(SceneOf(mb.m_GameObject), scene)) Reconcile(mb);
            if (sendLevelLoaded) Broadcast("OnLevelWasLoaded", new object[] { index });
        }

        static bool IsLoaded(SceneData s, SceneData active) => s == active || s == s_DontDestroy;

        // ---- the player loop ----

        internal static void Frame()
        {
            s_InFrame = true;
            try { RunFrame(); }
            finally { s_InFrame = false; }
            PlayerPrefs.Flush();
        }

        static void RunFrame()
        {
            Input.BeginFrame();
            RunStarts();
            // FixedUpdate runs exactly once per frame in this stub. Unity runs it zero or more
            // times a frame, as the fixed timestep requires.
            RunMessage("FixedUpdate");
            RunMessage("Update");
            Scheduler.RunInvokes();
            Scheduler.RunResumes();
            RunMessage("LateUpdate");
            Scheduler.RunEndOfFrame();
            RunDestroys();
            if (s_PendingLoad >= 0)
            {
                int index = s_PendingLoad;
                s_PendingLoad = -1;
                LoadNow(index, true);
            }
            Time.Advance();
            Input.EndFrame();
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                var batch = new List<MonoBehaviour>();
                foreach (MonoBehaviour mb in s_Behaviours)
                    if (!mb.m_Started && mb.m_Awoken && mb.isActiveAndEnabled) batch.Add(mb);
                if (batch.Count == 0) return;
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.m_Started || !mb.isActiveAndEnabled) continue;
                    mb.m_Started = true;
                    Messages.SendMaybeCoroutine(mb, "Start");
                }
            }
        }

        static void RunMessage(string name)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started || !mb.isActiveAndEnabled) continue;
                Messages.Send(mb, name);
            }
        }

        internal static void Broadcast(string message, object[] args)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.isActiveAndEnabled && IsLoaded(SceneOf(mb.m_GameObject), s_Active))
                    Messages.SendMaybeCoroutine(mb, message, args);
        }

        // A message sent to every behaviour on one active object, enabled or not (like OnMouseUp).
        internal static void SendToObject(GameObject go, string message)
        {
            if ((object)go == null || !go.IsAlive || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.IsAlive) Messages.SendMaybeCoroutine(mb, message);
        }

        // ---- reset (tests) ----

        internal static void Reset()
        {
            PlayerPrefs.Flush();
            for (int pass = 0; pass < 4; pass++)
            {
                var roots = ActiveRoots();
                roots.AddRange(s_Templates.Roots);
                if (roots.Count == 0) break;
                foreach (GameObject root in roots) DestroyNow(root);
            }
            foreach (MonoBehaviour mb in s_Behaviours) mb.m_Destroyed = true;
            s_Behaviours.Clear();
            s_Destroys.Clear();
            Scheduler.Clear();
            s_SceneList.Clear();
            s_PendingLoad = -1;
            s_Building = null;
            s_Active = new SceneData(SceneKind.Scene, "", -1);
            s_DontDestroy = new SceneData(SceneKind.DontDestroyOnLoad, "DontDestroyOnLoad", -1);
            s_Templates = new SceneData(SceneKind.Templates, "", -1);
            s_PointerOver = null;
            s_Platform = RuntimePlatform.WindowsPlayer;
            Input.Reset();
            Time.Reset();
            Application.s_TargetFrameRate = -1;
            MalbersAnimations.Selector.SelectorUI.Selected = false;
            s_Errors.Clear();
        }
    }
}
