/*
 * A data asset listing named color sets, each with an id, four colors and three gradients.
 * ColorPainter uses the ids to choose which ColorCollection components receive each set.
 */
using System;
using UnityEngine;

namespace TowerRunner
{
    [CreateAssetMenu]
    public class ColorState : ScriptableObject
    {
        public ColorPair[] Colors;

        [Serializable]
        public class ColorPair
        {
            public int Id;

            public string Name;

            public Color Color;

            public Color Color2;

            public Color Color3;

            public Color Color4;

            public Gradient Gradient;
            public Gradient Gradient2;
            public Gradient Gradient3;
        }
    }
}
