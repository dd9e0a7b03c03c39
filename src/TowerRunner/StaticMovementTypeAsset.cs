/*
 * Adds no members; CreateAssetMenu lets instances be created from Unity's Assets menu.
 */
using UnityEngine;

namespace TowerRunner
{
	[CreateAssetMenu]
	public class StaticMovementTypeAsset : MovementTypeAsset
	{
	}
}
