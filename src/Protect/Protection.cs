/*
 * Checks a product license by calling the native Reglen function in Tde.dll with a caller-supplied
 * version, a fixed product code and an application name. CheckProtection returns true only when
 * the call returns 1. Any other return value gives false, and so does a thrown exception, whose
 * message is shown in a message box.
 */
using System;using System.Collections.Generic;using System.Text;using System.Runtime.InteropServices;using System.Windows.Forms;
namespace Protect
{
    public class Protection
    {
        private const int TypeProd = 144; //номер защиты

        public Protection()
        {
        }
        /// <summary>
        /// Проверка защиты
        /// </summary>
        /// <returns></returns>
        public bool CheckProtection(int ver, string appName)
        {
            try
            {
                if (TdeApi.Reglen(ver, TypeProd, appName) == 1)
                {
                    return true;
                }
            }
            catch (Exception errr)
            {
                MessageBox.Show(errr.Message);
            }
            return false;
        }

    }

    public class TdeApi
    {
        [DllImport("Tde.dll", EntryPoint = "Reglen", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Reglen(int cProg, int Code, string prName);//Проверка валидности

       
    }
}
