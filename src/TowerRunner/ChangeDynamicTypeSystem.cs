/*
 * Each frame, advances a timer on every segment that alternates between two types. When the time
 * allotted to the current type runs out, it queues a ChangeSegmentType request, which
 * ChangeSegmentTypeSystem, ordered after this system, applies.
 */
using static TowerRunner.Groups;
using Unity.Entities;
using UnityEngine;

namespace TowerRunner
{
    public class ChangeDynamicTypeSystem : ComponentSystem
    {
        [Inject] public DynamicTypeGroup DynamicTypeGroup;

        protected override void OnUpdate()
        {
            var time = Time.deltaTime;
            for (var i = 0; i < DynamicTypeGroup.Length; i++)
            {
                var dynamic = DynamicTypeGroup.DinamicType[i];
                var currentType = DynamicTypeGroup.Segment[i].Type;
                var time2 = DynamicTypeGroup.DinamicTypeTime[i].Value + time;
                // A segment whose current type is FirstType waits FirstTime. Any other type,
                // including SecondType, waits SecondTime.
                var switchTime = dynamic.FirstType == currentType ? dynamic.FirstTime : dynamic.SecondTime;
                if (time2 >= switchTime)
                {
                    var nextType = dynamic.FirstType == currentType ? dynamic.SecondType : dynamic.FirstType;
                    // Carries the overshoot into the next phase. With FirstTime 2, a timer at 1.9
                    // and a delta of 0.15, the sum is 2.05, which becomes 0.05 instead of 0.
                    time2 -= switchTime;
                    // The request is added through the post-update buffer, because adding a
                    // component directly would change entity structure while the injected group is
                    // still being iterated.
                    var commandBuffer = PostUpdateCommands;
                    commandBuffer.AddComponent(DynamicTypeGroup.Entities[i], new ChangeSegmentType
                    {
                        Type = nextType
                    });
                }

                DynamicTypeGroup.DinamicTypeTime[i] = new DynamicTypeTime
                {
                    Value = time2
                };
            }
        }
    }
}
