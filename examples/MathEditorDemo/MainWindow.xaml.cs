/*
 * Main window of the demo, built from its XAML markup.
 */
using System.Windows;

namespace MathEditorDemo
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
