/*
 * Holds per-character view references and a static registry that maps numeric ids to view
 * GameObjects. Entities store those ids in ViewLink components.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TowerRunner
{
	public class CharacterView : MonoBehaviour
	{
		public TrailRenderer TrailRenderer;
		public GameObject SkinView;
	}

	public class ViewCache
	{
		private static long _id = 0;

		public static readonly Dictionary<long, GameObject> ViewInstances = new Dictionary<long, GameObject>();

		public static TrailRenderer Trail;
		public static CharacterView CharacterView;

		/// <summary>
		/// Ids are pre-incremented from 0, so the first id is 1 and the counter only grows.
		/// </summary>
		public static long Create(GameObject prefab)
		{
			_id++;
			ViewInstances[_id] = Object.Instantiate(prefab);
			return _id;
		}

		public static long CreateFromInstance(GameObject go)
		{
			_id++;
			ViewInstances[_id] = go;
			return _id;
		}
	}
}
