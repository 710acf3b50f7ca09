// Stand-in for the host CRM (cobra): its document store (a folder under SystemPath) and the keyword dialog.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Cobra.Common;
using Cobra.Common.Database.Schema;
using Cobra.Common.DocumentManagement.Classes;
using Cobra.Common.DocumentManagement.Interfaces;
using Cobra.Common.UnitOfWorkManagement;

namespace Cobra.Host
{
    /// <summary>
    /// Documents are files in RootFolder\TABLE\RECORDID\; each has an AP_DOC_FBDMS row (PATH relative to the
    /// root, NAME, EXT). The reference written into a document field is "cobraDms*NAME#ID", which
    /// CL_DMSFile_cobra resolves through AP_DOC_FBDMS and the root stored in DMS_SETTINGS.
    /// </summary>
    public class DmsService : IDmsController, IDmsUI
    {
        public DmsService(string rootFolder)
        {
            RootFolder = rootFolder;
        }

        public string RootFolder { get; }

        /// <summary>
        /// Stores the root as the readers expect it: DMS_SETTINGS ProviderName 'cobraDms', PropertyName
        /// 'ProviderTag', PropertyValue '&lt;RootPath&gt;...&lt;/RootPath&gt;'.
        /// </summary>
        public void StoreRootPath()
        {
            CobraUnitOfWork uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            string value = "<RootPath>" + RootFolder + "</RootPath>";
            string[] names = { "@provider", "@property", "@value" };
            object[] values = { "cobraDms", "ProviderTag", value };
            if (uow.ExecuteNonQuery("UPDATE [DMS_SETTINGS] SET [PropertyValue] = @value WHERE [ProviderName] = @provider AND [PropertyName] = @property", names, values) == 0)
                uow.ExecuteNonQuery("INSERT INTO [DMS_SETTINGS] ([ProviderName], [PropertyName], [PropertyValue]) VALUES (@provider, @property, @value)", names, values);
        }

        /// <summary>
        /// Copies (or with Move moves) sourceFile into the record's folder and returns the reference for
        /// documentField; the caller writes it into the field. A name already taken gets " (2)", " (3)" ...
        /// </summary>
        public string AddFile(string documentName, string sourceFile, FieldInfo documentField, ExternalDocumentOption option, int recordId, string comment)
        {
            string table = documentField?.Table?.LogicalName ?? "DOKUMENTE";
            string relativeFolder = table + "\\" + recordId.ToString(CultureInfo.InvariantCulture);
            string folder = Path.Combine(RootFolder, table, recordId.ToString(CultureInfo.InvariantCulture));
            Directory.CreateDirectory(folder);

            string name = string.IsNullOrEmpty(documentName) ? Path.GetFileNameWithoutExtension(sourceFile) : documentName;
            name = name.Replace('#', '_');
            string extension = Path.GetExtension(sourceFile);
            string unique = name;
            for (int n = 2; File.Exists(Path.Combine(folder, unique + extension)); n++)
                unique = name + " (" + n.ToString(CultureInfo.InvariantCulture) + ")";
            string target = Path.Combine(folder, unique + extension);

            if (option == ExternalDocumentOption.Move)
                File.Move(sourceFile, target);
            else
                File.Copy(sourceFile, target);

            object id = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.ExecuteScalar(
                "INSERT INTO [AP_DOC_FBDMS] ([PATH], [NAME], [EXT]) VALUES (@path, @name, @ext); SELECT CAST(SCOPE_IDENTITY() AS int)",
                new[] { "@path", "@name", "@ext" }, new object[] { relativeFolder, unique, extension });
            string reference = "cobraDms*" + unique + "#" + Convert.ToString(id, CultureInfo.InvariantCulture);
            CobraMain.Logger.Debug("Document " + sourceFile + " stored as " + target + " (" + option + "): " + reference
                + (string.IsNullOrEmpty(comment) ? "" : ", " + comment));
            return reference;
        }

        /// <summary>
        /// A plain form: one text box per keyword and the "extern" check box; OK writes the values back.
        /// </summary>
        public bool ShowResolveKeywordDialog(List<DmsKeyword> keywords, IWin32Window owner, string description, ref bool addDocumentAsExtern)
        {
            using (var form = new Form { Text = "Stichwörter", StartPosition = FormStartPosition.CenterParent, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false })
            {
                var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
                var text = new Label { Text = description ?? "", AutoSize = true, MaximumSize = new Size(400, 0) };
                layout.Controls.Add(text);
                layout.SetColumnSpan(text, 2);
                var boxes = new List<TextBox>();
                foreach (DmsKeyword keyword in keywords)
                {
                    var box = new TextBox { Text = keyword.KeywordValue ?? "", Width = 250 };
                    layout.Controls.Add(new Label { Text = keyword.KeywordName ?? keyword.KeywordDef?.Name ?? "", AutoSize = true, Anchor = AnchorStyles.Left });
                    layout.Controls.Add(box);
                    boxes.Add(box);
                }
                var external = new CheckBox { Text = "Als externes Dokument ablegen", Checked = addDocumentAsExtern, AutoSize = true };
                layout.Controls.Add(external);
                layout.SetColumnSpan(external, 2);
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
                layout.Controls.Add(ok);
                layout.Controls.Add(cancel);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                form.Controls.Add(layout);

                if (form.ShowDialog(owner) != DialogResult.OK)
                    return false;
                for (int i = 0; i < keywords.Count; i++)
                    keywords[i].KeywordValue = boxes[i].Text;
                addDocumentAsExtern = external.Checked;
                return true;
            }
        }
    }
}
