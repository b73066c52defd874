using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of the star particle systems: a cake takes one when its star is collected and gives it back
/// when the cake is configured again. A particle system plays while its object is active.
/// </summary>
public class StarsEffectScript : Singleton<StarsEffectScript>
{
	List<ParticleSystem> mFreeParticleSystems;

	public void InitClass ()
	{
		mFreeParticleSystems = new List<ParticleSystem> ();
		for (int i = 0; i < AppConfigurationScript.NUMBER_STAR_PARTICLE_SYSTEM_OBJECT_POOL; i++)
		{
			GameObject particleObject = new GameObject ("StarsParticleSystem");
			particleObject.transform.SetParent (transform);
			mFreeParticleSystems.Add (particleObject.AddComponent<ParticleSystem> ());
			particleObject.SetActive (false);
		}
	}

	/// <summary>
	/// Returns null when all of them are in use.
	/// </summary>
	public ParticleSystem GetParticleSystem ()
	{
		if (mFreeParticleSystems.Count == 0)
		{
			return null;
		}
		ParticleSystem particleSystem = mFreeParticleSystems [0];
		mFreeParticleSystems.RemoveAt (0);
		return particleSystem;
	}

	public void RecycleParticleSystem (ParticleSystem particleSystem)
	{
		particleSystem.gameObject.SetActive (false);
		mFreeParticleSystems.Add (particleSystem);
	}
}
