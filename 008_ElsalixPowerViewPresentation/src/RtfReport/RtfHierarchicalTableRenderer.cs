/*
 * Writes a named hierarchical table into an RTF document, one RTF table per page produced by the
 * page manager. For each page it sizes a table for the header levels plus data rows, draws merged
 * column headers, then title rows merged across all columns and shaded with the table header
 * background, then the remaining data cells. Title rows are tracked by absolute row so the data
 * pass skips them. Each page ends with a caption from the table name, marked with a part number
 * when the table spans pages.
 */
using System;
using System.Collections.Generic;
using Elsalix.PowerView.Common;
using DW.RtfWriter;

namespace Elsalix.PowerView.Presentation.RtfReport
{
    public class RtfHierarchicalTableRenderer
    {
        private NamedHierarchicalTable _table;

        public RtfHierarchicalTableRenderer(NamedHierarchicalTable table)
        {
            _table = table;
        }

        public void AppendToDocument(RtfDocument doc)
        {
            SimpleHierarchicalTableRenderer cellRenderer = new SimpleHierarchicalTableRenderer();
            HierarchicalTablePageManager pageManager = new HierarchicalTablePageManager(_table, cellRenderer);
            // Pages are laid out against the document's paper width; each page's partial table is
            // then indexed from its own row 0.
            foreach (var page in pageManager.GetPages(new System.Drawing.RectangleF(0, 0, doc.PaperWidth, 300000)))
            {
                IHierarchicalTable partialTable = page.PartialTable;

                float tableWidth = page.PageTableInfo.RequiredSize.Width;

                // Headers occupy the first rows and data follows, so every data row index is
                // offset by NumberOfColumnHeaderLevels.
                RtfTable table = doc.AddTable(partialTable.NumberOfRows + partialTable.NumberOfColumnHeaderLevels, partialTable.NumberOfDataColumns, tableWidth);
                table.CellPadding = 5;
                table.Margins[Direction.Top] = 4;

                ColorDescriptor titleRowColor = doc.CreateColor(doc.Styles.TableHeaderCell.BackColor);

                // Default font size plus 3 serves as both line spacing and row height for title
                // and data rows.
                float mainFontSize = doc.Styles.Default.FontSize + 3;
                table.SetInnerBorder(BorderStyle.Single, 1f);
                table.SetOuterBorder(BorderStyle.Outset, 1f);

                //draw header
                for (int headerRow = 0; headerRow < partialTable.NumberOfColumnHeaderLevels; headerRow++)
                {
                    int col = 0;
                    // Steps across header columns by each cell's horizontal span, so columns
                    // covered by a span are not visited again in this row.
                    while (col < partialTable.NumberOfDataColumns)
                    {
                        int horizontalSpan = partialTable.GetColumnHeaderColumnSpan(headerRow, col);
                        int verticalSpan = partialTable.GetColumnHeaderRowSpan(headerRow, col);

                        // Cells reporting IsMerged are skipped for both merging and content, so a
                        // span set up earlier is neither merged nor filled twice.
                        bool alreadyMerged = table.Cell(headerRow, col).IsMerged;

                        if (horizontalSpan > 1 || verticalSpan > 1)
                        {
                            if (!alreadyMerged)
                            {
                                table.Merge(headerRow, col, verticalSpan, horizontalSpan);
                            }
                        }

                        if (!alreadyMerged)
                        {
                            RtfTableCell cell = table.Cell(headerRow, col);

                            cell.Width = page.GetHeaderCellWidth(headerRow, col);
                            cell.Alignment = Align.Center;
                            cell.AlignmentVertical = AlignVertical.Center;
                            cell.DefaultCharFormat.FontStyle.addStyle(FontStyleFlag.Bold);

                            //render content
                            RtfParagraph paragraph = cell.AddParagraph();
                            paragraph.Alignment = Align.Center;
                            paragraph.LeftIndent = 2.0f;
                            paragraph.Text = partialTable.GetColumnHeaderText(headerRow, col);
                        }

                        col += horizontalSpan;
                    }
                }
                //draw section titles
                List<int> titleRowList = new List<int>();
                List<TitleRow> titleRows = partialTable.GetTitleRows();
                if (titleRows != null && titleRows.Count > 0)
                {
                    foreach (TitleRow tr in titleRows)
                    {
                        // Title row indices count data rows only, so the header levels are added
                        // to reach the RTF row.
                        int absRow = tr.Row + partialTable.NumberOfColumnHeaderLevels;
                        int column = 0;

                        // The merge and the formatting both use absRow.
                        table.Merge(absRow, 0, 1, partialTable.NumberOfDataColumns);

                        RtfTableCell cell = table.Cell(absRow, column);
                        cell.Alignment = Align.Center;
                        cell.AlignmentVertical = AlignVertical.Center;
                        cell.DefaultCharFormat.BgColor = titleRowColor;
                        cell.DefaultCharFormat.FontStyle.addStyle(FontStyleFlag.Bold);

                        RtfParagraph paragraph = cell.AddParagraph();
                        // The title text is the column 0 value of the title row, which for
                        // RecordInfoTable is the group name.
                        paragraph.Text = partialTable.GetTableValue(column, tr.Row);
                        paragraph.Alignment = Align.Center;
                        paragraph.LeftIndent = 2.0f;
                        paragraph.LineSpacing = mainFontSize;
                        table.SetRowHeight(absRow, mainFontSize);
                        // Recorded so the data pass below leaves the merged title cell alone.
                        titleRowList.Add(absRow);
                    }
                }
                //draw cell values
                for (int row = 0; row < partialTable.NumberOfRows; row++)
                {
                    // titleRowList holds absolute rows, so the data row index is offset by the
                    // header levels before comparing.
                    if (!titleRowList.Contains(row + partialTable.NumberOfColumnHeaderLevels))
                    {
                        int absRow = row + partialTable.NumberOfColumnHeaderLevels;
                        for (int col = 0; col < partialTable.NumberOfDataColumns; col++)
                        {
                            RtfTableCell cell = table.Cell(absRow, col);
                            cell.Width = page.GetColumnWidth(col);
                            cell.AlignmentVertical = AlignVertical.Center;

                            RtfParagraph paragraph = cell.AddParagraph();
                            paragraph.Text = partialTable.GetTableValue(col, row);
                            paragraph.LeftIndent = 2.0f;
                            paragraph.LineSpacing = mainFontSize;
                        }
                        table.SetRowHeight(absRow, mainFontSize);
                    }
                }

                string captionText = _table.Name;
                // A page gets a part number when it continues onto the next or is not the first,
                // e.g. a table split over two pages is captioned "Name [part 1]" and "Name [part
                // 2]", while a single-page table keeps its plain name.
                if (page.PageTableInfo.TableWillContinueOnNextPage || page.PageNumber > 1)
                {
                    captionText = captionText + " [part " + page.PageNumber + "]";
                }
                doc.AddCaption(CaptionType.Table, captionText);
                // A blank paragraph after each caption separates successive page tables.
                doc.AddParagraph(Environment.NewLine);
            }
        }
    }
}
