/*
 * Stacks table rows top to bottom: each row is measured, the table takes the width of its widest
 * row and the sum of the row heights plus one gap between each neighbouring pair, and arrange puts
 * every row at the left edge just below the one before it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Sytazo.Windows.MathEditor.Render;

/// <summary>
/// A table: [Vtr rows...], stacked top to bottom and left aligned.
/// </summary>
public class Vtable : VathContainer
{
    public Vtable(List<VathBase> contents) : base(contents)
    {
    }

    private double Gap => Context.SymbolOffset;

    protected override Size MeasureOverride(Size availableSize)
    {
        foreach (var content in Contents)
        {
            content.Measure(availableSize);
        }

        Width = Contents.Count > 0 ? Contents.Max(c => c.Width) : 0;
        // For example, rows 10, 12 and 8 high with a gap of 2 give 30 + 2 * 2 = 34; an empty table
        // gets 0, with no gap term.
        Height = Contents.Sum(c => c.Height) + (Contents.Count > 0 ? Gap * (Contents.Count - 1) : 0);
        AlignY = Height / 2;
        return Size;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        RelativeLocations.Clear();
        var y = 0.0;
        foreach (var row in Contents)
        {
            Place(row, 0, y);
            y += row.Height + Gap;
        }

        return finalSize;
    }
}
