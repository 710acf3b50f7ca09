/*
 * Static helpers used by the list row classes and the license manager. They look up localized
 * messages and turn stored app and call codes into labels. Several helpers run schema checks,
 * metadata queries and usage logging against the CRM database, always through
 * CobraMain.UnitOfWorkProvider.DefaultUnitOfWork, so they share one unit of work with the rest of
 * the add-in. The rest give the Unix timestamp used for license expiry, file name and path
 * cleanup, splash screen closing and DNS lookup. No state is kept between calls.
 */
using System;
using Cobra.Common;
using Cobra.Common.UnitOfWorkManagement;
using DevExpress.Xpo;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using SelreNex.Logger;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Management;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using System.Resources;
using System.Globalization;
using System.Text;

using System.Net;
using Newtonsoft.Json;
using RestSharp;
using Newtonsoft.Json.Linq;

namespace SelreNex
{
    public class CL_Functions
    {
        public static string getLanguageString(string label)
        {
            // Resources are chosen by the two-letter UI language, e.g. "en" for en-US. That gives
            // the embedded resource name SelreNex.Languages.Messages_en.resources, looked up in
            // the assembly that holds Messages_de.
            string _lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            // A language without its own messages gets the German ones.
            if (typeof(SelreNex.Languages.Messages_de).Assembly.GetManifestResourceInfo("SelreNex.Languages.Messages_" + _lang + ".resources") == null)
            {
                _lang = "de";
            }
            // A new ResourceManager is built on every call. GetString returns null when the label
            // is missing from the chosen set.
            ResourceManager rm = new ResourceManager("SelreNex.Languages.Messages_" + _lang, typeof(SelreNex.Languages.Messages_de).Assembly);
            return rm.GetString(label);
        }

        public static String getAppTypeName(string appcode)
        {
            // Used by LoginList and Userlist. Any code not listed, such as "2" or null, yields an
            // empty string.
            string retVal = "";
            if (appcode == "0") retVal = "cobra Client";
            else if (appcode == "1") retVal = "Scheduler";
            else if (appcode == "3") retVal = "OutlookSync";
            else if (appcode == "4") retVal = "ViewEditor";
            else if (appcode == "8") retVal = "SerialMailer";

            return retVal;
        }

        public static String getCallTypeName(string callcode)
        {
            // Only codes "1", "3" and "4" have labels. "2" or any other value returns an empty
            // string, which PhoneCallList stores as its calltype.
            string retVal = "";
            if (callcode == "1") retVal = "Anruf in Abwesenheit";
            else if (callcode == "3") retVal = "Eingehender Anruf";
            else if (callcode == "4") retVal = "Ausgehender Anruf";

            return retVal;
        }

        /// <summary>
        /// prüft, ob die Funktion CL_DecimalToBinary vorhanden ist und erstellt diese, falls nicht
        /// </summary>
        public static void CheckFuncDecimalToBinaryExist()
        {
            CobraUnitOfWork dwh = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            // Looks in sysobjects for a scalar function (type FN) with this name. The count is
            // compared as text, so only an exact "0" leads to creation.
            string count = dwh.ExecuteScalar("SELECT COUNT(*) FROM [dbo].[sysobjects] WHERE [name] = 'CL_DecimalToBinary' AND [type]='FN'").ToString();
            if(count == "0")
            {
                // The T-SQL function collects binary digits least significant first by taking mod
                // 2 and dividing by 2, then reverses them. E.g. 6 gives "011", reversed to "110".
                // An input of 0 or a negative number returns an empty string.
                dwh.ExecuteSql("CREATE FUNCTION [dbo].[CL_DecimalToBinary] (@Input bigint) RETURNS varchar(255) AS BEGIN DECLARE @Output varchar(255) = '' WHILE @Input > 0 BEGIN SET @Output = @Output + CAST((@Input % 2) AS varchar) SET @Input = @Input / 2 END RETURN REVERSE(@Output) END", 60);
            }
        }

