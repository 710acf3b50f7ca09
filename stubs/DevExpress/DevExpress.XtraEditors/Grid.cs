// Stand-in for DevExpress.XtraGrid: a GridControl holding a DataGridView, and a GridView object that drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// Shows DataSource in a DataGridView (Controls[0]); MainView decides the columns and options.
    /// Without a MainView a GridView is created when data arrives.
    /// </summary>
    public class GridControl : UserControl, ISupportInitialize
    {
        private object dataSource;
        private BaseView mainView;

        public GridControl()
        {
            Grid = new DataGridView
            {
                Name = "grid",
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                MultiSelect = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            // Values a combo column does not list are shown empty instead of failing.
            Grid.DataError += (s, e) => e.ThrowException = false;
            Controls.Add(Grid);
            ViewCollection = new ViewCollection(this);
        }

        internal DataGridView Grid { get; }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                if (mainView == null && value != null)
                {
                    MainView = new GridView();
                }
                else
                {
                    mainView?.OnDataSourceChanged();
                }
            }
        }

        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                if (mainView == value)
                {
                    return;
                }
                mainView = value;
                if (value != null)
                {
                    if (!ViewCollection.Contains(value))
                    {
                        ViewCollection.Add(value);
                    }
                    value.GridControl = this;
                    value.OnDataSourceChanged();
                }
            }
        }

        /// <summary>
        /// Always gives the main view here, while DevExpress gives the view that has focus, which
        /// can be a detail view.
        /// </summary>
        public BaseView FocusedView
        {
            get { return mainView; }
        }

        public ViewCollection ViewCollection { get; }

        /// <summary>
        /// Empty in this stub, and no call is deferred until EndInit; DevExpress GridControl holds
        /// back its layout and data updates between BeginInit and EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class ViewCollection : Collection<BaseView>
    {
        private readonly GridControl owner;

        internal ViewCollection(GridControl owner)
        {
            this.owner = owner;
        }

        public void AddRange(BaseView[] views)
        {
            foreach (var view in views)
            {
                if (!Contains(view))
                {
                    Add(view);
                }
            }
        }

        protected override void InsertItem(int index, BaseView item)
        {
            base.InsertItem(index, item);
            item.GridControl = owner;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowButtonModeEnum
    {
        Default,
        ShowAlways
    }

    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl gridControl;

        public string Name { get; set; }

        public GridControl GridControl
        {
            get { return gridControl; }
            set
            {
                if (gridControl == value)
                {
                    return;
                }
                if (gridControl != null)
                {
                    Detach(gridControl);
                }
                gridControl = value;
                if (value != null)
                {
                    Attach(value);
                    if (value.MainView == null)
                    {
                        value.MainView = this;
                    }
                }
            }
        }

        public abstract void BeginInit();

        public abstract void EndInit();

        internal abstract void Attach(GridControl grid);

        internal abstract void Detach(GridControl grid);

        internal abstract void OnDataSourceChanged();
    }

    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column, object value1, object value2)
        {
            Column = column;
            Value1 = value1;
            Value2 = value2;
        }

        public GridColumn Column { get; }

        public object Value1 { get; }

        public object Value2 { get; }

        public int Result { get; set; }

        public bool Handled { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum NewItemRowPosition
    {
        None,
        Top,
        Bottom
    }

    public class GridOptionsBehavior
    {
        public DefaultBoolean AllowAddRows { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean AllowDeleteRows { get; set; } = DefaultBoolean.Default;
    }

    public class GridOptionsDetail
    {
        public bool EnableMasterViewMode { get; set; } = true;
    }

    public class GridOptionsMenu
    {
        public bool ShowGroupSortSummaryItems { get; set; } = true;
    }

    public class GridOptionsNavigation
    {
        public bool AutoFocusNewRow { get; set; }
    }

    public class GridOptionsView
    {
        public NewItemRowPosition NewItemRowPosition { get; set; }

        public bool ShowGroupExpandCollapseButtons { get; set; } = true;

        public bool ShowGroupPanel { get; set; } = true;

        public bool ShowIndicator { get; set; } = true;
    }

    /// <summary>
    /// The columns and options of a grid. It builds the DataGridView columns from Columns: bound
    /// ones by field name (a path such as "AdUser.Name" is read per row), column editors as combo,
    /// button or check box columns. Columns are created from the data when a data source arrives
    /// and none exist. Row handles are DataGridView row indexes; the new-item row and "no row"
    /// have negative handles. Options take effect when the columns are rebuilt (EndInit, data
    /// source or column changes).
    /// </summary>
    public class GridView : BaseView
    {
        private const int InvalidRowHandle = int.MinValue;
        private const int NewItemRowHandle = int.MinValue + 1;
        private int initLevel;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
        }

        public GridColumnCollection Columns { get; }

        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();

        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();

        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();

        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();

        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        private DataGridView Grid
        {
            get { return GridControl?.Grid; }
        }

        public int FocusedRowHandle
        {
            get
            {
                var cell = Grid?.CurrentCell;
                if (cell == null)
                {
                    return InvalidRowHandle;
                }
                return Grid.Rows[cell.RowIndex].IsNewRow ? NewItemRowHandle : cell.RowIndex;
            }
            // Negative handles are ignored, so setting the new-item row handle focuses nothing
            // here, unlike DevExpress, where it moves focus to the new-item row.
            set
            {
                if (Grid == null || value < 0 || value >= Grid.Rows.Count)
                {
                    return;
                }
                var cell = Grid.Rows[value].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                if (cell != null)
                {
                    Grid.CurrentCell = cell;
                }
            }
        }

        /// <summary>The table row shown at a row handle, in the grid's current sort order; null for no data row.</summary>
        public DataRow GetDataRow(int rowHandle)
        {
            if (Grid == null || rowHandle < 0 || rowHandle >= Grid.Rows.Count)
            {
                return null;
            }
            return (Grid.Rows[rowHandle].DataBoundItem as DataRowView)?.Row;
        }

        public override void BeginInit()
        {
            initLevel++;
        }

        public override void EndInit()
        {
            if (initLevel > 0)
            {
                initLevel--;
            }
            RefreshColumns();
        }

        internal override void Attach(GridControl grid)
        {
            grid.Grid.CellFormatting += GridCellFormatting;
            grid.Grid.CellContentClick += GridCellContentClick;
        }

        internal override void Detach(GridControl grid)
        {
            grid.Grid.CellFormatting -= GridCellFormatting;
            grid.Grid.CellContentClick -= GridCellContentClick;
        }

        internal override void OnDataSourceChanged()
        {
            if (Grid == null)
            {
                return;
            }
            var dataSource = GridControl.DataSource;
            Grid.Columns.Clear();
            Grid.DataSource = dataSource;
            if (dataSource != null && Columns.Count == 0)
            {
                initLevel++;
                foreach (PropertyDescriptor property in ListBindingHelper.GetListItemProperties(dataSource))
                {
                    Columns.AddVisible(property.Name);
                }
                initLevel--;
            }
            RefreshColumns();
        }

        /// <summary>
        /// Rebuilds the DataGridView columns from Columns and applies the options.
        /// </summary>
        internal void RefreshColumns()
        {
            var grid = Grid;
            if (grid == null || initLevel > 0)
            {
                return;
            }
            var properties = ListBindingHelper.GetListItemProperties(GridControl.DataSource);
            grid.Columns.Clear();
            foreach (var column in Columns.Where(c => c.Visible))
            {
                var property = string.IsNullOrEmpty(column.FieldName) ? null : properties.Find(column.FieldName, true);
                var gridColumn = CreateGridColumn(column, property);
                gridColumn.Name = column.FieldName;
                gridColumn.HeaderText = string.IsNullOrEmpty(column.Caption) ? column.FieldName : column.Caption;
                gridColumn.Tag = column;
                if (property != null)
                {
                    gridColumn.DataPropertyName = property.Name;
                }
                // A column that cannot take focus only becomes read-only here, so its cells can
                // still be focused, unlike DevExpress, where AllowFocus false keeps focus off the
                // column.
                if (!column.OptionsColumn.AllowFocus)
                {
                    gridColumn.ReadOnly = true;
                }
                if (column.Width > 0)
                {
                    gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    gridColumn.Width = Math.Max(column.Width, 24);
                }
                grid.Columns.Add(gridColumn);
            }
            grid.AllowUserToAddRows = OptionsView.NewItemRowPosition != NewItemRowPosition.None && OptionsBehavior.AllowAddRows != DefaultBoolean.False;
            grid.AllowUserToDeleteRows = OptionsBehavior.AllowDeleteRows == DefaultBoolean.True;
            grid.RowHeadersVisible = OptionsView.ShowIndicator;
        }

        private static DataGridViewColumn CreateGridColumn(GridColumn column, PropertyDescriptor property)
        {
            switch (column.ColumnEdit)
            {
                case RepositoryItemLookUpEditBase lookUp:
                    var lookUpColumn = new DataGridViewComboBoxColumn();
                    if (lookUp.DataSource != null)
                    {
                        lookUpColumn.DataSource = lookUp.DataSource;
                        lookUpColumn.DisplayMember = lookUp.DisplayMember;
                        lookUpColumn.ValueMember = lookUp.ValueMember;
                    }
                    return lookUpColumn;
                case RepositoryItemComboBox combo:
                    var comboColumn = new DataGridViewComboBoxColumn();
                    comboColumn.Items.AddRange(combo.Items.ToArray());
                    return comboColumn;
                case RepositoryItemButtonEdit _:
                    return new DataGridViewButtonColumn();
            }
            if (property != null && (property.PropertyType == typeof(bool) || property.PropertyType == typeof(bool?)))
            {
                return new DataGridViewCheckBoxColumn();
            }
            if (property != null && typeof(Image).IsAssignableFrom(property.PropertyType))
            {
                return new DataGridViewImageColumn();
            }
            return new DataGridViewTextBoxColumn();
        }

        /// <summary>
        /// Fills the cells that are not bound by name: button cells get their button's text, field
        /// paths are read from the row's object.
        /// </summary>
        private void GridCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var grid = (DataGridView)sender;
            if (e.RowIndex < 0 || !(grid.Columns[e.ColumnIndex].Tag is GridColumn column) || !string.IsNullOrEmpty(grid.Columns[e.ColumnIndex].DataPropertyName))
            {
                return;
            }
            if (grid.Columns[e.ColumnIndex] is DataGridViewButtonColumn)
            {
                var buttons = ((RepositoryItemButtonEdit)column.ColumnEdit).Buttons;
                e.Value = buttons.Count == 0 ? "" : buttons[0].DisplayText;
                e.FormattingApplied = true;
            }
            else if (!string.IsNullOrEmpty(column.FieldName) && grid.Rows[e.RowIndex].DataBoundItem != null)
            {
                e.Value = Convert.ToString(XtraEditors.DataHelper.GetValue(grid.Rows[e.RowIndex].DataBoundItem, column.FieldName));
                e.FormattingApplied = true;
            }
        }

        /// <summary>
        /// A click on a button cell focuses its row and raises the column editor's ButtonClick
        /// (after the click is processed, so the handler may remove the row).
        /// </summary>
        private void GridCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            var grid = (DataGridView)sender;
            if (e.RowIndex < 0 || !(grid.Columns[e.ColumnIndex] is DataGridViewButtonColumn) || !(grid.Columns[e.ColumnIndex].Tag is GridColumn column))
            {
                return;
            }
            var buttonEdit = (RepositoryItemButtonEdit)column.ColumnEdit;
            if (buttonEdit.Buttons.Count == 0)
            {
                return;
            }
            grid.CurrentCell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            // Always raises the first button, whichever button was clicked, while DevExpress
            // passes the button that was actually clicked.
            Action raise = () => buttonEdit.RaiseButtonClick(GridControl, buttonEdit.Buttons[0]);
            if (grid.IsHandleCreated)
            {
                grid.BeginInvoke(raise);
            }
            else
            {
                raise();
            }
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumnOptions
    {
        private readonly GridColumn owner;
        private bool allowFocus = true;

        internal GridColumnOptions(GridColumn owner)
        {
            this.owner = owner;
        }

        public bool AllowFocus
        {
            get { return allowFocus; }
            set { allowFocus = value; owner.OnChanged(); }
        }

        public bool ShowInCustomizationForm { get; set; } = true;
    }

    /// <summary>
    /// A column of a GridView; every change rebuilds the grid's columns.
    /// </summary>
    public class GridColumn
    {
        private string caption;
        private bool visible;
        private int width;
        private RepositoryItem columnEdit;
        private RepositoryItem defaultEdit;

        public GridColumn()
        {
            OptionsColumn = new GridColumnOptions(this);
        }

        internal GridView View { get; set; }

        /// <summary>
        /// The setter is internal here, so a field can be given only through the collection's Add
        /// methods, while DevExpress lets callers set FieldName on any column.
        /// </summary>
        public string FieldName { get; internal set; }

        public string Caption
        {
            get { return caption; }
            set { caption = value; OnChanged(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; OnChanged(); }
        }

        public int Width
        {
            get { return width; }
            set { width = value; OnChanged(); }
        }

        public RepositoryItem ColumnEdit
        {
            get { return columnEdit; }
            set { columnEdit = value; OnChanged(); }
        }

        /// <summary>
        /// The editor the cells use: ColumnEdit, or a text editor when none is set.
        /// </summary>
        public RepositoryItem RealColumnEdit
        {
            get { return columnEdit ?? (defaultEdit ?? (defaultEdit = new RepositoryItemTextEdit())); }
        }

        public ShowButtonModeEnum ShowButtonMode { get; set; }

        public GridColumnOptions OptionsColumn { get; }

        internal void OnChanged()
        {
            View?.RefreshColumns();
        }
    }

    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        private readonly GridView view;
        private readonly List<GridColumn> columns = new List<GridColumn>();

        internal GridColumnCollection(GridView view)
        {
            this.view = view;
        }

        public int Count
        {
            get { return columns.Count; }
        }

        public GridColumn this[int index]
        {
            get { return columns[index]; }
        }

        /// <summary>
        /// The column of a field, or null.
        /// </summary>
        public GridColumn this[string fieldName]
        {
            get { return columns.FirstOrDefault(c => c.FieldName == fieldName); }
        }

        /// <summary>
        /// Adds a hidden column for the field.
        /// </summary>
        public GridColumn AddField(string fieldName)
        {
            return Add(fieldName, null, false);
        }

        public GridColumn AddVisible(string fieldName)
        {
            return Add(fieldName, null, true);
        }

        public GridColumn AddVisible(string fieldName, string caption)
        {
            return Add(fieldName, caption, true);
        }

        public void Clear()
        {
            foreach (var column in columns)
            {
                column.View = null;
            }
            columns.Clear();
            view.RefreshColumns();
        }

        public IEnumerator<GridColumn> GetEnumerator()
        {
            return columns.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private GridColumn Add(string fieldName, string caption, bool visible)
        {
            var column = new GridColumn { FieldName = fieldName, Caption = caption, Visible = visible };
            column.View = view;
            columns.Add(column);
            view.RefreshColumns();
            return column;
        }
    }
}
