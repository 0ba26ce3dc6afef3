/*
 * Turns raw telnet event lines from the room controller into display rows and publishes them to a
 * listener. Do_Telnet attaches the static Reception bridge to MiddleTelnet's buffer event and
 * opens the connection. Each received line is then rebroadcast through TelnetEVENTReception to the
 * AnalyseReception handler that every constructed instance registers. ReturnObjectTelnet picks the
 * first property keyword found in the line and resolves a terminal, a device name and a translated
 * value from the current room model. CreationLigne prepends them to four static parallel lists and
 * raises EVENTtoShow. CLOSE_EVENT suspends the connection, clears the lists and detaches
 * Reception.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using Product_Configuration_Tool.ClassesRessouces.Tools;


namespace Product_Configuration_Tool.Classes
{

    /// <summary>
    /// Instances hold only the thermostat setpoint flag and the message-handling methods. The
    /// lists, connection flags, events and the MiddleTelnet object are static, so every instance
    /// shares them. An instance must be constructed before Do_Telnet delivers messages, because the
    /// constructor creates the lists and subscribes the instance to TelnetEVENTReception.
    /// </summary>
    public class TelNetEvents
    {
       
        /// <summary>
        /// Handlers receive the four list objects themselves rather than copies, so they see rows
        /// newest first, with matching indexes across the lists.
        /// </summary>
        public delegate void EVENTtoShowEventHandler(List<string> ListDateEvent, List<string> TerminalEvent,
                                                   List<string> NameEvent, List<string> ValueEvent);

        /// <summary>
        /// Four parallel lists: index k in each holds the date, terminal, device name and value of
        /// the same row. CreationLigne inserts into all four at index 0, and both clear methods
        /// empty all four. They are null until the first constructor call, and each new instance
        /// replaces them with fresh empty lists.
        /// </summary>
        public static List<string> ListDateEvent { get; set; }
        public static List<string> TerminalEvent { get; set; }
        public static List<string> NameEvent { get; set; }
        public static List<string> ValueEvent { get; set; }

        /// <summary>
        /// alert pour faire un arret du thread de telnet
        /// </summary>
        public static bool STOP { get; set; }

        /// <summary>
        /// permet de savoir si un thread est en cours
        /// </summary>
        public static bool THREAD { get; set; }

        /// <summary>
        /// Set after middleTelnet.Event returns without throwing, and reset after SuspendConnection
        /// returns. StopThreadEVENT and CLOSE_EVENT test it so they only suspend a connection that
        /// is flagged open.
        /// </summary>
        public static bool TelnetConnexion { get; set; }
        /// <summary>
        /// Per-instance flag. A thermostat setpoint message raises it, and the next thermostat
        /// temperature message handled by the same instance consumes it, reporting ecocomfortevent
        /// instead of nothermostatevent.
        /// </summary>
        public bool THERMO_CHANGEMENT;


        /// <summary>
        /// One connection object shared by all instances. ThreadReadEventWhileTelnet opens through
        /// it, and StopThreadEVENT and CLOSE_EVENT suspend it. The buffer event that Do_Telnet
        /// subscribes to is a static event of the MiddleTelnet type, not of this object.
        /// </summary>
        public static MiddleTelnet middleTelnet = new MiddleTelnet();
        /// <summary>
        /// Carries the raw received line and its reception time as a string. The time is copied
        /// unchanged into the date column.
        /// </summary>
        public delegate void TelnetEVENTEventHandler(string Message, string time);
        /// <summary>
        /// Création d'un événement lié à la réception du telnet
        /// </summary>
        public static event TelnetEVENTEventHandler TelnetEVENTReception;
        /// <summary>
        /// Raised with the four lists after every added row and after ClearList, so a subscriber
        /// can redraw. ClearListAtEnd does not raise it.
        /// </summary>
        public static event EVENTtoShowEventHandler EVENTtoShow;


        /// <summary>
        /// Resets the shared lists and flags for all instances, discarding rows already collected.
        /// Each call also adds one more AnalyseReception subscription. This class never removes
        /// those subscriptions, so every instance built keeps receiving messages.
        /// </summary>
        public TelNetEvents()
        {
            // New list objects are created rather than cleared, so a subscriber still holding the
            // previous lists no longer sees later rows.
            ListDateEvent = new List<string>();
            TerminalEvent = new List<string>();
            NameEvent = new List<string>();
            ValueEvent = new List<string>();
            THREAD = false;
            TelnetConnexion = false;
            STOP = true;
            THERMO_CHANGEMENT = false;
            // This subscription is what links the instance to Reception. Without it, this instance
            // ignores received lines.
            TelnetEVENTReception += AnalyseReception;


        }




        /// <summary>
        /// preparation a la reception
        /// </summary>
        public static void ClearList()
        {
            // If no instance was ever built, the lists are null; the resulting
            // NullReferenceException is logged at low priority.
            try
            {
                ListDateEvent.Clear();
                TerminalEvent.Clear();
                NameEvent.Clear();
                ValueEvent.Clear();

                // Raising the event with the now-empty lists lets the display clear itself. The
                // null check avoids calling an event that has no subscribers.
                if (EVENTtoShow != null)  
                    EVENTtoShow(ListDateEvent,TerminalEvent,NameEvent,ValueEvent);
            }
            catch(Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            
           
            
          
        }

        /// <summary>
        /// Effacement de la Liste à la fermeture de la fenetre
        /// </summary>
        public static void ClearListAtEnd()
        {
            // Clears the four lists like ClearList but does not raise EVENTtoShow. A null list
            // from a missing constructor call is logged the same way.
            try
            {
                ListDateEvent.Clear();
                TerminalEvent.Clear();
                NameEvent.Clear();
                ValueEvent.Clear();
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }

        }

      

        /// <summary>
        /// Permet de lancer le thread et l'acquisition
        /// </summary>
        public static void Do_Telnet()
        {
            try
            {
                // Reception is attached before the connection is opened, so it is already in place
                // when Event starts. Pair each Do_Telnet with a CLOSE_EVENT: every call adds
                // another Reception subscription, which multiplies the processing of each line,
                // and CLOSE_EVENT removes only one.
                MiddleTelnet.TelnetEVENTBuffer += Reception;
                // Opening the connection sets TelnetConnexion only if Event returns without an
                // exception.
                ThreadReadEventWhileTelnet();
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Permet de creer la ligne a afficher
        /// </summary>
        /// <param name="date">date système</param>
        /// <param name="term">terminal</param>
        /// <param name="name">nom</param>
        /// <param name="value">valeur du telnet</param>
        public void CreationLigne(string date, string term, string name, string value)
        {
            try
            {
                // Inserting at index 0 keeps the newest row first in all four lists. Rows
                // accumulate until ClearList, ClearListAtEnd or a new instance resets them.
                ListDateEvent.Insert(0, date);
                TerminalEvent.Insert(0, term);
                NameEvent.Insert(0, name);
                ValueEvent.Insert(0, value);

                // Passes the live lists rather than copies, so subscribers see every row collected
                // so far.
                if (EVENTtoShow != null)
                    EVENTtoShow(ListDateEvent, TerminalEvent, NameEvent, ValueEvent);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Permet de faire correspondre pour les RELAY et le Nom en fonction du CB telnet et retour le terminal OBJET_ACTUATOR_XX
        /// </summary>
        /// <param name="message">réception Telnet</param>
        /// <param name="name">Nom du device</param>
        /// <returns> terminal de retour</returns>
        public string ReturnTerminalAndNameRELAY(string message, out string name)
        {
            // Both outputs start empty and are returned empty in three cases: the message has no
            // field at index 2, that field does not parse as an integer, or the mapped index falls
            // outside listOutput. Each case is logged at normal priority.
            string terminal = "";
            name = "";
            try
            {
                //Ex de test : TELCO PROP_OUTPUT_ACTUATOR_STATE 08 0 0   
                //Remplace tous les doubles espaces par des simples Uniquement en fin de phrase
                message = Regex.Replace(message, " +( |$)", "$1");
                //Creation d' un tableau avec un separateur space
                string[] tabmessage = Regex.Split(message, " ");
                // Field 2 is the button number. For the example in the comment above, trailing
                // spaces are removed, and the split gives TELCO, PROP_OUTPUT_ACTUATOR_STATE, 08,
                // 0, 0, so field 2 is "08".
                if (tabmessage.Length >= 2)
                {
                    // int.Parse accepts leading zeros, so "08" gives 8.
                    int CB = int.Parse(tabmessage[2]);
                    // Converts the reported button number into a reversed position chosen by the
                    // controller model. A number outside the model's range comes back as -1.
                    CB = returnNumPropertyRC(CB);
                    // Shifts past the first two listOutput entries. Trace: button 8 on a
                    // controller with reference 048412 maps to 3, then to index 5. Button 0 on any
                    // other controller maps to 5, then to index 7.
                    CB += 2;
                    // Outputs are read from peripherals[0], the same entry whose reference picks
                    // the 12- or 8-button order. The output number fills the terminal column and
                    // its name fills the device column.
                    terminal = MainWindow.listRoomController.room.peripherals[0].listOutput[CB].number;
                    name = MainWindow.listRoomController.room.peripherals[0].listOutput[CB].name;
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
            }

            // The terminal is empty whenever any step above threw, since it is only assigned by
            // the lookup.
            return terminal;

        }


        /// <summary>
        /// Permet de faire correspondre pour le SPE SHUTTER en fonction du CB telnet et retour le terminal OBJET_ACTUATOR_XX
        /// </summary>
        /// <param name="message">réception Telnet</param>
        /// <param name="name">Nom du device</param>
        /// <returns> terminal de retour</returns>
        public string ReturnTerminalAndNameOBJET_SPE_SHUTTER(string message, out string name)
        {
            string terminal = "";
            name = "";
            try
            {
                // Collapses each run of two or more spaces into one and removes trailing spaces,
                // while single spaces stay. For example, "A  B " becomes "A B". This keeps the
                // split below from producing empty fields between or after the values.
                message = Regex.Replace(message, " +( |$)", "$1");
                //Creation d' un tableau avec un separateur space
                string[] tabmessage = Regex.Split(message, " ");
                if (tabmessage.Length >= 2)
                {
                    // Shutter messages use field 2 directly as the channel, without the two-entry
                    // shift used by the relay path.
                    int CB = int.Parse(tabmessage[2]);
                    // Only channels 0 and 1 are mapped, swapped to listOutput indexes 1 and 0. Any
                    // other channel yields -1, the lookup below throws, and both outputs stay
                    // empty.
                    CB = returnNumRCObjSpecialShutter(CB);
                    terminal = MainWindow.listRoomController.room.peripherals[0].listOutput[CB].number;
                    name = MainWindow.listRoomController.room.peripherals[0].listOutput[CB].name;
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
            }

            return terminal;

        }


        /// <summary>
        /// Permet de faire correspondre pour les AUX_INPUT le terminal et le Nom en fonction du CB telnet
        /// </summary>
        /// <param name="message">réception Telnet</param>
        /// <param name="name">Nom du device</param>
        /// <returns> terminal de retour</returns>
        public string ReturnTerminalAndNameAUX_INPUT(string message, out string name)
        {
            string terminal = "";
            name = "";
            try
            {
                //Remplace tous les doubles espaces par des simples Uniquement en fin de phrase
                message = Regex.Replace(message, " +( |$)", "$1");
                //Creation d' un tableau avec un separateur space
                string[] tabmessage = Regex.Split(message, " ");
                // Field 2 indexes listinput of peripherals[0] directly, with no remapping.
                if (tabmessage.Length >= 2)
                {
                    //On recupere le terminal
                    int CB = int.Parse(tabmessage[2]);
                    // The input's name becomes the terminal column and is also the key used to
                    // find the device that owns this input.
                    terminal = MainWindow.listRoomController.room.peripherals[0].listinput[CB].name;
                    // The device name comes from the first other peripheral that lists this
                    // terminal in listPositionInRc. If none does, the name stays empty while the
                    // terminal is still returned.
                    name = returnNameOfInput(terminal);
                    
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
            }

            return terminal;

        }
        



        /// <summary>
        /// Permet de retourner le nom des object
        /// </summary>
        /// <param name="message">réception Telnet</param>
        /// <returns>terminal de retour</returns>
        public string ReturNameOBJET_THERMOSTAT(string message)
        {
            // Stays "Thermostat" when no thermostat matches or when parsing fails.
            string name = "Thermostat";
            try
            {
                //Remplace tous les doubles espaces par des simples Uniquement en fin de phrase
                message = Regex.Replace(message, " +( |$)", "$1");
                //Creation d' un tableau avec un separateur space
                string[] tabmessage = Regex.Split(message, " ");
                if (tabmessage.Length >= 2)
                {
                    int num = int.Parse(tabmessage[2]);
                    // Starts at 1, skipping peripherals[0], the entry read for outputs, inputs and
                    // the controller reference. Both master and slave thermostats are searched.
                    for (int i = 1; i < MainWindow.listRoomController.room.peripherals.Count; i++)
                    {
                        if (MainWindow.listRoomController.room.peripherals[i].type.IsThermostatSlaveOrMaster())
                        {
                            for (int j = 0; j < MainWindow.listRoomController.room.peripherals[i].listinput.Count; j++)
                            {
                                // numInstance is parsed on every comparison. The first input whose
                                // instance number equals field 2 decides, and that peripheral's
                                // info becomes the name. A non-numeric numInstance throws, which
                                // ends the search and returns the default.
                                if (num == int.Parse(MainWindow.listRoomController.room.peripherals[i].listinput[j].numInstance))
                                {
                                    return MainWindow.listRoomController.room.peripherals[i].info;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
            }

            return name;

        }



        /// <summary>
        /// Permet de faire correspondre pour le type SCS en fonction du num OBJET telnet et retour le nomb OBJET_XX
        /// </summary>
        /// <param name="message">réception Telnet</param>
        /// <returns> terminal de retour</returns>
        public string ReturNameOBJET_SCS(string message, PeripheralType type_Per)
        {
            // Returns an empty string when nothing matches, so callers can test for "" and
            // substitute their own text.
            string name = "";
            try
            {
                //Remplace tous les doubles espaces par des simples Uniquement en fin de phrase
                message = Regex.Replace(message, " +( |$)", "$1");
                //Creation d' un tableau avec un separateur space
                string[] tabmessage = Regex.Split(message, " ");
                if (tabmessage.Length >= 2)
                {
                    int num = int.Parse(tabmessage[2]);
                    
                    
                    for (int i = 1; i < MainWindow.listRoomController.room.peripherals.Count; i++)
                    {
                        // Requires the exact PeripheralType, unlike the thermostat variant that
                        // also accepts slaves. When called with PeripheralType.Thermostat, a
                        // ThermostatSlave peripheral is therefore not found.
                        if (MainWindow.listRoomController.room.peripherals[i].type == type_Per)
                        {
                            for (int j = 0; j < MainWindow.listRoomController.room.peripherals[i].listinput.Count; j++)
                            {
                                // The first input whose numInstance equals field 2 wins. An
                                // unparsable numInstance ends the search with the empty default.
                                if (num == int.Parse(MainWindow.listRoomController.room.peripherals[i].listinput[j].numInstance))
                                {
                                    return MainWindow.listRoomController.room.peripherals[i].info;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
            }

            // Also returned after a logged failure, so callers cannot tell "no match" from
            // "message could not be parsed".
            return name;

        }
      

        /// <summary>
        /// On remplit les ObservableCollection en fonction du message reçu
        /// </summary>
        /// <param name="message">message de la réception</param>
        /// <param name="date">date de la réception</param>
        void ReturnObjectTelnet(string message, string date)
        {
            // Logging lines mark each branch before and after a row is built.
            try
            {
                string terminal = "";
                string name = "";
                string value = "";
                // Keywords are substring tests checked in order, and only the first match adds a
                // row; a line containing none of them is ignored. Keywords that share a prefix,
                // such as the keycard insert and insert-after-time events or detection and
                // detection-end, are not substrings of one another. Reordering those pairs
                // therefore does not change which branch runs.
                if (message.Contains("PROP_OUTPUT_ACTUATOR_STATE"))
                {
                    Console.WriteLine("TELNET ==> Avant PROP_OUTPUT_ACTUATOR_STATE");
                    terminal = ReturnTerminalAndNameRELAY(message, out name);
                    // Relay rows always carry the translated stateChanged text. The state fields
                    // after the button number are not read.
                    value = MainWindow.translatorManager.translatorManagerVariables.stateChanged.name;
                    CreationLigne(date, terminal, name, value);
                    Console.WriteLine("TELNET ==> Création PROP_OUTPUT_ACTUATOR_STATE");
                }
                else if (message.Contains("PROP_AUX_INPUT_SHORT_PUSH_EVENT"))
                {
                    Console.WriteLine("TELNET ==> Avant PROP_AUX_INPUT_SHORT_PUSH_EVENT");
                    terminal = ReturnTerminalAndNameAUX_INPUT(message, out name);
                    // The three auxiliary-input branches share the same lookup and differ only in
                    // the translated action text.
                    value = MainWindow.translatorManager.translatorManagerVariables.actionShortPush.name;
                    CreationLigne(date, terminal, name, value);
                    Console.WriteLine("TELNET ==> Création PROP_AUX_INPUT_SHORT_PUSH_EVENT");

                }
                else if (message.Contains("PROP_AUX_INPUT_LONG_PUSH_EVENT"))
                {
                    Console.WriteLine("TELNET ==> Avant PROP_AUX_INPUT_LONG_PUSH_EVENT");
                    terminal = ReturnTerminalAndNameAUX_INPUT(message, out name);
                    value = MainWindow.translatorManager.translatorManagerVariables.actionLongPush.name;
                    CreationLigne(date, terminal, name, value);
                    Console.WriteLine("TELNET ==> Création PROP_AUX_INPUT_LONG_PUSH_EVENT");
                }
                else if (message.Contains("PROP_AUX_INPUT_RELEASE_PUSH_EVENT"))
                {
                    Console.WriteLine("TELNET ==> Avant PROP_AUX_INPUT_RELEASE_PUSH_EVENT");
                    terminal = ReturnTerminalAndNameAUX_INPUT(message, out name);
                    value = MainWindow.translatorManager.translatorManagerVariables.actionRelease.name;
                    CreationLigne(date, terminal, name, value);
                    Console.WriteLine("TELNET ==> Création PROP_AUX_INPUT_RELEASE_PUSH_EVENT");

                }
                
                else if (message.Contains("PROP_OUTPUT_SHUTTER_SHORT_STATE"))
                {
                    Console.WriteLine("TELNET ==> Avant PROP_OUTPUT_SHUTTER_SHORT_STATE");
                    terminal = ReturnTerminalAndNameOBJET_SPE_SHUTTER(message, out name);
                    value = MainWindow.translatorManager.translatorManagerVariables.stateChanged.name;
                    CreationLigne(date, terminal, name, value);
                    Console.WriteLine("TELNET ==> Création PROP_OUTPUT_SHUTTER_SHORT_STATE");
                }
                else if (message.Contains("PROP_SCS_KEYCARD_INSERT_EVENT"))
                {
                    Console.WriteLine("TELNET ==> Avant PROP_SCS_KEYCARD_INSERT_EVENT");
                    // Keycard rows need no lookup. The terminal, name and value all come from the
                    // translator, and the message fields are not parsed.
                    terminal = MainWindow.translatorManager.translatorManagerVariables.keycard;
                    name = MainWindow.translatorManager.translatorManagerVariables.command;
                    value = MainWindow.translatorManager.translatorManagerVariables.actionInsertAfterTimeEvent.name;
                    CreationLigne(date, terminal, name, value);
                    Console.WriteLine("TELNET ==> Création PROP_SCS_KEYCARD_INSERT_EVENT");

                }
                else if (message.Contains("PROP_SCS_KEYCARD_INSERT_AFTER_TIME_EVENT"))
                {
                    Console.WriteLine("TELNET ==> Avant PROP_SCS_KEYCARD_INSERT_AFTER_TIME_EVENT");
                    terminal = MainWindow.translatorManager.translatorManagerVariables.keycard;
                    name = MainWindow.translatorManager.translatorManagerVariables.command;
                    value = MainWindow.translatorManager.translatorManagerVariables.endOfTemp.name;
                    CreationLigne(date, terminal, name, value);
                    Console.WriteLine("TELNET ==> Création PROP_SCS_KEYCARD_INSERT_AFTER_TIME_EVENT");

                }
                else if (message.Contains("PROP_SCS_KEYCARD_REMOVE_EVENT"))
                {
                    Console.WriteLine("TELNET ==> Avant PROP_SCS_KEYCARD_REMOVE_EVENT");
                    terminal = MainWindow.translatorManager.translatorManagerVariables.keycard;
                    name = MainWindow.translatorManager.translatorManagerVariables.command;
                    value = MainWindow.translatorManager.translatorManagerVariables.actionRemoveAfterTimeEvent.name;
                    CreationLigne(date, terminal, name, value);
                    Console.WriteLine("TELNET ==> Création PROP_SCS_KEYCARD_REMOVE_EVENT");

                }
                else if (message.Contains("PROP_SCS_KEYCARD_REMOVE_AFTER_TIME_EVENT"))
                {
                    Console.WriteLine("TELNET ==> Avant PROP_SCS_KEYCARD_REMOVE_AFTER_TIME_EVENT");
                    terminal = MainWindow.translatorManager.translatorManagerVariables.keycard;
                    name = MainWindow.translatorManager.translatorManagerVariables.command;
                    value = MainWindow.translatorManager.translatorManagerVariables.durationAfterTimeEvent.name;
                    CreationLigne(date, terminal, name, value);
                    Console.WriteLine("TELNET ==> Création PROP_SCS_KEYCARD_REMOVE_AFTER_TIME_EVENT");

                }
                else if (message.Contains("PROP_SCS_THERMOSTAT_INT_GENERIC_SETPOINT"))
                {
                    // The setpoint message adds no row. It only arms the flag for the next
                    // temperature message handled by this instance.
                    THERMO_CHANGEMENT = true;
                }
                else if (message.Contains("PROP_SCS_THERMOSTAT_INT_TEMPERATURE"))
                {
                    Console.WriteLine("TELNET ==> Avant PROP_SCS_THERMOSTAT_INT_TEMPERATURE");
                    terminal = MainWindow.translatorManager.translatorManagerVariables.thermostat;
                    name = MainWindow.translatorManager.translatorManagerVariables.thermostat;
                    // Trace: a setpoint message followed by a temperature message gives one row
                    // with ecocomfortevent and clears the flag. A temperature message on its own
                    // gives a row with nothermostatevent.
                    if (THERMO_CHANGEMENT)
                    {
                        THERMO_CHANGEMENT = false;
                        name = ReturNameOBJET_SCS(message, PeripheralType.Thermostat);
                        value = MainWindow.translatorManager.translatorManagerVariables.ecocomfortevent.name;
                        CreationLigne(date, terminal, name, value);
                        Console.WriteLine("TELNET ==> Création PROP_SCS_THERMOSTAT_INT_TEMPERATURE");
                    }
                    else
                    {
                        name = ReturNameOBJET_SCS(message, PeripheralType.Thermostat);
                        value = MainWindow.translatorManager.translatorManagerVariables.nothermostatevent.name;
                        CreationLigne(date, terminal, name, value);
                        Console.WriteLine(" Création PROP_SCS_THERMOSTAT_INT_TEMPERATURE");
                    }

                }
                else if (message.Contains("PROP_DALI_OUTPUT_DIMMER_STATE"))
                {
                    Console.WriteLine("TELNET ==> Avant PROP_DALI_OUTPUT_DIMMER_STATE");
                    // DALI rows use a fixed terminal text.
                    terminal = "DALI";
                    name = ReturNameOBJET_SCS(message, PeripheralType.Dimmer);
                    // Falls back to the fixed text when no dimmer has an input with the reported
                    // instance number.
                    if (name == "") name = "DALI";
                    value = MainWindow.translatorManager.translatorManagerVariables.stateChanged.name;
                    CreationLigne(date, terminal, name, value);
                    Console.WriteLine("TELNET ==> Création PROP_DALI_OUTPUT_DIMMER_STATE");
                }
                else if (message.Contains("PROP_SCS_OUTPUT_ACTUATOR_STATE"))
                {
                    Console.WriteLine("TELNET ==> Avant PROP_SCS_OUTPUT_ACTUATOR_STATE");
                    terminal = MainWindow.translatorManager.translatorManagerVariables.actuator;
                    name = MainWindow.translatorManager.translatorManagerVariables.actuator;
                    name = ReturNameOBJET_SCS(message, PeripheralType.Actuator);
                    value = MainWindow.translatorManager.translatorManagerVariables.stateChanged.name;
                    CreationLigne(date, terminal, name, value);
                    Console.WriteLine("TELNET ==> Création PROP_SCS_OUTPUT_ACTUATOR_STATE");
                }
                else if (message.Contains("PROP_SCS_OUTPUT_SHUTTER_STATE"))
                {
                    Console.WriteLine("TELNET ==> Avant PROP_SCS_OUTPUT_SHUTTER_STATE");
                    terminal = MainWindow.translatorManager.translatorManagerVariables.shutter;
                    name = MainWindow.translatorManager.translatorManagerVariables.shutter;
                    name = ReturNameOBJET_SCS(message, PeripheralType.Shutter);
                    value = MainWindow.translatorManager.translatorManagerVariables.stateChanged.name;
                    CreationLigne(date, terminal, name, value);
                    Console.WriteLine("TELNET ==> Création PROP_SCS_OUTPUT_SHUTTER_STATE");
                }
                else if (message.Contains("PROP_SCS_DETECTION_EVENT"))
                {
                    Console.WriteLine("TELNET ==> Avant PROP_SCS_DETECTION_EVENT");
                    terminal = MainWindow.translatorManager.translatorManagerVariables.sensor;
                    name = MainWindow.translatorManager.translatorManagerVariables.sensor;
                    name = ReturNameOBJET_SCS(message, PeripheralType.Sensor);
                    value = MainWindow.translatorManager.translatorManagerVariables.actionStartEvent.name;
                    CreationLigne(date, terminal, name, value);
                    Console.WriteLine("TELNET ==> Création PROP_SCS_DETECTION_EVENT");
                }
                else if (message.Contains("PROP_SCS_DETECTION_END_EVENT"))
                {
                    Console.WriteLine("TELNET ==> Avant PROP_SCS_DETECTION_END_EVENT");
                    terminal = MainWindow.translatorManager.translatorManagerVariables.sensor;
                    name = MainWindow.translatorManager.translatorManagerVariables.sensor;
                    name = ReturNameOBJET_SCS(message, PeripheralType.Sensor);
                    value = MainWindow.translatorManager.translatorManagerVariables.actionEndEvent.name;
                    CreationLigne(date, terminal, name, value);
                    Console.WriteLine("TELNET ==> Création PROP_SCS_DETECTION_END_EVENT");
                }
                else if (message.Contains("PROP_SCS_DNDMUR_IND_STATE"))
                {
                    Console.WriteLine("TELNET ==> Avant PROP_SCS_DNDMUR_IND_STATE");
                    // DND/MUR is both the fixed terminal and the fallback name when no indicator
                    // matches.
                    terminal = "DND/MUR";
                    name = ReturNameOBJET_SCS(message, PeripheralType.IndicatorMrDnd);
                    if (name == "") name = "DND/MUR";
                    value = MainWindow.translatorManager.translatorManagerVariables.stateChanged.name;
                    CreationLigne(date, terminal, name, value);
                    Console.WriteLine("TELNET ==> Création PROP_SCS_DNDMUR_IND_STATE");

                }              
                else if (message.Contains("PROP_FSM_OUTPUT_1"))
                {
                    Console.WriteLine("TELNET ==> Avant PROP_FSM_OUTPUT_1");
                    // The three FSM outputs are told apart only by their trailing digit. All three
                    // report the RCU terminal and the virtual keycard name, with a different
                    // translated event.
                    terminal = MainWindow.translatorManager.translatorManagerVariables.RCU.name;
                    name = MainWindow.translatorManager.translatorManagerVariables.virtualKeycard.name;
                    value = MainWindow.translatorManager.translatorManagerVariables.openDoorEvent.name;
                    CreationLigne(date, terminal, name, value);
                    Console.WriteLine("TELNET ==> Création PROP_FSM_OUTPUT_1");

                }
                else if (message.Contains("PROP_FSM_OUTPUT_2"))
                {
                    Console.WriteLine("TELNET ==> Avant PROP_FSM_OUTPUT_2");
                    terminal = MainWindow.translatorManager.translatorManagerVariables.RCU.name;
                    name = MainWindow.translatorManager.translatorManagerVariables.virtualKeycard.name;
                    value = MainWindow.translatorManager.translatorManagerVariables.welcomeEvent.name;
                    CreationLigne(date, terminal, name, value);
                    Console.WriteLine("TELNET ==> Création PROP_FSM_OUTPUT_2");


                }
                else if (message.Contains("PROP_FSM_OUTPUT_3"))
                {
                    Console.WriteLine("TELNET ==> Avant PROP_FSM_OUTPUT_3");
                    terminal = MainWindow.translatorManager.translatorManagerVariables.RCU.name;
                    name = MainWindow.translatorManager.translatorManagerVariables.virtualKeycard.name;
                    value = MainWindow.translatorManager.translatorManagerVariables.goodbyeEvent.name;
                    CreationLigne(date, terminal, name, value);
                    Console.WriteLine("TELNET ==> Création PROP_FSM_OUTPUT_3");


                }
                else if (message.Contains("PROP_SCS_INPUT_SHORT_PUSH_B_EVENT") || message.Contains("PROP_SCS_INPUT_SHORT_PUSH_A_EVENT"))
                {
                    // The A and B variants are handled alike, and the row does not record which
                    // side was pushed.
                    Console.WriteLine("TELNET ==>Avant PROP_SCS_INPUT_SHORT_PUSH_B_EVENT ou PROP_SCS_INPUT_SHORT_PUSH_A_EVENT ");
                    terminal = "SCS";
                    name = MainWindow.translatorManager.translatorManagerVariables.command;
                    name = ReturNameOBJET_SCS(message, PeripheralType.Command);
                    // Falls back to the translated command text when no Command peripheral has a
                    // matching instance.
                    if (name == "") name = MainWindow.translatorManager.translatorManagerVariables.command;
                    value = MainWindow.translatorManager.translatorManagerVariables.actionShortPush.name;
                    CreationLigne(date, terminal, name, value);
                    Console.WriteLine("TELNET ==>Création PROP_SCS_INPUT_SHORT_PUSH_B_EVENT ou PROP_SCS_INPUT_SHORT_PUSH_A_EVENT");
                }
                else if (message.Contains("PROP_SCS_INPUT_LONG_PUSH_B_EVENT") || message.Contains("PROP_SCS_INPUT_LONG_PUSH_A_EVENT"))
                {
                    Console.WriteLine("TELNET ==>Avant PROP_SCS_INPUT_LONG_PUSH_B_EVENT ou PROP_SCS_INPUT_LONG_PUSH_A_EVENT ");
                    terminal = "SCS";
                    name = MainWindow.translatorManager.translatorManagerVariables.command;
                    name = ReturNameOBJET_SCS(message, PeripheralType.Command);
                    if (name == "") name = MainWindow.translatorManager.translatorManagerVariables.command;
                    value = MainWindow.translatorManager.translatorManagerVariables.actionLongPush.name;
                    CreationLigne(date, terminal, name, value);
                    Console.WriteLine("TELNET ==> Création PROP_SCS_INPUT_LONG_PUSH_B_EVENT ou PROP_SCS_INPUT_LONG_PUSH_A_EVENT");
                }


            }
            catch (Exception e)
            {
                // A failure here loses only the current line. Rows already added stay in the
                // lists.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Searches peripherals after index 0 and their listPositionInRc entries in order. It
        /// returns the info of the first peripheral with an entry whose name equals terminal under
        /// case-sensitive comparison, or an empty string if none matches.
        /// </summary>
        private string returnNameOfInput(string terminal)
        {
            string nameOfInput = "";
            try
            {
                for (int i = 1; i < MainWindow.listRoomController.room.peripherals.Count; i++)
                {
                    for (int j = 0; j < MainWindow.listRoomController.room.peripherals[i].listPositionInRc.Count; j++)
                    {
                        if (terminal == MainWindow.listRoomController.room.peripherals[i].listPositionInRc[j].name)
                        {
                            return MainWindow.listRoomController.room.peripherals[i].info;
                        }

                    }
                    
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            
            return nameOfInput;
        }



        /// <summary>
        /// Permet de faire l'analyse du message reçu
        /// </summary>
        /// <param name="message">Message reçu</param>
        /// <param name="date">Date de la reception</param>
        public void AnalyseReception(string message, string date)
        {
            try
            {
                // Entry point registered on TelnetEVENTReception by the constructor. It forwards
                // the line and its time to ReturnObjectTelnet.
                ReturnObjectTelnet(message, date);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }


        /// <summary>
        /// Permet de recevoir le telnet
        /// </summary>
        public static void Reception(string message, string date)
        {
            try
            {
                // Static bridge from MiddleTelnet's buffer event to the instance handlers. When no
                // instance is subscribed, the line is dropped.
                if (TelnetEVENTReception != null)
                    TelnetEVENTReception(message, date);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            
        }
        /// <summary>
        /// si 12 boutons ce n'est pas les même emplacement
        /// </summary>
        public int returnNumPropertyRC(int indexCB)
        {
            // Starts at -1, so a failure reading the controller reference returns the same value
            // as an unknown button number.
            int numProperty = -1;
            // on teste la reference du rc
            try
            {
                // cas du 12 boutons
                if (MainWindow.listRoomController.room.peripherals[0].reference == "048412")
                {
                    // Reference 048412 selects the 12-button order, and every other reference uses
                    // the 8-button order.
                    numProperty = returnNumRC12(indexCB);
                }
                else // Cas des 8 boutons
                {
                    numProperty = returnNumRC8(indexCB);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
            }


            return numProperty;
        }

        /// <summary>
        /// retournver le bon element en fonction de l'index lue sur le telnet RC/SHUTTER SPE
        /// </summary>
        public static int returnNumRCObjSpecialShutter(int NumCB)
        {
            int num = -1;
            try
            {

                // Only 0 and 1 have cases, and they swap. Every other channel keeps -1.
                switch (NumCB)
                {
                    case 0: num = 1; break;
                    case 1: num = 0; break;
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            

            return num;
        }

        /// <summary>
        /// retournver le bon element en fonction de l'index lue sur le telnet RC 12
        /// </summary>
        public static int returnNumRC12(int NumCB)
        {
            int num = -1;
            try
            {
                // Reverses twelve positions: button n maps to 11 - n for n from 0 to 11, so 0
                // gives 11 and 8 gives 3. Any other value, negatives included, returns -1.
                switch (NumCB)
                {
                    case 0: num = 11; break;
                    case 1: num = 10; break;
                    case 2: num = 9; break;
                    case 3: num = 8; break;
                    case 4: num = 7; break;
                    case 5: num = 6; break;
                    case 6: num = 5; break;
                    case 7: num = 4; break;
                    case 8: num = 3; break;
                    case 9: num = 2; break;
                    case 10: num = 1; break;
                    case 11: num = 0; break;
                }
            }
            catch(Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
            }

            return num;
        }

        /// <summary>
        ///  retournver le bon element en fonction de l'index lue sur le telnet RC 8
        /// </summary>
        public static int returnNumRC8(int NumCB)
        {
            int num = -1;
            try
            {
                // Reverses six positions: n maps to 5 - n for n from 0 to 5, so 0 gives 5 and 5
                // gives 0. Values of 6 and above, or below 0, return -1.
                switch (NumCB)
                {
                    case 0: num = 5; break;
                    case 1: num = 4; break;
                    case 2: num = 3; break;
                    case 3: num = 2; break;
                    case 4: num = 1; break;
                    case 5: num = 0; break;
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
            }

            return num;
        }


        /// <summary>
        /// on demarre le Thread de telnet
        /// </summary>
        public static void ThreadReadEventWhileTelnet()
        {
            try
            {
                // Connects to the controller IP from the diagnostic menu using the main window's
                // user and password. If Event throws, TelnetConnexion keeps its previous value and
                // the error is logged at low priority.
                middleTelnet.Event(MainWindow.listRoomController.menu.diagnostic.IP_RC, MainWindow.user, MainWindow.password);
                TelnetConnexion = true;
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }

        }

        /// <summary>
        /// on arrete le Thread de telnet
        /// </summary>
        public static void StopThreadEVENT()
        {
            try
            {
                // Skips SuspendConnection when no connection is flagged open. The flag is cleared
                // only after SuspendConnection returns, so a failing suspend leaves it set and a
                // later call tries again.
                if (TelnetConnexion)
                {
                    middleTelnet.SuspendConnection();
                    TelnetConnexion = false;
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
           
        }

        /// <summary>
        /// Procédure de fermeture de l'EVENT si nécessaire
        /// </summary>
        public static void CLOSE_EVENT()
        {
            try
            {
                // When THREAD is set, StopThreadEVENT suspends the connection and clears
                // TelnetConnexion before the second check below runs.
                if (THREAD)
                {
                    StopThreadEVENT();
                    THREAD = false;
                }
                if (TelnetConnexion)
                {
                    // Reached when the connection is still flagged open. It suspends the
                    // connection, then empties the lists without raising EVENTtoShow.
                    middleTelnet.SuspendConnection();
                    ClearListAtEnd();
                    TelnetConnexion = false;
                }
                // Removing a handler that is not subscribed does nothing. Otherwise this undoes
                // one Do_Telnet subscription, so lines from MiddleTelnet stop reaching the
                // instances.
                MiddleTelnet.TelnetEVENTBuffer -= Reception;
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }


    }
}
