/*
 * Merges several bound values into one flat list for a multi-binding. Each value is either
 * expanded item by item or added whole. The list is rebuilt on every conversion, and converting
 * back is refused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Product_Configuration_Tool.UC
{
    public class MultiGroupConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            List<object> finalList = new List<object>();

            for (int i = 0; i < values.Length; i++)
            {
                // A string is IEnumerable, so a string value contributes its characters one by
                // one.
                IEnumerable enumerable = values[i] as IEnumerable;

                // Null and other non-enumerable values are wrapped in a one-item list, so a null
                // value adds a single null entry.
                if (enumerable == null)
                {
                    enumerable = new List<object>();
                    ((List<object>)enumerable).Add(values[i]);
                }

                foreach (object listItem in enumerable)
                {
                    finalList.Add(listItem);
                }
            }

            return finalList;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot perform reverse-conversion");
        }
    }
}
