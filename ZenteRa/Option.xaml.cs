/*
 * Code-behind for the options window. The constructor records the window in the static instance
 * and lets touch on the top border drag the window. Loading sets an OptionViewModel as
 * DataContext, marks IsOpen, focuses the hide button and adds mouse dragging. Both OnApplyTemplate
 * and the hooked WndProc size the window as MaxWidth and MaxHeight times the zoom rate, then
 * centre it over MainWindow.instance. In landscape the horizontal centre is shifted right by 187 /
 * 2.
 */
namespace ZenteRa
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using TosUILibrary;
    using TosUILibrary.Base;
    using TosUILibrary.Helper;

    public partial class Option : Window
    {
        public static Option instance;
        public static bool IsOpen;

        public Option()
        {
            this.InitializeComponent();
            instance = this;
            base.Loaded += new RoutedEventHandler(this.Option_Loaded);
            // All three touch events start a DragMove; each handler discards any exception it
            // throws.
            this.topBorder.TouchDown +=new EventHandler<TouchEventArgs>(topBorder_TouchDown);
            this.topBorder.TouchEnter +=new EventHandler<TouchEventArgs>(topBorder_TouchEnter);
            this.topBorder.TouchMove +=new EventHandler<TouchEventArgs>(topBorder_TouchMove);
        }

        private void topBorder_TouchMove(object sender, TouchEventArgs e)
        {
            try
            {
                // DragMove throws when the left mouse button is not down, which can happen with
                // touch input, so the failure is ignored.
                base.DragMove();
            }
            catch (Exception)
            {
            }
        }

        private void topBorder_TouchEnter(object sender, TouchEventArgs e)
        {
            try
            {
                base.DragMove();
            }
            catch (Exception)
            {
            }
        }

        private void topBorder_TouchDown(object sender, TouchEventArgs e)
        {
            try
            {
                base.DragMove();
            }
            catch (Exception)
            {
            }
        }

        private void Option_Loaded(object sender, RoutedEventArgs e)
        {
            LogHelper.WriteWithMethod("Begin");
            base.DataContext = new OptionViewModel();
            IsOpen = true;
            this.hideBtn.Focus();
            // Mouse dragging is attached only once the window has loaded, not in the constructor.
            this.topBorder.MouseLeftButtonDown += new MouseButtonEventHandler(this.topBorder_MouseLeftButtonDown);
            LogHelper.WriteWithMethod("end");
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Example: MaxWidth 500 at zoom rate 1.5 gives Width 750.
            base.Width = base.MaxWidth * TLPWindow.GetZoomRate();
            base.Height = base.MaxHeight * TLPWindow.GetZoomRate();
            if (TLPWindow.IsLandspace)
            {
                // Example: MainWindow Left 100 and Width 800 with this window 400 wide gives 100 +
                // (800 + 187 − 400) / 2 = 393.5. The window is placed relative to
                // MainWindow.instance, so that window must already exist.
                base.Left = MainWindow.instance.Left + (MainWindow.instance.Width + 187.0 - base.Width) / 2.0;
                base.Top = MainWindow.instance.Top + (MainWindow.instance.Height - base.Height) / 2.0;
            }
            else
            {
                base.Left = MainWindow.instance.Left + (MainWindow.instance.Width - base.Width) / 2.0;
                base.Top = MainWindow.instance.Top + (MainWindow.instance.Height - base.Height) / 2.0;
            }
        }

        private void topBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Unlike the touch handlers, this one checks the button state first and logs a
                // failure rather than discarding it.
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    base.DragMove();
                }
            }
            catch (SystemException exception)
            {
                LogHelper.WriteException(exception);
            }
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            System.Windows.Interop.HwndSource source = PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;
            // The hook is added once the native window handle exists, which is why it is placed
            // here and not in the constructor.
            source.AddHook(new System.Windows.Interop.HwndSourceHook(this.WndProc));
        }
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                // Message 0x1a and WM_DISPLAYCHANGE repeat the size and position steps from
                // OnApplyTemplate, so the window follows zoom and display changes.
                case 0x1a:
                case Win32Type.WM_DISPLAYCHANGE:
                    base.Width = base.MaxWidth * TLPWindow.GetZoomRate();
                    base.Height = base.MaxHeight * TLPWindow.GetZoomRate();
                    if (TLPWindow.IsLandspace)
                    {
                        base.Left = MainWindow.instance.Left + (MainWindow.instance.Width + 187.0 - base.Width) / 2.0;
                        base.Top = MainWindow.instance.Top + (MainWindow.instance.Height - base.Height) / 2.0;
                    }
                    else
                    {
                        base.Left = MainWindow.instance.Left + (MainWindow.instance.Width - base.Width) / 2.0;
                        base.Top = MainWindow.instance.Top + (MainWindow.instance.Height - base.Height) / 2.0;
                    }
                    // Each of the four steps sets a property, but they leave MaxWidth and Width at
                    // the values they had before.
                    base.MaxWidth++;
                    base.Width++;
                    base.Width--;
                    base.MaxWidth--;
                    break;

                default:
                    break;
            }
            
            // handled is never set, so every message still reaches the default window handling.
            return IntPtr.Zero;
        }
    }
}
