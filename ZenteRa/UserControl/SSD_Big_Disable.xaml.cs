/*
 * Code-behind for a display-only user control that only loads its XAML and adds no behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenteRa
{
    /// <summary>
    /// SSD_Big_Disable.xaml 的交互逻辑
    /// </summary>
    public partial class SSD_Big_Disable : UserControl
    {
        public SSD_Big_Disable()
        {
            this.InitializeComponent();
        }
    }
}
