/*
 * Serializable tuning values for movement, camera, death floors and shake, read through
 * StaticData.Description. CharacterFactory takes the character's angular speed, vertical speed and
 * rotation boost from it.
 */
using UnityEngine;

namespace TowerRunner
{
    [System.Serializable]
    public class Description
    {
        public Transform CameraPosition;

        public float CharacterSpeed = -1f;
        public float VerticalSpeed = 3f;
        public float CameraSpeed = 2f;
        public float DestroyFloor = -30f;
        public float FloorDeathOffset = 2f;
        public float PlayerAngularSpeedBoost = 10f;
        public float PlayerAngularSpeedGravity = 10f;
        public float ShakeTime = 0.3f;
        public float ShakePower = .5f;
    }
}
