/*
 * Level data assets: a collection of levels and color states, and for each level its grid size,
 * geometry, start position, random-fill blocks and required columns. Game.Start and
 * TowerFactory.Fill read these. The file also holds an obstacle description asset.
 */
using System;
using ProceduralToolkit;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace TowerRunner
{
    [CreateAssetMenu]
    public class LevelCollectionAsset : ScriptableObject
    {
      
        public ColumnCollectionAsset ColumnCollectionAsset;
        
        public LevelDescriptionAsset[] Levels;

        public ColorState[] ColorStates;

        
    }

    [CreateAssetMenu]
    public class LevelDescriptionAsset : ScriptableObject
    {
        public ColorState ColorState;
        public float Radius = 5;
        public float FloorHeight = 1.1f;
        public int Floors;
        /// <summary>
        /// A level's grid has Floors × Sides cells; 10 floors of 8 sides make 80.
        /// </summary>
        public int Sides = 8;
        public int PerRubin = 12;
        public int RewardForLevel = 20;
        public int StartSegment;
        public int StartFloor;

        [Serializable]
        public struct BlockDescription
        {
            public int Difficulty;
            /// <summary>
            /// Each column of this Difficulty enters the draw pool Amount times, so a larger Amount
            /// makes it likelier to be drawn.
            /// </summary>
            public int Amount;
        }

        public BlockDescription[] Blocks;
        public uint Seed;

        [Serializable]
        public class ColumnPosition
        {
            public int floor;
            public int segment;
            public ColumnDescriptionAsset Column;
        }

        /// <summary>
        /// Placed before the random fill; the empty default gives levels without required columns a
        /// Length of 0.
        /// </summary>
        public ColumnPosition[] RequiredPositions = new ColumnPosition[0];

        public float CameraOffset = 3;
        public float CharacterOffset = 1;
    }

    [CreateAssetMenu]
    public class ObstacleDescriptionAsset : ScriptableObject
    {
        public int FloorSize;
        public int SegmentSize;
        public SegmentTypeAsset PatternSegmentType;
        public MovementTypeAsset MovementType;
    }
}
