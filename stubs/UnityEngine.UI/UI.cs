/* Stands in for Unity UI (uGUI) components. Nothing is drawn here: the components hold their
   state (text, sprite, colour, values, layout settings) and Button raises onClick when the host
   clicks it (EngineHost.Click). */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;

        public bool raycastTarget { get; set; } = true;

        public Material material { get; set; }

        public RectTransform rectTransform
        {
            get { return gameObject.EnsureRectTransform(); }
        }

        public CanvasRenderer canvasRenderer
        {
            get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); }
        }

        public virtual void SetNativeSize()
        {
        }

        /* Asks the renderer, which draws nothing here, to build the mesh again. */
        public virtual void SetVerticesDirty()
        {
        }

        /* Asked for by the renderer, which draws nothing here. */
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }

        /// <summary>
        /// Stored as given here, while Unity clamps fillAmount to 0..1.
        /// </summary>
        public float fillAmount { get; set; } = 1f;

        public override void SetNativeSize()
        {
            if (sprite != null)
            {
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }

        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";

        public TextAnchor alignment { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// Unlike Unity, where setting the value clamps it to the slider's range and raises
        /// onValueChanged, this stores any number and raises nothing.
        /// </summary>
        public float value { get; set; }
    }

    public class Scrollbar : Selectable
    {
        /// <summary>
        /// Not clamped to 0..1 here, as Unity's Scrollbar value is.
        /// </summary>
        public float value { get; set; }

        public float size { get; set; } = 0.2f;
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();

        protected RectTransform rectTransform
        {
            get { return gameObject.EnsureRectTransform(); }
        }

        public virtual void CalculateLayoutInputHorizontal()
        {
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 spacing { get; set; }

        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);

        /// <summary>
        /// Adds no vertices here, unlike Unity, which adds an offset copy of the mesh tinted with
        /// effectColor.
        /// </summary>
        public override void ModifyMesh(VertexHelper vh)
        {
        }
    }

    public class Outline : Shadow
    {
    }

    /* The vertices of a UI mesh. */
    public class VertexHelper
    {
        private readonly List<UIVertex> vertices = new List<UIVertex>();

        public int currentVertCount
        {
            get { return vertices.Count; }
        }

        public void Clear()
        {
            vertices.Clear();
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = vertices[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            vertices[i] = vertex;
        }
    }
}
