/*
 * Plays particle effects at world positions: a single death effect that is moved and restarted on
 * each call, and rubin collect effects taken from a pool.
 */
using Unity.Mathematics;
using UnityEngine;

namespace TowerRunner
{
    public class ParticlePool : MonoBehaviour
    {
        public ParticleSystem DeathParticle;

        public TrivialObjectPool RubinParticleObjectPool;

        void Start()
        {
            // Links each pooled object to this pool, so its PoolObject hands it back when it is
            // disabled.
            foreach (var pooledObject in RubinParticleObjectPool.Pooled)
            {
                pooledObject.GetComponent<PoolObject>().TrivialObjectPool = RubinParticleObjectPool;
            }
        }

        public void SpawnDeathParticle(float3 value)
        {
            DeathParticle.transform.position = value;
            DeathParticle.gameObject.SetActive(true);
            DeathParticle.Play();
        }

        public void SpawnRubinCollect(float3 value, int amount)
        {
            var particle = RubinParticleObjectPool.Get<CollectRubinParticle>();
            particle.Play(value, amount);
        }
    }
}
