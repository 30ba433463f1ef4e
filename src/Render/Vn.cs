using System.Collections.Generic;

namespace Sytazo.Windows.MathEditor.Render;

/// <summary>
/// A number: a run of digits and decimal points.
/// </summary>
public class Vn : Vtext
{
    public Vn(List<VathBase> contents) : base(contents)
    {
    }
}
