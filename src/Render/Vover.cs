/*
 * Lays out a base with a part above it; five known operators over it count as accents. IsAccent
 * follows from GetOverType and is read again in each pass. For an accent, measure hides the over
 * child and keeps a band of SymbolOffset height above the base, and OnRender draws the accent into
 * that band through DrawAccent. A non-accent over part is placed whole above the base, one level
 * deeper.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor.Render;

/// <summary>
/// A base with something above it: [base, over]. An accent operator as the over part is hidden
/// and drawn instead, stretched over the base.
/// </summary>
public class Vover : VathContainer
{
    public Vover(List<VathBase> contents) : base(contents)
    {
    }

    private VathBase Base => Contents[0];
    private VathBase Over => Contents[1];
    private OverType OverType => GetOverType(Over);
    private bool IsAccent => OverType != OverType.Other;
    private double Band => Context.SymbolOffset;

    internal static OverType GetOverType(VathBase accent)
    {
        // A child that is not a Vo gives null text, and any text other than the five symbols gives
        // Other.
        var text = (accent as Vo)?.Text;
        if (text == OperatorSymbols.Dot) return OverType.Dot;
        if (text == OperatorSymbols.ArrowRight) return OverType.ArrowRight;
        if (text == OperatorSymbols.Average) return OverType.Average;
        if (text == OperatorSymbols.Semicircle) return OverType.Semicircle;
        if (text == OperatorSymbols.Hat) return OverType.Hat;
        return OverType.Other;
    }

    /// <summary>
    /// Draws the accent across the width of <paramref name="band"/>, inside its height.
    /// </summary>
    internal static void DrawAccent(DrawingContext drawingContext, OverType type, Rect band, Pen pen)
    {
        var left = band.Left;
        var right = band.Right;
        // Top and bottom are pulled in by half the pen thickness, so the strokes stay inside the
        // band.
        var top = band.Top + pen.Thickness / 2;
        var bottom = band.Bottom - pen.Thickness / 2;
        var middle = band.Top + band.Height / 2;
        switch (type)
        {
            case OverType.Dot:
                // The dot is centred with a diameter of half the band height: a band 8 high gives
                // a radius of 2.
                var radius = band.Height / 4;
                drawingContext.DrawEllipse(pen.Brush, null, new Point(left + band.Width / 2, middle), radius, radius);
                break;
            case OverType.ArrowRight:
                // Each arrowhead leg reaches back half the band height from the right end, one to
                // the top and one to the bottom.
                var head = band.Height / 2;
                drawingContext.DrawLine(pen, new Point(left, middle), new Point(right, middle));
                drawingContext.DrawGeometry(null, pen, Polyline(new Point(right - head, top),
                    new Point(right, middle), new Point(right - head, bottom)));
                break;
            case OverType.Average:
                drawingContext.DrawLine(pen, new Point(left, middle), new Point(right, middle));
                break;
            case OverType.Semicircle:
                var arc = new StreamGeometry();
                using (var context = arc.Open())
                {
                    context.BeginFigure(new Point(left, bottom), false, false);
                    // With a horizontal radius of half the width and a vertical radius of the full
                    // inner height, the clockwise arc is a half ellipse from bottom-left to
                    // bottom-right that rises to the top.
                    context.ArcTo(new Point(right, bottom), new Size(band.Width / 2, bottom - top), 0, false,
                        SweepDirection.Clockwise, true, true);
                }

                drawingContext.DrawGeometry(null, pen, arc);
                break;
            case OverType.Hat:
                drawingContext.DrawGeometry(null, pen, Polyline(new Point(left, bottom),
                    new Point(left + band.Width / 2, top), new Point(right, bottom)));
                break;
        }
    }

    /// <summary>
    /// A non-accent over part is a script, drawn one level deeper; an accent and the base keep this
    /// node's level.
    /// </summary>
    protected override int GetLevelIncrease(int index) => index == 1 && !IsAccent ? 1 : 0;

    protected override Size MeasureOverride(Size availableSize)
    {
        // The accent child is still measured and placed, but a hidden element is neither drawn nor
        // hit in MathView, and the band takes its height.
        Over.Visibility = IsAccent ? Visibility.Hidden : Visibility.Visible;
        foreach (var content in Contents)
        {
            content.Measure(availableSize);
        }

        var overHeight = IsAccent ? Band : Over.Height;
        // An accent stretches over the base, so only the base sets the width.
        Width = IsAccent ? Base.Width : System.Math.Max(Base.Width, Over.Width);
        Height = overHeight + Base.Height;
        AlignY = overHeight + Base.AlignY;
        return Size;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        RelativeLocations.Clear();
        Place(Over, (Width - Over.Width) / 2, 0);
        Place(Base, (Width - Base.Width) / 2, IsAccent ? Band : Over.Height);
        return finalSize;
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);
        if (IsAccent)
        {
            DrawAccent(drawingContext, OverType, new Rect(0, 0, Width, Band), SymbolPen);
        }
    }
}
