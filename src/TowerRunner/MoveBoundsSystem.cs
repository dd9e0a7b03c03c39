using Unity.Entities;
using UnityEngine;

namespace TowerRunner
{
    /// <summary>
    /// As the active player climbs above Max, the bounds window steps up by FloorStep; the lava
    /// line CurrentMin and CurrentMax follow Min and Max at LavaSpeed floors a second. Runs before
    /// the lava and the camera read them.
    /// </summary>
    [UpdateBefore(typeof(LavaPositionSystem))]
    public class MoveBoundsSystem : ComponentSystem
    {
        [Inject] public Groups.BoundsGroup Bounds;
        [Inject] public Groups.ActivePlayer ActivePlayer;

        protected override void OnUpdate()
        {
            if (Bounds.Length == 0 || ActivePlayer.Length == 0)
            {
                return;
            }

            var bounds = Bounds.Bounds[0];
            if (ActivePlayer.TowerCoordinates[0].Floor > bounds.Max)
            {
                bounds.Min += StaticData.Logic.FloorStep;
                bounds.Max += StaticData.Logic.FloorStep;
            }

            var step = StaticData.Logic.LavaSpeed * Time.deltaTime;
            bounds.CurrentMin = Mathf.MoveTowards(bounds.CurrentMin, bounds.Min, step);
            bounds.CurrentMax = Mathf.MoveTowards(bounds.CurrentMax, bounds.Max, step);
            Bounds.Bounds[0] = bounds;
        }
    }
}
