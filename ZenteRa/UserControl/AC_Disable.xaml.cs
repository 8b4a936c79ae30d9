/*
 * Display-only control whose code-behind just loads its XAML and adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ZenteRa
{
    /// <summary>
    /// Interaction logic for AC_Disable.xaml
    /// </summary>
    public partial class AC_Disable : UserControl
    {
        public AC_Disable()
        {
            InitializeComponent();
        }
    }
}
