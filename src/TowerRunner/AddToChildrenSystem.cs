/*
 * Turns each pending WantToBeAdded request into an Attach entity that links the child to its
 * parent, then drops the request. It runs after CreatePositionViewSystem.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Rendering;
using Unity.Transforms;

namespace TowerRunner
{
    [UpdateAfter(typeof(CreatePositionViewSystem))]
    public class AddToChildrenSystem : ComponentSystem
    {
        [Inject] private Add AddGroup;

        protected override void OnUpdate()
        {
            for (int i = 0; i < AddGroup.Length; i++)
            {
                Entity parent = AddGroup.WantToBeAdded[i].Parent;
                // If the parent no longer exists, no Attach is made. The request is still removed
                // below, so that child is not retried.
                if (EntityManager.Exists(parent))
                {
                    // AddComponent without an entity argument targets the entity this command
                    // buffer just created.
                    PostUpdateCommands.CreateEntity();
                    PostUpdateCommands.AddComponent(new Attach
                    {
                        Parent = parent,
                        Child = AddGroup.Entites[i]
                    });
                }

                PostUpdateCommands.RemoveComponent<WantToBeAdded>(AddGroup.Entites[i]);
            }
        }

        public struct Add
        {
            public EntityArray Entites;
            public readonly int Length;
            public ComponentDataArray<WantToBeAdded> WantToBeAdded;
        }
    }
}
