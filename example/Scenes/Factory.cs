/*
 * Builds scene objects in code for test scenes. Every helper goes through Obj, which creates a
 * named GameObject under an optional parent, then adds one component and sets its fields. Add and
 * At are extension methods that return what they are given, so calls chain, as in Obj("A").At(1,
 * 2).Add<Image>().
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example.Scenes
{
    /// <summary>Small helpers that make scene objects, UI pieces and blank art the way the editor would.</summary>
    static class Factory
    {
        public static Sprite Sprite(string name) => new Sprite(name);

        public static AudioClip Clip(string name, float length = 0.2f) => new AudioClip(name, length);

        public static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            GameObject go = new GameObject(name, parent);
            // A new object starts active, so only the inactive case needs a call.
            if (!active) go.SetActive(false);
            return go;
        }

        public static T Add<T>(this GameObject go) where T : Component => go.AddComponent<T>();

        public static GameObject At(this GameObject go, float x, float y)
        {
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        public static Image Image(string name, Transform parent, bool active = true, float alpha = 1f)
        {
            Image image = Obj(name, parent, active).Add<Image>();
            // White tinted by alpha: alpha 0 gives an image that exists and is active but shows
            // nothing.
            image.color = new Color(1, 1, 1, alpha);
            return image;
        }

        public static Text Text(string name, Transform parent, string text = "", float alpha = 1f)
        {
            Text t = Obj(name, parent).Add<Text>();
            t.text = text;
            t.color = new Color(1, 1, 1, alpha);
            return t;
        }

        /// <summary>A button with an image; onClick, when given, is wired as the inspector would.</summary>
        public static Button Button(string name, Transform parent, UnityAction onClick = null, bool active = true)
        {
            GameObject go = Obj(name, parent, active);
            go.Add<Image>();
            Button b = go.Add<Button>();
            // Without onClick, the button has no listener at all.
            if (onClick != null) b.onClick.AddPersistentListener(onClick);
            return b;
        }

        /// <summary>
        /// Returns a closure over go and on, and nothing changes until it is invoked, for instance
        /// by a button that was given it as onClick.
        /// </summary>
        public static UnityAction Activate(GameObject go, bool on = true) => () => go.SetActive(on);

        public static List<Vector2> Column(int count, float top, float step)
        {
            var list = new List<Vector2>();
            // Column(3, 100, 40) gives (0,100), (0,60) and (0,20), and count 0 gives an empty
            // list.
            for (int i = 0; i < count; i++) list.Add(new Vector2(0, top - step * i));
            return list;
        }
    }
}
