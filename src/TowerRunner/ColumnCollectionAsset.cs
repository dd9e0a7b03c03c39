/*
 * Catalogs column patterns grouped by difficulty, along with the segment and movement type assets.
 * It looks the type assets up by id with a linear search.
 */
using System.Linq;
using UnityEngine;

namespace TowerRunner
{
    [CreateAssetMenu]
    public class ColumnCollectionAsset : ScriptableObject
    {
        public ColumnDescriptionAsset[] ColumnsCollection;
        public ColumnDifficulty[] Columns;
        public MovementTypeAsset[] MovementTypeAssets;
        public SegmentTypeAsset[] SegmentTypeAssets;

        /// <summary>
        /// Runs from the inspector context menu. It sorts the groups by ascending Difficulty, and
        /// OrderBy is stable, so groups with equal Difficulty keep their relative order.
        /// </summary>
        [ContextMenu("Resort")]
        public void Resort()
        {
            Columns = Columns
                .OrderBy(x => x.Difficulty)
                .ToArray();
        }

        /// <summary>
        /// Returns the first asset whose Id matches. When none matches, it throws
        /// ArgumentOutOfRangeException with the id as the message.
        /// </summary>
        public SegmentTypeAsset SegmentTypeWithId(int itemIndex)
        {
            foreach (var assets in SegmentTypeAssets)
            {
                if (assets.Id == itemIndex)
                {
                    return assets;
                }
            }

            throw new System.ArgumentOutOfRangeException(nameof(itemIndex), itemIndex.ToString());
        }

        /// <summary>
        /// Uses the same search over MovementTypeAssets. Its exception names only the parameter,
        /// not the id.
        /// </summary>
        public MovementTypeAsset MovementTypeWithId(int movementTypeId)
        {
            foreach (var assets in MovementTypeAssets)
            {
                if (assets.Id == movementTypeId)
                {
                    return assets;
                }
            }

            throw new System.ArgumentOutOfRangeException(nameof(movementTypeId));
        }

        [System.Serializable]
        public class ColumnDifficulty
        {
            public int Difficulty;
            public ColumnDescriptionAsset[] Difficulties;
        }
    }
}