        /// <summary>
        /// retorunt a list of FK Fields of crm object type addresses
        /// </summary>
        /// <returns></returns>
        public static List<string[]> GetAddressesFKFields()
        {
            CobraUnitOfWork dwh = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            List<string[]> result = new List<string[]>();

            // All five Get*Fields methods join AP_FIELDINFOS to AP_TABLES, keep only the ADDRESSES
            // table and field logical names starting with a given prefix (here FK), and sort by
            // the field's user-level name.
            SqlDataReader fkReader = dwh.ExecuteReader("SELECT fi.[USERLEVEL_NAME],fi.[LOGICAL_NAME],t.[USERLEVEL_NAME],t.[LOGICAL_NAME] FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_FIELDINFOS] fi,[" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_TABLES] t WHERE t.ID=fi.TABLE_ID AND fi.LOGICAL_NAME LIKE 'FK%' AND t.[LOGICAL_NAME]='ADDRESSES' ORDER BY fi.USERLEVEL_NAME ASC");
            while (fkReader.Read())
            {
                // Each row is reordered to {table logical, field logical, table user-level, field
                // user-level}. GetString throws if any of these columns is NULL.
                result.Add(new string[] { String.Format("{0}", fkReader.GetString(3)), String.Format("{0}", fkReader.GetString(1)), String.Format("{0}", fkReader.GetString(2)), String.Format("{0}", fkReader.GetString(0)) });
            }
            fkReader.Close();

            return result;
        }

        /// <summary>
        /// retorunt a list of Street Fields of crm object type addresses
        /// </summary>
        /// <returns></returns>
        public static List<string[]> GetAddressesStreetFields()
        {
            CobraUnitOfWork dwh = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            List<string[]> result = new List<string[]>();

            // Same query and row layout as GetAddressesFKFields, but for field logical names
            // starting with STREET.
            SqlDataReader reader = dwh.ExecuteReader("SELECT fi.[USERLEVEL_NAME],fi.[LOGICAL_NAME],t.[USERLEVEL_NAME],t.[LOGICAL_NAME] FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_FIELDINFOS] fi,[" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_TABLES] t WHERE t.ID=fi.TABLE_ID AND fi.LOGICAL_NAME LIKE 'STREET%' AND t.[LOGICAL_NAME]='ADDRESSES' ORDER BY fi.USERLEVEL_NAME ASC");
            while (reader.Read())
            {
                result.Add(new string[] { String.Format("{0}", reader.GetString(3)), String.Format("{0}", reader.GetString(1)), String.Format("{0}", reader.GetString(2)), String.Format("{0}", reader.GetString(0)) });
            }
            reader.Close();

            return result;
        }

        /// <summary>
        /// retorunt a list of Country Fields of crm object type addresses
        /// </summary>
        /// <returns></returns>
        public static List<string[]> GetAddressesCountryFields()
        {
            CobraUnitOfWork dwh = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            List<string[]> result = new List<string[]>();

            // Same query and row layout, for any field whose logical name starts with COUNTRY.
            SqlDataReader reader = dwh.ExecuteReader("SELECT fi.[USERLEVEL_NAME],fi.[LOGICAL_NAME],t.[USERLEVEL_NAME],t.[LOGICAL_NAME] FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_FIELDINFOS] fi,[" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_TABLES] t WHERE t.ID=fi.TABLE_ID AND fi.LOGICAL_NAME LIKE 'COUNTRY%' AND t.[LOGICAL_NAME]='ADDRESSES' ORDER BY fi.USERLEVEL_NAME ASC");
            while (reader.Read())
            {
                result.Add(new string[] { String.Format("{0}", reader.GetString(3)), String.Format("{0}", reader.GetString(1)), String.Format("{0}", reader.GetString(2)), String.Format("{0}", reader.GetString(0)) });
            }
            reader.Close();

            return result;
        }

