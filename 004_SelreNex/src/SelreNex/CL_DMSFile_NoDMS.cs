/*
 * Recognises file references made of the two-character prefix "*#" followed by a local file path.
 * DoesFileExist and GetPath apply the same test: strip the prefix, then check the remaining path
 * with File.Exists. Execute only shows the caption text in a message box.
 */
using System;

using System.IO;
using System.Windows.Forms;
using Cobra.Common;
using UnitOfWorkManagement = Cobra.Common.UnitOfWorkManagement;

namespace SelreNex
{
    public class CL_DMSFile_NoDMS : CobraCommandBase
    {

        public CL_DMSFile_NoDMS()
        {
            this.Caption = Properties.Resources.CL_LibraryDescription_CL_DMSFile_NoDMS;
        }


        private static readonly UnitOfWorkManagement.CobraUnitOfWork uoW = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;

        public bool DoesFileExist(string filestring)
        {
            // A null filestring throws NullReferenceException at StartsWith; a string without the
            // prefix is rejected before the file system is touched.
            if (filestring.StartsWith("*#"))
            {
                // Substring(2) drops exactly the prefix, so "*#C:\a.txt" is checked as "C:\a.txt".
                filestring = filestring.Substring(2);
                if (File.Exists(filestring))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        public override void Execute()
        {
            MessageBox.Show(Properties.Resources.CL_LibraryDescription_CL_DMSFile_NoDMS);
        }

        /// <summary>
        /// Same test as DoesFileExist, but returns the stripped path on success and "" both for a
        /// missing prefix and for a missing file, so callers cannot tell those two cases apart.
        /// </summary>
        public string GetPath(string filestring)
        {
            if (filestring.StartsWith("*#"))
            {
                filestring = filestring.Substring(2);
                if (File.Exists(filestring))
                {
                    return filestring;
                }
                else
                {
                    return "";
                }
            }
            else
                return "";
        }

    }
}
