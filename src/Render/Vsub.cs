using System.Collections.Generic;

namespace Sytazo.Windows.MathEditor.Render;

/// <summary>
/// A base with a subscript: [base, sub].
/// </summary>
public class Vsub : Vsubsup
{
    public Vsub(List<VathBase> contents) : base(contents, 1, -1)
    {
    }
}
