using SelreNex.Logger;

namespace LannoVio.Entities
{
    /// <summary>
    /// The add-in's logger: the library's log4net logger under the add-in's own settings file and name.
    /// </summary>
    public class SnapAddyLogger : GALROZALogger
    {
        public SnapAddyLogger(string configPath, string loggerName) : base(configPath, loggerName)
        {
        }
    }
}
