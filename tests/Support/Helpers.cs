// Test support: small helpers shared by the tests that drive the add-ins' forms on the host's services.
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows.Forms;
using Cobra.Common;
using Cobra.Common.UnitOfWorkManagement;
using DevExpress.XtraEditors;

namespace Tests.Support
{
    /// <summary>
    /// The address database and a form's controls as a user reaches them; used with <c>using static</c>.
    /// </summary>
    public static class Helpers
    {
        public static CobraUnitOfWork Uow => CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;

        /// <summary>The AP_FIELDINFOS ID of a field, as the settings store it.</summary>
        public static int FieldId(string table, string field) =>
            Convert.ToInt32(Uow.ExecuteScalar("SELECT FI.ID FROM AP_FIELDINFOS FI JOIN AP_TABLES T ON FI.TABLE_ID = T.ID " +
                $"WHERE T.LOGICAL_NAME = '{table}' AND FI.LOGICAL_NAME = '{field}'"));

        /// <summary>
        /// The connections to the SQL Server stand-in on this port that are still held, e.g. by a data reader never
        /// closed; the pool's idle ones are closed first.
        /// </summary>
        public static int HeldConnections(int port)
        {
            SqlConnection.ClearAllPools();
            return IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections()
                .Count(c => c.RemoteEndPoint.Port == port && c.State == TcpState.Established);
        }

        public static T Find<T>(Control root, string name) where T : Control =>
            (T)root.Controls.Find(name, true).Single();

        /// <summary>Raises the control's Click as a mouse click does.</summary>
        public static void Click(Control control) =>
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });

        /// <summary>Checks the entry with this text in the drop-down list.</summary>
        public static void Check(CheckedComboBoxEdit edit, string text) =>
            edit.PopupList.SetItemChecked(edit.PopupList.Items.IndexOf(text), true);

        /// <summary>
        /// Runs <paramref name="run"/> while a timer answers the forms that come up: a visible form for which
        /// <paramref name="answer"/> gives an action gets it once. It runs after the tick returns, since Mono's
        /// timer does not tick again while a tick handler waits in a modal dialog.
        /// </summary>
        public static void AnsweringForms(Func<Form, Action> answer, Action run)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Tag == null).ToList())
                {
                    Action action = answer(form);
                    if (action == null)
                        continue;
                    form.Tag = "answered";
                    form.BeginInvoke(action);
                }
            };
            timer.Start();
            try
            {
                run();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
        }
    }
}
