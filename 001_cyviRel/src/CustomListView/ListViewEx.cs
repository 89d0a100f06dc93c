/*
 * Keeps a table of Cell records laid over the subitems of a details ListView, indexed two ways: by
 * a growing long id handed back to callers, and by subitem object so mouse hits and painting can
 * find the cell. The Create methods append subitems to a row and register a cell, and a span adds
 * blank subitems that map to the same cell. A left click first commits any open editor, then
 * toggles a check, fires a button, or places one editor control over the cell. EndEdit parses that
 * editor back into the cell and raises OnUserEvent only when the value changed. One DrawCell
 * routine paints cells both on screen and on a print Graphics with scaled column widths.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace CustomListView
{
    /// <summary>
    /// An editable property grid drawn on a details ListView. Every cell made by a Create… method is
    /// known by the long it returns; the Get…/Set… methods read and change a cell by that long.
    /// Clicking an editable cell opens an editor over it; a changed value raises OnUserEvent, and
    /// GetUserEventCellItemReference then names the cell. Values set by handle raise no event.
    /// Times are (second, minute, hour), a -1 second meaning a time without seconds; dates are
    /// (day, month, year) and keep a two-digit year two-digit.
    /// </summary>
    public class ListViewEx : ListView
    {
        /// <summary>
        /// Same shape as EventHandler; handlers receive this control as sender and an empty
        /// EventArgs, so the changed cell has to be asked for afterwards.
        /// </summary>
        public delegate void UserEvent(object sender, EventArgs e);
        /// <summary>
        /// Raised by RaiseUserEvent only after userEventCell has been set, so a handler may call
        /// GetUserEventCellItemReference or GetUserEventComboSelection from inside the event.
        /// </summary>
        public event UserEvent OnUserEvent;

        /// <summary>
        /// The kind decides the click action, the editor control, the key filter, the parse on
        /// commit and the drawing. A click on Prompt, Text, SeparatorTitle, Line or ColorPrompt
        /// does nothing.
        /// </summary>
        private enum CellKind
        {
            Prompt, Text, SeparatorTitle, Line, ColorPrompt, Check, Button,
            Edit, Folder, TelNumber, Number, Decimal, Time, Date, Combo, ComboEdit, ComboEditFolderPath
        }

        /// <summary>
        /// One logical cell. It owns the subitem at Column and, when Span is above 1, the blank
        /// subitems that AddCell appended straight after it.
        /// </summary>
        private class Cell
        {
            /// <summary>
            /// Assigned in AddCell from ++lastCellId, so the first id is 1 and neither 0 nor -1
            /// ever names a cell.
            /// </summary>
            public long Id;
            public CellKind Kind;
            public ListViewItem Item;
            /// <summary>
            /// Index into Item.SubItems of the subitem that holds the text. Column 0 is the row's
            /// own first subitem.
            /// </summary>
            public int Column;
            public int Span = 1;
            /// <summary>
            /// Starts true, but it matters only for kinds that react to a click and for the active
            /// look in DrawCell.
            /// </summary>
            public bool Editable = true;
            /// <summary>
            /// Read only by PrintTableRows; screen drawing ignores it.
            /// </summary>
            public bool Printable = true;
            /// <summary>
            /// A masked cell keeps its text and value but is skipped by OnDrawSubItem,
            /// PrintTableRows and OnMouseDown.
            /// </summary>
            public bool Masked;
            public bool Check;
            /// <summary>
            /// Zero or less leaves the TextBox at its default maximum length.
            /// </summary>
            public int MaxLength;
            /// <summary>
            /// A .NET numeric format string used for Number and Decimal text; empty gives the
            /// default ToString form.
            /// </summary>
            public string Format = "";
            /// <summary>
            /// NumberMin and NumberMax are checked only when a value comes back from the editor;
            /// the created value is stored unchecked.
            /// </summary>
            public long Number, NumberMin, NumberMax;
            public double Decimal, DecimalMin, DecimalMax;
            /// <summary>
            /// Time cells hold (second, minute, hour) and date cells hold (day, month, year), in
            /// the order the Create methods take them.
            /// </summary>
            public int A, B, C;
            /// <summary>
            /// When set, C holds a year from 0 to 99 that is shown, and given to the picker, as
            /// that year plus 2000.
            /// </summary>
            public bool TwoDigitYear;
            /// <summary>
            /// ComboTexts and ComboValues are parallel arrays. A non-null ComboTexts is what
            /// several methods test to treat the cell as a combo.
            /// </summary>
            public string[] ComboTexts;
            public int[] ComboValues;
            /// <summary>
            /// The selected value itself, not its position; ComboText looks its position up in
            /// ComboValues.
            /// </summary>
            public int ComboValue;
            /// <summary>
            /// Color.Empty means the control's ForeColor is used.
            /// </summary>
            public Color TextColor = Color.Empty;
            /// <summary>
            /// Empty means a decimal is drawn in one colour; otherwise DrawCell splits it at the
            /// decimal separator.
            /// </summary>
            public Color FractionColor = Color.Empty;
            /// <summary>
            /// Drawn only for ColorPrompt cells.
            /// </summary>
            public Color Swatch;

            /// <summary>
            /// Reads and writes the ListView subitem directly, so the visible text and the cell
            /// text are one store. Item must already be set by AddCell.
            /// </summary>
            public string Text
            {
                get { return Item.SubItems[Column].Text; }
                set { Item.SubItems[Column].Text = value; }
            }
        }

        /// <summary>
        /// Row background for rows whose column-0 cell is a SeparatorTitle.
        /// </summary>
        private static readonly Color separatorColor = Color.FromArgb(220, 230, 240);
        /// <summary>
        /// Row background for all other rows while shadeAllItemBackgrounds is on.
        /// </summary>
        private static readonly Color shadedColor = Color.FromArgb(240, 240, 240);
        /// <summary>
        /// Refused in Folder cells twice: per keystroke in EditorKeyPress and again on commit in
        /// SetValueFromEditor.
        /// </summary>
        private const string folderInvalidChars = "\\/:*?\"<>|";

        /// <summary>
        /// Id lookup used by every method that takes a cell reference.
        /// </summary>
        private readonly Dictionary<long, Cell> cells = new Dictionary<long, Cell>();
        /// <summary>
        /// Every subitem a cell covers, span blanks included, maps to that cell, keyed by the
        /// subitem object. Subitems added by CreateListSeperatorItemSpacers have no entry.
        /// </summary>
        private readonly Dictionary<ListViewItem.ListViewSubItem, Cell> cellsBySubItem = new Dictionary<ListViewItem.ListViewSubItem, Cell>();
        /// <summary>
        /// Only ever grows, even across ClearAllItems and RemoveRow, so an old id can never name a
        /// new cell.
        /// </summary>
        private long lastCellId;
        /// <summary>
        /// Stays -1 until the first user event; FindCell(-1) then finds nothing and the event
        /// getters return empty values.
        /// </summary>
        private long userEventCell = -1;

        /// <summary>
        /// The single open editor and the cell it edits. Both are null when nothing is being
        /// edited, and EndEdit clears them together.
        /// </summary>
        private Control editor;
        private Cell editorCell;

        /// <summary>
        /// Blocks all click actions and draws every cell in its inactive look.
        /// </summary>
        private bool isReadOnly;
        private bool fitLastColumn;
        private bool shadeAll;
        /// <summary>
        /// Set only while FitLastColumn writes the last column's width, so a nested call made
        /// during that write returns at once.
        /// </summary>
        private bool fittingColumn;
        /// <summary>
        /// Set by BeginPrint; when empty, no title line is printed or counted.
        /// </summary>
        private string printHeader = "";

        /// <summary>
        /// Details view and owner drawing are needed because every cell is painted by OnDrawItem
        /// and OnDrawSubItem from column widths.
        /// </summary>
        public ListViewEx()
        {
            View = View.Details;
            OwnerDraw = true;
            FullRowSelect = true;
        }

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            // Switching mode closes any open editor without taking its value.
            set { isReadOnly = value; HideControls(); Invalidate(); }
        }

        public bool lastColumFitToWidth
        {
            get { return fitLastColumn; }
            // Turning this on fits the last column at once; turning it off leaves the width as it
            // is.
            set { fitLastColumn = value; FitLastColumn(); }
        }

        public bool shadeAllItemBackgrounds
        {
            get { return shadeAll; }
            set { shadeAll = value; Invalidate(); }
        }

        #region Rows

        /// <summary>
        /// Starts a row whose column 0 is a Prompt cell holding text. The Create…SubItem calls then
        /// append cells to its right. The id of this first cell is not returned.
        /// </summary>
        public ListViewItem CreateListItem(string text = "")
        {
            ListViewItem item = new ListViewItem(text);
            Items.Add(item);
            AddCell(item, new Cell { Kind = CellKind.Prompt }, 0, 1, "");
            return item;
        }

        /// <summary>
        /// OnDrawItem gives this row the separator colour because its column-0 cell is a
        /// SeparatorTitle; span adds blank subitems covered by the bold title.
        /// </summary>
        public ListViewItem CreateListSeperatorItem(string title, int span)
        {
            ListViewItem item = new ListViewItem(title);
            Items.Add(item);
            AddCell(item, new Cell { Kind = CellKind.SeparatorTitle }, 0, span, "");
            return item;
        }

        /// <summary>
        /// Adds plain subitems with no cell behind them; OnDrawSubItem draws them by its fallback
        /// path. The item is not replaced, despite being passed by ref.
        /// </summary>
        public void CreateListSeperatorItemSpacers(ref ListViewItem item, int count)
        {
            for (int i = 0; i < count; i++)
            {
                item.SubItems.Add("");
            }
        }

        /// <summary>
        /// Behaves exactly like CreateListCheckItem; the result is an ordinary check cell appended
        /// to the given row.
        /// </summary>
        public long CreateListSeperatorCheckItem(ref ListViewItem item, string text, bool check, int span, string tip)
        {
            return AddSubItemCell(item, new Cell { Kind = CellKind.Check, Check = check }, text, span, tip);
        }

        /// <summary>
        /// The whole row is one Line cell spanning the given number of columns, drawn as a rule
        /// through its middle.
        /// </summary>
        public void CreateListSeperatorLineItem(int columns)
        {
            ListViewItem item = new ListViewItem("");
            Items.Add(item);
            AddCell(item, new Cell { Kind = CellKind.Line }, 0, columns, "");
        }

        /// <summary>
        /// The swatch is drawn left of the text and can be changed later with
        /// SetColorPromptColor(row, 0, color).
        /// </summary>
        public ListViewItem CreateListColorPromptItem(string text, Color color, string tip)
        {
            ListViewItem item = new ListViewItem(text);
            Items.Add(item);
            AddCell(item, new Cell { Kind = CellKind.ColorPrompt, Swatch = color }, 0, 1, tip);
            return item;
        }

        /// <summary>
        /// Closes any editor before the items go. ListView.Clear also removes the columns, so they
        /// must be added again. lastCellId is not reset, so old ids stay dead.
        /// </summary>
        public void ClearAllItems()
        {
            HideControls();
            Clear();
            cells.Clear();
            cellsBySubItem.Clear();
        }

        /// <summary>
        /// Closes any editor without commit, drops every cell of the row from both maps, then
        /// removes the row. Later rows move up one index, but their cell ids stay valid because
        /// cells hold their item, not a row number. An out-of-range row throws from Items.
        /// </summary>
        public void RemoveRow(int row)
        {
            HideControls();
            ListViewItem item = Items[row];
            foreach (ListViewItem.ListViewSubItem subItem in item.SubItems)
            {
                Cell cell;
                if (cellsBySubItem.TryGetValue(subItem, out cell))
                {
                    cells.Remove(cell.Id);
                    cellsBySubItem.Remove(subItem);
                }
            }
            Items.RemoveAt(row);
        }

        #endregion

        #region Cells

        /// <summary>
        /// Plain read-only text; a click on it does nothing.
        /// </summary>
        public long CreateListSubItem(ref ListViewItem item, string text, int span = 1)
        {
            return AddSubItemCell(item, new Cell { Kind = CellKind.Text }, text, span, "");
        }

        /// <summary>
        /// Adds a Prompt cell to an existing row; like the row's first cell, it is text that a
        /// click ignores.
        /// </summary>
        public long CreateListPromptSubItem(ref ListViewItem item, string text, int span = 1, string tip = "")
        {
            return AddSubItemCell(item, new Cell { Kind = CellKind.Prompt }, text, span, tip);
        }

        public long CreateListCheckItem(ref ListViewItem item, string text, bool check, int span = 1, string tip = "")
        {
            return AddSubItemCell(item, new Cell { Kind = CellKind.Check, Check = check }, text, span, tip);
        }

        public long CreateListCheckItem(ref ListViewItem item, string text, bool check, string tip)
        {
            return CreateListCheckItem(ref item, text, check, 1, tip);
        }

        /// <summary>
        /// A click with a single press raises OnUserEvent for this cell; there is no value to
        /// change.
        /// </summary>
        public long CreateListButtonSubItem(ref ListViewItem item, string text, int span = 1, string tip = "")
        {
            return AddSubItemCell(item, new Cell { Kind = CellKind.Button }, text, span, tip);
        }

        /// <summary>
        /// Free text in a TextBox limited to maxLength characters; on commit any text is accepted.
        /// </summary>
        public long CreateListEditSubItem(ref ListViewItem item, string text, int maxLength, int span = 1, string tip = "")
        {
            return AddSubItemCell(item, new Cell { Kind = CellKind.Edit, MaxLength = maxLength }, text, span, tip);
        }

        /// <summary>
        /// A text cell whose text must serve as a folder name (the logger identity): characters a
        /// folder name may not hold are refused.
        /// </summary>
        public long CreateListFolderSubItem(ref ListViewItem item, string text, int maxLength, int span = 1, string tip = "")
        {
            return AddSubItemCell(item, new Cell { Kind = CellKind.Folder, MaxLength = maxLength }, text, span, tip);
        }

        /// <summary>
        /// Keystrokes are limited to digits, plus and space, and the committed text is checked
        /// against the same set.
        /// </summary>
        public long CreateListTelNumberSubItem(ref ListViewItem item, string text, int maxLength, int span = 1, string tip = "")
        {
            return AddSubItemCell(item, new Cell { Kind = CellKind.TelNumber, MaxLength = maxLength }, text, span, tip);
        }

        /// <summary>
        /// The value is not checked against min and max here. Example: value 5 with format "000"
        /// shows "005".
        /// </summary>
        public long CreateListNumericSubItem(ref ListViewItem item, long value, long min, long max, string format = "", int span = 1, string tip = "")
        {
            Cell cell = new Cell { Kind = CellKind.Number, Number = value, NumberMin = min, NumberMax = max, Format = format ?? "" };
            return AddSubItemCell(item, cell, value.ToString(cell.Format), span, tip);
        }

        public long CreateListNumericSubItem(ref ListViewItem item, long value, long min, long max, string format, string tip)
        {
            return CreateListNumericSubItem(ref item, value, min, max, format, 1, tip);
        }

        /// <summary>
        /// Example: 12.5 with format "0.00" shows "12.50", with the current culture's decimal
        /// separator.
        /// </summary>
        public long CreateListDecimalSubItem(ref ListViewItem item, double value, double min, double max, string format = "", int span = 1, string tip = "")
        {
            Cell cell = new Cell { Kind = CellKind.Decimal, Decimal = value, DecimalMin = min, DecimalMax = max, Format = format ?? "" };
            return AddSubItemCell(item, cell, value.ToString(cell.Format), span, tip);
        }

        /// <summary>
        /// Always spans one column. A second of -1 makes a time shown and edited as hours and
        /// minutes only.
        /// </summary>
        public long CreateListTimeSubItem(ref ListViewItem item, int second, int minute, int hour, string tip = "")
        {
            Cell cell = new Cell { Kind = CellKind.Time, A = second, B = minute, C = hour };
            return AddSubItemCell(item, cell, TimeText(cell), 1, tip);
        }

        public long CreateListDateSubItem(ref ListViewItem item, int day, int month, int year, string tip = "")
        {
            return CreateListDateSubItem(ref item, day, month, year, 1, tip);
        }

        /// <summary>
        /// A year below 100 marks the date two-digit: year 24 is shown as 2024 but kept and
        /// returned as 24.
        /// </summary>
        public long CreateListDateSubItem(ref ListViewItem item, int day, int month, int year, int span, string tip)
        {
            Cell cell = new Cell { Kind = CellKind.Date, A = day, B = month, C = year, TwoDigitYear = year < 100 };
            return AddSubItemCell(item, cell, DateText(cell), span, tip);
        }

        /// <summary>
        /// A drop-down list of texts, each standing for the value at the same position; the cell is
        /// selected by value, not by position.
        /// </summary>
        public long CreateListComboSubItem(ref ListViewItem item, string[] texts, int[] values, int value, int span = 1, string tip = "")
        {
            return AddComboCell(item, CellKind.Combo, texts, values, value, span, tip);
        }

        public long CreateListComboSubItem(ref ListViewItem item, string[] texts, int[] values, int value, string tip)
        {
            return AddComboCell(item, CellKind.Combo, texts, values, value, 1, tip);
        }

        /// <summary>
        /// The user may type any text; the value changes only when the text matches an entry
        /// exactly.
        /// </summary>
        public long CreateListComboEditSubItem(ref ListViewItem item, string[] texts, int[] values, int value, int span, string tip)
        {
            return AddComboCell(item, CellKind.ComboEdit, texts, values, value, span, tip);
        }

        /// <summary>
        /// Edits like the ComboEdit cell, but its text is drawn with a path ellipsis, keeping the
        /// end of a long path visible.
        /// </summary>
        public long CreateListComboEditFolderPathSubItem(ref ListViewItem item, string[] texts, int[] values, int value, int span, string tip)
        {
            return AddComboCell(item, CellKind.ComboEditFolderPath, texts, values, value, span, tip);
        }

        /// <summary>
        /// A value missing from values gives an empty cell text, while the value itself is still
        /// stored.
        /// </summary>
        private long AddComboCell(ListViewItem item, CellKind kind, string[] texts, int[] values, int value, int span, string tip)
        {
            Cell cell = new Cell { Kind = kind, ComboTexts = texts, ComboValues = values, ComboValue = value };
            return AddSubItemCell(item, cell, ComboText(cell), span, tip);
        }

        /// <summary>
        /// The new subitem is always the last one, so its column is SubItems.Count - 1. A null text
        /// becomes empty.
        /// </summary>
        private long AddSubItemCell(ListViewItem item, Cell cell, string text, int span, string tip)
        {
            item.SubItems.Add(text ?? "");
            return AddCell(item, cell, item.SubItems.Count - 1, span, tip);
        }

        /// <summary>
        /// Binds the cell to its subitem and appends Span - 1 blank subitems mapped to the same
        /// cell. A span below 1 counts as 1. Example: span 3 on column 2 claims columns 2, 3 and 4.
        /// </summary>
        private long AddCell(ListViewItem item, Cell cell, int column, int span, string tip)
        {
            cell.Item = item;
            cell.Column = column;
            cell.Span = Math.Max(1, span);
            // Indexer assignment, so a subitem already mapped is taken over by this cell.
            cellsBySubItem[item.SubItems[column]] = cell;
            for (int i = 1; i < cell.Span; i++)
            {
                // SubItems.Add returns the new subitem, which becomes the key.
                cellsBySubItem[item.SubItems.Add("")] = cell;
            }
            if (!string.IsNullOrEmpty(tip))
            {
                // The tooltip belongs to the whole row, so a later cell's tip replaces an earlier
                // one on the same row.
                item.ToolTipText = tip;
            }
            // The id is assigned last, once the cell is fully bound to its item.
            cell.Id = ++lastCellId;
            cells[cell.Id] = cell;
            return cell.Id;
        }

        #endregion

        #region Reading and changing cells by reference

        /// <summary>
        /// Unknown ids give false here, and empty text or zero in the getters below, rather than
        /// throwing.
        /// </summary>
        public void GetCellCheck(long cellId, out bool check)
        {
            Cell cell = FindCell(cellId);
            check = cell != null && cell.Check;
        }

        public void GetCellText(long cellId, out string text)
        {
            Cell cell = FindCell(cellId);
            text = cell != null ? cell.Text : "";
        }

        /// <summary>
        /// Text is what the cell shows and value is its ComboValue; for an editable combo, typed
        /// text may not match the value.
        /// </summary>
        public void GetCellComboText(long cellId, out string text, out int value)
        {
            Cell cell = FindCell(cellId);
            text = cell != null ? cell.Text : "";
            value = cell != null ? cell.ComboValue : 0;
        }

        public void GetCellDecimal(long cellId, out double value)
        {
            Cell cell = FindCell(cellId);
            value = cell != null ? cell.Decimal : 0;
        }

        public void GetCellNumber(long cellId, out long value)
        {
            Cell cell = FindCell(cellId);
            value = cell != null ? cell.Number : 0;
        }

        /// <summary>
        /// For an unknown id the blank Cell gives all zeros. A no-seconds time returns second as
        /// -1.
        /// </summary>
        public void GetCellTime(long cellId, out int second, out int minute, out int hour)
        {
            Cell cell = FindCell(cellId) ?? new Cell();
            second = cell.A;
            minute = cell.B;
            hour = cell.C;
        }

        public void GetCellDate(long cellId, out int day, out int month, out int year)
        {
            // Year comes back exactly as stored, so a two-digit date returns 24, not 2024.
            Cell cell = FindCell(cellId) ?? new Cell();
            day = cell.A;
            month = cell.B;
            year = cell.C;
        }

        /// <summary>
        /// The reference of the cell whose change raised the last OnUserEvent.
        /// </summary>
        public long GetUserEventCellItemReference()
        {
            // Stays on the last cell even after that cell's row is removed or cleared.
            return userEventCell;
        }

        /// <summary>
        /// True when the last OnUserEvent came from a combo cell; gives its text and value.
        /// </summary>
        public bool GetUserEventComboSelection(out string text, out int value)
        {
            // Any cell with a combo list counts, including editable and folder-path combos.
            Cell cell = FindCell(userEventCell);
            if (cell == null || cell.ComboTexts == null)
            {
                text = "";
                value = 0;
                return false;
            }
            text = cell.Text;
            value = cell.ComboValue;
            return true;
        }

        /// <summary>
        /// Redraws only when the state changes. No OnUserEvent is raised for a change made by code.
        /// </summary>
        public void UpdateCellCheck(long cellId, bool check)
        {
            Cell cell = FindCell(cellId);
            if (cell != null && cell.Check != check)
            {
                cell.Check = check;
                Invalidate();
            }
        }

        /// <summary>
        /// Works on any kind but replaces only the text. A stored number, decimal, time, date or
        /// combo value stays as it was, and its getter keeps returning it.
        /// </summary>
        public void SetCellText(long cellId, string text)
        {
            Cell cell = FindCell(cellId);
            if (cell != null)
            {
                cell.Text = text ?? "";
                Invalidate();
            }
        }

        /// <summary>
        /// TwoDigitYear is worked out again from the new year, so setting 2024 on a cell made with
        /// 24 makes it four-digit.
        /// </summary>
        public void SetCellDate(long cellId, int day, int month, int year)
        {
            Cell cell = FindCell(cellId);
            if (cell != null)
            {
                cell.A = day;
                cell.B = month;
                cell.C = year;
                cell.TwoDigitYear = year < 100;
                cell.Text = DateText(cell);
                Invalidate();
            }
        }

        /// <summary>
        /// Ignored for non-combo cells. A value missing from ComboValues is still stored, and the
        /// cell then shows empty text.
        /// </summary>
        public void SetCellComboValue(long cellId, int value)
        {
            Cell cell = FindCell(cellId);
            if (cell != null && cell.ComboTexts != null)
            {
                cell.ComboValue = value;
                cell.Text = ComboText(cell);
                Invalidate();
            }
        }

        /// <summary>
        /// Replaces both lists and then reselects by value through SetCellComboValue, which
        /// rebuilds the shown text from the new lists.
        /// </summary>
        public void UpdateComboBoxItem(long cellId, string[] texts, int[] values, int value)
        {
            Cell cell = FindCell(cellId);
            if (cell != null && cell.ComboTexts != null)
            {
                cell.ComboTexts = texts;
                cell.ComboValues = values;
                SetCellComboValue(cellId, value);
            }
        }

        /// <summary>
        /// Unlike editor input, the value is neither range-checked nor rounded; only its text
        /// follows the cell's format.
        /// </summary>
        public void UpdateCellDecimalValue(long cellId, double value)
        {
            Cell cell = FindCell(cellId);
            if (cell != null)
            {
                cell.Decimal = value;
                cell.Text = value.ToString(cell.Format);
                Invalidate();
            }
        }

        /// <summary>
        /// Sets the text colour for any kind; Color.Empty returns it to ForeColor.
        /// </summary>
        public void UpdateCellColor(long cellId, Color color)
        {
            Cell cell = FindCell(cellId);
            if (cell != null)
            {
                cell.TextColor = color;
                Invalidate();
            }
        }

        /// <summary>
        /// Draws a decimal cell's whole part in one colour and its fraction in another, as a meter
        /// register is read.
        /// </summary>
        public void UpdateCellDecimalColor(long cellId, Color wholeColor, Color fractionColor)
        {
            // A fraction colour has an effect only on Decimal cells whose text contains the
            // current decimal separator.
            Cell cell = FindCell(cellId);
            if (cell != null)
            {
                cell.TextColor = wholeColor;
                cell.FractionColor = fractionColor;
                Invalidate();
            }
        }

        /// <summary>
        /// Found by position, so column 0 reaches a CreateListColorPromptItem cell. Any cell may
        /// take a swatch, but only ColorPrompt draws one.
        /// </summary>
        public void SetColorPromptColor(int row, int column, Color color)
        {
            Cell cell = FindCell(row, column);
            if (cell != null)
            {
                cell.Swatch = color;
                Invalidate();
            }
        }

        /// <summary>
        /// An editor already open on the cell stays open until it closes in the usual way.
        /// </summary>
        public void MakeCellEditable(long cellId, bool editable)
        {
            Cell cell = FindCell(cellId);
            if (cell != null)
            {
                cell.Editable = editable;
                Invalidate();
            }
        }

        public void MakeCellPrintable(long cellId, bool printable)
        {
            Cell cell = FindCell(cellId);
            if (cell != null)
            {
                // No redraw, because printability does not change the screen.
                cell.Printable = printable;
            }
        }

        /// <summary>
        /// Hides a cell (or shows it again). Returns whether the cell was masked before the call, so
        /// the caller can tell that the state changed and a redraw is due.
        /// </summary>
        public bool MaskCell(long cellId, bool mask)
        {
            // An unknown id returns false, the same answer as an unmasked cell.
            return MaskCell(FindCell(cellId), mask);
        }

        public bool MaskCell(int row, int column, bool mask)
        {
            // The column is a subitem index, and any subitem inside a span finds the span's cell.
            return MaskCell(FindCell(row, column), mask);
        }

        /// <summary>
        /// Masking the cell under edit closes its editor without taking the value, because a masked
        /// cell is neither drawn nor clickable.
        /// </summary>
        private bool MaskCell(Cell cell, bool mask)
        {
            if (cell == null)
            {
                return false;
            }
            bool wasMasked = cell.Masked;
            cell.Masked = mask;
            if (mask && cell == editorCell)
            {
                HideControls();
            }
            Invalidate();
            return wasMasked;
        }

        private Cell FindCell(long cellId)
        {
            Cell cell;
            // Private lookup; every public reader and writer returns a neutral value or does
            // nothing when this yields null.
            return cells.TryGetValue(cellId, out cell) ? cell : null;
        }

        private Cell FindCell(int row, int column)
        {
            // Bounds are checked first, so an off-row click or a column of -1 from ColumnAtX gives
            // null instead of an exception.
            if (row < 0 || row >= Items.Count || column < 0 || column >= Items[row].SubItems.Count)
            {
                return null;
            }
            Cell cell;
            return cellsBySubItem.TryGetValue(Items[row].SubItems[column], out cell) ? cell : null;
        }

        private Cell FindCell(ListViewItem item, int column)
        {
            // A click below the last row has no item, so the lookup ends here with null.
            return item != null ? FindCell(item.Index, column) : null;
        }

        /// <summary>
        /// Hour and minute come from C and B. Example: A = -1, B = 5, C = 9 gives "09:05"; with A =
        /// 7 it gives "09:05:07".
        /// </summary>
        private static string TimeText(Cell cell)
        {
            if (cell.A < 0)
            {
                return string.Format("{0:00}:{1:00}", cell.C, cell.B);
            }
            return string.Format("{0:00}:{1:00}:{2:00}", cell.C, cell.B, cell.A);
        }

        /// <summary>
        /// Day first, then month. Example: day 3, month 4, stored year 24 with TwoDigitYear gives
        /// "03/04/2024".
        /// </summary>
        private static string DateText(Cell cell)
        {
            return string.Format("{0:00}/{1:00}/{2:0000}", cell.A, cell.B, cell.TwoDigitYear ? cell.C + 2000 : cell.C);
        }

        /// <summary>
        /// The value's position in ComboValues picks the text. Example: values {10, 20}, texts
        /// {"a", "b"}, value 20 gives "b". A missing value, or texts shorter than values, gives "".
        /// </summary>
        private static string ComboText(Cell cell)
        {
            int index = Array.IndexOf(cell.ComboValues, cell.ComboValue);
            return index >= 0 && index < cell.ComboTexts.Length ? cell.ComboTexts[index] : "";
        }

        /// <summary>
        /// Counts the characters after the first '.' in the format: "0.00" gives 2 and "0" gives 0.
        /// SetValueFromEditor uses it to round input to the shown precision.
        /// </summary>
        private static int Decimals(string format)
        {
            int point = format.IndexOf('.');
            return point < 0 ? 0 : format.Length - point - 1;
        }

        #endregion

        #region Editing

        /// <summary>
        /// Hides any open cell editor without taking its value.
        /// </summary>
        public void HideControls()
        {
            // Uses the same path as a commit but takes no value, so no OnUserEvent follows.
            EndEdit(false);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The open editor is committed before anything else, even when the click lands on the
            // cell being edited.
            EndEdit(true);
            base.OnMouseDown(e);
            // Only the left button acts on cells; other buttons just close the editor.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            // Hit-tests from the click's y and x with the same column walk that CellBounds uses
            // for placement.
            ListViewItem item = ItemAtY(e.Y);
            Cell cell = FindCell(item, ColumnAtX(item, e.X));
            // Masked, non-editable or read-only cells ignore the click once any editor has been
            // closed.
            if (cell == null || cell.Masked || !cell.Editable || isReadOnly)
            {
                return;
            }
            switch (cell.Kind)
            {
                case CellKind.Check:
                    // A double click also reports a second press with Clicks of 2, and this test
                    // keeps that press from toggling or firing again.
                    if (e.Clicks == 1)
                    {
                        cell.Check = !cell.Check;
                        Invalidate();
                        RaiseUserEvent(cell);
                    }
                    break;
                case CellKind.Button:
                    if (e.Clicks == 1)
                    {
                        RaiseUserEvent(cell);
                    }
                    break;
                case CellKind.Prompt:
                case CellKind.Text:
                case CellKind.SeparatorTitle:
                case CellKind.Line:
                case CellKind.ColorPrompt:
                    break;
                default:
                    // Every other kind opens an editor, on any press count.
                    BeginEdit(cell);
                    break;
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Editor bounds are set once in BeginEdit, so scrolling commits and closes the editor
            // rather than leave it over another row.
            EndEdit(true);
            base.OnMouseWheel(e);
        }

        protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            EndEdit(true);
            base.OnColumnWidthChanged(e);
            // Refits only when a column other than the last changed, so resizing the last column
            // by hand is not undone here.
            if (e.ColumnIndex < Columns.Count - 1)
            {
                FitLastColumn();
            }
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            // A resize commits the editor and then refits the last column to the new client width.
            EndEdit(true);
            base.OnResize(e);
            FitLastColumn();
        }

        /// <summary>
        /// Chooses an editor by kind and seeds it from the cell. Stored time and date fields are
        /// clamped into ranges the picker accepts, so odd values cannot throw here.
        /// </summary>
        private void BeginEdit(Cell cell)
        {
            Control control;
            switch (cell.Kind)
            {
                case CellKind.Time:
                case CellKind.Date:
                    DateTimePicker picker = new DateTimePicker();
                    picker.Format = DateTimePickerFormat.Custom;
                    if (cell.Kind == CellKind.Time)
                    {
                        picker.CustomFormat = cell.A < 0 ? "HH:mm" : "HH:mm:ss";
                        picker.ShowUpDown = true;
                        // Only the time part is used. A no-seconds cell's -1 second is clamped to
                        // 0, and SetValueFromEditor keeps the -1.
                        picker.Value = DateTime.Today.AddHours(Clamp(cell.C, 0, 23)).AddMinutes(Clamp(cell.B, 0, 59)).AddSeconds(Clamp(cell.A, 0, 59));
                    }
                    else
                    {
                        picker.CustomFormat = "dd/MM/yyyy";
                        // Example: day 31, month 2, year 2023 opens on 28/02/2023, because the day
                        // is clamped to the month's length.
                        int year = Clamp(cell.TwoDigitYear ? cell.C + 2000 : cell.C, 1900, 9998);
                        int month = Clamp(cell.B, 1, 12);
                        picker.Value = new DateTime(year, month, Clamp(cell.A, 1, DateTime.DaysInMonth(year, month)));
                    }
                    control = picker;
                    break;
                case CellKind.Combo:
                    ComboBox list = new ComboBox();
                    list.DropDownStyle = ComboBoxStyle.DropDownList;
                    list.Items.AddRange(cell.ComboTexts);
                    // IndexOf gives -1 when the value is missing, which leaves no selection. The
                    // cap covers more values than texts.
                    list.SelectedIndex = Math.Min(Array.IndexOf(cell.ComboValues, cell.ComboValue), list.Items.Count - 1);
                    // Picking an entry commits and closes the list at once, with no need for
                    // Enter.
                    list.SelectionChangeCommitted += delegate { EndEdit(true); };
                    control = list;
                    break;
                case CellKind.ComboEdit:
                case CellKind.ComboEditFolderPath:
                    ComboBox combo = new ComboBox();
                    combo.DropDownStyle = ComboBoxStyle.DropDown;
                    combo.Items.AddRange(cell.ComboTexts);
                    // The combo starts on the cell's current text, which may be typed text outside
                    // the list.
                    combo.Text = cell.Text;
                    control = combo;
                    break;
                default:
                    // Used for Edit, Folder, TelNumber, Number and Decimal cells.
                    TextBox textBox = new TextBox();
                    textBox.BorderStyle = BorderStyle.FixedSingle;
                    if (cell.MaxLength > 0)
                    {
                        textBox.MaxLength = cell.MaxLength;
                    }
                    // An unformatted decimal is shown with "R", so the TextBox holds a string that
                    // parses back to the same double.
                    textBox.Text = cell.Kind == CellKind.Decimal ? cell.Decimal.ToString(cell.Format.Length > 0 ? cell.Format : "R") : cell.Text;
                    textBox.KeyPress += EditorKeyPress;
                    control = textBox;
                    break;
            }
            // The editor covers the cell's full spanned width. Leaving it commits, just as a click
            // elsewhere does.
            control.Font = Font;
            control.Bounds = CellBounds(cell);
            control.KeyDown += EditorKeyDown;
            control.Leave += delegate { EndEdit(true); };
            // Set before focus moves, so the key and leave handlers treat this cell as the one
            // being edited.
            editorCell = cell;
            editor = control;
            Controls.Add(control);
            control.BringToFront();
            control.Focus();
            // A TextBox opens with all its text selected, and a fixed combo opens with its list
            // dropped down.
            if (control is TextBox)
            {
                ((TextBox)control).SelectAll();
            }
            else if (cell.Kind == CellKind.Combo)
            {
                ((ComboBox)control).DroppedDown = true;
            }
        }

        private void EditorKeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits and Escape discards. SuppressKeyPress stops the key also reaching the
            // editor as a character.
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                EndEdit(e.KeyCode == Keys.Enter);
                // Focus returns to the list, since the editor has already been removed and
                // disposed.
                Focus();
            }
        }

        /// <summary>
        /// Keeps keys that can never make a valid value out of number, decimal and telephone cells.
        /// </summary>
        private void EditorKeyPress(object sender, KeyPressEventArgs e)
        {
            // Control characters such as Backspace always pass, so editing keys keep working.
            if (editorCell == null || char.IsControl(e.KeyChar))
            {
                return;
            }
            string allowed;
            switch (editorCell.Kind)
            {
                case CellKind.Number:
                    // Each allowed character is checked alone, not by position, so "1-2" gets
                    // through; the parse on commit is the real test.
                    allowed = "0123456789-";
                    break;
                case CellKind.Decimal:
                    // The separator comes from the current culture, matching the culture the
                    // commit parses with.
                    allowed = "0123456789-" + NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                    break;
                case CellKind.TelNumber:
                    allowed = "0123456789+ ";
                    break;
                case CellKind.Folder:
                    // The rule is reversed here: only the listed characters are refused.
                    e.Handled = folderInvalidChars.IndexOf(e.KeyChar) >= 0;
                    return;
                default:
                    return;
            }
            // Setting Handled drops the character before the TextBox sees it.
            e.Handled = allowed.IndexOf(e.KeyChar) < 0;
        }

        private void EndEdit(bool commit)
        {
            Control control = editor;
            Cell cell = editorCell;
            if (control == null)
            {
                return;
            }
            // Both fields are cleared before anything else, so a nested call from the editor's own
            // Leave or SelectionChangeCommitted handler returns at once.
            editor = null;
            editorCell = null;
            // The value is read before the control is removed and disposed; with commit false,
            // nothing is read.
            bool changed = commit && SetValueFromEditor(cell, control);
            Controls.Remove(control);
            control.Dispose();
            Invalidate();
            // The event fires only after the editor is gone, so a handler sees the new cell text
            // and no open editor.
            if (changed)
            {
                RaiseUserEvent(cell);
            }
        }

        /// <summary>
        /// Takes the editor's value into the cell. A value that does not parse, or lies outside the
        /// cell's bounds, is refused and the cell keeps its value. Returns whether the value changed.
        /// </summary>
        private bool SetValueFromEditor(Cell cell, Control control)
        {
            string text = control.Text;
            switch (cell.Kind)
            {
                // Example: with a range of 0 to 100, "150" is refused, "042" stores 42, and
                // re-entering the current value counts as no change.
                case CellKind.Number:
                    long number;
                    if (!long.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out number) ||
                        number < cell.NumberMin || number > cell.NumberMax || number == cell.Number)
                    {
                        return false;
                    }
                    cell.Number = number;
                    cell.Text = number.ToString(cell.Format);
                    return true;
                // The range is checked on the parsed value, before rounding.
                case CellKind.Decimal:
                    double value;
                    if (!double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ||
                        value < cell.DecimalMin || value > cell.DecimalMax)
                    {
                        return false;
                    }
                    if (cell.Format.Length > 0)
                    {
                        // Rounding before the comparison below means "1.234" on a "0.00" cell
                        // holding 1.23 counts as unchanged. Math.Round's default rounds midpoints
                        // to even.
                        value = Math.Round(value, Decimals(cell.Format));
                    }
                    if (value == cell.Decimal)
                    {
                        return false;
                    }
                    cell.Decimal = value;
                    cell.Text = value.ToString(cell.Format);
                    return true;
                case CellKind.Time:
                    DateTime time = ((DateTimePicker)control).Value;
                    // A no-seconds cell keeps its -1, so only hour and minute can change it.
                    int second = cell.A < 0 ? cell.A : time.Second;
                    if (second == cell.A && time.Minute == cell.B && time.Hour == cell.C)
                    {
                        return false;
                    }
                    cell.A = second;
                    cell.B = time.Minute;
                    cell.C = time.Hour;
                    cell.Text = TimeText(cell);
                    return true;
                case CellKind.Date:
                    DateTime date = ((DateTimePicker)control).Value;
                    // A two-digit cell stores the year modulo 100, so 2031 from the picker is kept
                    // as 31.
                    int year = cell.TwoDigitYear ? date.Year % 100 : date.Year;
                    if (date.Day == cell.A && date.Month == cell.B && year == cell.C)
                    {
                        return false;
                    }
                    cell.A = date.Day;
                    cell.B = date.Month;
                    cell.C = year;
                    cell.Text = DateText(cell);
                    return true;
                case CellKind.Combo:
                    // The selected position is turned into the value at the same position in
                    // ComboValues.
                    int index = ((ComboBox)control).SelectedIndex;
                    if (index < 0 || index >= cell.ComboValues.Length || cell.ComboValues[index] == cell.ComboValue)
                    {
                        return false;
                    }
                    cell.ComboValue = cell.ComboValues[index];
                    cell.Text = ComboText(cell);
                    return true;
                case CellKind.ComboEdit:
                case CellKind.ComboEditFolderPath:
                    // Array.IndexOf needs an exact, case-sensitive match. Typed text matching no
                    // entry is kept as text while ComboValue keeps its old value.
                    int entry = Array.IndexOf(cell.ComboTexts, text);
                    if (entry >= 0 && entry < cell.ComboValues.Length)
                    {
                        cell.ComboValue = cell.ComboValues[entry];
                    }
                    // Falls through to the text comparison below, so no event is raised when the
                    // text is unchanged, even if the value moved.
                    break;
                case CellKind.Folder:
                    // Invalid characters may still arrive by paste, so the whole text is checked
                    // again on commit.
                    if (text.IndexOfAny(folderInvalidChars.ToCharArray()) >= 0)
                    {
                        return false;
                    }
                    break;
                case CellKind.TelNumber:
                    // Trim strips allowed characters from both ends only. Any other character
                    // stops the trim and remains, so "12x3" trims to "x" and is refused.
                    if (text.Trim("0123456789+ ".ToCharArray()).Length > 0)
                    {
                        return false;
                    }
                    break;
            }
            // The shared tail for text-like kinds and editable combos stores the text only when it
            // differs.
            if (text == cell.Text)
            {
                return false;
            }
            cell.Text = text;
            return true;
        }

        private void RaiseUserEvent(Cell cell)
        {
            // The id is stored before the handlers run, so they can query which cell changed.
            userEventCell = cell.Id;
            if (OnUserEvent != null)
            {
                OnUserEvent(this, EventArgs.Empty);
            }
        }

        private static int Clamp(int value, int min, int max)
        {
            // Example: Clamp(31, 1, 28) gives 28, and Clamp(-1, 0, 59) gives 0.
            return Math.Max(min, Math.Min(max, value));
        }

        #endregion

        #region Layout and drawing

        private ListViewItem ItemAtY(int y)
        {
            // A linear scan over row bounds in client coordinates; a y below the last row gives
            // null.
            foreach (ListViewItem item in Items)
            {
                Rectangle bounds = item.Bounds;
                if (y >= bounds.Top && y < bounds.Bottom)
                {
                    return item;
                }
            }
            return null;
        }

        private int ColumnAtX(ListViewItem item, int x)
        {
            if (item == null)
            {
                return -1;
            }
            // Starts at the row's left edge, which follows horizontal scrolling, and adds each
            // column's width in collection order; an x past the last column gives -1.
            int left = item.Bounds.X;
            for (int i = 0; i < Columns.Count; i++)
            {
                left += Columns[i].Width;
                if (x < left)
                {
                    return i;
                }
            }
            return -1;
        }

        private Rectangle CellBounds(Cell cell)
        {
            // Example: column widths 100, 80 and 60 with Column 1 and Span 2 give a left of row.X
            // + 100 and a width of 140. A span past the last column is cut at the columns that
            // exist.
            Rectangle row = cell.Item.Bounds;
            int left = row.X;
            int width = 0;
            for (int i = 0; i < Columns.Count && i < cell.Column + cell.Span; i++)
            {
                if (i < cell.Column)
                {
                    left += Columns[i].Width;
                }
                else
                {
                    width += Columns[i].Width;
                }
            }
            return new Rectangle(left, row.Y, width, row.Height);
        }

        private void FitLastColumn()
        {
            // Does nothing unless fitting is on, no fit is already running, and at least one
            // column exists.
            if (!fitLastColumn || fittingColumn || Columns.Count == 0)
            {
                return;
            }
            // Example: a client width of 500 with earlier columns of 100 and 150 sets the last
            // column to 250. It is never set below 20.
            int width = ClientSize.Width;
            for (int i = 0; i < Columns.Count - 1; i++)
            {
                width -= Columns[i].Width;
            }
            fittingColumn = true;
            Columns[Columns.Count - 1].Width = Math.Max(width, 20);
            fittingColumn = false;
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            // Column headers keep the system look; only rows are owner-painted.
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        /// <summary>
        /// Paints only the row background; each cell's content is drawn afterwards by
        /// OnDrawSubItem.
        /// </summary>
        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            base.OnDrawItem(e);
            if (View != View.Details)
            {
                e.DrawDefault = true;
                return;
            }
            Cell first = FindCell(e.Item, 0);
            // Separator rows take priority over shading, which takes priority over the plain
            // background.
            Color back = first != null && first.Kind == CellKind.SeparatorTitle ? separatorColor : (shadeAll ? shadedColor : BackColor);
            using (Brush brush = new SolidBrush(back))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            base.OnDrawSubItem(e);
            Cell cell;
            // A subitem with no cell, such as a separator spacer, is drawn as plain text.
            if (!cellsBySubItem.TryGetValue(e.SubItem, out cell))
            {
                TextRenderer.DrawText(e.Graphics, e.SubItem.Text, Font, e.Bounds, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                return;
            }
            // A span draws once, from its owning column, across its full bounds. Its other
            // subitems and masked cells draw nothing over the row background.
            if (cell.Column == e.ColumnIndex && !cell.Masked)
            {
                DrawCell(e.Graphics, cell, CellBounds(cell), false);
            }
        }

        /// <summary>
        /// Draws one cell on screen or, with printing set, on a printed page.
        /// </summary>
        private void DrawCell(Graphics g, Cell cell, Rectangle r, bool printing)
        {
            // An active cell shows its field box, combo arrow and enabled check and button looks;
            // printing always uses the plain look.
            bool active = cell.Editable && !isReadOnly && !printing;
            Color textColor = cell.TextColor.IsEmpty ? ForeColor : cell.TextColor;
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
            // Text is inset 2 pixels from each side of the cell.
            Rectangle text = Rectangle.Inflate(r, -2, 0);
            switch (cell.Kind)
            {
                case CellKind.SeparatorTitle:
                    // Bold is made from the control font and disposed after the title is drawn.
                    using (Font bold = new Font(Font, FontStyle.Bold))
                    {
                        DrawText(g, cell.Text, bold, text, textColor, flags, printing);
                    }
                    return;
                case CellKind.Line:
                    // A horizontal rule through the vertical middle, 2 pixels in from each end.
                    g.DrawLine(SystemPens.ControlDark, r.Left + 2, r.Top + r.Height / 2, r.Right - 2, r.Top + r.Height / 2);
                    return;
                case CellKind.ColorPrompt:
                    // A 10-pixel square, outlined in black and centred vertically, with the text
                    // moved to its right.
                    Rectangle swatch = new Rectangle(r.X + 2, r.Y + (r.Height - 10) / 2, 10, 10);
                    using (Brush brush = new SolidBrush(cell.Swatch))
                    {
                        g.FillRectangle(brush, swatch);
                    }
                    g.DrawRectangle(Pens.Black, swatch);
                    text = new Rectangle(swatch.Right + 3, r.Y, r.Right - swatch.Right - 3, r.Height);
                    break;
                case CellKind.Check:
                    // A 13-pixel box. On paper it is a black outline with a two-line tick, not the
                    // screen check-box look.
                    Rectangle box = new Rectangle(r.X + 2, r.Y + (r.Height - 13) / 2, 13, 13);
                    if (printing)
                    {
                        g.DrawRectangle(Pens.Black, box);
                        if (cell.Check)
                        {
                            g.DrawLine(Pens.Black, box.Left + 2, box.Top + 6, box.Left + 5, box.Bottom - 3);
                            g.DrawLine(Pens.Black, box.Left + 5, box.Bottom - 3, box.Right - 2, box.Top + 2);
                        }
                    }
                    else
                    {
                        ControlPaint.DrawCheckBox(g, box, (cell.Check ? ButtonState.Checked : ButtonState.Normal) | (active ? ButtonState.Flat : ButtonState.Inactive));
                    }
                    text = new Rectangle(box.Right + 3, r.Y, r.Right - box.Right - 3, r.Height);
                    break;
                case CellKind.Button:
                    if (!printing)
                    {
                        // The button face is drawn only on screen; printing shows just its centred
                        // text.
                        ControlPaint.DrawButton(g, Rectangle.Inflate(r, -1, -1), active ? ButtonState.Normal : ButtonState.Inactive);
                    }
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;
                case CellKind.Prompt:
                case CellKind.Text:
                    break;
                default:
                    // The editable kinds get a window-coloured field while active, and combo cells
                    // also get an arrow that narrows the text area.
                    if (active)
                    {
                        Rectangle field = Rectangle.Inflate(r, -1, -1);
                        g.FillRectangle(SystemBrushes.Window, field);
                        g.DrawRectangle(SystemPens.ControlDark, field.X, field.Y, field.Width - 1, field.Height - 1);
                        if (cell.ComboTexts != null)
                        {
                            Rectangle arrow = new Rectangle(field.Right - field.Height, field.Y + 1, field.Height - 1, field.Height - 2);
                            ControlPaint.DrawComboButton(g, arrow, ButtonState.Flat);
                            text.Width -= arrow.Width;
                        }
                    }
                    if (cell.Kind == CellKind.ComboEditFolderPath)
                    {
                        // Path ellipsis trims from the middle of a long path, keeping its start
                        // and end.
                        flags = (flags & ~TextFormatFlags.EndEllipsis) | TextFormatFlags.PathEllipsis;
                    }
                    break;
            }
            // Example: "123.45" with a fraction colour draws "123" in the text colour and ".45" in
            // the fraction colour, placed right after the measured width of "123".
            int point = cell.Text.IndexOf(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, StringComparison.Ordinal);
            if (cell.Kind == CellKind.Decimal && !cell.FractionColor.IsEmpty && point >= 0)
            {
                string whole = cell.Text.Substring(0, point);
                // Measured with the same engine that draws it, GDI+ on paper or TextRenderer on
                // screen, with no padding so the two parts meet.
                int width = printing ? (int)g.MeasureString(whole, Font, PointF.Empty, StringFormat.GenericTypographic).Width
                    : TextRenderer.MeasureText(g, whole, Font, text.Size, flags | TextFormatFlags.NoPadding).Width;
                DrawText(g, whole, Font, text, textColor, flags | TextFormatFlags.NoPadding, printing);
                text = new Rectangle(text.X + width, text.Y, Math.Max(0, text.Width - width), text.Height);
                DrawText(g, cell.Text.Substring(point), Font, text, cell.FractionColor, flags | TextFormatFlags.NoPadding, printing);
                return;
            }
            DrawText(g, cell.Text, Font, text, textColor, flags, printing);
        }

        private static void DrawText(Graphics g, string text, Font font, Rectangle r, Color color, TextFormatFlags flags, bool printing)
        {
            // Screen text goes through TextRenderer; printed text goes through Graphics.DrawString
            // with the flags translated below.
            if (!printing)
            {
                TextRenderer.DrawText(g, text, font, r, color, flags);
                return;
            }
            using (StringFormat format = new StringFormat(StringFormat.GenericTypographic))
            using (Brush brush = new SolidBrush(color))
            {
                format.LineAlignment = StringAlignment.Center;
                // Only HorizontalCenter is carried over from the flags. Printed text is always
                // centred vertically, cut with an ellipsis and kept on one line.
                format.Alignment = (flags & TextFormatFlags.HorizontalCenter) != 0 ? StringAlignment.Center : StringAlignment.Near;
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.FormatFlags |= StringFormatFlags.NoWrap;
                g.DrawString(text, font, brush, r, format);
            }
        }

        #endregion

        #region Printing

        /// <summary>
        /// Starts a print run; the header is printed as a title line above the table.
        /// </summary>
        public void BeginPrint(string header)
        {
            // A null header prints no title.
            printHeader = header ?? "";
        }

        public int GetTablePrintHeight(Graphics g)
        {
            // Counts every row plus the column header line, plus a title line when set. Example:
            // 10 rows with a title give 12 lines.
            int lines = Items.Count + 1 + (printHeader.Length > 0 ? 1 : 0);
            return lines * PrintRowHeight(g);
        }

        /// <summary>
        /// Prints the rows first to last as a table across the rectangle's width, its top at top.
        /// The columns keep their screen proportions; masked and unprintable cells are left blank.
        /// </summary>
        public void PrintTableRows(Graphics g, int firstRow, int lastRow, Rectangle rect, int top)
        {
            // The scale maps screen widths onto the page. Example: columns summing to 350 on a
            // 700-wide rectangle print twice as wide. The title and column headers are printed
            // again on each call.
            int rowHeight = PrintRowHeight(g);
            int total = 0;
            foreach (ColumnHeader column in Columns)
            {
                total += column.Width;
            }
            if (total <= 0)
            {
                return;
            }
            float scale = (float)rect.Width / total;
            int y = top;
            if (printHeader.Length > 0)
            {
                DrawText(g, printHeader, Font, new Rectangle(rect.X, y, rect.Width, rowHeight), ForeColor, TextFormatFlags.Default, true);
                y += rowHeight;
            }
            float x = rect.X;
            using (Font bold = new Font(Font, FontStyle.Bold))
            {
                foreach (ColumnHeader column in Columns)
                {
                    DrawText(g, column.Text, bold, new Rectangle((int)x, y, (int)(column.Width * scale), rowHeight), ForeColor, TextFormatFlags.Default, true);
                    x += column.Width * scale;
                }
            }
            // A rule under the column headers, across the full rectangle width.
            g.DrawLine(Pens.Black, rect.X, y + rowHeight, rect.Right, y + rowHeight);
            y += rowHeight;
            // The row range is inclusive and clipped to the rows that exist, so a lastRow past the
            // end just stops at the last row.
            for (int row = Math.Max(0, firstRow); row <= lastRow && row < Items.Count; row++)
            {
                ListViewItem item = Items[row];
                x = rect.X;
                for (int column = 0; column < Columns.Count; column++)
                {
                    int width = (int)(Columns[column].Width * scale);
                    Cell cell = FindCell(row, column);
                    // Subitems with no cell print as plain text. Span continuations map to a cell
                    // with another Column and print nothing.
                    if (cell == null && column < item.SubItems.Count)
                    {
                        DrawText(g, item.SubItems[column].Text, Font, new Rectangle((int)x, y, width, rowHeight), ForeColor, TextFormatFlags.Default, true);
                    }
                    else if (cell != null && cell.Column == column && cell.Printable && !cell.Masked)
                    {
                        // A spanning cell is printed as wide as all the scaled columns it covers,
                        // within the column count.
                        for (int i = column + 1; i < column + cell.Span && i < Columns.Count; i++)
                        {
                            width += (int)(Columns[i].Width * scale);
                        }
                        DrawCell(g, cell, new Rectangle((int)x, y, width, rowHeight), true);
                    }
                    // x is kept as a float, so each column's truncated width does not add up into
                    // drift across the row.
                    x += Columns[column].Width * scale;
                }
                y += rowHeight;
            }
        }

        private int PrintRowHeight(Graphics g)
        {
            // "Ag" covers ascender and descender; its height is rounded up and 2 pixels are added
            // for spacing.
            return (int)Math.Ceiling(g.MeasureString("Ag", Font).Height) + 2;
        }

        #endregion
    }
}
