/*
 * A XAML markup extension that turns a category and a key into translated text through Translator
 * when the markup is loaded.
 */
using System;
using System.Windows.Markup;

namespace Product_Configuration_Tool.ClassesRessouces.Helpers
{
    [MarkupExtensionReturnType(typeof(string))]
    public class TranslateExtension : MarkupExtension
    {
        /// <summary>
        /// ConstructorArgument ties this property to the constructor parameter of that name for
        /// XAML serialization.
        /// </summary>
        [ConstructorArgument("KeyToTranslate")]
        public string KeyToTranslate { get; set; }

        [ConstructorArgument("Category")]
        public CategoryTranslate Category { get; set; }

        public TranslateExtension(CategoryTranslate category, string keyToTranslate)
        {
            KeyToTranslate = keyToTranslate;
            Category = category;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The category string comes from the enum member's StringEnumAttribute.
            return Translator.Translate(GetValueForCategory(Category), KeyToTranslate);
        }

        private string GetValueForCategory(CategoryTranslate category)
        {
            return StringEnumHelper.GetStringValue(category);
        }
    }
}
