// Stand-in for UnityEngine (engine core): Object with Unity's null rules, Destroy, Instantiate, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Only three of Unity's HideFlags members are declared here; the values they carry match
    /// Unity's.
    /// </summary>
    [Flags]
    public enum HideFlags
    {
        None = 0,
        DontSaveInEditor = 4,
        DontSaveInBuild = 16,
    }

    public class Object
    {
        static int s_NextId;
        int m_InstanceId = System.Threading.Interlocked.Increment(ref s_NextId);
        string m_Name = string.Empty;
        internal bool m_Destroyed;

        public HideFlags hideFlags { get; set; }

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) { m_Name = value ?? string.Empty; }

        public int GetInstanceID() => m_InstanceId;

        // Unity's rule: a destroyed object compares equal to null and is false as a bool.
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);

        public override bool Equals(object other)
        {
            if (other == null) return m_Destroyed;
            return other is Object o && this == o;
        }

        public override int GetHashCode() => m_InstanceId;
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        // ---- destruction ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            PlayerLoopStandIn.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);

        /// <summary>
        /// allowDestroyingAssets is ignored in this stub, so anything is destroyed, whereas Unity
        /// refuses to destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }

        internal virtual void DestroyNow() { m_Destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target)) return;
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        // ---- finding ----
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        /// <summary>
        /// Private in this stub, while Unity also exposes FindObjectOfType(Type) publicly.
        /// </summary>
        static Object FindObjectOfType(Type type)
        {
            foreach (var go in GameObject.AllLive())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (var c in go.ComponentList)
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            }
            return null;
        }

        // ---- cloning ----
        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return original.CloneObject(null, false, null, null);
        }

        /// <summary>
        /// Private in this stub, while Unity exposes Instantiate(Object, Vector3, Quaternion)
        /// publicly; here only the generic overload reaches it.
        /// </summary>
        static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return original.CloneObject(null, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Instantiate((Object)original, position, rotation);

        // Plain objects (assets) are copied field by field; GameObject and Component override this.
        internal virtual Object CloneObject(Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            var copy = (Object)MemberwiseClone();
            copy.ResetIdentity();
            copy.name = name + "(Clone)";
            return copy;
        }

        void ResetIdentity()
        {
            // A clone needs its own instance id.
            m_InstanceId = System.Threading.Interlocked.Increment(ref s_NextId);
        }

        // Copies serialized fields (public, or [SerializeField]) of a script, or all fields of an engine component, to its
        // clone, remapping references to objects of the cloned hierarchy. Shallow otherwise.
        internal static void CopySerializedFields(object from, object to, Dictionary<Object, Object> remap)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                 && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    if (from is MonoBehaviour && (f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                        || !JsonUtility.IsSerializedType(f.FieldType, true))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), remap));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> remap)
        {
            if (value is Object o) return remap != null && remap.TryGetValue(o, out var m) ? m : value;
            if (value is Array arr && !(value is byte[]))
            {
                var copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), remap), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType
                && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, remap));
                return copy;
            }
            return value;
        }
    }
}