        /// <summary>
        /// retorunt a list of ZipCode Fields of crm object type addresses
        /// </summary>
        /// <returns></returns>
        public static List<string[]> GetAddressesZipFields()
        {
            CobraUnitOfWork dwh = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            List<string[]> result = new List<string[]>();

            // Same query and row layout, for field logical names starting with ZIP.
            SqlDataReader reader = dwh.ExecuteReader("SELECT fi.[USERLEVEL_NAME],fi.[LOGICAL_NAME],t.[USERLEVEL_NAME],t.[LOGICAL_NAME] FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_FIELDINFOS] fi,[" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_TABLES] t WHERE t.ID=fi.TABLE_ID AND fi.LOGICAL_NAME LIKE 'ZIP%' AND t.[LOGICAL_NAME]='ADDRESSES' ORDER BY fi.USERLEVEL_NAME ASC");
            while (reader.Read())
            {
                result.Add(new string[] { String.Format("{0}", reader.GetString(3)), String.Format("{0}", reader.GetString(1)), String.Format("{0}", reader.GetString(2)), String.Format("{0}", reader.GetString(0)) });
            }
            reader.Close();

            return result;
        }

        /// <summary>
        /// retorunt a list of City Fields of crm object type addresses
        /// </summary>
        /// <returns></returns>
        public static List<string[]> GetAddressesCityFields()
        {
            CobraUnitOfWork dwh = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            List<string[]> result = new List<string[]>();

            // Same query and row layout, for field logical names starting with CITY.
            SqlDataReader reader = dwh.ExecuteReader("SELECT fi.[USERLEVEL_NAME],fi.[LOGICAL_NAME],t.[USERLEVEL_NAME],t.[LOGICAL_NAME] FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_FIELDINFOS] fi,[" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_TABLES] t WHERE t.ID=fi.TABLE_ID AND fi.LOGICAL_NAME LIKE 'CITY%' AND t.[LOGICAL_NAME]='ADDRESSES' ORDER BY fi.USERLEVEL_NAME ASC");
            while (reader.Read())
            {
                result.Add(new string[] { String.Format("{0}", reader.GetString(3)), String.Format("{0}", reader.GetString(1)), String.Format("{0}", reader.GetString(2)), String.Format("{0}", reader.GetString(0)) });
            }
            reader.Close();

            return result;
        }

        /// <summary>
        /// logging feature usage
        /// </summary>
        /// <param name="functionality">Name of the module used</param>
        public static void logUsage(string functionality)
        {
            CobraUnitOfWork dwh = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            // On first use the log table is created and the creation is committed before the first
            // insert runs.
            if (dwh.ExecuteScalar("SELECT COUNT(*) FROM sys.tables WHERE name = 'CL_ToolsUsageLog'").ToString() == "0")
            {
                dwh.ExecuteSql($"CREATE TABLE [{dwh.DatabaseName}].[dbo].[CL_ToolsUsageLog]([UserShortName] [nvarchar](50) NOT NULL, [DateOfUsage] [datetime] NOT NULL, [CLFunction] [nvarchar](100) NULL, [Machine] [nvarchar](100) NULL) ON [PRIMARY]", 60);
                dwh.CommitChanges();
            }
            // Single quotes in the user short name and in the function name are doubled so they
            // stay inside the SQL string literals. A null value becomes an empty literal. Time and
            // machine come from the server-side GETDATE() and HOST_NAME().
            dwh.ExecuteSql($"INSERT INTO [{dwh.DatabaseName}].[dbo].[CL_ToolsUsageLog] ([UserShortName], [DateOfUsage], [CLFunction], [Machine]) VALUES ('{dwh.UserShortName?.Replace("'", "''")}', GETDATE(),'{functionality?.Replace("'", "''")}',HOST_NAME())", 60);
        }

        /// <summary>
        /// a unix timestamp represents the count of seconds since 01.01.1970
        /// </summary>
        /// <returns></returns>
        public static int GetCurrentUnixTimestamp()
        {
            // The epoch has no kind and is compared against local time (DateTime.Now), so the
            // result is shifted from UTC seconds by the local time zone offset. IsValid and
            // GetLicenseStatus compare the license expiry against this value.
            DateTime unixStart = new DateTime(1970, 1, 1);
            DateTime datetimeNow = System.DateTime.Now;
            TimeSpan span = new TimeSpan(datetimeNow.Ticks - unixStart.Ticks);
            // Convert.ToInt32 rounds the seconds to the nearest whole number. It throws
            // OverflowException once the count passes Int32.MaxValue.
            return Convert.ToInt32(span.TotalSeconds);
        }

