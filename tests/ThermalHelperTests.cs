using System;
using System.IO;
using Xunit;

namespace Tests
{
    public class ThermalHelperTests
    {
        [Fact]
        public void StartsTheServiceThenReadsTheTemperature()
        {
            string sensor = Path.Combine(Directory.CreateTempSubdirectory().FullName, "temp");
            File.WriteAllText(sensor, "45500\n");
            Environment.SetEnvironmentVariable("THERMAL_ZONE_TEMP", sensor);
            ThermalHelper.ThermalHelper helper = new ThermalHelper.ThermalHelper();

            Assert.Equal(0, helper.GetTemperatureData());
            Assert.Equal(0, helper.GetTemperatureData());
            Assert.Equal(450, helper.GetTemperatureData());

            File.Delete(sensor);
            Assert.Equal(0, helper.GetTemperatureData());

            File.WriteAllText(sensor, "51000\n");
            Assert.Equal(0, helper.GetTemperatureData());
            Assert.Equal(510, helper.GetTemperatureData());

            Environment.SetEnvironmentVariable("INSTALLED_SERVICES", "");
            Assert.Equal(0, new ThermalHelper.ThermalHelper().GetTemperatureData());
            Environment.SetEnvironmentVariable("INSTALLED_SERVICES", null);
        }
    }
}
