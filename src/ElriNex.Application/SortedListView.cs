using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace ElriNex.Application
{
    /// <summary>
    /// Extends a ListView functionality to add sorting feature.
    /// </summary>
    internal sealed class SortedListView : ListView
    {
        /// <summary>
        /// A comparer class that allows items to be sorted by headers.
        /// </summary>
        private sealed class ListViewColumnSorter : IComparer
        {
            /// <summary>
            /// Gets/sets the column to sort.
            /// </summary>
            public int SortColumn { get; set; }

            /// <summary>
            /// Gets/sets the sorting order.
            /// </summary>
            public SortOrder SortOrder { get; set; } = SortOrder.Ascending;

            /// <summary>
            /// Compares two items.
            /// </summary>
            /// <param name="x">A ListViewItem.</param>
            /// <param name="y">A ListViewItem.</param>
            /// <returns>1, -1 or 0.</returns>
            int IComparer.Compare(object? x, object? y)
            {
                // Check if the values have been set
                if (y is not ListViewItem o2)
                    return 1;
                // Nulls and non-items sort before items: a null x gives -1, a null y gives 1, so
                // they stay together at one end whatever the direction.
                if (x is not ListViewItem o1)
                    return -1;
                var s1 = o1.SubItems[SortColumn].Text;
                var s2 = o2.SubItems[SortColumn].Text;
                int result;
                // Numeric order applies only when both cells parse in the current culture;
                // otherwise both are compared as text, so in a mixed column "10" sorts before "9".
                if (double.TryParse(s1, CultureInfo.CurrentCulture, out var d1) && double.TryParse(s2, CultureInfo.CurrentCulture, out var d2))
                {
                    // CompareTo puts NaN below every other number, so the numeric branch always
                    // gives a consistent order.
                    result = d1.CompareTo(d2);
                }
                else
                {
                    result = string.Compare(s1, s2, StringComparison.CurrentCulture);
                }
                // The result is reversed here rather than by swapping the operands, so the null
                // rules above apply in both directions.
                return SortOrder == SortOrder.Descending ? result * -1 : result;
            }

        }

        /// <summary>
        /// Gets/sets the column to sort.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SortColumn
        {
            get
            {
                // The constructor always installs a ListViewColumnSorter; assigning any other
                // sorter to ListViewItemSorter makes this cast throw and the null-forgiving access
                // fail.
                return ((ListViewColumnSorter?)ListViewItemSorter)!.SortColumn;
            }
            set
            {
                ((ListViewColumnSorter?)ListViewItemSorter)!.SortColumn = value;
                // Refresh repaints the header so the highlight and arrow follow the new column
                // without waiting for a click.
                Refresh();
            }
        }

        /// <summary>
        /// Gets/sets the sorting order.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SortOrder SortOrder { 
            get {
                return ((ListViewColumnSorter?)ListViewItemSorter)!.SortOrder;
            }
            set
            {
                ((ListViewColumnSorter?)ListViewItemSorter)!.SortOrder = value;
                Refresh();
            }
        }

        /// <summary>
        /// Initialises a new instance of the SortedListView class.
        /// </summary>
        public SortedListView()
        {
            // Owner drawing is needed for the custom header; items and subitems fall back to
            // default drawing in their overrides.
            OwnerDraw = true;
            ListViewItemSorter = new ListViewColumnSorter();
        }

        /// <summary>
        /// Processes a click on a header, reordering the items.
        /// </summary>
        /// <param name="e">A ColumnClickEventArgs object that contains the event data.</param>
        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            // A second click on the sorted column only flips the direction; a new column always
            // starts ascending.
            if (e.Column == SortColumn)
            {
                if (SortOrder == SortOrder.Ascending)
                    SortOrder = SortOrder.Descending;
                else
                    SortOrder = SortOrder.Ascending;
            }
            else
            {
                SortColumn = e.Column;
                SortOrder = SortOrder.Ascending;
            }
            // Sort is called explicitly because changing properties of the existing comparer does
            // not re-sort the items.
            Sort();
            base.OnColumnClick(e);
        }

        /// <summary>
        /// Draws the header of the specified column.
        /// </summary>
        /// <param name="e">A DrawListViewColumnHeaderEventArgs that contains the event data.</param>
        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            // DrawDefault is set after the base call so this control decides how each header is
            // drawn.
            base.OnDrawColumnHeader(e);
            if (e.ColumnIndex != SortColumn)
            {
                // Only the sorted column is custom drawn; every other header uses the system
                // style.
                e.DrawDefault = true;
                return;
            }
            e.DrawDefault = false;
            using var columnHeaderStyle = new SolidBrush(Color.Black);
            using (var backgroundColor = new SolidBrush(Color.LightBlue))
            {
                e.Graphics.FillRectangle(backgroundColor, e.Bounds);
            }
            using (var gridColor = new Pen(Color.Wheat))
            {
                e.Graphics.DrawRectangle(gridColor, e.Bounds);
            }
            using (var format = GetStringFormat(e.Header!.TextAlign))
            {
                var r = e.Bounds;
                r.X += 2;
                // 16 pixels are kept clear on the right for the arrow, which is centred 12 pixels
                // from the right edge.
                r.Width -= 16;
                e.Graphics.DrawString(e.Header.Text, e.Font!, columnHeaderStyle, r, format);
            }
            // Draws the direction of the sort
            var startX = e.Bounds.Right - 12;
            // The arrow is centred 12 pixels below the top edge regardless of header height, so it
            // sits high in a tall header.
            var startY = e.Bounds.Top + 12;
            using var p = new GraphicsPath();
            // Ascending draws a downward-pointing triangle and descending an upward one, each 12
            // pixels wide and 6 high.
            var points = SortOrder == SortOrder.Ascending ?
                new[] {
                    new PointF(startX - 6f, startY - 3f), new PointF(startX + 6f, startY - 3f), new PointF(startX, startY + 3f)
                } :
                new[] {
                    new PointF(startX - 6f, startY + 3f), new PointF(startX + 6f, startY + 3f), new PointF(startX, startY - 3f)
                };
            p.AddLines(points);
            e.Graphics.FillPath(columnHeaderStyle, p);
        }

        /// <summary>
        /// Draws the specified item.
        /// </summary>
        /// <param name="e">A DrawListViewItemEventArgs that contains the event data.</param>
        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // Items need default drawing set explicitly, otherwise OwnerDraw would leave them
            // blank.
            e.DrawDefault = true;
            base.OnDrawItem(e);
        }

        /// <summary>
        /// Draws the specified item subitem.
        /// </summary>
        /// <param name="e">A DrawListViewSubItemEventArgs object that contains the event data.</param>
        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawSubItem(e);
        }

        /// <summary>
        /// Gets the StringFormat to draw on a column header.
        /// </summary>
        /// <param name="ha">The horizontal alignment</param>
        /// <returns>The corresponding StringFormat</returns>
        private static StringFormat GetStringFormat(HorizontalAlignment ha)
        {
            return new StringFormat
            {
                Alignment = ha switch
                {
                    HorizontalAlignment.Right => StringAlignment.Far,
                    HorizontalAlignment.Center => StringAlignment.Center,
                    HorizontalAlignment.Left => StringAlignment.Near,
                    _ => StringAlignment.Near
                },
                LineAlignment = StringAlignment.Center
            };
        }
    }
}
