/* Stands in for Unity's rendering types. Nothing is drawn here: cameras, renderers, materials,
   textures, meshes, lights, canvases and gizmos hold their fields only. Camera.main is the object
   tagged MainCamera (else a placeholder camera); its screen mapping is the identity. */
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal static Camera mainCamera;

        public static Camera main
        {
            get
            {
                if (mainCamera != null && mainCamera.isActiveAndEnabled && mainCamera.CompareTag("MainCamera"))
                {
                    return mainCamera;
                }
                foreach (GameObject go in PlayerLoop.objects)
                {
                    if (!go.destroyed && go.CompareTag("MainCamera") && go.activeInHierarchy && go.FindComponent(typeof(Camera)) is Camera c && c.enabled)
                    {
                        return mainCamera = c;
                    }
                }
                // Unity's Camera.main gives null when no enabled camera is tagged MainCamera. Here
                // a placeholder camera tagged MainCamera is created and cached instead, so later
                // calls find it.
                GameObject placeholder = Placeholders.Create("Main Camera", null);
                placeholder.tag = "MainCamera";
                return mainCamera = placeholder.AddComponent<Camera>();
            }
        }

        public RenderTexture targetTexture { get; set; }

        /// <summary>
        /// Fixed here for both width and height; in Unity these give the camera's real viewport
        /// size in pixels.
        /// </summary>
        public int pixelWidth
        {
            get { return 1920; }
        }

        public int pixelHeight
        {
            get { return 1080; }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }

        public int sortingOrder { get; set; }
    }

    public class CanvasRenderer : Component
    {
        private float alpha = 1f;

        public void SetAlpha(float alpha)
        {
            this.alpha = alpha;
        }

        public float GetAlpha()
        {
            return alpha;
        }
    }

    public static class RectTransformUtility
    {
        /* Screen and world coincide here, so the point is taken relative to the rect's position. */
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect == null ? screenPoint : (Vector2)rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }

    public class Renderer : Component
    {
        /// <summary>
        /// Unity copies the shared material on the first read of material, so the two differ
        /// afterwards. Here both properties are one field, so a change through material changes the
        /// shared one too.
        /// </summary>
        public Material material { get; set; } = new Material();

        public Material sharedMaterial
        {
            get { return material; }
            set { material = value; }
        }

        public int sortingOrder { get; set; }

        public bool castShadows { get; set; } = true;

        public bool receiveShadows { get; set; } = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        internal Material()
        {
        }

        public void SetTexture(string name, Texture value)
        {
            textures[name] = value;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        private readonly int width;
        private Color[] pixels;

        internal Texture2D() : this(1, 1)
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    block[j * blockWidth + i] = pixels[(y + j) * width + x + i];
                }
            }
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length)
            {
                throw new System.ArgumentException("Array size must be at least width*height");
            }
            pixels = (Color[])colors.Clone();
        }

        public void Apply()
        {
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
        }

        public int antiAliasing { get; set; } = 1;
    }

    /* A blank sprite shows the whole of a 1x1 texture. */
    public class Sprite : Object
    {
        private readonly Texture2D textureField = new Texture2D(1, 1);

        internal Sprite()
        {
        }

        public Rect rect
        {
            get { return new Rect(0f, 0f, 1f, 1f); }
        }

        public Texture2D texture
        {
            get { return textureField; }
        }
    }

    public class Mesh : Object
    {
        /// <summary>
        /// Unity fills this mesh from the combined instances; here the call does nothing and the
        /// mesh stays as it was.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }

        /* No copy is made on read here, so the shared mesh is the same one. */
        public Mesh sharedMesh
        {
            get { return mesh; }
            set { mesh = value; }
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }

        public Matrix4x4 transform { get; set; }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;

        public float intensity { get; set; } = 1f;
    }

    public enum FogMode
    {
        Linear = 1,
        Exponential = 2,
        ExponentialSquared = 3
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; } = Color.gray;

        public static float fogDensity { get; set; } = 0.01f;

        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
    }

    /* Layers have no names here (the project settings that named them are not written). */
    public struct LayerMask
    {
        /// <summary>
        /// Every name gives -1 here, which Unity gives only for a layer name that is not defined.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            return -1;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static Matrix4x4 matrix { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();

        public static void Label(Rect position, string text)
        {
        }
    }

    public class GUISkin : Object
    {
        public GUIStyle label { get; } = new GUIStyle();
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }

        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }
}
