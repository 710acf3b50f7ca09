/*
 * Provides COBRA's localized strings and its language setting. A single lazily created Res
 * instance fills the static ResourceManager, which Load and InternResourceManager read.
 * TryGetLanguageByRegistry reads the "Language" value under Software\cobra, first for the current
 * user and then for the machine, and maps the numeric id to a culture name. InitLanguage applies
 * that name to the current thread. ReadValue does the registry reads; in a 64-bit process it falls
 * back to the 32-bit view and copies any value it finds into the native key.
 */
using System.Globalization;
using System.Resources;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

using Microsoft.Win32;
using System;

namespace Cobra.Proxy.Resource
{
	/// <summary>
	/// Klasse für Resourcen in COBRA
	/// </summary>
	public class Res
	{
		/// <summary>
		/// Die Klassenvariable für den ResourceManager
		/// </summary>
		private static ResourceManager rm;

        /// <summary>
        /// The instance only marks that the constructor has run; the useful state is the static rm
        /// field that the constructor sets.
        /// </summary>
        private static Res exemplar;

        /// <summary>
        /// Returns the Windows user interface language id, which SetThreadLanguage turns into a
        /// culture when no language is given.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetUserDefaultUILanguage")]
        private static extern ushort GetUserDefaultUILanguage();

        /// <summary>
        /// Returns the Windows user locale id, used for the formatting culture in the same
        /// fallback.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetUserDefaultLangID")]
        private static extern ushort GetUserDefaultLangID();

        private Res()
        {
            try
            {
                // The base name is the executing assembly's simple name plus
                // ".Properties.Strings". Exceptions are swallowed, so rm can stay null.
                rm = new ResourceManager(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".Properties.Strings",System.Reflection.Assembly.GetExecutingAssembly());
            }
            catch
            {}
        }

        private static Res Exemplar()
        {
            // Creates the instance on the first call and returns the cached one afterwards.
            return exemplar ?? (exemplar = new Res());
        }

        /// <summary>
        /// Gibt den Inhalt einer Fehlermeldung aus der Ressourcendatei zurück.
        /// </summary>
        /// <param name="res">Nummer der Fehlermeldung (String.Format())</param>
        /// <returns>Inhalt</returns>
        public static string Load(string res)
        {
            try
            {
                Exemplar();
                // GetString returns null for an unknown key. If rm is null the call throws, so
                // Load("E12") returns "ERR:E12".
                return rm.GetString(res);
            }
            catch (System.Exception) { return "ERR:" + res; }
        }

        /// <summary>
        /// Gibt direkt den Ressourcen Manager aus der Assembly zurück, um damit beliebige Ressourcen aus der entsprechenden Datei zu holen.
        /// </summary>
        public static ResourceManager InternResourceManager
        {
            get
            {
                // The null check and the creation run under the lock, but rm is read after the
                // lock is released.
                lock (typeof(Res))
                { // thread save
                    if (exemplar == null)
                    {
                        exemplar = Exemplar();
                    }
                }

                return rm;
            }
        }

        /// <summary>
        /// Versucht die Registry Sprache auszulesen
        /// </summary>
        /// <returns></returns>
        public static string TryGetLanguageByRegistry()
        {
            var cultureInfo = string.Empty;

            try
            {
                // The current user's value comes first. The null default makes a missing value
                // return null.
                object readedValue = Res.ReadValue(Registry.CurrentUser, @"Software\cobra", "Language", null);

                if (readedValue != null)
                {
                    cultureInfo = readedValue.ToString();
                }
            }
            catch
            {
            }

            // The machine-wide value is read only when the user value is missing or empty.
            if (string.IsNullOrEmpty(cultureInfo))
            {
                try
                {
                    object readedValue = Res.ReadValue(Registry.LocalMachine, @"Software\cobra", "Language", null);

                    if (readedValue != null)
                    {
                        cultureInfo = readedValue.ToString();
                    }
                }
                catch
                {
                }
            }

            // The registry holds a numeric id as text, for example "1031", which maps to "de-DE".
            return GetLanguageByLanguageId(cultureInfo);
        }

        /// <summary>
        /// Übersetzt eine Sprach-ID in eine Sprache
        /// </summary>
        /// <param name="languageId">Sprache zb. '9'</param>
        /// <returns></returns>
        private static string GetLanguageByLanguageId(string languageId)
        {
            // Ids are compared as plain strings without numeric parsing, so "0704" matches only
            // with its leading zero.
            switch (languageId)
            {
                case "7":
                    {
                        return "de";
                    }
                case "1031":
                    {
                        return "de-DE";
                    }
                case "3079":
                    {
                        return "de-AT";
                    }
                case "2055":
                    {
                        return "de-CH";
                    }
                case "0704":
                    {
                        return "de-LU";
                    }
                case "0705":
                    {
                        return "de-LI";
                    }
                // Both ids give the neutral "en" culture, so "9" and "1033" behave the same.
                case "1033":
                case "9":
                    {
                        return "en";
                    }
                case "1036":
                case "12":
                    {
                        return "fr";
                    }
                case "1045":
                    {
                        return "pl-PL";
                    }
                // An empty result makes BuildCobraDirectories in CobraProxy skip the language
                // subdirectory and makes InitLanguage leave the thread cultures unchanged.
                default:
                    {
                        // Sprache nicht unterstützt
                        return string.Empty;
                    }
            }
        }

