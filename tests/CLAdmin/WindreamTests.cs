// CL Admin document jobs: "windream Info", "Filesystem -> windream", "cobra -> windream" and "DMS Analyse", run through
// the add-in's handlers (behind the licence check) on the host's services and the windream stand-in.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cobra.Common;
using Cobra.Common.Database.Interfaces;
using Cobra.Common.DocumentManagement.Interfaces;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using SelreNex;
using Tests.Host;
using WINDREAMLib;
using WMIndexServerLib;
using Xunit;
using static Tests.Support.Helpers;

namespace Tests.CLAdmin
{
    /// <summary>
    /// Shares the host collection's database, since the add-in's DMS classes keep the first unit of work they see.
    /// Each test starts with no document links in CONTACTS, no windream configuration and an empty windream drive:
    /// a folder whose name ends in ":", so that the stand-in's drive letter plus ":" names it.
    /// </summary>
    [Collection("Host")]
    public class WindreamTests
    {
        private readonly HostFixture fixture;

        /// <summary>
        /// xUnit builds a new instance for every test, so this reset runs before each one.
        /// </summary>
        public WindreamTests(HostFixture fixture)
        {
            this.fixture = fixture;
            // WMSession.Root is static and is replaced here for every test. The random
            // eight-character suffix gives each test its own empty root, so documents from one
            // test never show up in another.
            WMSession.Root = Path.Combine(fixture.Folder, "windream-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ":");
            // The stand-in's data file from the test folder: the shadow copy of windream.dll has none beside it.
            WMSession.ObjectsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "windream-objects.xml");
            // Both link columns are cleared in every contact, so the DMS analysis counts only the
            // links the current test writes.
            Uow.ExecuteNonQuery("UPDATE [CONTACTS] SET [DOCUMENTREF0] = NULL, [DOCUMENTREF1] = NULL", new string[0], new object[0]);
            // With the WindreamECM rows gone, a test that needs a configuration must store its own
            // through StoreWindreamConfiguration.
            Uow.ExecuteNonQuery("DELETE FROM [DMS_SETTINGS] WHERE [ProviderName] = @provider", new[] { "@provider" }, new object[] { "WindreamECM" });
        }

        [Fact]
        public void WindreamInfoShowsTheClientsConnectionFacts()
        {
            var shown = new Dictionary<string, string>();

            // Only DlgSysInfoWD is answered. The callback reads eight controls by name, then
            // closes the dialog with OK.
            AnsweringForms(form => form is DlgSysInfoWD ? () =>
            {
                foreach (string name in new[] { "txtWDServername", "txtWDtcp", "txtWDremotePath", "txtWDserverVersion", "txtWDDrive", "txtWDclientVersion", "txtWDVFS", "labelWDVFS" })
                    shown[name] = Find<Control>(form, name).Text;
                Click(Find<Control>(form, "btnOK"));
            } : (Action)null, () => new Init_CRMFunctions().SysInfoWD());

            // The drive shown is the root without its trailing colon, which is the whole folder
            // path. For example, a root ending in windream-ab12cd34: gives a drive ending in
            // windream-ab12cd34.
            string drive = WMSession.Root.TrimEnd(':');
            // The server name, port, remote path and versions come from the windream classes the
            // tests load, not from a real server.
            Assert.Equal("wmserver", shown["txtWDServername"]);
            Assert.Equal("4000", shown["txtWDtcp"]);
            Assert.Equal(@"\\wmserver\windream", shown["txtWDremotePath"]);
            Assert.Equal("7.0.1", shown["txtWDserverVersion"]);
            Assert.Equal("7.0.1", shown["txtWDclientVersion"]);
            Assert.Equal(drive, shown["txtWDDrive"]);
            Assert.Equal("ja", shown["txtWDVFS"]);
            Assert.Equal("Laufwerk " + drive + " ist VFS Laufwerk:", shown["labelWDVFS"]);
        }

