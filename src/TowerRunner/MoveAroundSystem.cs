/*
 * Advances each entity's tower angle by its angular speed. Where AngleMovementBounds is present,
 * it bounces off the bounds by mirroring the overshoot and reversing the stored speed.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using UnityEngine;

namespace TowerRunner
{
	public class MoveAroundSystem : ComponentSystem
	{
		[Inject] public Groups.AngularMoveGroup AngularMoveGroup;

		protected override void OnUpdate()
		{
			var deltaTime = Time.deltaTime;
			for (int i = 0; i < AngularMoveGroup.Length; i++)
			{
				var entity = AngularMoveGroup.Entities[i];

				var speed = AngularMoveGroup.AngularSpeed[i].Value;
				var newRadius = AngularMoveGroup.TowerCoordinates[i].Angle + speed * deltaTime;

				if (EntityManager.HasComponent<AngleMovementBounds>(entity))
				{

					var angleMovementBounds = EntityManager.GetComponentData<AngleMovementBounds>(entity);
					var min = angleMovementBounds.Min;
					var max = angleMovementBounds.Max;

					// Example: max 1.0 and a new angle of 1.2 give 0.8, and the speed is negated
					// and saved so the next frame moves back.
					if (newRadius > max)
					{
						var overflow = newRadius - max;
						newRadius = max - overflow;
						speed = -speed;
						AngularMoveGroup.AngularSpeed[i] = new AngularSpeed { Value = speed };
					}
					else if (newRadius < min)
					{
						var overflow = min - newRadius;
						newRadius = min + overflow;
						speed = -speed;
						AngularMoveGroup.AngularSpeed[i] = new AngularSpeed { Value = speed };
					}
				}

				// The floor is copied unchanged; only the angle moves here.
				AngularMoveGroup.TowerCoordinates[i] = new TowerCoordinates
				{
					Angle = newRadius,
					Floor = AngularMoveGroup.TowerCoordinates[i].Floor
				};
			}
		}
	}
}
