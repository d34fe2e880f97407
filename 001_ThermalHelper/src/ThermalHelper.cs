/*
 * Reads one monitored value through the Intel overclocking library for COM callers, bringing the
 * XTU3SERVICE service up lazily. GetTemperatureData returns 0 until QueryXTUStatus sees the
 * service running and initializes ocLibrary. A failed read clears SC_Ready, so the next call
 * queries the service again.
 */
using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;
using Intel.Overclocking.SDK;
using System.ServiceProcess;

namespace ThermalHelper
{
    [ComVisible(true)]
    [Guid("52C0BAF3-F67D-42B5-8C05-E92B33315495")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ThermalHelper : IThermalHelper
    {
       
        /// <summary>
        /// Set only once the service is running and ocLibrary is initialized; every read depends on
        /// it.
        /// </summary>
        bool SC_Ready;
        ServiceController XTU_SC;

        public ThermalHelper()
        {
            
            SC_Ready = false;
        }

      public IntelOverclockingLibrary ocLibrary;



        public int GetTemperatureData()
        {
            if (!SC_Ready)
            {
                try
                {
                    SC_Ready = QueryXTUStatus();
                }
                catch (Exception)
                {
                }
                // Returns 0 even on the call that sets SC_Ready, so the first real reading comes
                // on the next call.
                return 0;
            }
            try
            {
                // The cast truncates before scaling, so 45.7 gives 450, not 457.
                return (int)ocLibrary.MonitoringLib.GetValue(0xA1000001) * 10;
            }
            catch (Exception)
            {
                SC_Ready = false;
                return 0;
            }
        }



        private bool QueryXTUStatus()
        {
            XTU_SC?.Dispose();
            XTU_SC = new ServiceController("XTU3SERVICE");
            bool retVal = false;
            switch (XTU_SC.Status)
            {
                case ServiceControllerStatus.Running:
                    ocLibrary = new IntelOverclockingLibrary();
                    ocLibrary.Initialize();
                    retVal = true;
                    break;
                case ServiceControllerStatus.Stopped:
                    // Start returns without waiting for the service, so later calls check the
                    // status again.
                    XTU_SC.Start();
                    retVal = false;
                    break;
                case ServiceControllerStatus.StartPending:
                    retVal = false;
                    break;
                default:
                    break;
            }
            Console.WriteLine("Status = " + XTU_SC.Status);
            return retVal;
        }


    }
    [ComVisible(true)]
    public interface IThermalHelper
    {
        int GetTemperatureData();
    }
}
