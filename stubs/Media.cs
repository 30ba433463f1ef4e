// Stand-in for the brush and image helpers of the outside library Sytazo.Windows.Media, which this
// repository does not have: only the members the editor calls.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Sytazo.Windows.Media
{
    public static class BrushCreator
    {
        private static readonly Dictionary<string, Brush> s_brushes = new Dictionary<string, Brush>();

        /// <summary>
        /// A frozen brush of the colour the string names (#AARRGGBB, #RRGGBB or a colour name),
        /// made once for each string.
        /// </summary>
        public static Brush GetOrCreate(string color)
        {
            if (!s_brushes.TryGetValue(color, out var brush))
            {
                brush = new SolidColorBrush((Color) ColorConverter.ConvertFromString(color));
                brush.Freeze();
                s_brushes[color] = brush;
            }

            return brush;
        }
    }
}

namespace Sytazo.Windows.Media.Imaging
{
    public static class ImageSourceExtensions
    {
        /// <summary>
        /// A picture of the element as it is laid out now.
        /// </summary>
        public static ImageSource ToImageSource(this FrameworkElement element)
        {
            var width = Math.Max(1, (int) Math.Ceiling(element.ActualWidth));
            var height = Math.Max(1, (int) Math.Ceiling(element.ActualHeight));
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(element);
            bitmap.Freeze();
            return bitmap;
        }
    }
}
