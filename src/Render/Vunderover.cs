/*
 * Lays out a base with an upper and a lower limit, all centred horizontally, stacked upper, base,
 * lower. When the base is a Vo whose text is one of four operator symbols, the base is hidden, a
 * band of 1.5 symbol offsets takes its place, and OnRender draws the symbol as lines across the
 * full width at the axis. Otherwise the base keeps its own size and its axis becomes the
 * container's axis. StretchType is worked out again from the base's text on every access.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor.Render;

/// <summary>
/// A base with limits above and below: [base, upper, lower]. An arrow or double-line operator as
/// the base is hidden and drawn instead, stretched to the width of the limits.
/// </summary>
public class Vunderover : VathContainer
{
    public Vunderover(List<VathBase> contents) : base(contents)
    {
    }

    private VathBase Base => Contents[0];
    private VathBase Upper => Contents[1];
    private VathBase Lower => Contents[2];
    /// <summary>
    /// A base that is not a Vo passes null here.
    /// </summary>
    private UnderOverType StretchType => GetStretchType((Base as Vo)?.Text);
    private bool IsStretched => StretchType != UnderOverType.Other;
    private double Band => Context.SymbolOffset * 1.5;

    private static UnderOverType GetStretchType(string text)
    {
        if (text == OperatorSymbols.ArrowRight) return UnderOverType.RightArrow;
        if (text == OperatorSymbols.ArrowLeft) return UnderOverType.LeftArrow;
        if (text == OperatorSymbols.Equal) return UnderOverType.Equal;
        if (text == OperatorSymbols.RightOverLeft) return UnderOverType.RightOverLeft;
        return UnderOverType.Other;
    }

    /// <summary>
    /// Both limits are one level deeper than the base.
    /// </summary>
    protected override int GetLevelIncrease(int index) => index == 0 ? 0 : 1;

    protected override Size MeasureOverride(Size availableSize)
    {
        Base.Visibility = IsStretched ? Visibility.Hidden : Visibility.Visible;
        foreach (var content in Contents)
        {
            content.Measure(availableSize);
        }

        var limitsWidth = System.Math.Max(Upper.Width, Lower.Width);
        if (IsStretched)
        {
            // With empty limits the stretched symbol is still two symbol offsets long: for
            // example, an offset of 4 and limits 0 wide give a width of 8.
            Width = System.Math.Max(limitsWidth, 2 * Context.SymbolOffset);
            Height = Upper.Height + Band + Lower.Height;
            // The axis lies in the middle of the band: an upper limit 10 high and an offset of 4
            // give a band of 6 and an axis at 13.
            AlignY = Upper.Height + Band / 2;
        }
        else
        {
            Width = System.Math.Max(limitsWidth, Base.Width);
            Height = Upper.Height + Base.Height + Lower.Height;
            AlignY = Upper.Height + Base.AlignY;
        }

        return Size;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        RelativeLocations.Clear();
        // The base is placed even when hidden, with its axis on the container's axis.
        Place(Base, (Width - Base.Width) / 2, AlignY - Base.AlignY);
        Place(Upper, (Width - Upper.Width) / 2, 0);
        // The lower limit sits against the bottom, which in both branches is directly under the
        // band or the base.
        Place(Lower, (Width - Lower.Width) / 2, Height - Lower.Height);
        return finalSize;
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);
        var pen = SymbolPen;
        var y = AlignY;
        var right = Width;
        // The arrow heads reach a third of the band up and down; the double lines lie a sixth of
        // it off the axis.
        var head = Band / 2;
        var barb = Band / 3;
        var apart = Band / 6;
        // Other draws nothing more than the children.
        switch (StretchType)
        {
            case UnderOverType.RightArrow:
                drawingContext.DrawLine(pen, new Point(0, y), new Point(right, y));
                // Band 6 gives head 3 and barb 2, so the head runs from (right - 3, y - 2) through
                // (right, y) to (right - 3, y + 2).
                drawingContext.DrawGeometry(null, pen, Polyline(new Point(right - head, y - barb),
                    new Point(right, y), new Point(right - head, y + barb)));
                break;
            case UnderOverType.LeftArrow:
                drawingContext.DrawLine(pen, new Point(0, y), new Point(right, y));
                drawingContext.DrawGeometry(null, pen, Polyline(new Point(head, y - barb),
                    new Point(0, y), new Point(head, y + barb)));
                break;
            case UnderOverType.Equal:
                drawingContext.DrawLine(pen, new Point(0, y - apart), new Point(right, y - apart));
                drawingContext.DrawLine(pen, new Point(0, y + apart), new Point(right, y + apart));
                break;
            case UnderOverType.RightOverLeft:
                // The upper line runs left to right with one barb rising back from its right end;
                // the lower line runs right to left with one barb dropping back from its left end.
                drawingContext.DrawGeometry(null, pen, Polyline(new Point(0, y - apart),
                    new Point(right, y - apart), new Point(right - head, y - apart - barb)));
                drawingContext.DrawGeometry(null, pen, Polyline(new Point(right, y + apart),
                    new Point(0, y + apart), new Point(head, y + apart + barb)));
                break;
        }
    }
}
