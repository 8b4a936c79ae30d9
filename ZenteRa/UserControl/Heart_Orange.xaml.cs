/*
 * Code-behind for a display-only user control; the constructor only loads its XAML and adds no
 * behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ZenteRa
{
    /// <summary>
    /// Heart_Orange.xaml 的交互逻辑
    /// </summary>
    public partial class Heart_Orange : UserControl
    {
        public Heart_Orange()
        {
            this.InitializeComponent();
        }
    }
}
