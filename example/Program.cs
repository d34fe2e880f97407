using System;
using ThermalHelper;

namespace Example
{
    /// <summary>
    /// Plays ThermalHelper's COM client: creates it and polls the temperature.
    /// </summary>
    class Program
    {
        static void Main()
        {
            IThermalHelper helper = new ThermalHelper.ThermalHelper();
            for (int i = 0; i < 3; i++)
            {
                Console.WriteLine(helper.GetTemperatureData());
            }
        }
    }
}
