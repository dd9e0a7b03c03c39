/*
 * Turns a segment entity being built into an animated spike: sets its existing SegmentType, then
 * adds timing data, a zeroed timer and a spike state for the spike system.
 */
using Unity.Entities;
using UnityEngine;

namespace TowerRunner
{
    [CreateAssetMenu]
    public class AnimatedSpikeAsset : SegmentTypeAsset
    {
        public AnimationInfo AnimationInfo;

        public override void AddData(ref EntityCommandBuffer commandBuffer)
        {
            commandBuffer.SetComponent(new SegmentType {Type = SegmentType.AnimatedSpike});
            commandBuffer.AddComponent(AnimationInfo);
            commandBuffer.AddComponent(new DynamicTypeTime());
            commandBuffer.AddComponent(new CurrentSpikeState());
        }
    }
}
