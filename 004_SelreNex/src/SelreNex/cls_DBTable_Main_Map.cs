/*
 * Looks up coordinates for postal addresses through the Google Geocoding web service and keeps
 * each result in a table in the system database. CheckAddress reads the API key from
 * cls_DBTable_Settings. It then either relies on an existing row for the exact street, zip, city
 * and country, or builds a label, requests the XML response, parses lat and lng and inserts a new
 * row. GetValue reads one column of such a row back, so it finds data only after CheckAddress has
 * stored it. The constructor does not create the table; CheckInstallation does that.
 */
using System;
using System.Data.SqlClient;
using System.Net;
using System.Windows.Forms;
using System.Globalization;
using System.Xml.Linq;

using Cobra;
using Cobra.Common;

using Cobra.Common.UnitOfWorkManagement;

using CobraUtilities;

namespace SelreNex
{
    /// <summary>
    /// Caches geocoding results in the system database, keyed by street, zip, city and country.
    /// Failed lookups are stored too, with geocoded 0, so the same address is not requested again;
    /// a failed download or an exceeded quota is not stored, so the address is requested again.
    /// </summary>
    public class cls_DBTable_Main_Map : CobraCommandBase
    {
        private static readonly string tableName = Properties.Resources.CL_DBTable_Main_Map;

        private static readonly CobraUnitOfWork uoWSys = CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB;

        /// <summary>
        /// Kept on the instance, so a later call whose settings check fails reuses the key from an
        /// earlier call, while a new instance starts with "".
        /// </summary>
        private string googleapikey = "";

        public cls_DBTable_Main_Map()
        {

            this.Caption = Properties.Resources.CL_LibraryDescription_CL_DBTable_Main_Map;
        }

        public int CheckInstallation()
        {

            if (!DoesTableExist())
            {
                return System.Convert.ToInt32(CreateTable());
            }
            else
            {
                return 1;
            }

        }

