/*
 * User control with no code beyond loading its XAML content.
 */
using System.Windows.Controls;
namespace ZenteRa
{
    public partial class HDD_Small_Disable : UserControl
    {
        public HDD_Small_Disable()
        {
            this.InitializeComponent();
        }
    }
}
