/*
 * Drives two WinForms dialogs directly, without a user. ErrorListDlg is filled with text, shown
 * and checked for visibility. The Levels grid is given two rows, and clicks are simulated through
 * the Click helper, which invokes the grid's protected content-click handler by reflection.
 */
using System.Reflection;
using System.Windows.Forms;
using MelsaRo;
using Xunit;

namespace CalvaLix.Tests
{
    public class DialogTests
    {
        [Fact]
        public void ErrorListDlgOpensWithText()
        {
            using (ErrorListDlg dlg = new ErrorListDlg())
            {
                dlg.rTextBoxErrors.Text = "Ошибка: нет уровня";
                dlg.Show();
                // Pumps queued window messages so the shown form is processed before the
                // assertions run.
                Application.DoEvents();
                Assert.True(dlg.Visible);
                Assert.Equal("Ошибка: нет уровня", dlg.rTextBoxErrors.Text);
            }
        }

        [Fact]
        public void LevelsClickSwapsGroundOfThatRow()
        {
            string above = StringDecoder.DecodeBase64Text("QQBiAG8AdgBlACAAZwByAG8AdQBuAGQA");
            string under = StringDecoder.DecodeBase64Text("VQBuAGQAZQByACAAZwByAG8AdQBuAGQA");
            using (Levels dlg = new Levels())
            {
                DataGridView grid = dlg.LevelsGrid;
                grid.Rows.Add("Этаж 1", above, above);
                grid.Rows.Add("Этаж 2", above, above);

                // A click in column 2 of row 0 sets both columns 1 and 2 of that row to under and
                // leaves row 1 untouched. The next click in column 1 sets them back to above, so a
                // click toggles the whole row.
                Click(grid, 2, 0);
                Assert.Equal(new object[] { under, under, above, above }, new[] { grid[1, 0].Value, grid[2, 0].Value, grid[1, 1].Value, grid[2, 1].Value });
                Click(grid, 1, 0);
                Assert.Equal(new object[] { above, above }, new[] { grid[1, 0].Value, grid[2, 0].Value });
                //колонка уровня ничего не меняет
                Click(grid, 0, 1);
                Assert.Equal(above, grid[1, 1].Value);
            }
        }

        // Щелчок по содержимому ячейки: собственное событие таблицы
        private static void Click(DataGridView grid, int column, int row)
        {
            // OnCellContentClick is protected, so reflection is used to raise CellContentClick as
            // a real click would, which runs the handler the dialog attached.
            typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(column, row) });
        }
    }
}
