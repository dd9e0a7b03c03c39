/*
 * Except while waiting for a first click, lowers each active player's vertical speed by gravity
 * and turns player views at a fixed angular rate.
 */
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using Unity.Rendering;
using UnityEngine;

namespace TowerRunner
{
	public class GravitySystem : ComponentSystem
	{
		[Inject] public Groups.ActivePlayer ActivePlayer;
		[Inject] public Groups.PlayerViewGroup PlayerView;
		[Inject] public Groups.FirstClickGroup FirstClick;

		protected override void OnUpdate()
		{
			var deltaTime = Time.deltaTime;

			// While a FirstClick entity exists, neither speed nor rotation changes.
			if (FirstClick.Length > 0)
			{
				return;
			}

			for (int i = 0; i < ActivePlayer.Length; i++)
			{
				var value = ActivePlayer.VerticalSpeed[i].Value;
				// Gravity 10 at deltaTime 0.02 lowers the speed by 0.2 per frame.
				value -= StaticData.Logic.Gravity * deltaTime;
				ActivePlayer.VerticalSpeed[i] = new VerticalSpeed { Value = value };
			}

			for (int i = 0; i < PlayerView.Length; i++)
			{
				var rotation = PlayerView.PlayerRotation[i];
				rotation.Value -= StaticData.Description.PlayerAngularSpeedGravity * deltaTime;
				PlayerView.PlayerRotation[i] = rotation;
			}
		}
	}
}
