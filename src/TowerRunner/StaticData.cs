/*
 * A global access point. It holds progress values saved in PlayerPrefs, shared references to
 * assets and services assigned elsewhere, and helpers for skin ownership and level colours.
 */
using TowerRunner;
using UnityEngine;

namespace TowerRunner
{
    public static class StaticData
    {
        /// <summary>
        /// The 0-based saved level index; the HUD shows it plus one.
        /// </summary>
        public static int CurrentLevel => PlayerPrefs.GetInt(Game.CurrentLevelKey, 0);

        public static int Rubins
        {
            get => PlayerPrefs.GetInt(Game.RubinAmountKey, 0);
            set
            {
                PlayerPrefs.SetInt(Game.RubinAmountKey, value);
                // Every write saves and notifies listeners, so AddRubinsSystem raises one event
                // per reward.
                RubinsChanged?.Invoke(value);
            }
        }

        public static event System.Action<int> RubinsChanged;

        private const string PlayerGamesKey = "PlayedGames";

        public static int GamePlayedInCurrentSession
        {
            get => PlayerPrefs.GetInt(PlayerGamesKey, 0);
            // Stored in PlayerPrefs, so the count persists across restarts.
            set => PlayerPrefs.SetInt(PlayerGamesKey, value);
        }
        public static Views Views;
        public static Description Description;
        public static Logic Logic;

        public static ParticlePool ParticlePool;
        public static UI UI;
        public static LevelCollectionAsset Levels;

        public static ColorPainter ColorPainter;

        public static AdManager AdManager;

        public static CharacterCollection CharacterCollection;
        public static SkinProgressData SkinProgressData;

        /// <summary>
        /// Selects the flat layout in ConvertFromPolarToWorldSystem.
        /// </summary>
        public static bool isRectangle;

        public static bool IsSkinBought(SkinDescription skinDescription)
        {
            if (skinDescription.Price.PriceType ==  PriceType.Level)
            {
                var levelPassed = StaticData.CurrentLevel;

                // Level-priced skins unlock with progress: Amount 3 counts as bought once
                // CurrentLevel is 2, which is the third level.
                if (skinDescription.Price.Amount <= levelPassed + 1)
                {
                    return true;
                }

                return false;
            }

            // Other price types depend on the purchase record in SkinProgressData.
            return SkinProgressData.IsBought(skinDescription.Id);
        }

        public static ColorState GetColor(LevelDescriptionAsset level)
        {
            var levels = Levels;
            var colorState = level.ColorState;
            if (colorState == null)
            {
                // A level without its own colour cycles through ColorStates by its position: index
                // 7 with 3 states uses state 1.
                var levelIndex = (System.Array.IndexOf(levels.Levels, level)) % levels.ColorStates.Length;
                colorState = levels.ColorStates[levelIndex];
            }

            return colorState;
        }
    }
}
