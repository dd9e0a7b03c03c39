/*
 * Adds angular speed and angle bounds to an entity being built through a command buffer.
 */
using Unity.Entities;
using UnityEngine;

namespace TowerRunner
{
    [CreateAssetMenu]
    public class AngleMoveTypeAsset : MovementTypeAsset
    {
        public float AngleSpeedInRadians = 1;
        public int AngleMoveInRadians = 2;

        public override void AddData(ref EntityCommandBuffer entityCommandBuffer, EntityManager entityManager,
            float angle, float floor)
        {
            entityCommandBuffer.AddComponent(new AngularSpeed
            {
                Value = AngleSpeedInRadians
            });

            var value = angle;
            var valueTo = value + AngleMoveInRadians;

            // Min and Max order the range so a negative move still works; angle 1 with move 2
            // gives [1, 3], and move -2 gives [-1, 1].
            entityCommandBuffer.AddComponent(new AngleMovementBounds
            {
                Min = Mathf.Min(value, valueTo),
                Max = Mathf.Max(value, valueTo)
            });
        }
    }
}
