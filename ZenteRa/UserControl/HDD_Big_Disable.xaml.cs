using System.Windows;
using System.Windows.Controls;

namespace ZenteRa
{
    /// <summary>
    /// Interaction logic for HDD_Big_Disable.xaml
    /// </summary>
    public partial class HDD_Big_Disable : UserControl
    {
        /// <summary>
        /// Display-only control; all its content comes from the XAML.
        /// </summary>
        public HDD_Big_Disable()
        {
            InitializeComponent();
        }
    }
}
