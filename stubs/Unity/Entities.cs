// Stand-in for Unity's ECS packages (Unity.Entities, Unity.Collections, Unity.Transforms, Unity.Rendering): an in-memory entity store.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Unity.Collections
{
    /// <summary>
    /// Keeps entities in a dictionary from each Entity to its components keyed by type, filled with
    /// default values when an archetype creates them. NativeArray only wraps a managed array, and
    /// the Allocator it is given is ignored.
    /// </summary>
    public enum Allocator { Invalid = 0, None = 1, Temp = 2, TempJob = 3, Persistent = 4 }

    /// <summary>A fixed-length array over managed memory.</summary>
    public struct NativeArray<T> : IDisposable where T : struct
    {
        T[] items;

        public NativeArray(int length, Allocator allocator) { items = new T[length]; }

        public NativeArray(T[] array, Allocator allocator) { items = array; }

        public int Length { get { return items == null ? 0 : items.Length; } }

        public T this[int index] { get { return items[index]; } set { items[index] = value; } }

        public T[] ToArray() { return items == null ? new T[0] : (T[])items.Clone(); }

        public void Dispose()
        {
            if (items == null) throw new InvalidOperationException("The NativeArray has been deallocated");
            items = null;
        }
    }
}

namespace Unity.Entities
{
    using Unity.Collections;

    public interface IComponentData { }

    public interface ISharedComponentData { }

    public struct Entity : IEquatable<Entity>
    {
        public int Index;
        public int Version;
        public bool Equals(Entity other) { return Index == other.Index && Version == other.Version; }
        public override bool Equals(object o) { return o is Entity && Equals((Entity)o); }
        public override int GetHashCode() { return Index * 397 ^ Version; }
    }

    public struct ComponentType
    {
        public Type Type;
        public ComponentType(Type type) { Type = type; }
        public static implicit operator ComponentType(Type type) { return new ComponentType(type); }
    }

    public struct EntityArchetype
    {
        internal ComponentType[] Types;
    }

    /// <summary>Entities and their component values.</summary>
    public class EntityManager
    {
        int next = 1;
        internal readonly Dictionary<Entity, Dictionary<Type, object>> store = new Dictionary<Entity, Dictionary<Type, object>>();

        public EntityArchetype CreateArchetype(params ComponentType[] types) { return new EntityArchetype { Types = types }; }

        Entity CreateEntity(EntityArchetype archetype)
        {
            // Indices count up from 1 and are never reused, and Version is always 1. Unity, by
            // contrast, recycles a freed index with a higher version.
            var e = new Entity { Index = next++, Version = 1 };
            var comps = new Dictionary<Type, object>();
            foreach (var t in archetype.Types ?? new ComponentType[0]) comps[t.Type] = Activator.CreateInstance(t.Type);
            store[e] = comps;
            return e;
        }

        public void CreateEntity(EntityArchetype archetype, NativeArray<Entity> entities)
        {
            for (int i = 0; i < entities.Length; i++) entities[i] = CreateEntity(archetype);
        }

        public void AddComponent(Entity entity, ComponentType type)
        {
            var c = store[entity];
            if (!c.ContainsKey(type.Type)) c[type.Type] = type.Type.IsValueType ? Activator.CreateInstance(type.Type) : null;
        }

        public void AddSharedComponentData<T>(Entity entity, T data) where T : struct, ISharedComponentData { store[entity][typeof(T)] = data; }
    }

    public class World
    {
        static World active;
        readonly Dictionary<Type, object> managers = new Dictionary<Type, object>();

        public static World Active
        {
            get { return active ?? (active = new World()); }
            set { active = value; }
        }

        public T GetOrCreateManager<T>() where T : class, new()
        {
            object m;
            if (!managers.TryGetValue(typeof(T), out m))
            {
                m = new T();
                managers[typeof(T)] = m;
            }
            return (T)m;
        }
    }

    /// <summary>A MonoBehaviour carrying one component value for an entity.</summary>
    public abstract class ComponentDataProxy<T> : UnityEngine.MonoBehaviour where T : struct, IComponentData
    {
        public T Value;
    }
}

namespace Unity.Transforms
{
    using Unity.Entities;

    public struct Position : IComponentData { public UnityEngine.Vector3 Value; }

    public struct CopyTransformToGameObject : IComponentData { }
}

namespace Unity.Rendering
{
    using Unity.Entities;

    public struct RenderMesh : ISharedComponentData
    {
        public UnityEngine.Mesh mesh;
        public UnityEngine.Material material;
    }
}
