// Stand-in for System.ServiceProcess.ServiceController, the client of the Windows service control manager, where
// the OS is not Windows: the services are a table in this process, each Stopped until Start() makes it Running.
// Where INSTALLED_SERVICES is set, only the names it lists (comma-separated) are installed; others throw, as on Windows.
using System.Collections.Generic;
using System.Linq;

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

    public class ServiceController : IDisposable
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
                FindService();
                lock (services)
                {
                    return services.TryGetValue(serviceName, out ServiceControllerStatus status) ? status : ServiceControllerStatus.Stopped;
                }
            }
        }

        public void Start()
        {
            FindService();
            lock (services)
            {
                services[serviceName] = ServiceControllerStatus.Running;
            }
        }

        public void Dispose()
        {
        }

        void FindService()
        {
            string installed = Environment.GetEnvironmentVariable("INSTALLED_SERVICES");
            if (installed != null && !installed.Split(',').Contains(serviceName, StringComparer.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("Service " + serviceName + " was not found on computer '.'.");
            }
        }
    }
}
