
/*
 * Empty marker message whose type alone is the signal; it carries no data.
 */
namespace Product_Configuration_Tool.Windows.Configuration.Messages
{
    public class UnselectThermostatMasterMessage
    {
    }
}
