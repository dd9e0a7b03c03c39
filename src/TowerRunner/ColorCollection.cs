/*
 * Base for components that recolor themselves from a ColorState.ColorPair. ColorPainter calls
 * Paint on them by color id.
 */
using UnityEngine;

namespace TowerRunner
{
    public abstract class ColorCollection : MonoBehaviour
    {
        public abstract void Paint(ColorState.ColorPair colorPair);
    }
}
