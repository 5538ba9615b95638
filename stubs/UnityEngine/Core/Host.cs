// Stand-in for the Unity player itself: the internal API the start program and tests drive the headless engine with (no rendering, physics or sound).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static class Host
    {
        public static void RegisterScene(string name, Action build) => Engine.s_SceneList.Add((name, build));

        // Loads build index 0 at once: build, then Awake/OnEnable (no OnLevelWasLoaded for the first scene).
        public static void Start()
        {
            if (Engine.s_SceneList.Count == 0) { Engine.LogError("Host.Start: no scene is registered."); return; }
            Engine.s_PendingLoad = -1;
            Engine.LoadNow(0, false);
        }

        // A template root outside any scene: never awakened, updated or found; Instantiate clones it.
        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name, false, true);
            Engine.AddRoot(go, Engine.s_Templates);
            return go;
        }

        public static void Set(object target, string field, object value) => Inspector.Set(target, field, value);

        public static void Frame() => Engine.Frame();

        public static bool SceneLoadPending => Engine.s_PendingLoad >= 0;

        public static int PendingInvokes => Scheduler.PendingInvokes;

        public static IReadOnlyList<GameObject> Roots => Engine.ActiveRoots().AsReadOnly();

        public static void PressKey(KeyCode key) => Input.s_PendingKeys.Add(key);

        public static void SetTouches(params Touch[] touches) => Input.s_PendingTouches = touches == null ? new Touch[0] : (Touch[])touches.Clone();

        public static void PointerEnter(GameObject target)
        {
            GameObject old = Engine.s_PointerOver;
            if ((object)old != null && ReferenceEquals(old, target) && old.IsAlive) return;
            Engine.s_PointerOver = target;
            if ((object)old != null) Engine.SendToObject(old, "OnMouseExit");
            if ((object)target != null) Engine.SendToObject(target, "OnMouseEnter");
        }

        public static void MouseUp(GameObject target)
        {
            Input.s_PendingMouseUp = true;
            if ((object)target != null) Engine.SendToObject(target, "OnMouseUp");
        }

        // The press of a click: Input.GetMouseButtonDown(0) during the next frame and OnMouseDown to target.
        public static void MouseDown(GameObject target)
        {
            Input.s_PendingMouseDown = true;
            if ((object)target != null) Engine.SendToObject(target, "OnMouseDown");
        }

        // Marks a menu panel as full-screen: while shown it catches the pointer, as its background would for Unity's UI raycast.
        public static void Cover(GameObject panel) => panel.m_Covers = true;

        // Whether a shown full-screen panel is drawn over target, that is, comes after it in the hierarchy.
        public static bool Covered(GameObject target)
        {
            var order = new List<GameObject>();
            foreach (GameObject root in Engine.ActiveRoots()) Engine.Collect(root, order);
            int at = order.IndexOf(target);
            return at >= 0 && order.Skip(at + 1).Any(go => go.m_Covers && go.activeInHierarchy);
        }

        public static bool Press(Button button)
        {
            if (button == null || !button.isActiveAndEnabled || !button.interactable || Covered(button.gameObject)) return false;
            try { button.onClick.Invoke(); }
            catch (Exception ex) { Engine.LogException(ex); }
            return true;
        }

        public static void Broadcast(string message, params object[] args) => Engine.Broadcast(message, args);

        public static RuntimePlatform Platform { set => Engine.s_Platform = value; }

        public static void Seed(int seed) => Random.Seed(seed);

        public static string PrefsPath { set => PlayerPrefs.FilePath = value; }

        public static IReadOnlyList<Exception> Errors => Engine.s_Errors.AsReadOnly();

        public static void Quit() => PlayerPrefs.Flush();

        public static void Reset() => Engine.Reset();
    }
}
