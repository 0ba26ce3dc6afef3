/*
 * Chooses the WPF data template for a parameter row. A row with any value mappings gets the choice
 * template whatever its type. Otherwise the parameter type picks the boolean, number or
 * limited-number template. Strings, unknown types and a null item get the default template.
 */
using Product_Configuration_Tool.Database.Enums;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool.Windows.Configuration.ViewModels
{
    public class ParametreTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultTemplate { get; set; }
        public DataTemplate NumberTemplate { get; set; }
        public DataTemplate LimitedTemplate { get; set; }
        public DataTemplate WithChoiceTemplate { get; set; }
        public DataTemplate BooleanTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A direct cast, so an item of another type throws InvalidCastException, while null
            // passes through as null and ends at the default template.
            ParameterAndSettingsForUI param = ((ParameterAndSettingsForUI)item);
            if (param != null)
            {
                if (param.MappingValues != null && param.MappingValues.Any())
                {
                    return WithChoiceTemplate;
                }

                switch (param.Type)
                {
                    case TypeParameterEnum.String:
                        return DefaultTemplate;
                    case TypeParameterEnum.Boolean:
                        return BooleanTemplate;
                    case TypeParameterEnum.Number:
                        return NumberTemplate;
                    case TypeParameterEnum.NumberLimited:
                        return LimitedTemplate;
                    default:
                        return DefaultTemplate;
                }
            }
            return DefaultTemplate;
        }
    }
}
