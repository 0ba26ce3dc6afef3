/*
 * Reads the text of a StringEnumAttribute on an enum member and caches the attribute per value
 * after the first reflection lookup.
 */
using System;
using System.Collections.Generic;

namespace Product_Configuration_Tool.ClassesRessouces.Helpers
{
    public class StringEnumAttribute : Attribute
    {
        public string Value { get; }

        public StringEnumAttribute(string value)
        {
            Value = value;
        }
    }

    public static class StringEnumHelper
    {
        private static readonly IDictionary<Enum, StringEnumAttribute> StringValues = new Dictionary<Enum, StringEnumAttribute>();

        public static string GetStringValue(Enum value)
        {
            string output = null;
            var type = value.GetType();

            // Boxed enums compare by type and number, so equal members of one enum share a cache
            // entry.
            if (StringValues.ContainsKey(value))
            {
                var attr = StringValues[value];
                if (attr != null) output = attr.Value;
            }
            else
            {
                // The field is found by the name from ToString, so the value must be a single
                // named member.
                var fi = type.GetField(value.ToString());
                var attrs = fi.GetCustomAttributes(typeof(StringEnumAttribute), false) as StringEnumAttribute[];

                // Members without the attribute are not cached and yield null on every call.
                if (attrs.Length > 0)
                {
                    StringValues.Add(value, attrs[0]);
                    output = attrs[0].Value;
                }
            }

            return output;
        }
    }
}
