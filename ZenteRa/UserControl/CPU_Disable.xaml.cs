/*
 * Loads the control's XAML layout and adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenteRa
{
	/// <summary>
	/// CPU_Disable.xaml 的互動邏輯
	/// </summary>

	public partial class CPU_Disable : UserControl
	{
		public CPU_Disable()
		{
			this.InitializeComponent();
		}
	}
}
