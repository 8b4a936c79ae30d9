/*
 * Code-behind for the logo control, which only loads its XAML and adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenteRa
{
    /// <summary>
    /// Logo.xaml 的交互逻辑
    /// </summary>
    public partial class Logo : UserControl
    {
        public Logo()
        {
            this.InitializeComponent();

            // 在此点之下插入创建对象所需的代码。
        }
    }
}
