/*
 * Unity ECS component data for a tower runner game: plain value structs that are attached to
 * entities. Many of them are empty tags whose presence alone marks an entity, such as Locked, Die
 * or Ignore, and the query structs in Groups exclude these with SubtractiveComponent. Positions
 * are kept as TowerCoordinates (an angle and a floor) next to a Radius. The PolarCoordinatesItems
 * query in Groups reads those values and writes Position and Rotation.
 */
using Unity.Entities;
using Unity.Mathematics;

namespace TowerRunner
{
    public struct AddRubin : IComponentData
    {
        public int Value;
    }

    public struct AngleMovementBounds : IComponentData
    {
        public float Min;
        public float Max;
    }

    public struct AngularSpeed : IComponentData
    {
        public float Value;
    }

    /// <summary>
    /// Marked Serializable so Unity's serializer can store these four timing values, for instance
    /// as a field of a MonoBehaviour or an asset.
    /// </summary>
    [System.Serializable]
    public struct AnimationInfo : IComponentData
    {
        public float ShowVelocity;
        public float Delay;
        public float HideVelocity;
        public float DelayBeforeNext;
    }
    
    public struct CameraMarker : IComponentData
    {
    }

    public struct ChangeSegmentType : IComponentData
    {
        public int Type;
    }
    
    public struct CharacterViewMarker : IComponentData
    {
    }

    /// <summary>
    /// Unlike its neighbours, this struct does not implement IComponentData, so it cannot be added
    /// to an entity as a component; it is only a plain value holder.
    /// </summary>
    public struct ColumnDescriptionData
    {
        public int FloorSize;
        public int SegmentSize;
        public int Id;
    }

    public struct ContinueLevel : IComponentData
    {
    }

    public struct CreateLevel : IComponentData
    {
        public int Index;
    }

    public struct CurrentLevel : IComponentData
    {
        public int Index;
    }
    
    public struct CurrentSpikeState : IComponentData
    {
        public int Value;
    }

    public struct Die : IComponentData
    {
    }

    public struct DynamicType : IComponentData
    {
        public int FirstType;
        public int SecondType;
        public float FirstTime;
        public float SecondTime;
    }
    
    public struct DynamicTypeTime : IComponentData
    {
        public float Value;
    }

    public struct FirstClick : IComponentData
    {
    }

    public struct FloorMovementBounds : IComponentData
    {
        public float MinFloor;
        public float MaxFloor;
    }

    public struct GameOver : IComponentData
    {
    }

    public struct Ignore : IComponentData
    {
    }

    public struct InFire : IComponentData
    {
    }

    public struct LevelData : IComponentData
    {
        public float Radius;
        public float FloorHeight;
        public int Floors;
        public int PerRubin;
        public float FloorStart;
        public int Sides;
    }

    public struct Locked : IComponentData
    {
    }

    public struct Player : IComponentData
    {
    }

    public struct PlayerRotation : IComponentData
    {
        public float Value;
    }

    public struct Radius : IComponentData
    {
        public float Value;
    }

    public struct SegmentBounds : IComponentData
    {
        public int Min;
        public int Max;
        public float CurrentMax;
        public float CurrentMin;
    }

    /// <summary>
    /// Type holds one of the int constants declared here (0, 1, 3 or 4), not a SegmentTypes value.
    /// SegmentTypes numbers its members 0, 1 and 2, so an int must be read against one scheme or
    /// the other.
    /// </summary>
    public struct SegmentType : IComponentData
    {
        public const int SIMPLE = 0;
        public const int FIRE = 1;
        public const int AnimatedSpike = 3;
        public const int Empty = 4;

        public int Type;
    }

    public enum SegmentTypes
    {
        Simple,
        Spike,
        Rubin
    }

    public struct ShakeData : IComponentData
    {
        public float ShakePower;
        public float ShakeTime;
        public float3 OriginalPosition;
    }

    /// <summary>
    /// Four spike states as int constants rather than enum members, so an int field such as
    /// CurrentSpikeState.Value can carry them directly.
    /// </summary>
    public static class SpikeState
    {
        public const int Show = 0;
        public const int WaitingToHide = 1;
        public const int Hide = 2;
        public const int WaitingToShow = 3;
    }

    /// <summary>
    /// Floor is a float, so an entity can sit between two floors rather than only on whole ones.
    /// </summary>
    public struct TowerCoordinates : IComponentData
    {
        public float Angle;
        public float Floor;
    }

    public struct VerticalSpeed : IComponentData
    {
        public float Value;
    }

    public struct ViewLink : IComponentData
    {
        public long Id;
    }

    /// <summary>
    /// Entity is an index-and-version handle, so this reference stops matching a live entity once
    /// that parent is destroyed.
    /// </summary>
    public struct WantToBeAdded : IComponentData
    {
        public Entity Parent;
    }
}
