/*
 * Lends the objects of Pooled in turn and, when all are lent, takes back the one lent longest;
 * _taken holds lend order, oldest first, and _free is filled from Pooled on the first Get.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TowerRunner
{
    /// <summary>
    /// Hands out pre-made scene objects. When none is free, the one handed out first is reused.
    /// </summary>
    [System.Serializable]
    public class TrivialObjectPool
    {
        public GameObject[] Pooled;

        private List<GameObject> _free;
        private readonly List<GameObject> _taken = new List<GameObject>();

        public T Get<T>()
        {
            if (_free == null)
            {
                _free = new List<GameObject>(Pooled);
            }

            GameObject item;
            if (_free.Count > 0)
            {
                item = _free[0];
                _free.RemoveAt(0);
            }
            else
            {
                // With an empty Pooled both lists are empty here, so this index throws.
                item = _taken[0];
                _taken.RemoveAt(0);
            }

            _taken.Add(item);
            return item.GetComponent<T>();
        }

        public void Return(GameObject item)
        {
            // A second Return of the same item is ignored.
            if (_taken.Remove(item))
            {
                _free.Add(item);
            }
        }
    }
}
