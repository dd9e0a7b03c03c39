/*
 * Declares entity queries in the shape used by Unity's early ECS injection API. In each nested
 * struct, the ComponentDataArray fields name components an entity must have, SubtractiveComponent
 * fields name ones it must not have, and the framework fills the EntityArray and Length with the
 * matching entities. The arrays run in parallel, so index i in every field of one struct refers to
 * the same entity. Several structs add properties that read element 0; these treat the query as a
 * singleton and need Length of at least one. ReadOnly and WriteOnly from Unity.Collections declare
 * how each array is accessed.
 */
using System;
using Unity.Collections;
using Unity.Entities;
using Unity.Transforms;

namespace TowerRunner
{
    public static class Groups
    {
        /// <summary>
        /// Get reads only the first LevelData: with no matching entity the index is out of range,
        /// and with several the others are ignored.
        /// </summary>
        public struct LevelDataGroup
        {
            public ComponentDataArray<LevelData> LevelData;
            public readonly int Length;
            public LevelData Get => LevelData[0];
        }

        /// <summary>
        /// All five properties read entity 0 only. MaxFloor and MinFloor widen the int Max and Min
        /// to float, and Middle averages the current bounds; for example, CurrentMin 4 and
        /// CurrentMax 10 give (10 + 4) / 2 = 7.
        /// </summary>
        public struct BoundsGroup
        {
            public ComponentDataArray<SegmentBounds> Bounds;
            public readonly int Length;
            public EntityArray Entities;
            
            public float CurrentMin => Bounds[0].CurrentMin;
            public float CurrentMax => Bounds[0].CurrentMax;
            public float MaxFloor => Bounds[0].Max;
            public float MinFloor => Bounds[0].Min;
            public float Middle => (Bounds[0].CurrentMax + Bounds[0].CurrentMin) / 2;
        }

        /// <summary>
        /// Matches the camera only while it is not Locked. Floor reads the floor from its
        /// TowerCoordinates at index 0.
        /// </summary>
        public struct Camera
        {
            public ComponentDataArray<CameraMarker> CameraMarker;
            public ComponentDataArray<Position> Position;
            public ComponentDataArray<Rotation> Rotation;
            public ComponentDataArray<TowerCoordinates> Coordinates;
            public ComponentDataArray<Radius> Radius;
            public SubtractiveComponent<Locked> Locked;
            public EntityArray Entities;
            public readonly int Length;

            public float Floor => Coordinates[0].Floor;
        }

        public struct CreateLevelGroup
        {
            public ComponentDataArray<CreateLevel> CreateLevel;
            public EntityArray Entities;
            public readonly int Length;
            public int Index => CreateLevel[0].Index;
        }

        /// <summary>
        /// The setter replaces the whole component at index 0 with a new CurrentLevel. This is
        /// needed because ComponentDataArray elements are value copies, so changing a returned copy
        /// would not reach the entity.
        /// </summary>
        public struct CurrentLevelGroup
        {
            public ComponentDataArray<CurrentLevel> CurrentLevel;
            public EntityArray Entities;
            public readonly int Length;
            public int Index
            {
                get => CurrentLevel[0].Index;
                set => CurrentLevel[0] = new CurrentLevel
                {
                    Index = value
                };
            }
        }

        /// <summary>
        /// Any is true when at least one entity carries ContinueLevel; it never indexes the array,
        /// so it can be checked on an empty match.
        /// </summary>
        public struct Continue
        {
            public ComponentDataArray<ContinueLevel> ContinueLevel;
            public EntityArray Entities;
            public readonly int Length;

            public bool Any => Length > 0;
        }

        /// <summary>
        /// Players that can move: each needs Player, VerticalSpeed, Position, TowerCoordinates and
        /// AngularSpeed and must not be Locked, and the Player tag is only read.
        /// </summary>
        public struct ActivePlayer
        {
            [ReadOnly]
            public ComponentDataArray<Player> Player;
            public ComponentDataArray<VerticalSpeed> VerticalSpeed;
            public ComponentDataArray<Position> Position;
            public ComponentDataArray<TowerCoordinates> TowerCoordinates;
            public ComponentDataArray<AngularSpeed> AngularSpeed;
            public SubtractiveComponent<Locked> Locked;
            [ReadOnly] public readonly int Length;
            public EntityArray Entities;
        }

