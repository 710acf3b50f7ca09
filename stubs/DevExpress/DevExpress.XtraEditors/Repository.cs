// Stand-in for DevExpress.XtraEditors.Repository: the settings objects behind each editor's Properties and grid column editors.
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Settings of an editor. The owning control listens to Changed and applies them; between
    /// BeginInit and EndInit the notifications wait until EndInit.
    /// </summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private int initLevel;
        private bool readOnly;

        public RepositoryItem()
        {
            Appearance = new AppearanceObject();
        }

        internal event EventHandler Changed;

        public AppearanceObject Appearance { get; }

        /// <summary>
        /// Unlike ReadOnly, setting BorderStyle raises no Changed here, so an owning control is not
        /// told of it; DevExpress notifies the owner when any editor property changes.
        /// </summary>
        public BorderStyles BorderStyle { get; set; }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; OnChanged(); }
        }

        public void BeginInit()
        {
            initLevel++;
        }

        public void EndInit()
        {
            if (initLevel > 0)
            {
                initLevel--;
            }
            OnChanged();
        }

        protected void OnChanged()
        {
            if (initLevel == 0)
            {
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        internal void OnChanged(object sender, EventArgs e)
        {
            OnChanged();
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public MaskProperties Mask { get; } = new MaskProperties();
    }

    /// <summary>
    /// A text editor with buttons. Created on its own (as a grid column editor) it has one
    /// ellipsis button; the Properties of an editor control start empty and get theirs from the
    /// designer code.
    /// </summary>
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles textEditStyle;

        public RepositoryItemButtonEdit()
            : this(true)
        {
        }

        internal RepositoryItemButtonEdit(bool addDefaultButton)
        {
            Buttons = new EditorButtonCollection();
            if (addDefaultButton)
            {
                Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
            }
            Buttons.Changed += OnChanged;
        }

        public event ButtonPressedEventHandler ButtonClick;

        public EditorButtonCollection Buttons { get; }

        public TextEditStyles TextEditStyle
        {
            get { return textEditStyle; }
            set { textEditStyle = value; OnChanged(); }
        }

        /// <summary>
        /// Presses one of the buttons: raises ButtonClick as a mouse click on it does.
        /// </summary>
        public void PerformClick(EditorButton button)
        {
            RaiseButtonClick(this, button);
        }

        internal void RaiseButtonClick(object sender, EditorButton button)
        {
            ButtonClick?.Invoke(sender, new ButtonPressedEventArgs(button));
        }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        private int dropDownRows = 7;

        public RepositoryItemComboBox()
            : base(false)
        {
            Items.Changed += OnChanged;
        }

        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();

        public int DropDownRows
        {
            get { return dropDownRows; }
            set { dropDownRows = value; OnChanged(); }
        }

        public DefaultBoolean AllowNullInput { get; set; }
    }

    /// <summary>
    /// Common part of the lookup editors: rows come from DataSource, ValueMember gives the edit
    /// value (the row itself when empty) and DisplayMember the shown text.
    /// </summary>
    public class RepositoryItemLookUpEditBase : RepositoryItemButtonEdit
    {
        private object dataSource;
        private string displayMember = "";
        private string valueMember = "";

        internal RepositoryItemLookUpEditBase()
            : base(false)
        {
        }

        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; OnChanged(); }
        }

        public string DisplayMember
        {
            get { return displayMember; }
            set { displayMember = value ?? ""; OnChanged(); }
        }

        public string ValueMember
        {
            get { return valueMember; }
            set { valueMember = value ?? ""; OnChanged(); }
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
    }

    public class RepositoryItemGridLookUpEdit : RepositoryItemLookUpEditBase
    {
    }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemLookUpEditBase
    {
        public RepositoryItemCheckedComboBoxEdit()
        {
            Items.Changed += OnChanged;
        }

        public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        private DateTime minValue = DateTime.MinValue;

        public RepositoryItemDateEdit()
            : base(false)
        {
        }

        public RepositoryItemButtonEdit CalendarTimeProperties { get; } = new RepositoryItemButtonEdit(false);

        public DateTime MinValue
        {
            get { return minValue; }
            set { minValue = value; OnChanged(); }
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private readonly CheckEdit owner;

        /// <summary>
        /// In this stub only a CheckEdit can create this item, and Caption reads and writes that
        /// control's Text. DevExpress has a public parameterless constructor, so a
        /// RepositoryItemCheckEdit can also stand alone as a grid column editor.
        /// </summary>
        internal RepositoryItemCheckEdit(CheckEdit owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// The text beside the box; the same as the control's Text.
        /// </summary>
        public string Caption
        {
            get { return owner.Text; }
            set { owner.Text = value; }
        }

        public HorzAlignment GlyphAlignment { get; set; }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        private PictureSizeMode sizeMode;

        public PictureSizeMode SizeMode
        {
            get { return sizeMode; }
            set { sizeMode = value; OnChanged(); }
        }

        public ContentAlignment PictureAlignment { get; set; } = ContentAlignment.MiddleCenter;

        public double ZoomPercent { get; set; } = 100.0;

        public Size SvgImageSize { get; set; }

        public CameraMenuItemVisibility ShowCameraMenuItem { get; set; }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        private int step = 10;

        public int Step
        {
            get { return step; }
            set { step = value; OnChanged(); }
        }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RepositoryItemRadioGroup()
        {
            Items.Changed += OnChanged;
        }

        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();

        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
    }
}
