// Stand-in for UnityEngine (engine core): GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum PrimitiveType
    {
        Sphere = 0,
        Quad = 5,
    }

    public sealed class GameObject : Object
    {
        static readonly List<GameObject> s_All = new List<GameObject>();

        internal readonly List<Component> ComponentList = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        internal bool m_IsAsset;     // a loaded asset (prefab placeholder): outside the scene, never awake

        /// <summary>
        /// Any string is accepted as a tag and any int as a layer here, unlike Unity, which throws
        /// for a tag not defined in the project and logs an error for a layer outside 0 to 31.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            ComponentList.Add(m_Transform);
            s_All.Add(this);
        }

        internal void MakeAsset()
        {
            m_IsAsset = true;
            s_All.Remove(this);
        }

        internal static List<GameObject> AllLive() => s_All.Where(g => !g.m_Destroyed).ToList();

        public Transform transform => m_Transform;
        public GameObject gameObject => this;

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf || t.m_GameObject.m_IsAsset) return false;
                return !m_Destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (was != activeInHierarchy) PlayerLoopStandIn.HierarchyActiveChanged(this, !was);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: '" + componentType + "' is not a component type that can be added.");
                return null;
            }
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(componentType) != null)
            {
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);

            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (!componentType.IsInstanceOfType(m_Transform)) m_Transform = m_Transform.ReplaceWith((Transform)Activator.CreateInstance(componentType, true));
                return m_Transform;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            ComponentList.Add(c);
            if (c is MonoBehaviour mb) PlayerLoopStandIn.Register(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in ComponentList)
                if (c is T t && !c.m_Destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in ComponentList)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() => ComponentList.Where(c => !c.m_Destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (var go in SelfAndDescendants(includeInactive))
            {
                T t = go.GetComponent<T>();
                if (t != null) return t;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
            => SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in m_Transform.m_Children.ToArray())
                foreach (var g in child.m_GameObject.SelfAndDescendants(includeInactive))
                    yield return g;
        }

        // ---- finding ----
        // By name, or by path "a/b/c" ("/a/b" starts at a root); active objects only.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string path = rooted ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (var go in AllLive())
            {
                if (go.name != first || !go.activeInHierarchy) continue;
                if (rooted && go.m_Transform.m_Parent != null) continue;
                if (slash < 0) return go;
                Transform t = go.m_Transform.Find(path.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        // A named object with the mesh components the engine gives primitives (when the engine stand-in has them).
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // Unity also gives each primitive a collider (a SphereCollider for the sphere, a
            // MeshCollider for the quad); this stub adds none, and if no MeshFilter or
            // MeshRenderer type exists in this assembly the object gets only its Transform.
            var go = new GameObject(type.ToString());
            foreach (var typeName in new[] { "UnityEngine.MeshFilter", "UnityEngine.MeshRenderer" })
            {
                Type t = typeof(GameObject).Assembly.GetType(typeName);
                if (t != null && typeof(Component).IsAssignableFrom(t)) go.AddComponent(t);
            }
            return go;
        }

        // ---- destruction and cloning ----
        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            var all = SelfAndDescendants(true).ToList();
            if (activeInHierarchy) PlayerLoopStandIn.HierarchyActiveChanged(this, false);
            foreach (var go in all)
                foreach (var c in go.ComponentList.ToArray())
                    if (c is MonoBehaviour mb) PlayerLoopStandIn.CallDestroy(mb);
            m_Transform.DetachFromParent();
            foreach (var go in all)
            {
                foreach (var c in go.ComponentList) c.m_Destroyed = true;
                go.m_Destroyed = true;
                s_All.Remove(go);
            }
        }

        internal override Object CloneObject(Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            var remap = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(this, remap, pairs);
            clone.name = name + "(Clone)";
            foreach (var p in pairs) CopySerializedFields(p.Key, p.Value, remap);

            Transform ct = clone.m_Transform;
            if (parent != null)
            {
                if (worldStays && position == null)
                {
                    Vector3 pos = m_Transform.position; Quaternion rot = m_Transform.rotation;
                    ct.SetParent(parent, false);
                    ct.position = pos; ct.rotation = rot;
                }
                else ct.SetParent(parent, false);
            }
            if (position != null) ct.position = position.Value;
            if (rotation != null) ct.rotation = rotation.Value;

            // Wake the clone's behaviours as AddComponent would have, now that their fields are set.
            if (clone.activeInHierarchy) PlayerLoopStandIn.HierarchyActiveChanged(clone, true);
            return clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> remap, List<KeyValuePair<Component, Component>> pairs)
        {
            var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            dst.m_ActiveSelf = false;   // kept asleep until all fields are copied
            remap[src] = dst;
            Transform st = src.m_Transform;
            if (!(st.GetType() == typeof(Transform))) dst.m_Transform = dst.m_Transform.ReplaceWith((Transform)Activator.CreateInstance(st.GetType(), true));
            Transform dt = dst.m_Transform;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            remap[st] = dt;
            foreach (var c in src.ComponentList)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = dst;
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                dst.ComponentList.Add(nc);
                remap[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (var child in st.m_Children)
            {
                GameObject cc = CloneTree(child.m_GameObject, remap, pairs);
                cc.m_Transform.SetParent(dt, false);
            }
            foreach (var c in dst.ComponentList) if (c is MonoBehaviour mb) PlayerLoopStandIn.Register(mb);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            return dst;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;

        internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();

        internal override void SetName(string value)
        {
            if (m_GameObject != null) m_GameObject.name = value; else base.SetName(value);
        }

        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public bool CompareTag(string tag) => m_GameObject.tag == tag;

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            if (this is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            if (this is MonoBehaviour mb)
            {
                if (mb.m_OnEnableCalled) PlayerLoopStandIn.CallDisable(mb);
                PlayerLoopStandIn.CallDestroy(mb);
            }
            m_GameObject?.ComponentList.Remove(this);
            m_Destroyed = true;
        }

        internal override Object CloneObject(Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            var go = (GameObject)m_GameObject.CloneObject(parent, worldStays, position, rotation);
            int index = m_GameObject.ComponentList.IndexOf(this);
            return go.ComponentList[index];
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb) PlayerLoopStandIn.EnabledChanged(mb);
            }
        }

        /// <summary>
        /// This is internal here, while Unity's isActiveAndEnabled is public, so code outside this
        /// assembly cannot read it.
        /// </summary>
        internal bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_OnEnableCalled;
        internal bool m_DestroyCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return PlayerLoopStandIn.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var m = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = m.Invoke(this, null) as IEnumerator;
            if (routine == null) return null;
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return PlayerLoopStandIn.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) => PlayerLoopStandIn.StopCoroutines(this, c => c.Routine == routine);
        public void StopCoroutine(Coroutine routine) => PlayerLoopStandIn.StopCoroutines(this, c => c == routine);
    }
}
