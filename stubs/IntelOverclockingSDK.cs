// Stand-in for Intel's XTU SDK (Intel.Overclocking.SDK), which reads the processor through the XTU service: the CPU
// temperature comes from the Linux thermal zone, or from the file that THERMAL_ZONE_TEMP names (millidegrees).
// On Windows the XTU SDK's own assembly takes this file's place.
using System;
using System.Globalization;
using System.IO;

namespace Intel.Overclocking.SDK
{
    public class IntelOverclockingLibrary
    {
        public MonitoringLib MonitoringLib { get; private set; }

        public void Initialize()
        {
            MonitoringLib = new MonitoringLib();
        }
    }

    public class MonitoringLib
    {
        const uint CpuTemperature = 0xA1000001;

        /// <summary>The CPU temperature in degrees C, read at each call; a missing sensor throws.</summary>
        public double GetValue(uint id)
        {
            if (id != CpuTemperature)
            {
                throw new ArgumentOutOfRangeException(nameof(id));
            }
            string path = Environment.GetEnvironmentVariable("THERMAL_ZONE_TEMP") ?? "/sys/class/thermal/thermal_zone0/temp";
            return double.Parse(File.ReadAllText(path).Trim(), CultureInfo.InvariantCulture) / 1000;
        }
    }
}
