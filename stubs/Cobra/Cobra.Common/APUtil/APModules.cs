// Stand-in for the host CRM's API (Cobra.APUtil.APModules): messages between the host's modules.
using System;

namespace Cobra.APUtil.APModules
{
    public enum ModTYPE
    {
        CRM
    }

    public static class APModules
    {
        public static string ModTypeString(ModTYPE module)
        {
            return module.ToString();
        }
    }

    public static class ModuleManager
    {
        /// <summary>
        /// Raised for every message; the host program subscribes (module, message, parameter).
        /// </summary>
        public static event Action<string, string, int> MessageSent;

        public static void SendModuleMessage(string module, string message, int parameter)
        {
            MessageSent?.Invoke(module, message, parameter);
        }
    }
}
