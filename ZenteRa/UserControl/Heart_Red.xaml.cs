/*
 * Loads the markup of a red heart icon control and adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenteRa
{
    /// <summary>
    /// Heart_Red.xaml 的交互逻辑
    /// </summary>
    public partial class Heart_Red : UserControl
    {
        public Heart_Red()
        {
            InitializeComponent();
        }
    }
}
