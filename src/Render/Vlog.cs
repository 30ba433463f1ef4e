using System.Collections.Generic;
using System.Windows;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor.Render;

/// <summary>
/// The part after the word "log": [base, argument], the base lowered like a subscript and the
/// argument on the axis.
/// </summary>
public class Vlog : VathContainer
{
    // How far the base's axis lies below the common axis.
    private double _drop;

    public Vlog(List<VathBase> contents) : base(contents)
    {
    }

    private VathBase Base => Contents[0];
    private VathBase Argument => Contents[1];

    protected override int GetLevelIncrease(int index) => index == 0 ? 1 : 0;

    protected override Size MeasureOverride(Size availableSize)
    {
        foreach (var content in Contents)
        {
            content.Measure(availableSize);
        }

        // Like a subscript, the base's axis goes to the bottom edge of the word "log" before it.
        using (var line = Context.Formatter.Format(Context, "log", ContentType.Alphabet, Level, RenderForeground))
        {
            _drop = line.Height / 2;
        }

        AlignY = System.Math.Max(Argument.AlignY, Base.AlignY - _drop);
        Height = AlignY + System.Math.Max(Argument.Height - Argument.AlignY, _drop + Base.Height - Base.AlignY);
        Width = Base.Width + Argument.Width;
        return Size;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        RelativeLocations.Clear();
        Place(Base, 0, AlignY + _drop - Base.AlignY);
        Place(Argument, Base.Width, AlignY - Argument.AlignY);
        return finalSize;
    }
}
