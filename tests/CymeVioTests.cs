using System;
using System.IO;
using CymeVio;
using Xunit;

namespace Tests
{
    public class CymeVioTests
    {
        [Fact]
        public void BatteryGivesTheChargeOrUnsupported()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("POWER_SUPPLY_DIR", folder);
            Flash flash = new Flash();

            Assert.Equal(-1, flash.battery());

            Directory.CreateDirectory(Path.Combine(folder, "BAT0"));
            File.WriteAllText(Path.Combine(folder, "BAT0", "capacity"), "87\n");
            Assert.Equal(87, flash.battery());
        }
    }
}
