/*
 * Builds a fixed dialog of three labelled lookups stacked 30 pixels apart, with OK and Cancel
 * buttons. It then binds every lookup to the field list of the ADDRESSES table, so users see
 * display names while the lookup stores logical names. Callers read the three public lookups after
 * the dialog returns OK.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using SelreNex.staticFunctions;

namespace SelreNex.CL_Newsletter
{
    /// <summary>
    /// Lets the user choose the three ADDRESSES e-mail fields that getCobraID searches, in order.
    /// Each lookup's EditValue is the chosen field's logical name.
    /// </summary>
    public class CL_Newsletter_DialogAttributes : XtraForm
    {
        public LookUpEdit LUE_Email1;
        public LookUpEdit LUE_Email2;
        public LookUpEdit LUE_Email3;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;

        public CL_Newsletter_DialogAttributes()
        {
            InitializeComponent();
            // This runs after InitializeComponent because the three fields stay null until
            // AddLookUp creates them. Each lookup gets its own call to the field list.
            foreach (LookUpEdit lookUp in new[] { LUE_Email1, LUE_Email2, LUE_Email3 })
            {
                lookUp.Properties.DataSource = Functions.GetFieldListByLogicalTableName("ADDRESSES");
                lookUp.Properties.DisplayMember = "DisplayName";
                lookUp.Properties.ValueMember = "LogicalName";
                lookUp.Properties.Columns.Add(new LookUpColumnInfo("DisplayName", "Feld"));
            }
        }

        /// <summary>
        /// Puts the label at x=14 and the editor at x=110 on the same row. The label sits 3 pixels
        /// lower so its text lines up with the editor's text.
        /// </summary>
        private LookUpEdit AddLookUp(string caption, int top)
        {
            Controls.Add(new LabelControl { Text = caption, Location = new Point(14, top + 3), Size = new Size(90, 18) });
            LookUpEdit lookUp = new LookUpEdit { Location = new Point(110, top), Size = new Size(220, 22) };
            Controls.Add(lookUp);
            return lookUp;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.LUE_Email1 = AddLookUp("E-Mail 1", 14);
            this.LUE_Email2 = AddLookUp("E-Mail 2", 44);
            this.LUE_Email3 = AddLookUp("E-Mail 3", 74);
            this.btnOK = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(144, 112), Size = new Size(90, 26) };
            this.btnCancel = new SimpleButton { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(240, 112), Size = new Size(90, 26) };
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(344, 150);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "E-Mail-Felder";
            this.ResumeLayout(false);
        }
    }
}
