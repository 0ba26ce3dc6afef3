/*
 * Empty marker message; both settings view models send one from Save and from Cancel.
 */
namespace Product_Configuration_Tool.Windows.Configuration.Messages
{
    public class CloseSettingsWindowMessage
    {
    }
}
