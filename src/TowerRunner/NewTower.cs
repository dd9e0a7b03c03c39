using System.Collections.Generic;
using System.Linq;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;
using Random = Unity.Mathematics.Random;
using Unity.Collections;
using Unity.Jobs;

namespace TowerRunner
{
    /// <summary>
    /// Lays a level out on a grid of Floors x Sides cells, stored floor by floor, and records its
    /// entities. Fill lays the columns out; CreateTower then records the segments Fill produced.
    /// </summary>
    public class TowerFactory
    {
        /// <summary>
        /// World units per cell in the flat debug layout.
        /// </summary>
        public const int DebugSize = 2;

        /// <summary>
        /// Column Id to its description, from the collection given last.
        /// </summary>
        public static Dictionary<int, ColumnDescriptionAsset> Patterns = new Dictionary<int, ColumnDescriptionAsset>();

        public Transform DebugElementsRoot;
        public Transform UniqueElementsRoot;
        public Transform RequiredElementsRoot;

        private readonly EntityManager _entityManager;
        private readonly ColumnCollectionAsset _columnCollection;
        private NativeArray<int> _segmentTypes;
        private NativeArray<int> _movementTypes;

        public TowerFactory(EntityManager entityManager, ColumnCollectionAsset columnCollection)
        {
            _entityManager = entityManager;
            _columnCollection = columnCollection;
            Patterns = columnCollection.ColumnsCollection.ToDictionary(x => x.Id);
        }

        /// <summary>
        /// Faces out from the tower as Quaternion.AngleAxis(angle, up) turns forward: angle 0 lies on
        /// +z, angle π/2 on +x.
        /// </summary>
        public static float3 GetPosition(float angle, float floor, float floorHeight, float radius)
        {
            return new float3(radius * Mathf.Sin(angle), floor * floorHeight, radius * Mathf.Cos(angle));
        }

        /// <summary>
        /// The tower is round, so a segment past the last side wraps to the first.
        /// </summary>
        public static int GetIndex(int floor, int segment, int segments)
        {
            return floor * segments + (segment % segments + segments) % segments;
        }

