// "Recherche": the addresses of chosen questionnaires go into the host grid's query.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using LannoVio.Entities;
using LannoVio.Modules;
using SelreNex.CL_Newsletter;
using SelreNex.Entities;
using SelreNex.staticFunctions;
using SnapAddy_API;
using SnapAddy_API.Dialogs;
using Tests.Host;
using Tests.Support;
using Xunit;
using static Tests.Support.Helpers;

namespace Tests.SnapAddy
{
    /// <summary>
    /// The command's dialog and Query against the host's grid and query table, with the account "Recherche"
    /// (demo-api-key-1: finalized questionnaires q-1001 and q-1002 on the web stand-in). Each test puts in its own
    /// visits by SQL: an address with one contact whose TEXT1 (the questionnaire field) holds the questionnaire ID.
    /// </summary>
    public class QueryTests : IClassFixture<HostFixture>, IClassFixture<WebServiceFixture>
    {
        private const string NewQuery = "Bestehende Recherche vorher aufheben";
        private const string Add = "Zu bestehender Recherche hinzufügen";
        private const string SearchWithin = "Recherche in bestehender Recherche";
        private const string Remove = "Aus bestehender Recherche entfernen";

        private readonly HostFixture host;
        private readonly WebServiceFixture web;
        private readonly int[] visits;
        private readonly int otherQuestionnaire;

        public QueryTests(HostFixture host, WebServiceFixture web)
        {
            this.host = host;
            this.web = web;
            new Program().Init();
            ProgramInfo.baseURL = web.SnapAddyBaseUrl;
            // A cancel left from an earlier run must not stop the search's questionnaire load.
            ProgramInfo.CancelFlag = true;
            Functions.saveSetting("CL_snapaddy_QuestionareField", FieldId("CONTACTS", "TEXT1").ToString());
            if (Convert.ToInt32(Uow.ExecuteScalar("SELECT COUNT(*) FROM CL_snapaddy_Accounts WHERE Name = 'Recherche'")) == 0)
            {
                new DatabaseManager(Uow).StoreAllAccounts(new List<SnapAddyAccount>
                {
                    new SnapAddyAccount(0, "Recherche", CL_Secure_Password.Encrypt("demo-api-key-1"), null)
                });
            }
            Uow.ExecuteNonQuery("DELETE FROM CONTACTS WHERE TEXT1 LIKE 'q-%'");
            visits = new[]
            {
                Visit("q-1001", new DateTime(2026, 11, 16, 9, 0, 0)),
                Visit("q-1001", new DateTime(2026, 11, 18, 10, 0, 0)),
                Visit("q-1002", new DateTime(2026, 11, 25, 8, 30, 0)),
                Visit("q-1002", new DateTime(2026, 12, 9, 13, 0, 0)),
            };
            otherQuestionnaire = Visit("q-2001", new DateTime(2026, 11, 20, 12, 0, 0));
        }

        [Fact]
        public void NewQueryShowsExactlyTheAddressesOfTheCheckedQuestionnairesAndClosingEnablesTheCommand()
        {
            SetQuery(1, otherQuestionnaire);
            DlgVisitrepotQuery dialog = Open();
            Assert.False(Program.CommandQuery.Enabled);
            Assert.Equal(new[] { "q-1001", "q-1002" }, Find<CheckedComboBoxEdit>(dialog, "ccbeVisitReport").Properties.Items.Select(i => i.Value));

            // OK before any questionnaire is checked finds nothing.
            Assert.Empty(Search(dialog, NewQuery));
            Assert.Equal(visits, Search(dialog, NewQuery, "q-1001", "q-1002"));
            Assert.True(host.Host.View.QueryOn);

            dialog.Close();
            Assert.True(Program.CommandQuery.Enabled);
        }

        [Fact]
        public void ForTheAdministratorTheStateCheckAfterARunEnablesTheCommandWithItsTooltip()
        {
            Program.CommandQuery.Execute();
            // What the host does after each command ran.
            Program.CommandQuery.StateChanged(Cobra.Common.Commands.Classes.CommandStates.None, null);
            Application.OpenForms.OfType<DlgVisitrepotQuery>().Single().Close();

            Assert.True(Program.CommandQuery.Enabled);
            Assert.Equal("Adressen nach Visitreport recherchieren.", Program.CommandQuery.Tooltip);
        }

        [Theory]
        [InlineData("17.11.2026", null, new[] { 1, 2, 3 })]
        [InlineData(null, "18.11.2026", new[] { 0, 1 })]
        [InlineData("18.11.2026", "25.11.2026", new[] { 1, 2 })]
        public void DateBoundsCountOnlyContactsOfTheseDays(string from, string to, int[] expected)
        {
            DlgVisitrepotQuery dialog = Open();
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // en-GB writes the day first, where the server reads a text date month first.
                foreach (string name in new[] { "de-DE", "en-GB" })
                {
                    CultureInfo.CurrentCulture = new CultureInfo(name);
                    Assert.Equal(expected.Select(i => visits[i]), Search(dialog, NewQuery, new[] { "q-1001", "q-1002" }, Day(from), Day(to)));
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                dialog.Close();
            }
        }

