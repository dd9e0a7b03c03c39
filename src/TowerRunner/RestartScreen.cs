/*
 * Screen shown before restarting a level. It displays the one-based level number and either a
 * rate-us prompt or a share button.
 */
using System.IO;
using TMPro;
using UniRx;
using UnityEngine;

namespace TowerRunner
{
    public class RestartScreen : Screen
    {
        public GameObject ShareRoot;
        public GameObject LikeUsRoot;
        public const string LikeKey = "Liked";

        public int LikeSessionInterval = 15;

        public TextMeshProUGUI LevelText;
        
        public override void Show()
        {
            base.Show();
            LevelText.text = $"Level {StaticData.CurrentLevel + 1}";
            ShowUI();
        }

        private void ShowUI()
        {
            var level = StaticData.CurrentLevel + 1;
            // The rate-us prompt replaces sharing on every LikeSessionInterval-th level, such as
            // levels 15, 30 and 45 with the default of 15. This stops once the player has tapped
            // it and LikeKey is stored.
            if (level >= LikeSessionInterval && level % LikeSessionInterval == 0 && !PlayerPrefs.HasKey(LikeKey))
            {
                LikeUsRoot.SetActive(true);
                ShareRoot.SetActive(false);
                return;
            }
            LikeUsRoot.SetActive(false);
            ShareRoot.SetActive(true);
        }
        
        public void OnLikeClick()
        {
            PlayerPrefs.SetInt(LikeKey, 1);
            Application.OpenURL("market://details?id=" + Application.identifier);
        }

        public void OnShareClick()
        {
            // The screenshot file is written at the end of the frame, so Share is not called right
            // away. It runs as the completion callback of an empty stream delayed by 10 frames.
            ScreenCapture.CaptureScreenshot(Path.Combine(Application.temporaryCachePath, "share.png"));
            Observable.Empty<Unit>()
                .DelayFrame(10)
                .Subscribe(_ =>
                {
                }, e=>{}, Share);
        }

        public void Share()
        {
            var imagePath= Path.Combine(Application.temporaryCachePath, "share.png");
            var androidPath = $"https://play.google.com/store/apps/details?id={Application.identifier}";
            var share = new NativeShare();
            share.SetText($"OMG! I'm at level {StaticData.CurrentLevel + 1} in #JumpIO! Can you do better?  {androidPath}");
            share.SetTitle("Jump.io endless runner");
            share.AddFile(imagePath);
            share.Share();
        }
       
    }
}
