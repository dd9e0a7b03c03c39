/*
 * Describes one column pattern: a FloorSize by SegmentSize block in which obstacles sit at given
 * offsets. GetValue and GetMovementValue take one cell of the block and return the segment type id
 * or movement type id of the obstacle that covers it, or 0 when no obstacle covers it.
 */
using UnityEngine;

namespace TowerRunner
{
    [CreateAssetMenu]
    public class ColumnDescriptionAsset : ScriptableObject
    {
        public int Id;
        public int FloorSize;
        public int SegmentSize;
        public ObstaclePosition[] Pattern;

        [System.Serializable]
        public class ObstaclePosition
        {
            public int FloorOffset;
            public int SegmentOffset;
            public ObstacleDescriptionAsset Obstacle;
        }

        /// <summary>
        /// Copies only the id and both sizes into the data struct. Pattern is not copied.
        /// </summary>
        public void CreateData(ref ColumnDescriptionData data)
        {
            data.FloorSize = FloorSize;
            data.SegmentSize = SegmentSize;
            data.Id = Id;
        }

        /// <summary>
        /// Each obstacle covers floors FloorOffset through FloorOffset+FloorSize-1 and segments
        /// SegmentOffset through SegmentOffset+SegmentSize-1, and the first covering obstacle in
        /// Pattern wins. Example: an obstacle at offsets (1,2) that is 2 floors by 1 segment covers
        /// (1,2) and (2,2), so GetValue(2,2) returns its type id.
        /// </summary>
        public int GetValue(int localFloor, int localSegment)
        {
            foreach (var pos in Pattern)
            {
                for (var floor = 0; floor < pos.Obstacle.FloorSize; floor++)
                {
                    for (var segment = 0; segment < pos.Obstacle.SegmentSize; segment++)
                    {
                        if (floor + pos.FloorOffset == localFloor && segment + pos.SegmentOffset == localSegment)
                        {
                            return pos.Obstacle.PatternSegmentType.Id;
                        }
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Uses the same coverage rule and first-match order as GetValue, but returns the
        /// obstacle's movement type id.
        /// </summary>
        public int GetMovementValue(int localFloor, int localSegment)
        {
            foreach (var pos in Pattern)
            {
                for (var floor = 0; floor < pos.Obstacle.FloorSize; floor++)
                {
                    for (var segment = 0; segment < pos.Obstacle.SegmentSize; segment++)
                    {
                        if (floor + pos.FloorOffset == localFloor && segment + pos.SegmentOffset == localSegment)
                        {
                            return pos.Obstacle.MovementType.Id;
                        }
                    }
                }
            }

            return 0;
        }
    }
}
