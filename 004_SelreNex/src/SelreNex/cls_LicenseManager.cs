/*
 * Decodes and checks a license code for a named owner. The code is split into an owner check part,
 * an expiry Unix timestamp and a bit string of licensed modules. The owner name is turned into a
 * matching check code. IsValid, GetLicenseStatus, CheckModule and GetValidUntil read only these
 * decoded fields. checkForUpdate sends environment and settings data to a remote service and, on
 * an "updatelicense" reply, persists the new code via StoreLicense; the decoded fields still
 * reflect the code given to the constructor. Counting and tracking of accounts are passed on to
 * DatabaseHandler.
 */
using Cobra.Common;
using Cobra.Common.UnitOfWorkManagement;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SelreNex;
using SelreNex.Logger;
using SelreNex.Modules;
using SelreNex.staticFunctions;

namespace SelreNex
{
    public class cls_LicenseManager
    {
        /// <summary>
        /// liefert die verwendeter Anzahl Lizenzen, wenn die Klasse mit diesem Wert initialisiert wird
        /// </summary>
        public int _usedAccounts { get; set; }

        private string _licenseOwner;
        private string _licenseCode;
        private string _licenseOwnerCheckCode;
        /// <summary>
        /// These decoded parts are filled by SetDefaultSettings. They stay empty strings when the
        /// license code is shorter than 55 characters.
        /// </summary>
        private string _validTimestamp = "";
        private string _licenseOwnerCode = "";
        private string _licensedModules = "";
        /// <summary>
        /// A value of 0 marks a code rejected as too short. IsValid tests this first.
        /// </summary>
        private int _licenseCodeLength;
        /// <summary>
        /// Sent to the update service. It falls back to the Windows user name when none was
        /// supplied.
        /// </summary>
        private string _userName;

        /// <summary>
        /// With this constructor _usedAccounts stays 0 unless set later, and that is the account
        /// count checkForUpdate reports.
        /// </summary>
        public cls_LicenseManager(string licenseOwner, string licenseCode)
        {
            SetDefaultSettings(licenseOwner, licenseCode);
        }

        public cls_LicenseManager(string licenseOwner, string licenseCode, int usedAccounts)
        {
            _usedAccounts = usedAccounts;
            SetDefaultSettings(licenseOwner, licenseCode);
        }

        private void SetDefaultSettings(string licenseOwner, string licenseCode)
        {
            _licenseOwner = licenseOwner;
            _licenseCode = licenseCode;

            // licenseCode must not be null, since its Length is read here.
            _licenseCodeLength = _licenseCode.Length;

            // Layout of a code of at least 55 characters. Characters 0–34 are the owner part and
            // 35–44 the expiry timestamp. Characters 45–54 are a decimal number whose binary form,
            // left-padded to 33 digits, holds the module flags; e.g. 5 becomes thirty zeros
            // followed by "101". long.Parse throws if that part is not numeric. Characters after
            // position 54 are ignored.
            if (_licenseCodeLength >= 55)
            {
                _licenseOwnerCode = _licenseCode.Substring(0, 35);
                _validTimestamp = _licenseCode.Substring(35, 10);
                _licensedModules = Convert.ToString(long.Parse(_licenseCode.Substring(45, 10)), 2).PadLeft(33, '0');
            }
            else
            {
                // A short code clears the owner and the code, so GetLicenseStatus reports not
                // licensed and IsValid fails on the zero length.
                _licenseOwner = "";
                _licenseCode = "";
                _licensedModules = "";
                _licenseCodeLength = 0;
            }

            if (_licenseOwner.Length > 0)
            {
                // Each owner character's numeric code is appended in turn, e.g. "Ab" gives "65" +
                // "98" = "6598". The result is cut or right-padded with zeros to exactly 35
                // characters so it can be compared with the owner part. With an empty owner the
                // check code stays null.
                _licenseOwnerCheckCode = _licenseOwner.Aggregate(string.Empty, (current, letter) => current + Convert.ToInt32(letter).ToString());
                if (_licenseOwnerCheckCode.Length >= 35)
                {
                    _licenseOwnerCheckCode = _licenseOwnerCheckCode.Substring(0, 35);
                }
                else
                {
                    _licenseOwnerCheckCode = _licenseOwnerCheckCode.PadRight(35, '0');
                }
            }
        }

