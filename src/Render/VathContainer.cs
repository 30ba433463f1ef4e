using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Sytazo.Windows.MathEditor.Render;

/// <summary>
/// The shared part of the render nodes that lay out a fixed list of children built by their
/// document element.
/// </summary>
public abstract class VathContainer : VathBase
{
    private int _level;

    protected VathContainer(List<VathBase> contents)
    {
        foreach (var content in contents)
        {
            content.Father = this;
            Contents.Add(content);
        }
    }

    public override int Level
    {
        get => _level;
        set
        {
            _level = value;
            for (var i = 0; i < Contents.Count; i++)
            {
                Contents[i].Level = value + GetLevelIncrease(i);
            }
        }
    }

    /// <summary>
    /// How many levels deeper than this node the child at <paramref name="index"/> is drawn.
    /// </summary>
    protected virtual int GetLevelIncrease(int index) => 0;

    protected Pen SymbolPen => new Pen(RenderForeground, Context.SymbolThickness) { LineJoin = PenLineJoin.Round };

    protected bool IsAttributeTrue(string name)
    {
        return MAttributes.Any(a => a.Name == name && a.Value == "true");
    }

    protected void Place(VathBase child, double x, double y)
    {
        RelativeLocations[child] = new Point(x, y);
        child.Arrange(new Rect(RelativeLocations[child], child.Size));
    }

    protected static Geometry Polyline(params Point[] points)
    {
        var geometry = new StreamGeometry();
        using (var context = geometry.Open())
        {
            context.BeginFigure(points[0], false, false);
            context.PolyLineTo(points.Skip(1).ToList(), true, true);
        }

        geometry.Freeze();
        return geometry;
    }
}