        [Fact]
        public void AddSearchWithinAndRemoveChangeTheQueryAsNamed()
        {
            SetQuery(1, visits[0], visits[2]);
            DlgVisitrepotQuery dialog = Open();
            try
            {
                // q-1001 is the first two visits, q-1002 the last two.
                Assert.Equal(new[] { visits[0] }, Search(dialog, SearchWithin, "q-1001"));
                Assert.Equal(new[] { visits[0], visits[2], visits[3] }, Search(dialog, Add, "q-1002"));
                Assert.Equal(new[] { visits[2], visits[3] }, Search(dialog, Remove, "q-1001"));
            }
            finally
            {
                dialog.Close();
            }
        }

        [Fact]
        public void AFailedQuestionnaireLoadIsReportedAndTheQueryStays()
        {
            SetQuery(1);
            var shown = new List<string>();
            // The service answers 404 at this address.
            ProgramInfo.baseURL = web.SnapAddyBaseUrl + "nicht-da/";
            DlgVisitrepotQuery dialog = null;
            AnsweringForms(form => Report(form, shown), () => dialog = Open());
            dialog.Close();

            Assert.Single(shown);
            Assert.Null(SplashScreenManager.Default);
            Assert.Equal(new[] { 1 }, host.Host.View.QueriedIds());
        }

        #region Helpers

        /// <summary>A new address with one contact of the questionnaire, created at the given time.</summary>
        private static int Visit(string questionnaire, DateTime created)
        {
            int id = Convert.ToInt32(Uow.ExecuteScalar("INSERT INTO ADDRESSES (LASTNAME0) VALUES (@name); SELECT SCOPE_IDENTITY()",
                new[] { "@name" }, new object[] { questionnaire }));
            Uow.ExecuteNonQuery("INSERT INTO CONTACTS (SUPERID, TEXT1, DATECREATE) VALUES (@id, @questionnaire, @created)",
                new[] { "@id", "@questionnaire", "@created" }, new object[] { id, questionnaire, created });
            return id;
        }

        private static DateTime? Day(string text) => text == null ? (DateTime?)null : DateTime.ParseExact(text, "dd.MM.yyyy", null);

        /// <summary>Makes these IDs the grid's query, switched on.</summary>
        private void SetQuery(params int[] ids)
        {
            Uow.ExecuteNonQuery("DELETE FROM QUERY_ADDRESSES");
            foreach (int id in ids)
                host.Host.View.AddToQuery(id);
            host.Host.View.SetQuery(true);
        }

        /// <summary>"Recherche" as the ribbon runs it; the dialog with the account "Recherche" chosen.</summary>
        private static DlgVisitrepotQuery Open()
        {
            Program.CommandQuery.Execute();
            DlgVisitrepotQuery dialog = Application.OpenForms.OfType<DlgVisitrepotQuery>().Single();
            LookUpEdit accounts = Find<LookUpEdit>(dialog, "lueAccount");
            accounts.SelectedIndex = accounts.FindStringExact("Recherche");
            return dialog;
        }

        private List<int> Search(DlgVisitrepotQuery dialog, string action, params string[] questionnaires) =>
            Search(dialog, action, questionnaires, null, null);

        /// <summary>
        /// Checks exactly these questionnaires and the given bounds, presses OK and answers Query with the action.
        /// Returns the IDs the grid shows then, or null if no Query came up (the messages shown go to
        /// <paramref name="shown"/>).
        /// </summary>
        private List<int> Search(DlgVisitrepotQuery dialog, string action, string[] questionnaires, DateTime? from, DateTime? to,
            List<string> shown = null)
        {
            CheckedComboBoxEdit list = Find<CheckedComboBoxEdit>(dialog, "ccbeVisitReport");
            for (int i = 0; i < list.Properties.Items.Count; i++)
                list.PopupList.SetItemChecked(i + 1, questionnaires.Contains(list.Properties.Items[i].Value));
            Find<CheckEdit>(dialog, "ceStartDate").Checked = from.HasValue;
            if (from.HasValue)
                Find<DateEdit>(dialog, "deStartDate").DateTime = from.Value;
            Find<CheckEdit>(dialog, "ceEndDate").Checked = to.HasValue;
            if (to.HasValue)
                Find<DateEdit>(dialog, "deEndDate").DateTime = to.Value;

            bool queried = false;
            AnsweringForms(form =>
            {
                if (!(form is Query query))
                    return shown == null ? null : Report(form, shown);
                return () =>
                {
                    queried = true;
                    RadioGroup options = Find<RadioGroup>(query, "radioQuery");
                    options.SelectedIndex = options.Properties.Items.IndexOf(options.Properties.Items.Single(o => o.Description == action));
                    Click(Find<Control>(query, "btnConfirm"));
                };
            }, () => Click(Find<Control>(dialog, "BtnOk")));
            return queried ? host.Host.View.Rows.Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToInt32(r["ID"])).ToList() : null;
        }

        /// <summary>Notes and closes a message box or error dialog.</summary>
        private static Action Report(Form form, List<string> shown)
        {
            if (form is DlgError error)
            {
                return () =>
                {
                    shown.Add(error.Controls.Find("richTxtError", true).Single().Text);
                    error.Close();
                };
            }
            if (form.GetType().Name == "MessageForm")
            {
                return () =>
                {
                    shown.Add(form.Controls["text"].Text);
                    Click(form.Controls.OfType<SimpleButton>().First());
                };
            }
            return null;
        }

        #endregion
    }
}
