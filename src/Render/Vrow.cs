/*
 * Lays out a row's children side by side, each lowered so that its axis meets the row's axis. An
 * empty row has nothing to measure, so its size comes from the number font size at its level, and
 * it shows a dashed frame when the context asks for one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor.Render;

/// <summary>
/// The caret row: children side by side on the common axis. An empty row is a placeholder slot.
/// </summary>
public class Vrow : VathContainer
{
    public Vrow(List<VathBase> contents) : base(contents)
    {
    }

    protected override Size MeasureOverride(Size availableSize)
    {
        if (Contents.Count == 0)
        {
            // A number font size of 20 gives an empty slot 10 wide and 20 high, with its axis at
            // 10.
            var fontSize = Context.Formatter.GetFontSize(Context, ContentType.Number, Level);
            Width = fontSize / 2;
            Height = fontSize;
            AlignY = fontSize / 2;
            return Size;
        }

        foreach (var content in Contents)
        {
            content.Measure(availableSize);
        }

        AlignY = Contents.Max(c => c.AlignY);
        // For children (AlignY 5, Height 12) and (AlignY 8, Height 10), AlignY is 8 and Height is
        // 8 + max(7, 2) = 15.
        Height = AlignY + Contents.Max(c => c.Height - c.AlignY);
        Width = Contents.Sum(c => c.Width);
        return Size;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        RelativeLocations.Clear();
        var x = 0.0;
        foreach (var content in Contents)
        {
            Place(content, x, AlignY - content.AlignY);
            x += content.Width;
        }

        return finalSize;
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);
        if (Contents.Count == 0 && Context.IsEmptyFrameVisible)
        {
            var pen = new Pen(RenderForeground, 1) { DashStyle = MathResource.GetDashStyle() };
            drawingContext.DrawRectangle(null, pen, new Rect(0, 0, Width, Height));
        }
    }
}
