using Unity.Entities;
using Unity.Transforms;
using UnityEngine;

namespace TowerRunner
{
    /// <summary>
    /// The active player touches a segment when its floor and angle fall within the segment's cell,
    /// less DeathDistanceFloor and DeathDistanceSegment. A spike, or a raised animated spike, sets
    /// the player in fire; a rubin is collected with its particle. The death particle plays once at
    /// the player on each game over.
    /// </summary>
    public class SpawnParticleSystem : ComponentSystem
    {
        [Inject] public Groups.ActivePlayer ActivePlayer;
        [Inject] public Groups.AnyPlayer AnyPlayer;
        [Inject] public Groups.Segments Segments;
        [Inject] public Groups.GameOverGroup GameOver;
        [Inject] public Groups.LevelDataGroup LevelData;

        private bool _deathParticleShown;

        protected override void OnUpdate()
        {
            if (GameOver.Length == 0)
            {
                _deathParticleShown = false;
            }
            else if (!_deathParticleShown && AnyPlayer.Length > 0)
            {
                _deathParticleShown = true;
                StaticData.ParticlePool.SpawnDeathParticle(EntityManager.GetComponentData<Position>(AnyPlayer.Entities[0]).Value);
            }

            if (LevelData.Length == 0)
            {
                return;
            }

            var levelData = LevelData.Get;
            var step = Mathf.PI * 2 / levelData.Sides;
            for (var i = 0; i < ActivePlayer.Length; i++)
            {
                var player = ActivePlayer.TowerCoordinates[i];
                for (var j = 0; j < Segments.Length; j++)
                {
                    var entity = Segments.Entities[j];
                    // A segment marked Die (a collected rubin, fire cleared by a continue) is
                    // already gone.
                    if (EntityManager.HasComponent<Die>(entity))
                    {
                        continue;
                    }

                    var segment = Segments.PolarCoordinates[j];
                    // Angle apart in cells, the shorter way round the tower.
                    var cells = (player.Angle - segment.Angle) / step;
                    cells -= levelData.Sides * Mathf.Round(cells / levelData.Sides);
                    if (Mathf.Abs(player.Floor - segment.Floor) >= 0.5f - StaticData.Logic.DeathDistanceFloor ||
                        Mathf.Abs(cells) >= 0.5f - StaticData.Logic.DeathDistanceSegment)
                    {
                        continue;
                    }

                    var type = Segments.SegmentType[j].Type;
                    if (type == SegmentType.FIRE || type == SegmentType.AnimatedSpike)
                    {
                        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail, $"Level_{StaticData.CurrentLevel}", "InFire");
                        PostUpdateCommands.CreateEntity(Archetypes.InFire);
                        return;
                    }

                    if (type == (int)SegmentTypes.Rubin)
                    {
                        PostUpdateCommands.CreateEntity(Archetypes.AddRubin);
                        PostUpdateCommands.SetComponent(new AddRubin { Value = levelData.PerRubin });
                        StaticData.ParticlePool.SpawnRubinCollect(EntityManager.GetComponentData<Position>(entity).Value, levelData.PerRubin);
                        SoundManager.Instance.CollectRubin();
                        StaticData.UI.GameHUD.RubinPunchDirector.Play();
                        PostUpdateCommands.AddComponent(entity, new Die());
                    }
                }
            }
        }
    }
}
