using System.Windows;

namespace SyraTro.View
{
    /// <summary>
    /// NewMainWindow.xaml: the program's main window.
    /// </summary>
    public partial class NewMainWindow : Window
    {
        public NewMainWindow()
        {
            InitializeComponent();
        }
    }
}
