/*
 * Leaf node holding one piece of text. The text passes through Escaper.XmlFilter once, when the
 * node is built, and through Escaper.StrFilter when a render atom is made; that atom also carries
 * the node's attributes.
 */
using Sytazo.Windows.MathEditor.Utils;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// 具体内容元素类型，MathML中的<mo>和<mi>在MathEditor中均采用Matom
    /// </summary>
    public class Matom : MathBase
    {
        private readonly string _text;

        #region public

        /// <summary>
        /// 原子中包含的字符串，已经经过 Xml 转义
        /// </summary>
        public string Text => this._text;

        /// <summary>
        /// 自动处理 _XmlFilter
        /// </summary>
        public Matom(string text)
        {
            this._text = Escaper.XmlFilter(text);
        }

        #endregion public

        public override string ToString()
        {
            return this._text;
        }

        public override VathBase BuildVath()
        {
            // This is built directly rather than through BuildVathCore, so the attributes are
            // copied here.
            var vathBase = new Vatom(Escaper.StrFilter(this.Text));
            vathBase.MAttributes = this.GetMAttributes();
            return vathBase;
        } 
    }
}
