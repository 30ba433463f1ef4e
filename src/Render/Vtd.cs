using System.Collections.Generic;
using System.Windows;

namespace Sytazo.Windows.MathEditor.Render;

/// <summary>
/// A table cell: [row], taking the size and axis of its row.
/// </summary>
public class Vtd : VathContainer
{
    public Vtd(List<VathBase> contents) : base(contents)
    {
    }

    private VathBase Row => Contents[0];

    protected override Size MeasureOverride(Size availableSize)
    {
        Row.Measure(availableSize);
        Width = Row.Width;
        Height = Row.Height;
        AlignY = Row.AlignY;
        return Size;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        RelativeLocations.Clear();
        Place(Row, 0, 0);
        return finalSize;
    }
}