        static public bool DoesTableExist()
        {

            if (uoWSys.ExecuteScalar("SELECT COUNT(*) FROM sys.tables WHERE name = '" + tableName + "'").ToString() == "0")
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public override void Execute()
        {
            //MessageBox mit Informationsgehalt
            _ = MessageBox.Show(Properties.Resources.CL_LibraryDescription_CL_DBTable_Main_Map);
        }

        /// <summary>
        /// Returns 1 when the address has coordinates, whether new or cached, and 0 otherwise.
        /// showMsgBox only controls the dialogs, never the stored row. A new address gets exactly
        /// one row, success or not, unless the download failed or the quota was exceeded.
        /// </summary>
        public int CheckAddress(string street, string plz, string city, string country, bool showMsgBox)
        {

            /*
                status;
                0   = Adresse konnte nicht gefunden werden
                1   = OK    
            */

            int status = 0;
            XDocument loc = null;
            string lat = "0.0";
            string lng = "0.0";

            //ApiKey
            cls_DBTable_Settings mysettings = new cls_DBTable_Settings();
            // The key is read only when the settings table exists or could be created; otherwise
            // the request goes out with the current field value.
            if (mysettings.CheckInstallation() == 1)
            {
                googleapikey = mysettings.GetValue(Properties.Resources.CL_Module_Map, Properties.Resources.CL_DBEntry_Map_GoogleKey);
            }

            //Prüfen ob Eintrag schon in der Liste ist
            if (uoWSys.ExecuteScalar("SELECT COUNT(*) FROM [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName + "] WHERE [Street] = '" + street?.Replace("'", "''") + "' AND [Zip]='" + plz?.Replace("'", "''") + "' AND [City]='" + city?.Replace("'", "''") + "' AND [Country]='" + country?.Replace("'", "''") + "'").ToString() == "0")
            {

                /*Eintrag noch nicht in Liste -> dann geocoden und Eintrag hinzufügen*/
                //Label erstellen
                string label = "";

                // Builds "street, zip city, country" and leaves out empty parts: "Main St 1",
                // "12345", "Town", "DE" give "Main St 1, 12345 Town, DE", while only "12345" gives
                // " 12345" with a leading space.
                if (street != "")
                {
                    label = label + street;
                }

                if (city != "" || plz != "")
                {
                    if (label != "")
                    {
                        label = label + ",";
                    }

                    if (plz != "")
                    {
                        label = label + " " + plz;
                    }
                    if (city != "")
                    {
                        label = label + " " + city;
                    }
                }

                if (country != "")
                {
                    if (label != "")
                    {
                        label = label + ", ";
                    }

                    label = label + country;
                }


                //Adresse noch nicht geocoded -> Gecode Adresse und hinzufügen in die Tabelle
                try
                {
                    // The label is percent-escaped with Uri.EscapeDataString; the key is appended
                    // as it is.
                    using (WebResponse response = WebRequest.Create(string.Format("https://maps.googleapis.com/maps/api/geocode/xml?address={0}&sensor=false&key=" + googleapikey, Uri.EscapeDataString(label))).GetResponse())
                    {
                        loc = XDocument.Load(response.GetResponseStream());
                    }
                    // When the reply has no result element, Element returns null and the next
                    // Element call throws, so such replies end in the catch with loc already
                    // loaded.
                    XElement locationElement = loc.Element("GeocodeResponse").Element("result").Element("geometry").Element("location");
                    XElement latitude = locationElement.Element("lat");
                    XElement longitude = locationElement.Element("lng");
                    // The service writes dots as decimal separators, hence the fixed en-US culture
                    // for parsing.
                    double latd = System.Convert.ToDouble(latitude.Value, new CultureInfo("en-US"));
                    double lond = System.Convert.ToDouble(longitude.Value, new CultureInfo("en-US"));
                    // An exact 0 in either coordinate counts as not found, leaving status 0 and
                    // both values at "0.0".
                    if (latd != 0 && lond != 0)
                    {
                        // ToString uses the current culture, which may write 48.1 as "48,1"; the
                        // INSERT replaces commas with dots, so the stored text is "48.1".
                        lat = latd.ToString();
                        lng = lond.ToString();
                        // status later fills the geocoded column, so 1 marks a row with usable
                        // coordinates and 0 a stored failure.
                        status = 1;
                    }//Ende Check
                }//Try
                catch
                {
                    // The catch searches the raw reply text for the service's status code;
                    // ZERO_RESULTS and INVALID_REQUEST fall through to the INSERT with geocoded 0.
                    if (loc != null && loc.ToString().Contains("ZERO_RESULTS"))
                    {
                        if (showMsgBox)
                        {
                            Dlg_StatusMessage myMsg = new Dlg_StatusMessage(CL_Functions.getLanguageString("KarteOeffnen"), CL_Functions.getLanguageString("KarteOrtNotFound"), Properties.Resources.cancel_32x32);
                            _ = myMsg.ShowDialog();
                        }
                    }
                    else if (loc != null && loc.ToString().Contains("INVALID_REQUEST"))
                    {
                        if (showMsgBox)
                        {
                            Dlg_StatusMessage myMsg = new Dlg_StatusMessage(CL_Functions.getLanguageString("KarteOeffnen"), CL_Functions.getLanguageString("KarteUngueltigesAdressformat"), Properties.Resources.cancel_32x32);
                            _ = myMsg.ShowDialog();
                        }
                    }
                    else if (loc != null && loc.ToString().Contains("OVER_QUERY_LIMIT"))
                    {
                        if (showMsgBox)
                        {
                            Dlg_StatusMessage myMsg = new Dlg_StatusMessage(CL_Functions.getLanguageString("KarteOeffnen"), CL_Functions.getLanguageString("KarteMaxRequests"), Properties.Resources.cancel_32x32);
                            _ = myMsg.ShowDialog();
                        }
                        // Returns before the INSERT, so the address is requested again on the next
                        // call.
                        return status;
                    }
                    else
                    {
                        if (showMsgBox)
                        {
                            Dlg_StatusMessage myMsg = new Dlg_StatusMessage(CL_Functions.getLanguageString("KarteOeffnen"), CL_Functions.getLanguageString("Error_AddressNotFound"), Properties.Resources.cancel_32x32);
                            _ = myMsg.ShowDialog();
                        }
                        // A null loc means the request or the XML load failed, and nothing is
                        // stored. A loaded reply that failed to parse for another reason still
                        // gets a row with geocoded 0.
                        if (loc == null)
                        {
                            return status;
                        }
                    }
                }//Ende Catch

                //Eintrag in Tabelle schreiben
                uoWSys.ExecuteSql("INSERT INTO [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName + "] ([Street],[Zip],[City],[Country],[Label],[lat],[lon],[geocoded]) VALUES ('" + street?.Replace("'", "''") + "','" + plz?.Replace("'", "''") + "','" + city?.Replace("'", "''") + "','" + country?.Replace("'", "''") + "','" + label?.Replace("'", "''") + "','" + lat?.Replace(",", ".") + "','" + lng?.Replace(",", ".") + "','" + status.ToString() + "')", 60);
               
            }//Ende IF vorhandenes Feld nicht in Liste
            else
            {
                //Eintrag gefunden
                if (uoWSys.ExecuteScalar("SELECT COUNT(*) FROM [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName + "] WHERE [Street] = '" + street?.Replace("'", "''") + "' AND [Zip]='" + plz?.Replace("'", "''") + "' AND [City]='" + city?.Replace("'", "''") + "' AND [Country]='" + country?.Replace("'", "''") + "' AND [geocoded]=1").ToString() == "1")
                {
                    //Adresse wurde schonmal geocoded + Ok
                    status = 1;
                }
                else
                {
                    //Adresse wurde schonmal geocoded aber nicht ok
                    if (showMsgBox)
                    {
                        // Reached when the address is stored but the count of its rows with
                        // geocoded 1 is not exactly "1", which includes a stored failure; status
                        // stays 0.
                        Dlg_StatusMessage myMsg = new Dlg_StatusMessage(CL_Functions.getLanguageString("KarteOeffnen"), CL_Functions.getLanguageString("Error_AddressNotFound"), Properties.Resources.cancel_32x32);
                        _ = myMsg.ShowDialog();
                    }
                }
            }

            return status;
        }//Ende Check Address

        /// <summary>
        /// fieldname is wrapped in brackets with any ']' doubled, and GetString means it must name
        /// a text column such as Label, lat or lon. No matching row gives "", and with several rows
        /// the first one read is used.
        /// </summary>
        public string GetValue(string fieldname, string street, string plz, string city, string country)
        {

            string retval = "";

            //Suchen in Tabelle
            SqlDataReader oDataReader = uoWSys.ExecuteReader("SELECT [" + fieldname?.Replace("]", "]]") + "] FROM [" + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName + "] WHERE [Street] = '" + street?.Replace("'", "''") + "' AND [Zip]='" + plz?.Replace("'", "''") + "' AND [City]='" + city?.Replace("'", "''") + "' AND [Country]='" + country?.Replace("'", "''") + "'");

            if (oDataReader.Read())
            {
                retval = string.Format("{0}", oDataReader.GetString(0));
            }

            oDataReader.Close();

            return retval;

        }

        /// <summary>
        /// Creates the cache table without a key, with lat and lon stored as text and geocoded as
        /// tinyint. Returns true only when the following existence check finds the table, and any
        /// exception shows the error dialog and returns false.
        /// </summary>
        static private bool CreateTable()
        {

            //Tabelle anlegen, wenn diese nicht vorhanden ist!
            try
            {
                //Tabelle erstellen
                uoWSys.ExecuteSql("CREATE TABLE ["
                    + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName + "] "
                    + "([Street] [nvarchar](150) NOT NULL, "
                    + "[Zip] [nvarchar](50) NOT NULL, "
                    + "[City] [nvarchar](150) NOT NULL, "
                    + "[Country] [nvarchar](50) NOT NULL, "
                    + "[Label] [nvarchar](250) NOT NULL, "
                    + "[lat] [nvarchar](50) NULL, "
                    + "[lon] [nvarchar](50) NULL, "
                    + "[geocoded] [tinyint] NOT NULL"
                    + ")", 60);

                uoWSys.CommitChanges();

                //Überprüfen ob Tabelle exisititert
                if (!DoesTableExist())
                {
                    //Meldung anzeigen
                    _ = MessageBox.Show(CL_Functions.getLanguageString("Error_CreateTable_Text"), CL_Functions.getLanguageString("Error_CreateTable_Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                //Meldung anzeigen
                _ = MessageBox.Show(CL_Functions.getLanguageString("Error_CreateTable_Text"), CL_Functions.getLanguageString("Error_CreateTable_Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Drops the cache table and commits at once, discarding all stored lookups.
        /// </summary>
        static private void DeleteTable()
        {
            uoWSys.ExecuteSql("DROP TABLE ["
                + CobraMain.UnitOfWorkProvider.UnitOfWorkSystemDB.DatabaseName + "].[dbo].[" + tableName + "]", 60);
            uoWSys.CommitChanges();
        }

    }
}
