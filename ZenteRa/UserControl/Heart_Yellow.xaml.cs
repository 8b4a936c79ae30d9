/*
 * Purely visual control whose code-behind only loads its XAML, with no events or state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ZenteRa
{
    /// <summary>
    /// Interaction logic for Heart_Yellow.xaml
    /// </summary>
    public partial class Heart_Yellow : UserControl
    {
        public Heart_Yellow()
        {
            InitializeComponent();
        }
    }
}
