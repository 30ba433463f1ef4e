/*
 * A named attribute of a math element; the name is fixed once built, while the value can change.
 */
namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// MML标签属性
    /// </summary>
    public class Amstyle : IMathAttribute
    {
        public Amstyle(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; set; }
    }
}
