/*
 * Labels a quad with an index and tints it with a random color. A static cache keeps that color
 * the same for the index across all DebugQuad instances.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace TowerRunner
{
    public class DebugQuad : MonoBehaviour
    {
        public TextMeshPro Index;
        public MeshRenderer MeshRenderer;
        public float Alpha = 0.9f;

        private static readonly Dictionary<int, Color> ColorHash = new Dictionary<int, Color>();

        public void SetIndex(int index)
        {
            if (!ColorHash.TryGetValue(index, out var color))
            {
                // The alpha comes from whichever instance first sees the index.
                color = new Color(Random.value, Random.value, Random.value, Alpha);
                ColorHash[index] = color;
            }

            // A property block sets the color on this renderer only, without creating a separate
            // material instance.
            var values = new MaterialPropertyBlock();
            values.SetColor("_Color", color);
            MeshRenderer.SetPropertyBlock(values);
            Index.text = index.ToString();
        }
    }
}
