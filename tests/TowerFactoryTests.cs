/*
 * Checks TowerFactory's grid placement and a built level layout without booting the game. Grids
 * are flat arrays of 8 segments per floor, with index floor * 8 + segment and segments wrapping
 * round the tower. Build resets the engine, creates the archetypes and fills and builds a level
 * through an EntityCommandBuffer. It then plays the buffer back and prints each segment as (floor,
 * segment, type), sorted by floor then segment.
 */
using System;
using System.Linq;
using Example;
using TowerRunner;
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>How a level is laid out: placement on the grid, required positions, seeds, patterns.</summary>
    public class TowerFactoryTests : GameTest
    {
        [Fact]
        public void CanPut_keeps_a_figure_inside_its_batch_and_wraps_round_the_tower()
        {
            var grid = new NativeArray<int>(16, Allocator.Temp);
            // A one-floor, two-segment figure at segment 7 fits by wrapping to segment 0. A
            // two-floor figure fits with limit 16 but not 8, and one starting on floor 1 is
            // refused under 8, so the last argument caps the cells a figure may reach.
            Assert.True(TowerFactory.CanPut(ref grid, 0, 7, 1, 2, 8, 0, 8));
            Assert.True(TowerFactory.CanPut(ref grid, 0, 0, 2, 1, 8, 0, 16));
            Assert.False(TowerFactory.CanPut(ref grid, 0, 0, 2, 1, 8, 0, 8));
            Assert.False(TowerFactory.CanPut(ref grid, 1, 0, 1, 1, 8, 0, 8));

            // GetIndex(0, 8, 8) wraps to cell 0; once that cell holds 3, the wrapping placement at
            // segment 7 is refused.
            grid[TowerFactory.GetIndex(0, 8, 8)] = 3;
            Assert.Equal(3, grid[0]);
            Assert.False(TowerFactory.CanPut(ref grid, 0, 7, 1, 2, 8, 0, 8));
        }

        [Fact]
        public void Put_marks_the_first_cell_with_the_column_and_takes_the_rest()
        {
            var grid = new NativeArray<int>(16, Allocator.Temp);
            var debug = new NativeArray<int>(16, Allocator.Temp);
            var column = new ColumnDescriptionData { FloorSize = 2, SegmentSize = 2, Id = 5 };
            // A 2 by 2 column at floor 0, segment 7 takes cells 7 and 0 on floor 0 and cells 15
            // and 8 on floor 1. Cell 7 gets Id 5 and the other three get -1; PutDebug marks all
            // four with 42.
            TowerFactory.Put(ref column, ref grid, 0, 7, 8);
            TowerFactory.PutDebug(ref column, ref debug, 0, 7, 8, 42);

            Assert.Equal(new[] { -1, 0, 0, 0, 0, 0, 0, 5, -1, 0, 0, 0, 0, 0, 0, -1 }, Enumerable.Range(0, 16).Select(i => grid[i]));
            Assert.Equal(4, Enumerable.Range(0, 16).Count(i => debug[i] == 42));
        }

        private static string Build(Assets assets, LevelDescriptionAsset level)
        {
            EngineHost.Reset();
            var manager = World.Active.GetOrCreateManager<EntityManager>();
            Archetypes.Create(manager);
            var factory = new TowerFactory(manager, assets.Columns);
            var buffer = new EntityCommandBuffer(Allocator.Temp);
            factory.Fill(ref buffer, level, 4, false);
            factory.CreateTower(ref buffer, level);
            buffer.Playback(manager);
            // The angle divided by PI/4 and rounded gives the segment index. Tuple formatting
            // yields text like "(3, 7, type)", which the Contains checks match.
            return string.Join(" ", With<SegmentType>()
                .Select(e => (floor: Get<TowerCoordinates>(e).Floor, segment: Math.Round(Get<TowerCoordinates>(e).Angle / (Mathf.PI / 4)), type: Get<SegmentType>(e).Type))
                .OrderBy(c => c.floor).ThenBy(c => c.segment));
        }

        [Fact]
        public void Fill_lays_required_positions_first_and_repeats_a_seed()
        {
            var assets = new Assets();
            var level = assets.Levels.Levels[0];
            var layout = Build(assets, level);

            // Level 0's required positions are present: FIRE at floor 3, segment 7 and a rubin at
            // floor 1, segment 0. Floor 0 keeps segments 7 and 0 free.
            Assert.Contains($"(3, 7, {SegmentType.FIRE})", layout);
            Assert.Contains($"(1, 0, {(int)SegmentTypes.Rubin})", layout);
            Assert.DoesNotContain("(0, 7,", layout);
            Assert.DoesNotContain("(0, 0,", layout);
            // Building twice with the same seed gives the same layout, and seed 8 changes it.
            Assert.Equal(layout, Build(assets, level));
            level.Seed = 8;
            Assert.NotEqual(layout, Build(assets, level));
        }

        [Fact]
        public void GetValue_takes_the_first_obstacle_where_patterns_overlap()
        {
            ObstacleDescriptionAsset Obstacle(int floors, int segments, int type, int movement) => Assets.Make<ObstacleDescriptionAsset>(x =>
            {
                x.FloorSize = floors;
                x.SegmentSize = segments;
                x.PatternSegmentType = Assets.Make<SegmentTypeAsset>(t => t.Id = type);
                x.MovementType = Assets.Make<AngleMoveTypeAsset>(t => t.Id = movement);
            });
            var column = Assets.Make<ColumnDescriptionAsset>(x => x.Pattern = new[]
            {
                new ColumnDescriptionAsset.ObstaclePosition { Obstacle = Obstacle(1, 2, 1, 0) },
                new ColumnDescriptionAsset.ObstaclePosition { SegmentOffset = 1, Obstacle = Obstacle(2, 2, 2, 1) }
            });

            // Read as (floor, segment): cell (0, 1) lies in both obstacles and takes the first's
            // type 1 and movement 0. On floor 1 only the second, two floors high and offset by 1,
            // covers segments 1 and 2. Segment 0 there is empty and gives 0 and 0.
            Assert.Equal((1, 0), (column.GetValue(0, 1), column.GetMovementValue(0, 1)));
            Assert.Equal((2, 1), (column.GetValue(1, 1), column.GetMovementValue(1, 1)));
            Assert.Equal((2, 1), (column.GetValue(1, 2), column.GetMovementValue(1, 2)));
            Assert.Equal((0, 0), (column.GetValue(1, 0), column.GetMovementValue(1, 0)));
        }
    }
}
