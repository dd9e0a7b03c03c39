// Stand-in for Unity.Entities, the early injection-based ECS: entities with boxed component data,
// component systems whose [Inject] group structs are filled before each update, command buffers,
// and World.Active holding one instance of every ComponentSystem in the loaded assemblies.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Unity.Collections;

namespace Unity.Entities
{
    public interface IComponentData
    {
    }

    public struct Entity : IEquatable<Entity>
    {
        public int Index;
        public int Version;

        public bool Equals(Entity other) => Index == other.Index && Version == other.Version;
        public override bool Equals(object obj) => obj is Entity e && Equals(e);
        public override int GetHashCode() => Index;
        public override string ToString() => $"Entity({Index})";
    }

    public struct EntityArchetype
    {
        internal Type[] Types;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class InjectAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class UpdateBeforeAttribute : Attribute
    {
        public readonly Type SystemType;
        public UpdateBeforeAttribute(Type systemType) => SystemType = systemType;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class UpdateAfterAttribute : Attribute
    {
        public readonly Type SystemType;
        public UpdateAfterAttribute(Type systemType) => SystemType = systemType;
    }

    /// <summary>The entities of a group; reading or writing an element goes to that entity at once.</summary>
    public struct ComponentDataArray<T> where T : struct, IComponentData
    {
        private readonly EntityManager _manager;
        private readonly Entity[] _entities;

        internal ComponentDataArray(EntityManager manager, Entity[] entities)
        {
            _manager = manager;
            _entities = entities;
        }

        public int Length => _entities.Length;

        public T this[int index]
        {
            get => _manager.GetComponentData<T>(_entities[index]);
            // Writes go through even for a group member marked ReadOnly, which Unity's safety
            // checks refuse with an exception.
            set => _manager.SetComponentData(_entities[index], value);
        }
    }

    /// <summary>Keeps entities carrying T out of the group.</summary>
    public struct SubtractiveComponent<T> where T : struct, IComponentData
    {
    }

    public struct EntityArray
    {
        private readonly Entity[] _entities;

        internal EntityArray(Entity[] entities) => _entities = entities;

        public int Length => _entities.Length;
        public Entity this[int index] => _entities[index];
    }

    public abstract class ScriptBehaviourManager
    {
    }

    public class EntityManager : ScriptBehaviourManager
    {
        private readonly SortedDictionary<int, Dictionary<Type, object>> _entities = new SortedDictionary<int, Dictionary<Type, object>>();
        private int _next = 1;

        public EntityArchetype CreateArchetype(params Type[] types) => new EntityArchetype { Types = types };

        public Entity CreateEntity() => CreateEntity(new EntityArchetype { Types = new Type[0] });

        /// <summary>Every component of the archetype starts zeroed.</summary>
        public Entity CreateEntity(EntityArchetype archetype)
        {
            // Indices are never reused and Version is always 1 here; Unity reuses a destroyed
            // entity's index with a higher Version, so an old Entity value stops matching.
            var entity = new Entity { Index = _next++, Version = 1 };
            _entities[entity.Index] = archetype.Types.ToDictionary(t => t, Activator.CreateInstance);
            return entity;
        }

        public bool Exists(Entity entity) => _entities.ContainsKey(entity.Index);

        private Dictionary<Type, object> Components(Entity entity) =>
            _entities.TryGetValue(entity.Index, out var components) ? components : throw new ArgumentException($"{entity} does not exist");

        public bool HasComponent<T>(Entity entity) => Exists(entity) && _entities[entity.Index].ContainsKey(typeof(T));

        public T GetComponentData<T>(Entity entity) where T : struct, IComponentData =>
            Components(entity).TryGetValue(typeof(T), out var value) ? (T)value : throw new ArgumentException($"{entity} has no {typeof(T).Name}");

        public void SetComponentData<T>(Entity entity, T componentData) where T : struct, IComponentData
        {
            if (!HasComponent<T>(entity)) throw new ArgumentException($"{entity} has no {typeof(T).Name}");
            _entities[entity.Index][typeof(T)] = componentData;
        }

        public void AddComponentData<T>(Entity entity, T componentData) where T : struct, IComponentData
        {
            var components = Components(entity);
            if (components.ContainsKey(typeof(T))) throw new ArgumentException($"{entity} already has {typeof(T).Name}");
            components[typeof(T)] = componentData;
        }

        public void RemoveComponent<T>(Entity entity) => RemoveComponent(entity, typeof(T));

        public void RemoveComponent(Entity entity, Type type) => Components(entity).Remove(type);

        public void DestroyEntity(Entity entity)
        {
            Components(entity);
            _entities.Remove(entity.Index);
        }

        public NativeArray<Entity> GetAllEntities(Allocator allocator = Allocator.Temp) =>
            new NativeArray<Entity>(_entities.Keys.Select(i => new Entity { Index = i, Version = 1 }).ToArray(), allocator);

        /// <summary>Entities, in creation order, that carry every type of all and none of none.</summary>
        internal Entity[] Query(Type[] all, Type[] none) => _entities
            .Where(e => all.All(e.Value.ContainsKey) && !none.Any(e.Value.ContainsKey))
            .Select(e => new Entity { Index = e.Key, Version = 1 })
            .ToArray();
    }

    /// <summary>Recorded changes, played back in order. A call without an entity targets the entity
    /// last created in this buffer.</summary>
    public struct EntityCommandBuffer
    {
        private sealed class Commands
        {
            public readonly List<Action<EntityManager>> List = new List<Action<EntityManager>>();
            public Entity Last;
        }

        private readonly Commands _commands;

        public EntityCommandBuffer(Allocator allocator) => _commands = new Commands();

        public void CreateEntity()
        {
            var c = _commands;
            c.List.Add(m => c.Last = m.CreateEntity());
        }

        public void CreateEntity(EntityArchetype archetype)
        {
            var c = _commands;
            c.List.Add(m => c.Last = m.CreateEntity(archetype));
        }

        public void AddComponent<T>(T component) where T : struct, IComponentData
        {
            var c = _commands;
            c.List.Add(m => m.AddComponentData(c.Last, component));
        }

        public void AddComponent<T>(Entity e, T component) where T : struct, IComponentData => _commands.List.Add(m => m.AddComponentData(e, component));

        public void SetComponent<T>(T component) where T : struct, IComponentData
        {
            var c = _commands;
            c.List.Add(m => m.SetComponentData(c.Last, component));
        }

        public void SetComponent<T>(Entity e, T component) where T : struct, IComponentData => _commands.List.Add(m => m.SetComponentData(e, component));

        public void RemoveComponent<T>(Entity e) => RemoveComponent(e, typeof(T));

        public void RemoveComponent(Entity e, Type type) => _commands.List.Add(m => m.RemoveComponent(e, type));

        public void DestroyEntity(Entity e) => _commands.List.Add(m => m.DestroyEntity(e));

        public void Playback(EntityManager manager)
        {
            var list = _commands.List.ToList();
            _commands.List.Clear();
            foreach (var command in list) command(manager);
        }

        /// <summary>
        /// Does nothing here; Unity's Dispose frees the buffer's memory.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public abstract class ComponentSystem : ScriptBehaviourManager
    {
        private sealed class Group
        {
            public FieldInfo Field;
            public Type[] All;
            public Type[] None;
            public FieldInfo[] Members;
        }

        private List<Group> _groups;

        protected EntityManager EntityManager { get; private set; }
        protected EntityCommandBuffer PostUpdateCommands { get; private set; }

        protected abstract void OnUpdate();

        internal void Create(EntityManager manager)
        {
            EntityManager = manager;
            _groups = new List<Group>();
            for (var type = GetType(); type != typeof(ComponentSystem); type = type.BaseType)
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsDefined(typeof(InjectAttribute))) continue;
                var members = field.FieldType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                var generic = members.Select(f => f.FieldType).Where(t => t.IsGenericType).ToList();
                _groups.Add(new Group
                {
                    Field = field,
                    Members = members,
                    All = generic.Where(t => t.GetGenericTypeDefinition() == typeof(ComponentDataArray<>)).Select(t => t.GetGenericArguments()[0]).ToArray(),
                    None = generic.Where(t => t.GetGenericTypeDefinition() == typeof(SubtractiveComponent<>)).Select(t => t.GetGenericArguments()[0]).ToArray()
                });
            }
        }

        /// <summary>Fills the groups, then runs OnUpdate if there are no groups or one has entities,
        /// then plays back PostUpdateCommands.</summary>
        public void Update()
        {
            var any = _groups.Count == 0;
            foreach (var group in _groups)
            {
                var entities = EntityManager.Query(group.All, group.None);
                any |= entities.Length > 0;
                var value = Activator.CreateInstance(group.Field.FieldType);
                // Only EntityArray, an int named Length and ComponentDataArray members are filled
                // here; any other member, such as a ComponentArray of MonoBehaviours, keeps its
                // default, where Unity fills it.
                foreach (var member in group.Members)
                {
                    var type = member.FieldType;
                    if (type == typeof(EntityArray)) member.SetValue(value, new EntityArray(entities));
                    else if (type == typeof(int) && member.Name == "Length") member.SetValue(value, entities.Length);
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ComponentDataArray<>))
                        member.SetValue(value, Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { EntityManager, entities }, null));
                }