        /// <summary>
        /// Holt die Sprache aus der COBRA Registry
        /// </summary>
        /// <returns></returns>
        public static string InitLanguage()
        {
            try
            {
                string cultureInfo = TryGetLanguageByRegistry();

                // An empty language skips SetThreadLanguage, so InitLanguage returns "" and the
                // thread keeps its cultures.
                if (!string.IsNullOrEmpty(cultureInfo))
                {
                    cultureInfo = SetThreadLanguage(cultureInfo);
                }

                return cultureInfo;
            }
            catch (System.Exception)
            {
                // Any exception, such as one from an invalid culture name, also ends in "".
                return "";
            }
        }

        /// <summary>
        /// Setzt die Sprache für den Thread
        /// </summary>
        /// <param name="language"></param>
		static private string SetThreadLanguage(string language)
		{
            // With no language, only German Windows settings are copied to the thread; other
            // locales leave it unchanged.
            if (string.IsNullOrEmpty(language))
            {
                // For example, a user locale id of 3079 gives "de-AT", which becomes the
                // formatting culture.
                CultureInfo regionalSettingsInfos = CultureInfo.GetCultureInfo(GetUserDefaultLangID());

                // Nur für deutschsprachige Regionaleinstellungen
                if (regionalSettingsInfos.TwoLetterISOLanguageName == "de")
                {
                    string cultureInfos = regionalSettingsInfos.Name; // de-AT etc.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(cultureInfos);
                }

                CultureInfo UserUiLanguage = CultureInfo.GetCultureInfo(GetUserDefaultUILanguage());

                // Nur für deutschsprachige Sprachen
                if (UserUiLanguage.TwoLetterISOLanguageName == "de")
                {
                    // The German UI culture name becomes the return value; for a UI in another
                    // language the result stays empty.
                    language = UserUiLanguage.Name;
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
                }
            }
            else
            {
                // Both cultures are set, CurrentCulture for formatting and CurrentUICulture for
                // resource lookup. An unknown name makes the CultureInfo constructor throw.
                Thread.CurrentThread.CurrentCulture = new CultureInfo(language);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
            }

            return language;
		}

        /// <summary>
        /// Registry Reader
        /// </summary>
        /// <param name="rootKey"></param>
        /// <param name="keyPath"></param>
        /// <param name="valueName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static object ReadValue(RegistryKey rootKey, string keyPath, string valueName, object defaultValue)
		{
			object retVal = null;

            // OpenSubKey returns null when the key does not exist.
            RegistryKey openSubKey = rootKey.OpenSubKey(keyPath);

            // The 32-bit view is tried only in a 64-bit process and only for the three known
            // roots; any other root falls through to defaultValue.
            if (openSubKey == null && Environment.Is64BitProcess)
            {
                RegistryKey view = null;
                
                if (rootKey == Registry.ClassesRoot)
                {
                    view = RegistryKey.OpenBaseKey(RegistryHive.ClassesRoot, RegistryView.Registry32);
                }
                else if(rootKey == Registry.LocalMachine)
                {
                    view = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                }
                else if (rootKey == Registry.CurrentUser)
                {
                    view = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32);
                }

                if (view != null)
                {
                    using (view)
                    using (var viewSubKey = view.OpenSubKey(keyPath))
                    {
                        if (viewSubKey != null)
                        {
                            // The empty-string default means an existing 32-bit key that lacks the
                            // value returns "" instead of defaultValue, and that "" is also
                            // written to the native key.
                            retVal = viewSubKey.GetValue(valueName, string.Empty);

                            // The native key is missing and may not be writable (the machine-wide one needs
                            // administrator rights); the value read from the 32-bit view is kept either way.
                            try
                            {
                                // Copying the value to the native key lets later reads find it
                                // without the fallback.
                                using (RegistryKey nativeKey = rootKey.CreateSubKey(keyPath))
                                {
                                    nativeKey.SetValue(valueName, retVal);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            else if (openSubKey != null)
            {
                using (openSubKey)
                {
                    // GetValue without a default returns null for a missing value, which the
                    // following check turns into defaultValue.
                    retVal = openSubKey.GetValue(valueName);
                }
            }

			// This covers a missing key, a missing value read at the native path, and a 32-bit
			// fallback that found nothing.
			if(retVal == null) 
			{
				retVal = defaultValue;
			}

			return retVal;
		}
	}
}
