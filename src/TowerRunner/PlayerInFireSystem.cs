/*
 * Turns an InFire mark into a game over by creating a GameOver entity and removing InFire from the
 * first marked entity.
 */
using Unity.Entities;

namespace TowerRunner
{
	[UpdateAfter(typeof(SpawnParticleSystem))]
	public class PlayerInFireSystem : ComponentSystem
	{
		[Inject] public Groups.InFireGroup InFire;

		protected override void OnUpdate()
		{
			PostUpdateCommands.CreateEntity(Archetypes.GameOverArchetype);
			PostUpdateCommands.RemoveComponent(InFire.Entities[0], typeof(InFire));
		}
	}
}
