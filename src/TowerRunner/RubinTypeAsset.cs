/*
 * Segment type asset with no data of its own, creatable from the asset menu.
 */
using UnityEngine;

namespace TowerRunner
{
    [CreateAssetMenu]
    public class RubinTypeAsset : SegmentTypeAsset
    {
        
    }
}
