/*
 * xUnit tests that run the add-in's two commands through Execute on an in-memory project built by
 * SampleProject. Each run disposes its User afterwards, and tests read that User's Warnings count.
 * Copy tests find the elements a command made by taking ids above the highest id that existed
 * before the run, which works because the document numbers elements from a rising counter. Table
 * tests split the note text into lines and tab-separated cells and check each column.
 */
using System;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RevitHost;
using Xunit;
using P = RevitHost.SampleProject;

namespace CalvaLix.Tests
{
    /// <summary>
    /// Обе команды надстройки через Execute, как их запускает хост по CalvaLix.addin
    /// </summary>
    public class CommandTests
    {
        private const string CopyRooms = "GroupAnnotationTools.AnnotateGroupCommand";

        private static Result Run(string className, P project, User user)
        {
            // The using block disposes the User once Execute returns, including when it throws.
            using (user)
            {
                string message = "";
                // The message text is discarded, and an empty ElementSet is passed as the elements
                // argument.
                return P.LoadCommand(className).Execute(project.Data, ref message, new ElementSet());
            }
        }

        // Группа с именем CALVALIX и аннотацией с кодом code на виде view
        private static void AddCalvalixGroup(P project, View view, int code, string number)
        {
            ElementSet members = new ElementSet();
            members.Insert(project.NewLabel(view, code, "(1) F1", number, 1));
            // A group's name is its GroupType's name, so this sets the name on the new group type.
            project.Doc.Create.NewGroup(members).Name = "CALVALIX 1";
        }

        [Fact]
        public void CopyRoomsCopiesGroupOntoTickedViews()
        {
            P project = new P("(12) F3", "7", 25.5);
            project.Select();
            AddCalvalixGroup(project, project.Views[1], 100, "9");
            // Highest id before the run; any element with a larger id was made by the command.
            int last = new FilteredElementCollector(project.Doc).Max(e => e.Id.IntegerValue);

            Assert.Equal(Result.Succeeded, Run(CopyRooms, project, new User(true, 1, 2)));

            // Every view after index 0 is expected to get its own copy.
            foreach (View view in project.Views.Skip(1))
            {
                // The view collector returns only elements owned by that view, which separates the
                // copies by view.
                Element[] made = new FilteredElementCollector(project.Doc, view.Id).Where(e => e.Id.IntegerValue > last).ToArray();
                DetailCurve[] curves = made.OfType<DetailCurve>().ToArray();
                Assert.Equal(4, curves.Length);
                foreach (DetailCurve curve in curves)
                {
                    // Both ends of every frame line must sit at the elevation of the view's level.
                    Assert.Equal(view.GenLevel.Elevation, curve.GeometryCurve.get_EndPoint(0).Z);
                    Assert.Equal(view.GenLevel.Elevation, curve.GeometryCurve.get_EndPoint(1).Z);
                    Assert.Equal(project.MainFrame.Id, P.Param(curve, P.LineStyle).AsElementId());
                }
                Assert.Equal(new[] { "12", "F3" }, made.OfType<TextNote>().Select(t => t.Text));
                foreach (TextNote note in made.OfType<TextNote>())
                {
                    //надпись вдоль линии: единичный вектор вверх слева от направления текста, ширина – длина линии
                    Assert.Equal(1, note.UpDirection.GetLength(), 9);
                    // The z part of Base × Up must be 1 to nine places, so Up turns
                    // counter-clockwise from Base.
                    Assert.Equal(1, note.BaseDirection.X * note.UpDirection.Y - note.BaseDirection.Y * note.UpDirection.X, 9);
                    Assert.True(note.Width > 0);
                }

                AnnotationSymbol label = made.OfType<AnnotationSymbol>().Single();
                // Expected are code 101, the formula and area given to the constructor ("(12) F3",
                // 25.5), and the target view's name as Floor.
                Assert.Equal(101, P.Param(label, P.Code).AsInteger());
                Assert.Equal("(12) F3", P.Param(label, P.Formula).AsString());
                Assert.Equal(25.5, P.Param(label, P.Area).AsDouble());
                Assert.Equal(view.Name, P.Param(label, P.Floor).AsString());
                // Seven members: the four curves, the two notes and the label checked above.
                Assert.Equal(7, made.OfType<Group>().Single().Members.Size);
            }
            //номер: на виде 2 больше номера аннотации есть номер 9 в группе CALVALIX
            AnnotationSymbol copied = new FilteredElementCollector(project.Doc, project.Views[1].Id).OfType<AnnotationSymbol>().Last();
            // The last symbol on Views[1] is the copy, and its number is the group label's 9 plus
            // 1, giving 10.
            Assert.Equal("10", P.Param(copied, P.Number).AsString());
        }

