/*
 * Pairs a Revit Curve with an ItemState value and returns the curve's endpoints by index through
 * the Revit get_EndPoint accessor.
 */
using Autodesk.Revit.DB;
using App.Data;

namespace CurveEndpoints
{
    class CurveEndpointProvider
    {

        #region Methods

        public CurveEndpointProvider(Curve cur, ItemState tp)
        {
            Curve = cur;
            Context = tp;
        }

        /// <summary>
        /// Only 0 (start) and 1 (end) are meaningful indices for a Revit curve.
        /// </summary>
        public XYZ GetEndPoint(int idx)
        {
            return Curve.get_EndPoint(idx);
        }

        #endregion

        #region Fields

        internal Curve Curve;

        public ItemState Context;

        #endregion

    }
}
