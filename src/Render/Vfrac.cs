/*
 * Lays out a two-child fraction node in passes that share state: MeasureOverride measures both
 * children and fixes Width, Height, AlignY and, when bevelled, _slant; ArrangeOverride places the
 * children from those values; OnRender draws the bar or stroke from them. The bevelled attribute
 * is read again in each pass.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor.Render;

/// <summary>
/// A fraction: [numerator, denominator], stacked over a bar on the axis, or side by side across a
/// slanted stroke when bevelled.
/// </summary>
public class Vfrac : VathContainer
{
    // The horizontal run of the bevelled stroke.
    private double _slant;

    public Vfrac(List<VathBase> contents) : base(contents)
    {
    }

    private VathBase Numerator => Contents[0];
    private VathBase Denominator => Contents[1];
    private double Gap => Context.SymbolOffset / 2;
    private bool IsBevelled => IsAttributeTrue(MAttributeString.Bevelled);

    protected override Size MeasureOverride(Size availableSize)
    {
        foreach (var content in Contents)
        {
            content.Measure(availableSize);
        }

        if (IsBevelled)
        {
            // The numerator ends on the axis and the denominator starts there.
            Height = Numerator.Height + Denominator.Height;
            // The stroke leans further on taller fractions, with SymbolOffset as the floor: with
            // numerator height 10, denominator height 14 and SymbolOffset 4, Height is 24 and the
            // slant is max(4, 6) = 6.
            _slant = System.Math.Max(Context.SymbolOffset, Height / 4);
            Width = Numerator.Width + Gap + _slant + Gap + Denominator.Width;
            AlignY = Numerator.Height;
        }
        else
        {
            // The wider child sets the width, and the added SymbolOffset lets the bar overhang it
            // by half that on each side once centred.
            Width = System.Math.Max(Numerator.Width, Denominator.Width) + Context.SymbolOffset;
            Height = Numerator.Height + Gap + Context.SymbolThickness + Gap + Denominator.Height;
            // The axis is the middle of the bar, so OnRender draws the bar at AlignY.
            AlignY = Numerator.Height + Gap + Context.SymbolThickness / 2;
        }

        return Size;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        RelativeLocations.Clear();
        if (IsBevelled)
        {
            Place(Numerator, 0, 0);
            // Right-aligning the denominator leaves exactly gap, slant and gap between the two
            // children for the stroke.
            Place(Denominator, Width - Denominator.Width, AlignY);
        }
        else
        {
            Place(Numerator, (Width - Numerator.Width) / 2, 0);
            Place(Denominator, (Width - Denominator.Width) / 2, Height - Denominator.Height);
        }

        return finalSize;
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);
        if (IsBevelled)
        {
            var x = Numerator.Width + Gap;
            drawingContext.DrawLine(SymbolPen, new Point(x, Height), new Point(x + _slant, 0));
        }
        else
        {
            drawingContext.DrawLine(SymbolPen, new Point(0, AlignY), new Point(Width, AlignY));
        }
    }
}
