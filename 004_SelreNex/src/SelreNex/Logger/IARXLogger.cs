using System;

namespace SelreNex.Logger
{
    /// <summary>
    /// Logging facade the handlers, requests and dialogs write to; its members match log4net's ILog.
    /// </summary>
    public interface IARXLogger
    {
        void Debug(object message);

        void Info(object message);

        void Error(object message);

        void Error(object message, Exception exception);
    }
}
