/*
 * Holds the add-in's process-wide settings as public static fields and decides whether a value
 * typed by a user fits a column's declared type. The three-argument AreTypesCompatible checks in
 * order: exact type match, a word list for text going into bool columns, then a reflection check
 * through IsImplicitlyConvertible and IsExplicitlyConvertible, and for numeric targets a parse of
 * the actual text. The two-argument overload reuses the same helpers with the direction swapped.
 * Two loggers are built on first read and then shared by every caller.
 */
using System;
using SelreNex.Logger;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace LannoVio.Entities
{
    public class ProgramInfo
    {
        public static string programmName = "snapAddy";

        public static string databaseName = "snapaddy";

        public static string baseURL = "https://api.snapaddy.com/visitreport/v1/";

        public static string dashboardLink = "https://app.snapaddy.com/welcome";

        public static string _xmlFileName = "SnapADDY_AutoSync.xml";

        public static bool CancelOpen = false;

        public static bool CancelFlag = false;

        public static bool permissionSystem = false;

        public static SelreNex.staticFunctions.Functions.Module module = SelreNex.staticFunctions.Functions.Module.snapaddy;

        /// <summary>
        /// Thirty entries, each passing a German label, an identifier and a value type; all are
        /// string except the two export flags and Finished (bool) and Gender (int). The list is
        /// shared and mutable, so a change made at runtime is seen by every reader.
        /// </summary>
        public static List<SelreNex.Entities.Field> Fields = new List<SelreNex.Entities.Field>()
        {
            new SelreNex.Entities.Field("Visitenkarte", "BcImage", typeof(string)),
            new SelreNex.Entities.Field("Visitenkarte Rückseite", "BcImageBackside", typeof(string)),
            new SelreNex.Entities.Field("Stadt", "City", typeof(string)),
            new SelreNex.Entities.Field("Land", "Country", typeof(string)),
            new SelreNex.Entities.Field("Erstellt am", "Created", typeof(string)),
            new SelreNex.Entities.Field("Geändert am", "Updated", typeof(string)),
            new SelreNex.Entities.Field("E-Mail", "Email", typeof(string)),
            new SelreNex.Entities.Field("Excel-Export", "ExportedToExcel", typeof(bool)),
            new SelreNex.Entities.Field("PDF-Export", "ExportedToPdf", typeof(bool)),
            new SelreNex.Entities.Field("Facebook", "Facebook", typeof(string)),
            new SelreNex.Entities.Field("Fax", "Fax", typeof(string)),
            new SelreNex.Entities.Field("Bearbeitet", "Finished", typeof(bool)),
            new SelreNex.Entities.Field("Vorname", "FirstName", typeof(string)),
            new SelreNex.Entities.Field("Geschlecht", "Gender", typeof(int)),
            new SelreNex.Entities.Field("ID", "Id", typeof(string)),
            new SelreNex.Entities.Field("Bild", "Image", typeof(string)),
            new SelreNex.Entities.Field("Nachname", "LastName", typeof(string)),
            new SelreNex.Entities.Field("LinkedIn", "Linkedin", typeof(string)),
            new SelreNex.Entities.Field("Mobil-Telefon", "Mobile", typeof(string)),
            new SelreNex.Entities.Field("Notiz", "Note", typeof(string)),
            new SelreNex.Entities.Field("Firma", "Organization", typeof(string)),
            new SelreNex.Entities.Field("Telefon", "Phone", typeof(string)),
            new SelreNex.Entities.Field("Position", "Position", typeof(string)),
            new SelreNex.Entities.Field("Bundesland", "State", typeof(string)),
            new SelreNex.Entities.Field("Straße", "Street", typeof(string)),
            new SelreNex.Entities.Field("Titel", "Title", typeof(string)),
            new SelreNex.Entities.Field("Twitter", "Twitter", typeof(string)),
            new SelreNex.Entities.Field("Webseite", "Website", typeof(string)),
            new SelreNex.Entities.Field("Xing", "Xing", typeof(string)),
            new SelreNex.Entities.Field("Postleitzahl", "Zip", typeof(string)),
        };

        /// <summary>
        /// Asks whether a value of type enteredData with text enteredValue may be stored in a
        /// column of DataBaseType; the text only matters for a bool target and the numeric targets
        /// below, where parsing decides.
        /// </summary>
        public static bool AreTypesCompatible(Type enteredData, string enteredValue, Type DataBaseType)
        {
            if (enteredData is null || DataBaseType is null)
            {
                return false;
            }

            // Identical types pass without looking at the text, so a string column accepts any
            // string, including an empty one.
            if (enteredData == DataBaseType)
            {
                return true;
            }

            // This check runs before the reflection checks because Convert.ToBoolean(String)
            // exists, so without it any string would reach the final return true.
            if (DataBaseType == typeof(bool) && enteredData == typeof(string))
            {
                return IsStringConvertibleToBool(enteredValue);
            }

            // Conversion is judged from entered type to column type. Example: string into int has
            // no op_Implicit, but Convert.ToInt32(String) exists, so the block is entered and
            // int.TryParse decides: "42" passes, while "4.2" and "3000000000" fail.
            if (IsImplicitlyConvertible(enteredData, DataBaseType) ||
                IsExplicitlyConvertible(enteredData, DataBaseType))
            {
                // These TryParse overloads use the current culture, so the decimal separator
                // accepted for double, float and decimal follows it.
                if (DataBaseType == typeof(double))
                {
                    return double.TryParse(enteredValue, out _);
                }

                if (DataBaseType == typeof(float))
                {
                    return float.TryParse(enteredValue, out _);
                }

                if (DataBaseType == typeof(decimal))
                {
                    return decimal.TryParse(enteredValue, out _);
                }

                if (DataBaseType == typeof(int))
                {
                    return int.TryParse(enteredValue, out _);
                }

                if (DataBaseType == typeof(long))
                {
                    return long.TryParse(enteredValue, out _);
                }

                if (DataBaseType == typeof(short))
                {
                    return short.TryParse(enteredValue, out _);
                }

                if (DataBaseType == typeof(byte))
                {
                    return byte.TryParse(enteredValue, out _);
                }

                if (DataBaseType == typeof(uint))
                {
                    return uint.TryParse(enteredValue, out _);
                }

                if (DataBaseType == typeof(ulong))
                {
                    return ulong.TryParse(enteredValue, out _);
                }

                if (DataBaseType == typeof(ushort))
                {
                    return ushort.TryParse(enteredValue, out _);
                }

                if (DataBaseType == typeof(sbyte))
                {
                    return sbyte.TryParse(enteredValue, out _);
                }

                // Any other target reached here, such as string or DateTime, passes on the
                // reflection result alone; the text is not parsed.
                return true;
            }

            // No assignability, implicit operator or matching Convert method links the two types.
            return false;
        }

        /// <summary>
        /// Asks the reverse question of the overload above: whether a value of DataBaseType can
        /// become enteredData, with no text to check. A null for either type makes both helpers
        /// return false.
        /// </summary>
        public static bool AreTypesCompatible(Type enteredData, Type DataBaseType)
        {
            // Check for implicit conversion
            if (IsImplicitlyConvertible(DataBaseType, enteredData))
            {
                return true;
            }

            // Check for explicit conversion
            if (IsExplicitlyConvertible(DataBaseType, enteredData))
            {
                // Special cases where explicit conversion is not allowed
                if (DataBaseType == typeof(double) && (enteredData == typeof(bool) || enteredData == typeof(DateTime)))
                {
                    // Convert declares ToBoolean(Double) and ToDateTime(Double), so the lookup
                    // alone would accept double to bool and double to DateTime; these two pairs
                    // are rejected here.
                    return false;
                }

                return true;
            }

            return false;
        }

        private static bool IsExplicitlyConvertible(Type baseType, Type targetType)
        {
            if (baseType == null || targetType == null)
            {
                return false;
            }

            // Check for explicit conversions
            return IsExplicitConversionAvailable(baseType, targetType);
        }

        /// <summary>
        /// Looks for a public method on System.Convert named "To" plus the target's short type name
        /// with exactly one parameter of baseType; for int the name is ToInt32, for string
        /// ToString. Explicit operators on other types are not seen. Callers must rule out null
        /// first.
        /// </summary>
        private static bool IsExplicitConversionAvailable(Type baseType, Type targetType)
        {
            return
                typeof(Convert).GetMethods()
                    .FirstOrDefault(m => m.Name == "To" + targetType.Name &&
                                         m.GetParameters().Length == 1 &&
                                         m.GetParameters()[0].ParameterType == baseType) !=
                null;
        }

        /// <summary>
        /// Identity and assignability (base class, interface) count as implicit, then an
        /// op_Implicit operator is sought. Built-in widening such as int to long declares no such
        /// method, so that pair is only found by the Convert lookup.
        /// </summary>
        private static bool IsImplicitlyConvertible(Type baseType, Type targetType)
        {
            if (baseType == null || targetType == null)
            {
                return false;
            }

            if (baseType == targetType || targetType.IsAssignableFrom(baseType))
            {
                return true;
            }

            return IsImplicitConversionAvailable(baseType, targetType);
        }

        /// <summary>
        /// Only operators declared on the source type are searched; an op_Implicit on the target
        /// type that accepts the source is not seen.
        /// </summary>
        private static bool IsImplicitConversionAvailable(Type baseType, Type targetType)
        {
            var implicitConversionOperators = baseType
                .GetMethods(BindingFlags.Static | BindingFlags.Public)
                .Where(m => m.Name == "op_Implicit" && m.ReturnType == targetType);

            return implicitConversionOperators.FirstOrDefault() != null;
        }

        /// <summary>
        /// Case-insensitive membership test: "JA", "False" and "0" pass, while "y" or " yes" with a
        /// leading space do not, since the text is not trimmed. It only says the text is a known
        /// word, not which value it means.
        /// </summary>
        private static bool IsStringConvertibleToBool(string enteredValue)
        {
            HashSet<string> BoolString = new(StringComparer.OrdinalIgnoreCase)
            {
                "ja",
                "nein",
                "yes",
                "no",
                "1",
                "0",
                "true",
                "false",
                "wahr",
                "falsch",
            };

            return BoolString.Contains(enteredValue.ToString());
        }

        private static IARXLogger logger = null;

        /// <summary>
        /// Created on first read from a configuration file under the system path and then returned
        /// unchanged; AutoSyncLogger below follows the same pattern with its own file.
        /// </summary>
        public static IARXLogger Logger
        {
            get
            {
                if (logger == null)
                {
                    logger = new SnapAddyLogger(Cobra.Common.CobraMain.SystemPath + @"Renranex\Einstellungen\SnapAddyLoggerConfig.xml", "LannoVio.Entities.SnapAddyLogger");
                }

                return logger;
            }
        }

        private static IARXLogger autoSyncLogger = null;

        public static IARXLogger AutoSyncLogger
        {
            get
            {
                if (autoSyncLogger == null)
                {
                    autoSyncLogger = new SnapAddyLogger(Cobra.Common.CobraMain.SystemPath + @"Renranex\Einstellungen\SnapAddyAutoSyncConfig.xml", "SnapADDY");
                }

                return autoSyncLogger;
            }
        }
    }
}
