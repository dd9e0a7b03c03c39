/*
 * Writes the world Position and Rotation of every entity with tower coordinates, after
 * GenerateNewLevelSystem has shifted floors this frame. The normal mode wraps entities around the
 * tower; the isRectangle mode lays the tower flat in the XY plane with no rotation.
 */
using Unity.Entities;
using Unity.Mathematics;
using Unity.Rendering;
using Unity.Transforms;
using UnityEngine;

namespace TowerRunner
{
	[UpdateAfter(typeof(GenerateNewLevelSystem))]
	public class ConvertFromPolarToWorldSystem : ComponentSystem
	{
		[Inject] public Groups.PolarCoordinatesItems PolarCoordinates;
		[Inject] public Groups.LevelDataGroup LevelDataGroup;

		protected override void OnUpdate()
		{
			if (LevelDataGroup.Length == 0)
			{
				return;
			}

			if (StaticData.isRectangle)
			{
				var levelData = LevelDataGroup.Get;
				for (int i = 0; i < PolarCoordinates.Length; i++)
				{
					var coordinates = PolarCoordinates.TowerCoordinates[i];
					float angle = (float)coordinates.Angle;
					float floor = (float)coordinates.Floor;

					var step = 2 * Mathf.PI / levelData.Sides;

					// x becomes the side index: with Sides 4 the step is π/2, so angle π maps to
					// 2. Both axes are then scaled by DebugSize.
					var x = angle / step;
					var y = floor;
					PolarCoordinates.Position[i] = new Position { Value = new float3(x * TowerFactory.DebugSize, y * TowerFactory.DebugSize, 0) };
					PolarCoordinates.Rotation[i] = new Rotation();
				}
				return;
			}

			for (int i = 0; i < PolarCoordinates.Length; i++)
			{
				var radius = PolarCoordinates.Radius[i];

				var coordinates = PolarCoordinates.TowerCoordinates[i];
				float angle = (float)coordinates.Angle;
				float floor = (float)coordinates.Floor;
				var world = TowerFactory.GetPosition(angle, floor, LevelDataGroup.Get.FloorHeight, radius.Value);
				// The angle is in radians and becomes a yaw around world up that matches the
				// entity's angular position.
				var q = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, Vector3.up);
				PolarCoordinates.Rotation[i] = new Rotation { Value = q };
				PolarCoordinates.Position[i] = new Position { Value = world };
			}
		}
	}
}