        [Fact]
        public void FilesystemToWindreamCopiesTheTreeWithTypeAndIndexValues()
        {
            // MaxLengthValue 120 caps the whole target path at 120 characters, as the length
            // assert near the end checks.
            StoreWindreamConfiguration("<MaxLengthValue>120</MaxLengthValue>", "");
            // The source is a fresh folder with an inner Akten folder. The import keeps the name
            // of the chosen folder, so the files land under \Import\Akten.
            string source = Path.Combine(fixture.Folder, "Quelle-" + Guid.NewGuid().ToString("N").Substring(0, 8), "Akten");
            // The name is 22 + 80 + 4 = 106 characters. With the root and \Import\Akten\ in front
            // of it, the path is longer than 120 and must be shortened.
            string longName = "Besprechungsprotokoll " + new string('x', 80) + ".txt";
            var files = new[] { Path.Combine(source, "Brief.txt"), Path.Combine(source, "2024", "Notiz.txt"), Path.Combine(source, longName) };
            foreach (string file in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                // Each file holds its own name, so the long file can still be matched to its
                // source after its name is shortened.
                File.WriteAllText(file, Path.GetFileName(file));
            }
            // Leer stays empty, and the asserts require that it is not made in the target with the
            // options set below.
            Directory.CreateDirectory(Path.Combine(source, "Leer"));
            var shown = new List<string>();

            AnsweringForms(form =>
            {
                if (form is DlgMigrateFileWD dialog)
                    return () =>
                    {
                        Find<TextEdit>(dialog, "txtSourcePath").Text = source;
                        Find<TextEdit>(dialog, "txtRootPath").Text = @"\Import";
                        Find<ComboBoxEdit>(dialog, "cmbWMObjectType").SelectedItem = "Korrespondenz";
                        // The grid is bound to this DataTable, so rows added here show in the
                        // dialog. Each row holds a windream index name and the value to write.
                        var mapping = (DataTable)Find<GridControl>(dialog, "gridControlIndexMapping").DataSource;
                        mapping.Rows.Add("szText01", "Muster GmbH");
                        mapping.Rows.Add("dwInteger01", "42");
                        // The date is given as day.month.year text and must come back as a
                        // DateTime.
                        mapping.Rows.Add("dtDate01", "15.03.2024");
                        // A mapping added by mistake is deleted by its button after sorting the grid (first row).
                        mapping.Rows.Add("szText02", "Entwurf");
                        // Sorting descending by the windream column puts szText02 first: szText02,
                        // szText01, dwInteger01, dtDate01. Row 0 of the view is then szText02, not
                        // the first row of the DataTable.
                        var grid = Find<GridControl>(dialog, "gridControlIndexMapping").Controls.OfType<DataGridView>().Single();
                        grid.Sort(grid.Columns["windream"], ListSortDirection.Descending);
                        // OnCellContentClick is protected, so reflection raises the delete button
                        // for row 0 of the sorted view. The null read of szText02 at the end
                        // proves the delete acted on the sorted row.
                        typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns["DeleteButton"].Index, 0) });
                        Application.DoEvents();
                        Find<CheckEdit>(dialog, "chkMaxLength").Checked = true;
                        Find<CheckEdit>(dialog, "chkEmptyFolder").Checked = true;
                        // With index 0 the sources are removed after the run, as the asserts on
                        // the files show.
                        Find<ComboBoxEdit>(dialog, "comboMigDocs").SelectedIndex = 0;
                        // The first run takes the three files. Nachtrag.txt is only written
                        // afterwards.
                        Click(Find<Control>(dialog, "DocMigrateStart"));
                        // A second run fails on a number index given a word.
                        File.WriteAllText(Path.Combine(source, "Nachtrag.txt"), "Nachtrag");
                        // A second dwInteger01 row with a word in it cannot be parsed as a number.
                        // The second run then reports a message that starts with
                        // System.FormatException.
                        mapping.Rows.Add("dwInteger01", "zweiundvierzig");
                        Click(Find<Control>(dialog, "DocMigrateStart"));
                        Click(Find<Control>(dialog, "btnOK"));
                    };
                if (form.GetType().Name == "MessageForm")
                    return () =>
                    {
                        shown.Add(form.Controls["text"].Text);
                        Click(form.Controls.OfType<SimpleButton>().First());
                    };
                return null;
            }, () => new Init_CRMFunctions().MigrateFileWD());

            Assert.Equal("3 Dokument(e) übernommen!", shown[0]);
            Assert.StartsWith("System.FormatException", shown[1]);
            // Exactly two messages: one from each run.
            Assert.Equal(2, shown.Count);
            Assert.True(WMIdxSvControl.IsListening);
            // Every source file is gone after the first run.
            Assert.All(files, f => Assert.False(File.Exists(f)));
            string target = Path.Combine(WMSession.Root, "Import", "Akten");
            Assert.False(Directory.Exists(Path.Combine(target, "Leer")));
            // Single both finds the shortened file and proves that only one file keeps the prefix.
            string shortened = Path.GetFileName(Directory.GetFiles(target, "Besprechungsprotokoll*").Single());
            // The path is written with backslashes, as windream paths are. It is exactly 120
            // characters long, so the name was cut until root, folder and name together reach the
            // limit.
            Assert.Equal(120, (WMSession.Root + @"\Import\Akten\" + shortened).Length);
            // Its content, the original long name, ties the shortened file to its source.
            Assert.Equal(longName, File.ReadAllText(Path.Combine(target, shortened)));

            var session = new WMSession();
            foreach (string path in new[] { @"\Import\Akten\Brief.txt", @"\Import\Akten\2024\Notiz.txt", @"\Import\Akten\" + shortened })
            {
                // Every document keeps the object type and the mapped values in their own types:
                // text, the int 42 parsed from text, and a date. szText02 is null because its row
                // was deleted before the run.
                WMObject document = session.GetWMObjectByPath(WMEntity.WMEntityDocument, path);
                Assert.Equal("Korrespondenz", document.aObjectType.aName);
                Assert.Equal("Muster GmbH", document.GetVariableValue("szText01"));
                Assert.Equal(42, document.GetVariableValue("dwInteger01"));
                Assert.Equal(new DateTime(2024, 3, 15), document.GetVariableValue("dtDate01"));
                Assert.Null(document.GetVariableValue("szText02"));
            }
        }

        [Fact]
        public void CobraToWindreamUnlocksTheDocumentWhenTheTypeIsUnknownOrAnIndexValueIsNoNumber()
        {
            // The object type passed here is one the windream side does not know, so moving this
            // document fails.
            NewContact(2, "Lieferschein.pdf");
            MigrateCobraWD("Lieferschein", "");
            int invoice = NewContact(2, "Rechnung.pdf");
            // TEXT1 holds "12,5 kg", which is no number, and is mapped below to the float index
            // flFloat01.
            Uow.ExecuteNonQuery("UPDATE [CONTACTS] SET [TEXT1] = @text WHERE [ID] = @id", new[] { "@text", "@id" }, new object[] { "12,5 kg", invoice });
            // Each call deletes and stores the configuration again, so the second run sees only
            // its own type and mapping.
            MigrateCobraWD("Rechnung", "<CobraWindreamMapping><CobraIndex>Kontakte.Text 1</CobraIndex><WindreamIndex><ColumnName>flFloat01</ColumnName></WindreamIndex></CobraWindreamMapping>");

            var session = new WMSession();
            // Each document, found under \cobra\ because no path items are set, must pass
            // IsEditableFor(31) after its failed run. The name is given as the assertion message.
            foreach (string name in new[] { "Lieferschein.pdf", "Rechnung.pdf" })
                Assert.True(session.GetWMObjectByPath(WMEntity.WMEntityDocument, @"\cobra\" + name).IsEditableFor(31), name);
        }

        [Fact]
        public void CobraToWindreamMovesTheContactsDocumentsAndRewritesTheirLinks()
        {
            // Two path items build the folder: the address's company (up to 40 characters) and the
            // creator mark (up to 10), each followed by a backslash. AttachFilename then adds the
            // file name, which gives \cobra\company\mark\name.
            StoreWindreamConfiguration("", @"
    <TableConfiguration>
      <TableName>Kontakte.Dokument</TableName>
      <DocumentType><Name>Korrespondenz</Name></DocumentType>
      <PathItems>
        <PathItem><Keyword>Adressen.Firma</Keyword><Delimiter>\</Delimiter><FromPos>0</FromPos><Length>40</Length></PathItem>
        <PathItem><Keyword>Benutzerzeichen</Keyword><Delimiter>\</Delimiter><FromPos>0</FromPos><Length>10</Length></PathItem>
      </PathItems>
      <AttachFilename>true</AttachFilename>
      <IndexMapping>
        <CobraWindreamMapping><CobraIndex>Adressen.Firma</CobraIndex><WindreamIndex><ColumnName>szText01</ColumnName></WindreamIndex></CobraWindreamMapping>
        <CobraWindreamMapping><CobraIndex>Adressen.ID</CobraIndex><WindreamIndex><ColumnName>dwInteger01</ColumnName></WindreamIndex></CobraWindreamMapping>
        <CobraWindreamMapping><CobraIndex>Kontakte.Erstellt am</CobraIndex><WindreamIndex><ColumnName>dtDate01</ColumnName></WindreamIndex></CobraWindreamMapping>
      </IndexMapping>
    </TableConfiguration>");
            int offer = NewContact(2, "Angebot.pdf");
            int order = NewContact(2, "Auftrag.pdf");
            // The third contact gets no file of its own and is given the offer's link. Three
            // references therefore point at two files.
            int copy = NewContact(2, null);
            Uow.ExecuteNonQuery("UPDATE [CONTACTS] SET [DOCUMENTREF0] = (SELECT [DOCUMENTREF0] FROM [CONTACTS] WHERE [ID] = @offer) WHERE [ID] = @id",
                new[] { "@offer", "@id" }, new object[] { offer, copy });
            string offerSource = Path.Combine(fixture.Host.Settings.DocumentsFolder, "CONTACTS", offer.ToString(), "Angebot.pdf");
            var counts = new List<string>();

            AnsweringForms(form =>
            {
                if (form is DlgMigrateCobraWD options)
                    return () =>
                    {
                        // The options dialog must preselect the table field that the configuration
                        // names.
                        Assert.Equal("Kontakte.Dokument", Find<ComboBoxEdit>(options, "cmbDocField").Text);
                        Click(Find<Control>(options, "btnStart"));
                        Click(Find<Control>(options, "btnOK"));
                    };
                if (form is DlgMigrateCobraWDStatus status)
                    return () =>
                    {
                        // Records the total and the migrated count as the status dialog shows
                        // them, for example 3/3.
                        counts.Add(Find<Control>(status, "txtDocsTotal").Text + "/" + Find<Control>(status, "txtDocsMigrated").Text);
                        Click(Find<Control>(status, "btnFinish"));
                    };
                return null;
            }, () => new Init_CRMFunctions().MigrateCobraWD());

            // There is one status dialog, and it shows three references counted and all three
            // migrated, the shared one included.
            Assert.Equal(new[] { "3/3" }, counts);
            // Unlike the file-system import, this run leaves the offer's file in the cobra store.
            Assert.True(File.Exists(offerSource));
            var session = new WMSession();
            string folder = @"\cobra\Beispiel AG\MM\";
            foreach (int contact in new[] { offer, order, copy })
            {
                string link = Convert.ToString(Uow.ExecuteScalar("SELECT [DOCUMENTREF0] FROM [CONTACTS] WHERE [ID] = @id", new[] { "@id" }, new object[] { contact }));
                // The copy resolves to the offer's file name because it shares the offer's link.
                string name = contact == order ? "Auftrag.pdf" : "Angebot.pdf";
                Assert.StartsWith("WindreamECM*" + name + "#", link);
                Assert.EndsWith(";1", link);
                // A rewritten link has the form WindreamECM*name#id;1. Splitting on '#' and ';'
                // gives the id as the second part: WindreamECM*Angebot.pdf#17;1 gives 17.
                WMObject document = session.GetWMObjectById(WMEntity.WMEntityDocument, int.Parse(link.Split('#', ';')[1]));
                Assert.Equal(folder + name, document.aPath);
                Assert.Equal(name, File.ReadAllText(Path.Combine(WMSession.Root, "cobra", "Beispiel AG", "MM", name)));
                Assert.Equal("Korrespondenz", document.aObjectType.aName);
                Assert.Equal("Beispiel AG", document.GetVariableValue("szText01"));
                // All three contacts belong to address 2, which is what dwInteger01 receives. The
                // date index is the creation time set by NewContact.
                Assert.Equal(2, document.GetVariableValue("dwInteger01"));
                Assert.Equal(new DateTime(2024, 6, 3, 9, 0, 0), document.GetVariableValue("dtDate01"));
            }
            // The log is written to the temp folder. Its header line is followed by one line per
            // reference, each ending with its target path.
            string[] log = File.ReadAllLines(Path.GetTempPath() + "/cobra-windream-migration-log.csv");
            Assert.Equal("Referenz;Quelle;Ziel", log[0]);
            // All three references end in one of the two target paths, so the shared link is
            // logged as well.
            Assert.Equal(3, log.Count(l => l.EndsWith(folder + "Angebot.pdf") || l.EndsWith(folder + "Auftrag.pdf")));
        }

        [Fact]
        public void DmsAnalyseCountsEachDocumentFieldsLinksWindreamDocumentsAndMissingFiles()
        {
            int first = NewContact(1, "Vertrag.pdf");
            int second = NewContact(1, "Rechnung.pdf");
            string plain = Path.Combine(fixture.Folder, "Notiz.txt");
            File.WriteAllText(plain, "Notiz");
            // A file written into the drive folder becomes a windream document.
            Directory.CreateDirectory(Path.Combine(WMSession.Root, "Akten"));
            File.WriteAllText(Path.Combine(WMSession.Root, "Akten", "Plan.pdf"), "Plan");
            // Its dwVersionID is the id that a link to this document carries.
            int planId = (int)new WMSession().GetWMObjectByPath(WMEntity.WMEntityDocument, @"\Akten\Plan.pdf").GetVariableValue("dwVersionID");
            // DOCUMENTREF1: a plain file, a windream document and the cobra document of the second contact, whose file is gone.
            string secondRef = Convert.ToString(Uow.ExecuteScalar("SELECT [DOCUMENTREF0] FROM [CONTACTS] WHERE [ID] = @id", new[] { "@id" }, new object[] { second }));
            // Nothing stands before '*', so the link names no provider and carries the file path
            // after '#'.
            Uow.ExecuteNonQuery("UPDATE [CONTACTS] SET [DOCUMENTREF1] = @ref WHERE [ID] = @id", new[] { "@ref", "@id" }, new object[] { "*#" + plain, first });
            Uow.ExecuteNonQuery("UPDATE [CONTACTS] SET [DOCUMENTREF1] = @ref WHERE [ID] = @id", new[] { "@ref", "@id" }, new object[] { "WindreamECM*Plan.pdf#" + planId + ";1", second });
            // Contact 1 is a row that already exists and is not made here. It takes the second
            // contact's cobra reference in DOCUMENTREF1.
            Uow.ExecuteNonQuery("UPDATE [CONTACTS] SET [DOCUMENTREF1] = @ref WHERE [ID] = @id", new[] { "@ref", "@id" }, new object[] { secondRef, 1 });
            // Deleting the second contact's file leaves both of its references pointing at a file
            // that is gone.
            File.Delete(Path.Combine(fixture.Host.Settings.DocumentsFolder, "CONTACTS", second.ToString(), "Rechnung.pdf"));
            var shown = new List<string>();

            AnsweringForms(form => form is DlgSysInfoDMS ? () =>
            {
                shown.Add(Find<Control>(form, "txtDMS").Text);
                shown.Add(Find<Control>(form, "txtCobraRoot").Text);
                foreach (Dmslist row in (BindingList<Dmslist>)Find<GridControl>(form, "gridDmsList").DataSource)
                    shown.Add(row.Tabelle + " | " + row.Feld + " | " + row.Dateien);
                Click(Find<Control>(form, "btnOK"));
            } : (Action)null, () => new Init_CRMFunctions().SysInfoDMS());

            // Dokument holds the two new contacts' files, one of them deleted: 2, none in
            // windream, 1 missing. Dokument 2 holds the plain file, which exists, the windream
            // link and the reused cobra reference: 3, one in windream, 1 missing.
            Assert.Equal(new[]
            {
                "cobra DMS",
                fixture.Host.Settings.DocumentsFolder,
                "Kontakte | Dokument | 2 (windream: 0, fehlend: 1)",
                "Kontakte | Dokument 2 | 3 (windream: 1, fehlend: 1)",
            }, shown);
        }

        /// <summary>
        /// The WindreamECM ProviderTag as the windream connector writes it: settings, cobra root, table configurations.
        /// </summary>
        private static void StoreWindreamConfiguration(string settings, string tableConfigurations)
        {
            // The settings come first, then a fixed CobraRoot of \cobra, which is why migrated
            // documents land under \cobra. The table configurations are inserted as given, so
            // callers pass ready XML.
            string xml = "<Settings>" + settings + @"<CobraRoot>\cobra</CobraRoot><TableConfigurations>" + tableConfigurations + "</TableConfigurations></Settings>";
            // Every call adds a row, so callers depend on the earlier delete, in the constructor
            // or in MigrateCobraWD, to keep a single WindreamECM configuration.
            Uow.ExecuteNonQuery("INSERT INTO [DMS_SETTINGS] ([ProviderName], [PropertyName], [PropertyValue]) VALUES (@provider, @property, @value)",
                new[] { "@provider", "@property", "@value" }, new object[] { "WindreamECM", "ProviderTag", xml });
        }

        /// <summary>
        /// "cobra -> windream" with its default options on Kontakte.Dokument, configured with this object type and
        /// index mapping and no path items, so the documents go to \cobra\.
        /// </summary>
        private static void MigrateCobraWD(string documentType, string indexMapping)
        {
            // Deleting first lets one test call this twice with different types, as the unlock
            // test does.
            Uow.ExecuteNonQuery("DELETE FROM [DMS_SETTINGS] WHERE [ProviderName] = @provider", new[] { "@provider" }, new object[] { "WindreamECM" });
            StoreWindreamConfiguration("", "<TableConfiguration><TableName>Kontakte.Dokument</TableName><DocumentType><Name>" + documentType
                + "</Name></DocumentType><PathItems /><AttachFilename>true</AttachFilename><IndexMapping>" + indexMapping + "</IndexMapping></TableConfiguration>");
            // Only Start and Finish are clicked and nothing is asserted here. The caller checks
            // the result in windream afterwards.
            AnsweringForms(form =>
            {
                if (form is DlgMigrateCobraWD options)
                    return () =>
                    {
                        Click(Find<Control>(options, "btnStart"));
                        Click(Find<Control>(options, "btnOK"));
                    };
                if (form is DlgMigrateCobraWDStatus status)
                    return () => Click(Find<Control>(status, "btnFinish"));
                return null;
            }, () => new Init_CRMFunctions().MigrateCobraWD());
        }

        /// <summary>
        /// A contact of the address, created by MM on 03.06.2024 09:00; with a document name, that document (its name as
        /// content) stored in the host's document store and linked in DOCUMENTREF0.
        /// </summary>
        private int NewContact(int address, string document)
        {
            // The contact type TE, the creator mark and the creation time are fixed. The INSERT
            // and SCOPE_IDENTITY share one batch, so the returned id is this contact's.
            int id = Convert.ToInt32(Uow.ExecuteScalar("INSERT INTO [CONTACTS] ([SUPERID], [ART], [CREATEDBY], [DATECREATE]) VALUES (@address, @type, @user, @created); SELECT CAST(SCOPE_IDENTITY() AS int)",
                new[] { "@address", "@type", "@user", "@created" }, new object[] { address, "TE", "MM", new DateTime(2024, 6, 3, 9, 0, 0) }));
            // With null the contact gets no link, so the caller can copy another contact's link
            // into it.
            if (document != null)
            {
                // The file is first written in the test folder. AddFile with Move then takes it
                // into the store, where the tests find it under CONTACTS, the contact id and the
                // name.
                string file = Path.Combine(fixture.Folder, document);
                File.WriteAllText(file, document);
                string reference = CobraMain.Container.ResolveType<IDmsController>().AddFile("", file,
                    CobraMain.Container.ResolveType<IDatabaseSchema>().GetFieldByName("CONTACTS", "DOCUMENTREF0"), ExternalDocumentOption.Move, id, "");
                // The reference AddFile returns is written into DOCUMENTREF0 here.
                Uow.ExecuteNonQuery("UPDATE [CONTACTS] SET [DOCUMENTREF0] = @ref WHERE [ID] = @id", new[] { "@ref", "@id" }, new object[] { reference, id });
            }
            return id;
        }
    }
}
