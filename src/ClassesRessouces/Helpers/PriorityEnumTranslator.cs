/*
 * Converts between Priority values and the display names held in MainWindow.translatorManager,
 * checking four priorities in a fixed order.
 */
namespace Product_Configuration_Tool.ClassesRessouces.Helpers
{
    static class PriorityEnumTranslator
    {
        public static string Enum2Translation(Priority priority)
        {
            // Each name is read at call time, so the current translation is returned.
            if (priority == Priority.Override)
                return MainWindow.translatorManager.translatorManagerVariables.overridePriority.name;
            if (priority == Priority.Derogation)
                return MainWindow.translatorManager.translatorManagerVariables.derogation.name;
            if (priority == Priority.ManualOperator)
                return MainWindow.translatorManager.translatorManagerVariables.manualOperator.name;
            if (priority == Priority.Lowpriority)
                return MainWindow.translatorManager.translatorManagerVariables.lowPriority.name;

            // Any other Priority yields "no_value for " plus the member name.
            return "no_value for " + priority.ToString();
        }

        public static Priority Translation2Enum(string translatedPriority)
        {
            // Exact, case-sensitive comparison; if two names were equal, the earlier check wins.
            if (translatedPriority == MainWindow.translatorManager.translatorManagerVariables.overridePriority.name)
                return Priority.Override;
            if (translatedPriority == MainWindow.translatorManager.translatorManagerVariables.derogation.name)
                return Priority.Derogation;
            if (translatedPriority == MainWindow.translatorManager.translatorManagerVariables.manualOperator.name)
                return Priority.ManualOperator;
            if (translatedPriority == MainWindow.translatorManager.translatorManagerVariables.lowPriority.name)
                return Priority.Lowpriority;

            // Unknown or null text falls back to ManualOperator, so a round trip from a Priority
            // outside the four ends at ManualOperator.
            return Priority.ManualOperator;
        }
    }

}
