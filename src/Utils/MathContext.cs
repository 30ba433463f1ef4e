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
        private double _defaultFontSize = 64;
        private Brush _foreground = Brushes.Black;
        private MathTextFormatter _formatter = MathTextFormatter.DefaultFormatter;

        public MathTextFormatter Formatter
        {
            get => _formatter;
            set
            {
                // A null value throws on the unsubscribe below after the field is already set.
                _formatter = value;
                OnPropertyChanged();

                // Removing before adding keeps a single subscription when the same formatter is
                // assigned twice.
                _formatter.PropertyChanged -= HandleFormatterPropertyChanged;
                _formatter.PropertyChanged += HandleFormatterPropertyChanged;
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
