/*
 * Ends the run for any active player whose floor drops below the current lower bound. It logs a
 * failed level, locks the player and creates a GameOver entity, which GameOverSystem reacts to.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Rendering;
using Unity.Transforms;
using UnityEngine;

namespace TowerRunner
{
    public class DeathOutOfBoundSystem : ComponentSystem
    {
        [Inject] public Groups.BoundsGroup Bounds;
        [Inject] public Groups.ActivePlayer ActivePlayer;

        protected override void OnUpdate()
        {
            for (int i = 0; i < ActivePlayer.Length; i++)
            {
                // ContinueSystem later places the player FloorDeathOffset above this same bound.
                if (ActivePlayer.TowerCoordinates[i].Floor < Bounds.CurrentMin)
                {
                    GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail, $"Level_{StaticData.CurrentLevel}", "InWater");
                    PostUpdateCommands.AddComponent(ActivePlayer.Entities[i], new Locked());
                    PostUpdateCommands.CreateEntity(Archetypes.GameOverArchetype);
                }
            }
        }
    }
}
