/*
 * Matches an archive link string against the WMObject held in oDocument and, on a match, hands
 * back that object's path. DoesFileExist splits the string at '#' and parses a positive document
 * number before the first ';' into docid. It then compares the first segment, from its thirteenth
 * character on, to oDocument.aName. GetPath clears completepath, calls DoesFileExist and prefixes
 * the stored path with ':'. Callers must assign oDocument first.
 */
using Cobra;
using Cobra.Common;

using System;
using System.Windows.Forms;
using Cobra.Common.UnitOfWorkManagement;
using Cobra.WindreamCommands;

using CobraUtilities;

namespace SelreNex
{
    public class CL_DMSFile_ELO : CobraCommandBase
    {

        private static readonly CobraUnitOfWork uoW = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;

        /// <summary>
        /// Must be set by the caller before DoesFileExist or GetPath; a null value makes both
        /// report no match.
        /// </summary>
        public WINDREAMLib.WMObject oDocument;
        private int docid;

        /// <summary>
        /// Written only by a successful DoesFileExist and read by GetPath, so the two calls share
        /// it through the instance.
        /// </summary>
        private string completepath = "";

        public CL_DMSFile_ELO()
        {

            Caption = Properties.Resources.CL_LibraryDescription_CL_DMSFile_ELO;

        }//Ende public Constructor

        public bool DoesFileExist(string filestring)
        {
            if (filestring.StartsWith("ELO"))
            {
                // Exactly one '#' is allowed; a string with two '#' splits into three parts and
                // fails.
                string[] archivedaten = filestring.Split('#');
                if (archivedaten.Length == 2)
                {
                    try
                    {
                        // For a second segment "42;x" the text before the first ';' is "42", so
                        // docid becomes 42. Without any ';', IndexOf gives -1, Substring throws
                        // and the catch returns false.
                        if (int.TryParse(archivedaten[1].Substring(0, archivedaten[1].IndexOf(";")), out docid))
                        {
                            if (docid > 0)
                            {
                                // A first segment shorter than twelve characters makes Substring
                                // throw, which the catch also turns into false.
                                if (oDocument != null && archivedaten[0].Substring(12) == oDocument.aName)
                                {
                                    completepath = oDocument.aPath;
                                    return true;
                                }
                                else
                                {
                                    return (false);
                                }
                            }
                            else
                            {
                                return (false);
                            }
                        }
                        else
                        { return (false); }
                    }
                    catch
                    {
                        return (false);
                    }
                }
                else
                {
                    return (false);
                }
            }
            else
            { return (false); }
        }

        public string GetPath(string elofilename)
        {
            completepath = "";
            // The "ELO-Link" prefix is stricter than the "ELO" test inside DoesFileExist, and &&
            // skips the lookup when it is absent; a null argument throws at StartsWith.
            if (elofilename.StartsWith("ELO-Link") && DoesFileExist(elofilename))
            {
                // For an aPath of "Folder" the result is ":Folder"; any failed check yields an
                // empty string.
                return (":" + completepath);
            }
            else
            {
                return ("");
            }
        }

        public override void Execute()
        {
            //MessageBox mit Informationsgehalt
            MessageBox.Show(Properties.Resources.CL_LibraryDescription_CL_DMSFile_ELO);
        }
    }//Ende Public Class CL_DMSFile_ELO
}
