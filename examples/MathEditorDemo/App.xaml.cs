using System.Windows;

namespace MathEditorDemo
{
    public partial class App : Application
    {
    }
}
