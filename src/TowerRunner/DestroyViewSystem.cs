/*
 * For each dying entity with a view link, destroys the linked GameObject from ViewCache and then
 * the entity itself. It runs after SyncPositionsSystem.
 */
using Unity.Entities;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TowerRunner
{
	[UpdateAfter(typeof(SyncPositionsSystem))]
	public class DestroyViewSystem : ComponentSystem
	{
		[Inject] public Groups.ViewLinksToDie ViewLinks;

		protected override void OnUpdate()
		{
			for (int i = 0; i < ViewLinks.Length; i++)
			{
				var id = ViewLinks.ViewLink[i].Id;
				Object.Destroy(ViewCache.ViewInstances[id].gameObject);
				PostUpdateCommands.DestroyEntity(ViewLinks.Entities[i]);
			}
		}
	}
}
