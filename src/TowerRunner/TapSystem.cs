using Unity.Entities;
using UnityEngine;

namespace TowerRunner
{
    /// <summary>
    /// The first tap hides the tap-to-start screen and lets gravity act; every tap lifts the active
    /// player to VerticalSpeedBoost, scaled by TapCurve at the speed it had, and spins its view.
    /// </summary>
    public class TapSystem : ComponentSystem
    {
        [Inject] public Groups.FirstClickGroup FirstClick;
        [Inject] public Groups.ActivePlayer ActivePlayer;
        [Inject] public Groups.PlayerViewGroup PlayerView;

        protected override void OnUpdate()
        {
            if (!Input.GetMouseButtonDown(0))
            {
                return;
            }

            if (FirstClick.Length > 0)
            {
                for (var i = 0; i < FirstClick.Length; i++)
                {
                    PostUpdateCommands.DestroyEntity(FirstClick.Entities[i]);
                }

                StaticData.UI.TapToStartScreen.Hide();
            }

            if (ActivePlayer.Length == 0)
            {
                return;
            }

            for (var i = 0; i < ActivePlayer.Length; i++)
            {
                var speed = ActivePlayer.VerticalSpeed[i].Value;
                ActivePlayer.VerticalSpeed[i] = new VerticalSpeed
                {
                    Value = StaticData.Logic.VerticalSpeedBoost * StaticData.Logic.TapCurve.Evaluate(speed)
                };
            }

            for (var i = 0; i < PlayerView.Length; i++)
            {
                PlayerView.PlayerRotation[i] = new PlayerRotation { Value = StaticData.Description.PlayerAngularSpeedBoost };
            }

            SoundManager.Instance.Tap();
        }
    }
}
