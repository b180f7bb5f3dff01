/*
 * Declares an empty class with only a parameterless constructor.
 */
using System;using System.Collections.Generic;using System.IO;using System.Text;using System.Windows.Forms;
namespace Protect
{
    public class LineUtils
    {


        public LineUtils()
        {



        }






    }
}
