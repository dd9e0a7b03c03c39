/*
 * Advances each entity's floor by its vertical speed. When FloorMovementBounds is present, it
 * reflects the floor at those bounds and reverses the stored speed.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using UnityEngine;

namespace TowerRunner
{
	public class MoveVerticalSystem : ComponentSystem
	{
		[Inject] public Groups.VerticalMoveGroup VerticalMovable;

		protected override void OnUpdate()
		{
			var deltaTime = Time.deltaTime;
			for (int i = 0; i < VerticalMovable.Length; i++)
			{
				var entity = VerticalMovable.Entities[i];
				var speed = VerticalMovable.VerticalSpeed[i].Value;


				var towerCoordinates = VerticalMovable.TowerCoordinates[i];
				var newFloor = towerCoordinates.Floor + speed * deltaTime;

				if (EntityManager.HasComponent<FloorMovementBounds>(entity))
				{
					var floorMovementBounds = EntityManager.GetComponentData<FloorMovementBounds>(entity);
					var min = floorMovementBounds.MinFloor;
					var max = floorMovementBounds.MaxFloor;

					if (newFloor > max)
					{
						var overflow = newFloor - max;
						newFloor = max - overflow;
						speed = -speed;
						VerticalMovable.VerticalSpeed[i] = new VerticalSpeed { Value = speed };
					}
					else if (newFloor < min)
					{
						var overflow = min - newFloor;
						newFloor = min + overflow;
						speed = -speed;
						VerticalMovable.VerticalSpeed[i] = new VerticalSpeed { Value = speed };
					}
				}

				// The angle is copied unchanged; only the floor moves here.
				VerticalMovable.TowerCoordinates[i] = new TowerCoordinates
				{
					Angle = towerCoordinates.Angle,
					Floor = newFloor
				};
			}
		}
	}
}
