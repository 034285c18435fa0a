// Stand-in for the engine's UI: graphics whose meshes are rebuilt at the end of the frame, images,
// texts, buttons, scroll views, mesh effects and the pointer events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke() { foreach (var c in calls.ToList()) c(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IUpdateSelectedHandler
    {
        public virtual void OnPointerClick(PointerEventData eventData) { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnUpdateSelected(BaseEventData eventData) { }
    }
}

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0, uv1;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();
        public int currentVertCount => verts.Count;
        public void Clear() { verts.Clear(); indices.Clear(); }
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) => verts.Add(new UIVertex { position = position, color = color, uv0 = uv0 });
        public void AddTriangle(int a, int b, int c) { indices.Add(a); indices.Add(b); indices.Add(c); }
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(indices.Select(i => verts[i])); }
        public void AddUIVertexTriangleStream(List<UIVertex> stream)
        {
            foreach (var v in stream) { indices.Add(verts.Count); verts.Add(v); }
        }
    }

    public interface IMeshModifier { void ModifyMesh(VertexHelper vh); }

    public class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Material m_Material;
        /// <summary>The last mesh built for this graphic, as a triangle stream, for the host to read.</summary>
        public readonly List<UIVertex> mesh = new List<UIVertex>();
        internal bool dirty = true;
        /// <summary>
        /// Marks the graphic dirty on every set, even to the same colour; Unity's Graphic only
        /// dirties its vertices when the colour changes.
        /// </summary>
        public Color color { get => m_Color; set { m_Color = value; SetAllDirty(); } }
        /// <summary>
        /// With no material set, this creates a UI/Default material and keeps it for this graphic;
        /// Unity's getter returns the shared default material without storing it.
        /// </summary>
        public virtual Material material { get => m_Material ?? (m_Material = new Material(Shader.Find("UI/Default"))); set => m_Material = value; }
        public RectTransform rectTransform => transform as RectTransform;
        public virtual void SetAllDirty() => dirty = true;

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var s = rectTransform != null ? rectTransform.sizeDelta / 2 : Vector2.zero;
            vh.Clear();
            vh.AddVert(new Vector3(-s.x, -s.y), color, new Vector2(0, 0));
            vh.AddVert(new Vector3(-s.x, s.y), color, new Vector2(0, 1));
            vh.AddVert(new Vector3(s.x, s.y), color, new Vector2(1, 1));
            vh.AddVert(new Vector3(s.x, -s.y), color, new Vector2(1, 0));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        /// <summary>Builds the mesh, then lets each mesh effect on the object change it.</summary>
        internal void Rebuild()
        {
            dirty = false;
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (var m in gameObject.components.OfType<IMeshModifier>()) m.ModifyMesh(vh);
            vh.GetUIVertexStream(mesh);
        }
    }
    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        /// <summary>
        /// Only stored: no mesh here reads it, while Unity's Image cuts a Filled image's mesh to
        /// this amount.
        /// </summary>
        public float fillAmount = 1;
        public void SetNativeSize()
        {
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public int fontSize = 14;
        public string text { get => m_Text; set { m_Text = value ?? ""; SetAllDirty(); } }

        /// <summary>One quad for each visible character, left to right.</summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            // Each character gets a fixed square of fontSize, and whitespace only advances x, with
            // no font, wrapping or alignment; Unity's Text builds its glyphs from the font through
            // a text generator.
            vh.Clear();
            float x = 0;
            foreach (var ch in m_Text)
            {
                if (!char.IsWhiteSpace(ch))
                {
                    int i = vh.currentVertCount;
                    vh.AddVert(new Vector3(x, 0), color, new Vector2(0, 0));
                    vh.AddVert(new Vector3(x, fontSize), color, new Vector2(0, 1));
                    vh.AddVert(new Vector3(x + fontSize, fontSize), color, new Vector2(1, 1));
                    vh.AddVert(new Vector3(x + fontSize, 0), color, new Vector2(1, 0));
                    vh.AddTriangle(i, i + 1, i + 2);
                    vh.AddTriangle(i + 2, i + 3, i);
                }
                x += fontSize;
            }
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable) onClick.Invoke();
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition = 1;
    }

    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    /// <summary>
    /// Abstract here with no ModifyMesh, unlike Unity's Shadow, which is a concrete effect that
    /// draws the shadow copy itself.
    /// </summary>
    public abstract class Shadow : BaseMeshEffect
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance = new Vector2(1, -1);
        public bool useGraphicAlpha = true;

        /// <summary>Appends an unshifted copy of each vertex in [start, end) and turns the one in place into
        /// the shadow: moved by x, y and coloured, its alpha scaled by the vertex's own where useGraphicAlpha.</summary>
        protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                var v = verts[i];
                verts.Add(v);
                var c = color;
                if (useGraphicAlpha) c.a = (byte)(c.a * v.color.a / 255);
                v.position = v.position + new Vector3(x, y);
                v.color = c;
                verts[i] = v;
            }
        }
    }
}
