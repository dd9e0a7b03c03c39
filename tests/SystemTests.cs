/*
 * Exercises single ECS systems. Some tests use entities made with Create and stepped with Update.
 * Others use a booted game whose components are overwritten before a system runs. Where several
 * systems are needed they are stepped in a fixed order, for example ChangeDynamicTypeSystem before
 * ChangeSegmentTypeSystem. EngineHost.Frame or a short wait lets destroyed views disappear.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using TowerRunner;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The rules the game's systems keep: moves, spikes, dynamic segments, touches, the
    /// continue, a level passed, the world shifted down.</summary>
    public class SystemTests : GameTest
    {
        [Theory]
        [InlineData(0.95f, 6f)]
        [InlineData(0.05f, -6f)]
        public void Move_systems_bounce_off_both_bounds(float at, float speed)
        {
            // Each case starts 0.05 from a bound, moving toward it at speed 6, so one step would
            // cross it. Both systems instead reverse the speed and leave the angle or floor where
            // it was, to 4 decimals.
            var around = Create(new TowerCoordinates { Angle = at }, new AngularSpeed { Value = speed }, new AngleMovementBounds { Min = 0, Max = 1 });
            var vertical = Create(new TowerCoordinates { Floor = at }, new VerticalSpeed { Value = speed }, new FloorMovementBounds { MinFloor = 0, MaxFloor = 1 });
            Update<MoveAroundSystem>();
            Update<MoveVerticalSystem>();

            Assert.Equal(at, Get<TowerCoordinates>(around).Angle, 4);
            Assert.Equal(-speed, Get<AngularSpeed>(around).Value);
            Assert.Equal(at, Get<TowerCoordinates>(vertical).Floor, 4);
            Assert.Equal(-speed, Get<VerticalSpeed>(vertical).Value);
        }

        [Fact]
        public void AnimatedSpike_cycles_and_leaves_the_segment_empty_while_lowered()
        {
            var view = new GameObject("AnimatedSpike");
            var spike = view.AddComponent<SpikeView>();
            spike.SpikeRoot = new GameObject("Root").transform;
            spike.MaxSpikePosition = new Vector3(0, 0.1f, 0);
            var entity = Create(new AnimationInfo { ShowVelocity = 6, Delay = 0.05f, HideVelocity = 6, DelayBeforeNext = 0.05f },
                new DynamicTypeTime(), new SegmentType { Type = SegmentType.AnimatedSpike },
                new ViewLink { Id = ViewCache.CreateFromInstance(view) }, new CurrentSpikeState());

            // Records each change of the (spike state, segment type) pair over 20 updates. The
            // segment turns Empty from WaitingToShow through Show and turns back to AnimatedSpike
            // at WaitingToHide, so a lowered spike leaves nothing to touch.
            var seen = new List<(int, int)>();
            for (var i = 0; i < 20; i++)
            {
                Update<AnimatedSpikeSystem>();
                var now = (Get<CurrentSpikeState>(entity).Value, Get<SegmentType>(entity).Type);
                if (seen.LastOrDefault() != now) seen.Add(now);
            }

            Assert.Equal(new[]
            {
                (SpikeState.WaitingToHide, SegmentType.AnimatedSpike), (SpikeState.Hide, SegmentType.AnimatedSpike),
                (SpikeState.WaitingToShow, SegmentType.Empty), (SpikeState.Show, SegmentType.Empty),
                (SpikeState.WaitingToHide, SegmentType.AnimatedSpike)
            }, seen.Take(5));
        }

        [Fact]
        public void Dynamic_segment_switches_type_after_each_time_and_drops_its_view()
        {
            var view = new GameObject("Spike");
            // With FirstTime 0.04 and SecondTime 0.1, the segment keeps type 1 for two updates and
            // type 2 for the next six, and is type 1 again by the tenth. The switch drops the
            // ViewLink.
            var entity = Create(new DynamicType { FirstType = 1, SecondType = 2, FirstTime = 0.04f, SecondTime = 0.1f },
                new DynamicTypeTime(), new SegmentType { Type = 1 }, new ViewLink { Id = ViewCache.CreateFromInstance(view) });
            var types = new List<int>();
            for (var i = 0; i < 10; i++)
            {
                Update<ChangeDynamicTypeSystem>();
                Update<ChangeSegmentTypeSystem>();
                types.Add(Get<SegmentType>(entity).Type);
            }

            Assert.Equal(new[] { 1, 1, 2, 2, 2, 2, 2, 2 }, types.Take(8));
            Assert.Equal(1, types[9]);
            Assert.False(Entities.HasComponent<ViewLink>(entity));
            EngineHost.Frame();
            // A destroyed Unity object compares as false, so this checks that the next engine
            // frame destroyed the view.
            Assert.False(view);
        }

        [Fact]
        public void Touch_counts_within_the_cell_less_the_margins_and_a_spike_only_while_raised()
        {
            Host.Boot();
            var at = Get<TowerCoordinates>(Player);
            // One cell is PI/4 radians, an eighth of the tower. A rubin 0.41 floors above the
            // player is not touched, and an Empty segment on the player's spot does nothing.
            var cell = Mathf.PI / 4;
            Create(new SegmentType { Type = (int)SegmentTypes.Rubin }, new TowerCoordinates { Angle = at.Angle, Floor = at.Floor + 0.41f });
            Create(new SegmentType { Type = SegmentType.Empty }, new TowerCoordinates { Angle = at.Angle, Floor = at.Floor });
            Update<SpawnParticleSystem>();
            Assert.Empty(With<AddRubin>());
            Assert.Empty(With<InFire>());

            // An AnimatedSpike 0.39 floors below and 0.39 cells to the side is touched and sets
            // InFire. The side offset is written as 8 - 0.39 cells, so the touch must wrap round
            // the tower.
            Create(new SegmentType { Type = SegmentType.AnimatedSpike }, new TowerCoordinates { Angle = at.Angle + (8 - 0.39f) * cell, Floor = at.Floor - 0.39f });
            Update<SpawnParticleSystem>();
            Assert.Single(With<InFire>());
            Assert.Contains("[analytics] Fail Level_0 InFire", Output.ToString());
        }

        [Fact]
        public void Continue_after_the_lava_revives_above_it_and_clears_fire_nearby()
        {
            Host.Boot();
            // After a tap the player ends in the lava by 1.2 s and fails with InWater rather than
            // InFire, with one death particle.
            Do("tap", "wait 1.2");
            Assert.Contains("[analytics] Fail Level_0 InWater", Output.ToString());
            Assert.Equal(1, Count("[particle] DeathParticle plays"));
            var fires = With<SegmentType>().Where(s => Get<SegmentType>(s).Type == SegmentType.FIRE).Select(s => Get<TowerCoordinates>(s).Floor).ToList();

            Do("click Continue", "wait 0.1");
            // Continue revives the player at floor 2 with vertical speed 0. It removes FIRE
            // segments on floors strictly between 0 and 4, the one on floor 3 among them, and
            // leaves the others.
            var floor = Get<TowerCoordinates>(Player).Floor;
            Assert.Equal(2, floor);
            Assert.Equal(0, Get<VerticalSpeed>(Player).Value);
            var left = With<SegmentType>().Where(s => Get<SegmentType>(s).Type == SegmentType.FIRE).Select(s => Get<TowerCoordinates>(s).Floor).ToList();
            Assert.Equal(fires.Where(f => f <= 0 || f >= 4).OrderBy(f => f), left.OrderBy(f => f));
            Assert.Contains(3, fires);
        }

        [Fact]
        public void Passing_the_last_level_rewards_and_wraps_to_the_first()
        {
            PlayerPrefs.SetInt(Game.CurrentLevelKey, 2);
            Host.Boot();
            // At index 2, the player at floor 16.5 passes the level. An AddRubin of 20 is issued,
            // and the new level starts at floor 0 with 12 floors. The index becomes 3, shown as
            // "4" in the colour of Levels[0], the layout it wraps to.
            Entities.SetComponentData(Player, new TowerCoordinates { Floor = 16.5f });
            Update<ChangeLevelSystem>();

            Assert.Equal(20, Get<AddRubin>(With<AddRubin>().Single()).Value);
            var level = Get<LevelData>(With<LevelData>().Single());
            Assert.Equal((0f, 12), (level.FloorStart, level.Floors));
            Assert.Equal(3, StaticData.CurrentLevel);
            Assert.Equal("4", StaticData.UI.GameHUD.CurrentLevel.text);
            Assert.Equal(Scenes.Assets.Levels.Levels[0].ColorState.Colors[0].Color, StaticData.UI.GameHUD.CurrentLevel.color);
        }

        [Fact]
        public void Past_half_a_level_the_world_shifts_down_and_the_next_level_is_built()
        {
            PlayerPrefs.SetInt(Game.CurrentLevelKey, 1);
            Host.Boot();
            Do("wait 0.1");
            var segment = With<SegmentType>().First();
            var floor = Get<TowerCoordinates>(segment).Floor;
            var trail = new Vector3[30];
            ViewCache.CharacterView.TrailRenderer.GetPositions(trail);
            var trailHeight = trail[0].y;
            // Floor 4.5 is past half of level 1's 8 floors, so everything shifts down by 8. The
            // segment drops by 8, the player to -3.5, the bounds to -8..-2 and FloorStart to -8.
            // The trail moves by 8 * 1.1 world units along with the player.
            Entities.SetComponentData(Player, new TowerCoordinates { Floor = 4.5f });
            Update<GenerateNewLevelSystem>();

            Assert.Equal(floor - 8, Get<TowerCoordinates>(segment).Floor);
            Assert.Equal(-3.5f, Get<TowerCoordinates>(Player).Floor);
            Assert.Equal((-8, -2, -8f), (Get<SegmentBounds>(With<SegmentBounds>().Single()).Min, Get<SegmentBounds>(With<SegmentBounds>().Single()).Max, Get<LevelData>(With<LevelData>().Single()).FloorStart));
            ViewCache.CharacterView.TrailRenderer.GetPositions(trail);
            Assert.Equal(trailHeight - 8 * 1.1f, trail[0].y, 3);

            // One frame later the next level's segments exist at floor 0 and above.
            Do("wait 0.05");
            Assert.Contains(With<SegmentType>(), s => Get<TowerCoordinates>(s).Floor >= 0);
        }

        [Fact]
        public void Floors_below_DestroyFloor_go_with_their_views()
        {
            Host.Boot();
            var segment = With<ViewLink>().First(Entities.HasComponent<SegmentType>);
            var view = ViewCache.ViewInstances[Get<ViewLink>(segment).Id];
            // A segment moved to floor -31 is destroyed within a frame, and its view with it.
            Entities.SetComponentData(segment, new TowerCoordinates { Floor = -31 });
            Do("wait 0.05");

            Assert.False(Entities.Exists(segment));
            Assert.False(view);
        }
    }
}
