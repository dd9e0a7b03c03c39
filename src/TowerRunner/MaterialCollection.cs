/*
 * Writes a color pair into named color properties of each listed material: ColorId takes Color,
 * Color2Id takes Color2 and Color3Id takes Color3. A null or empty id leaves that property
 * unchanged, and Color4 is never written.
 */
using UnityEngine;

namespace TowerRunner
{
    public class MaterialCollection : ColorCollection
    {
        public string ColorId;
        public string Color2Id;
        public string Color3Id;
        public Material[] Materials;

        public override void Paint(ColorState.ColorPair colorPair)
        {
            foreach (var material in Materials)
            {
                if (!string.IsNullOrEmpty(ColorId))
                {
                    material.SetColor(ColorId, colorPair.Color);
                }

                if (!string.IsNullOrEmpty(Color2Id))
                {
                    material.SetColor(Color2Id, colorPair.Color2);
                }

                if (!string.IsNullOrEmpty(Color3Id))
                {
                    material.SetColor(Color3Id, colorPair.Color3);
                }
            }
        }
    }
}
