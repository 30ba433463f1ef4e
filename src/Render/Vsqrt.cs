using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Sytazo.Windows.MathEditor.Render;

/// <summary>
/// A square root: [body] under a radical sign.
/// </summary>
public class Vsqrt : VathContainer
{
    /// <summary>
    /// The bottom-right corner of the free space in the sign's crook, as fractions of the sign's
    /// width and height; it lies clear of the tick and of the long stroke.
    /// </summary>
    protected const double CrookX = 0.6;
    protected const double CrookY = 0.45;

    public Vsqrt(List<VathBase> contents) : base(contents)
    {
    }

    protected VathBase Body => Contents[0];
    protected double SignWidth => Context.SymbolOffset * 2;
    // The sign reaches from the bar down to the bottom of the body.
    protected double SignHeight => BodyTop + Body.Height;
    // The top-left corner of the sign.
    protected Point SignOrigin { get; private set; }
    private double Gap => Context.SymbolOffset / 2;
    private double BodyTop => Context.SymbolThickness + Gap;

    protected override Size MeasureOverride(Size availableSize)
    {
        foreach (var content in Contents)
        {
            content.Measure(availableSize);
        }

        SignOrigin = GetSignOrigin();
        Width = SignOrigin.X + SignWidth + Gap + Body.Width + Gap / 2;
        Height = SignOrigin.Y + SignHeight;
        AlignY = SignOrigin.Y + BodyTop + Body.AlignY;
        return Size;
    }

    /// <summary>
    /// Called at measure, after the children are measured.
    /// </summary>
    protected virtual Point GetSignOrigin() => new Point(0, 0);

    protected override Size ArrangeOverride(Size finalSize)
    {
        RelativeLocations.Clear();
        Place(Body, SignOrigin.X + SignWidth + Gap, SignOrigin.Y + BodyTop);
        return finalSize;
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);
        var x = SignOrigin.X;
        var y = SignOrigin.Y;
        var w = SignWidth;
        var h = SignHeight;
        var half = Context.SymbolThickness / 2;
        var sign = Polyline(
            new Point(x + half, y + 0.6 * h),
            new Point(x + 0.2 * w, y + 0.5 * h),
            new Point(x + 0.5 * w, y + h - half),
            new Point(x + w, y + half),
            new Point(Width, y + half));
        drawingContext.DrawGeometry(null, SymbolPen, sign);
    }
}
