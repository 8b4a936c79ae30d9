/*
 * Interop types for describing disks: each disk type and health status pair sits in
 * DISK_TYPE_STATUS, and DISK_INFO pairs a disk number with four such pairs, laid out sequentially
 * with 4-byte packing for marshaling.
 */
using System.Runtime.InteropServices;

namespace GARNORADataLib
{
    [Guid("A2F86773-8882-47A2-9A6C-24EF0E1DB4B4")]
    public enum DISK_TYPE
    {
        UNKNOWN_TYPE,
        HDD_TYPE,
        SSD_TYPE
    };

    [Guid("C5C8E0C9-A9FA-4D62-9964-C6F50E24A18B")]
    public enum DISK_STATUS
    {
        UNKNOWN_STATUS,
        GOOD_STATUS,
        POOR_STATUS
    };

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct DISK_TYPE_STATUS
    {
        public DISK_TYPE nType;
        public DISK_STATUS nStatus;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct DISK_INFO
    {
         public uint dwDiskNum;
         /// <summary>
         /// Marshaled inline as exactly four entries, so the native layout is dwDiskNum followed
         /// directly by four type and status pairs.
         /// </summary>
         [MarshalAs(UnmanagedType.ByValArray,                
             SizeConst=4)]
        public DISK_TYPE_STATUS[] TypeStatus;
    }
}
