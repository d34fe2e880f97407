// Stand-in for System.Management (WMI) where the OS is not Windows: a query of Win32_Battery gives one object for each
// battery that Linux shows in /sys/class/power_supply (its BAT* folders), or in the folder that POWER_SUPPLY_DIR names,
// with EstimatedChargeRemaining read from its capacity file; a query of any other class gives none.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            ManagementObjectCollection objects = new ManagementObjectCollection();
            string className = Regex.Match(query, @"\bFROM\s+(\w+)", RegexOptions.IgnoreCase).Groups[1].Value;
            string folder = Environment.GetEnvironmentVariable("POWER_SUPPLY_DIR") ?? "/sys/class/power_supply";
            if (!className.Equals("Win32_Battery", StringComparison.OrdinalIgnoreCase) || !Directory.Exists(folder))
            {
                return objects;
            }
            foreach (string battery in Directory.GetDirectories(folder, "BAT*"))
            {
                ManagementObject instance = new ManagementObject();
                string capacity = Path.Combine(battery, "capacity");
                if (File.Exists(capacity))
                {
                    instance.Properties.Add(new PropertyData("EstimatedChargeRemaining", ushort.Parse(File.ReadAllText(capacity).Trim())));
                }
                objects.Add(instance);
            }
            return objects;
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : List<ManagementObject>, IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class ManagementObject
    {
        public List<PropertyData> Properties { get; } = new List<PropertyData>();
    }

    public class PropertyData
    {
        public PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }
    }
}
