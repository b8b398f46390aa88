// Stand-in for FairyGUI (display layer): DisplayObject, Container, GoWrapper, Image, UpdateContext, VertexBuffer and
// ShaderConfig. Nothing is drawn; a display object owns a plain GameObject, made the first time it is asked for.
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// The drawable behind a GObject. Its GameObject is created on first use and destroyed with it.
    /// </summary>
    public class DisplayObject : EventDispatcher
    {
        GameObject _gameObject;
        internal string _name = "DisplayObject";
        internal GObject _owner;

        public Container parent { get; internal set; }

        public Material material { get; set; }

        bool _visible = true;

        /// <summary>
        /// Hiding a display object deactivates its GameObject (a wrapped model stops showing).
        /// </summary>
        public bool visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                gameObject.SetActive(value);
            }
        }

        public GameObject gameObject
        {
            get
            {
                if (_gameObject == null)
                    _gameObject = CreateGameObject();
                return _gameObject;
            }
        }

        public Transform cachedTransform
        {
            get { return gameObject.transform; }
        }

        public int layer
        {
            get { return gameObject.layer; }
            set { SetLayer(gameObject.transform, value); }
        }

        GameObject CreateGameObject()
        {
            return new GameObject(_name);
        }

        internal bool HasGameObject
        {
            get { return _gameObject != null; }
        }

        static void SetLayer(Transform t, int layer)
        {
            t.gameObject.layer = layer;
            for (int i = 0; i < t.childCount; i++)
                SetLayer(t.GetChild(i), layer);
        }

        internal virtual void Dispose()
        {
            if (parent != null)
                parent.RemoveChild(this);
            if (_gameObject != null)
            {
                Object.Destroy(_gameObject);
                _gameObject = null;
            }
        }
    }

    /// <summary>
    /// A display object holding others (a component's content, a graph's native object).
    /// </summary>
    public class Container : DisplayObject
    {
        readonly System.Collections.Generic.List<DisplayObject> _children = new System.Collections.Generic.List<DisplayObject>();

        internal void AddChild(DisplayObject child)
        {
            if (child.parent == this)
                return;
            if (child.parent != null)
                child.parent.RemoveChild(child);
            _children.Add(child);
            child.parent = this;
            if (child is GoWrapper && child.HasGameObject)
                child.cachedTransform.SetParent(cachedTransform, false);
        }

        public void RemoveChild(DisplayObject child)
        {
            if (_children.Remove(child))
            {
                child.parent = null;
                if (child is GoWrapper && child.HasGameObject && child.cachedTransform.parent == cachedTransform)
                    child.cachedTransform.SetParent(null, false);
            }
        }
    }

    /// <summary>
    /// Shows an ordinary GameObject (a 3D model, a render quad) inside the UI: the target is parented
    /// under the wrapper's own GameObject.
    /// </summary>
    public class GoWrapper : DisplayObject
    {
        public GameObject wrapTarget { get; private set; }

        public GoWrapper(GameObject go)
        {
            _name = "GoWrapper";
            wrapTarget = go;
            if (go != null)
                go.transform.SetParent(cachedTransform, false);
        }

        /// <summary>
        /// Collects the target's renderers again after it changed; nothing is sorted without rendering.
        /// </summary>
        public void CacheRenderers()
        {
        }
    }

    /// <summary>
    /// A display object showing a texture (a loader's content, or one the code makes and hands to a graph).
    /// </summary>
    public class Image : DisplayObject
    {
        public Image()
        {
            _name = "Image";
        }

        public NTexture texture { get; set; }

        internal Vector2 size;

        public void SetSize(float w, float h)
        {
            size = new Vector2(w, h);
        }

        public Vector2 pivot { get; set; }

        public float rotation { get; set; }
        public float rotationX { get; set; }
        public float rotationY { get; set; }
    }

    /// <summary>
    /// Per-frame drawing state handed to render targets; empty without rendering.
    /// </summary>
    public class UpdateContext
    {
    }

    /// <summary>
    /// Vertex data a mesh factory fills; empty without rendering.
    /// </summary>
    public class VertexBuffer
    {
    }

    /// <summary>
    /// Shader property ids FairyGUI's materials use.
    /// </summary>
    public static class ShaderConfig
    {
        public static class _properyIDs
        {
            public static readonly int _BlendSrcFactor = Shader.PropertyToID("_BlendSrcFactor");
            public static readonly int _BlendDstFactor = Shader.PropertyToID("_BlendDstFactor");
            public static readonly int _ColorOption = Shader.PropertyToID("_ColorOption");
        }
    }
}
