// Stand-in for the input-method support of the outside library Sytazo.Windows.Input, which this
// repository does not have. The input method itself is a service of the operating system; this
// only turns it on for the element that holds the caret.
using System.Windows;
using System.Windows.Input;

namespace Sytazo.Windows.Input
{
    /// <summary>
    /// An element with a text caret, whose bottom the input method places its window at.
    /// </summary>
    public interface ITextCaret
    {
        Point GetCaretBottomScreenPosition();
    }

    public class ImeSupport
    {
        public ImeSupport(ITextCaret caret)
        {
            if (caret is DependencyObject element)
            {
                InputMethod.SetIsInputMethodEnabled(element, true);
            }
        }
    }
}
