/*
 * Once the active player passes half of the current level's floors, shifts every floor-based value
 * down by the level's floor count. FloorStart records the shift, a CreateLevel request for the
 * next index is queued, and player trails move to match. It runs before the Update phase, so
 * ConvertFromPolarToWorldSystem sees the shifted coordinates in the same frame.
 */
using Unity.Entities;
using UnityEngine;
using UnityEngine.Experimental.PlayerLoop;

namespace TowerRunner
{
	[UpdateBefore(typeof(Update))]
	public class GenerateNewLevelSystem : ComponentSystem
	{
		[Inject] public Groups.ActivePlayer ActivePlayer;
		[Inject] public Groups.PlayerViewGroup PlayerViewGroup;
		[Inject] public Groups.TowerCoordinatesGroup TowerCoordinatesGroup;
		[Inject] public Groups.BoundsGroup Bounds;
		[Inject] public Groups.LevelDataGroup LevelDataGroup;
		[Inject] public Groups.CurrentLevelGroup CurrentLevelGroup;
		[Inject] public Groups.FloorMovementBoundsGroup FloorMovementBoundsGroup;

		protected override void OnUpdate()
		{
			if (LevelDataGroup.Length == 0)
			{
				return;
			}

			for (int i = 0; i < ActivePlayer.Length; i++)
			{
				var coordinate = ActivePlayer.TowerCoordinates[i];
				var levelData = LevelDataGroup.Get;
				// With Floors 20 this triggers above floor 10. After the shift, floor 10.5 becomes
				// -9.5, so it does not fire again on the next frame.
				if (coordinate.Floor > levelData.Floors / 2f)
				{
					MoveEverythingDown(levelData.Floors);
					var currentLevel = CurrentLevelGroup.Index;

					// ChangeLevelSystem compares the player's floor against FloorStart plus
					// Floors, so lowering FloorStart keeps the level end at the same place on the
					// tower.
					levelData.FloorStart -= levelData.Floors;
					LevelDataGroup.LevelData[0] = levelData;

					PostUpdateCommands.CreateEntity();
					// AddComponent without an entity targets the entity created just above.
					PostUpdateCommands.AddComponent(new CreateLevel { Index = currentLevel + 1 });

					// The world-unit drop for trail points: Floors 20 with FloorHeight 0.5 gives
					// 10.
					var heightOffset = levelData.FloorHeight * levelData.Floors;

					for (int j = 0; j < PlayerViewGroup.Length; j++)
					{
						var id = PlayerViewGroup.ViewLink[j].Id;
						var view = ViewCache.ViewInstances[id].GetComponent<CharacterView>();

						var trail = view.TrailRenderer;
						// Trail points are in world space, so they must shift with the tower or
						// the trail would stretch. The buffer grows to hold every point.
						if (_positions.Length < trail.positionCount)
						{
							_positions = new Vector3[trail.positionCount];
						}
						var count = trail.GetPositions(_positions);
						for (int k = 0; k < count; k++)
						{
							var position = _positions[k];
							position.y -= heightOffset;
							_positions[k] = position;
						}
						trail.SetPositions(_positions);
					}
				}
			}
		}

		/// <summary>
		/// Subtracts the same floor count from coordinates, from all four bound values and from
		/// movement bounds, so their relations stay unchanged.
		/// </summary>
		private void MoveEverythingDown(int floors)
		{
			for (int i = 0; i < TowerCoordinatesGroup.Length; i++)
			{
				var coordinate = TowerCoordinatesGroup.TowerCoordinates[i];
				coordinate.Floor -= floors;
				TowerCoordinatesGroup.TowerCoordinates[i] = coordinate;
			}

			for (int i = 0; i < Bounds.Length; i++)
			{
				var bound = Bounds.Bounds[i];
				bound.Max -= floors;
				bound.Min -= floors;
				bound.CurrentMin -= floors;
				bound.CurrentMax -= floors;
				Bounds.Bounds[i] = bound;
			}

			for (int i = 0; i < FloorMovementBoundsGroup.Length; i++)
			{
				var movementBounds = FloorMovementBoundsGroup.FloorMovementBounds[i];
				movementBounds.MaxFloor -= floors;
				movementBounds.MinFloor -= floors;
				FloorMovementBoundsGroup.FloorMovementBounds[i] = movementBounds;
			}
		}

		/// <summary>
		/// Starts with room for 30 points and is replaced by a larger array when a trail holds
		/// more.
		/// </summary>
		private Vector3[] _positions = new Vector3[30];
	}
}
