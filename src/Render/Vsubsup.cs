using System.Collections.Generic;
using System.Windows;

namespace Sytazo.Windows.MathEditor.Render;

/// <summary>
/// A base with a subscript and a superscript after it: [base, sub, sup].
/// </summary>
public class Vsubsup : VathContainer
{
    private readonly int _subIndex;
    private readonly int _supIndex;

    public Vsubsup(List<VathBase> contents) : this(contents, 1, 2)
    {
    }

    /// <summary>
    /// Takes the child indexes of the subscript and the superscript, -1 for one that is missing.
    /// </summary>
    protected Vsubsup(List<VathBase> contents, int subIndex, int supIndex) : base(contents)
    {
        _subIndex = subIndex;
        _supIndex = supIndex;
    }

    private VathBase Base => Contents[0];
    private VathBase Sub => GetScript(_subIndex);
    private VathBase Sup => GetScript(_supIndex);

    private VathBase GetScript(int index) => index >= 0 && index < Contents.Count ? Contents[index] : null;

    protected override int GetLevelIncrease(int index) => index == 0 ? 0 : 1;

    protected override Size MeasureOverride(Size availableSize)
    {
        foreach (var content in Contents)
        {
            content.Measure(availableSize);
        }

        // The extents above and below the axis; the sup's axis lies baseAbove over it and the
        // sub's axis baseBelow under it.
        var baseAbove = Base.AlignY;
        var baseBelow = Base.Height - Base.AlignY;
        var up = baseAbove;
        var down = baseBelow;
        var scriptWidth = 0.0;
        if (Sup != null)
        {
            up = System.Math.Max(up, baseAbove + Sup.AlignY);
            down = System.Math.Max(down, Sup.Height - Sup.AlignY - baseAbove);
            scriptWidth = Sup.Width;
        }

        if (Sub != null)
        {
            up = System.Math.Max(up, Sub.AlignY - baseBelow);
            down = System.Math.Max(down, baseBelow + Sub.Height - Sub.AlignY);
            scriptWidth = System.Math.Max(scriptWidth, Sub.Width);
        }

        Width = Base.Width + scriptWidth;
        Height = up + down;
        AlignY = up;
        return Size;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        RelativeLocations.Clear();
        var baseTop = AlignY - Base.AlignY;
        Place(Base, 0, baseTop);
        if (Sup != null)
        {
            Place(Sup, Base.Width, baseTop - Sup.AlignY);
        }

        if (Sub != null)
        {
            Place(Sub, Base.Width, baseTop + Base.Height - Sub.AlignY);
        }

        return finalSize;
    }
}
