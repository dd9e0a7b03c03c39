using Unity.Entities;
using UnityEngine;

namespace TowerRunner
{
    /// <summary>
    /// Shows on the HUD how far the player is through the current level: 0 at its first floor, 1 at
    /// its top.
    /// </summary>
    public class ProgressSystem : ComponentSystem
    {
        [Inject] public Groups.ActivePlayer ActivePlayer;
        [Inject] public Groups.LevelDataGroup LevelData;

        protected override void OnUpdate()
        {
            if (ActivePlayer.Length == 0 || LevelData.Length == 0)
            {
                return;
            }

            var levelData = LevelData.Get;
            StaticData.UI.GameHUD.Progress.value = Mathf.Clamp01((ActivePlayer.TowerCoordinates[0].Floor - levelData.FloorStart) / levelData.Floors);
        }
    }
}
