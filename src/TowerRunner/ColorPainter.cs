/*
 * Maps color ids to groups of ColorCollection components, and paints each group when SetColor
 * receives a ColorState. The id map is rebuilt from the serialized Pairs array each time Unity
 * deserializes the component, so it follows edits made in the inspector.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace TowerRunner
{
    public class ColorPainter : MonoBehaviour, ISerializationCallbackReceiver
    {
        public Pair[] Pairs;

        /// <summary>
        /// Filled only in OnAfterDeserialize. When Pairs contains a duplicate Id, the later entry
        /// replaces the earlier one.
        /// </summary>
        private readonly Dictionary<int, ColorCollection[]> Cache = new Dictionary<int, ColorCollection[]>();

        public void SetColor([NotNull] ColorState colorState)
        {
            if (colorState == null)
            {
                return;
            }

            // A color whose id has no entry in the cache is skipped.
            foreach (var color in colorState.Colors)
            {
                if (Cache.TryGetValue(color.Id, out var collections))
                {
                    foreach (var colorCollection in collections)
                    {
                        colorCollection.Paint(color);
                    }
                }
            }
        }

        public void OnBeforeSerialize()
        {
        }

        public void OnAfterDeserialize()
        {
            if (Pairs != null)
                foreach (var pair in Pairs)
                {
                    // Null entries in Pairs are skipped.
                    if (pair != null)
                    {
                        Cache[pair.Id] = pair.ColorCollection;
                    }
                }
        }

        [System.Serializable]
        public class Pair
        {
            public int Id;
            public ColorCollection[] ColorCollection;
        }
    }
}
