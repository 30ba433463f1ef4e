using System.Collections.Generic;

namespace Sytazo.Windows.MathEditor.Render;

/// <summary>
/// An identifier: a run of letters.
/// </summary>
public class Vi : Vtext
{
    public Vi(List<VathBase> contents) : base(contents)
    {
    }
}
