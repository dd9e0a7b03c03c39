/*
 * Fills the free cells of a level grid with randomly chosen column figures, one batch of cells per
 * Execute. For each cell that Grid leaves empty, it draws items from PossibleItems without
 * replacement until one fits. The fitting item is then written into OutputGrid and DebugGrid
 * through TowerFactory.
 */
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;

namespace TowerRunner
{
    public struct RandomFillJob : IJobParallelForBatch
    {
        [ReadOnly] public NativeArray<int> Grid;
        [NativeDisableParallelForRestriction] public NativeArray<int> OutputGrid;
        [NativeDisableParallelForRestriction] public NativeArray<int> DebugGrid;
        public int Sides;
        public uint Seed;

        public int FigureIndex;
        [ReadOnly] public NativeList<ColumnDescriptionData> PossibleItems;

        public void Execute(int startIndex, int count)
        {
            // Each batch gets its own seed from Seed and its start index; Seed 3 and startIndex 16
            // give 3 × 16 + 10 = 58.
            var random = new Random(Seed * (uint)startIndex + 10);

            var indexes = new NativeList<int>(Allocator.Temp);

            for (int i = 0; i < count; i++)
            {
                indexes.Clear();

                // The index list is rebuilt for each cell, so every cell draws from all items.
                for (int j = 0; j < PossibleItems.Length; j++)
                {
                    indexes.Add(j);
                }

                var outputIndex = startIndex + i;
                var inputGrid = Grid[outputIndex];

                if (inputGrid != 0)
                {
                    continue;
                }

                var floor = outputIndex / Sides;
                var segment = outputIndex % Sides;

                ColumnDescriptionData description;

                bool canPut = false;
                do
                {
                    var index = random.NextInt(indexes.Length);
                    var itemIndex = indexes[index];
                    indexes.RemoveAtSwapBack(index);

                    description = PossibleItems[itemIndex];
                    // Figures must stay inside this batch's cells, so parallel batches never write
                    // the same cells; a cell already covered by an earlier figure fails this check
                    // for every item.
                    if (TowerFactory.CanPut(ref OutputGrid, floor, segment, description.FloorSize,
                        description.SegmentSize, Sides, startIndex, startIndex + count))
                    {
                        canPut = true;
                        break;
                    }
                }
                while (indexes.Length > 0);

                // When no item fits, the cell stays 0.
                if (!canPut)
                    continue;
                
                FigureIndex++;
                TowerFactory.Put(ref description, ref OutputGrid, floor, segment, Sides);
                // The debug value is floor × 100 plus the running figure count: floor 3 with
                // FigureIndex 5 gives 305.
                TowerFactory.PutDebug(ref description, ref DebugGrid, floor, segment, Sides, floor * 100 + FigureIndex);
            }

            indexes.Dispose();
        }
    }
}
