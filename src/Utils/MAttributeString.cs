/*
 * Collects attribute name strings as shared read-only fields, so every caller uses one spelling of
 * each key.
 */
namespace Sytazo.Windows.MathEditor.Utils
{
    public static class MAttributeString
    {
        public static readonly string MaxSize = "maxsize";

        public static readonly string NoMathSpace = "nomathspace";

        public static readonly string MinSize = "minsize";

        public static readonly string SingleSymbol = "singlesymbol";

        public static readonly string Open = "open";

        public static readonly string Close = "close";

        public static readonly string Bevelled = "bevelled";

        public static readonly string MathColor = "mathcolor";
    }
}
