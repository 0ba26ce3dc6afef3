using System;
using System.Security.AccessControl;
using System.Security.Cryptography;

namespace Product_Configuration_Tool
{
    public static class Number
    {
        #region METHODS

        /// <summary>
        /// Permet de vérifier si le nombre entré est bien un nombre
        /// </summary>
        /// <param name="Nombre"></param>
        /// <returns></returns>
        public static bool IsNumeric(String Nombre)
        {
            try
            {
                // Accepts only integers that fit Int32, with optional sign and surrounding
                // whitespace, under the current culture. Null, decimals and out-of-range numbers
                // return false.
                int i = Int32.Parse(Nombre);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
