/*
 * Stamps column patterns into a flat tower grid. A cell is an origin when its Grid entry is a
 * positive column id and its OutputGrid entry is still -2. For each origin, the pattern is looked
 * up in TowerFactory.Patterns, and every cell of the pattern block gets its segment type in
 * OutputGrid (with -1 for empty cells) and its movement type in MovementTypeGrid. Stamped cells no
 * longer hold -2, so an origin reached later inside an already stamped block is skipped.
 */
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;

namespace TowerRunner
{
    public struct FillObjectsJob : IJob
    {
        [ReadOnly] public NativeArray<int> Grid;
        public NativeArray<int> OutputGrid;
        public NativeArray<int> MovementTypeGrid;

        public int Floors;
        public int Segments;

        public void Execute()
        {
            for (var floor = 0; floor < Floors; floor++)
            {
                for (var segment = 0; segment < Segments; segment++)
                {
                    var id = TowerFactory.GetIndex(floor, segment, Segments);
                    var column = Grid[id];
                    var current = OutputGrid[id];
                    // Only cells still holding -2 are open, and a column id of 0 or less means no
                    // pattern starts here.
                    if (column <= 0 || current != -2)
                    {
                        continue;
                    }

                    if (TowerFactory.Patterns.TryGetValue(column, out var pattern))
                    {
                        for (var tmpFloor = 0; tmpFloor < pattern.FloorSize; tmpFloor++)
                        {
                            for (var tmpSegment = 0; tmpSegment < pattern.SegmentSize; tmpSegment++)
                            {
                                // The block extends to higher floors and segments from the origin.
                                // A pattern 2 floors by 3 segments at floor 4, segment 1 writes
                                // floors 4 to 5 and segments 1 to 3.
                                var tmpId = TowerFactory.GetIndex(floor + tmpFloor, segment + tmpSegment, Segments);
                                var value = pattern.GetValue(tmpFloor, tmpSegment);
                                // A 0 from GetValue becomes -1, so the cell is marked as covered
                                // but empty and never counts as open again.
                                OutputGrid[tmpId] = value == 0 ? -1 : value;
                                MovementTypeGrid[tmpId] = pattern.GetMovementValue(tmpFloor, tmpSegment);
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError($"No pattern for id: {column}");
                    }
                }
            }
        }
    }
}
