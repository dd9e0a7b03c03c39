/*
 * Jitters each shaking camera around its stored original position with a random offset that
 * shrinks. It removes ShakeData once the time runs out; GameOverSystem adds that component.
 */
using Unity.Entities;
using Unity.Jobs;
using Unity.Transforms;
using UnityEngine;

namespace TowerRunner
{
    public class CameraShakeSystem : ComponentSystem
    {
        [Inject] public Groups.CameraShake Camera;

        protected override void OnUpdate()
        {
            var deltaTime = Time.deltaTime;
            for (int i = 0; i < Camera.Length; i++)
            {
                var shakeData = Camera.ShakeData[i];
                var newPosition = new Position
                {
                    Value = shakeData.OriginalPosition + (Unity.Mathematics.float3)Random.insideUnitSphere * shakeData.ShakePower,
                };
                Camera.Position[i] = newPosition;

                // Power decays per frame, not per second: starting at 1, ten frames leave about
                // 0.6.
                shakeData.ShakePower *= 0.95f;
                shakeData.ShakeTime -= deltaTime;
                Camera.ShakeData[i] = shakeData;

                if (shakeData.ShakeTime <= 0)
                {
                    PostUpdateCommands.RemoveComponent<ShakeData>(Camera.Entities[i]);
                }
            }
        }
    }
}
