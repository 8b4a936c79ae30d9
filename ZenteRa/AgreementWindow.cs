/*
 * Agreement window that ends the whole process when it closes and restores focus in the
 * link-button controls on a settings change. Its hook is attached once the HwndSource exists. The
 * hook reads IsLandspace to choose the landscape AgreementLLinkButton or the portrait
 * AgreementPLinkButton. It then reads DeviceInfoViewModel.BIOSType to choose between hidebtn1 and
 * hidebtn2.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TosUILibrary;

namespace ZenteRa
{
    /// <summary>
    /// Interaction logic for AgreementWindow.xaml
    /// </summary>
    public partial class AgreementWindow : TLPWindow
    {
        /// <summary>
        /// Holds the most recently constructed agreement window; each constructor call overwrites
        /// it.
        /// </summary>
        public static AgreementWindow instance = null;

        /// <summary>
        /// constructor
        /// </summary>
        public AgreementWindow()
            : base()
        {
            InitializeComponent();
            instance = this;           
            this.Closed += new EventHandler(AgreementWindow_Closed);
        }

        /// <summary>
        /// Kill ends the process immediately, so the normal application shutdown does not run after
        /// this window closes.
        /// </summary>
        void AgreementWindow_Closed(object sender, EventArgs e)
        {
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// Only passes the key event to the base class.
        /// </summary>
        protected override void OnKeyUp(System.Windows.Input.KeyEventArgs e)
        {
            base.OnKeyUp(e);
        }
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            System.Windows.Interop.HwndSource source = PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;
            source.AddHook(WndProc);
        }
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case 26: // WM_SETTINGCHANGE
                    {
                        if (IsLandspace)
                        {
                            // Each instance check skips the focus call when the control for that
                            // orientation has not been created yet.
                            if (AgreementLLinkButton.instance != null)
                            {
                                if (DeviceInfoViewModel.BIOSType == 512)
                                {
                                    AgreementLLinkButton.instance.hidebtn1.Focus();
                                }
                                else
                                {
                                    AgreementLLinkButton.instance.hidebtn2.Focus();
                                }
                            }
                        }
                        else
                        {
                            if (AgreementPLinkButton.instance != null)
                            {
                                if (DeviceInfoViewModel.BIOSType == 512)
                                {
                                    AgreementPLinkButton.instance.hidebtn1.Focus();
                                }
                                else
                                {
                                    AgreementPLinkButton.instance.hidebtn2.Focus();
                                }
                            }
                        }
                    }                    
                    break;
            }

            // handled stays false, so the message continues to default processing.
            return IntPtr.Zero;
        }
    }
}
