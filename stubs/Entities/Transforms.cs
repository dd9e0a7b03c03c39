// Stand-in for Unity.Transforms and Unity.Rendering: the transform components and the engine's
// transform pass (Attach becomes Parent; LocalToWorld from Position and Rotation, under the
// parent's). No renderer is rebuilt: MeshInstanceRendererSystem is only a name to order against.
using System.Collections.Generic;
using System.Linq;
using Unity.Entities;
using Unity.Mathematics;

namespace Unity.Transforms
{
    public struct Position : IComponentData
    {
        public float3 Value;
    }

    public struct Rotation : IComponentData
    {
        public quaternion Value;
    }

    public struct Scale : IComponentData
    {
        public float3 Value;
    }

    public struct LocalToWorld : IComponentData
    {
        public float4x4 Value;
    }

    /// <summary>An entity of its own that asks the transform pass to make Child a child of Parent.</summary>
    public struct Attach : IComponentData
    {
        public Entity Parent;
        public Entity Child;
    }

    public struct Parent : IComponentData
    {
        public Entity Value;
    }

    /// <summary>The engine's transform pass, once a frame after the game's own systems.</summary>
    public class EndFrameTransformSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            var all = EntityManager.GetAllEntities();
            var entities = Enumerable.Range(0, all.Length).Select(i => all[i]).ToList();
            foreach (var entity in entities.Where(EntityManager.HasComponent<Attach>).ToList())
            {
                var attach = EntityManager.GetComponentData<Attach>(entity);
                if (EntityManager.HasComponent<Parent>(attach.Child)) EntityManager.RemoveComponent<Parent>(attach.Child);
                EntityManager.AddComponentData(attach.Child, new Parent { Value = attach.Parent });
                EntityManager.DestroyEntity(entity);
                entities.Remove(entity);
            }

            var done = new HashSet<Entity>();
            foreach (var entity in entities) Compute(entity, done);
        }

        private void Compute(Entity entity, HashSet<Entity> done)
        {
            var hasPosition = EntityManager.HasComponent<Position>(entity);
            var hasRotation = EntityManager.HasComponent<Rotation>(entity);
            if (!done.Add(entity) || !hasPosition && !hasRotation) return;
            var local = new float4x4(
                hasRotation ? EntityManager.GetComponentData<Rotation>(entity).Value : quaternion.identity,
                hasPosition ? EntityManager.GetComponentData<Position>(entity).Value : default);
            if (EntityManager.HasComponent<Parent>(entity))
            {
                var parent = EntityManager.GetComponentData<Parent>(entity).Value;
                Compute(parent, done);
                if (EntityManager.HasComponent<LocalToWorld>(parent)) local = math.mul(EntityManager.GetComponentData<LocalToWorld>(parent).Value, local);
            }

            if (!EntityManager.HasComponent<LocalToWorld>(entity)) EntityManager.AddComponentData(entity, new LocalToWorld());
            EntityManager.SetComponentData(entity, new LocalToWorld { Value = local });
        }
    }
}

namespace Unity.Rendering
{
    public class MeshInstanceRendererSystem
    {
    }
}
