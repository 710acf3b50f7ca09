// Stand-in for DevExpress.XtraEditors.Controls and .Mask: editor buttons, list items, event args and enums.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        Default,
        NoBorder
    }

    /// <summary>
    /// Only four kinds are defined here. The DevExpress enum also has kinds such as Close, Delete,
    /// Search and Clear.
    /// </summary>
    public enum ButtonPredefines
    {
        Ellipsis,
        Combo,
        Glyph,
        Plus
    }

    public enum CameraMenuItemVisibility
    {
        Auto,
        Never
    }

    public enum PictureSizeMode
    {
        Clip,
        Stretch,
        Zoom,
        Squeeze
    }

    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor,
        HideTextEditor
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button)
        {
            Button = button;
        }

        public EditorButton Button { get; }
    }

    public class ItemCheckEventArgs : EventArgs
    {
        public ItemCheckEventArgs(int index, CheckState state)
        {
            Index = index;
            State = state;
        }

        public int Index { get; }

        public CheckState State { get; }
    }

    /// <summary>
    /// A button beside an editor's text. Index is its place in the owning collection.
    /// </summary>
    public class EditorButton
    {
        private ButtonPredefines kind;

        public EditorButton()
            : this(ButtonPredefines.Ellipsis)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            this.kind = kind;
            ImageOptions = new ImageOptions();
            ImageOptions.Changed += (s, e) => OnChanged();
        }

        internal EditorButtonCollection Collection { get; set; }

        public ButtonPredefines Kind
        {
            get { return kind; }
            set { kind = value; OnChanged(); }
        }

        public ImageOptions ImageOptions { get; }

        public Image Image
        {
            get { return ImageOptions.Image; }
            set { ImageOptions.Image = value; }
        }

        public string ToolTip { get; set; }

        public int Index
        {
            get { return Collection == null ? -1 : Collection.IndexOf(this); }
        }

        /// <summary>
        /// Text shown on the rendered button when it has no image.
        /// </summary>
        internal string DisplayText
        {
            get
            {
                switch (kind)
                {
                    case ButtonPredefines.Combo:
                        return "v";
                    case ButtonPredefines.Plus:
                        return "+";
                    case ButtonPredefines.Glyph:
                        return "x";
                    default:
                        return "...";
                }
            }
        }

        private void OnChanged()
        {
            Collection?.OnChanged();
        }
    }

    public class EditorButtonCollection : NotifyingCollection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons)
        {
            foreach (var button in buttons)
            {
                Add(button);
            }
        }

        protected override void Attach(EditorButton item, bool attach)
        {
            item.Collection = attach ? this : null;
        }
    }

    /// <summary>
    /// A list that tells its owner about every change; Attach links or unlinks an item.
    /// </summary>
    public class NotifyingCollection<T> : Collection<T>
    {
        internal event EventHandler Changed;

        internal void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Attach(T item, bool attach)
        {
        }

        protected override void InsertItem(int index, T item)
        {
            Attach(item, true);
            base.InsertItem(index, item);
            OnChanged();
        }

        protected override void SetItem(int index, T item)
        {
            Attach(this[index], false);
            Attach(item, true);
            base.SetItem(index, item);
            OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            Attach(this[index], false);
            base.RemoveItem(index);
            OnChanged();
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                Attach(item, false);
            }
            base.ClearItems();
            OnChanged();
        }
    }

    public class ComboBoxItemCollection : NotifyingCollection<object>
    {
        public void AddRange(object[] items)
        {
            AddRange((System.Collections.IEnumerable)items);
        }

        public void AddRange(System.Collections.ICollection items)
        {
            AddRange((System.Collections.IEnumerable)items);
        }

        private void AddRange(System.Collections.IEnumerable items)
        {
            foreach (var item in items)
            {
                Items.Add(item);
            }
            OnChanged();
        }
    }

    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName, string caption)
            : this(fieldName, caption, 0)
        {
        }

        public LookUpColumnInfo(string fieldName, string caption, int width)
        {
            FieldName = fieldName;
            Caption = caption;
            Width = width;
        }

        public string FieldName { get; set; }

        public string Caption { get; set; }

        public int Width { get; set; }
    }

    public class LookUpColumnInfoCollection : NotifyingCollection<LookUpColumnInfo>
    {
    }

    public class RadioGroupItem
    {
        public RadioGroupItem()
        {
        }

        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; set; }

        public string Description { get; set; }
    }

    public class RadioGroupItemCollection : NotifyingCollection<RadioGroupItem>
    {
    }

    /// <summary>
    /// One entry of a checked combo box: its value, shown text and check state.
    /// </summary>
    public class CheckedListBoxItem
    {
        private CheckState checkState;

        public CheckedListBoxItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        internal CheckedListBoxItemCollection Collection { get; set; }

        public object Value { get; }

        public string Description { get; }

        public CheckState CheckState
        {
            get { return checkState; }
            set
            {
                if (checkState == value)
                {
                    return;
                }
                checkState = value;
                Collection?.OnChanged();
            }
        }

        public override string ToString()
        {
            return Description;
        }
    }

    public class CheckedListBoxItemCollection : NotifyingCollection<CheckedListBoxItem>
    {
        public List<object> GetCheckedValues()
        {
            var values = new List<object>();
            foreach (var item in this)
            {
                if (item.CheckState == CheckState.Checked)
                {
                    values.Add(item.Value);
                }
            }
            return values;
        }

        protected override void Attach(CheckedListBoxItem item, bool attach)
        {
            item.Collection = attach ? this : null;
        }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType
    {
        None,
        Numeric
    }

    public class MaskProperties
    {
        public string EditMask { get; set; }

        public MaskType MaskType { get; set; }
    }
}
