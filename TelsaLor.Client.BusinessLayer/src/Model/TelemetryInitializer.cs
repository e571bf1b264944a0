using System.Reflection;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;

namespace TelsaLor.Client.BusinessLayer.Model
{
    /// <summary>
    /// Stamps each telemetry item with the name and version of the assembly that reported it.
    /// </summary>
    public class TelemetryInitializer : ITelemetryInitializer
    {
        private readonly AssemblyName _assemblyName;

        public TelemetryInitializer(Assembly assembly)
        {
            _assemblyName = assembly.GetName();
        }

        public void Initialize(ITelemetry telemetry)
        {
            telemetry.Context.Cloud.RoleName = _assemblyName.Name;
            telemetry.Context.Component.Version = _assemblyName.Version.ToString();
        }
    }
}
