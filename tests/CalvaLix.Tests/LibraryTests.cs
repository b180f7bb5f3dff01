/*
 * Checks library helpers against stub Revit documents. AddParametr binds shared parameters,
 * CurrentUnits derives rounding and conversions from format options, and Geometry computes angles
 * and segment intersections. ValFromIni reads and writes keys in a temporary ini file. The
 * Protection test runs while a User timer watches for and closes any window that opens.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using GetValueFromIni;
using NorveVik;
using Protect;
using RevitHost;
using Xunit;

namespace CalvaLix.Tests
{
    /// <summary>
    /// Параметры, единицы, геометрия, ini и защита на документах заглушки
    /// </summary>
    public class LibraryTests
    {
        [Fact]
        public void InsertParametrBindsDefinitionAndAddsSecondCategory()
        {
            SampleProject project = new SampleProject();
            // Setting a filename first lets the test see that InsertParametr restores the
            // application's shared-parameter file afterwards.
            project.Data.Application.Application.SharedParametersFilename = "user.txt";
            new AddParametr(project.Data, BuiltInCategory.OST_Rooms, true).InsertParametr("Площадь квартиры", ParameterType.Area);
            Assert.Equal("user.txt", project.Data.Application.Application.SharedParametersFilename);
            // The same name bound for a second category must extend the existing binding. The
            // iterator therefore yields only two definitions, the first holding both Rooms and
            // Areas. The false flag on the next call produces a TypeBinding instead of an
            // InstanceBinding.
            new AddParametr(project.Data, BuiltInCategory.OST_Areas, true).InsertParametr("Площадь квартиры", ParameterType.Area);
            new AddParametr(project.Data, BuiltInCategory.OST_Rooms, false).InsertParametr("Тип квартиры", ParameterType.Text);

            Category rooms = project.Doc.Settings.Categories[BuiltInCategory.OST_Rooms];
            Category areas = project.Doc.Settings.Categories[BuiltInCategory.OST_Areas];
            // The order of the assertions relies on the stub returning bindings in the order they
            // were inserted.
            DefinitionBindingMapIterator iterator = project.Doc.ParameterBindings.ForwardIterator();
            Assert.True(iterator.MoveNext());
            Assert.Equal("Площадь квартиры", iterator.Key.Name);
            InstanceBinding instance = Assert.IsType<InstanceBinding>(iterator.Current);
            Assert.Equal(2, instance.Categories.Size);
            Assert.True(instance.Categories.Contains(rooms) && instance.Categories.Contains(areas));
            Assert.True(iterator.MoveNext());
            Assert.Equal("Тип квартиры", iterator.Key.Name);
            Assert.True(Assert.IsType<TypeBinding>(iterator.Current).Categories.Contains(rooms));
            Assert.False(iterator.MoveNext());
        }

        [Fact]
        public void CurrentUnitsFollowFormatOptions()
        {
            Document doc = new Document();
            doc.ProjectUnit.get_FormatOptions(UnitType.UT_Length).Units = DisplayUnitType.DUT_MILLIMETERS;
            doc.ProjectUnit.get_FormatOptions(UnitType.UT_Length).Rounding = 0.1;
            doc.ProjectUnit.get_FormatOptions(UnitType.UT_Area).Units = DisplayUnitType.DUT_SQUARE_METERS;
            doc.ProjectUnit.get_FormatOptions(UnitType.UT_Area).Rounding = 0.001;

            // The rounding step becomes a count of decimal places, so 0.1 gives iRoundLength 1 and
            // 0.001 gives iRoundArea 3.
            CurrentUnits units = new CurrentUnits(doc);
            Assert.Equal(1, units.iRoundLength);
            Assert.Equal(3, units.iRoundArea);
            Assert.Equal(0.1, units.dRoundLength);
            // Lengths are taken as feet, so 2 ft × 304.8 gives 609.6 mm. One square foot converts
            // to 304.8² = 92903.04 in length units, and AreaFromLengthToFoot reverses this, so 2 ×
            // 304.8² gives back 2.
            Assert.Equal(609.6, units.ConvertLength(2), 9);
            Assert.Equal(304.8 * 304.8, units.ConvertAreaToLength(1), 6);
            Assert.Equal(2, units.AreaFromLengthToFoot(2 * 304.8 * 304.8), 9);
        }

        [Fact]
        public void GeometryAngles()
        {
            XYZ o = new XYZ(0, 0, 0);
            // WAngle measures the direction from the first point counterclockwise from +X in the
            // range 0 to 2π, so (-1,-1) gives 5π/4 rather than -3π/4.
            Assert.Equal(0, Geometry.WAngle(o, new XYZ(1, 0, 0)), 9);
            Assert.Equal(Math.PI / 2, Geometry.WAngle(o, new XYZ(0, 1, 0)), 9);
            Assert.Equal(Math.PI * 5 / 4, Geometry.WAngle(o, new XYZ(-1, -1, 0)), 9);
            // The result is the angle of the first ray minus the angle of the third, wrapped into
            // 0 to 2π: 0 − π/2 gives 3π/2, π/2 − 0 gives π/2, and collinear rays give 0.
            Assert.Equal(Math.PI * 3 / 2, Geometry.WAngle3points(new XYZ(1, 0, 0), o, new XYZ(0, 1, 0)), 9);
            Assert.Equal(Math.PI / 2, Geometry.WAngle3points(new XYZ(0, 1, 0), o, new XYZ(1, 0, 0)), 9);
            Assert.Equal(0, Geometry.WAngle3points(new XYZ(1, 1, 0), o, new XYZ(2, 2, 0)), 9);
        }

        [Fact]
        public void IntersecLinesFindsCrossingAndRejectsParallelOrDisjoint()
        {
            XYZ rez = null;
            // The diagonals cross at (1,1), and Z is carried over unchanged from the inputs.
            Assert.True(Geometry.IntersecLines(new XYZ(0, 0, 5), new XYZ(2, 2, 5), new XYZ(0, 2, 5), new XYZ(2, 0, 5), ref rez));
            Assert.Equal(1, rez.X, 9);
            Assert.Equal(1, rez.Y, 9);
            Assert.Equal(5, rez.Z);
            // Here y = x/4 meets y = 2 − x/2 where 3x/4 = 2, giving x = 8/3.
            Assert.True(Geometry.IntersecLines(new XYZ(0, 0, 0), new XYZ(4, 1, 0), new XYZ(0, 2, 0), new XYZ(4, 0, 0), ref rez));
            Assert.Equal(8.0 / 3, rez.X, 9);

            Assert.False(Geometry.IntersecLines(new XYZ(0, 0, 0), new XYZ(2, 0, 0), new XYZ(0, 1, 0), new XYZ(2, 1, 0), ref rez));
            // These lines do meet, at (8/3, 8/3), but that point lies outside both segments, so
            // only crossings within the segments count.
            Assert.False(Geometry.IntersecLines(new XYZ(0, 0, 0), new XYZ(1, 1, 0), new XYZ(4, 0, 0), new XYZ(3, 2, 0), ref rez));
        }

        [Fact]
        public void IniValueIsWrittenAndReadBackInItsSection()
        {
            // A unique temporary file keeps runs from sharing ini state.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            string eq = StringDecoder.DecodeBase64Text("PQA=");
            try
            {
                //ключ есть только внутри другого ключа и в следующей секции; заголовок [Last] – последняя строка
                File.WriteAllLines(path, new[] { "[Main]", "OldPath" + eq + "/y", "[Other]", "Path" + eq + "/x", "[Last]" });
                // Neither OldPath nor the Path under [Other] may be taken as [Main]'s Path, so the
                // value is empty.
                Assert.Equal("", new ValFromIni(path, "[Main]", "Path").Svalue);
                new ValFromIni(path, "[Main]", "Path").Svalue = "/opt/a";
                new ValFromIni(path, "[Main]", "Mode").Svalue = "1";
                new ValFromIni(path, "[Main]", "Path").Svalue = "/opt/b";
                new ValFromIni(path, "[Last]", "Mode").Svalue = "2";
                // A new key for [Main] is placed ahead of OldPath, a rewritten key keeps its line,
                // and a key for the final header [Last] is appended after it. The decoded eq joins
                // every key to its value.
                Assert.Equal(new[] { "[Main]", "Path" + eq + "/opt/b", "Mode" + eq + "1", "OldPath" + eq + "/y",
                    "[Other]", "Path" + eq + "/x", "[Last]", "Mode" + eq + "2" }, File.ReadAllLines(path));
                Assert.Equal("/opt/b", new ValFromIni(path, "[Main]", "Path").Svalue);
                Assert.Equal("/x", new ValFromIni(path, "[Other]", "Path").Svalue);
                Assert.Equal("1", new ValFromIni(path, "[Main]", "Mode").Svalue);
                Assert.Equal("", new ValFromIni(path, "[Main]", "Size").Svalue);
            }
            finally
            {
                File.Delete(path);
            }
            // Once the file is deleted, reading still returns an empty string.
            Assert.Equal("", new ValFromIni(path, "[Main]", "Path").Svalue);
        }

        [Fact]
        public void ProtectionRefusesWithoutError()
        {
            // User is created before the call so any window the check opens is answered. Zero
            // Warnings means no such window was caught while the check refused.
            User user = new User();
            using (user)
                Assert.False(new Protection().CheckProtection(2012, "CalvaLix"));
            Assert.Equal(0, user.Warnings);
        }
    }
}
