/*
 * Converts temperatures between Celsius and Fahrenheit, rounding each result to a whole degree.
 * Any exception is reported through App.managedError at low priority instead of being thrown.
 */
using System;
using System.Windows;

namespace Product_Configuration_Tool
{
    public static class Degree
    {
        /// <summary>
        /// Permet de convertir des °C en °F
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static void ConvertCelsiusToFarenheit(double value, out double theValue)
        {
            // Set before the try so the out parameter is assigned even if the catch path runs; a
            // failed conversion yields 0.
            theValue = 0;
            try
            {
                theValue = (1.8 * value) + 32;
                // Math.Round rounds half to even by default, so 21 °C gives 69.8 and then 70,
                // while an exact 20.5 would become 20.
                theValue = Math.Round(theValue);
            }
            catch (Exception E)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, E, null);
            }
        }

        /// <summary>
        /// Permet de convertir des °F en °C
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static void ConvertFarenheitToCelsius(double value, out double theValue)
        {
            theValue = 0;
            try
            {
                // These equal 5/9 and 160/9, which is (F − 32) × 5/9 expanded: 212 °F gives 117.78
                // − 17.78 = 100.
                double coefficient = 0.5555555555555556;
                double offset = 17.77777777777778;

                theValue = (coefficient * value) - offset;

                theValue = Math.Round(theValue);
            }
            catch (Exception E)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, E, null);
            }
        }

    }
}
