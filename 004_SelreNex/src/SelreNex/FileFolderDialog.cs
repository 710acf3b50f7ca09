/*
 * Wraps an OpenFileDialog so it can be used to pick a folder. ShowDialog relaxes the name and
 * file-existence checks and puts a placeholder in the file name box, so the user can confirm a
 * directory. SelectedPath later strips that placeholder to give back the directory. The new
 * ShowDialog overloads hide the base ones, so the folder behavior only applies through a
 * FileFolderDialog-typed reference. SelectedPaths joins existing files with semicolons when more
 * than one is selected.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace SelreNex
{
    public class FileFolderDialog : CommonDialog
    {
        public OpenFileDialog Dialog
        {
            get { return this.dialog; }
            set { this.dialog = value; }
        }

        /// <summary>
        /// Displays the dialog.
        /// </summary>
        /// <returns>The dialog result.</returns>
        public new DialogResult ShowDialog()
        {
            return this.ShowDialog(null);
        }

        /// <summary>
        /// Displays the dialog.
        /// </summary>
        /// <param name="owner">The dialog's owner window.</param>
        /// <returns>The dialog result.</returns>
        public new DialogResult ShowDialog(IWin32Window owner)
        {
            // Configure the dialog to prompt for folders and not files.
            dialog.ValidateNames = false;
            dialog.CheckFileExists = false;
            dialog.CheckPathExists = true;

            // Now make sure the initial directory is set to a folder.
            try
            {
                // The previous selection seeds InitialDirectory: an existing directory is used as
                // is, otherwise its parent directory is taken. Any path error is swallowed and
                // leaves the initial directory unchanged.
                if (dialog.FileName != null && dialog.FileName != "")
                {
                    if (System.IO.Directory.Exists(dialog.FileName))
                    {
                        dialog.InitialDirectory = dialog.FileName;
                    }
                    else
                    {
                        dialog.InitialDirectory = System.IO.Path.GetDirectoryName(dialog.FileName);
                    }
                }
            }
            catch { }

            // Always default to Folder Selection.
            dialog.FileName = "Folder Selection.";

            // The "Folder Selection." name set just above is what SelectedPath later detects and
            // strips.
            return (owner == null) ? dialog.ShowDialog() : dialog.ShowDialog(owner);
        }

        /// <summary>
        /// Gets the selected folder.
        /// </summary>
        public string SelectedPath
        {
            get
            {
                try
                {
                    if (dialog.FileName != null)
                    {
                        // Example: after choosing C:\Data, FileName is "C:\Data\Folder
                        // Selection.". That is neither an existing file nor a directory, so
                        // GetDirectoryName gives "C:\Data". An existing file or directory is
                        // returned unchanged.
                        if (dialog.FileName.EndsWith("Folder Selection.") || !System.IO.File.Exists(dialog.FileName))
                        {
                            if (!System.IO.Directory.Exists(dialog.FileName))
                            {
                                return System.IO.Path.GetDirectoryName(dialog.FileName);
                            }
                        }
                    }
                    return dialog.FileName;
                }
                catch
                {
                    return dialog.FileName;
                }
            }
            set
            {
                if (value != null && value != "")
                {
                    this.dialog.FileName = value;
                }
            }
        }

        public string SelectedPaths
        {
            get
            {
                // Returns null for zero or one selected file. Files that no longer exist are
                // skipped, and the result ends with a semicolon, e.g. "a.txt;b.txt;".
                if (dialog.FileNames != null && dialog.FileNames.Length > 1)
                {
                    System.Text.StringBuilder t = new StringBuilder();
                    foreach (var file in dialog.FileNames)
                    {
                        try
                        {
                            if (System.IO.File.Exists(file))
                            {
                                t.Append(file + ";");
                            }
                        }
                        catch { }
                    }
                    return t.ToString();
                }
                return null;
            }
        }

        /// <summary>
        /// Resets properties to their default values.
        /// </summary>
        public override void Reset()
        {
            dialog.Reset();
        }

        /// <summary>
        /// Never shows a window. A call through a CommonDialog reference reaches this and returns
        /// OK without displaying anything; the real display happens in the new ShowDialog.
        /// </summary>
        protected override bool RunDialog(IntPtr hwndOwner)
        {
            return true;
        }

        private OpenFileDialog dialog = new OpenFileDialog();
    }
}
