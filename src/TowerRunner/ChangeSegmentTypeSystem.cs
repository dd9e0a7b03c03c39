/*
 * Applies queued ChangeSegmentType requests. For each requesting segment, it writes the new type
 * into SegmentType and removes the request. If the segment has a view, it also destroys that
 * GameObject and removes its ViewLink.
 */
using static TowerRunner.Groups;
using Unity.Entities;
using Object = UnityEngine.Object;

namespace TowerRunner
{
    [UpdateAfter(typeof(ChangeDynamicTypeSystem))]
    public class ChangeSegmentTypeSystem : ComponentSystem
    {
        [Inject] public ChangeSegmentTypeGroup Change;

        protected override void OnUpdate()
        {
            for (var i = 0; i < Change.Length; i++)
            {
                var type = Change.Entities[i];
                var newType = Change.ChangeSegmentType[i].Type;
                // -1 marks a segment with no view yet, so there is nothing to destroy.
                var viewId = EntityManager.HasComponent<ViewLink>(type)
                    ? EntityManager.GetComponentData<ViewLink>(type).Id
                    : -1;
                if (viewId != -1)
                {
                    // Destroys the old view and drops the link, so a view of the new type is made.
                    Object.Destroy(ViewCache.ViewInstances[viewId].gameObject);
                    var commandBuffer = PostUpdateCommands;
                    commandBuffer.RemoveComponent<ViewLink>(type);
                }

                // The type is written in place right away, while both component removals only run
                // through PostUpdateCommands after this update ends.
                Change.Segments[i] = new SegmentType
                {
                    Type = newType
                };

                {
                    // Removing the request keeps the segment from being processed again on the
                    // next frame.
                    var commandBuffer = PostUpdateCommands;
                    commandBuffer.RemoveComponent<ChangeSegmentType>(type);
                }
            }
        }
    }
}
