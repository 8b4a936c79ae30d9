/*
 * The two threads share only static fields. The data thread replaces the whole reading dictionary,
 * and the UI thread copies that reference once per call, so each model comes from a single
 * reading. InitComData must run before GetComInfo, which reuses the service it creates. Readings
 * are text looked up by name: Number turns them into doubles or NaN, Level ranks them against two
 * limits, and the rank picks colour-named icons, brushes and status texts from the application
 * resources.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.AccessControl;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using Microsoft.Win32;
using GARNORADataLib;
using TosUILibrary.Helper;

namespace ZenteRa
{
    /// <summary>
    /// Turns the data service's readings into the DeviceInfoModel that DeviceInfo shows. The data thread takes
    /// the readings (InitComData, then GetComInfo); the UI thread reads the start state (InitDevice) and makes a
    /// new model from the last reading every 100 ms (GetDeviceInfo).
    /// </summary>
    public class DeviceInfoViewModel
    {
        #region Registry
        private const string REGKEY_TPHM_PATH = @"SOFTWARE\Solvimex\TPHM";
        private const string ActiveKey = "Active";
        #endregion

        /// <summary>
        /// Pause of the data thread between two readings.
        /// </summary>
        private const int ReadingInterval = 1000;

        /// <summary>
        /// Colours by level (0 unknown, 1 normal, 2 worse, 3 worst): those of the battery and health icons, and
        /// those of the CPU, temperature and fan hearts. The icons and brushes are named after them.
        /// </summary>
        private static readonly string[] BatteryColors = { "Gray", "Blue", "Orange", "Purple" };
        private static readonly string[] SensorColors = { "Gray", "Blue", "Yellow", "Red" };
        /// <summary>
        /// Resource keys of the status texts, indexed by the same levels; Format also shows the
        /// level-0 text for a missing number.
        /// </summary>
        private static readonly string[] StatusKeys = { "IDS_BATTERYSTATUS_UNKNOWN", "IDS_STATUS_GOOD", "IDS_STATUS_CAUTION", "IDS_STATUS_POOR" };

        /// <summary>
        /// Monitoring is on: the consent's Active value is "2".
        /// </summary>
        public static bool IsEnable = false;
        public static int BIOSType = 0;
        public static bool IsSupport3D = false;
        /// <summary>
        /// Written by InitDevice and again by each GetDeviceInfo; DiskLevel, DiskIcon and DiskText
        /// read it.
        /// </summary>
        public static DISK_INFO diskinfo;
        /// <summary>
        /// The model shown now.
        /// </summary>
        public static DeviceInfoModel deviceInfoViewModel = null;

        /// <summary>
        /// Created by InitComData and reused by every later ReadData.
        /// </summary>
        private static GARNORAGetData dataService;
        /// <summary>
        /// The last reading; the data thread replaces it whole.
        /// </summary>
        private static volatile Dictionary<string, string> reading = new Dictionary<string, string>();

        #region Data thread
        public static void InitComData()
        {
            dataService = new GARNORAGetData();
            ReadData();
        }

        public static void GetComInfo()
        {
            // The pause comes before the read, so each call takes at least a second.
            Thread.Sleep(ReadingInterval);
            ReadData();
        }

        /// <summary>
        /// A failed reading is logged and the last one stays.
        /// </summary>
        private static void ReadData()
        {
            try
            {
                // A whole new dictionary is assigned and the old one is never changed, so a reader
                // holding the previous reference never sees it change.
                reading = dataService.GetData();
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }
        #endregion

        #region UI thread
        public static void InitDevice()
        {
            // Cleared first, so any registry failure leaves monitoring off.
            IsEnable = false;
            try
            {
                // ExecuteKey asks only for read rights on the key.
                RegistryKey key = Registry.LocalMachine.OpenSubKey(REGKEY_TPHM_PATH, RegistryKeyPermissionCheck.Default, RegistryRights.ExecuteKey);
                if (key != null)
                {
                    object active = key.GetValue(ActiveKey);
                    // Only the text "2" turns monitoring on; a missing or any other value leaves
                    // it off.
                    IsEnable = active != null && active.ToString() == "2";
                    key.Close();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }

            // One reference copy, so all three values come from the same reading.
            Dictionary<string, string> data = reading;
            // TryParse writes 0 on failure, so a missing or non-integer BIOSType gives 0.
            int.TryParse(Text(data, "BIOSType"), out BIOSType);
            IsSupport3D = Text(data, "Support3D") == "1";
            diskinfo = ReadDiskInfo(data);
            LogHelper.WriteWithMethod("IsEnable:" + IsEnable + " BIOSType:" + BIOSType + " IsSupport3D:" + IsSupport3D + " Disks:" + diskinfo.dwDiskNum);
        }

        public static DeviceInfoModel GetViewModel()
        {
            return deviceInfoViewModel;
        }

        public static void GetDeviceInfo()
        {
            Dictionary<string, string> data = reading;
            DeviceInfoModel model = new DeviceInfoModel();

            // Power source and batteries
            bool onAC = Text(data, "ACPower") == "1";
            // A missing count is NaN, and every comparison with NaN is false, so with no count no
            // battery is shown.
            double batteries = Number(data, "BatteryCount");
            double charge1 = Number(data, "Battery1Charge");
            double charge2 = Number(data, "Battery2Charge");
            // Charge falls from normal to worst: 35 gives 1 (Blue), 15 gives 2 (Orange), 10 or
            // less gives 3 (Purple); no reading gives 0 (Gray).
            int chargeLevel1 = Level(charge1, 20, 10);
            int chargeLevel2 = Level(charge2, 20, 10);
            // Health works the same way with limits 80 and 50: 60 gives level 2.
            int healthLevel1 = Level(Number(data, "Battery1Health"), 80, 50);
            int healthLevel2 = Level(Number(data, "Battery2Health"), 80, 50);

            model.ACDCSource = Icon(onAC ? "AC" : "DC");
            // On AC power the heart is always Blue; on battery it follows the first battery's
            // charge level.
            model.ACDCStatusSource = Icon("Heart_" + BatteryColors[onAC ? 1 : chargeLevel1]);
            model.SysPowerConsumptionsValue = Number(data, "PowerConsumption");
            model.SysPowerConsumptions = Format("IDS_FORMAT_WATT", model.SysPowerConsumptionsValue);

            model.BatVisibility = batteries >= 1;
            model.Bat1Visibility = batteries >= 1;
            model.Bat2Visibility = batteries >= 2;
            model.BatterySource = Icon(model.BatVisibility ? "BatteryNormal" : "BatteryNone");
            // Two batteries show their mean: 80 and 40 give 60. If either is missing the mean is
            // NaN and the text reads as unknown.
            model.RemainingChargeValue = batteries >= 2 ? (charge1 + charge2) / 2 : charge1;
            model.RemainingCharge = Format("IDS_FORMAT_PERCENT", model.RemainingChargeValue);
            // The stroke, the heart and the Bat1 images all follow battery 1's charge; battery 2
            // changes only its own images.
            model.BatteryStroke = Stroke(BatteryColors[chargeLevel1]);
            model.BatteryStatusSource = Icon("Heart_" + BatteryColors[chargeLevel1]);
            model.Bat1Image = Icon("Bat1" + BatteryColors[chargeLevel1]);
            model.Bat1MoveOverImage = Icon("Bat1" + BatteryColors[chargeLevel1] + "_Over");
            model.Bat2Image = Icon("Bat2" + BatteryColors[chargeLevel2]);
            model.Bat2MoveOverImage = Icon("Bat2" + BatteryColors[chargeLevel2] + "_Over");

            // Only the first battery's health is given as a number.
            model.HealthStatusValue = Number(data, "Battery1Health");
            model.HealthStatus = Status(healthLevel1);
            model.Health2Status = Status(healthLevel2);
            model.HealthStroke = Stroke(BatteryColors[healthLevel1]);
            // Without a battery the disabled health icon is shown whatever the level.
            model.HealthSource = Icon(model.BatVisibility ? "Health_" + BatteryColors[healthLevel1] : "Health_Disable");
            model.HealthStatusSource = Icon("Heart_" + BatteryColors[healthLevel1]);

            // CPU, temperature and fan
            model.CPUValue = Number(data, "CPULoad");
            model.CPU = Format("IDS_FORMAT_PERCENT", model.CPUValue);
            model.CPUSource = Icon(double.IsNaN(model.CPUValue) ? "CPU_Disable" : "CPU");
            // CPU load rises toward worst: 70 gives Blue, 90 Yellow, 95 or more Red.
            model.CPUStatusSource = Icon("Heart_" + SensorColors[Level(model.CPUValue, 80, 95)]);

            model.InternalTempValue = Number(data, "Temperature");
            model.InternalTemp = Format("IDS_FORMAT_CELSIUS", model.InternalTempValue);
            model.TempVisibility = !double.IsNaN(model.InternalTempValue);
            model.TempSource = Icon(model.TempVisibility ? "Temp" : "Temp_Disable");
            // Temperature limits 70 and 85: 75 gives level 2, 85 or more level 3.
            model.TempStatusSource = Icon("Heart_" + SensorColors[Level(model.InternalTempValue, 70, 85)]);

            // A fan standing still is worse.
            model.FanSpeed = Number(data, "FanSpeed");
            model.Fan = Format("IDS_FORMAT_RPM", model.FanSpeed);
            model.FanVisibility = !double.IsNaN(model.FanSpeed);
            model.FanSource = Icon(model.FanVisibility ? "Fan" : "Fan_Disable");
            // With limits 0 and -1, any positive speed is level 1, exactly 0 is level 2 (Yellow),
            // and only a negative reading reaches level 3.
            model.FanStatusSource = Icon("Heart_" + SensorColors[Level(model.FanSpeed, 0, -1)]);

            // Disks: one big icon for a single disk, small icons for the first two of several
            diskinfo = ReadDiskInfo(data);
            // dwDiskNum is 0 when DiskNum is missing, so the disk panel is hidden.
            model.IsSupportDisk = diskinfo.dwDiskNum > 0;
            // The first disk's icon is big only when it is the only disk; the second disk always
            // gets a small one.
            model.HHD_SSD = DiskIcon(0, diskinfo.dwDiskNum == 1);
            model.HHD_SSD1 = DiskIcon(1, false);
            model.DiskStatus = Status(DiskLevel(0));
            model.DiskStatusSource = DiskHeart(0);
            model.Disk1Text = DiskText(0);
            model.Disk1Status = Status(DiskLevel(0));
            model.Disk1StatusSource = DiskHeart(0);
            model.Disk2Text = DiskText(1);
            model.Disk2Status = Status(DiskLevel(1));
            model.Disk2StatusSource = DiskHeart(1);
            model.Disk3Text = DiskText(2);
            model.Disk3Status = Status(DiskLevel(2));
            model.Disk3StatusSource = DiskHeart(2);

            // The 3D sensor's state comes from RevMsgWindow's messages: unknown until the first one.
            model.IsSupport3DSensor = IsSupport3D;
            // Copying the previous model's 3D fields keeps the last known state across each
            // rebuild.
            if (deviceInfoViewModel != null)
            {
                model.Status3D = deviceInfoViewModel.Status3D;
                model.Text3DColor = deviceInfoViewModel.Text3DColor;
                model.D3DStatusSource = deviceInfoViewModel.D3DStatusSource;
            }
            else
            {
                // Only the very first model starts from the unknown 3D state.
                model.Status3D = Status(0);
                model.Text3DColor = Brushes.Gray;
                model.D3DStatusSource = Icon("Heart_Gray");
            }

            // Stored before DeviceInfo receives it, so GetViewModel returns the model on screen.
            deviceInfoViewModel = model;
            if (DeviceInfo.instance != null)
            {
                // A new DataContext makes every binding in DeviceInfo read from the new model.
                DeviceInfo.instance.DataContext = model;
            }
        }
        #endregion

        #region Private
        private static string Text(Dictionary<string, string> data, string name)
        {
            string value;
            // A missing name gives an empty string, which Number then treats as no reading.
            return data.TryGetValue(name, out value) ? value : string.Empty;
        }

        /// <summary>
        /// A reading as a number; NaN when the service gave none.
        /// </summary>
        private static double Number(Dictionary<string, string> data, string name)
        {
            double value;
            // InvariantCulture reads "12.5" the same under any system locale; empty or unparseable
            // text gives NaN.
            return double.TryParse(Text(data, name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : double.NaN;
        }

        /// <summary>
        /// 0 unknown, 1 normal, 2 worse, 3 worst. From worse to worst the value rises (CPU load, temperature) or,
        /// where worse is the larger limit, falls (charge, health, fan speed).
        /// </summary>
        private static int Level(double value, double worse, double worst)
        {
            // NaN is checked first because both comparisons below would be false for it and would
            // give 3.
            if (double.IsNaN(value))
            {
                return 0;
            }
            // Worse below worst means the value rises toward danger: below worse is normal, below
            // worst is worse, else worst.
            if (worse < worst)
            {
                return value < worse ? 1 : value < worst ? 2 : 3;
            }
            // Otherwise higher is better: above worse is normal, above worst is worse, else worst.
            return value > worse ? 1 : value > worst ? 2 : 3;
        }

        private static string Status(int level)
        {
            // FindResource throws when the key is not among the application resources.
            return (string)Application.Current.FindResource(StatusKeys[level]);
        }

        private static string Format(string formatKey, double value)
        {
            // The resource is a composite format string filled with the value in the current
            // culture; a missing value shows the unknown status text instead.
            return double.IsNaN(value) ? Status(0) : string.Format((string)Application.Current.FindResource(formatKey), value);
        }

        private static Uri Icon(string name)
        {
            // A relative URI to a XAML file named after the icon: Heart_Blue gives
            // UserControl/Heart_Blue.xaml.
            return new Uri("UserControl/" + name + ".xaml", UriKind.RelativeOrAbsolute);
        }

        private static Brush Stroke(string color)
        {
            // The colour names in the tables are WPF named colours, which BrushConverter turns
            // into brushes.
            return (Brush)new BrushConverter().ConvertFromString(color);
        }

        private static DISK_INFO ReadDiskInfo(Dictionary<string, string> data)
        {
            DISK_INFO info = new DISK_INFO();
            info.TypeStatus = new DISK_TYPE_STATUS[4];
            double count = Number(data, "DiskNum");
            // Clamped to the four slots and cut to a whole number: 6 gives 4, 2.7 gives 2; a
            // missing, zero or negative count gives 0.
            info.dwDiskNum = count > 0 ? (uint)Math.Min(count, info.TypeStatus.Length) : 0;
            for (int i = 0; i < info.dwDiskNum; i++)
            {
                // Reading names are 1-based, so slot 0 reads Disk1Type; text that names no enum
                // member leaves the enum's default.
                Enum.TryParse(Text(data, "Disk" + (i + 1) + "Type"), out info.TypeStatus[i].nType);
                Enum.TryParse(Text(data, "Disk" + (i + 1) + "Status"), out info.TypeStatus[i].nStatus);
            }
            return info;
        }

        private static int DiskLevel(int index)
        {
            // Only GOOD and POOR are ranked, as 1 and 3; any other status counts as unknown, so a
            // disk never shows level 2.
            switch (diskinfo.TypeStatus[index].nStatus)
            {
                case DISK_STATUS.GOOD_STATUS:
                    return 1;
                case DISK_STATUS.POOR_STATUS:
                    return 3;
                default:
                    return 0;
            }
        }

        private static Uri DiskHeart(int index)
        {
            return Icon("Heart_" + SensorColors[DiskLevel(index)]);
        }

        /// <summary>
        /// HDD or SSD, big or small, in the disabled form while its status is unknown.
        /// </summary>
        private static Uri DiskIcon(int index, bool big)
        {
            // Every type other than SSD, unknown included, is drawn as HDD; DiskText names unknown
            // types apart.
            return Icon((diskinfo.TypeStatus[index].nType == DISK_TYPE.SSD_TYPE ? "SSD" : "HDD") + (big ? "_Big" : "_Small") + (DiskLevel(index) == 0 ? "_Disable" : ""));
        }

        private static string DiskText(int index)
        {
            string key = diskinfo.TypeStatus[index].nType == DISK_TYPE.SSD_TYPE ? "IDS_DISK_SSD" : diskinfo.TypeStatus[index].nType == DISK_TYPE.HDD_TYPE ? "IDS_DISK_HDD" : "IDS_DISK_UNKNOWN";
            // The resource text followed by a space and the 1-based disk number.
            return (string)Application.Current.FindResource(key) + " " + (index + 1);
        }
        #endregion
    }
}
