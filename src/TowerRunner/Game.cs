/*
 * Sets up a level when the scene starts. Awake copies the inspector references into StaticData.
 * Start, which Unity runs after the Awake calls, reads them back through StaticData and preloads
 * ads. It then fills the entity world for the current level: segment bounds, the CreateLevel and
 * CurrentLevel markers, the character, the camera, the LevelData and a FirstClick entity. The
 * level's description asset also sets the HUD numbers, the color scheme and the zone line mesh,
 * and every third game in a session ends the setup with an interstitial ad.
 */
using System;
using System.Linq;
using ProceduralToolkit;
using Unity.Entities;
using UnityEngine;

namespace TowerRunner
{
    public class Game : MonoBehaviour
    {
        /// <summary>
        /// PlayerPrefs key under which Start stores StartLevel.
        /// </summary>
        public static readonly string CurrentLevelKey = "CurrentLevel";
        public static readonly string RubinAmountKey = "RubinAmount";

        public Logic CurrentLogic;
        public Views CurrentViews;
        public Description CurrentDescription;
        public ParticlePool CurrentParticlePool;
        public UI CurrentUI;
        public LevelCollectionAsset Levels;
        public ColorPainter ColorPainter;
        public CharacterCollection CharacterCollection;
        public bool IsRectangle;

        /// <summary>
        /// -1 means no override; any other value is saved under CurrentLevelKey at every Start.
        /// </summary>
        public int StartLevel = -1;

        void Awake()
        {
            Application.targetFrameRate = 60;
            
            StaticData.isRectangle = false;
            
            // Start and other scripts reach these objects only through StaticData, so these
            // assignments must happen before Start reads StaticData.Logic, StaticData.Levels and
            // the rest.
            StaticData.UI = CurrentUI;
            StaticData.Views = CurrentViews;
            StaticData.Description = CurrentDescription;
            StaticData.Logic = CurrentLogic;
            StaticData.ParticlePool = CurrentParticlePool;
            StaticData.Levels = Levels;
            StaticData.ColorPainter = ColorPainter;
            StaticData.CharacterCollection = CharacterCollection;
        }

        private void Update()
        {
        }

        public void Start()
        {
            if (StartLevel != -1)
            {
                PlayerPrefs.SetInt(CurrentLevelKey, StartLevel);
            }
            
            StaticData.AdManager.RequestVideo();
            StaticData.AdManager.RequestInterstitial();
            StaticData.AdManager.RequestBanner();

            var world = World.Active;

            var entityManager = world.GetOrCreateManager<EntityManager>();

            // Must run before the Archetypes fields are used to create the segment bounds, camera
            // and FirstClick entities below.
            Archetypes.Create(entityManager);
            world.GetOrCreateManager<CreateLevelSystem>().Init();

            var segmentEntity = entityManager.CreateEntity(Archetypes.SegmentBounds);
            // The first segment range spans floors 0 to FloorStep; with the Logic default of 6,
            // both Max and CurrentMax start at 6.
            entityManager.SetComponentData(segmentEntity, new SegmentBounds()
            {
                Min = 0,
                Max = StaticData.Logic.FloorStep,
                CurrentMin = 0,
                CurrentMax = StaticData.Logic.FloorStep
            });

            
            // Read once, so the CreateLevel entity, the CurrentLevel entity and the asset lookup
            // all use the same index.
            int level = StaticData.CurrentLevel;

            var buildEntity = entityManager.CreateEntity();

            entityManager.AddComponentData(buildEntity, new CreateLevel()
            {
                Index = level
            });

            var currentEntity = entityManager.CreateEntity();

            entityManager.AddComponentData(currentEntity, new CurrentLevel()
            {
                Index = level
            });

            var factory = new CharacterFactory(entityManager, CharacterCollection, StaticData.Views.CharacterPrefab);
            CharacterCollection.LoadStatus();
            
            
            var levelDescriptionAssets = StaticData.Levels.Levels;
            // Indexes past the end wrap around: with 10 level assets, level 12 finds no element
            // and falls back to asset 12 % 10 = 2.
            var levelDescriptionAsset = levelDescriptionAssets.ElementAtOrDefault(level);
            if (levelDescriptionAsset == null)
            {
                levelDescriptionAsset = levelDescriptionAssets.ElementAtOrDefault(level % levelDescriptionAssets.Length);
            }

            // The stored index is zero-based, so level 0 shows as 1.
            StaticData.UI.GameHUD.CurrentLevel.text = (level + 1).ToString();

            // Turns the start segment into radians: StartSegment 2 on 8 sides gives 2π·2/8 = π/2.
            // The character stands CharacterOffset outside the tower radius, which is 5 + 1 = 6
            // with the asset defaults.
            var startAngle = (Mathf.PI * 2) * levelDescriptionAsset.StartSegment / levelDescriptionAsset.Sides;
            factory.Create(levelDescriptionAsset.StartFloor, startAngle, 
                levelDescriptionAsset.Radius + levelDescriptionAsset.CharacterOffset);
         
            // The camera's radius is CameraOffset outside the tower, which is 5 + 3 = 8 with the
            // asset defaults.
            var cameraEntity = entityManager.CreateEntity(Archetypes.Camera);
            entityManager.SetComponentData(cameraEntity, new Radius()
                {Value = levelDescriptionAsset.Radius + levelDescriptionAsset.CameraOffset});

            var levelDataEntity = entityManager.CreateEntity();

            entityManager.AddComponentData(levelDataEntity, new LevelData()
            {
                Floors = levelDescriptionAsset.Floors,
                FloorHeight = levelDescriptionAsset.FloorHeight,
                Radius = levelDescriptionAsset.Radius,
                PerRubin = levelDescriptionAsset.PerRubin,
                Sides = levelDescriptionAsset.Sides
            });
            
            StaticData.ColorPainter.SetColor(StaticData.GetColor(levelDescriptionAsset));
            
            // The zone line is a cylinder 0.1 wider than the tower, so it sits just outside the
            // tower's surface.
            var lineMesh = MeshDraft.Cylinder(levelDescriptionAsset.Radius + 0.1f, 60, 1, true).ToMesh();
            StaticData.Views.ZoneLine.sharedMesh = lineMesh;
           
            entityManager.CreateEntity(Archetypes.FirstClick);

            StaticData.UI.GameHUD.LevelNumber.text = (level + 1).ToString();
           
            StaticData.UI.TapToStartScreen.Show(); 
            
            // Counts the games played this session; the interstitial shows on the 3rd, 6th, 9th
            // game and so on.
            StaticData.GamePlayedInCurrentSession++;
            if (StaticData.GamePlayedInCurrentSession >= 3 && StaticData.GamePlayedInCurrentSession % 3 == 0)
            {
                StaticData.AdManager.ShowIntertitial();
            }
        }
    }
}
