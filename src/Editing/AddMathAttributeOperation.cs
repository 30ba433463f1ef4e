/*
 * Undo record for setting an attribute on a node. The attribute already stored under the same name
 * is remembered at construction; Redo stores the new one, and Undo removes it and puts the old one
 * back.
 */
using System.Linq;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Documents;

namespace Sytazo.Windows.MathEditor.Editing
{
    /// <summary>
    /// 添加属性的撤销/重做操作
    /// </summary>
    internal class AddMathAttributeOperation : IOperation
    {
        private readonly IMath _math;
        private readonly IMathAttribute _oldAttribute;
        private readonly IMathAttribute _newAttribute;

        public AddMathAttributeOperation(IMath math, IMathAttribute attribute)
        {
            this._math = math;
            this._newAttribute = attribute;
            this._oldAttribute = math.GetMAttributes().FirstOrDefault(attr => attr.Name == attribute.Name);
        }

        public void Redo()
        {
            this._math.AddMAttribute(this._newAttribute);
        }

        public void Undo()
        {
            this._math.RemoveMAttribute(this._newAttribute);
            // An earlier attribute whose value was null or empty is not put back, so undo then
            // leaves no attribute of that name.
            if (!string.IsNullOrEmpty(this._oldAttribute?.Value))
            {
                this._math.AddMAttribute(this._oldAttribute);
            }
        }
    }
}