        [Fact]
        public void CopyRoomsStopsOnCancelAndOnBadInput()
        {
            //Отмена: ничего не добавлено
            P project = Selected();
            // Element count before the run; a cancelled run must leave it unchanged.
            int count = new FilteredElementCollector(project.Doc).Count();
            Assert.Equal(Result.Cancelled, Run(CopyRooms, project, new User(false, 1)));
            Assert.Equal(count, new FilteredElementCollector(project.Doc).Count());

            //ничего не выбрано
            FailsWithOneWarning(new P());

            //код аннотации не 101
            project = Selected();
            // Setting code 102 on the selected label must make the run fail.
            P.Param(project.Label, P.Code).Set(102);
            FailsWithOneWarning(project);

            //нет типа аннотации
            project = Selected();
            // Removing the label's type from the document must make the run fail.
            project.Doc.Delete(project.LabelType);
            FailsWithOneWarning(project);

            //на виде уже есть главная рамка: группа CALVALIX с кодом 101
            project = Selected();
            AddCalvalixGroup(project, project.Views[1], 101, "3");
            FailsWithOneWarning(project);
        }

        private static P Selected()
        {
            P project = new P();
            project.Select();
            return project;
        }

        // Копирование на вид 2 показывает предупреждение и даёт Failed
        private static void FailsWithOneWarning(P project)
        {
            // A fresh User for each call, so Warnings counts only this run.
            User user = new User(true, 1);
            Assert.Equal(Result.Failed, Run(CopyRooms, project, user));
            Assert.Equal(1, user.Warnings);
        }

        [Fact]
        public void UpdateTableWritesOneLinePerLabelOrderedByNumber()
        {
            P project = new P("(12) F3", "7", 25.5);
            project.Select();
            // Labels with numbers 12 and 3, each with a floor value, placed on different views.
            P.Param(project.NewLabel(project.Views[2], 101, "(2) F1", "12", 100), P.Floor).Set("Этаж 3");
            P.Param(project.NewLabel(project.Views[1], 101, "(1) F1", "3", 10), P.Floor).Set("Этаж 2");
            // A symbol of another type name, which UpdateTable must skip.
            project.Doc.Create.NewAnnotationSymbol(new XYZ(), project.Doc.Add(new AnnotationSymbolType { Name = "Стрелка" }), project.Views[0]);

            Assert.Equal(Result.Succeeded, Run("UpdateTable.UpdateTable", project, new User()));

            string[][] rows = project.Table.Text.Split(new[] { "\r\n" }, StringSplitOptions.None).Select(l => l.Split('\t')).ToArray();
            // Rows are sorted by integer value, 3, 7, 12, whereas a string sort would give 12, 3,
            // 7.
            Assert.Equal(new[] { "3", "7", "12" }, rows.Select(r => r[0]));
            // The label made by the constructor has no floor set, so its middle cell is empty.
            Assert.Equal(new[] { "Этаж 2", "", "Этаж 3" }, rows.Select(r => r[1]));
            //площадь в м2 проекта, два знака
            double[] areas = rows.Select(r => double.Parse(r[2], CultureInfo.CurrentCulture)).ToArray();
            // Areas 10, 25.5 and 100 give 0.93, 2.37 and 9.29, which matches square feet to square
            // metres (10 × 0.0929 = 0.929, rounded to 0.93).
            Assert.Equal(new[] { 0.93, 2.37, 9.29 }, areas);
        }

        [Fact]
        public void UpdateTableLeavesTableOnCancelAndFailsWithoutSelection()
        {
            P project = new P();
            project.Select();
            project.Table.Text = "старая";
            Assert.Equal(Result.Cancelled, Run("UpdateTable.UpdateTable", project, new User(false)));
            // The old text survives because the note is written only after the loop finishes.
            Assert.Equal("старая", project.Table.Text);

            User user = new User();
            // A new project with nothing selected must fail with exactly one warning.
            Assert.Equal(Result.Failed, Run("UpdateTable.UpdateTable", new P(), user));
            Assert.Equal(1, user.Warnings);
        }
    }
}
