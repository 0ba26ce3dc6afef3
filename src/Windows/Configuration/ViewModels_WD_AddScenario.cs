namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// First DataContext of WD_AddScenario, holding the fields its bindings read; Scenarios replaces it with the scenario's Data.
    /// </summary>
    public class ViewModels_WD_AddScenario : Data
    {
    }
}
