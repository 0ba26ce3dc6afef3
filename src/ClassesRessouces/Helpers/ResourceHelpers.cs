using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Product_Configuration_Tool.ClassesRessouces.Helpers
{
    /// <summary>
    /// Converters used from XAML through {x:Static}.
    /// </summary>
    public static class ResourceHelpers
    {
        /// <summary>
        /// Turns a colour (Color, brush or colour text such as "#FF0000" or "Red") into a frozen
        /// SolidColorBrush.
        /// </summary>
        public static readonly IValueConverter FrozenBrush = new FrozenBrushConverter();

        private class FrozenBrushConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (value == null)
                {
                    return DependencyProperty.UnsetValue;
                }
                Brush brush = (Brush)new BrushConverter().ConvertFromString(value.ToString());
                brush.Freeze();
                return brush;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
