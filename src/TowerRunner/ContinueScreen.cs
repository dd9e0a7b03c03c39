/*
 * Offers the player a rewarded ad to continue after losing, with the remaining time shown as an
 * image fill. Show resets the timer and fill, and Update counts down and switches to the restart
 * screen when time runs out. Clicking continue starts the ad and sets a pause flag, which stops
 * the countdown and ignores further clicks. A fully watched ad creates a ContinueLevel entity,
 * while skipping, an unwatched ad or an error switches to the restart screen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Unity.Entities;

namespace TowerRunner
{
    public class ContinueScreen : Screen
    {
        public Image Image;
        public Button ContinueButton;
        private float _timeLeft;

        private bool pause;

        /// <summary>
        /// Countdown length in seconds. It is also the divisor that turns the time left into the
        /// fill fraction.
        /// </summary>
        public float Time = 20f;
        public Button SkipButton;

        private void Awake()
        {
            ContinueButton.onClick.AddListener(OnContinueClick);
            // Skipping takes the same path as a failed ad and goes straight to the restart screen.
            SkipButton.onClick.AddListener(OnRewardedFailed);
        }

        private void OnContinueClick()
        {
            if (!pause)
            {
                // A true result requests a continue. A false result plays the error sound and goes
                // to the restart screen. An error is logged and goes to the restart screen too.
                StaticData.AdManager.ShowRewardedVideo().Subscribe(
                    result =>
                    {
                        Debug.Log($"subscribe reward watched: {result}");
                        if (result)
                        {
                            OnRewardedWatched();
                        }
                        else
                        {
                            OnRewardedFailed();
                            SoundManager.Instance.Error();
                        }
                    },
                    e => { Debug.LogException(e); OnRewardedFailed(); });


                // Set after subscribing, so later clicks during the ad do nothing and Update stops
                // counting down.
                pause = true;
            }
        }

        private void OnRewardedFailed()
        {
            var loseScreen = StaticData.UI.LoseScreen;
            Hide();
            loseScreen.RestartScreen.Show();
        }

        private void OnRewardedWatched()
        {
            // Only requests a continue through a new ContinueLevel entity. This method does not
            // hide the screen.
            World.Active.GetExistingManager<EntityManager>().CreateEntity(Archetypes.ContinueLevel);
        }

        public override void Show()
        {
            // Clearing pause on every Show re-enables the button and the countdown each time the
            // screen opens.
            pause = false;
            base.Show();
            _timeLeft = Time;
            Image.fillAmount = 1f;
        }

        private void Update()
        {
            if (pause)
            {
                return;
            }
            var deltaTime = UnityEngine.Time.deltaTime;
            if (_timeLeft > 0f)
            {
                _timeLeft -= deltaTime;
            }
            // Example: with Time 20 and 5 seconds left, the fill is 0.25. Once the time left drops
            // below zero, the clamp holds the fill at 0.
            var result = Mathf.Clamp01(_timeLeft / Time);
            Image.fillAmount = result;
            if (_timeLeft < 0f)
            {
                OnRewardedFailed();
            }
        }
    }
}
