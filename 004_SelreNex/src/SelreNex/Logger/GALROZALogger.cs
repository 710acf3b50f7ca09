using System;
using System.IO;
using System.Linq;
using Cobra.Common;
using log4net;
using log4net.Config;
using log4net.Repository;

namespace SelreNex.Logger
{
    /// <summary>
    /// log4net logger configured from an XML settings file. Each settings file gets its own log4net
    /// repository, so the levels of two files never mix. The property "SystemPath" is available to
    /// the file as %property{SystemPath}, for log files under the host's system path.
    /// </summary>
    public class GALROZALogger : IARXLogger
    {
        private readonly ILog log;

        public GALROZALogger(string configPath, string loggerName)
        {
            GlobalContext.Properties["SystemPath"] = CobraMain.SystemPath;
            ILoggerRepository repository = LogManager.GetAllRepositories().FirstOrDefault(r => r.Name == configPath)
                                           ?? LogManager.CreateRepository(configPath);
            if (!repository.Configured)
                XmlConfigurator.Configure(repository, new FileInfo(configPath));
            log = LogManager.GetLogger(configPath, loggerName);
        }

        public void Debug(object message)
        {
            log.Debug(message);
        }

        public void Info(object message)
        {
            log.Info(message);
        }

        public void Error(object message)
        {
            log.Error(message);
        }

        public void Error(object message, Exception exception)
        {
            log.Error(message, exception);
        }
    }
}
