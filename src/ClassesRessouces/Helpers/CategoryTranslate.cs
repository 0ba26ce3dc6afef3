/*
 * Translation categories, each paired through its StringEnum attribute with its text form, for
 * example Label with UI_Label.
 */
namespace Product_Configuration_Tool.ClassesRessouces.Helpers
{
    // Module de traduction lu par TranslateExtension (Translator.Translate).
    public enum CategoryTranslate
    {
        [StringEnum("UI_Label")] Label,
        [StringEnum("UI_Title")] Title,
        [StringEnum("UI_Message")] Message,
        [StringEnum("UI_ToolTip")] ToolTip,
        [StringEnum("Variable")] Variable
    }
}
