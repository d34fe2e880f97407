using System;
using System.IO;
using System.Security.Cryptography;
using System.ServiceProcess;

namespace TalroVan
{
    class Logger
    {
        /// <summary>
        /// Global function to log a message. Message is prefixed with the current date and time:
        /// [2021-01-24 12:29:19] message
        /// </summary>
        /// <param name="logstring">Message to be written to the setup log file.</param>
        static public void WriteLog(string logstring)
        {
            try
            {
                // AppendText creates the log file but not its folder; a missing folder or locked
                // file throws here and the message is silently dropped.
                using (StreamWriter writer = File.AppendText(GlobalVariables.G_Variables.OSDirectory + @"\ProgramData\BRIVERIA\TorriNia\RLSSetup.log"))
                {
                    Log(logstring, writer);
                }
            }
            catch (Exception)
            {
                // do not utilize the original Log function to capture any error 
                // to preemptively avoid an infinite potential loop if an issue occurs
            }
        }

        /// <summary>
        /// The caller owns the writer; it is neither flushed nor disposed here.
        /// </summary>
        public static void Log(string logMessage, TextWriter w)
        {
            try
            {
                // Local time, 24-hour clock, so entries sort as text within one time zone.
                w.WriteLine("[{0}] {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), logMessage);
            }
            catch (Exception)
            {
                // do not utilize the original Log function to capture any error 
                // to preemptively avoid an infinite potential loop if an issue occurs
            }
        }
    }
}