        /// <summary>
        /// removes unwanted characters within a path like directory name
        /// </summary>
        /// <param name="pathName">the path that neeeds to be cleaned</param>
        /// <returns></returns>
        public static string cleanPath(string pathName)
        {
            // Empty or whitespace-only input returns an empty string. A null pathName throws at
            // Trim.
            if (pathName.Trim().Length > 0)
            {
                //remove invalid characters
                string path = pathName;
                // Each character the platform reports as invalid in paths is removed one at a
                // time.
                string strInValidChars = new string(Path.GetInvalidPathChars());
                for (int i = 0; i < strInValidChars.Length; i++)
                {
                    path = path?.Replace(strInValidChars[i].ToString(), "");
                }

                //cleanup stuff like a:\
                path = path?.Replace("/", "");
                // The steps run in order: "/" is removed, ".\" becomes "\", and ":" becomes "-".
                // E.g. "C:\a.\b" ends up as "C-\a\b".
                path = path?.Replace(".\\", "\\");
                path = path?.Replace(":", "-");
                path = path.Trim();

                if (path.Length > 1)
                {
                    // A single trailing dot is dropped only when the text is longer than one
                    // character. So "." stays ".", and "dir.." becomes "dir.".
                    if (path[path.Length - 1] == '.')
                    {
                        path = path.Substring(0, path.Length - 1);
                    }
                }

                return path.Trim();
            }
            return "";
        }
        /// <summary>
        /// removes unwanted characters within a file name
        /// </summary>
        /// <param name="fileName">the filename that neeeds to be cleaned</param>
        /// <returns></returns>
        public static string cleanFilename(string fileName)
        {
            //remove invalid characters
            string cfilename = fileName;
            // Removes every character the platform reports as invalid in file names, e.g.
            // "a<b>.txt" becomes "ab.txt". A null fileName stays null through the null-conditional
            // calls and then throws at the final Trim.
            string strInValidChars = new string(Path.GetInvalidFileNameChars());
            for (int i = 0; i < strInValidChars.Length; i++)
            {
                cfilename = cfilename?.Replace(strInValidChars[i].ToString(), "");
            }

            //cleanup stuff like a:\
            cfilename = cfilename?.Replace("/", "");
            cfilename = cfilename?.Replace(".\\", "\\");
            cfilename = cfilename?.Replace(":", "-");
            cfilename = cfilename.Trim();

            return cfilename;
        }

        /// <summary>
        /// abort SplashScreen, if any exist
        /// </summary>
        public static void CloseSplashScreen()
        {
            // Safe to call whether or not a splash screen was shown. Without a default manager it
            // does nothing.
            if (DevExpress.XtraSplashScreen.SplashScreenManager.Default != null)
            {
                DevExpress.XtraSplashScreen.SplashScreenManager.CloseForm();
            }

        }

        /// <summary>
        /// resolve the ip address from a hostname
        /// </summary>
        /// <param name="host">hostanme as string</param>
        /// <returns>ip address</returns>
        public static System.Net.IPAddress GetIpFromHost(string host)
        {
            string rtnStr = string.Empty;
            IPAddress ip = null;
            try
            {
                // Returns the first address DNS reports, which can be IPv4 or IPv6 depending on
                // resolver order. A SocketException yields null. Other exceptions, such as from a
                // null host, reach the caller.
                ip = System.Net.Dns.GetHostEntry(host).AddressList[0];
            }
            catch (System.Net.Sockets.SocketException soex)
            {
                rtnStr = string.Format("DNS Error: {0}", soex.Message);
            }
            return ip;
        }
    }
}
