/*
 * A segment type that switches between two other types over time. AddData queues an initial
 * SegmentType of FirstType, a DynamicType with both types and durations, and a zeroed
 * DynamicTypeTime. ChangeDynamicTypeSystem then advances that timer each frame.
 */
using Unity.Entities;
using UnityEngine;

namespace TowerRunner
{
    [CreateAssetMenu]
    public class DynamicTypeAsset : SegmentTypeAsset
    {
        public SegmentTypeAsset FirstType;
        public SegmentTypeAsset SecondType;
        public float FirstTime;
        public float SecondTime;

        public override void AddData(ref EntityCommandBuffer commandBuffer)
        {
            // These overloads take no entity, so they apply to the entity most recently created in
            // this buffer, which the caller must create first. A missing FirstType or SecondType
            // is stored as id 0.
            commandBuffer
                .SetComponent(new SegmentType
                {
                    Type = FirstType == null ? 0 : FirstType.Id
                });
            commandBuffer
                .AddComponent(new DynamicType
                {
                    FirstTime = FirstTime,
                    SecondTime = SecondTime,
                    FirstType = FirstType == null ? 0 : FirstType.Id,
                    SecondType = SecondType == null ? 0 : SecondType.Id
                });
            commandBuffer
                .AddComponent(new DynamicTypeTime
                {
                    Value = 0
                });
        }
    }
}
