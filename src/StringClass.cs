/*
 * Flattens text to one line: "\r" is removed and "\n" becomes a space, so "a\r\nb" gives "a b".
 */
using System;

namespace Product_Configuration_Tool
{
    public static class StringClass
    {
        #region METHODS

        public static string RemoveReturnCarriage(string strToClean)
        {
            return strToClean.Replace("\r", string.Empty).Replace("\n", " ") ;
        }
        #endregion
    }
}
