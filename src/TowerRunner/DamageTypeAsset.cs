/*
 * A segment type asset with no members of its own, which the create menu offers as a separate
 * asset kind.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TowerRunner
{
    [CreateAssetMenu]
    public class DamageTypeAsset : SegmentTypeAsset
    {
    }
}
