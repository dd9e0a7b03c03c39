/*
 * A singleton that persists across scenes and plays sound effects through one AudioSource. It
 * stores the on/off setting in PlayerPrefs and mutes everything by enabling or disabling that
 * source.
 */
using UnityEngine;

namespace TowerRunner
{
	public class SoundManager : MonoBehaviour
	{
		public const string SoundKey = "SoundState";

		public event System.Action<bool> SoundChanged;

		public static SoundManager Instance { get; private set; }

		public bool IsOn
		{
			get
			{
				// Defaults to on when nothing is saved.
				return PlayerPrefs.GetInt(SoundKey, 1) == 1;
			}
			set
			{
				PlayerPrefs.SetInt(SoundKey, value ? 1 : 0);
				AudioSource.enabled = value;
				SoundChanged?.Invoke(value);
			}
		}

		[SerializeField] private AudioClip DeathSound;
		[SerializeField] private AudioClip TapSound;
		[SerializeField] private AudioClip RubinCollectSound;
		[SerializeField] private AudioClip SkinInstallSound;
		[SerializeField] private AudioClip ErrorSound;

		[SerializeField] private AudioSource AudioSource;


		public void Tap()
		{
			AudioSource.PlayOneShot(TapSound);
		}

		public void Death()
		{
			AudioSource.PlayOneShot(DeathSound);
		}

		public void CollectRubin()
		{
			AudioSource.PlayOneShot(RubinCollectSound);
		}

		public void SkinInstall()
		{
			AudioSource.PlayOneShot(SkinInstallSound);
		}

		public void Awake()
		{
			// A second copy destroys itself, so the first one stays the only Instance.
			if (Instance)
			{
				Destroy(gameObject);
				return;
			}

			DontDestroyOnLoad(gameObject);
			Instance = this;
			AudioSource.enabled = IsOn;
		}

		private void OnDestroy()
		{
			// Only the registered instance clears Instance, so a destroyed duplicate leaves it in
			// place.
			if (Instance && Instance == this)
			{
				Instance = null;
			}
		}

		public void Error()
		{
			AudioSource.PlayOneShot(ErrorSound);
		}
	}
}
