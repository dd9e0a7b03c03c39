/*
 * Returns its GameObject to the assigned pool whenever it is disabled; while no pool is assigned,
 * disabling does nothing.
 */
using UnityEngine;

namespace TowerRunner
{
    public class PoolObject : MonoBehaviour
    {
        public TrivialObjectPool TrivialObjectPool { get; set; }
        private void OnDisable()
        {
            TrivialObjectPool?.Return(gameObject);
        }
    }
}
