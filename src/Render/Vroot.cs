using System.Collections.Generic;
using System.Windows;

namespace Sytazo.Windows.MathEditor.Render;

/// <summary>
/// An n-th root: [body, index], the index in the crook of the radical sign.
/// </summary>
public class Vroot : Vsqrt
{
    public Vroot(List<VathBase> contents) : base(contents)
    {
    }

    private VathBase Index => Contents[1];

    protected override int GetLevelIncrease(int index) => index == 1 ? 1 : 0;

    // The sign moves right and down as far as the index needs to fit in its crook.
    protected override Point GetSignOrigin()
    {
        return new Point(System.Math.Max(0, Index.Width - CrookX * SignWidth),
                         System.Math.Max(0, Index.Height - CrookY * SignHeight));
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        base.ArrangeOverride(finalSize);
        Place(Index, SignOrigin.X + CrookX * SignWidth - Index.Width,
              SignOrigin.Y + CrookY * SignHeight - Index.Height);
        return finalSize;
    }
}
