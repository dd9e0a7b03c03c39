using UnityEngine;

namespace TowerRunner
{
    public class UI : MonoBehaviour
    {
        public GameHUD GameHUD;
        public Screen TapToStartScreen;
        public LoseScreen LoseScreen;
        public SkinScreen SkinScreen;

        /// <summary>
        /// true shows the lose screen with its continue offer and the banner; false hides them again
        /// after a continue.
        /// </summary>
        public void ShowGameOver(bool show)
        {
            if (show)
            {
                LoseScreen.Show();
                LoseScreen.ContinueScreen.Show();
                StaticData.AdManager.ShowBanner();
            }
            else
            {
                LoseScreen.ContinueScreen.Hide();
                LoseScreen.Hide();
                StaticData.AdManager.HideBanner();
            }
        }
    }
}
