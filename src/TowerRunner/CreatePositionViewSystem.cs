/*
 * Gives each non-simple segment in the group a view made from the prefab registered for its type.
 * The ViewCache id goes into a ViewLink. This runs before mesh rendering.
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
	[UpdateBefore(typeof(MeshInstanceRendererSystem))]
	public class CreatePositionViewSystem : ComponentSystem
	{
		[Inject] public Groups.SegmentsWithoutRenderer _group;

		protected override void OnUpdate()
		{
			for (var i = _group.Length - 1; i >= 0; i--)
			{
				var entity = _group.Entities[i];
				var type = _group.Segment[i].Type;
				// SIMPLE segments get no view object here.
				if (type != SegmentType.SIMPLE)
				{
					var id = ViewCache.Create(StaticData.Views.ViewInstances[type].Prefab);
					PostUpdateCommands.AddComponent(entity, new ViewLink { Id = id });
				}
			}
		}
	}
}
