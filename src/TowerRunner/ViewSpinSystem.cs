using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;

namespace TowerRunner
{
    /// <summary>
    /// Turns the character's view about its outward axis by its PlayerRotation, in radians a second.
    /// </summary>
    public class ViewSpinSystem : ComponentSystem
    {
        [Inject] public Groups.PlayerViewGroup PlayerView;

        protected override void OnUpdate()
        {
            for (var i = 0; i < PlayerView.Length; i++)
            {
                var turn = quaternion.AxisAngle(new float3(0, 0, 1), PlayerView.PlayerRotation[i].Value * Time.deltaTime);
                // A new entity's Rotation is zeroed; normalizesafe reads that as no rotation.
                PlayerView.Rotation[i] = new Rotation { Value = math.mul(math.normalizesafe(PlayerView.Rotation[i].Value), turn) };
            }
        }
    }
}
