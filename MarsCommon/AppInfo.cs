using System.Diagnostics;
using System.Reflection;

namespace Mars.Common
{
    public static class AppInfo
    {
        /// <summary>
        /// The product name of the running program, else its process name.
        /// </summary>
        public static string ProductName
        {
            get
            {
                var product = Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyProductAttribute>();
                return product?.Product ?? Process.GetCurrentProcess().ProcessName;
            }
        }
    }
}
