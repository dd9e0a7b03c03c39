/*
 * Base asset for movement types, matched by Id; TowerFactory.CreateTower calls AddData for each
 * obstacle, and this default adds nothing.
 */
using Unity.Entities;
using UnityEngine;

namespace TowerRunner
{
    using RangeInt = UnityEngine.SocialPlatforms.Range;
    public abstract class MovementTypeAsset : ScriptableObject
    {
        public int Id;
        
        public virtual void AddData(ref EntityCommandBuffer entityManager, EntityManager manager, float angle, float floor)
        {
        }
    }
}
