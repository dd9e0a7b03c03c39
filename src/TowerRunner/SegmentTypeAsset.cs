/*
 * Base asset for segment types, looked up by Id in TowerFactory.CreateTower. Its AddData runs
 * right after the obstacle entity is created in the command buffer, and this default adds nothing.
 */
using Unity.Entities;
using UnityEngine;

namespace TowerRunner
{
    using RangeInt = UnityEngine.SocialPlatforms.Range;
    public class SegmentTypeAsset : ScriptableObject
    {
        public int Id;
        
        public virtual void AddData(ref EntityCommandBuffer commandBuffer)
        {
            
        }
    }
}
