// Stand-in for ObjectListView (which NuGet doesn't serve here), with only the
// members the program calls: ListViewPrinter prints a ListView's rows as a table
// between a header and a footer.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    /// <summary>Sides of a block, for its border.</summary>
    [Flags]
    public enum Sides
    {
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8,
        All = Left | Top | Right | Bottom
    }

    /// <summary>How a block of the printout (header, footer, cell...) looks.</summary>
    public class BlockFormat
    {
        private const float Padding = 3F;
        private readonly Dictionary<Sides, Pen> borders = new Dictionary<Sides, Pen>();

        public BlockFormat()
        {
            Font = new Font("Microsoft Sans Serif", 9F);
            TextBrush = Brushes.Black;
        }

        public Font Font { get; set; }

        public Brush TextBrush { get; set; }

        /// <summary>Fills the block behind the text; null for none.</summary>
        public Brush BackgroundBrush { get; set; }

        /// <summary>True to wrap long text onto more lines; false to trim it.</summary>
        public bool CanWrap { get; set; }

        /// <summary>Draws the given sides of the block's border with the pen (null: no border).</summary>
        public void SetBorderPen(Sides sides, Pen pen)
        {
            foreach (Sides side in new[] { Sides.Left, Sides.Top, Sides.Right, Sides.Bottom })
            {
                if ((sides & side) != 0)
                    borders[side] = pen;
            }
        }

        /// <summary>A format for a page header in the given font.</summary>
        public static BlockFormat Header(Font font)
        {
            BlockFormat format = new BlockFormat();
            format.Font = font;
            format.CanWrap = true;
            return format;
        }

        internal float Height(Graphics g, string text, float width)
        {
            // One line ("Xg") unless the text may wrap.
            string measured = CanWrap && !string.IsNullOrEmpty(text) ? text : "Xg";
            using (StringFormat format = MakeStringFormat(StringAlignment.Near))
            {
                SizeF size = g.MeasureString(measured, Font, new SizeF(Math.Max(1F, width - 2 * Padding), 100000F), format);
                return size.Height + 2 * Padding;
            }
        }

        internal void Draw(Graphics g, string text, RectangleF bounds, StringAlignment alignment)
        {
            if (BackgroundBrush != null)
                g.FillRectangle(BackgroundBrush, bounds);
            RectangleF inner = RectangleF.Inflate(bounds, -Padding, -Padding);
            using (StringFormat format = MakeStringFormat(alignment))
                g.DrawString(text ?? "", Font, TextBrush ?? Brushes.Black, inner, format);
            Pen pen;
            if (borders.TryGetValue(Sides.Left, out pen) && pen != null)
                g.DrawLine(pen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom);
            if (borders.TryGetValue(Sides.Top, out pen) && pen != null)
                g.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right, bounds.Top);
            if (borders.TryGetValue(Sides.Right, out pen) && pen != null)
                g.DrawLine(pen, bounds.Right, bounds.Top, bounds.Right, bounds.Bottom);
            if (borders.TryGetValue(Sides.Bottom, out pen) && pen != null)
                g.DrawLine(pen, bounds.Left, bounds.Bottom, bounds.Right, bounds.Bottom);
        }

        private StringFormat MakeStringFormat(StringAlignment alignment)
        {
            StringFormat format = new StringFormat();
            format.Alignment = alignment;
            format.LineAlignment = StringAlignment.Near;
            format.Trimming = CanWrap ? StringTrimming.Word : StringTrimming.EllipsisCharacter;
            if (!CanWrap)
                format.FormatFlags |= StringFormatFlags.NoWrap;
            return format;
        }
    }

    /// <summary>Prints a ListView: header, column titles, rows and footer, on as many pages as needed.</summary>
    public class ListViewPrinter : PrintDocument
    {
        private int rowIndex;

        public ListViewPrinter()
        {
            HeaderFormat = BlockFormat.Header(new Font("Verdana", 24F));
            // The footer wraps so that a long one keeps its end (the program's ends with the count).
            FooterFormat = new BlockFormat();
            FooterFormat.CanWrap = true;
            CellFormat = new BlockFormat();
            CellFormat.SetBorderPen(Sides.All, Pens.Gray);
            ListHeaderFormat = new BlockFormat();
            ListHeaderFormat.BackgroundBrush = Brushes.Gainsboro;
            ListHeaderFormat.SetBorderPen(Sides.All, Pens.Gray);
            GroupHeaderFormat = new BlockFormat();
        }

        public ListView ListView { get; set; }

        public string Header { get; set; }

        public string Footer { get; set; }

        public BlockFormat HeaderFormat { get; set; }

        public BlockFormat FooterFormat { get; set; }

        public BlockFormat CellFormat { get; set; }

        public BlockFormat ListHeaderFormat { get; set; }

        /// <summary>Kept for the designer; the list is printed without groups.</summary>
        public BlockFormat GroupHeaderFormat { get; set; }

        /// <summary>Asks for a printer with a PrintDialog and prints when it is accepted.</summary>
        public void PrintWithDialog()
        {
            using (PrintDialog dialog = new PrintDialog())
            {
                dialog.Document = this;
                dialog.UseEXDialog = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                    Print();
            }
        }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            rowIndex = 0;
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            // Drawn in points: Mono's printing draws no text into a layout rectangle
            // in the default unit (1/100 inch), which is what MarginBounds is in.
            Graphics g = e.Graphics;
            g.PageUnit = GraphicsUnit.Point;
            Rectangle margins = e.MarginBounds;
            RectangleF page = new RectangleF(margins.X * 0.72F, margins.Y * 0.72F, margins.Width * 0.72F, margins.Height * 0.72F);
            float top = page.Top;
            float bottom = page.Bottom;

            if (!string.IsNullOrEmpty(Header))
            {
                float height = HeaderFormat.Height(g, Header, page.Width);
                // The header is drawn as given, in one block: this stub neither splits it at tabs
                // into left, centre and right parts nor fills in the page number or date, as
                // ObjectListView's printer does; the footer below is handled the same way.
                HeaderFormat.Draw(g, Header, new RectangleF(page.Left, top, page.Width, height), StringAlignment.Near);
                top += height + 10;
            }
            if (!string.IsNullOrEmpty(Footer))
            {
                float height = FooterFormat.Height(g, Footer, page.Width);
                bottom -= height;
                FooterFormat.Draw(g, Footer, new RectangleF(page.Left, bottom, page.Width, height), StringAlignment.Near);
                bottom -= 10;
            }
            if (ListView == null || ListView.Columns.Count == 0)
            {
                e.HasMorePages = false;
                return;
            }

            // Column widths scaled so that the columns fill the page's width.
            int count = ListView.Columns.Count;
            float total = 0;
            foreach (ColumnHeader column in ListView.Columns)
                total += Math.Max(column.Width, 0);
            float[] widths = new float[count];
            StringAlignment[] cellAlignments = new StringAlignment[count];
            StringAlignment[] titleAlignments = new StringAlignment[count];
            string[] titles = new string[count];
            for (int i = 0; i < count; i++)
            {
                ColumnHeader column = ListView.Columns[i];
                widths[i] = total > 0 ? page.Width * Math.Max(column.Width, 0) / total : page.Width / count;
                cellAlignments[i] = ToStringAlignment(column.TextAlign);
                OLVColumn olvColumn = column as OLVColumn;
                titleAlignments[i] = ToStringAlignment(olvColumn != null && olvColumn.HeaderTextAlign.HasValue ? olvColumn.HeaderTextAlign.Value : column.TextAlign);
                titles[i] = column.Text;
            }

            top += DrawRow(g, ListHeaderFormat, titles, widths, titleAlignments, page.Left, top);

            int printed = 0;
            while (rowIndex < ListView.Items.Count)
            {
                ListViewItem item = ListView.Items[rowIndex];
                string[] cells = new string[count];
                for (int i = 0; i < count; i++)
                    cells[i] = i < item.SubItems.Count ? item.SubItems[i].Text : "";
                if (printed > 0 && top + RowHeight(g, CellFormat, cells, widths) > bottom)
                    break;
                top += DrawRow(g, CellFormat, cells, widths, cellAlignments, page.Left, top);
                rowIndex++;
                printed++;
            }
            e.HasMorePages = rowIndex < ListView.Items.Count;
        }

        private static float RowHeight(Graphics g, BlockFormat format, string[] cells, float[] widths)
        {
            float height = 0;
            for (int i = 0; i < cells.Length; i++)
                height = Math.Max(height, format.Height(g, cells[i], widths[i]));
            return height;
        }

        private static float DrawRow(Graphics g, BlockFormat format, string[] cells, float[] widths, StringAlignment[] alignments, float left, float top)
        {
            float height = RowHeight(g, format, cells, widths);
            for (int i = 0; i < cells.Length; i++)
            {
                format.Draw(g, cells[i], new RectangleF(left, top, widths[i], height), alignments[i]);
                left += widths[i];
            }
            return height;
        }

        private static StringAlignment ToStringAlignment(HorizontalAlignment alignment)
        {
            if (alignment == HorizontalAlignment.Center)
                return StringAlignment.Center;
            return alignment == HorizontalAlignment.Right ? StringAlignment.Far : StringAlignment.Near;
        }
    }
}
