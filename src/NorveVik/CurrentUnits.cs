/*
 * Reads the project's length and area format options from a Revit document once, at construction.
 * For each it keeps a conversion factor from internal feet and the rounding step as a number, a
 * digit count and a pattern string. The digit count comes from multiplying the rounding step by
 * ten until it equals one, for at most twelve passes. ConvertLength and ConvertAreaToLength scale
 * values by the length factor, and AreaFromLengthToFoot reverses the area scaling.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using Autodesk.Revit.UI;using Autodesk.Revit.DB;using Autodesk.Revit.ApplicationServices;
namespace NorveVik
{
    /// <summary>
    /// Класс описывает оределения единиц измерения
    /// </summary>
    public class CurrentUnits
    {
        /// <summary>
        /// Класс конструктор
        /// </summary>
        /// <param name="document"></param>
        public CurrentUnits(Document document)
        {
            RoundLengthForLength(document);
            RoundLengthForArea(document);

        }
        /// <summary>
        /// Angle pattern and its digit count are fixed here and not read from the document.
        /// </summary>
        public string sRoundAngle = Helpers.DecodeBase64("MAAuADAAMAAwAA==");
        public int iRoundAngle = 3;

        /// <summary>
        /// dRoundLength is the rounding step as reported by the format options; iRoundLength is the
        /// number of decimal places counted for it and sRoundLength the matching pattern.
        /// </summary>
        public double dRoundLength;
        public int iRoundLength;
        public double dRoundArea;
        public int iRoundArea;
        public string sRoundLength = "";
        public string sRoundArea = "";
        const double FT_IN_METER = 0.3048;
        const int MAX_DECIMAL_PLACES = 12;
        /// <summary>
        /// Tolerance for comparing the scaled step with one, since repeated multiplication by ten
        /// is not exact in floating point.
        /// </summary>
        const double TOL = 0.000000001;
        
        /// <summary>
        /// Both factors stay 1 when the display unit matches none of the listed cases, so
        /// conversions then leave values in feet.
        /// </summary>
        private double gv_Length_Conv = 1;
        private double gv_Area_Conv = 1;

        private void RoundLengthForLength(Document document)
        {

            Autodesk.Revit.DB.FormatOptions myFormatOptions = document.ProjectUnit.
                get_FormatOptions(UnitType.UT_Length);

            //Найдем конвертирующий коэф. текущей единицы измер.
            if (myFormatOptions.Units == DisplayUnitType.DUT_MILLIMETERS)
            {
                // 304.8 is millimetres per foot, so feet times this factor gives millimetres;
                // 30.48 below is centimetres per foot and 0.3048 metres per foot.
                gv_Length_Conv = 304.8;
            }
            else if (myFormatOptions.Units == DisplayUnitType.DUT_CENTIMETERS)
            {
                gv_Length_Conv = 30.48;
            }
            else if (myFormatOptions.Units == DisplayUnitType.DUT_METERS)
            {
                gv_Length_Conv = FT_IN_METER;
            }
            else if (myFormatOptions.Units == DisplayUnitType.DUT_SQUARE_MILLIMETERS)
            {
                // Square-unit factors are the per-foot factors squared: 304.8² = 92903.04, 30.48²
                // = 929.0304, 0.3048² = 0.09290304.
                gv_Length_Conv = 92903.04000000001;
            }
            else if (myFormatOptions.Units == DisplayUnitType.DUT_SQUARE_CENTIMETERS)
            {
                gv_Length_Conv = 929.0304000000001;
            }
            else if (myFormatOptions.Units == DisplayUnitType.DUT_SQUARE_METERS)
            {
                gv_Length_Conv = 0.09290304;
            }
            
            // Example: a step of 0.01 fails the test at 0.01 and 0.1 and passes at 1, so the
            // pattern grows twice and iRoundLength ends at 2. A step of 1 adds nothing, and a step
            // not of the form 10^-n never reaches 1 and stops after twelve passes.
            double myRoundingValue = myFormatOptions.Rounding;
            dRoundLength = myRoundingValue;
            sRoundLength = Helpers.DecodeBase64("MAAuAA==");
            for (int i=0; i < MAX_DECIMAL_PLACES; i++)
            {
                if (Math.Abs(myRoundingValue - 1.0) < TOL) // Check for equality with unit
                {
                    break;
                }
                
                sRoundLength += Helpers.DecodeBase64("MAA=");
                iRoundLength = iRoundLength + 1;
                myRoundingValue = myRoundingValue * 10; // Next (…, 0.00001, 0.0001, 0.001, 0.01, 0.1, 1)
            }

        }

        /// <summary>
        /// Same procedure as for length, applied to the area format options and the area fields.
        /// </summary>
        private void RoundLengthForArea(Document document)
        {

            Autodesk.Revit.DB.FormatOptions myFormatOptions = document.ProjectUnit.
                get_FormatOptions(UnitType.UT_Area);

            //Найдем конвертирующий коэф. текущей единицы измер.
            if (myFormatOptions.Units == DisplayUnitType.DUT_MILLIMETERS)
            {
                gv_Area_Conv = 304.8;
            }
            else if (myFormatOptions.Units == DisplayUnitType.DUT_CENTIMETERS)
            {
                gv_Area_Conv = 30.48;
            }
            else if (myFormatOptions.Units == DisplayUnitType.DUT_METERS)
            {
                gv_Area_Conv = FT_IN_METER;
            }
            else if (myFormatOptions.Units == DisplayUnitType.DUT_SQUARE_MILLIMETERS)
            {
                gv_Area_Conv = 92903.04000000001;
            }
            else if (myFormatOptions.Units == DisplayUnitType.DUT_SQUARE_CENTIMETERS)
            {
                gv_Area_Conv = 929.0304000000001;
            }
            else if (myFormatOptions.Units == DisplayUnitType.DUT_SQUARE_METERS)
            {
                gv_Area_Conv = 0.09290304;
            }

            double myRoundingValue = myFormatOptions.Rounding;
            dRoundArea = myRoundingValue;
            sRoundArea = Helpers.DecodeBase64("MAAuAA==");
            for (int i = 0; i < MAX_DECIMAL_PLACES; i++)
            {
                if (Math.Abs(myRoundingValue - 1.0) < TOL) // Check for equality with unit
                {
                    break;
                }

                sRoundArea += Helpers.DecodeBase64("MAA=");
                iRoundArea = iRoundArea + 1;
                myRoundingValue = myRoundingValue * 10; // Next (…, 0.00001, 0.0001, 0.001, 0.01, 0.1, 1)
            }
            
        }
        /// <summary>
        /// Конвертирует входную длину значения в  TargetUnits
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public double ConvertLength(double length)
        {
            // Multiplies internal feet by the length factor; with millimetres, 2 ft gives 609.6.
            return (length * gv_Length_Conv);
        }
        /// <summary>
        ///  Конвертирует площадь в TargetUnits для длины
        /// </summary>
        /// <param name="area"></param>
        /// <returns></returns>
        public double ConvertAreaToLength(double area)
        {
            // Squares the length factor, so with millimetres 1 ft² gives 304.8 × 304.8 = 92903.04.
            return (area * gv_Length_Conv * gv_Length_Conv);
        }
        /// <summary>
        /// Конвертирует площадь в футы для длины
        /// </summary>
        /// <param name="area"></param>
        /// <returns></returns>
        public double AreaFromLengthToFoot(double area)
        {
            // Inverse of ConvertAreaToLength; with a factor of 1 the input is returned unchanged.
            return (area / gv_Length_Conv / gv_Length_Conv);
        }
    }
}
