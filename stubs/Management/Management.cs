// Stand-in for System.Management (WMI), whose queries throw under Mono. It holds only the members
// IsNetworkConnected uses and answers "SELECT NetConnectionStatus FROM Win32_NetworkAdapter" from
// this machine's network interfaces: 2 (connected) for one that is up, 7 (media disconnected) for
// one that is not, and no status for the loopback interface, which is no adapter.
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace System.Management
{
    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            get { return properties.TryGetValue(propertyName, out object value) ? value : null; }
            internal set { properties[propertyName] = value; }
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public List<ManagementObject> Get()
        {
            if (query.IndexOf("FROM Win32_NetworkAdapter", StringComparison.OrdinalIgnoreCase) < 0)
            {
                throw new NotSupportedException(query);
            }
            var adapters = new List<ManagementObject>();
            foreach (NetworkInterface device in NetworkInterface.GetAllNetworkInterfaces())
            {
                var adapter = new ManagementObject();
                if (device.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    adapter["NetConnectionStatus"] = (ushort)(device.OperationalStatus == OperationalStatus.Up ? 2 : 7);
                }
                adapters.Add(adapter);
            }
            return adapters;
        }

        public void Dispose() { }
    }
}
