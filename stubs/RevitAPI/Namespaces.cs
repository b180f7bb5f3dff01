// Заглушка Revit API (stand-in): пространства имён, которые файлы надстройки подключают,
// по одному малому типу в каждом, чтобы using находили их.
namespace Autodesk.Revit.DB.Architecture { public class Room : Autodesk.Revit.DB.Element { } }
namespace Autodesk.Revit.DB.Events { public class DocumentOpenedEventArgs : System.EventArgs { } }
namespace Autodesk.Revit.DB.ExtensibleStorage { public class Schema { } }
namespace Autodesk.Revit.DB.Structure { public enum StructuralType { NonStructural } }
namespace Autodesk.Revit.DB.Electrical { public class Wire : Autodesk.Revit.DB.Element { } }
namespace Autodesk.Revit.DB.Mechanical { public class Duct : Autodesk.Revit.DB.Element { } }
namespace Autodesk.Revit.Exceptions { public class InvalidObjectException : System.Exception { } }
