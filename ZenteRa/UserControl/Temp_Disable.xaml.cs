/*
 * User control with no code beyond loading its XAML content.
 */
using System.Windows.Controls;
namespace ZenteRa
{
    public partial class Temp_Disable : UserControl
    {
        public Temp_Disable()
        {
            this.InitializeComponent();
        }
    }
}
