/*
 * Purely visual control: the code-behind loads its XAML layout and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ZenteRa
{
    /// <summary>
    /// Interaction logic for Heart_Gray.xaml
    /// </summary>
    public partial class Heart_Gray : UserControl
    {
        public Heart_Gray()
        {
            InitializeComponent();
        }
    }
}