        /// <summary>
        /// liest die vorhandene lizenz ein, überprüft diese auf aktualität und trägt die neue lizenz, falls vorhanden, ein
        /// </summary>
        public bool checkForUpdate(string module = "unknown", string modversion = "unknown", string userName = null)
        {
            // A null or empty userName falls back to the Windows user name. The value is kept in
            // _userName for this and later checks.
            if (string.IsNullOrEmpty(userName))
                _userName = SystemInformation.UserName;
            else
                _userName = userName;
            // Goes on to the two-argument overload, which falls back again only if _userName is
            // still empty.
            return checkForUpdate(module, modversion);
        }
        /// <summary>
        /// liest die vorhandene lizenz ein, überprüft diese auf aktualität und trägt die neue lizenz, falls vorhanden, ein
        /// </summary>
        public bool checkForUpdate(string module = "unknown", string modversion = "unknown")
        {
            if (string.IsNullOrEmpty(_userName))
                _userName = SystemInformation.UserName;
            // The server, license count, app type and version values are read from the settings
            // table. They are sent as query parameters together with the license code, the
            // assembly version, _usedAccounts and the module details.
            cls_DBTable_Main_Settings settings = new cls_DBTable_Main_Settings();
            try
            {
                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(string.Format("https://updates.example/crmtools/check4update.php?dn={0}&un={1}&db={2}&lic={3}&licno={4}&app={5}&cv={6}&v={7}&acc={8}&module={9}&modv={10}",
                    SystemInformation.UserDomainName, _userName,
                    settings.GetValue(Properties.Resources.CL_DBEntry_Setting_SqlServer), GetLicenseCode(),
                    settings.GetValue(Properties.Resources.CL_DBEntry_Setting_CobraLicenseCount),
                    settings.GetValue(Properties.Resources.CL_DBEntry_Setting_CobraAppType),
                    settings.GetValue(Properties.Resources.CL_DBEntry_Setting_CobraVersion),
                    Assembly.GetExecutingAssembly().GetName().Version,
                    _usedAccounts, module, modversion
                    ));

                request.Method = "GET";
                request.KeepAlive = true;
                // The request authenticates with the current Windows credentials, including toward
                // the proxy.
                request.UseDefaultCredentials = true;
                request.Proxy.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;
                System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    using (var reader = new System.IO.StreamReader(response.GetResponseStream()))
                    {
                        var rt = reader.ReadToEnd();
                        var temp = Newtonsoft.Json.JsonConvert.DeserializeObject<LizenzResponse>(rt);
                        // Only an "updatelicense" reply changes anything: the new code replaces
                        // _licenseCode and is written via StoreLicense. Any other reply, a non-OK
                        // status or any exception leaves the license untouched.
                        if (temp.checkresult.Equals("updatelicense"))
                        {
                            _licenseCode = temp.license;
                            StoreLicense();
                        }
                    }
                }
                // The success path and the catch both return false, so the result does not show
                // whether a new license was stored.
                return false;
            }
            catch
            {
                return false;
            }
        }

