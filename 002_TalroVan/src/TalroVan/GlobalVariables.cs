using System;
using System.ServiceProcess;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Http;
using System.IO.Compression;
using static System.Net.Mime.MediaTypeNames;

namespace TalroVan
{
    class GlobalVariables
    {
        public GlobalVariables()
        {
        }


        /// <summary>
        /// Process-wide shared values. Every field starts as an empty string, not null, so a value
        /// that was never filled in reads as "".
        /// </summary>
        public class G_Variables
        {
            public G_Variables()
            {
            }

            public static String D_local_modelname = "";
            public static String D_local_DType = "";
            public static String D_local_PID = "";

            public static String D_local_modelversion = "";
            public static String D_local_GUID = "";
            public static String D_server_modelversion = "";
            public static String D_ModifyDate = "";

            public static String D_local_Contentversion = "";
            public static String D_server_Contentversion = "";
            public static String D_ContentModifyDate = "";

            public static String D_local_HTMLversion = "";
            public static String D_server_HTMLversion = "";
            public static String D_HTMLModifyDate = "";

            public static String D_local_FWversion = "";
            public static String D_server_FWversion = "";
            public static String D_FWModifyDate = "";

            public static String D_local_SDKversion = "";
            public static String D_server_SDKversion = "";
            public static String D_SDKModifyDate = "";

            public static String D_SyncStatus = "";

            public static String D_local_Plugin = "";

            /// <summary>
            /// Read once, when the type is first used. Null if the variable is not set in the
            /// environment.
            /// </summary>
            public static String OSDirectory = Environment.GetEnvironmentVariable("SystemDrive");

        }
    }
}
