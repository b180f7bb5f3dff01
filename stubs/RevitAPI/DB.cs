// Заглушка Revit API (stand-in): простой документ в памяти вместо Revit.
// Только типы и члены, которые вызывают надстройка и её хост.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    #region Основные значения

    public class ElementId
    {
        public ElementId(int id) { IntegerValue = id; }
        public int IntegerValue { get; }
        public override bool Equals(object obj) { return (obj as ElementId)?.IntegerValue == IntegerValue; }
        public override int GetHashCode() { return IntegerValue; }
    }

    public class XYZ
    {
        public XYZ() { }
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static XYZ operator +(XYZ a, XYZ b) { return new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static XYZ operator -(XYZ a, XYZ b) { return new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public double GetLength() { return Math.Sqrt(X * X + Y * Y + Z * Z); }
        public XYZ Normalize() { double l = GetLength(); return new XYZ(X / l, Y / l, Z / l); }
        public override string ToString() { return string.Format("({0:0.###}, {1:0.###}, {2:0.###})", X, Y, Z); }
    }

    public abstract class Curve
    {
        private readonly XYZ[] m_Ends;
        protected Curve(XYZ start, XYZ end) { m_Ends = new[] { start, end }; }
        public XYZ get_EndPoint(int index) { return m_Ends[index]; }
    }

    public class Line : Curve
    {
        internal Line(XYZ start, XYZ end) : base(start, end) { }
    }

    public class Location
    {
        public XYZ Point { get; set; } = new XYZ();
        public bool Move(XYZ translation) { Point = Point + translation; return true; }
    }

    #endregion

    #region Параметры

    public enum StorageType { None, Integer, Double, String, ElementId }
    public enum ParameterType { Invalid, Text, Integer, Number, Length, Area }

    public class Definition
    {
        public Definition(string name, ParameterType parameterType) { Name = name; ParameterType = parameterType; }
        public string Name { get; }
        public ParameterType ParameterType { get; }
    }

    // Параметр хранит значение только своего типа хранения
    public class Parameter
    {
        private object m_Value;
        public Parameter(Definition definition, StorageType storageType) { Definition = definition; StorageType = storageType; }
        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public bool Set(int value) { return Store(StorageType.Integer, value); }
        public bool Set(double value) { return Store(StorageType.Double, value); }
        public bool Set(string value) { return Store(StorageType.String, value); }
        public bool Set(ElementId value) { return Store(StorageType.ElementId, value); }
        public int AsInteger() { return m_Value is int ? (int)m_Value : 0; }
        public double AsDouble() { return m_Value is double ? (double)m_Value : 0; }
        public string AsString() { return m_Value as string; }
        public ElementId AsElementId() { return m_Value as ElementId ?? new ElementId(-1); }

        private bool Store(StorageType type, object value)
        {
            if (type != StorageType)
                return false;
            m_Value = value;
            return true;
        }
    }

    public class ParameterSet : IEnumerable
    {
        private readonly List<Parameter> m_Items = new List<Parameter>();
        public bool Insert(Parameter item) { m_Items.Add(item); return true; }
        public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }
    }

    #endregion

    #region Элементы

    public class Element
    {
        private string m_Name = "";
        public Document Document { get; internal set; }
        public ElementId Id { get; internal set; }
        public ElementId OwnerViewId { get; internal set; }
        public virtual string Name { get { return m_Name; } set { m_Name = value; } }
        public ParameterSet Parameters { get; } = new ParameterSet();
        public Location Location { get; } = new Location();
    }

    public class ElementSet : IEnumerable
    {
        private readonly List<Element> m_Items = new List<Element>();
        public int Size { get { return m_Items.Count; } }
        public bool Insert(Element item) { if (m_Items.Contains(item)) return false; m_Items.Add(item); return true; }
        public void Clear() { m_Items.Clear(); }
        public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }
    }

    public class ElementArray : ElementSet { }
    public class AnnotationSymbolTypeSet : ElementSet { }
    public class TextNoteTypeSet : ElementSet { }

    public class Level : Element { public double Elevation { get; set; } }
    public class View : Element { public Level GenLevel { get; set; } }
    public class GraphicsStyle : Element { }
    public class Family : Element { }
    public class GroupType : Element { }
    public class AnnotationSymbolType : Element { }
    public class TextNoteType : Element { }

    public class Group : Element
    {
        public GroupType GroupType { get; internal set; }
        public ElementSet Members { get; } = new ElementSet();
        public override string Name { get { return GroupType.Name; } set { GroupType.Name = value; } }
    }

    public class AnnotationSymbol : Element
    {
        public AnnotationSymbolType AnnotationSymbolType { get; internal set; }
        public override string Name { get { return AnnotationSymbolType.Name; } }
    }

    [Flags]
    public enum TextAlignFlags { TEF_ALIGN_CENTER = 1, TEF_ALIGN_MIDDLE = 2 }

    public class TextNote : Element
    {
        public string Text { get; set; }
        public TextNoteType TextNoteType { get; set; }
        public XYZ Coord { get; internal set; }
        public XYZ BaseDirection { get; internal set; }
        public XYZ UpDirection { get; internal set; }
        public double Width { get; internal set; }
    }

    public class DetailCurve : Element
    {
        public Curve GeometryCurve { get; internal set; }

        // Стили линий, доступные в документе
        public ElementArray LineStyles
        {
            get
            {
                ElementArray styles = new ElementArray();
                foreach (Element style in new FilteredElementCollector(Document).OfClass(typeof(GraphicsStyle)))
                    styles.Insert(style);
                return styles;
            }
        }
    }

    public class DetailLine : DetailCurve { }

    #endregion

    #region Документ

    public class Document
    {
        private readonly List<Element> m_Elements = new List<Element>();
        private int m_NextId = 1;

        public Document() { Create = new Creation.Document(this); }

        public Creation.Document Create { get; }
        public View ActiveView { get; set; }
        public ProjectUnit ProjectUnit { get; } = new ProjectUnit();
        public Settings Settings { get; } = new Settings();
        public BindingMap ParameterBindings { get; } = new BindingMap();
        public AnnotationSymbolTypeSet AnnotationSymbolTypes { get { return Fill(new AnnotationSymbolTypeSet(), typeof(AnnotationSymbolType)); } }
        public TextNoteTypeSet TextNoteTypes { get { return Fill(new TextNoteTypeSet(), typeof(TextNoteType)); } }
        internal IEnumerable<Element> Elements { get { return m_Elements; } }

        // Добавляет элемент в документ (так хост строит модель); view - вид-владелец
        public T Add<T>(T element, View view = null) where T : Element
        {
            element.Id = new ElementId(m_NextId++);
            element.Document = this;
            element.OwnerViewId = view?.Id;
            m_Elements.Add(element);
            return element;
        }

        public Element get_Element(ElementId id) { return m_Elements.FirstOrDefault(e => e.Id.Equals(id)); }
        /// <summary>
        /// Removes only this element and returns nothing, unlike Revit, which also deletes
        /// dependent elements and returns the deleted ids.
        /// </summary>
        public void Delete(Element element) { m_Elements.Remove(element); }

        // Файлы семейств здесь не читаются
        public bool LoadFamily(string filename, out Family family)
        {
            family = null;
            return false;
        }

        private T Fill<T>(T set, Type type) where T : ElementSet
        {
            foreach (Element e in new FilteredElementCollector(this).OfClass(type))
                set.Insert(e);
            return set;
        }
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> m_Elements;
        public FilteredElementCollector(Document document) { m_Elements = document.Elements.ToList(); }
        /// <summary>
        /// Keeps only elements whose OwnerViewId is this view, unlike Revit, where a view collector
        /// also returns model elements visible in that view.
        /// </summary>
        public FilteredElementCollector(Document document, ElementId viewId) { m_Elements = document.Elements.Where(e => viewId.Equals(e.OwnerViewId)).ToList(); }
        public FilteredElementCollector OfClass(Type type) { m_Elements = m_Elements.Where(type.IsInstanceOfType); return this; }
        public IList<Element> ToElements() { return m_Elements.ToList(); }
        public IEnumerator<Element> GetEnumerator() { return m_Elements.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    #endregion

    #region Единицы

    public enum UnitType { UT_Length, UT_Area }

    public enum DisplayUnitType
    {
        DUT_DECIMAL_FEET, DUT_MILLIMETERS, DUT_CENTIMETERS, DUT_METERS,
        DUT_SQUARE_MILLIMETERS, DUT_SQUARE_CENTIMETERS, DUT_SQUARE_METERS
    }

    public class FormatOptions
    {
        public DisplayUnitType Units { get; set; }
        public double Rounding { get; set; } = 0.01;
    }

    public class ProjectUnit
    {
        private readonly Dictionary<UnitType, FormatOptions> m_Options = new Dictionary<UnitType, FormatOptions>();

        public FormatOptions get_FormatOptions(UnitType unitType)
        {
            if (!m_Options.ContainsKey(unitType))
                m_Options[unitType] = new FormatOptions();
            return m_Options[unitType];
        }
    }

    #endregion

    #region Категории и привязки параметров

    public enum BuiltInCategory { OST_Rooms, OST_Areas }

    public class Category { }

    public class Settings
    {
        public Categories Categories { get; } = new Categories();
    }

    public class Categories
    {
        private readonly Dictionary<BuiltInCategory, Category> m_Items = new Dictionary<BuiltInCategory, Category>();

        public Category this[BuiltInCategory category]
        {
            get
            {
                if (!m_Items.ContainsKey(category))
                    m_Items[category] = new Category();
                return m_Items[category];
            }
        }
    }

    public class CategorySet : IEnumerable
    {
        private readonly List<Category> m_Items = new List<Category>();
        public int Size { get { return m_Items.Count; } }
        public bool Insert(Category item) { if (m_Items.Contains(item)) return false; m_Items.Add(item); return true; }
        public bool Contains(Category item) { return m_Items.Contains(item); }
        public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }
    }

    public abstract class Binding { }

    public abstract class ElementBinding : Binding
    {
        public CategorySet Categories { get; set; }
    }

    public class InstanceBinding : ElementBinding { }
    public class TypeBinding : ElementBinding { }

    // Привязки определений параметров к категориям документа
    public class BindingMap
    {
        private readonly List<KeyValuePair<Definition, Binding>> m_Items = new List<KeyValuePair<Definition, Binding>>();

        public bool Insert(Definition key, Binding item)
        {
            if (m_Items.Any(p => p.Key == key))
                return false;
            m_Items.Add(new KeyValuePair<Definition, Binding>(key, item));
            return true;
        }

        public bool ReInsert(Definition key, Binding item)
        {
            int index = m_Items.FindIndex(p => p.Key == key);
            if (index < 0)
                return false;
            m_Items[index] = new KeyValuePair<Definition, Binding>(key, item);
            return true;
        }

        public DefinitionBindingMapIterator ForwardIterator() { return new DefinitionBindingMapIterator(m_Items.ToList()); }
    }

    public class DefinitionBindingMapIterator
    {
        private readonly List<KeyValuePair<Definition, Binding>> m_Items;
        private int m_Index = -1;
        internal DefinitionBindingMapIterator(List<KeyValuePair<Definition, Binding>> items) { m_Items = items; }
        public bool MoveNext() { return ++m_Index < m_Items.Count; }
        public Definition Key { get { return m_Items[m_Index].Key; } }
        public object Current { get { return m_Items[m_Index].Value; } }
    }

    #endregion

    #region Файл общих параметров

    public class DefinitionFile
    {
        public DefinitionGroups Groups { get; } = new DefinitionGroups();
    }

    public class DefinitionGroups
    {
        private readonly Dictionary<string, DefinitionGroup> m_Items = new Dictionary<string, DefinitionGroup>();
        public DefinitionGroup this[string name] { get { DefinitionGroup group; m_Items.TryGetValue(name, out group); return group; } }
        public DefinitionGroup Create(string name) { return m_Items[name] = new DefinitionGroup(); }
    }

    public class DefinitionGroup
    {
        public Definitions Definitions { get; } = new Definitions();
    }

    public class Definitions
    {
        private readonly Dictionary<string, Definition> m_Items = new Dictionary<string, Definition>();
        public Definition this[string name] { get { Definition definition; m_Items.TryGetValue(name, out definition); return definition; } }
        public Definition Create(string name, ParameterType type) { return Create(name, type, true); }
        /// <summary>
        /// The visible flag is ignored here and every definition is created the same way, unlike
        /// Revit, where false hides the parameter from the user.
        /// </summary>
        public Definition Create(string name, ParameterType type, bool visible) { return m_Items[name] = new Definition(name, type); }
    }

    #endregion
}
