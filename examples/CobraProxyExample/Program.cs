// Beispiel für CobraCommonProxy: ein Programm außerhalb von cobra liest die Sprache von cobra und lädt
// Cobra.Common aus dem Ordner von cobra (Cobra.Common liegt nicht neben diesem Programm).
using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using Cobra.CobraCommonProxy;
using Cobra.Common;
using Cobra.Proxy.Resource;

namespace CobraProxyExample
{
    /// <summary>
    /// Aufruf: CobraProxyExample.exe [Ordner von cobra]. Ohne Ordner sucht CobraProxy den Installationsordner
    /// von cobra über die Registry.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // Vor dem ersten Zugriff auf Cobra.Common.
            CobraProxy proxy = args.Length > 0
                ? new CobraProxy(false, CobraProxy.AssemblyTypes.Executables, args[0])
                : new CobraProxy();

            Console.WriteLine("Sprache von cobra: " + Res.TryGetLanguageByRegistry());
            Console.WriteLine("Gesetzte Sprache: " + Res.InitLanguage());
            Console.WriteLine("Kultur: " + CultureInfo.CurrentCulture.Name + ", Oberfläche: " + CultureInfo.CurrentUICulture.Name);

            ShowCobraMain();
        }

        /// <summary>
        /// Cobra.Common wird erst geladen, wenn diese Methode übersetzt wird, also über den Proxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowCobraMain()
        {
            CobraMain.ProgramPath = Path.GetDirectoryName(typeof(CobraMain).Assembly.Location) + Path.DirectorySeparatorChar;
            Console.WriteLine("Cobra.Common geladen aus: " + CobraMain.ProgramPath);
        }
    }
}
