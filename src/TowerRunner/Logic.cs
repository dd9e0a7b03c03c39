/*
 * Serializable gameplay tuning values; Game.Start uses FloorStep as the upper limit of the first
 * segment bounds.
 */
using UnityEngine;
using ProceduralToolkit;

namespace TowerRunner
{
    [System.Serializable]
    public class Logic
    {
        public AnimationCurve TapCurve;
        public float VerticalSpeedBoost = 2;
        public float Gravity = 5;
        public float DeathDistanceSegment = 0.1f;
        public float DeathDistanceFloor = 0.1f;
        public int FloorStep = 6;
        public float LavaSpeed = 2;
    }

  
}
