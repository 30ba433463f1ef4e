using System.Collections.Generic;

namespace Sytazo.Windows.MathEditor.Render;

/// <summary>
/// A base with a superscript: [base, sup].
/// </summary>
public class Vsup : Vsubsup
{
    public Vsup(List<VathBase> contents) : base(contents, -1, 1)
    {
    }
}
