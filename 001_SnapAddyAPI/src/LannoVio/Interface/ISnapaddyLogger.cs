/*
 * Declares a logging contract with the log4net ILog shape: level checks and Debug, Info, Warn,
 * Error and Fatal overloads. It adds two members of its own: a setup call that takes a cobra
 * CobraUnitOfWork, and access to a log4net ILog.
 */
using System;

using Cobra.Common.UnitOfWorkManagement;

using log4net;

namespace LannoVio.Interface
{
    public interface ISnapaddyLogger
    {
        #region Interface

        #region Properties

        /// <summary>
        /// Callers can check these flags before building a costly message, so the work is skipped
        /// when that level is off.
        /// </summary>
        bool IsDebugEnabled { get; }

        bool IsErrorEnabled { get; }

        bool IsFatalEnabled { get; }

        bool IsInfoEnabled { get; }

        bool IsWarnEnabled { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// This is the only member tied to cobra's data layer. The interface itself sets no order
        /// between this call and the logging methods.
        /// </summary>
        void InitDatabaseappender(CobraUnitOfWork uow);

        /// <summary>
        /// Returns a log4net ILog for callers that need log4net members this interface does not
        /// repeat.
        /// </summary>
        ILog NativeLogger();

        void Debug(object message);

        void Debug(object message, Exception exception);

        /// <summary>
        /// The one-, two- and three-argument overloads sit beside the params version, as in ILog,
        /// so short calls need no argument array.
        /// </summary>
        void DebugFormat(string format, object arg0);

        void DebugFormat(string format, params object[] args);

        void DebugFormat(string format, object arg0, object arg1);

        /// <summary>
        /// The provider overload controls how culture-dependent values such as numbers and dates in
        /// the arguments are formatted.
        /// </summary>
        void DebugFormat(IFormatProvider provider, string format, params object[] args);

        void DebugFormat(string format, object arg0, object arg1, object arg2);

        void Error(object message);

        void Error(object message, Exception exception);

        void ErrorFormat(string format, object arg0);

        void ErrorFormat(string format, params object[] args);

        void ErrorFormat(string format, object arg0, object arg1);

        void ErrorFormat(IFormatProvider provider, string format, params object[] args);

        void ErrorFormat(string format, object arg0, object arg1, object arg2);

        void Fatal(object message);

        void Fatal(object message, Exception exception);

        void FatalFormat(string format, object arg0);

        void FatalFormat(string format, params object[] args);

        void FatalFormat(string format, object arg0, object arg1);

        void FatalFormat(IFormatProvider provider, string format, params object[] args);

        void FatalFormat(string format, object arg0, object arg1, object arg2);

        void Info(object message);

        void Info(object message, Exception exception);

        void InfoFormat(string format, object arg0);

        void InfoFormat(string format, params object[] args);

        void InfoFormat(string format, object arg0, object arg1);

        void InfoFormat(IFormatProvider provider, string format, params object[] args);

        void InfoFormat(string format, object arg0, object arg1, object arg2);

        /// <summary>
        /// Warn has the same overload set as the other levels, only declared in a different order.
        /// </summary>
        void Warn(object message, Exception exception);

        void Warn(object message);

        void WarnFormat(string format, params object[] args);

        void WarnFormat(IFormatProvider provider, string format, params object[] args);

        void WarnFormat(string format, object arg0);

        void WarnFormat(string format, object arg0, object arg1, object arg2);

        void WarnFormat(string format, object arg0, object arg1);
        #endregion Methods

        #endregion Interface
    }
}
