/*
 * Collects static helpers the program shares: settings in the AP_SETTINGS table, schema and
 * contact-type lookups, HTTP credential checks, DevExpress control styling, Windows service
 * control and assembly probing. Many database helpers first copy CobraMain's default unit of work,
 * and sometimes the system-database unit of work, into the static uow and uowSDB fields. So
 * whichever helper or setFunctionUnitofWork call ran last decides the unit of work that
 * checkDMSInUse queries. Every HTTP validator funnels into an IsApiKeyValid overload, which builds
 * a new HttpClient per call and reports failures through SetInfoBox unless silent. LoadcobraPaths
 * yields the program and system paths that LoadAssemblyFromCustomPath probes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.ServiceProcess;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using SelreNex.Dialogs;
using SelreNex.Entities;
using SelreNex.Entities.Permission;
using SelreNex.Logger;
using DevExpress.Utils;
using DevExpress.Utils.Design;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using SelreNex.CL_Newsletter;
using Cobra.Common;
using Cobra.Common.Commands.Extern.Classes;
using Cobra.Common.Commands.Extern.Interfaces;
using Cobra.Common.Database;
using Cobra.Common.Database.Schema;
using Cobra.Common.Permissions.Interfaces;
using Cobra.Common.ProtocolParser.Interfaces;
using Cobra.Common.UnitOfWorkManagement;
using SelreNex.LanvaRia.Libraries;
using DevExpress.Xpo;
using Microsoft.Win32;
using Newtonsoft.Json;
using FieldInfo = Cobra.Common.Database.Schema.FieldInfo;

namespace SelreNex.staticFunctions
{
  public class Functions
  {
    /// <summary>
    /// Backing field for the lazily created Logger; it stays null until the first successful
    /// construction.
    /// </summary>
    private static IARXLogger logger;
    /// <summary>
    /// Must be set, together with loggerName, before Logger is first read, because both are passed
    /// to the logger constructor only once.
    /// </summary>
    public static string loggerSettingsPath;
    public static string loggerName;
    public static bool permissionModule = false;
    /// <summary>
    /// Evaluated when the type is first used, so it reflects the system database at that moment;
    /// because IsAD() catches every exception, an unreachable database leaves it false.
    /// </summary>
    public static bool adActive = Functions.IsAD();
    /// <summary>
    /// System-database unit of work shared by the contact-type lookups; each of them reassigns it
    /// before use.
    /// </summary>
    private static CobraUnitOfWork uowSDB;
    public static bool isLicenced = false;
    /// <summary>
    /// Shared default unit of work; many helpers overwrite it, and checkDMSInUse relies on whatever
    /// value it holds at call time, which is null before any assignment.
    /// </summary>
    private static CobraUnitOfWork uow;

    public static IARXLogger Logger
    {
      get
      {
        try
        {
          // A constructor exception is caught below and yields null, so the next read tries to
          // create the logger again.
          if (Functions.logger == null)
            Functions.logger = new GALROZALogger(Functions.loggerSettingsPath, Functions.loggerName);
          return Functions.logger;
        }
        catch (Exception ex)
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Replaces {SHORTNAME} with the quoted user short name (single quotes doubled) and {ID} with
    /// the quoted id. For example, short name O'Neil and id 5 give 'O''Neil' and '5'; a null short
    /// name becomes ''.
    /// </summary>
    public static string ReplaceUcPlaceholder(string query, CobraUnitOfWork uow, int id)
    {
      if (string.IsNullOrEmpty(query))
        return query;
      query = query?.Replace("{SHORTNAME}", "'" + uow.UserShortName?.Replace("'", "''") + "'");
      query = query?.Replace("{ID}", string.Format("'{0}'", id));
      return query;
    }

    /// <summary>
    /// Without a format the image is written as PNG; the buffer is copied out with ToArray before
    /// the stream is disposed.
    /// </summary>
    public static byte[] ImageToBytes(Image img, ImageFormat format = null)
    {
      if (img == null)
        throw new ArgumentNullException(nameof (img));
      using (MemoryStream memoryStream = new MemoryStream())
      {
        img.Save(memoryStream, format ?? ImageFormat.Png);
        return memoryStream.ToArray();
      }
    }

    /// <summary>
    /// Returns the serialized SVG document bytes; width and height play no part in the result.
    /// </summary>
    public static byte[] SvgImageToBytes(SvgImage svgImage, int width = 16, int height = 16)
    {
      using (MemoryStream memoryStream = new MemoryStream())
      {
        svgImage.Save(memoryStream);
        return memoryStream.ToArray();
      }
    }

    /// <summary>
    /// The caller owns the returned bitmap and must dispose it.
    /// </summary>
    public static Bitmap RenderSvgToBitmap(SvgImage svgImage, int width, int height)
    {
      Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
      using (Graphics graphics = Graphics.FromImage(bitmap))
      {
        // SourceCopy lets Clear write fully transparent pixels; switching back to SourceOver makes
        // the SVG blend over them instead of replacing them.
        graphics.CompositingMode = CompositingMode.SourceCopy;
        graphics.Clear(Color.Transparent);
        graphics.CompositingMode = CompositingMode.SourceOver;
        // No palette is supplied, and 0.5 is passed as the scale argument.
        svgImage.RenderToGraphics(graphics, (ISvgPaletteProvider) null, 0.5, DefaultBoolean.Default);
      }
      return bitmap;
    }

    /// <summary>
    /// Compares the ProductVersion of cobra.exe, which must parse as a Version, against each key in
    /// turn. A key with a matching major number succeeds at once when its value is false, and only
    /// with an equal minor number when its value is true. Example: with installed 5.2, {5.1: true}
    /// is skipped and {5.0: false} returns true.
    /// </summary>
    public static bool CheckCompatibleCobraVersion(Dictionary<Version, bool> versions)
    {
      Version cobraVersion = new Version(FileVersionInfo.GetVersionInfo(CobraMain.ProgramPath + "cobra.exe").ProductVersion);
      foreach (KeyValuePair<Version, bool> keyValuePair in versions)
      {
        if (keyValuePair.Key.Major == cobraVersion.Major)
        {
          if (keyValuePair.Value)
          {
            if (keyValuePair.Key.Minor != cobraVersion.Minor)
              continue;
            return true;
          }
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Returns false for a missing table and for any failure such as a lost connection.
    /// INFORMATION_SCHEMA.TABLES is searched without a schema filter, and it also lists views.
    /// </summary>
    public static bool DoesTableExist(string tableName)
    {
      try
      {
        Functions.uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
        int result;
        return int.TryParse(Functions.uow.ExecuteScalar("IF EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @tableName) SELECT 1 ELSE SELECT 0", new string[1]
        {
          "@tableName"
        }, new object[1]
        {
          tableName
        })?.ToString(), out result) && result == 1;
      }
      catch
      {
        return false;
      }
    }

    public static bool DoesProcedureExists(string procedureName)
    {
      Functions.uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
      // Only objects of type 'P' in the dbo schema count. No exception is caught here, unlike
      // DoesTableExist, so a database error reaches the caller.
      return Convert.ToInt32(Functions.uow.ExecuteScalar("SELECT \r\n    CASE \r\n        WHEN OBJECT_ID('dbo.' + @procedureName, 'P') IS NOT NULL THEN CAST(1 AS BIT) \r\n        ELSE CAST(0 AS BIT) \r\n    END AS ProcedureExists;", new string[1]
      {
        "@procedureName"
      }, new object[1]
      {
        procedureName
      })) == 1;
    }

    /// <summary>
    /// Maps a SQL or .NET type name, case-insensitively, to a CLR type. All integer widths, bigint
    /// included, map to int. Unknown names return null, and a null name throws.
    /// </summary>
    public static Type SetDatataype(string name)
    {
      switch (name.ToLower())
      {
        case "nvarchar":
        case "varchar":
        case "text":
        case "char":
        case "nchar":
        case "xml":
        case "string":
        case "system.string":
          return typeof (string);
        case "boolean":
        case "bool":
        case "bit":
        case "system.boolean":
          return typeof (bool);
        case "datetime":
        case "time":
        case "date":
        case "smalldatetime":
        case "datetime2":
          return typeof (DateTime);
        case "smallint":
        case "tinyint":
        case "int":
        case "bigint":
        case "number":
        case "system.int32":
          return typeof (int);
        case "real":
        case "float":
        case "double":
          return typeof (double);
        case "decimal":
        case "numeric":
        case "money":
        case "smallmoney":
          return typeof (Decimal);
        case "image":
        case "binary":
        case "varbinary":
        case "timestamp":
        case "rowversion":
          return typeof (byte[]);
        case "uniqueidentifier":
          return typeof (Guid);
        case "sql_variant":
          return typeof (object);
        default:
          return null;
      }
    }

    /// <summary>
    /// Lets a caller choose the unit of work that checkDMSInUse will use; any later helper that
    /// reassigns uow replaces it.
    /// </summary>
    public static void setFunctionUnitofWork(CobraUnitOfWork unitOfWork) => Functions.uow = unitOfWork;

    /// <summary>
    /// Searches for the directory part a second time, starting at an offset equal to its own
    /// length. When found, the result keeps the first startIndex characters plus as many characters
    /// as the file name has; otherwise the path is returned as given, as it is for blank paths or
    /// paths without a directory.
    /// </summary>
    public static string FixDuplicatePath(string path)
    {
      if (string.IsNullOrWhiteSpace(path))
        return path;
      string directoryName = Path.GetDirectoryName(path);
      if (string.IsNullOrEmpty(directoryName))
        return path;
      int startIndex = path.IndexOf(directoryName, directoryName.Length);
      return startIndex != -1 ? path.Substring(0, startIndex + Path.GetFileName(path).Length) : path;
    }

    /// <summary>
    /// Null-safe transliteration of German umlauts and ß, e.g. "Größe" becomes "Groesse".
    /// </summary>
    public static string replaceUmlauts(string value) => value?.Replace("ä", "ae")?.Replace("Ä", "Ae")?.Replace("ö", "oe")?.Replace("Ö", "Oe")?.Replace("ü", "ue")?.Replace("Ü", "Ue")?.Replace("ß", "ss");

    public static bool IsAD()
    {
      try
      {
        CobraUnitOfWork systemDb = CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB;
        // True only when exactly one settings row has DisableAD set to 'False'; the count is
        // compared as the string "1".
        return systemDb.ExecuteScalar("SELECT COUNT(*) FROM [" + systemDb.DatabaseName + "].[dbo].[AP_Settings] WHERE [PROPERTY_NAME]='ADSettings/Security/DisableAD' AND [PROPERTY_VALUE]='False'").ToString() == "1";
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Uses the shared uow field as it currently stands. The stored PropertyValue must convert to a
    /// boolean, e.g. "True" or "False".
    /// </summary>
    public static bool checkDMSInUse() => Convert.ToBoolean(Functions.uow.ExecuteScalar("SELECT PropertyValue FROM  [" + Functions.uow.DatabaseName + "].[dbo].[DMS_SETTINGS] WHERE PropertyName = 'IsActive'"));

    public static bool IsSystemverwalter()
    {
      bool systemverwalter = false;
      try
      {
        IPermissionController permissionController = CobraMain.Container.ResolveType<IPermissionController>();
        // Temporary system-admin rights count the same as permanent ones.
        if (permissionController.CurrentUserIsSysAdmin || permissionController.CurrentUserIsTempSysAdmin)
          systemverwalter = true;
      }
      catch (Exception ex)
      {
        // A resolve failure is shown to the user and the method returns false.
        XtraMessageBox.Show(ex.Message, nameof (IsSystemverwalter), MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
      return systemverwalter;
    }

    /// <summary>
    /// Same query as IsAD(), but on the given unit of work and without catching exceptions.
    /// </summary>
    public static bool IsAD(CobraUnitOfWork uoWSys) => uoWSys.ExecuteScalar("SELECT COUNT(*) FROM [" + uoWSys.DatabaseName + "].[dbo].[AP_Settings] WHERE [PROPERTY_NAME]='ADSettings/Security/DisableAD' AND [PROPERTY_VALUE]='False'").ToString() == "1";

    /// <summary>
    /// The setting holds a comma-separated list of short names. Each entry is trimmed and compared
    /// case-insensitively, so "abc, DEF" licenses user "def".
    /// </summary>
    public static bool IsCurUserLicenced(string setting)
    {
      Functions.uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
      foreach (string str in Functions.readSetting(setting).Split(','))
      {
        if (Functions.uow.UserShortName.ToLower().Equals(str.Trim().ToLower()))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Returns the raw stored value, or null when no row with a non-null value exists. No exception
    /// is caught here, so unlike readSetting, failures reach the caller.
    /// </summary>
    public static object ReadSetting(string key)
    {
      Functions.uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
      // A COUNT query runs first so that a missing key yields null instead of a failed lookup;
      // only then is the value itself read.
      return !(Functions.uow.ExecuteScalar("SELECT COUNT(*) FROM [" + Functions.uow.DatabaseName + "].[dbo].[AP_SETTINGS] where PROPERTY_NAME = @key AND PROPERTY_VALUE is not null", new string[1]
      {
        "@key"
      }, new object[1]
      {
        key
      }).ToString() == "0") ? Functions.uow.ExecuteScalar("SELECT PROPERTY_VALUE FROM [" + Functions.uow.DatabaseName + "].[dbo].[AP_SETTINGS] where PROPERTY_NAME = @key", new string[1]
      {
        "@key"
      }, new object[1]
      {
        key
      }) : null;
    }

    /// <summary>
    /// Pass-through to saveSetting.
    /// </summary>
    public static void SaveSetting(string key, string value) => Functions.saveSetting(key, value);

    /// <summary>
    /// String variant of ReadSetting: a missing or null value gives an empty string, and any
    /// exception gives null, so callers must handle both.
    /// </summary>
    public static string readSetting(string key)
    {
      try
      {
        Functions.uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
        return !(Functions.uow.ExecuteScalar("SELECT COUNT(*) FROM [" + Functions.uow.DatabaseName + "].[dbo].[AP_SETTINGS] where PROPERTY_NAME = @key AND PROPERTY_VALUE is not null", new string[1]
        {
          "@key"
        }, new object[1]
        {
          key
        }).ToString() == "0") ? Functions.uow.ExecuteScalar("SELECT PROPERTY_VALUE FROM [" + Functions.uow.DatabaseName + "].[dbo].[AP_SETTINGS] where PROPERTY_NAME = @key", new string[1]
        {
          "@key"
        }, new object[1]
        {
          key
        }).ToString() : string.Empty;
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Performs an upsert: a COUNT of zero inserts a new row with SCOPE 'Database'. Any other count
    /// converts to true and updates the value of every row with that name.
    /// </summary>
    public static void saveSetting(string key, string value)
    {
      Functions.uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
      if (!Convert.ToBoolean(Functions.uow.ExecuteScalar("SELECT Count([ID]) FROM [" + Functions.uow.DatabaseName + "].[dbo].[AP_SETTINGS] where PROPERTY_NAME = @key", new string[1]
      {
        "@key"
      }, new object[1]
      {
        key
      })))
        Functions.uow.ExecuteQuery("INSERT INTO [" + Functions.uow.DatabaseName + "].[dbo].[AP_SETTINGS] (PROPERTY_NAME, PROPERTY_VALUE, SCOPE) values (@key, @value, 'Database')", new string[2]
        {
          "@key",
          "@value"
        }, new object[2]
        {
          key,
          value
        });
      else
        Functions.uow.ExecuteQuery("UPDATE [" + Functions.uow.DatabaseName + "].[dbo].[AP_SETTINGS] set PROPERTY_VALUE = @value WHERE PROPERTY_NAME = @key", new string[2]
        {
          "@key",
          "@value"
        }, new object[2]
        {
          key,
          value
        });
    }

    /// <summary>
    /// Gives a borderless light-gray button that darkens on hover and again on press, and never
    /// takes focus.
    /// </summary>
    public static void setButtonsettings(SimpleButton button)
    {
      button.BorderStyle = BorderStyles.NoBorder;
      button.Appearance.BackColor = Color.FromArgb(240, 240, 240);
      button.AppearanceHovered.BackColor = Color.FromArgb(203, 202, 202);
      button.AppearancePressed.BackColor = Color.FromArgb(186, 186, 185);
      button.AllowFocus = false;
    }

    /// <summary>
    /// Uses the same color in every state, so the button gives no hover or press feedback.
    /// </summary>
    public static void setblancbutton(SimpleButton button)
    {
      button.BorderStyle = BorderStyles.NoBorder;
      button.Appearance.BackColor = Color.FromArgb(240, 240, 240);
      button.AppearanceHovered.BackColor = Color.FromArgb(240, 240, 240);
      button.AppearancePressed.BackColor = Color.FromArgb(240, 240, 240);
      button.AllowFocus = false;
    }

    /// <summary>
    /// Asks the protocol parser to open the address with that ID through a goto URL on the
    /// ADDRESSES table; failures are only logged.
    /// </summary>
    public static void jumpToAdress(int addressID)
    {
      try
      {
        CobraMain.Container.ResolveType<ICobraProtocolParser>().ProceedCobraURL(string.Format("cobra://goto/ADDRESSES/ID={0}", addressID));
      }
      catch (Exception ex)
      {
        CobraMain.Logger.Error(ex);
      }
    }

    /// <summary>
    /// Despite the name, this returns the same result as ValidateWithApiKey; rate-limit figures
    /// come from CheckThrottle.
    /// </summary>
    public static async Task<bool> CheckTrottle(string validationUrl, string token) => await Functions.IsApiKeyValid(validationUrl, "api-key", token);

    public static async Task<bool> ValidateWithOAuth(string validationUrl, string token) => await Functions.IsApiKeyValid(validationUrl, "Bearer", token);

    public static async Task<bool> ValidateWithOAuth(string validationUrl, string token, bool silent) => await Functions.IsApiKeyValid(validationUrl, "Bearer", token, silent);

    public static async Task<bool> ValidateWithApiKey(string validationUrl, string token) => await Functions.IsApiKeyValid(validationUrl, "api-key", token);

    public static async Task<bool> ValidateWithApiKey(string validationUrl, string token, bool silent) => await Functions.IsApiKeyValid(validationUrl, "api-key", token, silent);

    public static async Task<bool> ValidateWithApiKey(List<string> validationUrls, string token, bool silent) => await Functions.IsApiKeyValid(validationUrls, "api-key", token, silent);

    /// <summary>
    /// Sends Basic credentials as the Base64 of "username:apiKey" in ASCII, so non-ASCII characters
    /// become '?' before encoding.
    /// </summary>
    public static async Task<bool> ValidateWithBasicAuth(string validationUrl, string username, string apiKey)
    {
      string credentials = Convert.ToBase64String(Encoding.ASCII.GetBytes(username + ":" + apiKey));
      return await Functions.IsApiKeyValid(validationUrl, "Basic", credentials);
    }

    public static async Task<bool> ValidateWithBasicAuth(
      string validationUrl,
      string username,
      string apiKey,
      bool silent)
    {
      string credentials = Convert.ToBase64String(Encoding.ASCII.GetBytes(username + ":" + apiKey));
      return await Functions.IsApiKeyValid(validationUrl, "Basic", credentials, silent);
    }

    public static async Task<bool> ValidateWithXApiToken(string validationUrl, string apiToken) => await Functions.IsApiKeyValid(validationUrl, "X-API-Token", apiToken);

    public static async Task<bool> ValidateWithXApiToken(string validationUrl, string apiToken, bool silent) => await Functions.IsApiKeyValid(validationUrl, "X-API-Token", apiToken, silent);

    /// <summary>
    /// Non-silent form: failures are shown to the user.
    /// </summary>
    public static async Task<bool> IsApiKeyValid(
      string validationUrl,
      string authType,
      string credentials)
    {
      return await Functions.IsApiKeyValid(validationUrl, authType, credentials, false);
    }

    /// <summary>
    /// Bearer and Basic go into the Authorization header with a JSON Accept header, while api-key
    /// and X-API-Token go into a header of that name. Any other authType yields a client without
    /// credentials. The caller disposes the client.
    /// </summary>
    private static HttpClient SetCredentials(string authType, string credentials)
    {
      HttpClient httpClient = new HttpClient();
      if (authType == "Bearer" || authType == "Basic")
      {
        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(authType, credentials);
        httpClient.DefaultRequestHeaders.Accept.Clear();
        httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
      }
      else if (authType == "api-key")
        httpClient.DefaultRequestHeaders.Add("api-key", credentials);
      else if (authType == "X-API-Token")
        httpClient.DefaultRequestHeaders.Add("X-API-Token", credentials);
      return httpClient;
    }

    /// <summary>
    /// Returns null for any non-success status except 429 and for any exception. A success or a 429
    /// response is read for its three rate-limit headers.
    /// </summary>
    public static async Task<Throttle> CheckThrottle(
      string validationUrl,
      string authType,
      string credentials)
    {
      using (HttpClient client = Functions.SetCredentials(authType, credentials))
      {
        try
        {
          HttpResponseMessage response = await client.GetAsync(validationUrl);
          if (!response.IsSuccessStatusCode)
          {
            if ((int) response.StatusCode != 429)
            {
              await response.Content.ReadAsStringAsync();
              return null;
            }
          }
          int currentRemaining;
          // GetValues throws when a header is absent, which ends in the catch and gives null; an
          // unparsable value leaves the field at 0.
          int.TryParse(response.Headers.GetValues("x-sib-ratelimit-remaining").FirstOrDefault(), out currentRemaining);
          int currentLimit;
          int.TryParse(response.Headers.GetValues("x-sib-ratelimit-limit").FirstOrDefault(), out currentLimit);
          int resetTime;
          int.TryParse(response.Headers.GetValues("x-sib-ratelimit-reset").FirstOrDefault(), out resetTime);
          return new Throttle() { Limit = currentLimit, Remaining = currentRemaining, Reset = resetTime };
        }
        catch (Exception ex)
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Performs a single GET: success status returns true. Otherwise the response body goes to
    /// SetInfoBox, and exceptions, including any thrown while building that message, show a generic
    /// error unless silent.
    /// </summary>
    public static async Task<bool> IsApiKeyValid(
      string validationUrl,
      string authType,
      string credentials,
      bool silent)
    {
      using (HttpClient client = Functions.SetCredentials(authType, credentials))
      {
        try
        {
          HttpResponseMessage response = await client.GetAsync(validationUrl);
          if (response.IsSuccessStatusCode)
            return true;
          string message = await response.Content.ReadAsStringAsync();
          Functions.SetInfoBox(silent, message);
          return false;
        }
        catch (Exception ex)
        {
          if (!silent)
            DlgMessage.Show("Verbindung", "Fehler bei der Überprüfung des API-Keys: " + ex.Message, MessageBoxIcon.Exclamation, MessageBoxButtons.OK);
          return false;
        }
      }
    }

    /// <summary>
    /// Requests every URL in order, without stopping at the first success, and returns true if any
    /// succeeded. Otherwise the body of the first failure is shown. An empty list also ends in the
    /// catch block and returns false.
    /// </summary>
    public static async Task<bool> IsApiKeyValid(
      List<string> validationUrls,
      string authType,
      string credentials,
      bool silent)
    {
      using (HttpClient client = Functions.SetHttpClient(authType, credentials))
      {
        try
        {
          List<APiValidation> validations = new List<APiValidation>();
          foreach (string url in validationUrls)
          {
            HttpResponseMessage response = await client.GetAsync(url);
            string content = await response.Content.ReadAsStringAsync();
            validations.Add(new APiValidation()
            {
              Url = url,
              Success = response.IsSuccessStatusCode,
              Content = content
            });
          }
          if (validations.Any<APiValidation>(x => x.Success))
            return true;
          APiValidation invalid = validations.FirstOrDefault<APiValidation>(x => !x.Success);
          Functions.SetInfoBox(silent, invalid.Content);
          return false;
        }
        catch (Exception ex)
        {
          if (!silent)
            DlgMessage.Show("Verbindung", "Fehler bei der Überprüfung des API-Keys: " + ex.Message, MessageBoxIcon.Exclamation, MessageBoxButtons.OK);
          return false;
        }
      }
    }

    /// <summary>
    /// Builds headers by the same rules as SetCredentials.
    /// </summary>
    private static HttpClient SetHttpClient(string authType, string credentials)
    {
      HttpClient httpClient = new HttpClient();
      if (authType == "Bearer" || authType == "Basic")
      {
        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(authType, credentials);
        httpClient.DefaultRequestHeaders.Accept.Clear();
        httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
      }
      else if (authType == "api-key")
        httpClient.DefaultRequestHeaders.Add("api-key", credentials);
      else if (authType == "X-API-Token")
        httpClient.DefaultRequestHeaders.Add("X-API-Token", credentials);
      return httpClient;
    }

    /// <summary>
    /// Picks the message for a failed check from the response body. A body containing "IP" must be
    /// JSON with a Message property, and if that text holds a dotted IPv4 address, whose octets the
    /// pattern limits to 0–255, the message names it. "Corporate user" selects the sub-organization
    /// hint, and any other body keeps the generic text.
    /// </summary>
    private static void SetInfoBox(bool silent, string content)
    {
      if (silent)
        return;
      string text = "die Angegebenen Accountdaten sind nicht valide.\nBitte korrigieren Sie die Eingaben in der Konfiguration ";
      if (content.Contains("IP"))
      {
        text = JsonConvert.DeserializeObject<APIMessage>(content).Message;
        Match match = Regex.Match(text, "\\b(?:(?:25[0-5]|2[0-4]\\d|1\\d\\d|[1-9]?\\d)\\.){3}(?:25[0-5]|2[0-4]\\d|1\\d\\d|[1-9]?\\d)\\b");
        if (match.Success)
        {
          string ipadress = match.Value;
          text = "Die Sperrung unbekannter IP-Adressen ist aktiviert. Eine nicht registrierte IP-Adresse " + ipadress + " wurde erkannt.\r\nBesuchen Sie <href=https://app.brevo.com/security/authorised_ips>https://app.brevo.com/security/authorised_ips</href>, um Änderungen vorzunehmen.";
        }
      }
      else if (content.Contains("Corporate user"))
        text = "Der angegebene API-Zugang gehört zu einem Hauptkonto eines Brevo-Enterprise-Accounts. Bitte hinterlegen Sie den API-Zugang einer Unterorganisation in der Konfiguration.";
      DlgMessage.Show("Verbindung", text, MessageBoxIcon.Exclamation, MessageBoxButtons.OK);
    }

    /// <summary>
    /// Sorts only the named column, and compares as integers, so "9" comes before "10" rather than
    /// after it as in string order. Null converts to 0, and a non-numeric value throws.
    /// </summary>
    public static void SetNumericSort(CustomColumnSortEventArgs e, string columnName)
    {
      if (!(e.Column.FieldName == columnName))
        return;
      int value1 = Convert.ToInt32(e.Value1);
      int value2 = Convert.ToInt32(e.Value2);
      e.Result = value1.CompareTo(value2);
      e.Handled = true;
    }

    /// <summary>
    /// Builds a glyph button showing the image; the tooltip is set only when one is given.
    /// </summary>
    public static EditorButton SetEditorButton(Image image, string tooltip = null)
    {
      EditorButton editorButton = new EditorButton(ButtonPredefines.Glyph);
      editorButton.ImageOptions.Image = image;
      if (!string.IsNullOrEmpty(tooltip))
        editorButton.ToolTip = tooltip;
      return editorButton;
    }

    /// <summary>
    /// Accepts '#' followed by exactly 3, 4, 6 or 8 hex digits: "#FFF" and "#FFFFFF80" pass,
    /// "#FFFFF" fails.
    /// </summary>
    public static bool IsValidHexColor(string input)
    {
      if (string.IsNullOrWhiteSpace(input))
        return false;
      return new Regex("^#(?:[0-9A-Fa-f]{3}|[0-9A-Fa-f]{4}|[0-9A-Fa-f]{6}|[0-9A-Fa-f]{8})$").IsMatch(input);
    }

    /// <summary>
    /// Returns null for an empty name or when no AP_TABLES row matches; otherwise the TableInfo is
    /// loaded by that ID through the default unit of work.
    /// </summary>
    public static TableInfo GetTableByLogicalName(string logicalName)
    {
      if (string.IsNullOrEmpty(logicalName))
        return null;
      CobraUnitOfWork uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
      object id = uow.ExecuteScalar("SELECT ID FROM [AP_TABLES] WHERE LOGICAL_NAME = @logicalName", new string[1]
      {
        "@logicalName"
      }, new object[1]
      {
        logicalName
      });
      return id == null ? null : uow.GetObjectByKey<TableInfo>(id);
    }

    public static FieldInfo GetFieldByLogicalNameAndTableName(
      string logicalName,
      string tableName)
    {
      if (string.IsNullOrEmpty(logicalName) || string.IsNullOrEmpty(tableName))
        return null;
      CobraUnitOfWork uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
      // When several tables share the logical name, only the first returned by TOP 1 is searched.
      object id = uow.ExecuteScalar("SELECT ID  FROM [AP_FIELDINFOS] where LOGICAL_NAME = @logicaName and TABLE_ID = (SELECT TOP 1 ID FROM AP_TABLES WHERE LOGICAL_NAME = @tableName)", new string[2]
      {
        "@logicaName",
        "@tableName"
      }, new object[2]
      {
        logicalName,
        tableName
      });
      return id == null ? null : uow.GetObjectByKey<FieldInfo>(id);
    }

    /// <summary>
    /// Returns an empty list for an empty name. Errors are swallowed, so a failure mid-read returns
    /// the fields loaded so far.
    /// </summary>
    public static List<FieldInfo> GetFieldListByLogicalTableName(
      string tableName)
    {
      List<FieldInfo> fields = new List<FieldInfo>();
      if (string.IsNullOrEmpty(tableName))
        return fields;
      CobraUnitOfWork uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
      try
      {
        using (SqlDataReader sqlDataReader = uow.ExecuteReader("SELECT ID FROM [AP_FIELDINFOS] where TABLE_ID = (SELECT TOP 1 ID FROM AP_TABLES WHERE LOGICAL_NAME = '" + tableName.Replace("'", "''") + "')"))
        {
          while (sqlDataReader.Read())
          {
            string objectIdAsString = sqlDataReader["ID"].ToString();
            if (!string.IsNullOrEmpty(objectIdAsString))
            {
              FieldInfo field = uow.GetObjectByKey<FieldInfo>(objectIdAsString);
              if (field != null)
                fields.Add(field);
            }
          }
        }
      }
      catch
      {
      }
      return fields;
    }

    /// <summary>
    /// Fills the auto-sync controls and returns how many server edits hold a database name; a null
    /// autoSyncXml returns 1, and the incoming databaseCount is never read. Decryption or control
    /// errors are swallowed. Example: names "A", "", "B" with three empty edits fill edits 0 and 1
    /// and return 2.
    /// </summary>
    public static int SetAutoSyncSettingsEdits(
      int databaseCount,
      AutoSyncXML autoSyncXml,
      List<ButtonEdit> serverList,
      TextEdit txtAutoSyncUserName,
      ButtonEdit beAutoSyncPassword,
      CheckEdit cbAdlogin)
    {
      if (autoSyncXml == null)
        return 1;
      try
      {
        txtAutoSyncUserName.Text = autoSyncXml.UserName;
        if (!string.IsNullOrEmpty(autoSyncXml.password))
          beAutoSyncPassword.EditValue = CL_Secure_Password.Decrypt(autoSyncXml.password);
        cbAdlogin.Checked = autoSyncXml.Adlogin;
      }
      catch
      {
      }
      databaseCount = 1;
      int index = 0;
      if (autoSyncXml.DataBase.Count != 0)
      {
        try
        {
          foreach (string databaseName in autoSyncXml.DataBase)
          {
            ButtonEdit server = serverList[index];
            server.Text = databaseName;
            // An empty name leaves index unchanged, so the next name overwrites the same edit.
            if (!string.IsNullOrEmpty(server.Text))
            {
              server.Visible = true;
              server.Enabled = true;
              ++index;
              ++databaseCount;
            }
          }
          // The final count is taken from the controls themselves. If there are more names than
          // edits, the index error skips this line and the running count (1 plus filled edits) is
          // returned.
          databaseCount = serverList.Where<ButtonEdit>(x => !string.IsNullOrEmpty(x.Text)).Count<ButtonEdit>();
        }
        catch
        {
        }
      }
      return databaseCount;
    }

    /// <summary>
    /// PermissionSettings may be a Dictionary keyed by CL_Newsletter or a List of
    /// PermissionMapping; any other type yields no groups. configuratorSelected is true only when
    /// the first group named "Konfigurator" (case-sensitive) is Selected.
    /// </summary>
    public static void ShowSettingsCMD(
      object PermissionSettings,
      bool isSysAdmin,
      RibbonGroup grpSettings,
      CobraUnitOfWork Uow,
      IARXLogger logger,
      bool permissionSystem)
    {
      bool configuratorSelected = false;
      if (PermissionSettings != null)
      {
        List<PermissionMapping> permissionMappingList = null;
        if (PermissionSettings is Dictionary<CL_Newsletter.CL_Newsletter, PermissionMapping> permissionSettings)
          permissionMappingList = permissionSettings.Values.ToList<PermissionMapping>();
        else if (PermissionSettings is List<PermissionMapping> mappings)
          permissionMappingList = mappings;
        try
        {
          // Flattens the groups of all mappings, skipping null mappings and mappings without a
          // group list.
          List<PermissionGroup> groups = (permissionMappingList != null ? permissionMappingList.Where<PermissionMapping>(mapping => mapping?.permissionGroups != null).SelectMany<PermissionMapping, PermissionGroup>(mapping => mapping.permissionGroups).ToList<PermissionGroup>() : null) ?? new List<PermissionGroup>();
          configuratorSelected = groups.Any<PermissionGroup>(x => x.Name.Equals("Konfigurator")) && groups.FirstOrDefault<PermissionGroup>(x => x.Name.Equals("Konfigurator")).Selected;
        }
        catch (Exception ex)
        {
          // A group with a null Name throws in Equals and ends here, leaving configuratorSelected false.
          logger.Debug(ex);
        }
      }
      // configuratorSelected is computed even without a ribbon group, but nothing is changed then.
      if (grpSettings == null)
        return;
      logger.Debug("Newsletter Ribbon wird eingeblendet:");
      logger.Debug("Benutzer: " + Uow.UserShortName + ", Datenbank: " + Uow.DatabaseName);
      // Loops over a new list built from the commands rather than iterating the group's collection
      // directly.
      foreach (IExternalCommand externalCommand in grpSettings.Commands.ToList<IExternalCommand>())
      {
        // Commands are enabled when there are no permission settings, the user is a system admin,
        // the Konfigurator group is selected, or the permission system is off; otherwise they are
        // disabled.
        if (PermissionSettings == null | isSysAdmin | configuratorSelected || !permissionSystem)
          externalCommand.Enabled = true;
        else
          externalCommand.Enabled = false;
      }
    }

    /// <summary>
    /// Validates a comma-separated list of user names and shows a message for the first rule
    /// broken; blank input counts as valid.
    /// </summary>
    public static bool ValidatingText(string input)
    {
      if (string.IsNullOrWhiteSpace(input))
        return true;
      List<string> entries = input.Split(new char[1]
      {
        ','
      }, StringSplitOptions.RemoveEmptyEntries).Select<string, string>(x => x.Trim()).ToList<string>();
      // Input such as ",," leaves no entries, and "a, ,b" leaves an entry that is empty after
      // trimming; both are rejected here.
      if (entries.Count == 0 || entries.Any<string>(string.IsNullOrEmpty))
      {
        XtraMessageBox.Show("Bitte geben Sie mindestens einen Benutzernamen ein, getrennt durch Kommas.", "Ungültige Eingabe", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return false;
      }
      // Duplicates are found case-insensitively, so "Max,max" is rejected with "Max" reported.
      List<string> duplicates = entries.GroupBy<string, string>(x => x, StringComparer.OrdinalIgnoreCase).Where<IGrouping<string, string>>(g => g.Count<string>() > 1).Select<IGrouping<string, string>, string>(g => g.Key).ToList<string>();
      if (duplicates.Any<string>())
      {
        XtraMessageBox.Show("Folgende Einträge sind doppelt vorhanden: " + string.Join(", ", duplicates), "Doppelte Einträge", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return false;
      }
      // The pattern also allows ß, which the message text does not list.
      List<string> invalidEntries = entries.Where<string>(x => x.Contains(" ") || !Regex.IsMatch(x, "^[A-Za-z0-9.äöüÄÖÜß]+$")).ToList<string>();
      if (invalidEntries.Any<string>())
      {
        XtraMessageBox.Show("Folgende Einträge enthalten Leerzeichen oder unerlaubte Zeichen (nur Buchstaben, Zahlen, Punkt sowie ä, ö, ü sind erlaubt): " + string.Join(", ", invalidEntries), "Ungültige Einträge", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Reads enabled IDs from the ContactTypes table of the system database, queried through the
    /// default unit of work, then loads each object through the system-database unit of work. Any
    /// error returns null rather than an empty list.
    /// </summary>
    public static List<ContactType> GetContactTypes()
    {
      List<ContactType> contactTypes = new List<ContactType>();
      try
      {
        Functions.uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
        Functions.uowSDB = CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB;
        using (SqlDataReader sqlDataReader = Functions.uow.ExecuteReader("SELECT [ID]\r\n                                        ,[DisplayName]\r\n                                        ,[ShortName]\r\n                                        ,[IconImage]\r\n                                    FROM [" + Functions.uowSDB.DatabaseName + "].[dbo].[ContactTypes]\r\n                                    where IsEnable = 1"))
          while (sqlDataReader.Read())
          {
            ContactType contactType = Functions.uowSDB.GetObjectByKey<ContactType>(sqlDataReader.GetInt32(0));
            contactTypes.Add(contactType);
          }
        return contactTypes;
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// The query runs on the given units of work, but the objects are still loaded through
    /// CobraMain's system-database unit of work, not uowSystemDatabase.
    /// </summary>
    public static List<ContactType> GetContactTypes(
      CobraUnitOfWork uowAddressDatabase,
      CobraUnitOfWork uowSystemDatabase)
    {
      List<ContactType> contactTypes = new List<ContactType>();
      try
      {
        Functions.uowSDB = CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB;
        using (SqlDataReader sqlDataReader = uowAddressDatabase.ExecuteReader("SELECT [ID]\r\n                          ,[DisplayName]\r\n                          ,[ShortName]\r\n                          ,[IconImage]\r\n                      FROM [" + uowSystemDatabase.DatabaseName + "].[dbo].[ContactTypes]\r\n                      where IsEnable = 1"))
          while (sqlDataReader.Read())
          {
            ContactType contactType = Functions.uowSDB.GetObjectByKey<ContactType>(sqlDataReader.GetInt32(0));
            contactTypes.Add(contactType);
          }
        return contactTypes;
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// The key is quoted with single quotes doubled. If several rows match, the last one read wins,
    /// and no match or an error returns null.
    /// </summary>
    public static ContactType GetContactTypeByID(object key)
    {
      Functions.uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
      Functions.uowSDB = CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB;
      ContactType contactType = null;
      try
      {
        using (SqlDataReader sqlDataReader = Functions.uow.ExecuteReader(string.Format("SELECT [ID]\r\n                                      ,[DisplayName]\r\n                                      ,[ShortName]\r\n                                      ,[IconImage]\r\n                                  FROM [{0}].[dbo].[ContactTypes]\r\n                                  where IsEnable = 1 AND ID = '{1}'", CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName, key?.ToString()?.Replace("'", "''"))))
          while (sqlDataReader.Read())
            contactType = Functions.uowSDB.GetObjectByKey<ContactType>(sqlDataReader.GetInt32(0));
      }
      catch
      {
        return null;
      }
      return contactType;
    }

    /// <summary>
    /// Same lookup as the other overload, but the query runs on the given unit of work.
    /// </summary>
    public static ContactType GetContactTypeByID(object key, CobraUnitOfWork uow)
    {
      Functions.uowSDB = CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB;
      ContactType contactType = null;
      try
      {
        using (SqlDataReader sqlDataReader = uow.ExecuteReader(string.Format("SELECT [ID]\r\n                              ,[DisplayName]\r\n                              ,[ShortName]\r\n                              ,[IconImage]\r\n                          FROM [{0}].[dbo].[ContactTypes]\r\n                          where IsEnable = 1 AND ID = '{1}'", CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName, key?.ToString()?.Replace("'", "''"))))
          while (sqlDataReader.Read())
            contactType = Functions.uowSDB.GetObjectByKey<ContactType>(sqlDataReader.GetInt32(0));
      }
      catch
      {
        return null;
      }
      return contactType;
    }

    /// <summary>
    /// Matches on ShortName instead of ID, with the same quoting and last-row-wins rule.
    /// </summary>
    public static ContactType GetContactTypeByShortName(object key, CobraUnitOfWork uow)
    {
      Functions.uowSDB = CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB;
      ContactType contactType = null;
      try
      {
        using (SqlDataReader sqlDataReader = uow.ExecuteReader(string.Format("SELECT [ID]\r\n                                      ,[DisplayName]\r\n                                      ,[ShortName]\r\n                                      ,[IconImage]\r\n                                  FROM [{0}].[dbo].[ContactTypes]\r\n                                  where IsEnable = 1 AND ShortName = '{1}'", CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName, key?.ToString()?.Replace("'", "''"))))
          while (sqlDataReader.Read())
            contactType = Functions.uowSDB.GetObjectByKey<ContactType>(sqlDataReader.GetInt32(0));
      }
      catch
      {
        return null;
      }
      return contactType;
    }

    /// <summary>
    /// The length must be a multiple of 4 before decoding is tried, so "abc" fails at once, while
    /// "abcd" decodes and passes.
    /// </summary>
    public static bool IsBase64String(string s)
    {
      if (string.IsNullOrEmpty(s) || s.Length % 4 != 0)
        return false;
      try
      {
        Convert.FromBase64String(s);
        return true;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Null input returns null, and "" means both fields exist. With neither field the message names
    /// both; otherwise Field_NoMail is checked first.
    /// </summary>
    public static string CheckRestrictions(Dictionary<Functions.RestrictionField, string> restrictions)
    {
      string message = "";
      if (restrictions == null)
        return null;
      // An empty dictionary gets a single message asking for both fields.
      if (restrictions.Count == 0)
        message = "Bitte legen Sie ein Ja/Nein Feld für E-Mail Sperrvermerk und inaktive Adressen in der Adress-Tabelle an.";
      else if (!restrictions.Keys.Contains<Functions.RestrictionField>(Functions.RestrictionField.Field_NoMail))
        message = "Bitte legen Sie ein Ja/Nein Feld für E-Mail Sperrvermerk in der Adress-Tabelle an.";
      else if (!restrictions.Keys.Contains<Functions.RestrictionField>(Functions.RestrictionField.Field_Inactiv))
        message = "Bitte legen Sie ein Ja/Nein Feld für inaktive Adressen in der Adress-Tabelle an.";
      return message;
    }

    public static RepositoryItemButtonEdit CreateButtonEdit(SvgImage image, int sizeX, int sizeY)
    {
      RepositoryItemButtonEdit buttonEdit = Functions.CreateButtonEdit();
      buttonEdit.Buttons[0].ImageOptions.SvgImage = image;
      buttonEdit.Buttons[0].ImageOptions.SvgImageSize = new Size(sizeX, sizeY);
      return buttonEdit;
    }

    public static RepositoryItemButtonEdit CreateButtonEdit(Image image)
    {
      RepositoryItemButtonEdit buttonEdit = Functions.CreateButtonEdit();
      buttonEdit.Buttons[0].ImageOptions.Image = image;
      return buttonEdit;
    }

    /// <summary>
    /// Shared base for both overloads: typing is disabled, and the first button becomes a glyph
    /// button that shows the image set by the caller.
    /// </summary>
    private static RepositoryItemButtonEdit CreateButtonEdit()
    {
      RepositoryItemButtonEdit itemButtonEdit = new RepositoryItemButtonEdit()
      {
        TextEditStyle = TextEditStyles.DisableTextEditor
      };
      itemButtonEdit.Buttons[0].Kind = ButtonPredefines.Glyph;
      return itemButtonEdit;
    }

    /// <summary>
    /// Case-insensitive search over all installed services; same result as ServiceExists.
    /// </summary>
    public static bool IstDienstInstalliert(string dienstName)
    {
      ServiceController[] services = ServiceController.GetServices();
      return services.FirstOrDefault<ServiceController>(x => x.ServiceName.Equals(dienstName, StringComparison.OrdinalIgnoreCase)) != null;
    }

    public static Assembly LoadAssemblyFromCustomPath(
      ResolveEventArgs args,
      string systemPath,
      string programPath)
    {
      string renraNexFolder = systemPath + "\\RenraNex";
      string renraNexFileName = new AssemblyName(args.Name).Name + ".dll";
      string renraNexFile = Path.Combine(renraNexFolder, renraNexFileName);
      if (File.Exists(renraNexFile))
        return Assembly.UnsafeLoadFrom(renraNexFile);
      string autoSyncFolder = systemPath + "\\RenraNex\\AutoSyncFiles";
      string autoSyncFileName = new AssemblyName(args.Name).Name + ".dll";
      string autoSyncFile = Path.Combine(autoSyncFolder, autoSyncFileName);
      if (File.Exists(autoSyncFile))
        return Assembly.UnsafeLoadFrom(autoSyncFile);
      string newsletterApiFolder = systemPath + "\\RenraNex\\Newsletter_API";
      string newsletterApiFileName = new AssemblyName(args.Name).Name + ".dll";
      string newsletterApiFile = Path.Combine(newsletterApiFolder, newsletterApiFileName);
      if (File.Exists(newsletterApiFile))
        return Assembly.UnsafeLoadFrom(newsletterApiFile);
      string programFolder = programPath;
      string programFileName = new AssemblyName(args.Name).Name + ".dll";
      string programFile = Path.Combine(programFolder, programFileName);
      return File.Exists(programFile) ? Assembly.UnsafeLoadFrom(programFile) : null;
    }

    /// <summary>
    /// Reads the install directory from the 32-bit registry view under WOW6432Node. programPath is
    /// ProgramDir plus "\Module\". systemPath comes from the first "Sys-Path=" line of Winplus.sys,
    /// with a trailing backslash added, or falls back to the SystemDir value. Either item may be
    /// null when keys or lines are missing.
    /// </summary>
    public static (string programPath, string systemPath) LoadcobraPaths()
    {
      string programPath = null;
      string systemPath = null;
      using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\cobra"))
      {
        if (registryKey != null)
        {
          object registryValue = registryKey.GetValue("ProgramDir");
          if (registryValue != null)
          {
            programPath = registryValue.ToString();
            string winplusFile = programPath + "\\Winplus.sys";
            // Winplus.sys is located in ProgramDir itself, so its path is built before "\Module\"
            // is appended.
            programPath += "\\Module\\";
            if (File.Exists(winplusFile))
            {
              foreach (string line in File.ReadAllLines(winplusFile))
              {
                if (line.StartsWith("Sys-Path="))
                {
                  // Only the text between the first and second '=' is kept, e.g. "Sys-Path=C:\x=y"
                  // gives "C:\x".
                  systemPath = line.Split('=')[1].Trim();
                  if (!systemPath.EndsWith("\\"))
                  {
                    systemPath += "\\";
                    break;
                  }
                  break;
                }
              }
            }
            else
            {
              Console.WriteLine("Die Datei Winplus.sys wurde nicht gefunden.");
              registryValue = registryKey.GetValue("SystemDir");
              systemPath = registryValue.ToString();
            }
          }
          else
            Console.WriteLine("cobra Pfad nicht gefunden.");
        }
        else
          Console.WriteLine("cobra nicht gefunden.");
        return (programPath, systemPath);
      }
    }

    public static bool ServiceExists(string serviceName)
    {
      ServiceController[] services = ServiceController.GetServices();
      return services.Any<ServiceController>(s => s.ServiceName.Equals(serviceName, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// A service name that does not exist raises InvalidOperationException when the status is read,
    /// which maps to false.
    /// </summary>
    public static bool IsServiceRunning(string serviceName)
    {
      try
      {
        using (ServiceController serviceController = new ServiceController(serviceName))
          return serviceController.Status == ServiceControllerStatus.Running;
      }
      catch (InvalidOperationException ex)
      {
        return false;
      }
    }

    /// <summary>
    /// Blocks until the service is running or the timeout passes. A timeout or a start failure is
    /// written to the console and not rethrown.
    /// </summary>
    public static void StartService(string serviceName, int timeoutSeconds = 30)
    {
      try
      {
        using (ServiceController serviceController = new ServiceController(serviceName))
        {
          if (serviceController.Status == ServiceControllerStatus.Running)
          {
            Console.WriteLine("Dienst läuft bereits.");
          }
          else
          {
            serviceController.Start();
            serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(timeoutSeconds));
            Console.WriteLine("Dienst gestartet.");
          }
        }
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex);
      }
    }

    /// <summary>
    /// Services that cannot be stopped are left alone. A timeout or error is only written to the
    /// console.
    /// </summary>
    public static void StopService(string serviceName, int timeoutSeconds = 30)
    {
      try
      {
        using (ServiceController serviceController = new ServiceController(serviceName))
        {
          if (serviceController.Status == ServiceControllerStatus.Stopped)
          {
            Console.WriteLine("Dienst ist bereits gestoppt.");
          }
          else
          {
            if (!serviceController.CanStop)
            {
              Console.WriteLine("Dienst kann nicht gestoppt werden.");
              return;
            }
            serviceController.Stop();
            serviceController.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(timeoutSeconds));
            Console.WriteLine("Dienst gestoppt.");
          }
        }
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex);
      }
    }

    /// <summary>
    /// Both steps swallow their errors, so the start is attempted even when the stop failed or
    /// timed out.
    /// </summary>
    public static void RestartService(string serviceName, int timeoutSeconds = 30)
    {
      Functions.StopService(serviceName, timeoutSeconds);
      Functions.StartService(serviceName, timeoutSeconds);
    }

    /// <summary>
    /// Elevation through the "runas" verb needs UseShellExecute. The call blocks until the batch
    /// exits. Any Win32Exception, such as a declined UAC prompt, is reported on the console, while
    /// other exceptions reach the caller.
    /// </summary>
    public static void RunBatchAsAdmin(string batchFilePath)
    {
      ProcessStartInfo startInfo = new ProcessStartInfo();
      startInfo.FileName = batchFilePath;
      startInfo.Verb = "runas";
      startInfo.UseShellExecute = true;
      startInfo.CreateNoWindow = false;
      try
      {
        using (Process process = Process.Start(startInfo))
        {
          process?.WaitForExit();
          Console.WriteLine(string.Format("Exitcode: {0}", process?.ExitCode));
        }
      }
      catch (Exception ex) when (ex is System.ComponentModel.Win32Exception)
      {
        Console.WriteLine("Abgebrochen – Benutzer hat UAC-Dialog abgelehnt.");
      }
    }

    public enum ProcessStatus
    {
      Error,
      Running,
      Ok,
    }

    public enum Module
    {
      newsletter,
      snapaddy,
      posteingang,
    }

    public enum RefreshProcessType
    {
      Statistics,
      Export,
      Registration,
    }

    /// <summary>
    /// Keys of the dictionary that CheckRestrictions inspects.
    /// </summary>
    public enum RestrictionField
    {
      Field_NoMail,
      Field_Inactiv,
    }

    public enum Servertype
    {
      Windwos,
      SQL_Server,
    }
  }
}