        /// <summary>
        /// Inside Groups the name AddRubin refers to this nested struct, so the component of the
        /// same name has to be written as TowerRunner.AddRubin.
        /// </summary>
        public struct AddRubin
        {
            public ComponentDataArray<TowerRunner.AddRubin> Value;
            public EntityArray Entities;
            public readonly int Length;
        }

        /// <summary>
        /// This query and VerticalMoveGroup each pair TowerCoordinates with one speed component and
        /// skip Locked entities, so adding Locked drops an entity out of both.
        /// </summary>
        public struct AngularMoveGroup
        {
            public ComponentDataArray<TowerCoordinates> TowerCoordinates;
            public ComponentDataArray<AngularSpeed> AngularSpeed;
            public SubtractiveComponent<Locked> Locked;
            public readonly int Length;
            public EntityArray Entities;
        }

        /// <summary>
        /// Requires AnimationInfo, DynamicTypeTime, SegmentType, ViewLink and CurrentSpikeState
        /// together. A segment lacking any one of them, such as one with no ViewLink yet, is not
        /// matched.
        /// </summary>
        public struct AnimatedSpikeGroup
        {
            public ComponentDataArray<AnimationInfo> AnimationInfo;
            public ComponentDataArray<DynamicTypeTime> DinamicTypeTime;
            public ComponentDataArray<SegmentType> Segment;
            public ComponentDataArray<ViewLink> ViewLink;
            public ComponentDataArray<CurrentSpikeState> CurrentState;
            public EntityArray Entities;
            public readonly int Length;
        }

        /// <summary>
        /// Unlike ActivePlayer, this query has no Locked exclusion and needs only TowerCoordinates,
        /// so locked players are matched too.
        /// </summary>
        public struct AnyPlayer
        {
            [ReadOnly]
            public ComponentDataArray<Player> Player;
            public ComponentDataArray<TowerCoordinates> TowerCoordinates;
            [ReadOnly]
            public readonly int Length;
            public EntityArray Entities;
        }

        /// <summary>
        /// Every array here is ReadOnly, so this query only reads the camera's position and
        /// rotation.
        /// </summary>
        public struct CameraPosition
        {
            [ReadOnly]
            public ComponentDataArray<CameraMarker> CameraMarker;
            [ReadOnly]
            public ComponentDataArray<Position> Position;
            [ReadOnly]
            public ComponentDataArray<Rotation> Rotation;
            public readonly int Length;
        }

        /// <summary>
        /// Unlike Camera, this query has no Locked exclusion, so a camera holding ShakeData is
        /// matched whether or not it is locked.
        /// </summary>
        public struct CameraShake
        {
            public ComponentDataArray<CameraMarker> CameraMarker;
            public ComponentDataArray<Position> Position;
            public ComponentDataArray<ShakeData> ShakeData;
            public EntityArray Entities;
            public readonly int Length;
        }

        /// <summary>
        /// Matches segments that carry a pending ChangeSegmentType alongside their current
        /// SegmentType; both hold int type codes.
        /// </summary>
        public struct ChangeSegmentTypeGroup
        {
            public ComponentDataArray<ChangeSegmentType> ChangeSegmentType;
            public ComponentDataArray<SegmentType> Segments;
            public EntityArray Entities;
            public readonly int Length;
        }

        /// <summary>
        /// Matches entities that have DynamicType, DynamicTypeTime and SegmentType at once.
        /// </summary>
        public struct DynamicTypeGroup
        {
            public ComponentDataArray<DynamicType> DinamicType;
            public ComponentDataArray<DynamicTypeTime> DinamicTypeTime;
            public ComponentDataArray<SegmentType> Segment;
            public EntityArray Entities;
            public readonly int Length;
        }

        /// <summary>
        /// The field named Player holds the FirstClick tag, not the Player component.
        /// </summary>
        public struct FirstClickGroup
        {
            public ComponentDataArray<FirstClick> Player;
            [ReadOnly]
            public readonly int Length;
            public EntityArray Entities;
        }

        public struct FloorMovementBoundsGroup
        {
            public ComponentDataArray<FloorMovementBounds> FloorMovementBounds;
            public readonly int Length;
        }

        public struct GameOverGroup
        {
            public ComponentDataArray<GameOver> GameOver;
            public readonly int Length;
            public EntityArray Entities;
        }

        public struct InFireGroup
        {
            public ComponentDataArray<InFire> Fire;
            public readonly int Length;
            public EntityArray Entities;
        }

