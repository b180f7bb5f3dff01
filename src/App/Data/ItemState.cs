/*
 * Declares the three states an item can be in.
 */
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace App.Data
{
     internal enum ItemState
    {
        /// <summary>
        /// None is the zero value, so a default ItemState reads as None.
        /// </summary>
        None,
        Active,
        Archived,
    }
}
