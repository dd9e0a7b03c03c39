/*
 * Polls the particle system, children included, every half second and, once nothing is alive,
 * deactivates or destroys its GameObject; re-enabling the object starts a fresh poll.
 */
using UnityEngine;
using System.Collections;

/**
 * Auto-Destruct script modified for use on Shuriken particle systems
 */

public class CFX_AutoDestructShuriken : MonoBehaviour {

	public bool OnlyDeactivate;
	public ParticleSystem ps;

	void OnEnable()
	{
		StartCoroutine(CheckIfAlive());
	}

	void OnValidate()
	{
		if (!ps)
		{
			ps = GetComponent<ParticleSystem>();
		}
	}
	
	IEnumerator CheckIfAlive ()
	{
		while(ps)
		{
			yield return new WaitForSeconds(0.5f);
			if(!ps.IsAlive(true))
			{
				if(OnlyDeactivate)
				{
					gameObject.SetActive(false);
				}
				else
					GameObject.Destroy(gameObject);
				break;
			}
		}
	}	
}
