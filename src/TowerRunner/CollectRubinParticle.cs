/*
 * Shows a particle effect at a world position: Play activates the object, moves it there and plays
 * the particle system together with its child systems.
 */
using Unity.Mathematics;
using UnityEngine;

namespace TowerRunner
{
    public class CollectRubinParticle : MonoBehaviour
    {
        public ParticleSystem ParticleSystem;

        public void Play(float3 value, int amount)
        {
            gameObject.SetActive(true);
            transform.position = value;
            ParticleSystem.Play(true);
        }
    }
}
