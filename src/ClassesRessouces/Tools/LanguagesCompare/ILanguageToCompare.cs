/*
 * Contract: a language name plus a boolean comparison against a given string.
 */
namespace Product_Configuration_Tool.ClassesRessouces.Tools.LanguagesCompare
{
    public interface ILanguageToCompare
    {
        string Language { get; }

        bool Compare(string value);
    }
}
