/*
 * Describes the available skins and remembers the selected one in PlayerPrefs. Skin progress is
 * stored as JSON in a file under the persistent data path and held in StaticData.SkinProgressData.
 * LoadStatus must run before anything reads that progress. SaveStatus writes it back and does
 * nothing while it is still null.
 */
using System.IO;
using UnityEngine;

namespace TowerRunner
{
    [CreateAssetMenu]
    public class CharacterCollection : ScriptableObject
    {
        public int LootBoxPrice = 30;
        public int RewardForAd = 100;

        public string CurrentSkinId
        {
            get
            {
                // A missing or empty stored id falls back to the default skin's id.
                var currentSkin = PlayerPrefs.GetString(currentskinkey, "");
                return string.IsNullOrEmpty(currentSkin) ? DefaultSkin.Id : currentSkin;
            }
            set => PlayerPrefs.SetString(currentskinkey, value);
        }

        public SkinDescription DefaultSkin;

        public SkinDescription[] Skins;

        /// <summary>
        /// Returns the first skin in Skins whose Id matches the current id. An id that matches no
        /// entry in Skins yields DefaultSkin.
        /// </summary>
        public SkinDescription GetCurrentSkin()
        {
            var id = CurrentSkinId;
            foreach (var skin in Skins)
            {
                if (skin.Id == id)
                {
                    return skin;
                }
            }

            return DefaultSkin;
        }

        private string SkinProgressDataFileName => Application.persistentDataPath + "/skins";
        private const string currentskinkey = "CurrentSkinKey";

        public void LoadStatus()
        {
            if (File.Exists(SkinProgressDataFileName))
            {
                StaticData.SkinProgressData =
                    JsonUtility.FromJson<SkinProgressData>(File.ReadAllText(SkinProgressDataFileName));
            }
            else
            {
                // With no saved file, a fresh progress record is created with the default skin
                // already bought, so a first run starts out owning it.
                var data = new SkinProgressData();
                data.Buy(DefaultSkin);
                StaticData.SkinProgressData = data;
            }
        }

        public void SaveStatus()
        {
            var progressData = StaticData.SkinProgressData;
            if (progressData != null)
            {
                var fileText = JsonUtility.ToJson(progressData);
                // Overwrites the whole file with the current progress each time.
                File.WriteAllText(SkinProgressDataFileName, fileText);
            }
        }
    }
}
