/*
 * Icon user control with no behavior beyond loading its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenteRa
{
    /// <summary>
    /// Heart_Blue.xaml 的交互逻辑
    /// </summary>
    public partial class Heart_Blue : UserControl
    {
        public Heart_Blue()
        {
            InitializeComponent();
        }
    }
}
