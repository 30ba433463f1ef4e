/*
 * Draws a fenced math expression in WPF: one content child is wrapped by an opening fence and a
 * closing fence, each drawn as a vector path. Layout reserves FenceWidth plus a margin based on
 * Context.SymbolOffset on each side. Only the first entry of Contents is measured and positioned,
 * and AlignY is set so the child's alignment line carries through. The fence kinds come from the
 * Open and Close entries in MAttributes, and at render time each kind picks a geometry builder.
 * Shapes are drawn for a reference height of 79 and stretched to Height by shifting their lower
 * points; closing shapes mirror the opening outline, except the absolute bar, which is built at an
 * offset.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor.Render;
/// <summary>
/// 括号渲染器
/// </summary>
public class Vfenced : VathBase
{
    /// <summary>
    /// Counted twice in Width, once for each side. It is also added to the child's x offset in
    /// ArrangeOverride and subtracted when the closing shapes are placed.
    /// </summary>
    private const double FenceWidth = 20; // 左右两侧括号的水平间隔

    /// <summary>
    /// Backing value for Level; the setter also pushes the value to every child.
    /// </summary>
    private int level;

    /// <summary>
    /// 无参构造函数
    /// </summary>
    public Vfenced() : this(new List<VathBase>())
    {
    }

    /// <summary>
    /// 默认子节点列表
    /// </summary>
    /// <param name="content"></param>
    public Vfenced(VathBase content) : this(new List<VathBase>() { content })
    {
    }

    /// <summary>
    /// Vfenced构造函数
    /// </summary>
    /// <param name="contents"></param>
    public Vfenced(List<VathBase> contents)
    {
        // Each child is given this fence as Father before it is added. Layout below uses only
        // Contents[0], so any further children are kept but never measured or arranged here.
        foreach (var c in contents)
        {
            c.Father = this;
            Contents.Add(c);
        }
    }

    /// <summary>
    /// 上边距
    /// </summary>
    public double SpaceUp
    {
        get
        {
            // The full SymbolOffset goes above the child. With SymbolOffset 8 this gives 8 on top,
            // while SpaceDown gives 2 and each side gives 4.
            return Context.SymbolOffset;
        }
    }

    /// <summary>
    /// 下边距
    /// </summary>
    public double SpaceDown
    {
        get
        {
            // A quarter of the top margin, so the vertical padding is not symmetric and the child
            // sits nearer the bottom of the fences.
            return Context.SymbolOffset / 4.0;
        }
    }

    /// <summary>
    /// 左边距
    /// </summary>
    public double SpaceLeft
    {
        get
        {
            // Half of SymbolOffset. Half of this value (SpaceLeft / 2) is also the x at which
            // every opening shape begins.
            return Context.SymbolOffset / 2.0;
        }
    }

    /// <summary>
    /// 右边距
    /// </summary>
    public double SpaceRight
    {
        get
        {
            return Context.SymbolOffset / 2.0;
        }
    }

    /// <summary>
    /// 层级
    /// </summary>
    public override int Level
    {
        get
        {
            return level;
        }
        set
        {
            // Every child receives the same level as the fence rather than deriving its own.
            level = value;
            foreach (var c in Contents)
            {
                c.Level = level;
            }
        }
    }

    /// <summary>
    /// 获取开放括号类型
    /// </summary>
    /// <returns></returns>
    private FenceType GetOpenFenceType()
    {
        // Only the first attribute named Open counts. A missing attribute or an unrecognised value
        // gives None, and then no opening fence is drawn.
        var mAttribute = MAttributes.FirstOrDefault(a => a.Name == MAttributeString.Open);
        if (mAttribute == null)
        {
            return FenceType.None;
        }
        switch (mAttribute.Value)
        {
            case "{":
                return FenceType.Brace;
            case "[":
                return FenceType.Bracket;
            case "(":
                return FenceType.Parenthesis;
            // The same "|" character is accepted on both sides and maps to Absolute.
            case "|":
                return FenceType.Absolute;
            default:
                return FenceType.None;
        }
    }

    /// <summary>
    /// 获取闭合括号类型
    /// </summary>
    /// <returns></returns>
    private FenceType GetCloseFenceType()
    {
        // Matches closing characters only. An opening character such as "(" in Close gives None,
        // so nothing is drawn on the right.
        var mAttribute = MAttributes.FirstOrDefault(a => a.Name == MAttributeString.Close);
        if (mAttribute == null)
        {
            return FenceType.None;
        }
        switch (mAttribute.Value)
        {
            case "}":
                return FenceType.Brace;
            case "]":
                return FenceType.Bracket;
            case ")":
                return FenceType.Parenthesis;
            case "|":
                return FenceType.Absolute;
            default:
                return FenceType.None;
        }
    }

    /// <summary>
    /// 测量
    /// </summary>
    /// <param name="availableSize"></param>
    /// <returns></returns>
    protected override Size MeasureOverride(Size availableSize)
    {
        // The child gets the full availableSize, which is not reduced by the fence widths or
        // margins.
        var son = Contents[0];
        son.Measure(availableSize);

        // Example with SymbolOffset 8 and a child 30 wide and 20 high: Width = 20 + 4 + 30 + 4 +
        // 20 = 78, and Height = 8 + 20 + 2 = 30.
        Width = FenceWidth + SpaceLeft + son.Width + SpaceRight + FenceWidth;
        Height = SpaceUp + son.Height + SpaceDown;

        // The child's alignment offset is pushed down by the top margin, so with SpaceUp 8 a child
        // AlignY of 12 becomes 20.
        AlignY = SpaceUp + son.AlignY;

        return Size;
    }

    /// <summary>
    /// 布局
    /// </summary>
    /// <param name="finalSize"></param>
    /// <returns></returns>
    protected override Size ArrangeOverride(Size finalSize)
    {
        var son = Contents[0];

        // Cleared first so the stored location is replaced on every arrange pass instead of adding
        // to an entry left from an earlier pass.
        RelativeLocations.Clear();
        // The child's x is FenceWidth + SpaceLeft / 2, for example 22 with SymbolOffset 8.
        // The fence geometry also starts from SpaceLeft / 2.
        RelativeLocations.Add(son, new Point(FenceWidth + SpaceLeft / 2.0, SpaceUp));
        // The child is arranged at its own measured Size, not at a size taken from finalSize.
        son.Arrange(new Rect(RelativeLocations[son], son.Size));

        // finalSize is returned as given; the size chosen in MeasureOverride is not applied again
        // here.
        return finalSize;
    }

    /// <summary>
    /// 自渲染
    /// </summary>
    /// <param name="drawingContext"></param>
    protected override void OnRender(DrawingContext drawingContext)
    {
        // The base drawing runs first, so the two fences are painted on top of whatever it draws.
        base.OnRender(drawingContext);
        RenderOpenFence(drawingContext);
        RenderCloseFence(drawingContext);
    }

    /// <summary>
    /// 渲染前括号
    /// </summary>
    /// <param name="drawingContext"></param>
    private void RenderOpenFence(DrawingContext drawingContext)
    {
        Geometry geometry = null;
        // For None no case matches, geometry stays null, and the draw below is skipped.
        switch (GetOpenFenceType())
        {
            case FenceType.Brace:
                geometry = GetOpenBrace(Height);
                break;
            case FenceType.Bracket:
                geometry = GetOpenBracket(Height);
                break;
            case FenceType.Parenthesis:
                geometry = GetOpenParenthesis(Height);
                break;
            case FenceType.Absolute:
                geometry = GetOpenAbsolute(Height);
                break;
        }

        if (geometry != null)
        {
            var brush = RenderForeground;
            // The same brush fills the shape and strokes it with a 1-wide pen, so the visible
            // outline is slightly wider than the path.
            drawingContext.DrawGeometry(brush, new Pen(brush, 1), geometry);
        }
    }

    /// <summary>
    /// 渲染后括号
    /// </summary>
    /// <param name="drawingContext"></param>
    private void RenderCloseFence(DrawingContext drawingContext)
    {
        Geometry geometry = null;
        switch (GetCloseFenceType())
        {
            case FenceType.Brace:
                geometry = GetCloseBrace(Height);
                break;
            case FenceType.Bracket:
                geometry = GetCloseBracket(Height);
                break;
            case FenceType.Parenthesis:
                geometry = GetCloseParenthesis(Height);
                break;
            case FenceType.Absolute:
                // The absolute bar is not mirrored but built at an x offset. With Width 78 and
                // SpaceRight 4, the offset is 78 - 2 - 20 = 56, so the bar spans x 61.03 to 63.62.
                geometry = GetCloseAbsolute(Width - SpaceRight / 2.0 - FenceWidth, Height);
                break;
        }

        if (geometry != null)
        {
            var brush = RenderForeground;
            drawingContext.DrawGeometry(brush, new Pen(brush, 1), geometry);
        }
    }

    /// <summary>
    /// 获取开花括号几何
    /// </summary>
    /// <param name="height"></param>
    /// <returns></returns>
    private Geometry GetOpenBrace(double height)
    {
        // The brace has two stretchable runs, above and below its middle tip, so each run gets
        // half of the extra height. Height 99 gives 10 per run.
        var distance = (height - 79.0) / 2.0;
        var left = SpaceLeft / 2.0;
        return GetBrace(distance, left);
    }

    /// <summary>
    /// 获取开方括号
    /// </summary>
    /// <param name="height"></param>
    /// <returns></returns>
    private Geometry GetOpenBracket(double height)
    {
        // Brackets have a single stretchable run, so it takes the whole difference. Height 99
        // gives 20, and a height below 79 gives a negative value.
        var distance = height - 79.0;
        var left = SpaceLeft / 2.0;
        return GetBracket(distance, left);
    }

    /// <summary>
    /// 获取开圆括号
    /// </summary>
    /// <param name="height"></param>
    /// <returns></returns>
    private Geometry GetOpenParenthesis(double height)
    {
        var distance = height - 79.0;
        var left = SpaceLeft / 2.0;
        return GetParenthesis(distance, left);
    }

    /// <summary>
    /// 获取开绝对值符号
    /// </summary>
    /// <param name="height"></param>
    /// <returns></returns>
    private Geometry GetOpenAbsolute(double height)
    {
        // A thin vertical bar 2.59 wide, starting at y 13.95 and reaching 72.2 at the reference
        // height. Its bottom moves down by the full distance.
        double left = SpaceLeft / 2.0;
        double distance = height - 79.0;

        var point1 = new Point(left + 5.03, 13.95);
        var point2 = new Point(left + 7.62, 13.95);
        var point4 = new Point(left + 7.62, distance + 72.2);
        var point3 = new Point(left + 5.03, distance + 72.2);
        // The path ends at y 13.45, 0.5 above the start, and the figure is not marked closed. The
        // fill still covers the bar, because the fill closes the figure implicitly.
        var point5 = new Point(left + 5.03, 13.45);

        var pathFigure = new PathFigure()
        {
            StartPoint = point1
        };
        pathFigure.Segments.Add(new LineSegment(point2, true));
        pathFigure.Segments.Add(new LineSegment(point4, true));
        pathFigure.Segments.Add(new LineSegment(point3, true));
        pathFigure.Segments.Add(new LineSegment(point5, true));

        return new PathGeometry
        {
            Figures = new PathFigureCollection { pathFigure }
        };
    }

    /// <summary>
    /// 获取闭花括号几何
    /// </summary>
    /// <param name="height"></param>
    /// <returns></returns>
    private Geometry GetCloseBrace(double height)
    {
        double distance = (height - 79.0) / 2.0;
        double left = SpaceLeft / 2.0;
        var geometry = GetBrace(distance, left);

        // The children apply in order: scale first, then translate, so each x becomes X - x while
        // y is unchanged, turning the opening outline into a closing one.
        TransformGroup transformGroup = new TransformGroup();
        transformGroup.Children.Add(new ScaleTransform() { ScaleX = -1 });
        // With Width 78 and SymbolOffset 8, X = 78 - 20 + 10 = 68. An opening-side x of 7.22 (left
        // 2 + 5.22) therefore lands at 60.78.
        transformGroup.Children.Add(new TranslateTransform() { X = Width - FenceWidth + (SpaceRight * 2.5) });

        geometry.Transform = transformGroup;

        return geometry;
    }

    /// <summary>
    /// 获取闭方括号
    /// </summary>
    /// <param name="height"></param>
    /// <returns></returns>
    private Geometry GetCloseBracket(double height)
    {
        double distance = height - 79.0;
        double left = SpaceLeft / 2.0;
        var geometry = GetBracket(distance, left);

        // Same mirror-and-shift as the closing brace; only the shape passed in differs.
        TransformGroup transformGroup = new TransformGroup();
        transformGroup.Children.Add(new ScaleTransform() { ScaleX = -1 });
        transformGroup.Children.Add(new TranslateTransform() { X = Width - FenceWidth + (SpaceRight * 2.5) });

        geometry.Transform = transformGroup;
        return geometry;
    }

    /// <summary>
    /// 获取闭圆括号
    /// </summary>
    /// <param name="height"></param>
    /// <returns></returns>
    private Geometry GetCloseParenthesis(double height)
    {
        double distance = height - 79.0;
        double left = SpaceLeft / 2.0;
        var geometry = GetParenthesis(distance, left);

        // Same mirror-and-shift as the closing brace. In scaled mode GetParenthesis changes only
        // y, so the mirror works the same way for short heights.
        TransformGroup transformGroup = new TransformGroup();
        transformGroup.Children.Add(new ScaleTransform() { ScaleX = -1 });
        transformGroup.Children.Add(new TranslateTransform() { X = Width - FenceWidth + (SpaceRight * 2.5) });

        geometry.Transform = transformGroup;
        return geometry;
    }
    /// <summary>
    /// 获取闭绝对值符号
    /// </summary>
    /// <param name="leftMargin">左边界间距</param>
    /// <param name="height"></param>
    /// <returns></returns>
    private Geometry GetCloseAbsolute(double leftMargin, double height)
    {
        // Unlike the mirrored closers, this bar is drawn directly at the given x. Its height rule
        // matches the opening bar.
        double distance = height - 79.0;

        // leftMargin already includes the distance from the right edge chosen by RenderCloseFence,
        // so no transform is needed.
        var point1 = new Point(leftMargin + 5.03, 13.95);
        var point2 = new Point(leftMargin + 7.62, 13.95);
        var point3 = new Point(leftMargin + 7.62, distance + 72.2);
        var point4 = new Point(leftMargin + 5.03, distance + 72.2);
        var point5 = new Point(leftMargin + 5.03, 13.45);

        var pathFigure = new PathFigure()
        {
            StartPoint = point1
        };
        pathFigure.Segments.Add(new LineSegment(point2, true));
        pathFigure.Segments.Add(new LineSegment(point3, true));
        pathFigure.Segments.Add(new LineSegment(point4, true));
        pathFigure.Segments.Add(new LineSegment(point5, true));

        return new PathGeometry
        {
            Figures = new PathFigureCollection { pathFigure }
        };
    }

    /// <summary>
    /// 计算花括号几何
    /// </summary>
    /// <param name="distance">高度距离</param>
    /// <param name="left">左侧边距</param>
    /// <returns></returns>
    private Geometry GetBrace(double distance, double left)
    {
        // Traces the brace outline: from the top tip, down the inner edge to the middle point, on
        // to the bottom tip, then back up the outer edge, with the left tip near x 2.5. With left
        // 2 the shape spans x 4.5 to 21.34, ending just before the child's x of 22.
        var point1 = new Point(left + 18.84, 12.22);
        var point2 = new Point(left + 18.91, 13.66);

        // A PolyBezierSegment takes its points in threes (two control points, then an end point),
        // so these 12 points form 4 cubic curves and the 6-point lists form 2 each.
        var bezierpointlist1 = new List<Point>
        {
            new Point(left + 17.45, 13.97),
            new Point(left + 16.32, 14.34),
            new Point(left + 15.53, 14.76),
            new Point(left + 14.74, 15.19),
            new Point(left + 14.16, 15.71),
            new Point(left + 13.8, 16.33),
            new Point(left + 13.43, 16.94),
            new Point(left + 13.22, 17.68),
            new Point(left + 13.16, 18.53),
            new Point(left + 13.09, 19.38),
            new Point(left + 13.06, 20.4),
            new Point(left + 13.06, 21.6),
        };

        // The straight run from y 21.6 down to here stretches the upper arm. The curve from the
        // top tip stays fixed.
        var point3 = new Point(left + 13.06, distance + 31.97);

        var bezierpointlist2 = new List<Point>
        {
            new Point(left + 13.06, distance + 35.11),
            new Point(left + 12.65, distance + 37.44),
            new Point(left + 11.81, distance + 38.94),
            new Point(left + 10.98, distance + 40.44),
            new Point(left + 9.48, distance + 41.52),
            new Point(left + 7.31, distance + 42.19)
        };

        // Same point as the end of the previous curve, so this line has zero length. It only keeps
        // the line-then-curve pattern.
        var point4 = new Point(left + 7.31, distance + 42.19);

        var bezierpointlist3 = new List<Point>()
        {
            new Point(left + 9.48, distance + 43.04),
            new Point(left + 10.98, distance + 44.12),
            new Point(left + 11.81, distance + 45.62),
            new Point(left + 12.65, distance + 47.12),
            new Point(left + 13.06, distance + 49.45),
            new Point(left + 13.06, distance + 52.59)
        };

        // The bottom half is shifted by twice the distance: once for the upper run and once for
        // the lower one. Height 99 puts this point at 20 + 62.97 = 82.97.
        var point5 = new Point(left + 13.06, 2 * distance + 62.97);

        var bezierpointlist4 = new List<Point>()
        {
            new Point(left + 13.06, 2 * distance + 64.16),
            new Point(left + 13.09, 2 * distance + 65.12),
            new Point(left + 13.16, 2 * distance + 66.03),
            new Point(left + 13.22, 2 * distance + 66.88),
            new Point(left + 13.43, 2 * distance + 67.62),
            new Point(left + 13.8, 2 * distance + 68.23),
            new Point(left + 14.16, 2 * distance + 68.85),
            new Point(left + 14.74, 2 * distance + 69.37),
            new Point(left + 15.53, 2 * distance + 69.8),
            new Point(left + 16.32, 2 * distance + 70.22),
            new Point(left + 17.43, 2 * distance + 70.59),
            new Point(left + 18.84, 2 * distance + 70.91)
        };

        var point6 = new Point(left + 18.91, 2 * distance + 72.34);

        var bezierpointlist5 = new List<Point>()
        {
            new Point(left + 14.66, 2 * distance + 72.36),
            new Point(left + 11.76, 2 * distance + 71.67),
            new Point(left + 10.22, 2 * distance + 70.25),
            new Point(left + 8.68, 2 * distance + 68.83),
            new Point(left + 7.91, 2 * distance + 66.55),
            new Point(left + 7.91, 2 * distance + 63.41)
        };

        var point7 = new Point(left + 7.91, distance + 49.47);

        var bezierpointlist6 = new List<Point>
        {
            new Point(left + 7.91, distance + 47.05),
            new Point(left + 7.47, distance + 45.42),
            new Point(left + 6.59, distance + 44.58),
            new Point(left + 5.72, distance + 43.73),
            new Point(left + 4.37, distance + 43.15),
            new Point(left + 2.56, distance + 42.81),
        };

        // The leftmost middle tip. It and its neighbours move by one distance, so the tip stays
        // halfway between the two stretched runs.
        var point8 = new Point(left + 2.5, distance + 41.75);

        var bezierpointlist7 = new List<Point>
        {
            new Point(left + 4.35, distance + 41.42),
            new Point(left + 5.72, distance + 40.83),
            new Point(left + 6.59, distance + 39.98),
            new Point(left + 7.47, distance + 39.14),
            new Point(left + 7.91, distance + 37.51),
            new Point(left + 7.91, distance + 35.1)
        };

        // A fixed y, so the outer edge's top curve stays put while the straight run above the
        // middle tip absorbs the stretch.
        var point9 = new Point(left + 7.91, 21.16);

        var bezierpointlist8 = new List<Point>()
        {
            new Point(left + 7.91, 18.01),
            new Point(left + 8.68, 15.73),
            new Point(left + 10.22, 14.31),
            new Point(left + 11.76, 12.9),
            new Point(left + 14.64, 12.2),
            new Point(left + 19.34, 12.22),
        };

        // The last curve ends at x 19.34, y 12.22, beside the start point. The figure is not
        // marked closed, and the fill closes it implicitly.
        var pathFigure = new PathFigure()
        {
            StartPoint = point1
        };
        pathFigure.Segments.Add(new LineSegment(point2, true));
        pathFigure.Segments.Add(new PolyBezierSegment(bezierpointlist1, true));
        pathFigure.Segments.Add(new LineSegment(point3, true));
        pathFigure.Segments.Add(new PolyBezierSegment(bezierpointlist2, true));
        pathFigure.Segments.Add(new LineSegment(point4, true));
        pathFigure.Segments.Add(new PolyBezierSegment(bezierpointlist3, true));
        pathFigure.Segments.Add(new LineSegment(point5, true));
        pathFigure.Segments.Add(new PolyBezierSegment(bezierpointlist4, true));
        pathFigure.Segments.Add(new LineSegment(point6, true));
        pathFigure.Segments.Add(new PolyBezierSegment(bezierpointlist5, true));
        pathFigure.Segments.Add(new LineSegment(point7, true));
        pathFigure.Segments.Add(new PolyBezierSegment(bezierpointlist6, true));
        pathFigure.Segments.Add(new LineSegment(point8, true));
        pathFigure.Segments.Add(new PolyBezierSegment(bezierpointlist7, true));
        pathFigure.Segments.Add(new LineSegment(point9, true));
        pathFigure.Segments.Add(new PolyBezierSegment(bezierpointlist8, true));

        return new PathGeometry
        {
            Figures = new PathFigureCollection { pathFigure }
        };
    }

    /// <summary>
    /// 获取圆括号几何
    /// </summary>
    /// <param name="distance">间距</param>
    /// <param name="left">左侧边距</param>
    /// <returns></returns>
    private Geometry GetParenthesis(double distance, double left)
    {
        // When the height is below 79, every y coordinate is multiplied by scale, which equals
        // height / 79. For example, distance -19.75 gives scale 0.75, so a y of 40.22 becomes
        // 30.165. When distance is 0 or more, scale stays 0 and is not used.
        double scale = 0;
        if (distance < 0)
        {
            scale = (79.0 + distance) / 79.0;
        }
        // Only y values change with height; x values are the same in both modes, so the width of
        // the parenthesis never changes.
        var point1 = new Point(left + 19.88, distance < 0 ? scale * 11.91 : 11.91);
        var point2 = new Point(left + 19.88, distance < 0 ? scale * 13.22 : 13.22);

        var bezierpointlist1 = new List<Point>
        {
            new Point(left + 17.31, distance < 0 ? scale * 14.63 : 14.63),
            new Point(left + 15.21, distance < 0 ? scale * 16.57 : 16.57),
            new Point(left + 13.56, distance < 0 ? scale * 19.03 : 19.03),
            new Point(left + 11.92, distance < 0 ? scale * 21.49 : 21.49),
            new Point(left + 10.69, distance < 0 ? scale * 24.61 : 24.61),
            new Point(left + 9.88, distance < 0 ? scale * 28.39 : 28.39),
            new Point(left + 9.06, distance < 0 ? scale * 32.17 : 32.17),
            new Point(left + 8.66, distance < 0 ? scale * 36.11 : 36.11),
            new Point(left + 8.66, distance < 0 ? scale * 40.22 : 40.22)
        };

        // In stretch mode this straight inner run goes from y 40.22 down to distance + 40.22.
        // Height 99 gives a 20-long run ending at 60.22, and every later point is shifted by 20.
        var point3 = new Point(left + 8.66, distance < 0 ? scale * 40.22 : distance + 40.22);

        var bezierpointlist2 = new List<Point>
        {
            new Point(left + 8.66, distance < 0 ? scale * 44.86 : distance + 44.86),
            new Point(left + 9.03, distance < 0 ? scale * 49.06 : distance + 49.06),
            new Point(left + 9.78, distance < 0 ? scale * 52.81 : distance + 52.81),
            new Point(left + 10.53, distance < 0 ? scale * 56.56 : distance + 56.56),
            new Point(left + 11.68, distance < 0 ? scale * 59.67 : distance + 59.67),
            new Point(left + 13.22, distance < 0 ? scale * 62.14 : distance + 62.14),
            new Point(left + 14.76, distance < 0 ? scale * 64.61 : distance + 64.61),
            new Point(left + 16.98, distance < 0 ? scale * 66.83 : distance + 66.83),
            new Point(left + 19.88, distance < 0 ? scale * 68.81 : distance + 68.81),
        };

        // Bottom tip of the outer edge. At height 99 it lies at y 90.16, and the next curve climbs
        // back up from there.
        var point4 = new Point(left + 19.88, distance < 0 ? scale * 70.16 : distance + 70.16);

        var bezierpointlist3 = new List<Point>() 
        {
            new Point(left + 14.44, distance < 0 ? scale * 67.45 : distance + 67.45),
            new Point(left + 10.2, distance < 0 ? scale * 63.47 : distance + 63.47),
            new Point(left + 7.17, distance < 0 ? scale * 58.23 : distance + 58.23),
            new Point(left + 4.14, distance < 0 ? scale * 52.99 : distance + 52.99),
            new Point(left + 2.63, distance < 0 ? scale * 47.25 : distance + 47.25),
            new Point(left + 2.63, distance < 0 ? scale * 41.03 : distance + 41.03)
        };

        // In stretch mode the outer edge runs straight from distance + 41.03 back up to the
        // unshifted 41.03, matching the inner run. The top curve then returns to the start y of
        // 11.91.
        var point5 = new Point(left + 2.63, distance < 0 ? scale * 41.03 : 41.03);

        var bezierpointlist4 = new List<Point>() 
        {
            new Point(left + 2.63, distance < 0 ? scale * 34.55 : 34.55),
            new Point(left + 4.22, distance < 0 ? scale * 28.65 : 28.65),
            new Point(left + 7.41, distance < 0 ? scale * 23.33 : 23.33),
            new Point(left + 10.59, distance < 0 ? scale * 18 : 18),
            new Point(left + 14.75, distance < 0 ? scale * 14.2 : 14.2),
            new Point(left + 19.88, distance < 0 ? scale * 11.91 : 11.91)
        };

        // Order of the parts: top tip, inner curve down, inner straight run, bottom curve, bottom
        // tip, outer curve up, outer straight run, outer curve back to the top.
        var pathFigure = new PathFigure()
        {
            StartPoint = point1
        };
        pathFigure.Segments.Add(new LineSegment(point2, true));
        pathFigure.Segments.Add(new PolyBezierSegment(bezierpointlist1, true));
        pathFigure.Segments.Add(new LineSegment(point3, true));
        pathFigure.Segments.Add(new PolyBezierSegment(bezierpointlist2, true));
        pathFigure.Segments.Add(new LineSegment(point4, true));
        pathFigure.Segments.Add(new PolyBezierSegment(bezierpointlist3, true));
        pathFigure.Segments.Add(new LineSegment(point5, true));
        pathFigure.Segments.Add(new PolyBezierSegment(bezierpointlist4, true));

        return new PathGeometry
        {
            Figures = new PathFigureCollection() { pathFigure }
        };
    }

    /// <summary>
    /// 获取方括号几何
    /// </summary>
    /// <param name="distance">间距</param>
    /// <param name="left">左侧边距</param>
    /// <returns></returns>
    private Geometry GetBracket(double distance, double left)
    {
        // The bracket is a filled polygon: top bar from x 5.22 to 18.97 and y 13 to 15.69, stem
        // from x 5.22 to 10.22, and a bottom bar of the same 2.69 thickness.
        var point1 = new Point(left + 5.22, 13);
        var point2 = new Point(left + 18.97, 13);
        var point3 = new Point(left + 18.97, 15.69);
        var point4 = new Point(left + 10.22, 15.69);
        // The inner stem edge and the bottom bar move down by the full distance. Height 99 puts
        // the bottom bar at y 86.34 to 89.03.
        var point5 = new Point(left + 10.22, distance + 66.34);
        var point6 = new Point(left + 18.97, distance + 66.34);
        var point7 = new Point(left + 18.97, distance + 69.03);
        var point8 = new Point(left + 5.22, distance + 69.03);
        // Repeats the start point so the last line closes the outline back to the top-left corner.
        var point9 = new Point(left + 5.22, 13);

        var pathFigure = new PathFigure
        {
            StartPoint = point1
        };
        pathFigure.Segments.Add(new LineSegment(point2, true));
        pathFigure.Segments.Add(new LineSegment(point3, true));
        pathFigure.Segments.Add(new LineSegment(point4, true));
        pathFigure.Segments.Add(new LineSegment(point5, true));
        pathFigure.Segments.Add(new LineSegment(point6, true));
        pathFigure.Segments.Add(new LineSegment(point7, true));
        pathFigure.Segments.Add(new LineSegment(point8, true));
        pathFigure.Segments.Add(new LineSegment(point9, true));

        return new PathGeometry
        {
            Figures = new PathFigureCollection() { pathFigure }
        };
    }
}
