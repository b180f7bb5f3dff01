// Заглушка Revit API (stand-in): приложение и создание элементов в документе в памяти.
using System.IO;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        public Creation.Application Create { get; } = new Creation.Application();
        public string SharedParametersFilename { get; set; } = "";

        // Файл общих параметров открывается, только если он существует
        public DefinitionFile OpenSharedParameterFile()
        {
            return File.Exists(SharedParametersFilename) ? new DefinitionFile() : null;
        }
    }
}

namespace Autodesk.Revit.Creation
{
    public class Application
    {
        /// <summary>
        /// The bound flag is ignored in this stub, unlike Revit, where false makes an unbound line.
        /// </summary>
        public Line NewLine(XYZ startPoint, XYZ endPoint, bool bound) { return new Line(startPoint, endPoint); }
        public CategorySet NewCategorySet() { return new CategorySet(); }
        public InstanceBinding NewInstanceBinding(CategorySet categories) { return new InstanceBinding { Categories = categories }; }
        public TypeBinding NewTypeBinding(CategorySet categories) { return new TypeBinding { Categories = categories }; }
    }

    public class Document
    {
        private readonly Autodesk.Revit.DB.Document m_Doc;

        internal Document(Autodesk.Revit.DB.Document doc) { m_Doc = doc; }

        // Новая линия получает определения параметров, которые несут линии документа
        public DetailCurve NewDetailCurve(View view, Curve geometryCurve)
        {
            DetailCurve curve = new DetailLine { GeometryCurve = geometryCurve };
            foreach (Element sample in new FilteredElementCollector(m_Doc).OfClass(typeof(DetailCurve)))
            {
                CopyDefinitions(sample, curve);
                break;
            }
            return m_Doc.Add(curve, view);
        }

        // Новый символ получает по параметру на каждое определение своего типа
        public AnnotationSymbol NewAnnotationSymbol(XYZ location, AnnotationSymbolType symbolType, View view)
        {
            AnnotationSymbol symbol = new AnnotationSymbol { AnnotationSymbolType = symbolType };
            symbol.Location.Point = location;
            CopyDefinitions(symbolType, symbol);
            return m_Doc.Add(symbol, view);
        }

        /// <summary>
        /// textAlign is ignored in this stub, unlike Revit, which applies the alignment to the
        /// note.
        /// </summary>
        public TextNote NewTextNote(View view, XYZ origin, XYZ baseVec, XYZ upVec, double lineWidth, TextAlignFlags textAlign, string text)
        {
            return m_Doc.Add(new TextNote { Coord = origin, Text = text, BaseDirection = baseVec, UpDirection = upVec, Width = lineWidth }, view);
        }

        // Группа принадлежит виду своих элементов
        public Group NewGroup(ElementSet elements)
        {
            Group group = m_Doc.Add(new Group { GroupType = m_Doc.Add(new GroupType()) });
            foreach (Element e in elements)
            {
                group.Members.Insert(e);
                group.OwnerViewId = group.OwnerViewId ?? e.OwnerViewId;
            }
            return group;
        }

        private static void CopyDefinitions(Element from, Element to)
        {
            foreach (Parameter param in from.Parameters)
                to.Parameters.Insert(new Parameter(param.Definition, param.StorageType));
        }
    }
}
