/*
 * Declares native entry points into two libraries, OEM_Library.dll and ODM_Q_Library.dll, with
 * parallel sets of functions for device detection, firmware version reading, starting an update
 * from a path, polling status and progress, and resetting. It also offers a battery-charge query
 * through WMI. The class holds no state, and calls go straight through to the native code.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;


namespace CymeVio
{
    class Flash
    {
        // OEM
        [DllImport("OEM_Library.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetKBType();

        [DllImport("OEM_Library.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetVenderID();

        [DllImport("OEM_Library.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool OEM_GetASUSDevice();

        [DllImport("OEM_Library.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool OEM_GetITEDevice();

        /// <summary>
        /// The caller supplies the byte buffer, and the native side writes the version text into
        /// it, so the buffer must be large enough for whatever the library writes.
        /// </summary>
        [DllImport("OEM_Library.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.LPStr)]
        public static extern void OEM_GetFWVersion(byte[] fwver);

        [DllImport("OEM_Library.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte OEM_PreupdateStatus();

        /// <summary>
        /// With no CharSet given, the path string is marshaled as ANSI text.
        /// </summary>
        [DllImport("OEM_Library.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void OEM_MainUpdateTask(string path);

        [DllImport("OEM_Library.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int OEM_FlashStatus();

        [DllImport("OEM_Library.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int OEM_FlashProgress(int status);

        [DllImport("OEM_Library.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void OEM_FlashReset();

        // ODM_Q
        [DllImport("ODM_Q_Library.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ODM_Q_GetASUSDevice();

        [DllImport("ODM_Q_Library.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ODM_Q_GetITEDevice();

        /// <summary>
        /// Returns a raw pointer rather than a string, so the caller must convert it, for example
        /// with Marshal.PtrToStringAnsi.
        /// </summary>
        [DllImport("ODM_Q_Library.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr ODM_Q_GetFWVersion();

        [DllImport("ODM_Q_Library.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr ODM_Q_GetFWVersion_OEM();

        [DllImport("ODM_Q_Library.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte ODM_Q_PreupdateStatus();

        [DllImport("ODM_Q_Library.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ODM_Q_MainUpdateTask(string path);

        [DllImport("ODM_Q_Library.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ODM_Q_FlashStatus();

        [DllImport("ODM_Q_Library.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ODM_Q_FlashProgress(int status);

        [DllImport("ODM_Q_Library.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void ODM_Q_FlashReset();

        /// <summary>
        /// Returns the EstimatedChargeRemaining value of the last Win32_Battery instance whose
        /// value parses as an int. It returns -1 when there is no battery or no value parses; with
        /// two batteries reporting 80 and 40, it returns 40.
        /// </summary>
        public int battery()
        {
            const int power_is_unsupported = -1;

            int return_value = power_is_unsupported;

            // The using declarations dispose the searcher and its result collection when the
            // method returns.
            using var wmi_searcher = new ManagementObjectSearcher("Select * FROM Win32_Battery");
            using var wmi_results = wmi_searcher.Get();

            foreach (ManagementObject WmiInstance in wmi_results)
            {
                foreach (PropertyData item in WmiInstance.Properties)
                {
                    if (item.Name == "EstimatedChargeRemaining")
                    {
                        Console.WriteLine("estimate power");
                        // A value that does not parse leaves return_value at -1 or at the previous
                        // battery's charge.
                        if (int.TryParse(item.Value.ToString(), out int charge))
                        {
                            return_value = charge;
                        }
                    }
                }
            }

            return return_value;
        }

    }
}
