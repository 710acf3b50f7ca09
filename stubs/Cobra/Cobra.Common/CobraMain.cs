// Stand-in for the host CRM's API (Cobra.Common): the static entry point the add-ins read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Cobra.Common.Types;
using Cobra.Common.UnitOfWorkManagement;

namespace Cobra.Common
{
    /// <summary>
    /// Global state of the host. The host program sets every property at start-up and
    /// registers its services in Container.
    /// </summary>
    public static class CobraMain
    {
        /// <summary>
        /// The system folder, ending with a path separator (add-ins append "RenraNex\...").
        /// </summary>
        public static string SystemPath { get; set; }

        /// <summary>
        /// The program folder, ending with a path separator (holds the host executable).
        /// </summary>
        public static string ProgramPath { get; set; }

        public static string Version { get; set; }

        public static CobraApplicationType ApplicationType { get; set; }

        public static CobraSystemInfo CobraSystemInfo { get; set; } = new CobraSystemInfo();

        public static CobraLogger Logger { get; set; } = new CobraLogger(null);

        public static UnitOfWorkProvider UnitOfWorkProvider { get; set; } = new UnitOfWorkProvider();

        public static CobraContainer Container { get; } = new CobraContainer();
    }

    /// <summary>
    /// Version and licence data of the running host.
    /// </summary>
    public class CobraSystemInfo
    {
        public int VersionMajor { get; set; }
        public int VersionRelease { get; set; }
        public int VersionBuild { get; set; }
        public string VersionName { get; set; }
        public CobraApplicationType RealAppType { get; set; }
        public int LicenseCount { get; set; }
    }

    /// <summary>
    /// The host's service container: one registered instance per service type.
    /// </summary>
    public class CobraContainer
    {
        private readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public void Register<T>(T instance)
        {
            lock (instances)
                instances[typeof(T)] = instance;
        }

        public bool MappingExists<T>()
        {
            lock (instances)
                return instances.ContainsKey(typeof(T));
        }

        public T ResolveType<T>()
        {
            lock (instances)
            {
                if (instances.TryGetValue(typeof(T), out object instance))
                    return (T)instance;
            }
            throw new InvalidOperationException("No service registered for " + typeof(T).FullName + ".");
        }
    }

    /// <summary>
    /// Appends "time LEVEL message" lines to LogFile (nothing is written while it is null).
    /// </summary>
    public class CobraLogger
    {
        private static readonly object sync = new object();

        public CobraLogger(string logFile)
        {
            LogFile = logFile;
        }

        public string LogFile { get; set; }

        public void Debug(string message)
        {
            Write("DEBUG", message);
        }

        public void Error(object message)
        {
            Write("ERROR", Convert.ToString(message, CultureInfo.InvariantCulture));
        }

        public void Error(string message)
        {
            Write("ERROR", message);
        }

        public void Error(string message, Exception exception)
        {
            Write("ERROR", message + Environment.NewLine + exception);
        }

        private void Write(string level, string message)
        {
            if (string.IsNullOrEmpty(LogFile))
                return;
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " " + level + " " + message + Environment.NewLine;
            lock (sync)
                File.AppendAllText(LogFile, line);
        }
    }
}
