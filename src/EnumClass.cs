/*
 * Maps enum values to display text and back through DescriptionAttribute, using the member name
 * wherever a member has no description. GetEnumDescription reads the attribute of one value.
 * GetValueFromDescription and IsValidDescription scan the fields of the enum type with the same
 * matching rule, so a text that IsValidDescription accepts is one that GetValueFromDescription
 * resolves.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Product_Configuration_Tool
{
    public class EnumClass
    {
        public static string GetEnumDescription(Enum value)
        {
            // value.ToString() must be a declared member name for GetField to find a field; only
            // the first DescriptionAttribute is used.
            var fi = value.GetType().GetField(value.ToString());
            var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

            if ((attributes != null) && (attributes.Length > 0)) return attributes[0].Description;
            else return value.ToString();
        }

        public static T GetValueFromDescription<T>(string description)
        {
            var type = typeof(T);

            if (!type.IsEnum) throw new InvalidOperationException();
            foreach (var field in type.GetFields())
            {
                var attribute = Attribute.GetCustomAttribute(
                    field, typeof(DescriptionAttribute)) as DescriptionAttribute;
                // A member with a description matches only by that text, never by its name; a
                // member without one matches by its name.
                if (attribute != null)
                {
                    if (attribute.Description == description)
                        return (T)field.GetValue(null);
                }
                else
                {
                    if (field.Name == description) return (T)field.GetValue(null);
                }
            }

            // No match returns default(T), the enum's zero value, which looks the same as a real
            // member whose value is zero; IsValidDescription can tell the two apart.
            return default(T);
        }


        public static bool IsValidDescription<T>(string description)
        {
            var type = typeof(T);

            if (!type.IsEnum) throw new InvalidOperationException();
            foreach (var field in type.GetFields())
            {
                var attribute = Attribute.GetCustomAttribute(
                    field, typeof(DescriptionAttribute)) as DescriptionAttribute;
                if (attribute != null)
                {
                    if (attribute.Description == description)
                        return true;
                }
                else
                {
                    if (field.Name == description) return true;
                }
            }

            return false;
        }
    }
}
