// Stand-in for Unity's rendering types (Material, Sprite, Renderer, SpriteRenderer, Camera, Light): values only, no rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [NonSerialized] internal Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        internal Material(string name) { m_Name = name ?? ""; }

        internal Material(Material source)
        {
            m_Name = source.m_Name;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
        }

        internal override Object CloneAsset() => new Material(this);

        /// <summary>
        /// Colors are only stored by name; no shader reads them, and Unity's GetColor has no
        /// counterpart here.
        /// </summary>
        public void SetColor(string name, Color value) => m_Colors[name] = value;
    }

    public sealed class Sprite : Object
    {
        /// <summary>
        /// A sprite here holds only a name, with no texture, rect or pivot as Unity's has.
        /// </summary>
        internal Sprite(string name) { m_Name = name ?? ""; }
    }

    public class Renderer : Component
    {
        internal bool m_Enabled = true;
        internal Material m_Material;
        [NonSerialized] internal bool m_OwnsMaterial;
        internal int m_SortingOrder;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        // Like Unity, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!m_OwnsMaterial)
                {
                    m_Material = m_Material == null ? new Material("Default-Material (Instance)") : new Material(m_Material) { m_Name = m_Material.m_Name + " (Instance)" };
                    m_OwnsMaterial = true;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                m_OwnsMaterial = false;
            }
        }

        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        internal Sprite m_Sprite;
        internal Color m_Color = Color.white;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public sealed class Camera : Behaviour
    {
        // The first enabled Camera on an active object tagged "MainCamera".
        public static Camera main => Engine.FindFirst(go =>
        {
            if (go.m_Tag != "MainCamera") return null;
            foreach (Component c in go.m_Components)
                if (c is Camera cam && cam.m_Enabled && !cam.m_Destroyed) return cam;
            return null;
        });
    }

    public sealed class Light : Behaviour
    {
        internal float m_Range = 10f;

        public float range { get => m_Range; set => m_Range = value; }
    }
}
