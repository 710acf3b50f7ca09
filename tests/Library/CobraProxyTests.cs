// Tests of CobraCommonProxy (002_Cobra): CobraProxy resolves the host's assemblies, Res reads the host's language.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Cobra.CobraCommonProxy;
using Cobra.Common;
using Cobra.Proxy.Resource;
using Microsoft.Win32;
using Xunit;

namespace Tests.Library
{
    public class CobraProxyTests
    {
        /// <summary>
        /// The test's own folder holds the host stand-in (cobra.exe, Cobra.Common.dll). Each case runs in a fresh
        /// AppDomain whose base folder holds only Tests.dll and CobraCommonProxy.dll, so Cobra.Common can come only
        /// through the proxy; the domain also takes the proxy's resolve handler and its registry along when unloaded.
        /// </summary>
        [Fact]
        public void HostAssembliesResolveFromTheGivenFolderAndFromTheInstallFolderInTheRegistry()
        {
            string host = AppDomain.CurrentDomain.BaseDirectory;
            string expected = Path.Combine(host, "Cobra.Common.dll");

            Assert.Equal(expected, RunInFreshDomain(host));
            // The keys go to a temporary Mono file registry: MONO_REGISTRY_PATH, which Mono reads once per domain.
            Assert.Equal(expected, RunInFreshDomain(null));
        }

        private static string RunInFreshDomain(string folder)
        {
            string root = Path.Combine(Path.GetTempPath(), "cobraproxy-" + Guid.NewGuid().ToString("N"));
            string appBase = Path.Combine(root, "app");
            Directory.CreateDirectory(appBase);
            foreach (string file in new[] { typeof(CobraProxyTests).Assembly.Location, typeof(CobraProxy).Assembly.Location })
                File.Copy(file, Path.Combine(appBase, Path.GetFileName(file)));
            string registryPath = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(root, "registry"));
            AppDomain domain = AppDomain.CreateDomain("CobraProxyTest", null, new AppDomainSetup { ApplicationBase = appBase });
            try
            {
                domain.SetData("folder", folder);
                domain.SetData("install", AppDomain.CurrentDomain.BaseDirectory);
                domain.DoCallBack(InDomain.Run);
                return (string)domain.GetData("location");
            }
            finally
            {
                AppDomain.Unload(domain);
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registryPath);
                Directory.Delete(root, true);
            }
        }

        private static class InDomain
        {
            private const string ProgId = "APModuleManagerModule12.APModuleManager";

            /// <summary>
            /// With a folder, the proxy searches it; without, it finds the install folder through the ProgID's CLSID
            /// and that class's InprocServer32 path, written here as the host's setup writes them.
            /// </summary>
            public static void Run()
            {
                var folder = (string)AppDomain.CurrentDomain.GetData("folder");
                if (folder != null)
                {
                    new CobraProxy(false, CobraProxy.AssemblyTypes.Executables, folder);
                    AppDomain.CurrentDomain.SetData("location", CobraCommonLocation());
                    return;
                }

                string clsid = "{" + Guid.NewGuid() + "}";
                string install = ((string)AppDomain.CurrentDomain.GetData("install")).TrimEnd(Path.DirectorySeparatorChar);
                try
                {
                    using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(ProgId + @"\CLSID"))
                        key.SetValue("", clsid);
                    using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + clsid + @"\InprocServer32"))
                        key.SetValue("", install + @"\Module\APModuleManagerModule.dll");

                    new CobraProxy();
                    AppDomain.CurrentDomain.SetData("location", CobraCommonLocation());
                }
                finally
                {
                    Registry.ClassesRoot.DeleteSubKeyTree(ProgId, false);
                    Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\" + clsid, false);
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private static string CobraCommonLocation() => typeof(CobraMain).Assembly.Location;
        }

        [Fact]
        public void LanguageIsReadFromTheRegistryAndSetOnTheThread()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture, uiCulture = Thread.CurrentThread.CurrentUICulture;
            bool existed = Registry.CurrentUser.OpenSubKey(@"Software\cobra") != null;
            RegistryKey cobra = Registry.CurrentUser.CreateSubKey(@"Software\cobra");
            object before = cobra.GetValue("Language");
            try
            {
                cobra.SetValue("Language", "1031");
                Assert.Equal("de-DE", Res.InitLanguage());
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentCulture.Name);
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);

                // A language the host does not know leaves the thread as it is.
                cobra.SetValue("Language", "1049");
                Assert.Equal("", Res.InitLanguage());
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
            }
            finally
            {
                if (before != null)
                    cobra.SetValue("Language", before);
                else
                    cobra.DeleteValue("Language");
                cobra.Close();
                if (!existed)
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\cobra");
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }
    }
}
