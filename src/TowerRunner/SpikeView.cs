/*
 * Holds the spike root transform and its two end positions.
 */
using UnityEngine;

namespace TowerRunner
{
	public class SpikeView : MonoBehaviour
	{
		public Transform SpikeRoot;
		public Vector3 MaxSpikePosition;
		public Vector3 MinSpikePosition;
	}
}
