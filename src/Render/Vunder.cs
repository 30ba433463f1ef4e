/*
 * Lays out a base with an under part below it, both centred horizontally, and keeps the base's
 * axis as its own. When accentunder is true and Vover.GetOverType recognises the under part, that
 * part is hidden and its height is replaced by a fixed band, in which OnRender draws the accent
 * across the full width.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor.Render;

/// <summary>
/// A base with something below it: [base, under]. With accentunder, an accent operator as the
/// under part is hidden and drawn instead, stretched under the base.
/// </summary>
public class Vunder : VathContainer
{
    public Vunder(List<VathBase> contents) : base(contents)
    {
    }

    private VathBase Base => Contents[0];
    private VathBase Under => Contents[1];
    private OverType AccentType => IsAttributeTrue(Munder.AccentUnder) ? Vover.GetOverType(Under) : OverType.Other;
    private bool IsAccent => AccentType != OverType.Other;
    private double Band => Context.SymbolOffset;

    /// <summary>
    /// Only a non-accent under part raises the level by one; an accent stays at the base's level.
    /// </summary>
    protected override int GetLevelIncrease(int index) => index == 1 && !IsAccent ? 1 : 0;

    protected override Size MeasureOverride(Size availableSize)
    {
        // Visibility is set before measuring; a hidden accent part is still measured and placed
        // below, but the band sets the height instead of it.
        Under.Visibility = IsAccent ? Visibility.Hidden : Visibility.Visible;
        foreach (var content in Contents)
        {
            content.Measure(availableSize);
        }

        Width = IsAccent ? Base.Width : System.Math.Max(Base.Width, Under.Width);
        Height = Base.Height + (IsAccent ? Band : Under.Height);
        AlignY = Base.AlignY;
        return Size;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        RelativeLocations.Clear();
        Place(Base, (Width - Base.Width) / 2, 0);
        Place(Under, (Width - Under.Width) / 2, Base.Height);
        return finalSize;
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);
        if (IsAccent)
        {
            // The band starts at the base's bottom and spans the whole width, which for an accent
            // equals the base's width.
            Vover.DrawAccent(drawingContext, AccentType, new Rect(0, Base.Height, Width, Band), SymbolPen);
        }
    }
}
