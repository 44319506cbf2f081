// Stand-in for WMI: Mono's System.Management throws NotImplementedException. Answers
// "SELECT * FROM Win32_PnPEntity" from the registry's Enum tree, as Windows fills it for each
// device: Name from FriendlyName, ClassGuid from ClassGUID, DeviceID from the key path.
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace System.Management
{
    public class ManagementObject
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            // An unfilled property gives null here, unlike System.Management, which throws
            // ManagementException.
            get { object value; return properties.TryGetValue(propertyName, out value) ? value : null; }
            internal set { properties[propertyName] = value; }
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public List<ManagementObject> Get()
        {
            // Only the class name is checked: a WHERE clause is ignored and all device instances
            // come back, unlike WMI, which filters.
            if (query.IndexOf("Win32_PnPEntity", StringComparison.OrdinalIgnoreCase) < 0)
                throw new NotSupportedException(query);
            var result = new List<ManagementObject>();
            using (RegistryKey root = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum"))
            {
                if (root == null) return result;
                foreach (string bus in root.GetSubKeyNames())
                    using (RegistryKey busKey = root.OpenSubKey(bus))
                        foreach (string device in busKey.GetSubKeyNames())
                            using (RegistryKey deviceKey = busKey.OpenSubKey(device))
                                foreach (string instance in deviceKey.GetSubKeyNames())
                                    using (RegistryKey key = deviceKey.OpenSubKey(instance))
                                    {
                                        var entity = new ManagementObject();
                                        entity["Name"] = key.GetValue("FriendlyName");
                                        entity["ClassGuid"] = key.GetValue("ClassGUID");
                                        entity["DeviceID"] = (bus + "\\" + device + "\\" + instance).ToUpperInvariant();
                                        result.Add(entity);
                                    }
            }
            return result;
        }

        public void Dispose()
        {
        }
    }
}
