// Stand-in for ObjectListView (which NuGet doesn't serve here), with only the
// members the program calls: a ListView that builds its rows from objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    /// <summary>Returns the image key (a string in SmallImageList) for a row object.</summary>
    public delegate object ImageGetterDelegate(object rowObject);

    /// <summary>A column that takes its text from a property of the row object.</summary>
    public class OLVColumn : ColumnHeader
    {
        /// <summary>Name of the row object's public property shown in this column.</summary>
        public string AspectName { get; set; }

        /// <summary>Format for string.Format, e.g. "{0:yyyy-MM-dd}".</summary>
        public string AspectToStringFormat { get; set; }

        public Rectangle? CellPadding { get; set; }

        public HorizontalAlignment? HeaderTextAlign { get; set; }

        /// <summary>Gives the image key of a row (used for the first column).</summary>
        public ImageGetterDelegate ImageGetter { get; set; }

        internal string GetText(object rowObject)
        {
            if (rowObject == null || string.IsNullOrEmpty(AspectName))
                return "";
            PropertyInfo property = rowObject.GetType().GetProperty(AspectName);
            object value = property == null ? null : property.GetValue(rowObject, null);
            if (value == null)
                return "";
            if (!string.IsNullOrEmpty(AspectToStringFormat))
                return string.Format(AspectToStringFormat, value);
            return value.ToString();
        }
    }

    /// <summary>A row of the list, with the object it shows.</summary>
    public class OLVListItem : ListViewItem
    {
        public OLVListItem(object rowObject)
        {
            RowObject = rowObject;
        }

        public object RowObject { get; private set; }
    }

    /// <summary>Arguments of ObjectListView.FormatRow.</summary>
    public class FormatRowEventArgs : EventArgs
    {
        public FormatRowEventArgs(object model, OLVListItem item)
        {
            Model = model;
            Item = item;
        }

        public object Model { get; private set; }

        public OLVListItem Item { get; private set; }
    }

    /// <summary>A ListView filled from a list of objects.</summary>
    public class ObjectListView : ListView, ISupportInitialize
    {
        private readonly Label emptyLabel;
        private ImageList rowHeightImages;
        private int rowHeight = -1;

        public ObjectListView()
        {
            AllColumns = new List<OLVColumn>();
            // Drawing over the list in WM_PAINT is not reliable under Mono, so the
            // empty-list message is a label laid over the rows area while it is empty.
            emptyLabel = new Label();
            emptyLabel.TextAlign = ContentAlignment.MiddleCenter;
            emptyLabel.ForeColor = Color.Gray;
            emptyLabel.BackColor = SystemColors.Window;
            emptyLabel.Font = new Font(FontFamily.GenericSansSerif, 12F);
            Controls.Add(emptyLabel);
            PlaceEmptyLabel();
        }

        public List<OLVColumn> AllColumns { get; private set; }

        public Color AlternateRowBackColor { get; set; }

        public bool UseAlternatingBackColors { get; set; }

        /// <summary>Text shown in the list while it has no rows.</summary>
        public string EmptyListMsg
        {
            get { return emptyLabel.Text; }
            set
            {
                emptyLabel.Text = value;
                PlaceEmptyLabel();
            }
        }

        /// <summary>Height of each row, in pixels (-1: the ListView's own height).</summary>
        public int RowHeight
        {
            get { return rowHeight; }
            set
            {
                rowHeight = value;
                // A ListView's rows are as tall as its small images: an image list
                // of 1-pixel-wide images sets the height until the program gives
                // its own SmallImageList.
                if (SmallImageList == null || SmallImageList == rowHeightImages)
                {
                    rowHeightImages = null;
                    if (value > 0)
                    {
                        rowHeightImages = new ImageList();
                        rowHeightImages.ImageSize = new Size(1, Math.Min(value, 256));
                    }
                    SmallImageList = rowHeightImages;
                }
            }
        }

        /// <summary>The selected row, or null.</summary>
        public OLVListItem SelectedItem
        {
            get { return SelectedItems.Count > 0 ? SelectedItems[0] as OLVListItem : null; }
        }

        /// <summary>Raised for each row that SetObjects builds, so its colours can be changed.</summary>
        public event EventHandler<FormatRowEventArgs> FormatRow;

        /// <summary>Raised when the selection changes.</summary>
        public event EventHandler SelectionChanged;

        /// <summary>Replaces the rows with one row per object.</summary>
        public void SetObjects(IEnumerable objects)
        {
            BeginUpdate();
            try
            {
                Items.Clear();
                if (objects != null)
                {
                    List<OLVListItem> rows = new List<OLVListItem>();
                    foreach (object model in objects)
                        rows.Add(MakeItem(model, rows.Count));
                    Items.AddRange(rows.ToArray());
                    foreach (OLVListItem row in rows)
                        OnFormatRow(new FormatRowEventArgs(row.RowObject, row));
                }
            }
            finally
            {
                EndUpdate();
            }
            PlaceEmptyLabel();
        }

        private OLVListItem MakeItem(object model, int index)
        {
            OLVListItem item = new OLVListItem(model);
            for (int i = 0; i < Columns.Count; i++)
            {
                OLVColumn column = Columns[i] as OLVColumn;
                string text = column == null ? "" : column.GetText(model);
                if (i == 0)
                    item.Text = text;
                else
                    item.SubItems.Add(text);
            }
            OLVColumn first = Columns.Count > 0 ? Columns[0] as OLVColumn : null;
            if (first != null && first.ImageGetter != null)
            {
                string key = first.ImageGetter(model) as string;
                if (!string.IsNullOrEmpty(key))
                    item.ImageKey = key;
            }
            if (UseAlternatingBackColors && index % 2 == 1)
                item.BackColor = AlternateRowBackColor;
            return item;
        }

        protected virtual void OnFormatRow(FormatRowEventArgs e)
        {
            if (FormatRow != null)
                FormatRow(this, e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            PlaceEmptyLabel();
        }

        /// <summary>Puts the message label below the column headers while the list is
        /// empty, and out of sight otherwise.</summary>
        private void PlaceEmptyLabel()
        {
            // The label stays Visible and is moved away instead of hidden: under Mono,
            // showing a hidden child of a ListView puts it below the rows area.
            int top = View == View.Details && HeaderStyle != ColumnHeaderStyle.None ? Font.Height + 8 : 0;
            Size client = ClientSize;
            Size size = new Size(Math.Max(0, client.Width - 2), Math.Max(0, client.Height - top - 1));
            bool show = Items.Count == 0 && !string.IsNullOrEmpty(emptyLabel.Text);
            emptyLabel.Bounds = new Rectangle(show ? new Point(1, top) : new Point(-size.Width - 100, -size.Height - 100), size);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            PlaceEmptyLabel();
        }
    }
}
