using System;
using System.Text.RegularExpressions;
using System.Reflection;
using Microsoft.Win32;

namespace Cobra.CobraCommonProxy
{
	/// <summary>
	/// Lädt die cobra.exe Assemblys samt ihre Abhängigkeiten
	/// Ist für cobra.exe Plugins oder unabhängige .NET Programme gedacht wünschen die die Funktionalität von cobra.exe verwenden
	/// Dieses Programm wird dann nach einem Hilfsprogramm oder auf Installationsmedien angeliefert.
	/// Falls es auch als COM-DLL angeliefert wird muss diese zwingend als OutOfProzess COM-Server registriert werden, da sonst Fehler auftreten können
	/// </summary>
	public sealed class CobraProxy
	{
		/// <summary>
		/// Definiert die zu ladenden AssemblyTypes
		/// </summary>
		public enum AssemblyTypes
		{
			/// <summary>
			/// Es werden nur DLLs geladen
			/// </summary>
			DynamicLinkLibraries = 0,
			/// <summary>
			/// Es werden auch .exe files geladen
			/// </summary>
			Executables = 1
		}

		private const string ASSEMBLY_REGEX = @"[\w|.]*[^,]";

		/// <summary>
		/// Adds the host folders and also probes .exe files.
		/// </summary>
		public CobraProxy() : this(true, AssemblyTypes.Executables)
		{}

        System.Collections.Generic.List<string> _AssemblyDirectories = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="proxyTypes">Typen die geladen werden sollen (DynamicLinkLibraries|Executables)</param>
        /// <param name="addCobraDirectories">Falls die Plugins zusammen mit cobra.exe verwendet werden sollen wird dieser Parameter auf true gesetzt</param>
        /// <param name="directories">zustätzliche Pfade die abgesucht werden sollen</param>
        public CobraProxy(bool addCobraDirectories, AssemblyTypes proxyTypes, params string[] directories)
        {
            _AssemblyDirectories = new System.Collections.Generic.List<string>();

            if (addCobraDirectories)
            {
                BuildCobraDirectories();
            }

            // Folders that do not exist when the instance is built are dropped and never checked
            // again.
            if (directories != null)
            {
                foreach (var directory in directories)
                {
                    if (System.IO.Directory.Exists(directory))
                    {
                        _AssemblyDirectories.Add(directory);
                    }
                }
            }

            // Each name is tried only once per instance. Assembly.Load inside the handler can
            // raise AssemblyResolve again for the same name, and this list makes that nested call
            // return null instead of recursing. A name that failed once is not retried.
            var triedNames = new System.Collections.Generic.List<string>();
            // Every instance adds its own handler, and it stays attached for the life of the
            // AppDomain.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(
                (s, e) =>
                {
                    if (triedNames.Contains(e.Name))
                    {
                        return null;
                    }
                    else
                    {
                        triedNames.Add(e.Name);

                        Assembly assembly = null;

                        Proxy executor = new Proxy();

                        System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(ASSEMBLY_REGEX, System.Text.RegularExpressions.RegexOptions.Singleline);
                        System.Text.RegularExpressions.Match assemblyString = regEx.Match(e.Name);

                        if (assemblyString.Success)
                        {
                            // The folder search by simple name comes first. Loading by the full
                            // display name through Assembly.Load is the fallback.
                            assembly = LoadAssembly(executor, assemblyString.Value, proxyTypes);
                        }

                        if (assembly == null)
                        {
                            assembly = executor.GetAssembly(e.Name);
                        }

                        return assembly;
                    }
                });
        }

        private Assembly LoadAssembly(Proxy proxy, string name, AssemblyTypes proxyTypes)
        {
            Assembly assembly = null;

            // DynamicLinkLibraries is 0, so this test always holds and the .dll name is always
            // built. The .exe name exists only when Executables is set.
            var dll = (proxyTypes & AssemblyTypes.DynamicLinkLibraries) == 0 ? string.Format("{0}.dll", name) : null;
            var exe = (proxyTypes & AssemblyTypes.Executables) == AssemblyTypes.Executables ? string.Format("{0}.exe", name) : null;

            foreach (string directory in _AssemblyDirectories)
            {
                var path = System.IO.Path.Combine(directory, dll);
                var executableString = exe != null ? System.IO.Path.Combine(directory, exe) : null;

                // Within a folder .dll wins over .exe. Folders are searched in the order they were
                // added, and the first hit ends the search.
                if (System.IO.File.Exists(path) && assembly == null)
                {
                    assembly = proxy.GetAssemblyFrom(path);
                }
                // File.Exists returns false for null, so a missing .exe name just skips this
                // check.
                if (System.IO.File.Exists(executableString) && assembly == null)
                {
                    assembly = proxy.GetAssemblyFrom(executableString);
                }
                if (assembly != null)
                {
                    break;
                }
            }
            return assembly;
        }

        /// <summary>
        /// Erstellt die aktuellen Pfade to cobra.exe
        /// Schreibt Pfad in AssemblyDirectories
        /// </summary>
        private void BuildCobraDirectories()
        {
            // Any failure, such as an absent ProgID key, leaves the list without host folders, and
            // the constructor still continues.
            try
            {
                // get install directory from cobra
                // class name for com component:
                RegistryKey registryKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"APModuleManagerModule12.APModuleManager\CLSID");
                string szGuid = registryKey.GetValue("") as string;
                registryKey.Close();
                registryKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"CLSID\" + szGuid + @"\InprocServer32");

                if (registryKey == null)
                {
                    // Covers a 32-bit registration seen from a 64-bit process.
                    registryKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"Wow6432Node\CLSID\" + szGuid + @"\InprocServer32");
                }

                if (registryKey != null)
                {
                    string szPath = registryKey.GetValue("") as string;
                    registryKey.Close();

                    if (!string.IsNullOrEmpty(szPath))
                    {
                        szPath = szPath.Replace(@"""", string.Empty);
                        // For example, "C:\App\Module\APModuleManagerModule.dll" becomes "C:\App",
                        // and then "C:\App\cobra.exe" is checked.
                        szPath = szPath.Replace(@"\Module\APModuleManagerModule.dll", string.Empty);
                        szPath = System.IO.Path.Combine(szPath, "cobra.exe");

                        // The folders are added only when cobra.exe actually exists there.
                        if (System.IO.File.Exists(szPath))
                        {
                            var directory = System.IO.Path.GetDirectoryName(szPath);

                            // Pfad zu den "Module" Sachen von Cobra
                            string modPath = System.IO.Path.Combine(directory, "Module");
                            // The resulting search order is Module, the install folder, the
                            // language folder, then the caller's folders.
                            _AssemblyDirectories.Add(modPath);
                            _AssemblyDirectories.Add(directory);

                            var currentLanguage = Cobra.Proxy.Resource.Res.TryGetLanguageByRegistry();
                            if (!string.IsNullOrEmpty(currentLanguage) && directory != null)
                            {
                                // For example, language "de-DE" adds "<install>\de-DE".
                                _AssemblyDirectories.Add(System.IO.Path.Combine(directory, currentLanguage));
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
