// Stand-in for Unity's ECS packages (Unity.Entities, Unity.Jobs, Unity.Collections, Unity.Transforms, Unity.Rendering, Unity.Mathematics, Unity.Burst): an in-memory entity store; jobs run at once on the calling thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Unity.Collections
{
    public enum Allocator { Invalid = 0, None = 1, Temp = 2, TempJob = 3, Persistent = 4 }

    /// <summary>A fixed-length array over managed memory.</summary>
    public struct NativeArray<T> : IDisposable, IEnumerable<T> where T : struct
    {
        T[] items;

        public NativeArray(int length, Allocator allocator) { items = new T[length]; }

        public NativeArray(T[] array, Allocator allocator) { items = array; }

        public int Length { get { return items == null ? 0 : items.Length; } }
        public bool IsCreated { get { return items != null; } }

        public T this[int index] { get { return items[index]; } set { items[index] = value; } }

        public T[] ToArray() { return items == null ? new T[0] : (T[])items.Clone(); }

        public void CopyTo(T[] array) { Array.Copy(items, array, items.Length); }

        public void Dispose()
        {
            if (items == null) throw new InvalidOperationException("The NativeArray has been deallocated");
            items = null;
        }

        public IEnumerator<T> GetEnumerator() { return ((IEnumerable<T>)(items ?? new T[0])).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace Unity.Jobs
{
    /// <summary>Jobs run at once, so every handle is complete.</summary>
    public struct JobHandle
    {
        public bool IsCompleted { get { return true; } }
        public void Complete() { }
    }
}

namespace Unity.Burst
{
    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class | AttributeTargets.Method)]
    public class BurstCompileAttribute : Attribute { }
}

namespace Unity.Mathematics
{
    /// <summary>Named by the code's usings only.</summary>
    public static class math { }
}

namespace Unity.Entities
{
    using Unity.Collections;
    using Unity.Jobs;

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

        public Entity CreateEntity(EntityArchetype archetype)
        {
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

        public bool Exists(Entity entity) { return store.ContainsKey(entity); }

        public void AddComponent(Entity entity, ComponentType type)
        {
            var c = store[entity];
            if (!c.ContainsKey(type.Type)) c[type.Type] = type.Type.IsValueType ? Activator.CreateInstance(type.Type) : null;
        }

        public void AddComponentData<T>(Entity entity, T data) where T : struct, IComponentData { store[entity][typeof(T)] = data; }
        public void SetComponentData<T>(Entity entity, T data) where T : struct, IComponentData { store[entity][typeof(T)] = data; }
        public T GetComponentData<T>(Entity entity) where T : struct, IComponentData { return (T)store[entity][typeof(T)]; }
        public void AddSharedComponentData<T>(Entity entity, T data) where T : struct, ISharedComponentData { store[entity][typeof(T)] = data; }
        public bool HasComponent<T>(Entity entity) { return store[entity].ContainsKey(typeof(T)); }
        public void DestroyEntity(Entity entity) { store.Remove(entity); }
    }

    public class World
    {
        static World active;
        readonly Dictionary<Type, object> managers = new Dictionary<Type, object>();

        public World(string name) { Name = name; }

        public string Name { get; private set; }

        public static World Active
        {
            get { return active ?? (active = new World("Default World")); }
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

    public abstract class ComponentSystemBase
    {
        protected EntityManager EntityManager { get { return World.Active.GetOrCreateManager<EntityManager>(); } }
    }

    /// <summary>A system whose OnUpdate schedules jobs; Update runs it once.</summary>
    public abstract class JobComponentSystem : ComponentSystemBase
    {
        protected abstract JobHandle OnUpdate(JobHandle inputDeps);
        public void Update() { OnUpdate(default(JobHandle)); }
        internal EntityManager Manager { get { return EntityManager; } }
    }

    public interface IBaseJobProcessComponentData { }

    public interface IJobProcessComponentData<T0, T1> : IBaseJobProcessComponentData where T0 : struct, IComponentData where T1 : struct, IComponentData
    {
        void Execute(ref T0 c0, ref T1 c1);
    }

    public static class JobProcessComponentDataExtensions
    {
        /// <summary>Runs Execute on every entity having the job's components, now.</summary>
        public static JobHandle Schedule<TJob>(this TJob job, JobComponentSystem system, JobHandle dependsOn)
            where TJob : struct, IBaseJobProcessComponentData
        {
            var iface = typeof(TJob).GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IJobProcessComponentData<,>));
            Type t0 = iface.GetGenericArguments()[0], t1 = iface.GetGenericArguments()[1];
            var execute = iface.GetMethod("Execute");
            object boxed = job;
            var em = system.Manager;
            foreach (var kv in em.store.ToList())
            {
                object a, b;
                if (!kv.Value.TryGetValue(t0, out a) || !kv.Value.TryGetValue(t1, out b)) continue;
                var args = new[] { a, b };
                execute.Invoke(boxed, args);
                kv.Value[t0] = args[0];
                kv.Value[t1] = args[1];
            }
            return default(JobHandle);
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

    public struct Rotation : IComponentData { public UnityEngine.Quaternion Value; }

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
