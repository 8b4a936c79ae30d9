/*
 * Code-behind that just loads the control's markup; no logic is added here.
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
    /// Health_Disable.xaml 的交互逻辑
    /// </summary>
    public partial class Health_Disable : UserControl
    {
        public Health_Disable()
        {
            InitializeComponent();
        }
    }
}
