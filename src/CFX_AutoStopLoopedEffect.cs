using UnityEngine;

/*
 * Stop looped particle effect after a few seconds and stop related emission script
 */

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour {
	/// <summary>
	/// Disable this script after effect duration elapsed.
	/// </summary>
	public float effectDuration = 2.5f;
	private float d;

	void OnEnable()
	{
		// Reset on every enable, so a reactivated effect counts down and stops again.
		d = effectDuration;
	}

	// Update is called once per frame
	void Update () {
		if(d > 0)
		{
			d -= Time.deltaTime;
			// Runs once per enable, because d stays at or below zero afterwards.
			if(d <= 0)
			{
				// Stop(true) also stops child systems; live particles finish.
				GetComponent<ParticleSystem>().Stop(true);

				CFX_Demo_Translate translator = gameObject.GetComponent<CFX_Demo_Translate>();
				if(translator!=null)
					translator.enabled = false;
			}
		}
	}
}
