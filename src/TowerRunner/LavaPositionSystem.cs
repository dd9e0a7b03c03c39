/*
 * Places the lava object at the world height of the current lower bound before the camera follows.
 * For example, CurrentMin 4 with FloorHeight 0.5 puts it at y 2.
 */
using Unity.Entities;
using Unity.Jobs;
using UnityEngine;

namespace TowerRunner
{
	[UpdateBefore(typeof(CameraFollowSystem))]
	public class LavaPositionSystem : ComponentSystem
	{
		[Inject] public Groups.BoundsGroup Bounds;
		[Inject] public Groups.LevelDataGroup LevelDataGroup;

		protected override void OnUpdate()
		{
            if (Bounds.Length > 0 && LevelDataGroup.Length > 0)
            {
                var min = Bounds.CurrentMin;
                var levelData = LevelDataGroup.Get;

                var y = min * levelData.FloorHeight;
                // Skipped if no lava view is assigned.
                if (StaticData.Views.Lava)
                    StaticData.Views.Lava.transform.position = new Vector3(0, y, 0);
            }
		}
	}
}
