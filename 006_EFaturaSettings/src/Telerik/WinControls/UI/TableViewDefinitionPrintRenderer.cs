/*
 * Prints a grid's table view page by page. DrawPage builds a printer-context row layout and
 * measures the columns either to fill the page width or at the grid's own size. It can center the
 * table, then prints the header row and walks a traverser row by row. Group rows are drawn as one
 * wide cell through PrintRowWideCell, and other rows cell by cell through PrintRow. Between calls
 * the renderer keeps the page the traverser is on, whether the first-page header is pending, and a
 * cached row-wide size; Reset puts all three back to their starting values.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    [ComVisible(false)]
    public class TableViewDefinitionPrintRenderer : BaseGridPrintRenderer
    {
        /// <summary>
        /// Page that the traverser's current rows belong to. It advances each time a page fills,
        /// and rows are drawn only while it equals the requested page number.
        /// </summary>
        private int currentPage;
        /// <summary>
        /// True from Reset until the first DrawPage call, so the header shown because of
        /// ShowColumnHeaders appears only on page one.
        /// </summary>
        private bool firstPage;
        /// <summary>
        /// Width and height of a row-wide cell, computed once by GetRowSize. Size.Empty means it
        /// has not been computed yet.
        /// </summary>
        private Size rowSize;

        public TableViewDefinitionPrintRenderer(RadGridView grid) : base(grid)
        {
            this.rowSize = Size.Empty;
        }

        /// <summary>
        /// Computes the size on the first call, then returns the cached value whatever row is
        /// passed, until Reset clears it. Width adds the widths of the arranged columns, skipping
        /// row header and indent columns. CellSpacing is added to a column's width once some width
        /// has already been summed: with widths 100, 80 and 50 and spacing 2, the width is 100 + 82
        /// + 52 = 234. Height is the first passed row's layout height plus RowSpacing.
        /// </summary>
        protected virtual Size GetRowSize(GridViewRowInfo row, TableViewRowLayout rowLayout)
        {
            if (this.rowSize == Size.Empty)
            {
                int rowWidth = 0;
                int rowHeight = rowLayout.GetRowHeight(row) + GridView.TableElement.RowSpacing;

                foreach (GridViewColumn col in rowLayout.RenderColumns)
                {
                    if (col is GridViewRowHeaderColumn || col is GridViewIndentColumn)
                    {
                        continue;
                    }

                    // Columns without arrange info are left out of the width, just as PrintRow
                    // skips them.
                    TableViewCellArrangeInfo arrangeInfo = rowLayout.LayoutImpl.GetArrangeInfo(col);
                    if (arrangeInfo != null)
                    {
                        int columnWidth = rowLayout.GetColumnWidth(col);
                        if (rowWidth != 0)
                        {
                            columnWidth += GridView.TableElement.CellSpacing;
                        }

                        rowWidth += columnWidth;
                    }
                }

                this.rowSize = new Size(rowWidth, rowHeight);
            }

            return this.rowSize;
        }

        /// <summary>
        /// Draws a row as a single cell of the cached row-wide size at the given position; DrawPage
        /// uses it for group rows.
        /// </summary>
        protected virtual void PrintRowWideCell(GridViewRowInfo row, TableViewRowLayout rowLayout, GridPrintSettings settings, int currentX, int currentY, Graphics graphics)
        {
            Size rowSize = this.GetRowSize(row, rowLayout);
            Rectangle bounds = new Rectangle(new Point(currentX, currentY), rowSize);
            // In right-to-left mode with more than one scrollable column, the cell is drawn one
            // pixel narrower.
            if (this.GridView.RightToLeft == RightToLeft.Yes &&
                rowLayout.ScrollableColumns.Count > 1)
            {
                bounds.Width -= 1;
            }
            // Rows that are not group rows keep this default element, with no text set here.
            CellPrintElement print = new CellPrintElement();
            if (row is GridViewGroupRowInfo)
            {
                print = CreateGroupCellPrintElement(row as GridViewGroupRowInfo);
                // Keeps group row fonts the same across the print. A font already in settings
                // overrides the element's font; otherwise the first group row's font is stored in
                // settings and reused by later group rows.
                if (print.Font != settings.GroupRowFont)
                {
                    if (settings.GroupRowFont != null)
                    {
                        print.Font = settings.GroupRowFont;
                    }
                    else
                    {
                        settings.GroupRowFont = print.Font;
                    }
                }
            }

            print.TextPadding = this.GridView.PrintStyle.CellPadding;
            print.RightToLeft = this.GridView.RightToLeft == RightToLeft.Yes;
            // Formatting handlers get a null column, and the element painted is the one the args
            // hold after the handlers ran. The paint event is raised after painting, so its
            // handlers can draw over the cell.
            PrintCellFormattingEventArgs ea = new PrintCellFormattingEventArgs(row, null, print);
            OnPrintCellFormatting(ea);
            ea.PrintCell.Paint(graphics, bounds);
            PrintCellPaintEventArgs pp = new PrintCellPaintEventArgs(graphics, row, null, bounds);
            OnPrintCellPaint(pp);
        }

        /// <summary>
        /// Draws a row cell by cell, one cell for each arranged column other than row header and
        /// indent columns. Each cell is placed by the layout's arrange info, relative to (currentX,
        /// currentY).
        /// </summary>
        protected virtual void PrintRow(GridViewRowInfo row, TableViewRowLayout rowLayout, GridPrintSettings settings, 
            int currentX, int currentY, Graphics graphics)
        {
            foreach (GridViewColumn col in rowLayout.RenderColumns)
            {
                if (col is GridViewRowHeaderColumn || col is GridViewIndentColumn)
                {
                    continue;
                }

                TableViewCellArrangeInfo arrangeInfo = rowLayout.LayoutImpl.GetArrangeInfo(col);
                if (arrangeInfo != null)
                {
                    // An OffsetX of -1 is treated as the left edge of the row.
                    int x = arrangeInfo.OffsetX == -1 ? 0 : arrangeInfo.OffsetX;
                    int y = (int)arrangeInfo.Bounds.Y;
                    int width = rowLayout.GetColumnWidth(col);
                    // Each cell is as tall as the row plus RowSpacing, so the cells also cover the
                    // gap to the next row.
                    int height = rowLayout.GetRowHeight(row) + GridView.TableElement.RowSpacing;
                    RectangleF cellBounds = new RectangleF(x, y, width, height);
                    cellBounds.Offset(currentX, currentY);

                    GridViewCellInfo cell;
                    CellPrintElement print;

                    // Picks the print element by row kind. Header cells come from the master
                    // view's table header row, summary cells from the summary row, and image cells
                    // from an image element; all other cells get a data element. Each text kind
                    // keeps its font in line with its own setting in settings, the same way group
                    // rows do, while image cells skip that.
                    if (row is GridViewTableHeaderRowInfo)
                    {
                        cell = this.GridView.MasterView.TableHeaderRow.Cells[col.Name];
                        print = CreateHeaderCellPrintElement(col);
                        if (print.Font != settings.HeaderCellFont)
                        {
                            if (settings.HeaderCellFont != null)
                            {
                                print.Font = settings.HeaderCellFont;
                            }
                            else
                            {
                                settings.HeaderCellFont = print.Font;
                            }
                        }
                    }
                    else if (row is GridViewSummaryRowInfo)
                    {
                        GridViewSummaryRowInfo summaryRow = (GridViewSummaryRowInfo)row;
                        cell = summaryRow.Cells[col.Name];
                        print = CreateSummaryCellPrintElement(cell);
                        if (print.Font != settings.SummaryCellFont)
                        {
                            if (settings.SummaryCellFont != null)
                            {
                                print.Font = settings.SummaryCellFont;
                            }
                            else
                            {
                                settings.SummaryCellFont = print.Font;
                            }
                        }
                    }
                    else
                    {
                        cell = row.Cells[col.Name];
                        
                        if (col is GridViewImageColumn)
                        {
                            print = CreateImageCellPrintElement(cell);
                        }
                        else
                        {
                            print = CreateDataCellPrintElement(cell);
                            if (print.Font != settings.CellFont)
                            {
                                if (settings.CellFont != null)
                                {
                                    print.Font = settings.CellFont;
                                }
                                else
                                {
                                    settings.CellFont = print.Font;
                                }
                            }
                        }
                    }

                    print.TextPadding = this.GridView.PrintStyle.CellPadding;
                    print.RightToLeft = this.GridView.RightToLeft == RightToLeft.Yes;

                    // Converting to Rectangle truncates the fractional coordinates and sizes
                    // toward zero.
                    Rectangle rowBounds = new Rectangle((int)cellBounds.X, (int)cellBounds.Y, (int)cellBounds.Width, (int)cellBounds.Height);
                    PrintCellFormattingEventArgs ea = new PrintCellFormattingEventArgs(row, col, print);
                    OnPrintCellFormatting(ea);
                    ea.PrintCell.Paint(graphics, rowBounds);
                    PrintCellPaintEventArgs pp = new PrintCellPaintEventArgs(graphics, row, col, rowBounds);
                    OnPrintCellPaint(pp);
                }
            }
        }

        /// <summary>
        /// Draws one page of rows. Rows that belong to pages before pageNumber are walked and
        /// measured but not drawn, so a call for a later page still moves the traverser past them.
        /// Drawing stops when the requested page fills up or the traverser has no more rows.
        /// </summary>
        public override void DrawPage(PrintGridTraverser traverser, Rectangle drawArea, Graphics graphics, GridPrintSettings settings, int pageNumber)
        {
            bool stopDraw = this.currentPage != pageNumber;
            // Compute the bounds of the print area and the grid
            int currentX = drawArea.X;
            int currentY = drawArea.Y;

            // Create the generic row layout.
            TableViewRowLayout rowLayout = new TableViewRowLayout();
            // Hidden columns are laid out only when the settings ask for them.
            rowLayout.IgnoreColumnVisibility = settings.PrintHiddenColumns;
            rowLayout.Context = GridLayoutContext.Printer;
            rowLayout.Initialize(this.GridView.TableElement);

            // Total width of the row header and indent columns, which are laid out but never
            // printed; widths of 20 and 15 give 35.
            int tableOffset = 0;
            foreach (GridViewColumn col in rowLayout.RenderColumns)
            {
                if (col is GridViewRowHeaderColumn || col is GridViewIndentColumn)
                {
                    tableOffset += rowLayout.GetColumnWidth(col);
                }
            }

            GridViewAutoSizeColumnsMode xauto, newauto;

            // FitPageWidth measures in Fill mode at the page width plus tableOffset, so the
            // printed columns alone share the page width. The template's own mode is restored
            // right away, inside BeginUpdate/EndUpdate(false). Other modes measure at the grid's
            // current size with no auto sizing.
            if (settings.FitWidthMode == PrintFitWidthMode.FitPageWidth)
            {
                this.GridView.BeginUpdate();
                xauto = rowLayout.ViewTemplate.AutoSizeColumnsMode;
                rowLayout.ViewTemplate.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Fill;
                rowLayout.MeasureRow(new SizeF(drawArea.Width + tableOffset, drawArea.Height));
                rowLayout.ViewTemplate.AutoSizeColumnsMode = xauto;
                this.GridView.EndUpdate(false);
            }
            else
            {
                this.GridView.BeginUpdate();
                newauto = rowLayout.ViewTemplate.AutoSizeColumnsMode;
                rowLayout.ViewTemplate.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.None;
                rowLayout.MeasureRow(new SizeF(this.GridView.Width, this.GridView.Height));
                rowLayout.ViewTemplate.AutoSizeColumnsMode = newauto;
                this.GridView.EndUpdate(false);
            }

            SizeF size = rowLayout.DesiredSize;

            // Printed width of the table, without the unprinted header and indent columns.
            int tableWidth = (int)size.Width - tableOffset;
            
            // If the width of the grid is less than the print area, center
            // it horizontally.
            if (settings.FitWidthMode == PrintFitWidthMode.NoFitCentered)
            {
                // An 800-wide area and a 600-wide table move the table 100 to the right; a table
                // wider than the area gets a negative shift.
                currentX += (drawArea.Width - tableWidth) / 2;
            }

            // Draw the header if it should be drawn on each page or draw it
            // when we are on the first page.
            if ((this.GridView.ShowColumnHeaders && this.firstPage && pageNumber == 1) || settings.PrintHeaderOnEachPage)
            {
                // Printed when column headers are shown and this is the first call, for page one.
                // With PrintHeaderOnEachPage set it is printed on every page, even if headers are
                // hidden. The header's height plus RowSpacing pushes the first row down.
                this.PrintRow(
                    this.GridView.MasterView.TableHeaderRow,
                    rowLayout,
                    settings,
                    currentX,
                    currentY,
                    graphics);

                currentY += rowLayout.GetRowHeight(this.GridView.MasterView.TableHeaderRow) + this.GridView.TableElement.RowSpacing;
            }

            this.firstPage = false;
            // sizeY tracks how full a page being skipped is, starting just below the header, while
            // currentY tracks the page being drawn.
            int sizeY = currentY;

            while (traverser.MoveNext())
            {
                // Only group, data and summary rows take space; any other row from the traverser
                // is passed over.
                if (traverser.Current is GridViewGroupRowInfo || traverser.Current is GridViewDataRowInfo || traverser.Current is GridViewSummaryRowInfo)
                {
                    int rowHeight = 0;

                    // Group rows use the cached row-wide height, which already includes
                    // RowSpacing, and other rows use the layout's height.
                    if (traverser.Current is GridViewGroupRowInfo)
                    {
                        rowHeight = this.GetRowSize(traverser.Current, rowLayout).Height;
                    }
                    else
                    {
                        rowHeight = rowLayout.GetRowHeight(traverser.Current);
                    }

                    // If we have reached the end of the page, finish.
                    if (currentY + rowHeight >= drawArea.Bottom || sizeY + rowHeight >= drawArea.Bottom)
                    {
                        // A row that does not fit goes back to the traverser, so the next page, or
                        // the next DrawPage call, starts with it. sizeY then restarts at the top
                        // of the new page and currentPage moves on. If the page just finished was
                        // the requested one, the loop ends here.
                        traverser.MovePrevious();

                        sizeY = currentY;
                        stopDraw = this.currentPage != pageNumber;
                        this.currentPage++;

                        if (!stopDraw)
                        {
                            break;
                        }
                    }
                    else if (traverser.Current is GridViewGroupRowInfo)
                    {
                        // With PrintGrouping off, group rows are neither drawn nor counted toward
                        // the page height.
                        if (settings.PrintGrouping)
                        {
                            // Rows on the requested page are drawn and advance currentY; rows on
                            // an earlier page only advance sizeY.
                            if (this.currentPage == pageNumber)
                            {
                                this.PrintRowWideCell(traverser.Current, rowLayout, settings, currentX, currentY, graphics);
                                currentY += rowHeight + GridView.TableElement.RowSpacing;
                            }
                            else
                                sizeY += rowHeight + GridView.TableElement.RowSpacing;
                        }
                    }
                    else if (!(traverser.Current is GridViewSummaryRowInfo) || settings.PrintSummaries)
                    {
                        // Summary rows count only when PrintSummaries is set, while data rows
                        // always count. They are drawn or only measured by the same page test used
                        // for group rows.
                        if (this.currentPage == pageNumber)
                        {
                            this.PrintRow(traverser.Current, rowLayout, settings, currentX, currentY, graphics);
                            currentY += rowHeight + GridView.TableElement.RowSpacing;
                        }
                        else
                            sizeY += rowHeight + GridView.TableElement.RowSpacing;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the renderer to the start of a print: page 1, the first-page header pending, and
        /// the row-wide size to be computed again.
        /// </summary>
        public override void Reset()
        {
            this.currentPage = 1;
            this.firstPage = true;
            this.rowSize = Size.Empty;
        }

        /// <summary>
        /// Reports TableViewDefinition as this renderer's view definition type.
        /// </summary>
        public override Type ViewDefinitionType
        {
            get
            {
                return typeof(TableViewDefinition);
            }
        }
    }
}
