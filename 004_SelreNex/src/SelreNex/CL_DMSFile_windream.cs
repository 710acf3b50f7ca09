/*
 * Checks and resolves document references that start with "Windream" against a document management
 * session. That session is held by a connection object shared by all instances. DoesFileExist
 * parses the document ID from the last '#'-separated part, fetches the document, compares its name
 * and leaves the document, ID and path in fields. GetPath reads the path field, so it calls
 * DoesFileExist itself first.
 */
using System;
using System.Windows.Forms;
using Cobra.Common;
using SelreNex.Properties;

namespace SelreNex
{
    public class CL_DMSFile_windream : CobraCommandBase
    {
        private static readonly Cobra.Common.UnitOfWorkManagement.CobraUnitOfWork uoW =
            Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
        /// <summary>
        /// Static, so every instance uses the same session and drive letter.
        /// </summary>
        private static readonly CL_windreamConnection windreamConnection = new CL_windreamConnection();
        public WINDREAMLib.WMObject oDocument;
        private int docid = 0;
        private readonly string windreamDrive = windreamConnection.WDdrive;
        private string completepath = "";

        public CL_DMSFile_windream()
        {
            Caption = Resources.CL_LibraryDescription_CL_DMSFile_windream;
        }

        public bool DoesFileExist(string filestring)
        {
            if (filestring.StartsWith("Windream"))
            {
                string[] substrings = filestring.Split('#');

                if (substrings.Length >= 2)
                {
                    try
                    {
                        // The ID is the text before the first ';' of the last part, e.g. "4711;x"
                        // gives 4711. With no ';', IndexOf returns -1, Substring throws and the
                        // catch returns false.
                        bool parsable = int.TryParse(substrings[substrings.Length - 1].Substring(0, substrings[substrings.Length - 1].IndexOf(';')), out docid);
                        // A failed parse leaves docid at 0, so both a bad ID and a non-positive
                        // one fall through to false.
                        if (parsable && docid > 0)
                        {
                            oDocument = windreamConnection.oWMSession.GetWMObjectById(WINDREAMLib.WMEntity.WMEntityDocument, docid);

                            // The second-to-last part, minus its first 12 characters, must equal
                            // the document's name exactly.
                            if (oDocument != null && substrings[substrings.Length - 2].Substring(12) == oDocument.aName)
                            {
                                completepath = oDocument.aPath;
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        public string GetPath(string windreamfilename)
        {
            // Reset so the field does not keep the path from a previous call.
            completepath = "";
            if (windreamfilename.StartsWith("Windream"))
            {
                var OK = DoesFileExist(windreamfilename);
                // Joins the drive letter, a colon and the document's stored path, e.g. drive "W"
                // and "\Docs\a.pdf" give "W:\Docs\a.pdf".
                if (OK) return windreamDrive + ":" + completepath;
            }
            return "";
        }

        public override void Execute()
        {
            MessageBox.Show(Resources.CL_LibraryDescription_CL_DMSFile_windream);
        }
    }
}
