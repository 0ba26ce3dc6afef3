using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.DataAccess;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Logique d'interaction pour WD_SettingPeripheral.xaml
    /// </summary>
    public partial class WD_SettingPeripheral : Window
    {
        /// <summary>
        /// VERIFY IF ONE OF THE SCENARIOS LINKED WITH A SENSOR IS USING A LUMINOSITY LEVEL ERGONOMICS, IF TRUE => REMOVE THE SCENARIO
        /// </summary>
        private void CheckIfScenarioWithSensorLuminosity(Peripheral theSensor)
        {
            // Any exception is logged at low priority and is not rethrown. Scenarios removed
            // before it stay removed, and the remaining ones are not checked.
            try
            {
                for (int i = 0; i < MainWindow.listRoomController.room.scenarios.Count; i++)
                {
                    // Scenarios refer to their sensor by its position in room.peripherals, not by
                    // id. FindIndex gives -1 when the sensor is not in that list.
                    int indexSensor = MainWindow.listRoomController.room.peripherals.FindIndex(p => p.peripheralId == theSensor.peripheralId);
                    if (MainWindow.listRoomController.room.scenarios[i].indexPeripheral == indexSensor)
                    {
                        // Only the three luminosity ergonomics qualify. They are matched by their
                        // translated names.
                        if (MainWindow.listRoomController.room.scenarios[i].ergonomics == MainWindow.translatorManager.translatorManagerVariables.minLuminosityLevelMaxLuminosityLevel.name ||
                            MainWindow.listRoomController.room.scenarios[i].ergonomics == MainWindow.translatorManager.translatorManagerVariables.minLuminosityLevel.name ||
                            MainWindow.listRoomController.room.scenarios[i].ergonomics == MainWindow.translatorManager.translatorManagerVariables.maxLuminosityLevel.name)
                        {
                            //delete the scenario
                            DataAccessTool.DeleteScenario(MainWindow.listRoomController.room.scenarios[i].scenarioId);
                            //Set the instance in lib
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ChangeToNotOccupiedInstanceIfDeleteLink(i);
                            //Delete scenario in supervision if exist
                            MainWindow.listRoomController.supervision.DeleteSupervisionIfDeletePeriphOrScenario(MainWindow.listRoomController.room.scenarios[i].name);
                            //remove the scenario in the list
                            MainWindow.listRoomController.room.scenarios.RemoveAt(i);
                            // Step back so the scenario that shifted into slot i is checked too.
                            // The steps above read scenarios[i] or pass i, so RemoveAt must stay
                            // last.
                            i--;
                        }
                    }
                }
            }
            catch (Exception ex) { App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex); }
        }
        /// <summary>
        /// EVENT OR CLOSING AREA
        /// </summary>

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A close flagged by Alt+F4 is cancelled once. The flag is reset, and the return skips
            // reactivating the owner.
            if (ALT_F4)
            {
                // Alt-F4 detected!
                e.Cancel = true;
                ALT_F4 = false;
                return;
            }
            if (Owner != null)
            {
                Owner.Activate();
            }
        }
        /// <summary>
        /// EVENT FOR CHECK ALT+F4 KEYS
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Reads the live key state, so F4 pressed with either Alt key held arms the flag for
            // the next Closing.
            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                if (Keyboard.IsKeyDown(Key.F4))
                {
                    ALT_F4 = true;
                }
            }
        }

        /// <summary>
        /// Return the type of the current window
        /// </summary>
        /// <returns></returns>
        internal static Type GetTypeWindow()
        {
            // Static, so callers can get this window's type without an instance.
            return MethodBase.GetCurrentMethod().DeclaringType; 
        }
    }
}
