// Пример хоста: делает за Revit его часть на заглушке stubs/RevitAPI (не Revit).
// Строит небольшой документ, загружает команду из CalvaLix.addin, выбирает группу комнат и таблицу,
// запускает Execute и печатает результат и то, что команда добавила или изменила.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    /// <summary>
    /// Документ примера: виды на уровнях, группа комнат с аннотацией и рамкой, таблица площадей
    /// </summary>
    public class SampleProject
    {
        #region Литералы надстройки (имена, с которыми сравнивает её код)

        /// <summary>
        /// Every name here is kept encoded and is only ever used through D, so the names created in
        /// the document and the names Param looks up are both the decoded text.
        /// </summary>
        public const string LabelName = "VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAATABBAEIARQBMACAATgBVAE0AQgBFAFIA";
        public const string Code = "VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAAQwBPAEQARQA=";
        public const string Formula = "VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAARgBPAFIATQBVAEwAQQA=";
        public const string Number = "VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAATgBVAE0AQgBFAFIA";
        public const string Area = "VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAAQQBSAEUAQQA=";
        public const string Type = "VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAAVABZAFAARQA=";
        public const string Floor = "VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAARgBMAE8ATwBSAA==";
        public const string TextType = "VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAAVABFAFgAVAAxAA==";
        public const string MainFrameStyle = "VABPAFYATgBBACAAQQBVAFQATwBBAFIARQBBACAATQBBAEkATgAgAEYAUgBBAE0ARQA=";
        public const string LineStyle = "TABpAG4AZQAgAFMAdAB5AGwAZQA=";

        #endregion

        /// <summary>
        /// Doc receives every element the sample builds; Data wraps it through a UI document and is
        /// what Main passes to Execute.
        /// </summary>
        public Document Doc = new Document();
        public ExternalCommandData Data;
        public List<View> Views = new List<View>();
        public AnnotationSymbolType LabelType;
        public AnnotationSymbol Label;
        public GraphicsStyle MainFrame;
        public Group RoomGroup;
        public TextNote Table;

        /// <summary>
        /// The defaults are the same values Main uses when arguments are left out. Parameter
        /// definitions are added before NewLabel runs, because NewLabel looks each one up by name.
        /// </summary>
        public SampleProject(string formula = "(12) F3", string number = "7", double area = 25.5)
        {
            Autodesk.Revit.ApplicationServices.Application app = new Autodesk.Revit.ApplicationServices.Application();
            Data = new ExternalCommandData { Application = new UIApplication(app) { ActiveUIDocument = new UIDocument(Doc) } };
            // Lengths are set to meters and areas to square meters.
            Doc.ProjectUnit.get_FormatOptions(UnitType.UT_Length).Units = DisplayUnitType.DUT_METERS;
            Doc.ProjectUnit.get_FormatOptions(UnitType.UT_Area).Units = DisplayUnitType.DUT_SQUARE_METERS;

            //виды на уровнях
            for (int i = 0; i < 3; i++)
            {
                // The three levels sit at elevations 0, 10 and 20, named with suffixes 1 to 3, and
                // each gets one view.
                Level level = Doc.Add(new Level { Name = "Уровень " + (i + 1), Elevation = 10 * i });
                Views.Add(Doc.Add(new View { Name = "Этаж " + (i + 1), GenLevel = level }));
            }
            // The first view is made active, and the group and the table are placed in it as well.
            Doc.ActiveView = Views[0];

            //типы аннотации и текста, стили линий
            LabelType = Doc.Add(new AnnotationSymbolType { Name = D(LabelName) });
            // Code is an integer, Formula, Number, Type and Floor are text, and Area is a double
            // of area type. NewLabel sets only Code, Formula, Number and Area, so Type and Floor
            // stay unset.
            LabelType.Parameters.Insert(new Parameter(new Definition(D(Code), ParameterType.Integer), StorageType.Integer));
            foreach (string name in new[] { Formula, Number, Type, Floor })
                LabelType.Parameters.Insert(new Parameter(new Definition(D(name), ParameterType.Text), StorageType.String));
            LabelType.Parameters.Insert(new Parameter(new Definition(D(Area), ParameterType.Area), StorageType.Double));
            Doc.Add(new TextNoteType { Name = D(TextType) });
            // This second line style is added to the document but not kept in a field.
            Doc.Add(new GraphicsStyle { Name = "Тонкие линии" });
            MainFrame = Doc.Add(new GraphicsStyle { Name = D(MainFrameStyle) });

            //группа комнат: аннотация и рамка из четырёх линий
            ElementSet members = new ElementSet();
            Label = NewLabel(Views[0], 101, formula, number, area);
            members.Insert(Label);
            // The corners form a 20 by 10 rectangle, and (i + 1) % 4 joins each corner to the
            // next, so i = 3 closes the frame from (0,10) back to (0,0).
            XYZ[] corners = { new XYZ(0, 0, 0), new XYZ(20, 0, 0), new XYZ(20, 10, 0), new XYZ(0, 10, 0) };
            for (int i = 0; i < 4; i++)
            {
                DetailCurve line = Doc.Create.NewDetailCurve(Views[0], app.Create.NewLine(corners[i], corners[(i + 1) % 4], true));
                // Only the first edge, from (0,0) to (20,0), gets the LineStyle parameter with
                // ElementId storage, and no value is set on it.
                if (i == 0)
                    line.Parameters.Insert(new Parameter(new Definition(D(LineStyle), ParameterType.Invalid), StorageType.ElementId));
                members.Insert(line);
            }
            // The group has five members: the label and the four frame lines.
            RoomGroup = Doc.Create.NewGroup(members);
            RoomGroup.Name = "Группа комнат 1";

            // The table starts as an empty centred note at (30,0,0) in the first view. Main prints
            // its Text after Execute to show what the command wrote into it.
            Table = Doc.Create.NewTextNote(Views[0], new XYZ(30, 0, 0), new XYZ(1, 0, 0), new XYZ(0, 1, 0), 0, TextAlignFlags.TEF_ALIGN_CENTER, "");
        }

        public static string D(string literal) { return StringDecoder.DecodeBase64Text(literal); }

        public static Parameter Param(Element e, string literal)
        {
            // The match is an exact string comparison. First throws InvalidOperationException when
            // no parameter has the decoded name.
            return e.Parameters.Cast<Parameter>().First(p => p.Definition.Name == D(literal));
        }

        public AnnotationSymbol NewLabel(View view, int code, string formula, string number, double area)
        {
            AnnotationSymbol label = Doc.Create.NewAnnotationSymbol(new XYZ(10, 5, 0), LabelType, view);
            // Each Set call picks its overload from the argument's type: int for Code, string for
            // Formula and Number, double for Area.
            Param(label, Code).Set(code);
            Param(label, Formula).Set(formula);
            Param(label, Number).Set(number);
            Param(label, Area).Set(area);
            return label;
        }

        /// <summary>
        /// Main calls this before Execute unless --no-selection is given. Without it, the selection
        /// stays empty.
        /// </summary>
        public void Select()
        {
            Data.Application.ActiveUIDocument.Selection.Elements.Insert(RoomGroup);
            Data.Application.ActiveUIDocument.Selection.Elements.Insert(Table);
        }

        // Как Revit: читает манифест, загружает названную в нём сборку и создаёт команду по FullClassName
        public static IExternalCommand LoadCommand(string className)
        {
            // The manifest and the assembly it names are both looked up next to the host's own
            // assembly, not in the current directory.
            string dir = Path.GetDirectoryName(typeof(SampleProject).Assembly.Location);
            // First throws when no AddIn entry has a FullClassName equal to className.
            XElement addIn = XDocument.Load(Path.Combine(dir, "CalvaLix.addin")).Root.Elements("AddIn")
                .First(a => (string)a.Element("FullClassName") == className);
            Assembly assembly = Assembly.LoadFrom(Path.Combine(dir, (string)addIn.Element("Assembly")));
            return (IExternalCommand)assembly.CreateInstance(className);
        }
    }

    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            // Remove deletes only the first occurrence, so the flag can sit anywhere. For example,
            // "X --no-selection" leaves ["X"] and sets select to false.
            List<string> list = args.ToList();
            bool select = !list.Remove("--no-selection");
            // With no class name given, the usage line is printed and the exit code is 2.
            if (list.Count == 0)
            {
                Console.WriteLine("RevitHost <FullClassName> [формула [номер [площадь]]] [--no-selection]");
                return 2;
            }
            // The remaining arguments are positional: formula, number, then area. The area is
            // parsed with the invariant culture, so "25.5" must use a dot, and text that is not a
            // number throws FormatException.
            SampleProject project = new SampleProject(list.Count > 1 ? list[1] : "(12) F3", list.Count > 2 ? list[2] : "7",
                list.Count > 3 ? double.Parse(list[3], CultureInfo.InvariantCulture) : 25.5);
            if (select)
                project.Select();
            // The ids are captured after selection and before Execute, so the report below lists
            // only elements that Execute creates.
            HashSet<int> before = new HashSet<int>(new FilteredElementCollector(project.Doc).Select(e => e.Id.IntegerValue));

            IExternalCommand command = SampleProject.LoadCommand(list[0]);
            string message = "";
            // The command gets an empty element set, and message is passed by reference so the
            // command can fill it.
            Result result = command.Execute(project.Data, ref message, new ElementSet());
            Console.WriteLine("Result: " + result + "; message: \"" + message + "\"");

            //что команда добавила, по видам
            foreach (IGrouping<ElementId, Element> byView in new FilteredElementCollector(project.Doc)
                .Where(e => !before.Contains(e.Id.IntegerValue) && !(e is GroupType)).GroupBy(e => e.OwnerViewId))
            {
                // A null view key is replaced by id 0, and ?. turns a missing element into an
                // empty name.
                Console.WriteLine("Вид \"" + project.Doc.get_Element(byView.Key ?? new ElementId(0))?.Name + "\":");
                foreach (Element e in byView)
                    Print(e);
            }
            Console.WriteLine("Таблица площадей:\n" + project.Table.Text);
            // The exit code is 0 whatever Result the command returned.
            return 0;
        }

        private static void Print(Element e)
        {
            DetailCurve curve = e as DetailCurve;
            if (curve != null)
                Console.WriteLine("  линия " + curve.GeometryCurve.get_EndPoint(0) + " - " + curve.GeometryCurve.get_EndPoint(1));
            else if (e is TextNote)
                Console.WriteLine("  текст \"" + ((TextNote)e).Text + "\" в " + ((TextNote)e).Coord);
            else if (e is Group)
                Console.WriteLine("  группа \"" + e.Name + "\", элементов: " + ((Group)e).Members.Size);
            else
                Console.WriteLine("  " + e.GetType().Name + " \"" + e.Name + "\" в " + e.Location.Point);
            foreach (Parameter p in e.Parameters)
            {
                // The printed value depends on StorageType: ElementId prints as its integer, and
                // every other storage type falls through to AsString.
                object value = p.StorageType == StorageType.Integer ? p.AsInteger() : p.StorageType == StorageType.Double ? p.AsDouble()
                    : p.StorageType == StorageType.ElementId ? (object)p.AsElementId().IntegerValue : p.AsString();
                Console.WriteLine("    " + p.Definition.Name + " = " + value);
            }
        }
    }
}
