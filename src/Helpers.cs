/*
 * Turns a Base64 string into text by decoding its bytes as UTF-16 little-endian
 * (Encoding.Unicode); other files call it to build literal strings at run time.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using Autodesk.Revit.UI;using Autodesk.Revit.DB;using Autodesk.Revit.ApplicationServices;using System.Windows.Forms;using System.Collections;using System.Text.RegularExpressions;using System.IO;using Autodesk.Revit.Exceptions;using System.Reflection;
internal class Helpers
{
    internal static string DecodeBase64(string p)
    {
        byte[] q = Convert.FromBase64String(p);
        string r = Encoding.Unicode.GetString(q, 0, q.Length);
        return r;
    }
}
