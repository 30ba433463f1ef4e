/*
 * Wraps a MathArea in a WPF control so a host can place and configure a formula editor. The
 * constructor builds the single MathArea, and every other member reads through it: the document,
 * the view's context, its size and its alignment. Dependency properties carry settings inward
 * through static change callbacks, which copy each new value onto the context, the MathArea or the
 * document. The Foreground override does the same for the inherited brush. Caret mode is a plain
 * property that calls into MathArea only when the value differs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Editing;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor
{
    public class MathEditor : Control
    {
        /// <summary>
        /// 标识 <see cref="IsEditable"/> 依赖属性。
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register
            ("IsEditable", typeof(bool), typeof(MathEditor),
                new PropertyMetadata(true, OnIsEditableChanged));

        /// <summary>
        /// Bubbles up from the editor after IsEditable changes through its CLR setter; handlers
        /// attach through the OnEditableChanged event.
        /// </summary>
        public static readonly RoutedEvent OnEditableChangedEvent =
            EventManager.RegisterRoutedEvent("OnEditableChangedEvent", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(MathEditor));

        /// <summary>
        /// 标识 <see cref="IsEmptyFrameVisible"/> 依赖属性。
        /// </summary>
        public static readonly DependencyProperty IsEmptyFrameVisibleProperty = DependencyProperty.Register
            ("IsEmptyFrameVisible", typeof(bool), typeof(MathEditor),
                new PropertyMetadata(true, OnIsEmptyFrameVisibleChanged));

        /// <summary>
        /// Default true; the callback runs only on a change, so MathArea keeps its own starting
        /// value until this property is first set to false.
        /// </summary>
        public static readonly DependencyProperty IsMtableEnabledProperty = DependencyProperty.Register
            ("IsMtableEnabled", typeof(bool), typeof(MathEditor),
                new PropertyMetadata(true, OnIsMtableEnabledChanged));

        /// <summary>
        /// Default null; each new string is pushed into the document by OnMathTextChanged.
        /// </summary>
        public static readonly DependencyProperty MathTextProperty = DependencyProperty.Register(
            "MathText", typeof(string), typeof(MathEditor), new PropertyMetadata(null, OnMathTextChanged));


        static MathEditor()
        {
            // Points the default style key at this type, so the control takes its template from a
            // style keyed by MathEditor.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MathEditor),
                new FrameworkPropertyMetadata(typeof(MathEditor)));
        }

        /// <summary>
        /// 暴露的光标模式接口,公式编辑器的种类大类上分为两种,ope1,其光标模式为Underline
        /// ope2(att2),ope3,att3,其光标模式为Frame.
        /// 构造公式编辑器时需要配置其光标模式,之后,不应该动改变其光标模式
        /// </summary>
        public CaretMode CaretMode
        {
            get => _caretMode;
            set
            {
                // Skips the MathArea call when nothing changed; the field starts as the enum
                // default, Underline, the mode MathArea is built with.
                if (_caretMode == value) return;
                _caretMode = value;
                MathArea.ChangeCaretMode(_caretMode);
            }
        }

        /// <summary>
        /// 获取数学公式的实际大小
        /// </summary>
        public Size MathSize => MathArea.MathView.MathSize;

        private CaretMode _caretMode;

        private readonly MathArea _mathArea;

        public MathArea MathArea => _mathArea;

        public MathContext Context => MathArea.MathView.Context;

        /// <summary>
        /// 数学公式文档的接口
        /// </summary>
        public MathDocument Document => MathArea.Document;

        /// <summary>
        /// 数学公式的对齐方式
        /// </summary>
        public double Align => MathArea.MathView.Align;

        /// <summary>
        /// 公式编辑器的构造函数,构造函数指定了光标模式
        /// </summary>
        public MathEditor()
        {
            // Created once and never replaced; Context, Document, MathSize and Align all read
            // through this instance.
            _mathArea = new MathArea(CaretMode.Underline);
        }

        /// <summary>
        /// 获取或设置一个值表示公式编辑器是否可编辑
        /// </summary>
        public bool IsEditable
        {
            get => (bool) GetValue(IsEditableProperty);
            set
            {
                // Returning early keeps the routed event from firing when nothing changes.
                if (value == IsEditable) return;
                SetValue(IsEditableProperty, value);
                // Raised after SetValue, so the change callback has already updated the context
                // and focusability; a value set through the property system directly, such as by a
                // binding or style, skips this event.
                RaiseEvent(new RoutedEventArgs(OnEditableChangedEvent));
            }
        }

        private static void OnIsEditableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not MathEditor editor) return;
            // Two things follow the new value: the context flag and whether the MathArea can take
            // keyboard focus.
            editor.Context.IsEditable = (bool) e.NewValue;
            editor.MathArea.Focusable = (bool) e.NewValue; //设置公式编辑器的可获得焦点性
        }

        /// <summary>
        /// 当公式编辑器的可编辑性发生变化时,被调用
        /// </summary>
        public event RoutedEventHandler OnEditableChanged
        {
            add => AddHandler(OnEditableChangedEvent, value);
            remove => RemoveHandler(OnEditableChangedEvent, value);
        }

        /// <summary>
        /// 获取或设置一个值表示是否显示占位框。
        /// </summary>
        public bool IsEmptyFrameVisible
        {
            get => (bool) GetValue(IsEmptyFrameVisibleProperty);
            set => SetValue(IsEmptyFrameVisibleProperty, value);
        }

        private static void OnIsEmptyFrameVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = d as MathEditor;
            if (editor == null)
                return;
            editor.Context.IsEmptyFrameVisible = (bool) e.NewValue;
        }


        /// <summary>
        /// 隐藏多行编辑功能，只能通过空格或者ctrl+enter回到下一个编辑域
        /// </summary>
        private static void OnIsMtableEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = d as MathEditor;
            if (editor == null)
                return;
            editor.MathArea.IsMtableEnable = (bool) e.NewValue;
        }


        public bool IsMtableEnabled
        {
            get => (bool) GetValue(IsMtableEnabledProperty);
            set => SetValue(IsMtableEnabledProperty, value);
        }

        public string MathText
        {
            // The getter reads the document, not the stored property value, so it reflects edits
            // made in the editor; the setter goes through the dependency property, whose callback
            // runs only when the new string differs from the last one stored there.
            get => Document.MathText;
            set => SetValue(MathTextProperty, value);
        }

        private static void OnMathTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = d as MathEditor;
            if (editor == null)
                return;
            editor.Document.MathText = (string) e.NewValue;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Foreground has no change callback registered here, so this override catches each
            // change of the inherited brush and copies it into the context.
            if (e.Property == ForegroundProperty)
            {
                Context.Foreground = Foreground;
            }
        }
    }
}
