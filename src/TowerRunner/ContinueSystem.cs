/*
 * Resumes play after a game over when a Continue entity exists. It lifts the player clear of the
 * death bound, stops its fall and clears nearby fire segments. It also unlocks locked entities and
 * removes the game over state. The FirstClick entity it creates keeps GravitySystem idle while
 * that entity exists.
 */
using Unity.Entities;

namespace TowerRunner
{
	public class ContinueSystem : ComponentSystem
	{
		[Inject] public Groups.Continue Continue;
		[Inject] public Groups.Segments Segments;
		[Inject] public Groups.AnyPlayer ActivePlayer;
		[Inject] public Groups.LockedGroup LockedGroup;
		[Inject] public Groups.InFireGroup InFire;
		[Inject] public Groups.GameOverGroup GameOver;
		[Inject] public Groups.BoundsGroup Bounds;

		protected override void OnUpdate()
		{
			if (!Continue.Any)
			{
				return;
			}

			// Only the first player entity is handled.
			var playerView = ActivePlayer.TowerCoordinates[0];
			var floor = playerView.Floor;
			// Example: with CurrentMin 2 and FloorDeathOffset 1.5, a player at or below floor 2
			// moves up to 3.5.
			if (floor <= Bounds.CurrentMin)
			{
				floor = Bounds.CurrentMin + StaticData.Description.FloorDeathOffset;
				playerView.Floor = floor;
			}
			ActivePlayer.TowerCoordinates[0] = playerView;

			PostUpdateCommands.SetComponent(ActivePlayer.Entities[0], new VerticalSpeed());

			for (int i = 0; i < Segments.Length; i++)
			{
				var type = Segments.SegmentType[i].Type;
				var coordinate = Segments.PolarCoordinates[i];
				if (type == SegmentType.FIRE)
				{
					var currentFloor = coordinate.Floor;
					// Uses the adjusted floor: at 3.5 with offset 1.5, fire segments strictly
					// between floors 2 and 5 are marked to die.
					if (currentFloor > floor - StaticData.Description.FloorDeathOffset && currentFloor < floor + StaticData.Description.FloorDeathOffset)
					{
						PostUpdateCommands.AddComponent(Segments.Entities[i], new Die());
					}
				}
			}

			for (int i = 0; i < LockedGroup.Length; i++)
			{
				PostUpdateCommands.RemoveComponent<Locked>(LockedGroup.Entities[i]);
			}

			PostUpdateCommands.CreateEntity(Archetypes.FirstClick);

			for (int i = 0; i < Continue.Length; i++)
			{
				PostUpdateCommands.DestroyEntity(Continue.Entities[i]);
			}

			for (int i = 0; i < InFire.Length; i++)
			{
				PostUpdateCommands.DestroyEntity(InFire.Entities[i]);
			}

			for (int i = 0; i < GameOver.Length; i++)
			{
				PostUpdateCommands.DestroyEntity(GameOver.Entities[i]);
			}
			StaticData.UI.ShowGameOver(false);
		}
	}
}
