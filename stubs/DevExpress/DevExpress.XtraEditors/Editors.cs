// Stand-in for DevExpress.XtraEditors: forms, buttons, labels and editors, each built on the WinForms control it resembles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum Alignment
    {
        Default,
        Near,
        Center,
        Far
    }

    public enum ImageAlignToText
    {
        None,
        LeftCenter,
        TopCenter
    }

    public enum ImageLocation
    {
        Default,
        TopCenter
    }

    public enum LabelAutoSizeMode
    {
        Default,
        None,
        Horizontal,
        Vertical
    }

    public class XtraForm : Form
    {
        public XtraForm()
        {
            IconOptions = new FormIconOptions(this);
        }

        public FormIconOptions IconOptions { get; }

        /// <summary>
        /// Mono's Form has no DeviceDpi (a .NET 4.7 member); forms that scale by it read the screen's DPI here.
        /// </summary>
        public new int DeviceDpi
        {
            get
            {
                using (Graphics graphics = CreateGraphics())
                    return (int)graphics.DpiX;
            }
        }
    }

    public class FormIconOptions
    {
        private readonly Form owner;

        internal FormIconOptions(Form owner)
        {
            this.owner = owner;
        }

        public Icon Icon
        {
            get { return owner.Icon; }
            set { owner.Icon = value; }
        }

        /// <summary>
        /// The image is only stored here, so setting it does not change the form's icon. In
        /// DevExpress, IconOptions.Image is shown as the form's icon.
        /// </summary>
        public Image Image { get; set; }

        public bool ShowIcon
        {
            get { return owner.ShowIcon; }
            set { owner.ShowIcon = value; }
        }
    }

    public class SimpleButtonImageOptions : ImageOptions
    {
        public ImageAlignToText ImageToTextAlignment { get; set; }

        public int ImageToTextIndent { get; set; }

        public ImageLocation Location { get; set; }
    }

    public class SimpleButton : Button
    {
        private bool allowFocus = true;

        public SimpleButton()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) =>
            {
                if (!Appearance.BackColor.IsEmpty)
                {
                    BackColor = Appearance.BackColor;
                }
                if (Appearance.Font != null)
                {
                    Font = Appearance.Font;
                }
            };
            ImageOptions = new SimpleButtonImageOptions();
            ImageOptions.Changed += (s, e) =>
            {
                Image = ImageOptions.Image;
                // The image always goes before the text, because ImageToTextAlignment,
                // ImageToTextIndent and Location are stored but never read here. DevExpress places
                // the image by them; for example, TopCenter puts it above the text.
                TextImageRelation = TextImageRelation.ImageBeforeText;
            };
        }

        public AppearanceObject Appearance { get; }

        /// <summary>
        /// AppearanceHovered and AppearancePressed are kept but never applied in this stub.
        /// DevExpress paints the button with them while the pointer is over it or while it is
        /// pressed.
        /// </summary>
        public AppearanceObject AppearanceHovered { get; } = new AppearanceObject();

        public AppearanceObject AppearancePressed { get; } = new AppearanceObject();

        public SimpleButtonImageOptions ImageOptions { get; }

        /// <summary>
        /// BorderStyle is only stored, so NoBorder leaves the WinForms button border in place. In
        /// DevExpress, NoBorder draws the button without a border.
        /// </summary>
        public BorderStyles BorderStyle { get; set; }

        /// <summary>
        /// The tooltip text is stored but never shown here, and the same holds for the ToolTip of
        /// the other editors in this file. DevExpress shows it when the pointer rests on the
        /// control.
        /// </summary>
        public string ToolTip { get; set; }

        /// <summary>
        /// False keeps the button out of the tab order, so clicking it leaves the focus where it is.
        /// </summary>
        public bool AllowFocus
        {
            get { return allowFocus; }
            set
            {
                allowFocus = value;
                TabStop = value;
                SetStyle(ControlStyles.Selectable, value);
            }
        }
    }

    public class LabelControl : Label
    {
        private LabelAutoSizeMode autoSizeMode;

        public LabelControl()
        {
            AutoSize = true;
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => ApplyAppearance();
            ImageOptions = new ImageOptions();
            ImageOptions.Changed += (s, e) => Image = ImageOptions.Image;
        }

        public AppearanceObject Appearance { get; }

        public ImageOptions ImageOptions { get; }

        public string ToolTip { get; set; }

        /// <summary>
        /// Default and Horizontal size the label to its text; None and Vertical keep the set size
        /// (the text wraps inside it).
        /// </summary>
        public LabelAutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set
            {
                autoSizeMode = value;
                AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal;
            }
        }

        private void ApplyAppearance()
        {
            if (Appearance.Font != null)
            {
                Font = Appearance.Font;
            }
            if (!Appearance.BackColor.IsEmpty)
            {
                BackColor = Appearance.BackColor;
            }
            int column = Appearance.TextOptions.HAlignment == HorzAlignment.Center ? 1 : Appearance.TextOptions.HAlignment == HorzAlignment.Far ? 2 : 0;
            int row = Appearance.TextOptions.VAlignment == VertAlignment.Center ? 1 : Appearance.TextOptions.VAlignment == VertAlignment.Bottom ? 2 : 0;
            TextAlign = (ContentAlignment)(1 << (row * 4 + column));
        }
    }

    public class HyperlinkLabelControl : LabelControl
    {
        /// <summary>
        /// Only the blue colour is imitated. Unlike the DevExpress control, this label has no
        /// HyperlinkClick event, so clicking it does nothing beyond a plain label click.
        /// </summary>
        public HyperlinkLabelControl()
        {
            ForeColor = Color.Blue;
        }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public PanelControl()
        {
            BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// A thin line across the control, drawn at the middle.
    /// </summary>
    public class SeparatorControl : Control, ISupportInitialize
    {
        public SeparatorControl()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// LineAlignment is stored but ignored, and the line is always drawn through the middle. In
        /// DevExpress, Near and Far move the line toward one edge.
        /// </summary>
        public Alignment LineAlignment { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int y = ClientSize.Height / 2;
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, y, ClientSize.Width, y);
        }
    }

    /// <summary>
    /// Text editor on a TextBox. EditValue is the value, Text shows it; typing sets EditValue to the
    /// text. EditValueChanged is raised whenever the value changes, by code or by the user.
    /// </summary>
    public class TextEdit : TextBox
    {
        private readonly RepositoryItemTextEdit properties;
        private object editValue;
        private bool syncing;

        public TextEdit()
        {
            properties = CreateProperties();
            properties.Changed += (s, e) => OnPropertiesChanged();
        }

        public event EventHandler EditValueChanged;

        public RepositoryItemTextEdit Properties
        {
            get { return properties; }
        }

        public object EditValue
        {
            get { return editValue; }
            set { SetEditValue(value, true); }
        }

        public string ToolTip { get; set; }

        public ToolTipIconType ToolTipIconType { get; set; }

        protected virtual RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemTextEdit();
        }

        protected virtual void OnPropertiesChanged()
        {
            ReadOnly = properties.ReadOnly;
            var alignment = properties.Appearance.TextOptions.HAlignment;
            TextAlign = alignment == HorzAlignment.Center ? HorizontalAlignment.Center : alignment == HorzAlignment.Far ? HorizontalAlignment.Right : HorizontalAlignment.Left;
        }

        /// <summary>
        /// The text shown for a value.
        /// </summary>
        protected virtual string FormatEditValue(object value)
        {
            return value == null ? "" : Convert.ToString(value);
        }

        protected void SetEditValue(object value, bool updateText)
        {
            if (Equals(editValue, value))
            {
                return;
            }
            editValue = value;
            if (updateText)
            {
                RefreshText();
            }
            OnEditValueChanged(EventArgs.Empty);
        }

        protected void RefreshText()
        {
            syncing = true;
            try
            {
                Text = FormatEditValue(editValue);
            }
            finally
            {
                syncing = false;
            }
        }

        protected virtual void OnEditValueChanged(EventArgs e)
        {
            EditValueChanged?.Invoke(this, e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (!syncing)
            {
                SetEditValue(Text, false);
            }
        }
    }

    /// <summary>
    /// Text editor with the Properties.Buttons shown as small buttons at its right end; pressing
    /// one raises ButtonClick with that button.
    /// </summary>
    public class ButtonEdit : TextEdit
    {
        public event ButtonPressedEventHandler ButtonClick;

        public new RepositoryItemButtonEdit Properties
        {
            get { return (RepositoryItemButtonEdit)base.Properties; }
        }

        protected override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemButtonEdit(false);
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            // DisableTextEditor and HideTextEditor both just make the text read-only here. In
            // DevExpress, HideTextEditor hides the text box, so only the buttons remain visible.
            if (Properties.TextEditStyle != TextEditStyles.Standard)
            {
                ReadOnly = true;
            }
            EditorButtonRenderer.Render(this, Properties.Buttons, false, OnButtonPressed);
        }

        protected virtual void OnButtonPressed(EditorButton button)
        {
            ButtonClick?.Invoke(this, new ButtonPressedEventArgs(button));
            Properties.RaiseButtonClick(this, button);
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Multiline = true;
            AcceptsReturn = true;
            ScrollBars = ScrollBars.Vertical;
        }
    }

    /// <summary>
    /// Check box whose EditValue is its Checked state; Properties.Caption is its Text.
    /// </summary>
    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            Properties = new RepositoryItemCheckEdit(this);
        }

        public event EventHandler EditValueChanged;

        public RepositoryItemCheckEdit Properties { get; }

        public object EditValue
        {
            get { return Checked; }
            set { Checked = value != null && value != DBNull.Value && Convert.ToBoolean(value); }
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            EditValueChanged?.Invoke(this, e);
        }
    }

    /// <summary>
    /// Common part of the editors built on a ComboBox: EditValue with EditValueChanged, and the
    /// editor buttons other than the drop-down one (the ComboBox has its own arrow) shown at the
    /// right end. Button indexes follow Properties.Buttons.
    /// </summary>
    public abstract class ComboBoxEditBase : ComboBox
    {
        private object editValue;
        private bool syncing;
        private bool quiet;

        protected ComboBoxEditBase()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public event EventHandler EditValueChanged;

        public event ButtonPressedEventHandler ButtonClick;

        public object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value))
                {
                    return;
                }
                editValue = value;
                SelectEditValue();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected abstract RepositoryItemButtonEdit ButtonProperties { get; }

        /// <summary>
        /// The value an item of the list stands for.
        /// </summary>
        protected virtual object GetItemValue(object item)
        {
            return item;
        }

        protected void RenderButtons()
        {
            EditorButtonRenderer.Render(this, ButtonProperties.Buttons, true, button =>
            {
                ButtonClick?.Invoke(this, new ButtonPressedEventArgs(button));
                ButtonProperties.RaiseButtonClick(this, button);
            });
        }

        /// <summary>
        /// Runs a change of the list, then selects the item of the current value again.
        /// SelectedIndexChanged is raised once afterwards, and only if the selection moved.
        /// </summary>
        protected void UpdateList(Action change)
        {
            int oldIndex = SelectedIndex;
            quiet = true;
            try
            {
                BeginUpdate();
                change();
                EndUpdate();
                SelectEditValue();
            }
            finally
            {
                quiet = false;
            }
            if (SelectedIndex != oldIndex)
            {
                base.OnSelectedIndexChanged(EventArgs.Empty);
            }
        }

        private void SelectEditValue()
        {
            int index = -1;
            for (int i = 0; i < Items.Count; i++)
            {
                if (Equals(GetItemValue(Items[i]), editValue))
                {
                    index = i;
                    break;
                }
            }
            bool wasSyncing = syncing;
            syncing = true;
            try
            {
                if (SelectedIndex != index)
                {
                    SelectedIndex = index;
                }
                if (index < 0 && DropDownStyle == ComboBoxStyle.DropDown)
                {
                    Text = editValue == null ? "" : Convert.ToString(editValue);
                }
            }
            finally
            {
                syncing = wasSyncing;
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (quiet)
            {
                return;
            }
            if (!syncing && SelectedIndex >= 0)
            {
                SetValueFromUser(GetItemValue(Items[SelectedIndex]));
            }
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (!syncing && !quiet && DropDownStyle == ComboBoxStyle.DropDown && SelectedIndex < 0)
            {
                SetValueFromUser(Text);
            }
        }

        private void SetValueFromUser(object value)
        {
            if (Equals(editValue, value))
            {
                return;
            }
            editValue = value;
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Combo box over Properties.Items; EditValue is the chosen item (or the typed text when the
    /// text editor is enabled).
    /// </summary>
    public class ComboBoxEdit : ComboBoxEditBase
    {
        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox();
            Properties.Changed += (s, e) => ApplyProperties();
        }

        public RepositoryItemComboBox Properties { get; }

        protected override RepositoryItemButtonEdit ButtonProperties
        {
            get { return Properties; }
        }

        private void ApplyProperties()
        {
            DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            MaxDropDownItems = Math.Max(1, Math.Min(100, Properties.DropDownRows));
            if (!Items.Cast<object>().SequenceEqual(Properties.Items))
            {
                UpdateList(() =>
                {
                    Items.Clear();
                    Items.AddRange(Properties.Items.ToArray());
                });
            }
            RenderButtons();
        }
    }

    /// <summary>
    /// Drop-down list over the rows of Properties.DataSource. The list shows DisplayMember;
    /// EditValue is the row's ValueMember, or the row itself when ValueMember is empty.
    /// </summary>
    public class LookUpEdit : ComboBoxEditBase
    {
        private object boundSource;
        private string boundDisplay;
        private string boundValue;

        public LookUpEdit()
        {
            Properties = new RepositoryItemLookUpEdit();
            Properties.Changed += (s, e) => ApplyProperties();
        }

        public RepositoryItemLookUpEdit Properties { get; }

        protected override RepositoryItemButtonEdit ButtonProperties
        {
            get { return Properties; }
        }

        protected override object GetItemValue(object item)
        {
            return ((ListItem)item).Value;
        }

        private void ApplyProperties()
        {
            if (!ReferenceEquals(boundSource, Properties.DataSource) || boundDisplay != Properties.DisplayMember || boundValue != Properties.ValueMember)
            {
                boundSource = Properties.DataSource;
                boundDisplay = Properties.DisplayMember;
                boundValue = Properties.ValueMember;
                UpdateList(() =>
                {
                    Items.Clear();
                    foreach (var row in DataHelper.GetRows(boundSource))
                    {
                        // Each row becomes one text entry that shows DisplayMember. The DevExpress
                        // lookup popup instead shows a table with one column per lookup column.
                        Items.Add(new ListItem(DataHelper.GetValue(row, boundValue), Convert.ToString(DataHelper.GetValue(row, boundDisplay))));
                    }
                });
            }
            RenderButtons();
        }

        private sealed class ListItem
        {
            public ListItem(object value, string text)
            {
                Value = value;
                Text = text;
            }

            public object Value { get; }

            public string Text { get; }

            public override string ToString()
            {
                return Text;
            }
        }
    }

    /// <summary>
    /// Read-only text with a drop-down list of check boxes: entry 0 of the list checks or unchecks
    /// all, entry i + 1 is Properties.Items[i]. The items come from DataSource (ValueMember gives
    /// each value, DisplayMember its text). A check in the list raises ItemCheck with the list
    /// index and the new state while the item still holds its old state, then stores the state and
    /// raises EditValueChanged. EditValue is the checked values joined by ", ".
    /// </summary>
    public class CheckedComboBoxEdit : ButtonEdit
    {
        /// <summary>
        /// This is a fixed German caption. DevExpress takes the text of the select-all entry from
        /// its localizer, which gives "(Select All)" unless the application is localized.
        /// </summary>
        private const string SelectAllText = "(Alle auswählen)";
        private readonly ToolStripDropDown popup;
        private object boundSource;
        private string boundDisplay;
        private string boundValue;
        private bool updatingList;

        public CheckedComboBoxEdit()
        {
            ReadOnly = true;
            PopupList = new CheckedListBox { CheckOnClick = true, IntegralHeight = false, BorderStyle = System.Windows.Forms.BorderStyle.None };
            PopupList.ItemCheck += PopupListItemCheck;
            popup = new ToolStripDropDown { Padding = Padding.Empty };
            popup.Items.Add(new ToolStripControlHost(PopupList) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false });
            RefreshList();
        }

        public event EventHandler<Controls.ItemCheckEventArgs> ItemCheck;

        public new RepositoryItemCheckedComboBoxEdit Properties
        {
            get { return (RepositoryItemCheckedComboBoxEdit)base.Properties; }
        }

        /// <summary>
        /// The list shown in the drop-down; checking its entries is what the user does.
        /// </summary>
        public CheckedListBox PopupList { get; }

        public void ShowPopup()
        {
            var host = (ToolStripControlHost)popup.Items[0];
            host.Size = new Size(Math.Max(Width, 120), Math.Min(200, (PopupList.Items.Count + 1) * PopupList.ItemHeight + 4));
            popup.Show(this, new Point(0, Height));
        }

        protected override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemCheckedComboBoxEdit();
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            ReadOnly = true;
            if (!ReferenceEquals(boundSource, Properties.DataSource) || boundDisplay != Properties.DisplayMember || boundValue != Properties.ValueMember)
            {
                boundSource = Properties.DataSource;
                boundDisplay = Properties.DisplayMember;
                boundValue = Properties.ValueMember;
                updatingList = true;
                Properties.Items.Clear();
                foreach (var row in DataHelper.GetRows(boundSource))
                {
                    Properties.Items.Add(new CheckedListBoxItem(DataHelper.GetValue(row, boundValue), Convert.ToString(DataHelper.GetValue(row, boundDisplay))));
                }
                updatingList = false;
            }
            if (!updatingList)
            {
                RefreshList();
            }
        }

        protected override void OnButtonPressed(EditorButton button)
        {
            if (button.Kind == ButtonPredefines.Combo)
            {
                ShowPopup();
            }
            base.OnButtonPressed(button);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ShowPopup();
        }

        protected override string FormatEditValue(object value)
        {
            return string.Join(", ", Properties.Items.Where(i => i.CheckState == CheckState.Checked).Select(i => i.Description));
        }

        private void RefreshList()
        {
            updatingList = true;
            PopupList.BeginUpdate();
            PopupList.Items.Clear();
            PopupList.Items.Add(SelectAllText, Properties.Items.Count > 0 && Properties.Items.All(i => i.CheckState == CheckState.Checked));
            foreach (var item in Properties.Items)
            {
                PopupList.Items.Add(item.Description, item.CheckState);
            }
            PopupList.EndUpdate();
            updatingList = false;
            UpdateEditValue();
        }

        private void PopupListItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            if (updatingList)
            {
                return;
            }
            ItemCheck?.Invoke(this, new Controls.ItemCheckEventArgs(e.Index, e.NewValue));
            updatingList = true;
            if (e.Index == 0)
            {
                for (int i = 0; i < Properties.Items.Count; i++)
                {
                    Properties.Items[i].CheckState = e.NewValue;
                    PopupList.SetItemCheckState(i + 1, e.NewValue);
                }
            }
            else
            {
                Properties.Items[e.Index - 1].CheckState = e.NewValue;
                bool all = Properties.Items.All(i => i.CheckState == CheckState.Checked);
                PopupList.SetItemCheckState(0, all ? CheckState.Checked : CheckState.Unchecked);
            }
            updatingList = false;
            UpdateEditValue();
        }

        private void UpdateEditValue()
        {
            var values = Properties.Items.GetCheckedValues();
            SetEditValue(values.Count == 0 ? null : string.Join(", ", values), false);
            RefreshText();
        }
    }

    /// <summary>
    /// Date editor on a DateTimePicker. EditValue is null (shown empty) or a DateTime; DateTime
    /// reads DateTime.MinValue while it is null. Properties.MinValue limits what can be picked.
    /// </summary>
    public class DateEdit : DateTimePicker
    {
        private object editValue;
        private bool syncing;

        public DateEdit()
        {
            Properties = new RepositoryItemDateEdit();
            Properties.Changed += (s, e) => ApplyMinValue();
            Format = DateTimePickerFormat.Custom;
            CustomFormat = " ";
        }

        public event EventHandler EditValueChanged;

        public RepositoryItemDateEdit Properties { get; }

        public object EditValue
        {
            get { return editValue; }
            set
            {
                if (value == DBNull.Value)
                {
                    value = null;
                }
                if (Equals(editValue, value))
                {
                    return;
                }
                editValue = value;
                ShowEditValue();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public DateTime DateTime
        {
            get { return editValue is DateTime date ? date : DateTime.MinValue; }
            set { EditValue = value; }
        }

        private void ShowEditValue()
        {
            syncing = true;
            try
            {
                if (editValue is DateTime date)
                {
                    Format = DateTimePickerFormat.Short;
                    Value = date < MinDate ? MinDate : date > MaxDate ? MaxDate : date;
                }
                else
                {
                    Format = DateTimePickerFormat.Custom;
                    CustomFormat = " ";
                }
            }
            finally
            {
                syncing = false;
            }
        }

        private void ApplyMinValue()
        {
            syncing = true;
            try
            {
                MinDate = Properties.MinValue < DateTimePicker.MinimumDateTime ? DateTimePicker.MinimumDateTime : Properties.MinValue;
            }
            finally
            {
                syncing = false;
            }
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            base.OnValueChanged(eventargs);
            if (!syncing)
            {
                EditValue = Value;
            }
        }

        protected override void OnCloseUp(EventArgs eventargs)
        {
            base.OnCloseUp(eventargs);
            // Picking the date the empty editor already pointed at changes no Value.
            if (editValue == null)
            {
                EditValue = Value;
            }
        }
    }

    /// <summary>
    /// One radio button per Properties.Items entry, stacked; SelectedIndex is the checked one.
    /// </summary>
    public class RadioGroup : Panel
    {
        private int selectedIndex = -1;
        private bool syncing;

        public RadioGroup()
        {
            Properties = new RepositoryItemRadioGroup();
            Properties.Changed += (s, e) => BuildButtons();
        }

        public event EventHandler SelectedIndexChanged;

        public RepositoryItemRadioGroup Properties { get; }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex == value)
                {
                    return;
                }
                selectedIndex = value;
                CheckSelected();
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void BuildButtons()
        {
            var items = Properties.Items;
            if (Controls.Count == items.Count && Controls.Cast<Control>().Select(c => c.Tag).SequenceEqual(items))
            {
                return;
            }
            SuspendLayout();
            foreach (var old in Controls.Cast<Control>().ToList())
            {
                Controls.Remove(old);
                old.Dispose();
            }
            int height = items.Count == 0 ? 0 : Math.Max(20, ClientSize.Height / items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                int index = i;
                var button = new RadioButton
                {
                    Text = items[i].Description,
                    Tag = items[i],
                    AutoCheck = false,
                    Location = new Point(4, i * height),
                    Size = new Size(Math.Max(20, ClientSize.Width - 8), height),
                    Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
                };
                button.Click += (s, e) => SelectedIndex = index;
                Controls.Add(button);
            }
            ResumeLayout();
            CheckSelected();
        }

        private void CheckSelected()
        {
            if (syncing)
            {
                return;
            }
            syncing = true;
            for (int i = 0; i < Controls.Count; i++)
            {
                ((RadioButton)Controls[i]).Checked = i == selectedIndex;
            }
            syncing = false;
        }
    }

    public class ListBoxControl : ListBox, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// Picture box whose EditValue is the shown Image (or the bytes of one).
    /// </summary>
    public class PictureEdit : PictureBox
    {
        private object editValue;

        public PictureEdit()
        {
            Properties = new RepositoryItemPictureEdit();
            Properties.Changed += (s, e) => ApplySizeMode();
        }

        public RepositoryItemPictureEdit Properties { get; }

        public object EditValue
        {
            get { return editValue; }
            set
            {
                editValue = value;
                if (value is byte[] bytes)
                {
                    base.Image = bytes.Length == 0 ? null : System.Drawing.Image.FromStream(new MemoryStream(bytes));
                }
                else
                {
                    base.Image = value as Image;
                }
            }
        }

        public new Image Image
        {
            get { return base.Image; }
            set { EditValue = value; }
        }

        private void ApplySizeMode()
        {
            switch (Properties.SizeMode)
            {
                case PictureSizeMode.Stretch:
                    SizeMode = PictureBoxSizeMode.StretchImage;
                    break;
                case PictureSizeMode.Zoom:
                case PictureSizeMode.Squeeze:
                    SizeMode = PictureBoxSizeMode.Zoom;
                    break;
                default:
                    SizeMode = PictureBoxSizeMode.Normal;
                    break;
            }
        }
    }

    public class ProgressBarControl : ProgressBar
    {
        public ProgressBarControl()
        {
            Properties = new RepositoryItemProgressBar();
            Properties.Changed += (s, e) => Step = Properties.Step;
        }

        public RepositoryItemProgressBar Properties { get; }

        /// <summary>
        /// The bar's value, kept within Minimum..Maximum.
        /// </summary>
        public int Position
        {
            get { return Value; }
            set { Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }
    }

    /// <summary>
    /// Reads rows and member values from the data sources the editors and the grid are bound to.
    /// </summary>
    internal static class DataHelper
    {
        public static IEnumerable<object> GetRows(object dataSource)
        {
            if (dataSource is IListSource listSource)
            {
                dataSource = listSource.GetList();
            }
            if (dataSource is IEnumerable rows && !(dataSource is string))
            {
                return rows.Cast<object>().ToList();
            }
            return new object[0];
        }

        /// <summary>
        /// The value of a member path such as "Name" or "AdUser.Name"; the row itself for an empty
        /// path, null when a member is missing.
        /// </summary>
        public static object GetValue(object row, string member)
        {
            if (string.IsNullOrEmpty(member))
            {
                return row;
            }
            object current = row;
            foreach (var part in member.Split('.'))
            {
                if (current == null)
                {
                    return null;
                }
                var property = TypeDescriptor.GetProperties(current).Find(part, true);
                if (property == null)
                {
                    return null;
                }
                current = property.GetValue(current);
            }
            return current;
        }
    }

    /// <summary>
    /// Shows editor buttons as small buttons docked at the right end of a host control, in
    /// collection order; Tag holds the EditorButton.
    /// </summary>
    internal static class EditorButtonRenderer
    {
        public static void Render(Control host, EditorButtonCollection buttons, bool skipDropDown, Action<EditorButton> pressed)
        {
            var shown = host.Controls.OfType<Button>().Where(b => b.Tag is EditorButton).ToList();
            var wanted = buttons.Where(b => !(skipDropDown && b.Kind == ButtonPredefines.Combo)).ToList();
            if (shown.Select(b => b.Tag).SequenceEqual(wanted) && shown.All(b => b.Image == ((EditorButton)b.Tag).Image))
            {
                return;
            }
            foreach (var old in shown)
            {
                host.Controls.Remove(old);
                old.Dispose();
            }
            foreach (var editorButton in wanted)
            {
                var button = new Button
                {
                    Tag = editorButton,
                    Name = "editorButton" + editorButton.Index,
                    Text = editorButton.Image == null ? editorButton.DisplayText : "",
                    Image = editorButton.Image,
                    Width = 20,
                    Dock = DockStyle.Right,
                    TabStop = false,
                    Cursor = Cursors.Default
                };
                button.Click += (s, e) => pressed(editorButton);
                host.Controls.Add(button);
            }
        }
    }
}
