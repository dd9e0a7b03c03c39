/*
 * Shows the sound on/off sprite and toggles SoundManager.IsOn when clicked. It listens to
 * SoundChanged, so the sprite updates however the state changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TowerRunner
{
	public class SoundButton : MonoBehaviour
	{
		public Sprite On;
		public Sprite Off;
		public Image Target;

		public Button Button;

		public void Start()
		{
			var instance = SoundManager.Instance;
			instance.SoundChanged += OnSoundChanged;
			// Sets the sprite once for the saved state, because the event only fires on later
			// changes.
			OnSoundChanged(instance.IsOn);
			Button.onClick.AddListener(OnSoundButtonClick);
		}

		private void OnSoundButtonClick()
		{
			var instance = SoundManager.Instance;
			instance.IsOn = !instance.IsOn;
		}

		private void OnDestroy()
		{
			var instance = SoundManager.Instance;
			// The manager may already be destroyed when this button goes away.
			if (instance != null)
			{
				instance.SoundChanged -= OnSoundChanged;
			}
		}

		private void OnSoundChanged(bool state)
		{
			Target.sprite = state ? On : Off;
		}
	}
}
