/*
 * Detects when the active player climbs past the end of the current level. It then queues the
 * level reward, picks the next level description, rewrites the shared LevelData, updates the HUD
 * and analytics, and saves the reached index. GenerateNewLevelSystem lowers FloorStart as the
 * tower shifts down, which moves this end line along with it.
 */
using System.Linq;
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using Unity.Rendering;
using Unity.Transforms;
using UnityEngine;
using Random = UnityEngine.Random;

namespace TowerRunner
{
	public class ChangeLevelSystem : ComponentSystem
	{
		[Inject] public Groups.ActivePlayer ActivePlayer;
		[Inject] public Groups.LevelDataGroup LevelDataGroup;
		[Inject] public Groups.CurrentLevelGroup CurrentLevelGroup;

		protected override void OnUpdate()
		{
			if (LevelDataGroup.Length == 0)
			{
				return;
			}

			for (int i = 0; i < ActivePlayer.Length; i++)
			{
				var coordinate = ActivePlayer.TowerCoordinates[i];
				var levelData = LevelDataGroup.Get;
				// Example with Floors 20: once the player passes floor 10, everything shifts down
				// 20 and FloorStart becomes -20. This check then fires when the shifted floor
				// exceeds 0, which was floor 20.
				if (coordinate.Floor > levelData.FloorStart + levelData.Floors)
				{
					GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, $"Level_{StaticData.CurrentLevel}");

					var currentLevel = ++CurrentLevelGroup.Index;
					var levels = StaticData.Levels.Levels;

					// Past the end of the list, levels wrap: with 5 levels, index 7 uses level 2.
					var level = levels.ElementAtOrDefault(currentLevel);
					if (level == null)
					{
						level = levels.ElementAt(currentLevel % levels.Length);
					}

					PostUpdateCommands.CreateEntity(Archetypes.AddRubin);
					PostUpdateCommands.SetComponent(new AddRubin
					{
						Value = level.RewardForLevel
					});
                    StaticData.ColorPainter.SetColor(StaticData.GetColor(level));

					levelData.FloorStart = 0;
					levelData.Floors = level.Floors;
					levelData.FloorHeight = level.FloorHeight;
					levelData.Radius = level.Radius;
					levelData.PerRubin = level.PerRubin;
					levelData.Sides = level.Sides;
					LevelDataGroup.LevelData[0] = levelData;

					// The HUD shows 1-based numbers, while the saved index stays 0-based.
					StaticData.UI.GameHUD.CurrentLevel.text = (currentLevel + 1).ToString();
					StaticData.UI.GameHUD.LevelNumber.text = (currentLevel + 1).ToString();
					StaticData.UI.GameHUD.ShowLevelNumber.Play();

					PlayerPrefs.SetInt(Game.CurrentLevelKey, currentLevel);
					GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, $"Level_{currentLevel}");
				}
			}
		}
	}
}
