/*
 * Drives ListViewEx on a real form that has been shown. Synthetic left-button mouse-downs open a
 * cell's editor and then commit it, the way a user's clicks do. The tests check that number and
 * decimal cells refuse values outside their bounds without raising OnUserEvent. They also check
 * that accepted edits and user clicks on a check box raise it with the cell's reference, and that
 * values changed by reference from inside the handler read back without raising another event.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CustomListView;
using Xunit;

namespace Tests
{
    public class ListViewExTests
    {
        // Clicks a cell the way the mouse does, so that the grid's own editing path runs.
        private class ClickableListViewEx : ListViewEx
        {
            /// <summary>
            /// The click lands 5 pixels into the row, past the widths of every earlier column, at
            /// the row's vertical middle. With widths 150 and 100, column 2 is hit at bounds.X +
            /// 255.
            /// </summary>
            public void ClickCell(int row, int column)
            {
                Rectangle bounds = Items[row].Bounds;
                int x = bounds.X + 5;
                for (int i = 0; i < column; i++)
                {
                    x += Columns[i].Width;
                }
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, bounds.Y + bounds.Height / 2, 0));
            }

            public void TypeAndLeave(int row, int column, string text)
            {
                ClickCell(row, column);
                // An open editor must be the grid's only TextBox child, since Single throws
                // otherwise.
                Controls.OfType<TextBox>().Single().Text = text;
                // A second click near the bottom-left of the client area, away from the edited
                // cell, ends the edit so the grid either accepts or refuses the text.
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 1, ClientSize.Height - 2, 0));
            }
        }

        /// <summary>
        /// Runs check from the form's Shown event, when handles and item bounds exist. A failure is
        /// caught so the form can still close and Application.Run can return, then it is rethrown
        /// wrapped.
        /// </summary>
        private static void OnShownGrid(Action<ClickableListViewEx> check)
        {
            Form form = new Form();
            form.ClientSize = new Size(600, 300);
            ClickableListViewEx grid = new ClickableListViewEx();
            grid.Dock = DockStyle.Fill;
            grid.Columns.Add("Parameter", 150, HorizontalAlignment.Left);
            grid.Columns.Add("Value", 100, HorizontalAlignment.Left);
            grid.Columns.Add("Value", 100, HorizontalAlignment.Left);
            form.Controls.Add(grid);
            Exception failure = null;
            form.Shown += (s, e) =>
            {
                try
                {
                    check(grid);
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                form.Close();
            };
            Application.Run(form);
            form.Dispose();
            if (failure != null)
            {
                throw new Exception("grid check failed", failure);
            }
        }

        [Fact]
        public void EditedNumberOrDecimalOutsideItsBoundsIsRefused()
        {
            OnShownGrid(grid =>
            {
                ListViewItem item = grid.CreateListItem("Divider");
                // The number is 50 within 1..100 and the decimal 2.5 within 0.0..25.5. Typing 500
                // and 30 exceeds both maxima, so both cells keep their values and no event fires.
                // Typing 100 equals the maximum, so it is accepted and fires once.
                long number = grid.CreateListNumericSubItem(ref item, 50, 1, 100, "", "");
                long dec = grid.CreateListDecimalSubItem(ref item, 2.5, 0.0, 25.5, "0.000", 1, "");
                int events = 0;
                grid.OnUserEvent += (s, e) => events++;
                grid.Refresh();

                grid.TypeAndLeave(0, 1, "500");
                grid.TypeAndLeave(0, 2, "30");
                grid.GetCellNumber(number, out long n);
                grid.GetCellDecimal(dec, out double d);
                Assert.Equal(50, n);
                Assert.Equal(2.5, d);
                Assert.Equal(0, events);

                grid.TypeAndLeave(0, 1, "100");
                grid.GetCellNumber(number, out n);
                Assert.Equal(100, n);
                Assert.Equal(1, events);
                Assert.Equal(number, grid.GetUserEventCellItemReference());
            });
        }

        [Fact]
        public void UserCheckRaisesEventAndValuesSetByHandleReadBackWithoutOne()
        {
            OnShownGrid(grid =>
            {
                ListViewItem item = grid.CreateListItem("Stop");
                long check = grid.CreateListCheckItem(ref item, "Enable", false);
                // The combo starts on value 3, which is Linear. The handler sets 7, so Cyclic is
                // what reads back.
                long combo = grid.CreateListComboSubItem(ref item, new[] { "Cyclic", "Linear" }, new[] { 7, 3 }, 3);
                ListViewItem upload = grid.CreateListSeperatorItem("Recording", 2);
                long uploadCheck = grid.CreateListSeperatorCheckItem(ref upload, "Upload", false, 1, "");
                int events = 0;
                grid.OnUserEvent += (s, e) =>
                {
                    events++;
                    // These changes are made through the cell references inside the handler. The
                    // event count staying at 1 shows that neither raises another event.
                    grid.UpdateCellCheck(uploadCheck, true);
                    grid.SetCellComboValue(combo, 7);
                };
                grid.Refresh();

                grid.ClickCell(0, 1);
                Assert.Equal(1, events);
                Assert.Equal(check, grid.GetUserEventCellItemReference());
                // The event came from a check cell, so there is no combo selection to report.
                Assert.False(grid.GetUserEventComboSelection(out string text, out int value));
                grid.GetCellCheck(check, out bool isChecked);
                grid.GetCellCheck(uploadCheck, out bool isUpload);
                grid.GetCellComboText(combo, out text, out value);
                Assert.True(isChecked && isUpload);
                Assert.Equal("Cyclic", text);
                Assert.Equal(7, value);
            });
        }
    }
}
