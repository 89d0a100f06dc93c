/*
 * Shows report data in a grid and prints it. On screen, the column header cells are painted by
 * hand with a gradient and shadowed text. Body cells get their colour and font from the owning
 * ReportViewTabPage and are then painted by the grid's default painting. For printing, BeginPrint
 * stores the heading and legend data and resets currentPrintPage. documentPrintPage then runs once
 * per page. Each run replays the layout of every row from the start and draws only the rows of the
 * current page. currentPrintPage is the state shared between runs.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace cyviRel {
public class ReportViewDataGrid : DataGridView
{
	private Color seperatorGradientColor1 = Color.FromArgb(0, 108, 143);
	private Color seperatorGradientColor2 = Color.FromArgb(127, 166, 191);
	/// <summary>
	/// Owner that is asked for each cell's colouring, both while painting and while printing.
	/// </summary>
	public ReportViewTabPage parentReportView;

	public ReportViewDataGrid(ReportViewTabPage parent)
	{
		this.parentReportView = parent;
		InitializeComponent();
	}

	private void InitializeComponent()
	{
		this.DoubleBuffered = true;
		this.CellPainting += this.dataGridView1_CellPainting;
	}

	private void dataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
	{
		// RowIndex -1 is the column header row; it is painted completely here and e.Handled
		// suppresses the default painting.
		if (e.RowIndex == -1) {
			// The cell is inset by 1 px at top and left and shrunk by 4, so the grid lines drawn
			// below stay visible; bounds (0,0,100,24) give (1,1,96,20).
			Rectangle innerRect = new Rectangle(e.CellBounds.X + 1, e.CellBounds.Y + 1, e.CellBounds.Width - 4, e.CellBounds.Height - 4);
			Rectangle r = new Rectangle(innerRect.X, innerRect.Y, innerRect.Width, innerRect.Height);
			Color color = Color.FromArgb(0, 108, 143);
			Color color2 = Color.FromArgb(127, 166, 191);
			using (Brush gridBrush = new SolidBrush(GridColor)) {
				using (Brush cellBackGroundBrush = new SolidBrush(e.CellStyle.BackColor)) {
					using (Pen gridPen = new Pen(gridBrush)) {
						e.Graphics.FillRectangle(cellBackGroundBrush, e.CellBounds);
						// Vertical gradient from the light colour at the top to the dark colour at
						// the bottom.
						Brush brush = new LinearGradientBrush(r, color2, color, LinearGradientMode.Vertical);
						e.Graphics.FillRectangle(brush, r);
						brush.Dispose();
						Pen pen = new Pen(color);
						e.Graphics.DrawLine(pen, r.X, r.Y + r.Height - 1, r.X + r.Width, r.Y + r.Height - 1);
						pen.Dispose();
						e.Graphics.DrawLine(gridPen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
						e.Graphics.DrawLine(gridPen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom);
						int textX = e.CellBounds.X + 4;
						// Adds a swatch in the header's ForeColor to the first column only. For a
						// 24 px high cell at X the rect ends as (X+4, Y+5, 22, 11), and the text
						// moves to X+33.
						if (e.ColumnIndex == 0 && RowCount > 1) {
							SolidBrush solidBrush = new SolidBrush(e.CellStyle.ForeColor);
							Rectangle rect = e.CellBounds;
							rect.Height -= 9;
							rect.Y += 4;
							rect.Width = rect.Height * 3;
							rect.X += 4;
							rect.Y += 1;
							rect.Height -= 4;
							rect.Width /= 2;
							e.Graphics.FillRectangle(solidBrush, rect);
							solidBrush.Dispose();
							Pen pen2 = new Pen(Color.Black);
							e.Graphics.DrawRectangle(pen2, rect);
							pen2.Dispose();
							textX = rect.X + rect.Width + rect.Width / 3;
						}
						int textY = e.CellBounds.Y + e.CellBounds.Height / 2 - e.CellStyle.Font.Height / 2;
						Brush brush2 = new SolidBrush(color);
						// The text is drawn in the dark colour 1 px down and right, then again in
						// white on top, which gives a drop shadow.
						e.Graphics.DrawString((string)e.Value, e.CellStyle.Font, brush2, textX + 1, textY + 1);
						brush2.Dispose();
						Brush brush3 = new SolidBrush(Color.White);
						e.Graphics.DrawString((string)e.Value, e.CellStyle.Font, brush3, textX, textY);
						brush3.Dispose();
						e.Handled = true;
						return;
					}
				}
			}
		}

		bool hasColour;
		bool coloured;
		bool bold;
		Color cellColour;
		if (e.ColumnIndex > 0) {
			// Value cells are numbered without the title column, as row*(ColumnCount-1)+(col-1),
			// computed in long. With 5 columns, row 2 col 3 gives 2*4+2=10.
			long cellIndex = e.RowIndex;
			cellIndex *= ColumnCount - 1;
			cellIndex += e.ColumnIndex - 1;
			hasColour = parentReportView.GetGridValueCellColour(cellIndex, out coloured, out cellColour, out bold);
		} else {
			hasColour = parentReportView.GetGridRowTitleColour(e.RowIndex, out coloured, out cellColour, out bold);
		}

		if (hasColour) {
			// Both fonts are built once from the first styled cell and reused; the "bold" variant
			// is also underlined.
			if (this.gridFont == null) {
				this.gridFont = new Font(e.CellStyle.Font, FontStyle.Regular);
				this.gridFontBold = new Font(e.CellStyle.Font, FontStyle.Bold | FontStyle.Underline);
			}

			if (coloured) {
				// Only the CellStyle is changed; the default painting that follows applies it.
				e.CellStyle.BackColor = cellColour;
				e.CellStyle.ForeColor = Color.White;
			}

			if (bold) {
				e.CellStyle.Font = this.gridFontBold;
				return;
			}

			e.CellStyle.Font = this.gridFont;
		}
	}
  
	private Font gridFont = null;
	private Font gridFontBold = null;
	private int currentPrintPage;
	private string printTitleString;
	private string printNameString;
	private string[] printReportConfigStrings;
	private Color[] printReportConfigStringColours;

	/// <summary>
	/// Must run before the first page. The colours array is indexed in parallel with the strings,
	/// so it must be at least as long.
	/// </summary>
	public void BeginPrint(string title, string graphName, string[] reportConfigStrings, Color[] reportConfigStringsColors)
	{
		currentPrintPage = 0;
		printTitleString = title;
		printNameString = graphName;
		printReportConfigStrings = reportConfigStrings;
		printReportConfigStringColours = reportConfigStringsColors;
	}

	public void documentPrintPage(object sender, PrintPageEventArgs e)
	{
		e.HasMorePages = false;
		Font font = new Font("Arial", 9f, FontStyle.Regular);
		Font boldFont = new Font("Arial", 9f, FontStyle.Bold | FontStyle.Underline);
		Rectangle marginBounds = e.MarginBounds;
		// A line is one ninth taller than the font; a 15 px font gives 16.
		int lineHeight = font.Height + font.Height / 8;
		int rowCount = RowCount;
		int printPage = 0;
		int yPos = marginBounds.Top;
		printingHeadersFooters.printHeaderStruct printParameters = default;
		ConfigurationStore.Configuration.GetInstance().GetPrintingHeaderImageLeft(out printParameters.headerImageFileLeftEnable, out printParameters.headerImageFileLeft, out printParameters.headerImageFileLeftScalingPercentage);
		ConfigurationStore.Configuration.GetInstance().GetPrintingHeaderImageCenter(out printParameters.headerImageFileCenterEnable, out printParameters.headerImageFileCenter, out printParameters.headerImageFileCenterScalingPercentage);
		ConfigurationStore.Configuration.GetInstance().GetPrintingHeaderImageRight(out printParameters.headerImageFileRightEnable, out printParameters.headerImageFileRight, out printParameters.headerImageFileRightScalingPercentage);
		printingHeadersFooters.PrintingHeadersFooters headerFooterPrinter = new printingHeadersFooters.PrintingHeadersFooters(printParameters);
		int headerHeight = headerFooterPrinter.PrintHeaderAndTitle(e.Graphics, e.MarginBounds, printPage, currentPrintPage, printTitleString);
		SizeF nameSize = e.Graphics.MeasureString(printNameString, font);
		int nameSpacing = 2 * font.Height;
		SizeF spacerSize = e.Graphics.MeasureString("AAAAA", font);
		int configSpacing = 2 * font.Height;
		// The document name, centred, and the legend row are drawn only on the first page.
		if (currentPrintPage == 0) {
			yPos += headerHeight;
			e.Graphics.DrawString(printNameString, font, Brushes.Black, marginBounds.Left + (marginBounds.Width - nameSize.Width) / 2f, (float)yPos);
			yPos += nameSpacing;
			if (printReportConfigStrings != null && printReportConfigStrings.Length != 0) {
				int xPos = marginBounds.Left;
				for (int i = 0; i < printReportConfigStrings.Length; i++) {
					SizeF textSize = e.Graphics.MeasureString(printReportConfigStrings[i], font);
					SolidBrush solidBrush = new SolidBrush(printReportConfigStringColours[i]);
					Rectangle rect = default(Rectangle);
					rect.X = xPos;
					rect.Y = yPos;
					// Each legend entry is a swatch of height lineHeight-9 and twice that width,
					// followed by its text. With lineHeight 16 the swatch is 7x14. All entries go
					// on one line.
					rect.Height = lineHeight - 9;
					rect.Y += 4;
					rect.Width = rect.Height * 2;
					rect.X += 4;
					e.Graphics.FillRectangle(solidBrush, rect);
					solidBrush.Dispose();
					Pen pen = new Pen(Color.Black);
					e.Graphics.DrawRectangle(pen, rect);
					pen.Dispose();
					e.Graphics.DrawString(printReportConfigStrings[i], font, Brushes.Black, rect.X + rect.Width + rect.Width / 2, (float)yPos);
					xPos += (int)textSize.Width;
					xPos += rect.Width + rect.Width / 2;
					xPos += (int)spacerSize.Width;
				}

				yPos += configSpacing;
			}
		}

		// Room is kept for the footer so that rows stop above it.
		marginBounds.Height -= headerFooterPrinter.GetFooterHeight();
		int count = Columns.Count;
		int[] columnX = new int[count];
		columnX[0] = marginBounds.Left;
		int totalWidth = 0;
		for (int j = 0; j < count; j++) {
			totalWidth += Columns[j].Width;
		}

		// Column positions are scaled so the columns fill the margin width. Widths 100,50,50 on a
		// 600 px margin start at Left, Left+300 and Left+450.
		for (int k = 1; k < count; k++) {
			columnX[k] = columnX[k - 1] + (int)((float)Columns[k - 1].Width * ((float)marginBounds.Width / (float)totalWidth));
		}

		Rectangle headerRect = default(Rectangle);
		headerRect.X = marginBounds.Left;
		headerRect.Width = marginBounds.Right - headerRect.X;
		headerRect.Y = yPos;
		headerRect.Height = lineHeight;
		Brush brush = new LinearGradientBrush(headerRect, this.seperatorGradientColor1, this.seperatorGradientColor2, LinearGradientMode.Vertical);
		e.Graphics.FillRectangle(brush, headerRect);
		brush.Dispose();
		for (int l = 0; l < Columns.Count; l++) {
			string text;
			if (l == 0) {
				// The first column's heading comes from WordFiles text 189 instead of the grid's
				// header.
				text = WordFiles.Words.GetText(189);
			} else {
				text = Columns[l].HeaderText;
			}

			e.Graphics.DrawString(text, font, Brushes.White, columnX[l], yPos);
		}

		int headerRowHeight = lineHeight + lineHeight / 8;
		yPos += headerRowHeight;
		// The last grid row is left out of printing.
		rowCount--;
		// printPage is still 0 here, so this runs on every page after the first. It adds the
		// height of the first page's heading, so the replay breaks the rows at the same places as
		// when page 0 was printed.
		if (printPage == 0 && currentPrintPage != 0) {
			yPos += headerHeight;
			yPos += nameSpacing;
			if (printReportConfigStrings != null && printReportConfigStrings.Length != 0) {
				yPos += configSpacing;
			}
		}

		// Finds the rows whose every cell is selected. Printing then covers the first through the
		// last such row, including unselected rows between them; with none, it covers all rows.
		bool selectionFound = false;
		int firstSelected = 0;
		int lastSelected = rowCount;
		bool rowSelected = false;
		for (int n = 0; n < rowCount; n++) {
			rowSelected = true;
			for (int m = 0; m < ColumnCount; m++) {
				if (!Rows[n].Cells[m].Selected) {
					rowSelected = false;
				}
			}

			if (rowSelected) {
				if (!selectionFound) {
					firstSelected = n;
					lastSelected = n;
					selectionFound = true;
				} else {
					lastSelected = n;
				}
			}
		}

		int startRow = 0;
		if (selectionFound) {
			startRow = firstSelected;
			rowCount = lastSelected + 1;
		}

		// Pages before the current one are only measured. When one fills, printPage advances and
		// row-- retries the same row on the next page. Once the current page fills, later rows are
		// only counted, so printPage ends at the last page index.
		for (int row = startRow; row < rowCount; row++) {
			if (printPage == currentPrintPage) {
				if (yPos < marginBounds.Bottom - lineHeight) {
					for (int col = 0; col < ColumnCount; col++) {
						string cellText = Rows[row].Cells[col].Value.ToString();
						Color color;
						bool coloured;
						bool bold;
						bool hasColour;
						if (col > 0) {
							long cellIndex = row;
							cellIndex *= ColumnCount - 1;
							cellIndex += col - 1;
							hasColour = parentReportView.GetGridValueCellColour(cellIndex, out coloured, out color, out bold);
						} else {
							hasColour = parentReportView.GetGridRowTitleColour(row, out coloured, out color, out bold);
						}

						if (hasColour) {
							// Coloured cells use their colour, bold-underlined if bold. A styled
							// cell that is not coloured prints black in the bold-underlined font
							// whatever its bold flag.
							if (coloured && bold) {
								Brush brush2 = new SolidBrush(color);
								e.Graphics.DrawString(cellText, boldFont, brush2, columnX[col], yPos);
								brush2.Dispose();
							} else if (coloured) {
								Brush brush3 = new SolidBrush(color);
								e.Graphics.DrawString(cellText, font, brush3, columnX[col], yPos);
								brush3.Dispose();
							} else {
								e.Graphics.DrawString(cellText, boldFont, Brushes.Black, columnX[col], yPos);
							}
						} else {
							e.Graphics.DrawString(cellText, font, Brushes.Black, columnX[col], yPos);
						}
					}

					yPos += lineHeight;
					continue;
				}

				printPage++;
				yPos = marginBounds.Top;
				e.HasMorePages = true;
				yPos += headerRowHeight;
			} else if (yPos < marginBounds.Bottom - lineHeight) {
				yPos += lineHeight;
			} else {
				yPos = marginBounds.Top;
				printPage++;
				yPos += headerRowHeight;
				row--;
			}
		}

		headerFooterPrinter.PrintFooter(e.Graphics, marginBounds, printPage, currentPrintPage);
		font.Dispose();
		boldFont.Dispose();
		currentPrintPage++;
		// After the last page the counter returns to 0, so the next print starts at page 0.
		if (!e.HasMorePages) {
			currentPrintPage = 0;
		}
	}
}
}
