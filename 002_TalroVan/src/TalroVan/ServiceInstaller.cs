using System;
using System.Runtime;
using Microsoft.Win32;
using System.Security.Principal;
using System.ServiceProcess;
using ValdeZo.OnlineUpdate;
using System.IO.Compression;

namespace TalroVan
{
    internal struct PROCESS_INFORMATION
    {
        public IntPtr hProcess;
        public IntPtr hThread;
        public uint dwProcessId;
        public uint dwThreadId;
    }

    internal enum SECURITY_IMPERSONATION_LEVEL
    {
        SecurityAnonymous,
        SecurityIdentification,
        SecurityImpersonation,
        SecurityDelegation
    }

    internal enum TOKEN_TYPE
    {
        TokenPrimary = 1,
        TokenImpersonation
    }
}
