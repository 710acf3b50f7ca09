// Stand-in for the host CRM (cobra): the program's entry point.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Cobra.Common;
using Cobra.Common.Commands.Extern.Interfaces;
using Cobra.Common.UnitOfWorkManagement;

namespace Cobra.Host
{
    /// <summary>
    /// cobra.exe [--settings FILE] [--set-setting NAME VALUE]
    /// FILE defaults to cobra.settings.xml beside the program (format: HostSettings). --set-setting stores a
    /// setting of the address database (AP_SETTINGS, SCOPE 'Database') and exits; otherwise the window opens.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            string settingsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cobra.settings.xml");
            string settingName = null;
            string settingValue = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--settings" && i + 1 < args.Length)
                {
                    settingsFile = args[++i];
                }
                else if (args[i] == "--set-setting" && i + 2 < args.Length)
                {
                    settingName = args[++i];
                    settingValue = args[++i];
                }
                else
                {
                    Console.Error.WriteLine("usage: cobra.exe [--settings FILE] [--set-setting NAME VALUE]");
                    return 2;
                }
            }

            HostSettings settings = HostSettings.Load(settingsFile);
            if (settingName != null)
            {
                settings.Complete();
                SaveSetting(settings, settingName, settingValue);
                return 0;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.ThreadException += (sender, e) =>
            {
                CobraMain.Logger.Error("Unhandled exception", e.Exception);
                MessageBox.Show(e.Exception.Message, "cobra (Stand-in)", MessageBoxButtons.OK, MessageBoxIcon.Error);
            };
            using (var host = new HostServices(settings))
            {
                List<IExternalModule> modules = ModuleLoader.Load(settings.SystemPath);
                Application.Run(new HostWindow(host, modules));
            }
            return 0;
        }

        private static void SaveSetting(HostSettings settings, string name, string value)
        {
            var uow = new CobraUnitOfWork(settings.ConnectionString, settings.AddressDatabase, null);
            string[] names = { "@name", "@value" };
            object[] values = { name, value };
            if (uow.ExecuteNonQuery("UPDATE [AP_SETTINGS] SET [PROPERTY_VALUE] = @value WHERE [PROPERTY_NAME] = @name", names, values) == 0)
                uow.ExecuteNonQuery("INSERT INTO [AP_SETTINGS] ([PROPERTY_NAME], [PROPERTY_VALUE], [SCOPE]) VALUES (@name, @value, 'Database')", names, values);
            Console.WriteLine("AP_SETTINGS " + name + " = " + value);
        }
    }
}
