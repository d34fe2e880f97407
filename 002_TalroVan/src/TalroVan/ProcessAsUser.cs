using System;
using System.ServiceProcess;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Http;
using System.Diagnostics;
using System.IO.Compression;
using static System.Net.Mime.MediaTypeNames;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace TalroVan
{
    /// <summary>
    /// Runs a command line in the active console session under that session's user and returns the
    /// child's exit code or an error code.
    /// </summary>
    class ProcessAsUser
    {
        #region Constants

        const UInt32 NORMAL_PRIORITY_CLASS = 0x00000020;
        const UInt32 CREATE_UNICODE_ENVIRONMENT = 0x00000400;
        const UInt32 CREATE_NO_WINDOW = 0x08000000;
        const UInt32 MAXIMUM_ALLOWED = 0x02000000;
        const Int16 SW_HIDE = 0;
        const UInt32 INFINITE = 0xFFFFFFFF;

        #endregion Constants

        #region Windows API Functions

        [DllImport("Kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U4)]
        public static extern UInt32 WTSGetActiveConsoleSessionId();


        [DllImport("Wtsapi32.dll", SetLastError = true)]
        static extern bool WTSQueryUserToken(UInt32 SessionId, ref IntPtr phToken);

        [DllImport("advapi32.dll",  SetLastError = true)]
        static extern bool DuplicateTokenEx(IntPtr hExistingToken, uint dwDesiredAccess, IntPtr sa, Int32 ImpersonationLevel, Int32 dwTokenType, ref IntPtr phNewToken);

        [DllImport("userenv.dll",  SetLastError = true)]
        static extern bool CreateEnvironmentBlock(ref IntPtr lpEnvironment, IntPtr hToken, bool bInherit);

        [DllImport("userenv.dll",  SetLastError = true)]
        static extern bool DestroyEnvironmentBlock(IntPtr lpEnvironment);

        [DllImport("advapi32.dll",  SetLastError = true)]
        static extern bool CreateProcessAsUser(IntPtr hToken, String lpApplicationName, String lpCommandLine, IntPtr lpProcessAttributes, IntPtr lpThreadAttributes, bool bInheritHandles, uint dwCreationFlags, IntPtr lpEnvironment, String lpCurrentDirectory, ref STARTUPINFO lpStartupInfo, out PROCESS_INFORMATION lpProcessInformation);

        [DllImport("kernel32.dll",  SetLastError = true)]
        static extern int WaitForSingleObject(IntPtr hHandle, UInt32 dwMilliseconds);

        [DllImport("kernel32.dll",  SetLastError = true)]
        static extern bool GetExitCodeProcess(IntPtr hProcess, ref Int32 lpExitCode);

        [DllImport("kernel32.dll",  SetLastError = true)]
        static extern bool CloseHandle(IntPtr hObject);

        public enum TOKEN_INFORMATION_CLASS : int
        {
            TokenUser = 1,
            TokenGroups = 2,
            TokenPrivileges = 3,
            TokenOwner = 4,
            TokenPrimaryGroup = 5,
            TokenDefaultDacl = 6,
            TokenSource = 7,
            TokenType = 8,
            TokenImpersonationLevel = 9,
            TokenStatistics = 10,
            TokenRestrictedSids = 11,
            TokenSessionId = 12,
            TokenGroupsAndPrivileges = 13,
            TokenSessionReference = 14,
            TokenSandBoxInert = 15,
            TokenAuditPolicy = 16,
            TokenOrigin = 17,
            TokenElevationType = 18,
            TokenLinkedToken = 19,
            TokenElevation = 20,
            TokenHasRestrictions = 21,
            TokenAccessInformation = 22,
            TokenVirtualizationAllowed = 23,
            TokenVirtualizationEnabled = 24,
            TokenIntegrityLevel = 25,
            TokenUIAccess = 26,
            MaxTokenInfoClass = 27
        }

        #endregion Windows API Functions

        /// <summary>
        /// Success returns the child's exit code. A failed API step returns the last Win32 error,
        /// and an exception returns its HResult.
        /// </summary>
        public static Int32 Launch(string appCmdLine)
        {
            Int32 exitcode = 0;
            Boolean ret = false;

            try
            {
                // If no session is attached to the console, this returns 0xFFFFFFFF, the same bits
                // as INFINITE, which the check below tests for.
                UInt32 dwSessionId = WTSGetActiveConsoleSessionId();

                IntPtr UserToken = IntPtr.Zero;

                // https://msdn.microsoft.com/en-us/library/aa379608.aspx
                //--------------------------
                // Get User Token :: Most Important!
                ret = WTSQueryUserToken(dwSessionId, ref UserToken);
                // The token query succeeds only for a caller holding the TCB privilege, as a
                // LocalSystem service does. The Win32 error becomes the return value.
                if (!ret)
                {
                    return Marshal.GetLastWin32Error();
                }

                if (dwSessionId >= INFINITE)
                {
                    return -1;
                }

                // Get Duplicate Token to Assign System User with Copied Token (USER TOKEN)
                IntPtr DuplicatedToken = IntPtr.Zero;
                // CreateProcessAsUser needs a primary token, hence TokenPrimary. MAXIMUM_ALLOWED
                // grants whatever access the caller may have on the copy.
                ret = DuplicateTokenEx(UserToken, MAXIMUM_ALLOWED/*MAXIMUM_ALLOWED= 0x02000000, GENERIC_ALL     = 0x10000000*/, IntPtr.Zero, (Int32)SECURITY_IMPERSONATION_LEVEL.SecurityIdentification, (Int32)TOKEN_TYPE.TokenPrimary, ref DuplicatedToken);
                if (!ret)
                {
                    return Marshal.GetLastWin32Error();
                }

                // Get the environment block
                // Note: this can be NULL if you don't need specific environment variables
                IntPtr Env = IntPtr.Zero;
                // With bInherit false, the block is built from the user's profile alone, not from
                // this process's environment.
                ret = CreateEnvironmentBlock(ref Env, DuplicatedToken, false);
                if (!ret)
                {
                    return Marshal.GetLastWin32Error();
                }

                // Initialize ProcessStartupInfo struct
                // Set Parameters
                PROCESS_INFORMATION ProcessInfo = new PROCESS_INFORMATION();
                STARTUPINFO StartupInfo = new STARTUPINFO();
                StartupInfo.wShowWindow = SW_HIDE;
                // cb must hold the structure size before the call, or CreateProcessAsUser rejects
                // the structure.
                StartupInfo.cb = (uint)Marshal.SizeOf(StartupInfo);
                // The environment block is Unicode, so CREATE_UNICODE_ENVIRONMENT is required.
                // Combined with the no-window flag, the flags equal 0x08000420.
                uint dwCreationFlags = CREATE_UNICODE_ENVIRONMENT | NORMAL_PRIORITY_CLASS;
                dwCreationFlags = dwCreationFlags | CREATE_NO_WINDOW;

                // With a null application name, the first token of appCmdLine is taken as the
                // executable, so a path containing spaces must be quoted.
                ret = CreateProcessAsUser(  DuplicatedToken,
                                                    null, // Application Name
                                                    appCmdLine, // Command Line
                                                    IntPtr.Zero, // Process Attributes
                                                    IntPtr.Zero,// Thread Attributes
                                                    false, // Inherit Handles
                                                    dwCreationFlags, // Creation Flags
                                                    Env, // Environment
                                                    null, // Current Directory
                                                    ref StartupInfo,
                                                    out ProcessInfo
                                                );
                if (!ret)
                {
                    return Marshal.GetLastWin32Error();
                }

                // Waits with no timeout, so a child that never exits blocks this call
                // indefinitely.
                WaitForSingleObject(ProcessInfo.hProcess, INFINITE);

                GetExitCodeProcess(ProcessInfo.hProcess, ref exitcode);

                // Both handles returned in ProcessInfo belong to this process and are released
                // here, after the exit code has been read.
                CloseHandle(ProcessInfo.hThread);
                CloseHandle(ProcessInfo.hProcess);
                DestroyEnvironmentBlock(Env);
                CloseHandle(DuplicatedToken); 
                CloseHandle(UserToken);
            }
            catch (Exception ex)
            {
                return ex.HResult;
            }
            return exitcode;
        }
    }
}