                group.Field.SetValue(this, value);
            }

            if (!any) return;
            PostUpdateCommands = new EntityCommandBuffer(Allocator.Temp);
            OnUpdate();
            PostUpdateCommands.Playback(EntityManager);
        }
    }

    public class World
    {
        private static World _active;
        private readonly Dictionary<Type, ScriptBehaviourManager> _managers = new Dictionary<Type, ScriptBehaviourManager>();
        private readonly List<ComponentSystem> _systems;

        /// <summary>The default world, made on first use with every system of the loaded assemblies.</summary>
        public static World Active
        {
            get => _active ??= new World();
            set => _active = value;
        }

        private World()
        {
            var manager = new EntityManager();
            _managers[typeof(EntityManager)] = manager;
            var types = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == typeof(World).Assembly.GetName().Name) || a == typeof(World).Assembly)
                .SelectMany(a => a.GetTypes())
                .Where(t => t.IsSubclassOf(typeof(ComponentSystem)) && !t.IsAbstract)
                .ToList();
            _systems = Order(types).Select(t => (ComponentSystem)Activator.CreateInstance(t, true)).ToList();
            foreach (var system in _systems)
            {
                _managers[system.GetType()] = system;
                system.Create(manager);
            }
        }

        /// <summary>Honours UpdateBefore and UpdateAfter between these systems; otherwise the game's
        /// systems come first, by name, and the engine's own (the transform pass) after them.</summary>
        private static IEnumerable<Type> Order(List<Type> types)
        {
            var after = types.ToDictionary(t => t, t => new HashSet<Type>());
            foreach (var type in types)
            {
                foreach (var a in type.GetCustomAttributes<UpdateBeforeAttribute>().Where(a => after.ContainsKey(a.SystemType))) after[a.SystemType].Add(type);
                foreach (var a in type.GetCustomAttributes<UpdateAfterAttribute>().Where(a => after.ContainsKey(a.SystemType))) after[type].Add(a.SystemType);
            }

            var done = new List<Type>();
            while (done.Count < types.Count)
            {
                var next = types.Where(t => !done.Contains(t) && after[t].All(done.Contains))
                    .OrderBy(t => t.Assembly == typeof(World).Assembly)
                    .ThenBy(t => t.FullName)
                    .First();
                done.Add(next);
            }

            return done;
        }

        /// <summary>
        /// Only a manager made with the world is found; any other type throws KeyNotFoundException
        /// here, where Unity creates and adds it.
        /// </summary>
        public T GetOrCreateManager<T>() where T : ScriptBehaviourManager => (T)_managers[typeof(T)];

        public T GetExistingManager<T>() where T : ScriptBehaviourManager => _managers.TryGetValue(typeof(T), out var m) ? (T)m : null;

        /// <summary>Each system once, in order; the engine's frame loop calls this. As in the engine,
        /// a system's exception is logged and the next system runs.</summary>
        public void Update()
        {
            foreach (var system in _systems)
            {
                try
                {
                    system.Update();
                }
                catch (Exception exception)
                {
                    UnityEngine.Debug.LogException(exception);
                }
            }
        }
    }
}
