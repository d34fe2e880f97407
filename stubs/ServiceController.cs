// Stand-in for System.ServiceProcess.ServiceController, the client of the Windows service control manager, where
// the OS is not Windows: the services are a table in this process, each Stopped until Start() makes it Running.
using System.Collections.Generic;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public class ServiceController
    {
        static readonly Dictionary<string, ServiceControllerStatus> services = new Dictionary<string, ServiceControllerStatus>(StringComparer.OrdinalIgnoreCase);

        readonly string serviceName;

        public ServiceController(string name)
        {
            serviceName = name;
        }

        public ServiceControllerStatus Status
        {
            get
            {
                lock (services)
                {
                    return services.TryGetValue(serviceName, out ServiceControllerStatus status) ? status : ServiceControllerStatus.Stopped;
                }
            }
        }

        public void Start()
        {
            lock (services)
            {
                services[serviceName] = ServiceControllerStatus.Running;
            }
        }
    }
}
