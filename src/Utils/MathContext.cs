using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace Sytazo.Windows.MathEditor.Utils
{
    /// <summary>
    /// Shared rendering settings; every setter raises PropertyChanged even when the value is
    /// unchanged.
    /// </summary>
    public class MathContext : INotifyPropertyChanged
    {
        private bool _isEditable = true;
        private bool _isEmptyFrameVisible = true;
        private double _symbolOffset = 12;
        private double _symbolThickness = 3;
        private double _defaultFontSize = MathTextFormatter.DefaultFontSize;
        private Brush _foreground = Brushes.Black;
        private MathTextFormatter _formatter = MathTextFormatter.DefaultFormatter;

        /// <summary>
        /// The formatter is listened to weakly: the shared default one must keep no context alive,
        /// and every render node makes a context of its own.
        /// </summary>
        public MathContext()
        {
            PropertyChangedEventManager.AddHandler(_formatter, HandleFormatterPropertyChanged, string.Empty);
        }

        public MathTextFormatter Formatter
        {
            get => _formatter;
            set
            {
                // The old formatter is let go first, which also keeps a single subscription when
                // the same formatter is assigned twice. A null value fails on the subscribe below,
                // after the field is already set.
                PropertyChangedEventManager.RemoveHandler(_formatter, HandleFormatterPropertyChanged, string.Empty);
                _formatter = value;
                OnPropertyChanged();
                PropertyChangedEventManager.AddHandler(_formatter, HandleFormatterPropertyChanged, string.Empty);
            }
        }

        /// <summary>
        /// 文档是否可编辑
        /// </summary>
        public bool IsEditable
        {
            get => _isEditable;
            set
            {
                _isEditable = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 占位框是否可见
        /// </summary>
        public bool IsEmptyFrameVisible
        {
            get => _isEmptyFrameVisible;
            set
            {
                _isEmptyFrameVisible = value;
                OnPropertyChanged();
            }
        }

        public double SymbolOffset
        {
            get => _symbolOffset;
            set
            {
                _symbolOffset = value;
                OnPropertyChanged();
            }
        }

        public double SymbolThickness
        {
            get => _symbolThickness;
            set
            {
                _symbolThickness = value;
                OnPropertyChanged();
            }
        }

        public double DefaultFontSize
        {
            get => _defaultFontSize;
            set
            {
                _defaultFontSize = value;
                OnPropertyChanged();
            }
        }

        public Brush Foreground
        {
            get => _foreground;
            set
            {
                _foreground = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 上下文关联的对象属性取值发生了变化
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// 广播数据属性发生了变化.
        /// </summary>
        /// <param name="propertyName">属性名</param>
        private void OnPropertyChanged([CallerMemberName] string? propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));


        /// <summary>
        /// Any formatter font change is reported as a Formatter change so listeners re-render.
        /// </summary>
        private void HandleFormatterPropertyChanged(object? sender, PropertyChangedEventArgs e) =>
            this.OnPropertyChanged(nameof(this.Formatter));
    }
}
