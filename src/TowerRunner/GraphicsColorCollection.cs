/*
 * Paints a set of UI Graphics with one color from a color pair, chosen by the Color index. Values
 * 1, 2 and 3 select Color2, Color3 and Color4, and 0 or any other value keeps the pair's first
 * Color. Every listed Graphic gets the same color.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TowerRunner
{
    public class GraphicsColorCollection : ColorCollection
    {
        public int Color;
        public Graphic[] Graphics;

        public override void Paint(ColorState.ColorPair colorPair)
        {
            var color = colorPair.Color;
            switch(Color)
            {
                    case 1:
                        color = colorPair.Color2;
                        break;
                    case 2:
                        color = colorPair.Color3;
                        break;
                    case 3:
                        color = colorPair.Color4;
                        break;
            }
            
            foreach (var lineMaterial in Graphics)
            {
                lineMaterial.color = color;
            }
        }
    }
}