        public struct LockedGroup
        {
            public ComponentDataArray<Locked> Locked;
            public readonly int Length;
            public EntityArray Entities;
        }

        /// <summary>
        /// Parents and WithParent both require only Unity.Transforms.Parent, so they match the same
        /// entities.
        /// </summary>
        public struct Parents
        {
            public ComponentDataArray<Parent> Parent;
            public readonly int Length;
            public EntityArray Entities;
        }

        public struct PlayerViewGroup
        {
            [ReadOnly] public ComponentDataArray<CharacterViewMarker> PlayerViewMarker;
            public ComponentDataArray<ViewLink> ViewLink;
            public ComponentDataArray<Rotation> Rotation;
            public ComponentDataArray<PlayerRotation> PlayerRotation;
            public readonly int Length;
            public EntityArray Entities;
        }

        /// <summary>
        /// TowerCoordinates and Radius are ReadOnly while Position and Rotation are WriteOnly, so
        /// the query reads tower coordinates and writes world transforms. Locked entities are
        /// excluded.
        /// </summary>
        public struct PolarCoordinatesItems
        {
            [ReadOnly]
            public ComponentDataArray<TowerCoordinates> TowerCoordinates;
            [ReadOnly]
            public ComponentDataArray<Radius> Radius;
            [WriteOnly]
            public ComponentDataArray<Position> Position;
            [WriteOnly]
            public ComponentDataArray<Rotation> Rotation;
            public SubtractiveComponent<Locked> Locked;
            public readonly int Length;
            public EntityArray Entities;
        }

        /// <summary>
        /// Segments with a SegmentType and TowerCoordinates (here named PolarCoordinates), leaving
        /// out any tagged Ignore.
        /// </summary>
        public struct Segments
        {
            public ComponentDataArray<SegmentType> SegmentType;
            public ComponentDataArray<TowerCoordinates> PolarCoordinates;
            public SubtractiveComponent<Ignore> Ignore;
            public readonly int Length;
            public EntityArray Entities;
        }

        /// <summary>
        /// The SubtractiveComponent named Renderer excludes entities that already have a ViewLink,
        /// leaving only segments with no linked view.
        /// </summary>
        public struct SegmentsWithoutRenderer
        {
            public ComponentDataArray<SegmentType> Segment;
            public SubtractiveComponent<ViewLink> Renderer;
            public readonly int Length;
            public EntityArray Entities;
        }
        
        /// <summary>
        /// Every entity tagged Die, with no other requirement.
        /// </summary>
        public struct SupposedToDie
        {
            public ComponentDataArray<Die> Die;
            public EntityArray Entities;
            public readonly int Length;
        }

        /// <summary>
        /// Any entity with TowerCoordinates that is not tagged Die.
        /// </summary>
        public struct TowerCoordinatesGroup
        {
            public ComponentDataArray<TowerCoordinates> TowerCoordinates;
            public SubtractiveComponent<Die> Die;
            public readonly int Length;
            public EntityArray Entities;
        }
        
        public struct VerticalMoveGroup
        {
            public ComponentDataArray<TowerCoordinates> TowerCoordinates;
            public ComponentDataArray<VerticalSpeed> VerticalSpeed;
            public SubtractiveComponent<Locked> Locked;
            public readonly int Length;
            public EntityArray Entities;
        }

        /// <summary>
        /// ViewLinks and ViewLinksToDie split ViewLink entities on the Die tag. This query excludes
        /// Die and also requires Position, Rotation and LocalToWorld, while ViewLinksToDie requires
        /// Die and nothing more. A ViewLink entity that lacks a transform component and is not
        /// tagged Die is in neither.
        /// </summary>
        public struct ViewLinks
        {
            public ComponentDataArray<Position> Position;
            public ComponentDataArray<Rotation> Rotation;
            public ComponentDataArray<ViewLink> ViewLink;
            public ComponentDataArray<LocalToWorld> LocalToWorld;
            public SubtractiveComponent<Die> Die;
            public readonly int Length;
            public EntityArray Entities;
        }

        public struct ViewLinksToDie
        {
            public ComponentDataArray<ViewLink> ViewLink;
            public ComponentDataArray<Die> Die;
            public readonly int Length;
            public EntityArray Entities;
        }
        
        public struct WithParent
        {
            public ComponentDataArray<Parent> Parent;
            public EntityArray Entities;
            public readonly int Length;
        }
    }
}
