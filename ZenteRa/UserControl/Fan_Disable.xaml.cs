/*
 * Code-behind that only loads the control's XAML and adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using TosUILibrary.Helper;
using ZenteRa.Helper;

namespace ZenteRa
{
    /// <summary>
    /// Fan_Disable.xaml 的交互逻辑
    /// </summary>
    public partial class Fan_Disable : UserControl
    {
        public Fan_Disable()
        {
            InitializeComponent();
        }
    }
}
