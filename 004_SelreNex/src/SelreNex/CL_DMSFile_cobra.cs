/*
 * Resolves references of the form "cobraDms" + one separator character + "text#ID" to files on
 * disk. It looks the ID up in the AP_DOC_FBDMS table of the default unit of work's database and
 * joins the row's PATH, NAME and EXT onto a root folder given at construction. The existence
 * checks and both path getters each repeat the same prefix test, '#' split and single-row query,
 * so a change to the reference format has to be made in all four. The unit of work is held
 * statically and shared by every instance, while the database name is read from the provider again
 * for each query.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Cobra.Common;
using SelreNex.Properties;

namespace SelreNex
{
    public class CL_DMSFile_cobra : CobraCommandBase
    {
        /// <summary>
        /// Captured once when the class is first used, so every instance queries through the same
        /// unit of work object.
        /// </summary>
        private static readonly Cobra.Common.UnitOfWorkManagement.CobraUnitOfWork uoW =
            Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;

        /// <summary>
        /// Root folder put in front of the stored PATH. It stays empty with the parameterless
        /// constructor, so the concatenating methods then yield a path starting with a backslash,
        /// e.g. "\Docs\a.pdf".
        /// </summary>
        private string cobraroot = "";

        public CL_DMSFile_cobra()
        {
            Caption = Resources.CL_LibraryDescription_CL_DMSFile_cobra;
        }

        public CL_DMSFile_cobra(String rootpath)
        {
            cobraroot = rootpath;
            Caption = Resources.CL_LibraryDescription_CL_DMSFile_cobra;
        }

        /// <summary>
        /// Variant of DoesFileExist with a case-sensitive prefix test and backslash concatenation
        /// instead of Path.Combine. Any exception ends in false, including the one Substring(9)
        /// throws for a reference of exactly "cobraDms".
        /// </summary>
        public bool DoesFileExist_alt(string filestring)
        {
            var debugstring = filestring;
            try
            {
                if (filestring.StartsWith("cobraDms"))
                {
                    // Skips the eight prefix characters plus one separator, e.g. "cobraDms:A#77"
                    // becomes "A#77".
                    filestring = filestring.Substring(9);
                    var substrings = filestring.Split('#');
                    if (substrings.Length == 2)
                        /* es kann auch reine Zahle (String) enthalten sein, Syntax kann dann nicht der Fur
                         * all eines echten CobraDms von hier mitbehandelt werden.
                         */
                    {
                        debugstring += ", Substrings: " + substrings.Length;
                        // A remainder beginning with "[" is rejected and falls through to false.
                        if (!filestring.StartsWith("["))
                        {
                            // The ID is embedded as a quoted literal with single quotes doubled,
                            // so "7'1" is sent as '7''1'.
                            using var reader =
                                uoW.ExecuteReader(
                                    "SELECT [PATH],[NAME],[EXT] FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_DOC_FBDMS] WHERE ID='" +
                                    substrings[1].Replace("'", "''") + "'");
                            debugstring += ", hasRows: " + reader.HasRows;
                            // Only the first returned row is used; no row gives false.
                            if (reader.HasRows && reader.Read())
                            {
                                debugstring += ", rows: " + reader.HasRows + ", path: " + reader.GetString(0) +
                                               ", Name:" + reader.GetString(1) + reader.GetString(2);
                                if (File.Exists(cobraroot + "\\" + reader.GetString(0) + "\\" + reader.GetString(1) +
                                                reader.GetString(2)))
                                {
                                    reader.Close();
                                    return true;
                                }
                                else
                                {
                                    reader.Close();
                                    return false;
                                }
                            }
                            else
                            {
                                reader.Close();
                            }
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        public bool DoesFileExist(string filestring)
        {
            // Null or empty input is rejected before any string operation runs on it.
            if (string.IsNullOrEmpty(filestring))
                return false;

            try
            {
                // Here the prefix match ignores case, so "COBRADMS:A#77" is accepted as well.
                if (!filestring.StartsWith("cobraDms", StringComparison.OrdinalIgnoreCase))
                    return false;

                string baseString = filestring.Substring(9);

                // Split into substrings (e.g. foo#12345)
                var parts = baseString.Split(new[] { '#' });
                // Exactly one '#' is required: "A#77" gives two parts, while "A#77#x" and "A77"
                // are rejected.
                if (parts.Length != 2)
                    return false;

                string possibleId = parts[1].Replace("'", "''");

                // Skip if baseString starts with "["
                if (baseString.StartsWith("["))
                    return false;

                // Build query with named concatenation
                string query = $@"
            SELECT [PATH], [NAME], [EXT] 
            FROM [{Cobra.Common.CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName}].[dbo].[AP_DOC_FBDMS]
            WHERE [ID] = '{possibleId}'";

                using (var reader = uoW.ExecuteReader(query))
                {
                    // No matching row means the method returns false.
                    if (reader.Read())
                    {
                        // Read columns
                        string pathFromDB = reader.GetString(0);
                        string nameFromDB = reader.GetString(1);
                        string extFromDB = reader.GetString(2);

                        // Combine cobraroot + path + name + ext
                        string fullPath = Path.Combine(cobraroot, pathFromDB, nameFromDB + extFromDB);

                        // Path.Combine inserts the separators, so root "C:\Root", path "Docs",
                        // name "a" and ext ".pdf" give "C:\Root\Docs\a.pdf". EXT is appended to
                        // NAME with no separator.
                        return File.Exists(fullPath);
                    }
                }
            }
            catch
            {
                // Query errors and Substring errors on a too-short reference both end in false
                // here.
                return false;
            }

            return false;
        }

        public override void Execute()
        {
            // Shows the caption text in a message box.
            MessageBox.Show(Resources.CL_LibraryDescription_CL_DMSFile_cobra);
        }

        // gets the full path to a file out of the specified filename, an empty string otherwise
        public string GetPath(string cobrafilename)
        {
            // Returns root\PATH\NAMEEXT for the first matching row. It returns an empty string
            // when the prefix, the part count or the lookup fails. There is no try block, so query
            // errors and Substring exceptions reach the caller.
            if (cobrafilename.StartsWith("cobraDms"))
            {
                cobrafilename = cobrafilename.Substring(9);
                var substrings = cobrafilename.Split('#');
                if (substrings.Length == 2)
                {
                    using var reader =
                        uoW.ExecuteReader(
                            "SELECT [PATH],[NAME],[EXT] FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_DOC_FBDMS] WHERE ID='" +
                            substrings[1].Replace("'", "''") + "'");
                    if (reader.Read())
                    {
                        // Built by plain concatenation, so a root ending in a backslash gives a
                        // doubled separator.
                        string pfad = (cobraroot + "\\" + reader.GetString(0) + "\\" + reader.GetString(1) + reader.GetString(2));
                        reader.Close();
                        return pfad;
                    }
                    else
                    {
                        reader.Close();
                    }
                }
            }
            return "";
        }

        public string GetRelPath(string cobrafilename)
        {
            // Same lookup as GetPath, but returns only the stored PATH with a trailing backslash,
            // e.g. "Docs\", without the root, name or extension.
            if (cobrafilename.StartsWith("cobraDms"))
            {
                cobrafilename = cobrafilename.Substring(9);
                var substrings = cobrafilename.Split('#');
                if (substrings.Length == 2)
                {
                    using var reader =
                        uoW.ExecuteReader(
                            "SELECT [PATH],[NAME],[EXT] FROM [" + CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.DatabaseName + "].[dbo].[AP_DOC_FBDMS] WHERE ID='" +
                            substrings[1].Replace("'", "''") + "'");
                    if (reader.Read())
                    {
                        string dir = (reader.GetString(0) + "\\");
                        reader.Close();
                        return dir;
                    }
                    else
                    {
                        reader.Close();
                    }
                }
            }
            return "";
        }
    }
}
