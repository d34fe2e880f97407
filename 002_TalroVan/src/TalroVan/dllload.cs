using System;
using System.ServiceProcess;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Http;
using System.IO.Compression;

namespace TalroVan
{
    /// <summary>
    /// Imports from ProductLineCheck.dll, loaded on first call. Cdecl must match the native
    /// exports, or the stack is left unbalanced.
    /// </summary>
    class dllload
    {
        [System.Runtime.InteropServices.DllImport("ProductLineCheck.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern Int32 WMICheck();

        [System.Runtime.InteropServices.DllImport("ProductLineCheck.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern Int32 NkeyCheck();

        /// <summary>
        /// A Boolean return marshals as a 4-byte BOOL by default.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ProductLineCheck.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern Boolean DenoiseAIBIOSCheck();

        [System.Runtime.InteropServices.DllImport("ProductLineCheck.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern Boolean CustomHotkey();
    }
}
