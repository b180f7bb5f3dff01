// Заглушка Revit API (stand-in): команды, приложение и выбор; заполняет их хост, а не Revit.
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Automatic, Manual }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }
        public TransactionMode Mode { get; }
    }
}

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }

    public class UIApplication
    {
        public UIApplication(ApplicationServices.Application application) { Application = application; }
        public ApplicationServices.Application Application { get; }
        /// <summary>
        /// This property has a setter here so the host can attach its document. In Revit,
        /// ActiveUIDocument is read-only.
        /// </summary>
        public UIDocument ActiveUIDocument { get; set; }
    }

    public class UIDocument
    {
        public UIDocument(Document document) { Document = document; }
        public Document Document { get; }
        public global::Autodesk.Revit.UI.Selection.Selection Selection { get; } = new global::Autodesk.Revit.UI.Selection.Selection();
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
        public ElementSet Elements { get; } = new ElementSet();
    }
}
