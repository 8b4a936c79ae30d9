/*
 * Plain data holder for the device status shown in the view: battery charge, power use, battery
 * health, CPU, internal temperature, fan, a 3D sensor and disks. Most readings come as a display
 * string paired with a number, along with Uri image sources, brushes and bool visibility flags.
 * The class has no logic and no change notification, so a bound view sees new values only when it
 * reads the object again. Every property accepts any value, null included, with no range checks.
 */
using System;
using System.Windows.Media;
namespace ZenteRa
{
    public class DeviceInfoModel
    {
        public bool IsRSPEnabled
        {
            set;
            get;
        }

        /// <summary>
        /// remainning charge
        /// </summary>
        public string RemainingCharge
        {
            set;
            get;
        }

        /// <summary>
        /// Numeric partner of RemainingCharge. The two are set separately, so nothing keeps the
        /// text and the number in step.
        /// </summary>
        public double RemainingChargeValue
        {
            set;
            get;
        }

        /// <summary>
        /// System Power Consumptions
        /// </summary>
        public string SysPowerConsumptions
        {
            set;
            get;
        }

        /// <summary>
        /// Follows the same string-plus-number pairing as the charge properties, and is also not
        /// kept in step.
        /// </summary>
        public double SysPowerConsumptionsValue
        {
            set;
            get;
        }

        public string HealthStatus
        {
            set;
            get;
        }

        /// <summary>
        /// This is a second health string, but there is only one HealthStatusValue for both
        /// strings.
        /// </summary>
        public string Health2Status
        {
            set;
            get;
        }

        public double HealthStatusValue
        {
            set;
            get;
        }

        /// <summary>
        /// Brushes for the battery and health indicators; a null value leaves a bound stroke with
        /// nothing drawn.
        /// </summary>
        public Brush BatteryStroke
        {
            set;
            get;
        }

        public Brush HealthStroke
        {
            set;
            get;
        }

        public string CPU
        {
            set;
            get;
        }

        public double CPUValue
        {
            set;
            get;
        }

        public string InternalTemp
        {
            set;
            get;
        }

        public double InternalTempValue
        {
            set;
            get;
        }

        public string Fan
        {
            set;
            get;
        }

        public double FanSpeed
        {
            set;
            get;
        }

        public string Status3D
        {
            set;
            get;
        }

        public bool IsSupport3DSensor
        {
            set;
            get;
        }

        public string TempAndFanText
        {
            set;
            get;
        }
        public string DiskText
        {
            set;
            get;
        }

        public bool IsSupportDisk
        {
            set;
            get;
        }

        /// <summary>
        /// These visibility flags are bools rather than Visibility values, so binding them to a
        /// Visibility property needs a converter.
        /// </summary>
        public bool BatVisibility
        {
            get;
            set;
        }

        public bool TempVisibility
        {
            get;
            set;
        }

        public bool FanVisibility
        {
            get;
            set;
        }

        public Brush Text3DColor
        {
            set;
            get;
        }

        /// <summary>
        /// Image sources are stored as Uri values, and the model does not check that they resolve.
        /// </summary>
        public Uri BatterySource
        {
            set;
            get;
        }

        public Uri BatteryStatusSource
        {
            set;
            get;
        }

        public Uri ACDCSource
        {
            set;
            get;
        }

        public Uri ACDCStatusSource
        {
            set;
            get;
        }
        /// <summary>
        /// Separate flags for the first and second battery; nothing prevents both or neither from
        /// being true.
        /// </summary>
        public bool Bat1Visibility
        {
            set;
            get;
        }
        public bool Bat2Visibility
        {
            set;
            get;
        }

        public Uri HealthStatusSource
        {
            set;
            get;
        }

        public Uri Bat1Image
        {
            set;
            get;
        }

        public Uri Bat2Image
        {
            set;
            get;
        }
        public Uri Bat1MoveOverImage
        {
            set;
            get;
        }

        public Uri Bat2MoveOverImage
        {
            set;
            get;
        }

        public Uri HealthSource
        {
            set;
            get;
        }

        public Uri CPUSource
        {
            set;
            get;
        }

        public Uri TempSource
        {
            set;
            get;
        }

        public Uri FanSource
        {
            set;
            get;
        }

        public Uri CPUStatusSource
        {
            set;
            get;
        }

        public Uri TempStatusSource
        {
            set;
            get;
        }

        public Uri FanStatusSource
        {
            set;
            get;
        }

        public Uri D3DStatusSource
        {
            set;
            get;
        }
        public Uri HHD_SSD
        {
            set;
            get;
        }
        public Uri HHD_SSD1
        {
            set;
            get;
        }
        /// <summary>
        /// ONEDisk, TWODisk and TREEORFOURDisk are separate bools, so keeping exactly one of them
        /// true is up to the code that fills the model.
        /// </summary>
        public bool ONEDisk
        {
            set;
            get;
        }
        public bool TWODisk
        {
            set;
            get;
        }
        public bool TREEORFOURDisk
        {
            set;
            get;
        }
        /// <summary>
        /// Disk status images, status strings and texts come in numbered sets 1 to 3, next to the
        /// unnumbered DiskStatusSource and DiskStatus.
        /// </summary>
        public Uri DiskStatusSource
        {
            set;
            get;
        }
        public Uri Disk1StatusSource
        {
            set;
            get;
        }
        public Uri Disk2StatusSource
        {
            set;
            get;
        }
        public Uri Disk3StatusSource
        {
            set;
            get;
        }

        public string DiskStatus
        {
            set;
            get;
        }
        
        public string Disk1Status
        {
            set;
            get;
        }
        public string Disk2Status
        {
            set;
            get;
        }
        public string Disk3Status
        {
            set;
            get;
        }
        public string Disk1Text
        {
            set;
            get;
        }
        public string Disk2Text
        {
            set;
            get;
        }
        public string Disk3Text
        {
            set;
            get;
        }
        /// <summary>
        /// Free-text string with no other role inside this class.
        /// </summary>
        public string GUIDE
        {
            set;
            get;
        }
    }
}
