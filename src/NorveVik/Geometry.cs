/*
 * Provides static plane-geometry helpers on Revit XYZ points; Z is ignored except where pt1's Z is
 * copied into a result. WAngle gives the direction angle of a vector from the X axis in the range
 * [0, 2π). WAngle3points builds on it to give the angle at a middle point. IntersecLines computes
 * where two infinite lines cross from their slopes, then checks that the point lies within both
 * segments' X and Y spans, accepting points within E of an endpoint coordinate.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using Autodesk.Revit.UI;using Autodesk.Revit.ApplicationServices;using Autodesk.Revit.DB;using Autodesk.Revit.DB.Structure;using Autodesk.Revit.DB.Architecture;using Autodesk.Revit.DB.ExtensibleStorage;using System.Windows.Forms;using Autodesk.Revit.Attributes;using System.Collections;using Autodesk.Revit.Exceptions;using System.Text.RegularExpressions;using Autodesk.Revit.DB.Electrical;using Autodesk.Revit.DB.Mechanical;
namespace NorveVik
{
    public class Geometry
    {
        //E-06
        private const double E = 0.000001;

        public Geometry()
        {


        }
        /// <summary>
        /// Вычисление угла между осью ОХ и векторм pt1-pt2
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <returns></returns>
        public static double WAngle(XYZ pt1, XYZ pt2)
        {
            double xDelta, yDelta;
            double lDelta;

            xDelta = pt2.X - pt1.X;
            yDelta = pt2.Y - pt1.Y;
            // Acos gives an angle in [0, π]; a negative Y difference reflects it to 2π minus that
            // angle. Example: (0,0) to (0,-1) gives 2π − π/2 = 3π/2.
            lDelta = Math.Sqrt(xDelta * xDelta + yDelta * yDelta);
            if (yDelta < 0) lDelta = 2 * Math.PI - Math.Acos(xDelta / lDelta);
            else lDelta = Math.Acos(xDelta / lDelta);
            // A result within E of 2π is folded to 0, keeping the range below 2π.
            if (Math.Abs(2 * Math.PI - lDelta) < E) lDelta = 0;
            return lDelta;
        }
        /// <summary>
        /// Угол между двумя векторами pt1-pt2 и pt2-pt3
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="pt3"></param>
        /// <returns></returns>
        public static double WAngle3points(XYZ pt1, XYZ pt2, XYZ pt3)
        {
            double lDelta_first;
            double lDelta_second;
            double lDelta_rez = 0;

            // Both directions are measured from the middle point pt2, one toward pt1 and one
            // toward pt3.
            lDelta_first = WAngle(pt2, pt1);
            lDelta_second = WAngle(pt2, pt3);
            // Result is the counterclockwise angle from the pt3 direction to the pt1 direction,
            // wrapped by adding 2π when negative. Example: pt1 directly above pt2 (π/2) and pt3 to
            // its right (0) give π/2, and swapping them gives 3π/2.
            if (Math.Abs(lDelta_first - lDelta_second) < E)
            {
                return lDelta_rez;
            }
            else if(lDelta_second > lDelta_first)
            {
                lDelta_rez =lDelta_first - lDelta_second+ 2 *Math.PI;
            }
            else
            {
                lDelta_rez = lDelta_first - lDelta_second;
            }
            return lDelta_rez;
        }
        /// <summary>
        /// Intersection of two line segments
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="pt3"></param>
        /// <param name="pt4"></param>
        /// <param name="pt_rez"></param>
        /// <returns></returns>
        public static Boolean IntersecLines(XYZ pt1, XYZ pt2, XYZ pt3, XYZ pt4, ref XYZ pt_rez)
         {
            double k1;
            double k2;
            double x;
            double y;

            // Slopes of both lines; slopes equal within E are treated as parallel and return false
            // without touching pt_rez.
            k1 = (pt1.Y - pt2.Y) /( pt1.X - pt2.X);
            k2 = (pt3.Y - pt4.Y) /( pt3.X - pt4.X);

            if (Math.Abs(k1-k2)<E)
            {
                return false;
            }
            // Closed-form crossing point of the infinite lines through pt1-pt2 and pt3-pt4.
            // Example: (0,0)-(2,2) and (0,2)-(2,0) give 8/8, so x = 1 and likewise y = 1.
            x = (pt3.Y * pt2.X * pt4.X -pt3.Y*pt1.X*pt4.X - pt1.Y * pt2.X * pt4.X + pt1.Y * pt2.X * pt3.X + pt2.Y * pt1.X * pt4.X - pt1.X * pt2.Y * pt3.X - pt4.Y * pt2.X * pt3.X + pt4.Y * pt1.X * pt3.X) / ( pt2.Y * pt4.X - pt2.Y * pt3.X - pt1.Y * pt4.X + pt1.Y * pt3.X - pt4.Y * pt2.X + pt1.X * pt4.Y + pt2.X * pt3.Y - pt1.X * pt3.Y);
            y = ( pt3.X * pt2.Y * pt4.Y - pt3.X * pt1.Y  * pt4.Y - pt1.X * pt2.Y * pt4.Y + pt1.X * pt2.Y * pt3.Y + pt2.X * pt1.Y* pt4.Y-pt1.Y*pt2.X*pt3.Y-pt4.X*pt2.Y*pt3.Y+pt4.X*pt1.Y*pt3.Y) / ( pt2.X * pt4.Y - pt2.X * pt3.Y - pt1.X * pt4.Y + pt1.X * pt3.Y - pt4.X*pt2.Y+pt1.Y*pt4.X+pt2.Y*pt3.X-pt1.Y*pt3.X);
            // pt_rez is assigned before the span checks, so a false result below still leaves the
            // computed line crossing in it.
            pt_rez = new XYZ(x, y, pt1.Z);
            // Each of the four blocks rejects a crossing outside one segment's X or Y span. The
            // (1,1) example lies inside all four spans and returns true.
            if (pt1.X < pt2.X)
            {
                if (!((pt_rez.X >= pt1.X && pt_rez.X <= pt2.X) || (Math.Abs(pt1.X - pt_rez.X) < E) || (Math.Abs(pt2.X - pt_rez.X) < E)))
                    return false;
            }
            else
            {
                if (!(pt_rez.X >= pt2.X && pt_rez.X <= pt1.X) )
                    if (!( (Math.Abs(pt1.X - pt_rez.X) < E) || (Math.Abs(pt2.X - pt_rez.X) < E)))
                        return false;
            }
            if (pt3.X < pt4.X)
            {
                if (!((pt_rez.X >= pt3.X && pt_rez.X <= pt4.X) || (Math.Abs(pt3.X - pt_rez.X) < E) || (Math.Abs(pt4.X - pt_rez.X) < E)))
                    return false;
            }
            else
            {
                if (!(pt_rez.X >= pt4.X && pt_rez.X <= pt3.X))
                    if (!((Math.Abs(pt3.X - pt_rez.X) < E) || (Math.Abs(pt4.X - pt_rez.X) < E)))
                        return false;
            }
            if (pt1.Y < pt2.Y)
            {
                if (!((pt_rez.Y >= pt1.Y && pt_rez.Y <= pt2.Y) || (Math.Abs(pt1.Y - pt_rez.Y) < E) || (Math.Abs(pt2.Y - pt_rez.Y) < E)))
                    return false;
            }
            else
            {
                if (!(pt_rez.Y >= pt2.Y && pt_rez.Y <= pt1.Y))
                    if (!((Math.Abs(pt1.Y - pt_rez.Y) < E) || (Math.Abs(pt2.Y - pt_rez.Y) < E)))
                        return false;
            }
            if (pt3.Y < pt4.Y)
            {
                if (!((pt_rez.Y >= pt3.Y && pt_rez.Y <= pt4.Y) || (Math.Abs(pt3.Y - pt_rez.Y) < E) || (Math.Abs(pt4.Y - pt_rez.Y) < E)))
                    return false;
            }
            else
            {
                if (!(pt_rez.Y >= pt4.Y && pt_rez.Y <= pt3.Y))
                    if (!((Math.Abs(pt3.Y - pt_rez.Y) < E) || (Math.Abs(pt4.Y - pt_rez.Y) < E) ))
                        return false;
            }
            return true;
         }
    }
}
