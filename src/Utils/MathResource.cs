/*
 * Creates a new dash style on each call: dashes of 8 and gaps of 4, in pen-thickness units, offset
 * by 4.
 */
using System.Windows.Media;

namespace Sytazo.Windows.MathEditor.Utils
{
    public static class MathResource
    {
        public static DashStyle GetDashStyle()
        {
            return new DashStyle(new[] {8d, 4}, 4); //占位符的虚线
        }
    }
}
