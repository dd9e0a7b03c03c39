/*
 * While a GameOver entity and a camera exist, starts a camera shake from the camera's current
 * position. It also locks every tower-coordinate entity, plays the death sound and shows the game
 * over screen. It runs before SpawnParticleSystem.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Rendering;
using Unity.Transforms;
using UnityEngine;

namespace TowerRunner
{
	[UpdateBefore(typeof(SpawnParticleSystem))]
	public class GameOverSystem : ComponentSystem
	{
		[Inject] private Groups.PolarCoordinatesItems _polarCoordinatesItems;
		[Inject] private Groups.GameOverGroup GameOver;
		[Inject] private Groups.Camera Camera;

		protected override void OnUpdate()
		{
			if (this.GameOver.Length > 0 && Camera.Length > 0)
			{
				for (int i = 0; i < Camera.Entities.Length; i++)
				{
					// OriginalPosition is the centre that CameraShakeSystem jitters around.
					PostUpdateCommands.AddComponent(Camera.Entities[i], new ShakeData
					{
						OriginalPosition = Camera.Position[i].Value,
						ShakeTime = StaticData.Description.ShakeTime,
						ShakePower = StaticData.Description.ShakePower,
					});
				}

				for (int i = 0; i < _polarCoordinatesItems.Length; i++)
				{
					PostUpdateCommands.AddComponent(_polarCoordinatesItems.Entities[i], new Locked());
				}

				SoundManager.Instance.Death();

				StaticData.UI.ShowGameOver(true);
			}
		}
	}
}
