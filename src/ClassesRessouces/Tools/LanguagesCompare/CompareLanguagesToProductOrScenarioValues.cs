/*
 * Guesses a project's language code ("fr", "en", "it" or "ch") from text stored in its flow
 * controllers. GetLanguage loads the controllers once and tries three sources in turn: peripheral
 * references, then scene state labels, then scenario ergonomics text. A later source is used only
 * if the earlier ones give an empty result. Each source loops over the controllers and stops at
 * the first one that gives a language. The actual word matching is done by ProjectLanguage.
 */
using System.Collections.Generic;
using System.Linq;
using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.DataModel;
using static Product_Configuration_Tool.AProject;

namespace Product_Configuration_Tool.ClassesRessouces.Tools.LanguagesCompare
{
    public class CompareLanguagesToProductOrScenarioValues
    {
        private readonly Projet _project;

        /// <summary>
        /// The project may be null; GetLanguage then returns an empty string without touching the
        /// data layer.
        /// </summary>
        public CompareLanguagesToProductOrScenarioValues(Projet project)
        {
            _project = project;
        }

        public string GetLanguage()
        {
            if (_project != null)
            {
                // This one list is shared by all three passes.
                var flowControllers = DataAccessTool.GetFlowControllerListInProject(_project.ProjectId);
                string language = GetLanguageWithReferences(flowControllers);
                if (string.IsNullOrEmpty(language))
                {
                    language = GetLanguageWithSceneValues(flowControllers);
                    if (string.IsNullOrEmpty(language))
                        language = GetLanguageWithScenarioEvent(flowControllers);
                }

                return language;
            }

            return string.Empty;
        }

        /// <summary>
        /// Flow controllers are tried in turn; the first one whose peripherals give a language
        /// wins.
        /// </summary>
        private string GetLanguageWithReferences(ICollection<FlowController> flowControllers)
        {
            string language = string.Empty;
            foreach (FlowController flowController in flowControllers)
            {
                List<Peripheral> peripherals = DataAccessTool.GetSimplePeripherals(flowController.ElementId);
                // A controller with no peripherals leaves language empty. The loop would already
                // have broken if an earlier controller had set it.
                if (peripherals.Any())
                    language = DetermineLanguage(peripherals.Select(p => p.reference));
                if (!string.IsNullOrEmpty(language))
                    break;
            }

            return language;
        }

        /// <summary>
        /// Same first-found rule as for references, applied to scene state labels.
        /// </summary>
        private string GetLanguageWithSceneValues(ICollection<FlowController> flowControllers)
        {
            string language = string.Empty;
            foreach (FlowController flowController in flowControllers)
            {
                List<ScenarioScene> scenarios = GetScenarioScenes(flowController);
                if (scenarios.Any())
                    language = DetermineLanguage(scenarios.Select(p => p.state));
                if (!string.IsNullOrEmpty(language))
                    break;
            }

            return language;
        }

        /// <summary>
        /// Same first-found rule, applied to each scenario's ergonomics text.
        /// </summary>
        private string GetLanguageWithScenarioEvent(ICollection<FlowController> flowControllers)
        {
            string language = string.Empty;
            foreach (FlowController flowController in flowControllers)
            {
                List<Scenario> scenarios = DataAccessTool.GetSimpleScenarios(flowController.ElementId);
                if (scenarios.Any())
                    language = DetermineLanguage(scenarios.Select(s => s.ergonomics));
                if (!string.IsNullOrEmpty(language))
                    break;
            }

            return language;
        }


        /// <summary>
        /// Flattens the scenes of every scenario of one controller into one list, in scenario
        /// order.
        /// </summary>
        private List<ScenarioScene> GetScenarioScenes(FlowController flowController)
        {
            List<ScenarioScene> scenes = new List<ScenarioScene>();
            foreach (Scenario scenario in DataAccessTool.GetScenarios(flowController.ElementId))
                scenes.AddRange(DataAccessTool.GetSimpleScenarioScenes(scenario.scenarioId));
            return scenes;
        }

        private string DetermineLanguage(IEnumerable<string> valuesToCompare)
        {
            // A new ProjectLanguage, and with it a new set of comparers, is created on every call.
            ProjectLanguage projectLanguage = new ProjectLanguage();
            return projectLanguage.DetermineLanguage(valuesToCompare);
        }
    }
}
