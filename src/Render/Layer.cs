/*
 * Base for render layers that never take focus or hit tests, tagged with their KnownLayer.
 */
using System.Windows;

namespace Sytazo.Windows.MathEditor.Render;

public abstract class Layer : FrameworkElement
{
    public readonly KnownLayer KnownLayer;

    protected Layer(KnownLayer knownLayer)
    {
        Focusable = false;
        IsHitTestVisible = false;
        this.KnownLayer = knownLayer;
    }
}
