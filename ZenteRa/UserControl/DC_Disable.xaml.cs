/*
 * Code-behind for a display-only user control that just loads its XAML and adds no behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenteRa
{
    /// <summary>
    /// DC_Disable.xaml 的交互逻辑
    /// </summary>
    public partial class DC_Disable : UserControl
    {
        public DC_Disable()
        {
            this.InitializeComponent();
        }
    }
}