        /// <summary>
        /// A figure fits where all its cells are free and inside the batch's [start, end).
        /// </summary>
        public static bool CanPut(ref NativeArray<int> grid, int floor, int segment, int floorSize, int segmentSize,
            int sides, int start, int end)
        {
            for (var f = 0; f < floorSize; f++)
            {
                for (var s = 0; s < segmentSize; s++)
                {
                    var index = GetIndex(floor + f, segment + s, sides);
                    if (index < start || index >= end || grid[index] != 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the column's Id into the figure's first cell and -1 into the rest, so that
        /// FillObjectsJob starts the pattern at the first cell even where the figure wraps.
        /// </summary>
        public static void Put(ref ColumnDescriptionData data, ref NativeArray<int> grid, int floor, int segment, int sides)
        {
            for (var f = 0; f < data.FloorSize; f++)
            {
                for (var s = 0; s < data.SegmentSize; s++)
                {
                    grid[GetIndex(floor + f, segment + s, sides)] = f == 0 && s == 0 ? data.Id : -1;
                }
            }
        }

        public static void PutDebug(ref ColumnDescriptionData data, ref NativeArray<int> debugGrid, int floor, int segment,
            int sides, int value)
        {
            for (var f = 0; f < data.FloorSize; f++)
            {
                for (var s = 0; s < data.SegmentSize; s++)
                {
                    debugGrid[GetIndex(floor + f, segment + s, sides)] = value;
                }
            }
        }

        /// <summary>
        /// RequiredPositions go in first; RandomFillJob fills the rest in batches of floorsPerBatch
        /// floors, seeded by the level's Seed, from the columns of each block's Difficulty (each
        /// Amount times, so Amount weighs the draw); FillObjectsJob then turns the columns into
        /// segment and movement types per cell. With debug on, every filled cell gets a DebugQuad.
        /// </summary>
        public void Fill(ref EntityCommandBuffer commandBuffer, LevelDescriptionAsset level, int floorsPerBatch, bool debug)
        {
            var sides = level.Sides;
            var length = level.Floors * sides;
            var required = new NativeArray<int>(length, Allocator.TempJob);
            var columns = new NativeArray<int>(length, Allocator.TempJob);
            var debugGrid = new NativeArray<int>(length, Allocator.TempJob);

            for (var i = 0; i < level.RequiredPositions.Length; i++)
            {
                var position = level.RequiredPositions[i];
                var data = new ColumnDescriptionData();
                position.Column.CreateData(ref data);
                Put(ref data, ref required, position.floor, position.segment, sides);
                Put(ref data, ref columns, position.floor, position.segment, sides);
                PutDebug(ref data, ref debugGrid, position.floor, position.segment, sides, position.floor * 100 + i + 1);
            }

            var possibleItems = new NativeList<ColumnDescriptionData>(Allocator.TempJob);
            foreach (var block in level.Blocks)
            {
                foreach (var column in _columnCollection.Columns.Where(x => x.Difficulty == block.Difficulty).SelectMany(x => x.Difficulties))
                {
                    var data = new ColumnDescriptionData();
                    column.CreateData(ref data);
                    for (var i = 0; i < block.Amount; i++)
                    {
                        possibleItems.Add(data);
                    }
                }
            }

            new RandomFillJob
            {
                Grid = required,
                OutputGrid = columns,
                DebugGrid = debugGrid,
                Sides = sides,
                Seed = level.Seed,
                FigureIndex = level.RequiredPositions.Length,
                PossibleItems = possibleItems
            }.ScheduleBatch(length, floorsPerBatch * sides).Complete();

            _segmentTypes = new NativeArray<int>(length, Allocator.Persistent);
            _movementTypes = new NativeArray<int>(length, Allocator.Persistent);
            for (var i = 0; i < length; i++)
            {
                _segmentTypes[i] = -2;
            }

            new FillObjectsJob
            {
                Grid = columns,
                OutputGrid = _segmentTypes,
                MovementTypeGrid = _movementTypes,
                Floors = level.Floors,
                Segments = sides
            }.Schedule().Complete();

            if (debug)
            {
                for (var i = 0; i < length; i++)
                {
                    if (debugGrid[i] == 0)
                    {
                        continue;
                    }

                    // Required cells, the first cell of each random figure, and its other cells.
                    var root = required[i] != 0 ? RequiredElementsRoot : columns[i] > 0 ? UniqueElementsRoot : DebugElementsRoot;
                    var quad = Object.Instantiate(StaticData.Views.DebugQuad, root);
                    quad.SetIndex(debugGrid[i]);

                    commandBuffer.CreateEntity();
                    commandBuffer.AddComponent(new TowerCoordinates { Angle = Mathf.PI * 2 * (i % sides) / sides, Floor = i / sides });
                    commandBuffer.AddComponent(new Radius { Value = level.Radius });
                    commandBuffer.AddComponent(new Position());
                    commandBuffer.AddComponent(new Rotation());
                    commandBuffer.AddComponent(new ViewLink { Id = ViewCache.CreateFromInstance(quad.gameObject) });
                }
            }

            required.Dispose();
            columns.Dispose();
            debugGrid.Dispose();
            possibleItems.Dispose();
        }

        /// <summary>
        /// An Obstacle entity for each cell the last Fill gave a segment type, with the data of its
        /// segment type and movement type added.
        /// </summary>
        public void CreateTower(ref EntityCommandBuffer commandBuffer, LevelDescriptionAsset level)
        {
            var sides = level.Sides;
            for (var i = 0; i < _segmentTypes.Length; i++)
            {
                var type = _segmentTypes[i];
                if (type <= 0)
                {
                    continue;
                }

                var angle = Mathf.PI * 2 * (i % sides) / sides;
                float floor = i / sides;
                commandBuffer.CreateEntity(Archetypes.Obstacle);
                commandBuffer.SetComponent(new SegmentType { Type = type });
                commandBuffer.SetComponent(new TowerCoordinates { Angle = angle, Floor = floor });
                commandBuffer.AddComponent(new Radius { Value = level.Radius });
                _columnCollection.SegmentTypeWithId(type).AddData(ref commandBuffer);
                _columnCollection.MovementTypeWithId(_movementTypes[i]).AddData(ref commandBuffer, _entityManager, angle, floor);
            }
        }
    }
}