        public void TrackConfiguredAccounts(Functions.Module module, IARXLogger logger, string accountTable, string accountDataColum, string information = null)
        {
            // A null logger throws ArgumentNullException before a DatabaseHandler is created or
            // the database is touched.
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }
            var databaseHandler = new DatabaseHandler(module, logger);
            databaseHandler.TrackConfiguredAccounts(module, accountTable, accountDataColum, information);
        }
        public int CountUsedAccounts(Functions.Module module, IARXLogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }
            var databaseHandler = new DatabaseHandler(module, logger);
            // Any exception while counting is swallowed and reported as 0 used accounts. A null
            // logger still throws above.
            try
            {
                return databaseHandler.CountUsedAccoutns(module);

            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// checks, if a license is currently valid
        /// </summary>
        /// <returns>bool</returns>
        public bool IsValid()
        {
            // Three things are required: a decoded code, an owner part equal to the owner check
            // code, and an expiry later than now. The && checks stop early, so a short code
            // returns false before the empty timestamp is parsed.
            if (_licenseCodeLength > 0 && _licenseOwnerCode == _licenseOwnerCheckCode && int.Parse(_validTimestamp) > CL_Functions.GetCurrentUnixTimestamp())
            {
                return true;
            }
            return false;
        }

        public string GetLicenseOwner()
        {
            return _licenseOwner;
        }

        public string GetLicenseCode()
        {
            return _licenseCode;
        }

        /// <summary>
        /// returns true or false, if a module is licensed
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public bool CheckModule(int position)
        {
            try
            {
                // Position 0 is the leftmost of the padded binary digits, i.e. the highest bit.
                // With the value 5, only positions 30 and 32 return true. An out-of-range position
                // or an empty module string is caught and counts as not licensed.
                if (_licensedModules.Substring(position, 1) == "1")
                    return true;
                else
                    return false;

            }
            catch
            {
                return false;
            }
        }

        public string GetValidUntil()
        {
            int num = 0;
            // An empty or non-numeric timestamp returns "". Otherwise the epoch is converted to
            // local time, the seconds are added, and one hour (3600 seconds) is subtracted before
            // the result is formatted as a short date.
            if (int.TryParse(_validTimestamp, out num))
            {
                DateTime ds = new DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime();
                DateTime dt = ds.AddSeconds(int.Parse(_validTimestamp) - 3600);
                return dt.ToShortDateString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// basic information about the current license status
        /// </summary>
        /// <returns>Return NotLicensed, NotValid, Expired or Activated</returns>
        public string GetLicenseStatus()
        {
            // The checks run in order: a missing code or owner comes before a wrong owner, and a
            // wrong owner before expiry. A timestamp exactly equal to now still reports Activated,
            // since only a smaller value counts as expired.
            if (_licenseCode == "" || _licenseOwner == "")
                return CL_Functions.getLanguageString("LicenseStatus_NotLicensed");
            if (_licenseOwnerCheckCode != _licenseOwnerCode)
                return CL_Functions.getLanguageString("LicenseStatus_NotValid");
            if (int.Parse(_validTimestamp) < CL_Functions.GetCurrentUnixTimestamp())
                return CL_Functions.getLanguageString("LicenseStatus_Expired");
            return CL_Functions.getLanguageString("LicenseStatus_Activated");
        }

        /// <summary>
        /// this method stores the license within the Cobra database
        /// </summary>
        public void StoreLicense()
        {
            try
            {
                // Writes the code, owner, current user's short name, today's date and the machine
                // name into the settings and commits. Any failure, including in the commit, is
                // silently ignored.
                var dwh = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
                cls_DBTable_Main_Settings settings = new cls_DBTable_Main_Settings();
                settings.SetValue(Properties.Resources.CL_DBEntry_Setting_LicenseCode, _licenseCode);
                settings.SetValue(Properties.Resources.CL_DBEntry_Setting_LicenseOwner, _licenseOwner);
                settings.SetValue(Properties.Resources.CL_DBEntry_Setting_ActivatedBy, dwh.UserShortName);
                settings.SetValue(Properties.Resources.CL_DBEntry_Setting_ActivationDate, DateTime.Now.ToShortDateString());
                settings.SetValue(Properties.Resources.CL_DBEntry_Setting_ActivationClient, Environment.MachineName);
                dwh.CommitChanges();
            }
            catch { }
        }

        /// <summary>
        /// this method deletes the license within the Cobra database
        /// </summary>
        public void DeleteLicense()
        {
            // Clears the same five settings StoreLicense writes, then commits. Unlike
            // StoreLicense, errors reach the caller. The in-memory fields of this instance keep
            // their values.
            var dwh = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            cls_DBTable_Main_Settings settings = new cls_DBTable_Main_Settings();
            settings.SetValue(Properties.Resources.CL_DBEntry_Setting_LicenseOwner, "");
            settings.SetValue(Properties.Resources.CL_DBEntry_Setting_LicenseCode, "");
            settings.SetValue(Properties.Resources.CL_DBEntry_Setting_ActivationClient, "");
            settings.SetValue(Properties.Resources.CL_DBEntry_Setting_ActivatedBy, "");
            settings.SetValue(Properties.Resources.CL_DBEntry_Setting_ActivationDate, "");
            dwh.CommitChanges();
        }
    }
}
