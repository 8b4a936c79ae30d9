/*
 * Passes its arguments straight to WPF's MessageBox.Show: one overload ties the box to an owner
 * window, the other sets buttons and icon.
 */
using System.Windows;

namespace TosUILibrary
{
    /// <summary>
    /// The programs' message boxes.
    /// </summary>
    public static class TMessageBox
    {
        public static MessageBoxResult Show(Window owner, string text, string caption)
        {
            return MessageBox.Show(owner, text, caption);
        }

        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(text, caption, button, icon);
        }
    }
}
