/*
 * Turns the camera to the active player's angle and eases its floor toward the middle of the
 * current bounds. It uses only the first camera and the first player.
 */
using Unity.Entities;
using Unity.Mathematics;
using Unity.Rendering;
using Unity.Transforms;
using UnityEngine;

namespace TowerRunner
{
    public class CameraFollowSystem : ComponentSystem
    {
        [Inject] public Groups.ActivePlayer ActivePlayer;
        [Inject] public Groups.BoundsGroup Bounds;
        [Inject] public Groups.Camera Camera;
        [Inject] public Groups.LevelDataGroup LevelData;

        protected override void OnUpdate()
        {
            if (ActivePlayer.Length > 0)
            {
                var deltaTime = Time.deltaTime;

                var cameraCoordinates = Camera.Coordinates[0];
                cameraCoordinates.Angle = ActivePlayer.TowerCoordinates[0].Angle;
                // MoveTowards never overshoots: floor 3, middle 5, CameraSpeed 2 and deltaTime 0.5
                // give 4.
                cameraCoordinates.Floor = Mathf.MoveTowards(cameraCoordinates.Floor, Bounds.Middle, deltaTime * StaticData.Description.CameraSpeed);

                Camera.Coordinates[0] = cameraCoordinates;
            }
        }
    }
}
