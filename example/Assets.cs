/*
 * Builds every ScriptableObject the scenes use in code, each through Make, which creates the
 * instance, names it and runs a setter on it. Segment and movement types come first because
 * obstacles reference them. Obstacles feed the columns, the columns feed the difficulty groups,
 * and the column collection feeds the level collection, so the order of statements matters. The
 * three public fields hold the finished collections. Scenes.Register builds a new Assets on every
 * scene start.
 */
using System;
using TowerRunner;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The assets the scenes reference, in their plainest form: segment and movement types, columns,
    /// three levels, colour states and the skins.
    /// </summary>
    public class Assets
    {
        public readonly ColumnCollectionAsset Columns;
        public readonly LevelCollectionAsset Levels;
        public readonly CharacterCollection Characters;

        public Assets()
        {
            // The id is SegmentType.FIRE, one of the two values SpawnParticleSystem treats as
            // setting the player in fire.
            var spike = Make<DamageTypeAsset>(x => x.Id = SegmentType.FIRE);
            // SpawnParticleSystem compares a segment's type against the same
            // (int)SegmentTypes.Rubin to decide that touching it collects a rubin.
            var rubin = Make<RubinTypeAsset>(x => x.Id = (int)SegmentTypes.Rubin);
            var animated = Make<AnimatedSpikeAsset>(x =>
            {
                x.Id = SegmentType.AnimatedSpike;
                x.AnimationInfo = new AnimationInfo { ShowVelocity = 2, Delay = 1, HideVelocity = 2, DelayBeforeNext = 1 };
            });
            // Refers to spike and rubin by reference, so both must exist before this asset is
            // built.
            var dynamic = Make<DynamicTypeAsset>(x =>
            {
                x.Id = 5;
                x.FirstType = spike;
                x.SecondType = rubin;
                x.FirstTime = 2;
                x.SecondTime = 2;
            });
            var still = Make<StaticMovementTypeAsset>(x => x.Id = 0);
            var sway = Make<AngleMoveTypeAsset>(x =>
            {
                x.Id = 1;
                x.AngleSpeedInRadians = 0.5f;
                x.AngleMoveInRadians = 1;
            });

            // Arguments are id, name, floor size, segment size, then any number of (floor offset,
            // segment offset, obstacle) entries. Here a single 1×1 spike sits at the column's
            // origin cell.
            var spikeColumn = Column(1, "Spike", 1, 1, (0, 0, Obstacle(1, 1, spike, still)));
            var rubinColumn = Column(2, "Rubin", 1, 1, (0, 0, Obstacle(1, 1, rubin, still)));
            // Gap passes no pattern entries, so Column converts an empty tuple array and the
            // column's Pattern is an empty array, not null.
            var gap = Column(3, "Gap", 1, 2);
            var animatedColumn = Column(4, "AnimatedSpike", 1, 1, (0, 0, Obstacle(1, 1, animated, still)));
            var dynamicColumn = Column(5, "Dynamic", 1, 1, (0, 0, Obstacle(1, 1, dynamic, still)));
            var swayingRubin = Column(6, "SwayingRubin", 1, 1, (0, 0, Obstacle(1, 1, rubin, sway)));
            // A 2-floor, 2-segment column: a spike one floor high and two segments wide at (0,0),
            // and a rubin at floor 1, segment 1, above the spike's second cell.
            var wall = Column(7, "Wall", 2, 2, (0, 0, Obstacle(1, 2, spike, still)), (1, 1, Obstacle(1, 1, rubin, still)));

            Columns = Make<ColumnCollectionAsset>(x =>
            {
                // ColumnsCollection lists all seven columns. Columns groups them under
                // difficulties 0 and 1, the two values the levels' Block entries name below.
                x.ColumnsCollection = new[] { spikeColumn, rubinColumn, gap, animatedColumn, dynamicColumn, swayingRubin, wall };
                x.Columns = new[]
                {
                    new ColumnCollectionAsset.ColumnDifficulty { Difficulty = 0, Difficulties = new[] { rubinColumn, gap, swayingRubin } },
                    new ColumnCollectionAsset.ColumnDifficulty { Difficulty = 1, Difficulties = new[] { spikeColumn, animatedColumn, dynamicColumn, wall } }
                };
                x.SegmentTypeAssets = new SegmentTypeAsset[] { spike, rubin, animated, dynamic };
                x.MovementTypeAssets = new MovementTypeAsset[] { still, sway };
            });

            // The first level starts safe (a gap that wraps round the tower), puts a rubin and then
            // a spike in the path of a player who does not tap, and has colours of its own.
            var first = Level("Start", 12, 7, Colors("Ember", 0.9f),
                new[] { Block(0, 3), Block(1, 1) },
                Required(0, 7, gap), Required(1, 0, rubinColumn), Required(1, 6, gap), Required(2, 6, gap), Required(3, 7, spikeColumn));
            // Arguments are name, floor count, seed, colour state, blocks and required positions.
            // Easy passes a null colour state, one block of difficulty 0 with amount 1, and no
            // required positions, so its RequiredPositions is an empty array.
            var easy = Level("Easy", 8, 3, null, new[] { Block(0, 1) });
            // Hard places gaps on floor 0 at segments 0, 2, 4 and 6.
            var hard = Level("Hard", 16, 11, null, new[] { Block(0, 1), Block(1, 2) },
                Required(0, 0, gap), Required(0, 2, gap), Required(0, 4, gap), Required(0, 6, gap));

            // Built after Columns because it stores that collection. The level list order gives
            // the indexes that Scenes.PreviewLevel and the preview command use: 0 Start, 1 Easy, 2
            // Hard.
            Levels = Make<LevelCollectionAsset>(x =>
            {
                x.ColumnCollectionAsset = Columns;
                x.Levels = new[] { first, easy, hard };
                x.ColorStates = new[] { Colors("Dusk", 0.3f), Colors("Dawn", 0.6f) };
            });

            // Arguments are id, name, price type and amount. The default skin costs 0 money.
            var skins = new[]
            {
                Skin("default", "Runner", PriceType.Money, 0),
                Skin("ruby", "Ruby", PriceType.Money, 30),
                Skin("gold", "Gold", PriceType.Level, 3),
                Skin("neon", "Neon", PriceType.Ads, 2)
            };
            Characters = Make<CharacterCollection>(x =>
            {
                // DefaultSkin is the same object as Skins[0], not a copy.
                x.DefaultSkin = skins[0];
                x.Skins = skins;
                x.LootBoxPrice = 30;
            });
        }

        /// <summary>
        /// Sets the asset name to the type name first, so a setter that assigns x.name afterwards
        /// replaces it, as Column, Level, Colors and Skin do.
        /// </summary>
        public static T Make<T>(Action<T> set) where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = typeof(T).Name;
            set(asset);
            return asset;
        }

        private static ObstacleDescriptionAsset Obstacle(int floors, int segments, SegmentTypeAsset type, MovementTypeAsset movement) =>
            Make<ObstacleDescriptionAsset>(x =>
            {
                x.FloorSize = floors;
                x.SegmentSize = segments;
                x.PatternSegmentType = type;
                x.MovementType = movement;
            });

        /// <summary>
        /// Each pattern tuple becomes one ObstaclePosition, keeping floor and segment offsets in
        /// the order given.
        /// </summary>
        private static ColumnDescriptionAsset Column(int id, string name, int floors, int segments,
            params (int floor, int segment, ObstacleDescriptionAsset obstacle)[] pattern) =>
            Make<ColumnDescriptionAsset>(x =>
            {
                x.name = name;
                x.Id = id;
                x.FloorSize = floors;
                x.SegmentSize = segments;
                x.Pattern = Array.ConvertAll(pattern, p => new ColumnDescriptionAsset.ObstaclePosition
                    { FloorOffset = p.floor, SegmentOffset = p.segment, Obstacle = p.obstacle });
            });

        /// <summary>
        /// Block and Required build plain values, not ScriptableObjects, so they bypass Make.
        /// </summary>
        private static LevelDescriptionAsset.BlockDescription Block(int difficulty, int amount) =>
            new LevelDescriptionAsset.BlockDescription { Difficulty = difficulty, Amount = amount };

        private static LevelDescriptionAsset.ColumnPosition Required(int floor, int segment, ColumnDescriptionAsset column) =>
            new LevelDescriptionAsset.ColumnPosition { floor = floor, segment = segment, Column = column };

        /// <summary>
        /// The colour state may be null, as for Easy and Hard, which carry none of their own.
        /// </summary>
        private static LevelDescriptionAsset Level(string name, int floors, uint seed, ColorState colors,
            LevelDescriptionAsset.BlockDescription[] blocks, params LevelDescriptionAsset.ColumnPosition[] required) =>
            Make<LevelDescriptionAsset>(x =>
            {
                x.name = name;
                x.Floors = floors;
                x.Seed = seed;
                x.ColorState = colors;
                x.Blocks = blocks;
                x.RequiredPositions = required;
            });

        /// <summary>Pair 0 paints the HUD, 1 the tower's material, 7 the skin buttons.</summary>
        private static ColorState Colors(string name, float tone) => Make<ColorState>(x =>
        {
            x.name = name;
            // Only tone varies between states. For example, Ember's tone of 0.9 gives a Text
            // colour of (0.9, 0.9, 1) and a Tower colour of (0.9, 0.2, 0.2). Ids 0 and 1 match the
            // pairs Scenes wires to the HUD texts and the tower materials.
            x.Colors = new[]
            {
                new ColorState.ColorPair { Id = 0, Name = "Text", Color = new Color(tone, tone, 1) },
                new ColorState.ColorPair { Id = 1, Name = "Tower", Color = new Color(tone, 0.2f, 0.2f), Color2 = new Color(1, tone, 0) },
                new ColorState.ColorPair
                {
                    Id = 7, Name = "SkinButtons", Color = new Color(tone, tone, tone),
                    Color2 = new Color(0, tone, 0), Color3 = new Color(0.2f, 0.2f, 0.2f), Color4 = new Color(tone, tone, tone)
                }
            };
        });

        /// <summary>
        /// The display name serves as both the asset name and Name, while Id is kept separately.
        /// Preview is a bare Sprite named after the skin.
        /// </summary>
        private static SkinDescription Skin(string id, string name, PriceType priceType, int amount) => Make<SkinDescription>(x =>
        {
            x.name = name;
            x.Id = id;
            x.Name = name;
            x.Price = new Price { PriceType = priceType, Amount = amount };
            x.Preview = new Sprite { name = name };
        });
    }
}
