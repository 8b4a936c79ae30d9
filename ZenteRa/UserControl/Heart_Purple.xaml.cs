/*
 * Code-behind that only loads this control's XAML, with no behaviour of its own.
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
    /// Heart_Purple.xaml 的交互逻辑
    /// </summary>
    public partial class Heart_Purple : UserControl
    {
        public Heart_Purple()
        {
            InitializeComponent();
        }
    }
}
