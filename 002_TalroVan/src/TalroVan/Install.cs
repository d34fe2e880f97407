/*
 * Groups package, Omaha, single-package and optional HAL install entry points plus a package
 * uninstall in one class, each returning the same instance integer field, alongside a logger
 * created per instance.
 */
using System.IO.Compression;
using System.Security.Principal;
using Microsoft.Win32;
using System.ServiceProcess;

namespace TalroVan
{
    class Install
    {
        /// <summary>
        /// Shared result code returned by every entry point; as an int field it starts at 0 until
        /// assigned.
        /// </summary>
        int returnvalue;

        /// <summary>
        /// Initialized with each Install instance, so separate instances do not share a logger.
        /// </summary>
        private Logger logger = new Logger();

        public Install()
        {
            
        }

        public int PackageInstall()
        {

            return returnvalue;
        }

        public int PackageUninstall()
        {

            return returnvalue;
        }

        public int OmahaInstall()
        {
            return returnvalue;
        }

        public int OnePackageInstall()
        {
            return returnvalue;
        }
        public int InstallOptionalHal()
        {
            return returnvalue;
        }

    }
}
