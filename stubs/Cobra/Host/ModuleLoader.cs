// Stand-in for the host CRM (cobra): finds the add-ins' IExternalModule exports with MEF.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using Cobra.Common;
using Cobra.Common.Commands.Extern.Classes;
using Cobra.Common.Commands.Extern.Interfaces;

namespace Cobra.Host
{
    /// <summary>
    /// Composes the exports of SystemPath\Module\*.dll and SystemPath\RenraNex\SelreNex.dll. An assembly or an
    /// export that fails is logged and skipped.
    /// </summary>
    public class ModuleLoader
    {
        [ImportMany]
        public IEnumerable<Lazy<IExternalModule>> Exports { get; set; }

        public static List<IExternalModule> Load(string systemPath)
        {
            var files = new List<string>();
            string moduleFolder = Path.Combine(systemPath, "Module");
            if (Directory.Exists(moduleFolder))
                files.AddRange(Directory.GetFiles(moduleFolder, "*.dll").OrderBy(f => f, StringComparer.OrdinalIgnoreCase));
            files.Add(Path.Combine(systemPath, "RenraNex", "SelreNex.dll"));

            var catalog = new AggregateCatalog();
            foreach (string file in files.Where(File.Exists))
            {
                try
                {
                    var assemblyCatalog = new AssemblyCatalog(file);
                    // Reading the parts loads the types, so a broken assembly fails here.
                    CobraMain.Logger.Debug("Catalog " + file + ": " + assemblyCatalog.Parts.Count() + " part(s)");
                    catalog.Catalogs.Add(assemblyCatalog);
                }
                catch (Exception ex)
                {
                    LogFailure("Skipped " + file, ex);
                }
            }

            var loader = new ModuleLoader();
            // The container stays alive with the modules it created (not disposed).
            new CompositionContainer(catalog).ComposeParts(loader);
            var modules = new List<IExternalModule>();
            foreach (Lazy<IExternalModule> export in loader.Exports)
            {
                try
                {
                    IExternalModule module = export.Value;
                    // A module with a public init() builds the tabs it returns there; the host calls it once.
                    MethodInfo init = module.GetType().GetMethod("init", Type.EmptyTypes);
                    if (init != null && init.ReturnType == typeof(List<RibbonTab>))
                        init.Invoke(module, null);
                    CobraMain.Logger.Debug("Module " + module.Name + " (" + module.GetType().FullName + "): "
                        + (module.Tabs == null ? "no tabs" : string.Join(", ", module.Tabs.Select(t => t.Name))));
                    modules.Add(module);
                }
                catch (Exception ex)
                {
                    LogFailure("Module export failed", ex);
                }
            }
            return modules;
        }

        private static void LogFailure(string message, Exception ex)
        {
            if (ex is ReflectionTypeLoadException typeLoad)
                message += ": " + string.Join("; ", typeLoad.LoaderExceptions.Select(e => e?.Message).Distinct());
            CobraMain.Logger.Error(message, ex);
        }
    }
}
