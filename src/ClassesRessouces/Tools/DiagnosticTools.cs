/*
 * Collects and shows the live input and output state of a room controller over BACnet, and writes
 * chosen values back. ConnectionAndProcess fills descriptive lists from the project's first
 * peripheral, turns a proprietary-object setting on in the controller's BACNET.CO file over FTP,
 * resets the controller by telnet, then parses a first scan. traitementBacnet splits scan text on
 * "Vendor Proprietary Value #" and passes the pieces to the input, shutter and relay parsers,
 * which append to static parallel lists. A background thread repeats the read after a 2.5-second
 * pause while STOP is true, and after each pass asks the diagnostic board to rebuild.
 * WritePropBacnet maps a chosen label back to a property and a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.IO;
using System.Text.RegularExpressions;
using static Product_Configuration_Tool.AProject;

namespace Product_Configuration_Tool.ClassesRessouces.Tools
{
    /// <summary>
    /// Most state is static, but the lists are created by the constructor, so an instance must
    /// exist before the static parsers or the polling thread run. A second instance replaces every
    /// list the first one shared.
    /// </summary>
    public class DiagnosticTools
    {
        /// <summary>
        /// Label lists built by InitListCB. ReturnDataPropertyRC turns a chosen label back into a
        /// value by comparing its text, so these texts must come from the same translations.
        /// </summary>
        public static List<string> CB_ListEtat_Service { get; set; }
        public static List<string> CB_ListEtat_ShutterBase { get; set; }
        public static List<string> CB_ListEtat_ShutterOpen { get; set; }
        public static List<string> CB_ListEtat_ShutterClose { get; set; }
        public static List<string> CB_ListEtat_Relay { get; set; }
        /// <summary>
        /// Holds the devices found by rechercheIP, cut down to those that pass isCompatibleProduct.
        /// It starts as an empty array.
        /// </summary>
        public static BacnetTool.BacnetDevice[] DeviceDetected = new BacnetTool.BacnetDevice[0];

        /// <summary>
        /// Input lists that run in parallel by position. Terminal, name and liaisons are built once
        /// per connection by ConnectionAndProcess, while statut and etat are cleared and refilled
        /// on every poll by traitementLigneBacnetInput.
        /// </summary>
        public static List<string> listInputsTerminal { get; set; }
        public static List<string> listInputsName { get; set; }
        /// <summary>
        /// 0 when the status field of the scanned input is TRUE, 1 for anything else.
        /// </summary>
        public static List<int> listInputsStatut { get; set; }
        /// <summary>
        /// Holds the translated enable label at position 0 and the disable label at position 1, the
        /// same numbers the input parser stores in listInputsStatut.
        /// </summary>
        public static List<string> listInputsStatutData { get; set; }
        public static List<string> listInputsEtat { get; set; }
        public static List<List<string>> listInputsLiaisons { get; set; }
        /// <summary>
        /// Output terminal, name and liaison lists leave out outputs in Dimmer mode, whereas statut
        /// and etat take one entry per parsed segment: A, then B, then the relays.
        /// </summary>
        public static List<string> listOutputsTerminal { get; set; }
        public static List<string> listOutputsName { get; set; }
        public static List<int> listOutputsStatut { get; set; }
        /// <summary>
        /// Holds Shutter states 0 to 4 or Service states 0 to 2 for outputs A and B (0 in any other
        /// mode), then 1 or 0 for each relay.
        /// </summary>
        public static List<int> listOutputsEtat { get; set; }
        /// <summary>
        /// Each traitementBacnet call appends the low-priority label to this list, 14 or 8 times.
        /// Only ClearList empties it; ClearListRC does not.
        /// </summary>
        public static List<string> listOutputsPriorite { get; set; }
        public static List<List<string>> listOutputsLiaisons { get; set; }
        /// <summary>
        /// Holds one flag per input, flipped each time that input's toggle fields change, and
        /// chooses between the two toggle labels. The constructor fills 20 entries, and
        /// InitTabToggle rebuilds the list with one entry per scanned input.
        /// </summary>
        public static List<bool> listEtatToggle { get; set; }

        /// <summary>
        /// For each input, holds the last values seen in fields 4 and 6 of its segment.
        /// EtatToggleChanged compares new values against these and overwrites them.
        /// </summary>
        public static List<List<string>> TabToggle { get; set; }
        /// <summary>
        /// One BACnet tool shared by the instance methods and the polling thread.
        /// </summary>
        public static BacnetTool classbacnet = new BacnetTool();
        /// <summary>
        /// Compared, ignoring case, with MACs read from the ARP table in rechercheIP; null or empty
        /// applies no filter.
        /// </summary>
        public string search_mac;
        public static MiddleFTP middleFTP = new MiddleFTP();
        /// <summary>
        /// The address ConnectionAndProcess last used, set just before it resets the controller.
        /// </summary>
        public string IP_RC = "";
        /// <summary>
        /// The Who-Is response text last passed to ConnectionAndProcess.
        /// </summary>
        public string MyWhoIS = "";
        /// <summary>
        /// traitementLigneBacnetInput throws for any input position beyond the end of this list, so
        /// it must be filled before a scan is parsed. The constructor does not reset it.
        /// </summary>
        public static List<bool> listInputStateGiHiOccupied = new List<bool>();

        /// <summary>
        /// The polling loop keeps running while this is true. The constructor and RAZ_STOP set it
        /// true; StopThreadDiagnostic and traitementFileSysReset set it false. The loop sees a
        /// change only at its next check.
        /// </summary>
        public static bool STOP { get; set; }
        /// <summary>
        /// Position flags for shutter outputs A and B, written by
        /// traitementLigneBacnetOutputShutter in Shutter mode. After such a parse, exactly one flag
        /// in that output's group is true.
        /// </summary>
        public static bool A_OPEN { get; set; }
        public static bool A_CLOSE { get; set; }
        public static bool A_UP { get; set; }
        public static bool A_DOWN { get; set; }
        public static bool A_UNDEFINED { get; set; }
        public static bool B_OPEN { get; set; }
        public static bool B_CLOSE { get; set; }
        public static bool B_UP { get; set; }
        public static bool B_DOWN { get; set; }
        public static bool B_UNDEFINED { get; set; }

        /// <summary>
        /// ConnectionAndProcess sets these to the mode of use of outputs 0 and 1. They are passed
        /// to the shutter parser to choose Service, Shutter or other handling.
        /// </summary>
        static string A = "", B = "";

        /// <summary>
        /// Holds the disable label at position 0 and enable at position 1, the reverse of
        /// listInputsStatutData.
        /// </summary>
        public static List<string> CB_ListActivation { get; set; }

        public int startTime;

        /// <summary>
        /// Replaces all shared lists, sets every shutter flag false and STOP true, then fills the
        /// toggle, state, label and status tables. Calling it again discards any values gathered so
        /// far.
        /// </summary>
        public DiagnosticTools()
        {
            listInputsTerminal = new List<string>();
            listInputsName = new List<string>();
            listInputsStatut = new List<int>();
            listInputsEtat = new List<string>();
            listInputsLiaisons = new List<List<string>>();

            listOutputsTerminal = new List<string>();
            listOutputsName = new List<string>();
            listOutputsStatut = new List<int>();
            listOutputsEtat = new List<int>();
            listOutputsPriorite = new List<string>();
            listOutputsLiaisons = new List<List<string>>();

            TabToggle = new List<List<string>>();
            listEtatToggle = new List<bool>();

            STOP = true;
            A_OPEN = false;
            A_CLOSE = false;
            A_UP = false;
            A_UNDEFINED = false;
            A_DOWN = false;
            B_OPEN = false;
            B_CLOSE = false;
            B_UP = false;
            B_UNDEFINED = false;
            B_DOWN = false;
            A = "";
            B = "";

            // Order matters here: TabToggle and listEtatToggle were created just above, and these
            // two methods only append to them.
            InitListTabToggle();
            InitListEtat();
            InitlistInputsStatutData();
            InitListCB();
        }

        /// <summary>
        /// Runs a Who-Is, splits the reply into lines and lets DecodeDiagnoMAC pick out the device
        /// that matches the first peripheral's id. The raw reply is returned through response only
        /// once decoding has finished; on an exception both results are empty.
        /// </summary>
        public string IsIp(out string response)
        {
            string myIP_RC = "";
            response = "";
            try
            {
                string response1 = "";
                classbacnet.ExecuteWhoIs(out response1);
                char[] charSeparators = new char[] { '\n' };
                string[] LineDevice_1 = response1.Split(charSeparators);
                myIP_RC = classbacnet.DecodeDiagnoMAC(LineDevice_1, MainWindow.listRoomController.room.peripherals[0].id, true);
                response = response1;
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return myIP_RC;
        }

        /// <summary>
        /// Appends a pair of empty strings per slot: 16 × 2 = 32 pairs for reference "048412", 8 ×
        /// 2 = 16 otherwise. It never clears first. With no room controller loaded it adds nothing,
        /// and traitementBacnet calls it again while the table is empty.
        /// </summary>
        public static void InitListTabToggle()
        {
            try
            {
                int nbT = 0;
                if (MainWindow.listRoomController != null)
                {
                    if (MainWindow.listRoomController.room.peripherals[0].reference == "048412")
                        nbT = 16;
                    else
                        nbT = 8;

                    for (int i = 0; i < nbT; i++)
                        for (int j = 0; j < 2; j++)
                        {
                            List<string> ListUneLigne = new List<string>();
                            ListUneLigne.Add("");
                            ListUneLigne.Add("");
                            TabToggle.Add(ListUneLigne);
                        }
                }
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Appends 20 false flags without clearing. InitTabToggle later replaces them with one flag
        /// per scanned input.
        /// </summary>
        public void InitListEtat()
        {
            try
            {
                for (int i = 0; i < 20; i++) 
                    listEtatToggle.Add(false);
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Empties every descriptive and polled input/output list, priorities included, so
        /// ConnectionAndProcess can rebuild them from position 0. The toggle tables and label lists
        /// are kept.
        /// </summary>
        public void ClearList()
        {
            try
            {
                listInputsTerminal.Clear();
                listInputsName.Clear();
                listInputsStatut.Clear();
                listInputsEtat.Clear();
                listInputsLiaisons.Clear();

                listOutputsTerminal.Clear();
                listOutputsName.Clear();
                listOutputsStatut.Clear();
                listOutputsEtat.Clear();
                listOutputsPriorite.Clear();
                listOutputsLiaisons.Clear();
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        public void InitlistInputsStatutData()
        {
            try
            {
                listInputsStatutData = new List<string>();
                listInputsStatutData.Add(MainWindow.translatorManager.translatorManagerVariables.enable.name.ToString());
                listInputsStatutData.Add(MainWindow.translatorManager.translatorManagerVariables.disable.name.ToString());
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Only re-arms the loop flag; it neither starts nor resumes the thread.
        /// </summary>
        public void RAZ_STOP()
        {
            try
            {
                STOP = true;
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Clears just the four lists that each poll refills, so the parsers append from position 0
        /// and stay in line with input and output order. The terminal, name, liaison and priority
        /// lists are kept.
        /// </summary>
        public static void ClearListRC()
        {
            try
            {
                listInputsStatut.Clear();
                listInputsEtat.Clear();
                listOutputsStatut.Clear();
                listOutputsEtat.Clear();
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// get all information from the RC 
        /// </summary>
        public bool ConnectionAndProcess(string _ipAdress, string responseWhoIS)
        {
            bool retour = true;
            try
            {
                // Receives the indexPeripheral of the device wired to each input, or 0 when none
                // is found.
                int indexGiHi = 0;

                // Cleared first, even when no address is available and nothing else runs.
                MainWindow.listRoomController.listMapDataBasique.Clear();
                string IPaddress = "";
                string adressMac = MainWindow.listRoomController.room.peripherals[0].id;
                int adressMacDec = System.Convert.ToInt32(adressMac.Substring(12).Replace(":", ""), 16);
                bool next = false;

                string adressServeur = "";

                MyWhoIS = responseWhoIS;
                if (_ipAdress != "")
                    adressServeur = _ipAdress;

                // An address already held by the main window takes priority over the one passed
                // in. With neither one, nothing is done and false is returned.
                if (MainWindow.AddressIp == "")
                {
                    if (adressServeur != "")
                    {
                        IPaddress = adressServeur;
                        next = true;
                    }
                    else
                    {
                        next = false;
                        retour = false;
                    }
                }
                else
                {
                    IPaddress = MainWindow.AddressIp;
                    next = true;
                }

                if (next)
                {
                    // The loop index is also used to read listInputsTerminal, so these lists must
                    // be empty on entry (see ClearList). Each row gets the terminal name, the info
                    // of the peripheral wired to it, and the names of scenarios tied to that
                    // peripheral.
                    for (int i = 0; i < MainWindow.listRoomController.room.peripherals[0].listinput.Count; i++)
                    {
                        listInputsTerminal.Add(MainWindow.listRoomController.room.peripherals[0].listinput[i].name);
                        listInputsName.Add(returnNameInput(listInputsTerminal[i], out indexGiHi));
                        listInputsLiaisons.Add(returnInputLiaison(indexGiHi));
                    }
                    // Dimmer outputs are skipped, but returnOutputLiaison still receives i, the
                    // position in the full listOutput, and compares it with ConvertInstanceOutput
                    // numbers.
                    for (int i = 0; i < MainWindow.listRoomController.room.peripherals[0].listOutput.Count; i++)
                    {
                        if (MainWindow.listRoomController.room.peripherals[0].listOutput[i].choiceOfModeOfUse != "Dimmer")
                        {
                            listOutputsTerminal.Add(MainWindow.listRoomController.room.peripherals[0].listOutput[i].number);
                            listOutputsName.Add(MainWindow.listRoomController.room.peripherals[0].listOutput[i].name);
                            listOutputsLiaisons.Add(returnOutputLiaison(i));
                        }
                    }

                    // Needs at least two outputs. With fewer, the indexer throws, the catch logs
                    // it, and false is returned before any download or reset.
                    A = MainWindow.listRoomController.room.peripherals[0].listOutput[0].choiceOfModeOfUse;
                    B = MainWindow.listRoomController.room.peripherals[0].listOutput[1].choiceOfModeOfUse;

                    // Filled in parallel with listinput, so index i here is also index i in
                    // traitementLigneBacnetInput. This list is cleared first, so a second
                    // connection rebuilds it.
                    listInputStateGiHiOccupied.Clear();
                    for (int i = 0; i < MainWindow.listRoomController.room.peripherals[0].listinput.Count; i++)
                        listInputStateGiHiOccupied.Add(MainWindow.listRoomController.room.peripherals[0].listinput[i].isOccupied);

                    IP_RC = IPaddress;

                    // The file is uploaded back only when traitementFileSys changed the setting
                    // from 0 to 1. The reset that follows runs whether or not the download or
                    // upload worked.
                    string fileName = ApplicationSettings.FileConfigDirPath + "\\BACNET.CO";
                    if (middleFTP.DownloadFileSysteme("BACNET.CO", IPaddress, MainWindow.user, MainWindow.password))
                    {
                        if (traitementFileSys(fileName))
                        {
                            middleFTP.UploadFileSYS(fileName, IPaddress, MainWindow.user, MainWindow.password);
                        }
                    }
                    ResetRCU(IP_RC);

                    // Waits 3 seconds after the reset before reading from the controller.
                    middleFTP.MakePause(3000);
                    string response = "";


                    // The scan property depends on the reference. Any other reference leaves
                    // response empty: traitementBacnet and InitTabToggle then hit missing segments
                    // and log the index error, and InitTabToggle has already cleared both toggle
                    // tables by then.
                    if (MainWindow.listRoomController.room.peripherals[0].reference == "048412")
                        response = classbacnet.DecodageDiagnostic(adressMac, responseWhoIS, "scanPropertyAuxInput12", 0, 0);
                    else if (MainWindow.listRoomController.room.peripherals[0].reference == "048408")
                        response = classbacnet.DecodageDiagnostic(adressMac, responseWhoIS, "scanPropertyAuxInput8", 0, 0);

                    // InitTabToggle runs after the first parse. It resets every toggle flag to
                    // false and stores the values just read as the baseline, so only changes seen
                    // by later polls flip a toggle label.
                    traitementBacnet(response);
                    InitTabToggle(response);

                    // An empty scan reply makes the call report failure even though the lists were
                    // built and the controller was reset.
                    if (response == "")
                        retour = false;
                }
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
                retour = false;
            }
            return retour;
        }

        /// <summary>
        /// A finished thread cannot be started again, so a new one is created when the current one
        /// is not alive. Starting one that is still running throws, and that is only logged.
        /// </summary>
        public void ConnectionToRCWhile()
        {
            try
            {
                if(!threadDiagnostic.IsAlive)
                {
                    threadDiagnostic = new Thread(new ThreadStart(ConnectionToRCWhileThread));
                }

                threadDiagnostic.Start();
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// The address is set on the static telnet connection before Reset, so the reset goes to
        /// that controller. Any exception is logged at normal priority and returns false.
        /// </summary>
        private bool ResetRCU(string IpAddress)
        {
            try
            {
                MiddleTelnet telnet = new MiddleTelnet();
                MiddleTelnet.TelnetConnection.IPAdresse = IpAddress;
                telnet.Reset();
                telnet.SuspendConnection();
                return true;
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e, null);
                return false;
            }
        }

        /// <summary>
        /// Created once when the type is first used and aimed at the polling loop.
        /// ConnectionToRCWhile swaps in a new instance once this one is no longer alive.
        /// </summary>
        public static Thread threadDiagnostic = new Thread(new ThreadStart(ConnectionToRCWhileThread));

        /// <summary>
        /// Clears STOP first, so the loop would also end at its next check, then aborts the thread.
        /// Any exception from the abort is only logged.
        /// </summary>
        public static void StopThreadDiagnostic() 
        {
            try
            {
                STOP = false;
                threadDiagnostic.Abort();
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Suspend throws when the thread is not running, for example when it was never started;
        /// that exception is logged and ignored.
        /// </summary>
        public static void PauseThreadDiagnostic() 
        {
            try
            {
                threadDiagnostic.Suspend();
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Resumes a thread paused by PauseThreadDiagnostic. On a thread that is not suspended, the
        /// resulting exception is only logged.
        /// </summary>
        public static void ReStartThreadDiagnostic() 
        {
            try
            {
                threadDiagnostic.Resume();
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Polling loop run on threadDiagnostic. Each pass waits, clears the polled lists, reads
        /// the toggle-level properties in one multiple-read request, parses the reply into the
        /// shared lists and asks the diagnostic board to rebuild. An exception ends the loop after
        /// logging and leaves STOP true, so a newly started thread polls again.
        /// </summary>
        public static void ConnectionToRCWhileThread()
        {
            try
            {
                // The device id is the last two octets of the first peripheral's id read as hex.
                // An id of the form xx:xx:xx:xx:12:34 gives "1234", which is 4660. It is computed
                // once, so a changed id needs a new thread.
                int adressMacDec = System.Convert.ToInt32((MainWindow.listRoomController.room.peripherals[0].id.Substring(12)).Replace(":", ""), 16);
                string response_1 = "";

                while (STOP)
                {
                    // The pause comes before the read, so the first read happens 2.5 seconds after
                    // the thread starts.
                    middleFTP.MakePause(2500);
                    ClearListRC();
                    response_1 = "";

                    string strbacrpm = "";
                    
                    // The request is built for 12 inputs with reference "048412" and 8 with
                    // "048408". For any other reference strbacrpm stays empty and is still sent.
                    if (MainWindow.listRoomController.room.peripherals[0].reference == "048412")
                        strbacrpm = classbacnet.CreateBacrpmToggleLevel(12);
                    else if (MainWindow.listRoomController.room.peripherals[0].reference == "048408")
                        strbacrpm = classbacnet.CreateBacrpmToggleLevel(8);

                    classbacnet.ExecuteReadPropertyAuxInputMULTIPLE(out response_1, adressMacDec.ToString(), strbacrpm);
                    traitementBacnet(response_1);
                    // Called on this worker thread right after parsing, when the lists hold a
                    // complete pass.
                    MainWindow.listRoomController.menu.diagnosticBoard.BuildingListOfIO();
                }
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// fileName carries response text, not a path. Segment 0 of the split is whatever comes
        /// before the first property and is ignored. With N inputs, segments 1 to N are inputs, N+1
        /// is output B, N+2 is output A, and the next NbSortie segments are relays.
        /// </summary>
        public static void traitementBacnet(string fileName)
        {
            try
            {
                List<string> LigneNonSortieVolet = new List<string>();
                int NbVeritableAUXinRC = 0;
                int NbSortie = 0;
                int nbPriorite = 0;
                string[] ligneSimon = Regex.Split(fileName, "Vendor Proprietary Value #");
                // Refills the toggle table when it is empty, because the input parser reads it by
                // input position.
                if (TabToggle.Count == 0)
                    InitListTabToggle();

                // For "048412": 16 inputs, 12 relay segments and 14 priority entries. Any other
                // reference uses 8, 6 and 8.
                if (MainWindow.listRoomController.room.peripherals[0].reference == "048412")
                {
                    NbVeritableAUXinRC = 16;
                    NbSortie = 12;
                    nbPriorite = 14;
                }
                else
                {
                    NbVeritableAUXinRC = 8;
                    NbSortie = 6;
                    nbPriorite = 8;
                }

                // Turns each segment into colon-separated fields. Brace lines are removed before
                // bare line breaks, or the braces would remain. Runs of five spaces become ':'
                // before the remaining spaces are dropped, which is what lets the parsers read
                // fields by index.
                for (int i = 0; i < ligneSimon.Length; i++)
                {
                    ligneSimon[i] = ligneSimon[i].Replace("\r\r\n{\r\r\n", "");
                    ligneSimon[i] = ligneSimon[i].Replace("\r\r\n}\r\r\n", "");
                    ligneSimon[i] = ligneSimon[i].Replace("\r\r\n", "");
                    ligneSimon[i] = ligneSimon[i].Replace("proprietary", "");
                    ligneSimon[i] = ligneSimon[i].Replace("     ", ":");
                    ligneSimon[i] = ligneSimon[i].Replace(" ", "");
                }
                // i - 1 is the zero-based input position used by the occupancy, toggle and input
                // lists.
                for (int i = 1; i < NbVeritableAUXinRC + 1; i++)
                {
                    traitementLigneBacnetInput(ligneSimon[i], (i - 1), NbVeritableAUXinRC);
                }
                // A is parsed before B so the first two entries of listOutputsStatut and
                // listOutputsEtat belong to A and then B, even though B's segment comes first in
                // the text.
                traitementLigneBacnetOutputShutter(ligneSimon[(NbVeritableAUXinRC + 2)], A, "A");
                traitementLigneBacnetOutputShutter(ligneSimon[(NbVeritableAUXinRC + 1)], B, "B");
                // Relay segments follow A. For "048412" this loop reads segments 19 to 30 (i from
                // 16 + 3 while below 12 + 16 + 3); for others, 11 to 16. The list is then
                // reversed, so the last segment in the text becomes the first relay entry.
                for (int i = (NbVeritableAUXinRC + 2) + 1; i < (NbSortie + NbVeritableAUXinRC + 2) + 1; i++)
                {
                    LigneNonSortieVolet.Add(ligneSimon[i]);
                }
                LigneNonSortieVolet.Reverse();
                for (int i = 0; i < LigneNonSortieVolet.Count; i++)
                    traitementLigneBacnetOutputRelay(LigneNonSortieVolet[i]);

                // Appends the low-priority label 14 or 8 times per call, on top of what is already
                // there.
                for (int i = 0; i < nbPriorite; i++)
                    listOutputsPriorite.Add(MainWindow.translatorManager.translatorManagerVariables.lowPriority.name);
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Turns Who-Is text into BacnetDevice entries, keeps the compatible ones and attaches MACs
        /// from the system ARP table. On a full scan it returns the address of the device whose MAC
        /// equals adressMacDec (MAC text, whatever the name says); it returns "" when nothing
        /// matches or anything fails.
        /// </summary>
        public string rechercheIP(string Line, string adressMacDec, bool isFullScan = true)
        {
            string myIP_RC = "";

            try
            {
                // Lines starting with ';' are read only for the "Total Devices" count, taken from
                // the text between ':' and the carriage return. All other non-empty lines are kept
                // in order in the 2000-slot buffer.
                char[] charSeparators = new char[] { '\n' };
                string[] LineDevice_1 = Line.Split(charSeparators);

                string[] LineDevice = new string[2000];
                int i = 0;
                string[] LineDeviceNeed = new string[10];
                int total = 0;

                for (int x = 0; x < LineDevice_1.Length; x++)
                {
                    if (LineDevice_1[x] != "")
                    {
                        if (LineDevice_1[x].Substring(0, 1) == ";")
                        {
                            if (LineDevice_1[x].Contains("Total Devices"))
                                total = System.Convert.ToInt32(LineDevice_1[x].Split(new char[] { ':', '\r' })[1]);
                        }
                        else
                        {
                            LineDevice[i] = LineDevice_1[x];
                            i = i + 1;
                        }
                    }
                }

                // Nothing is decoded when the count line is missing or reads 0.
                if (total != 0)
                {
                    DeviceDetected = new BacnetTool.BacnetDevice[total];
                    int value = 0;
                    // Only the first total device lines are read. In each one, the token "\r"
                    // marks the end of the line: the instance is five tokens before it and the hex
                    // MAC four tokens before it. value moves on at each "\r" token, apart from j.
                    for (int j = 0; j < total; j++)
                    {
                        DeviceDetected[value].DicProperty = new Dictionary<int, string>();
                        LineDeviceNeed = LineDevice[j].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int y = 0; y < LineDeviceNeed.Length; y++)
                        {
                            if (LineDeviceNeed[y] != null)
                            {
                                if (LineDeviceNeed[y] == "\r")
                                {
                                    DeviceDetected[value].BacnetInstance = LineDeviceNeed[(y - 5)];
                                    string[] MAC_DEC = LineDeviceNeed[(y - 4)].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                                    string IP = "";
                                    // The first four hex groups become the dotted address, each
                                    // turned into decimal ("FF" gives "255"). Groups 4 and 5 stay
                                    // hex and are joined for the port, so "BA" and "C0" give
                                    // "BAC0" = 47808.
                                    for (int g = 0; g < 4; g++)
                                    {
                                        MAC_DEC[g] = System.Convert.ToUInt32(MAC_DEC[g], 16).ToString();
                                        if (g < 3)
                                        {
                                            IP = IP + MAC_DEC[g] + ".";
                                        }
                                        else
                                        {
                                            IP = IP + MAC_DEC[g];
                                        }
                                    }
                                    DeviceDetected[value].IpDevice = new IPEndPoint(IPAddress.Parse(IP), System.Convert.ToInt32(MAC_DEC[4] + MAC_DEC[5], 16));
                                    value++;
                                }
                            }
                        }
                    }
                    // Decodage and isCompatibleProduct are both passed j, so j must be the
                    // device's position in DeviceDetected. Devices that pass keep their original
                    // order.
                    List<BacnetTool.BacnetDevice> listDeviceCorrect = new List<BacnetTool.BacnetDevice>();
                    for (int j = 0; j < DeviceDetected.Length; j++)
                    {
                        string response = "";
                        string instance = DeviceDetected[j].BacnetInstance;
                        classbacnet.ExecuteReadProperty(out response, instance, (int)ObjectProperty.Model_Name);
                        classbacnet.Decodage(response, "property", j, (int)ObjectProperty.Model_Name);
                        if (classbacnet.isCompatibleProduct(j))
                            listDeviceCorrect.Add(DeviceDetected[j]);
                    }

                    DeviceDetected = listDeviceCorrect.ToArray();
                    classbacnet.RefreshBacnetDevice(out DeviceDetected, DeviceDetected);

                    string response1 = "";
                    // arp -a output is scanned line by line. The search text is the address plus a
                    // space, so an address ending in .1 does not match one ending in .12. The 17
                    // characters after it are taken as the MAC, with dashes changed to colons.
                    classbacnet.Execute(out response1, "arp", "-a", false);
                    char[] charSeparators2 = new char[] { '\n' };
                    string[] LineDevice_2 = response1.Split(charSeparators2);
                    
                    for (int j = 0; j < LineDevice_2.Length; j++)
                    {
                        for (int y = 0; y < DeviceDetected.Length; y++)
                        {
                            int index = LineDevice_2[j].IndexOf(DeviceDetected[y].IpDevice.Address.ToString() + " ");
                            if (index != -1)
                            {
                                string mac = LineDevice_2[j].Substring(index + DeviceDetected[y].IpDevice.Address.ToString().Length).Trim();
                                mac = mac.Substring(0, 17).Replace("-", ":");
                                // With search_mac set, only the device with that MAC gets an
                                // address. Devices left without one never match in the
                                // full-scan loop below.
                                if (search_mac != null && search_mac != "")
                                {
                                    if (search_mac.ToUpper() == mac.ToUpper())
                                        DeviceDetected[y].MacAdress = mac;
                                }
                                else
                                    DeviceDetected[y].MacAdress = mac;
                            }
                        }
                    }
                    // The last device whose MAC matches, ignoring case, gives the returned
                    // address. With isFullScan false the method only fills DeviceDetected and
                    // returns "".
                    if (isFullScan)
                    {
                        for (int y = 0; y < DeviceDetected.Length; y++)
                        {
                            if (string.Equals(DeviceDetected[y].MacAdress, adressMacDec, StringComparison.OrdinalIgnoreCase))
                            {
                                myIP_RC = DeviceDetected[y].IpDevice.Address.ToString();
                            }
                        }
                    }
                    total = DeviceDetected.Length;
                }
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }

            return myIP_RC;
        }

        /// <summary>
        /// Reads token 2 of a split line as a colon-separated hex MAC and builds a dotted address
        /// from its first four groups, each turned into decimal. Fewer than four groups, or a
        /// non-hex group, throws after part of the address is built, and that partial text is
        /// returned.
        /// </summary>
        public string TraitementIP(string[] lineDevice)
        {
            string IP_RC = "";
            try
            {
                string IP = lineDevice[2];
                string[] MAC = IP.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                for (int g = 0; g < 4; g++)
                {
                    MAC[g] = System.Convert.ToUInt32(MAC[g], 16).ToString();
                    if (g < 3)
                    {
                        IP_RC = IP_RC + MAC[g] + ".";
                    }
                    else
                    {
                        IP_RC = IP_RC + MAC[g];
                    }
                }

            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        


            return IP_RC;
        }

        /// <summary>
        /// Handles only element 0 of the array. Its runs of spaces are shrunk step by step (20, 5,
        /// 4, 3, then 2 at a time), the line is split on single spaces, and TraitementIP reads
        /// token 2. The element is changed in place; a null first element returns "".
        /// </summary>
        public string rechercheIPsplit(string[] TabIP_MAC)
        {
            string IP_RC = "";
            try
            {
                for (int i = 0; i < 1; i++)
                {
                    if (TabIP_MAC[i] == null)
                        break;
                    TabIP_MAC[i] = TabIP_MAC[i].Replace("                    ", " ");
                    TabIP_MAC[i] = TabIP_MAC[i].Replace("     ", " ");
                    TabIP_MAC[i] = TabIP_MAC[i].Replace("    ", " ");
                    TabIP_MAC[i] = TabIP_MAC[i].Replace("   ", " ");
                    TabIP_MAC[i] = TabIP_MAC[i].Replace("  ", " ");
                    TabIP_MAC[i] = TabIP_MAC[i].Replace(" ", " ");
                    string[] LineDeviceNeed = Regex.Split(TabIP_MAC[i], " ");
                    IP_RC = TraitementIP(LineDeviceNeed);
                }
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return IP_RC;
        }

        /// <summary>
        /// Adds one state label and one status value for input i from a normalized segment: field 2
        /// is the contact, fields 4 and 6 the toggle values, field 8 the status. If a field is
        /// missing, the exception may leave a state with no status, and later inputs then shift
        /// position.
        /// </summary>
        public static void traitementLigneBacnetInput(string fileName, int i, int maxAUXRC)
        {
            try
            {
                string[] ligneBacnet = Regex.Split(fileName, ":");
                if (listInputStateGiHiOccupied[i])
                {
                    // Occupied inputs wired to a peripheral of switch type show Close or Open from
                    // field 2; other occupied inputs show a toggle label.
                    if (TypeOfType(MainWindow.listRoomController.room.peripherals[0].listinput[i].name) == MainWindow.translatorManager.translatorManagerVariables.aSwitch)
                    {
                        if (ligneBacnet[2] == "TRUE")
                            listInputsEtat.Add(MainWindow.translatorManager.translatorManagerVariables.Close.name.ToString());
                        else
                            listInputsEtat.Add(MainWindow.translatorManager.translatorManagerVariables.Open.name.ToString());
                    }
                    else
                    {
                        // Each change of the pair flips the shown state once: going from
                        // FALSE/FALSE to TRUE/FALSE flips it, staying at TRUE/FALSE leaves it, and
                        // going back to FALSE/FALSE flips it again. When neither field is TRUE and
                        // they are not both FALSE, nothing is compared or stored.
                        if (ligneBacnet[4] == "TRUE" || ligneBacnet[6] == "TRUE")
                        {
                            if (EtatToggleChanged(ligneBacnet[4], ligneBacnet[6], i))
                                listEtatToggleModif(i);
                        }
                        if (ligneBacnet[4] == "FALSE" && ligneBacnet[6] == "FALSE" && EtatToggleChanged(ligneBacnet[4], ligneBacnet[6], i))
                        {
                            listEtatToggleModif(i);
                        }

                        if (listEtatToggle[i])
                            listInputsEtat.Add(MainWindow.translatorManager.translatorManagerVariables.actionToggle1.name.ToString());
                        else
                            listInputsEtat.Add(MainWindow.translatorManager.translatorManagerVariables.actionToggle2.name.ToString());
                    }
                }
                else
                {
                    // Unoccupied inputs show Close when field 2 is TRUE and NotUsed otherwise.
                    if (ligneBacnet[2] == "TRUE")
                        listInputsEtat.Add(MainWindow.translatorManager.translatorManagerVariables.Close.name.ToString());
                    else
                        listInputsEtat.Add(MainWindow.translatorManager.translatorManagerVariables.NotUsed.name.ToString());
                }

                // Status is 0 when field 8 is TRUE and 1 for anything else.
                if (ligneBacnet[8] == "TRUE")
                    listInputsStatut.Add(0);
                else
                    listInputsStatut.Add(1);
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Normalizes the scan text the same way as traitementBacnet, then rebuilds TabToggle from
        /// fields 4 and 6 of each input segment, with every toggle flag false. Both lists are
        /// cleared before the loop, so a reply with too few segments leaves only the inputs read
        /// before the exception.
        /// </summary>
        public bool InitTabToggle(string fileName)
        {
            bool retour = false;
            try
            {
                int NbVeritableAUXinRC = 0;

                string[] ligneSimon = Regex.Split(fileName, "Vendor Proprietary Value #");
                if (MainWindow.listRoomController.room.peripherals[0].reference == "048412")
                    NbVeritableAUXinRC = 16;
                else
                    NbVeritableAUXinRC = 8;

                for (int i = 0; i < ligneSimon.Length; i++)
                {
                    ligneSimon[i] = ligneSimon[i].Replace("\r\r\n{\r\r\n", "");
                    ligneSimon[i] = ligneSimon[i].Replace("\r\r\n}\r\r\n", "");
                    ligneSimon[i] = ligneSimon[i].Replace("\r\r\n", "");
                    ligneSimon[i] = ligneSimon[i].Replace("proprietary", "");
                    ligneSimon[i] = ligneSimon[i].Replace("     ", ":");
                    ligneSimon[i] = ligneSimon[i].Replace(" ", "");
                }
                TabToggle.Clear();
                listEtatToggle.Clear();
                for (int i = 1; i < NbVeritableAUXinRC + 1; i++)
                {
                    string[] ligneBacnet = Regex.Split(ligneSimon[i], ":");
                    List<string> ListUneLigne = new List<string>();
                    ListUneLigne.Add(ligneBacnet[4]);
                    ListUneLigne.Add(ligneBacnet[6]);
                    TabToggle.Add(ListUneLigne);
                    listEtatToggle.Add(false);
                }

            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return retour;
        }

        /// <summary>
        /// Returns true when either stored value for input GiHi differs from the new one, and
        /// overwrites whichever differs, so the next call compares against these values.
        /// </summary>
        public static bool EtatToggleChanged(string Toggle1007, string ToggleLong1008, int GiHi)
        {
            bool retour = false;
            try
            {
                if (TabToggle[GiHi][0] != Toggle1007)
                {
                    retour = true;
                    TabToggle[GiHi][0] = Toggle1007;
                }

                if (TabToggle[GiHi][1] != ToggleLong1008)
                {
                    retour = true;
                    TabToggle[GiHi][1] = ToggleLong1008;
                }
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return retour;
        }

        /// <summary>
        /// Flips the flag for input i. An index past the end of the list is only logged.
        /// </summary>
        public static void listEtatToggleModif(int i)
        {
            try
            {
                if (listEtatToggle[i])
                    listEtatToggle[i] = false;
                else
                    listEtatToggle[i] = true;
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Searches the peripherals after the first one, and only those with MECHANICAL media, for
        /// a position named GiHi, and returns that peripheral's type text. break leaves only the
        /// inner loop, so when several peripherals match, the last one wins; no match gives "".
        /// </summary>
        public static string TypeOfType(string GiHi)
        {
            string retour = "";
            try
            {
                for (int i = 1; i < MainWindow.listRoomController.room.peripherals.Count; i++)
                {
                    if (MainWindow.listRoomController.room.peripherals[i].media == MediaType.MECHANICAL)
                    {
                        for (int j = 0; j < MainWindow.listRoomController.room.peripherals[i].listPositionInRc.Count; j++)
                        {
                            if (GiHi == MainWindow.listRoomController.room.peripherals[i].listPositionInRc[j].name)
                            {
                                Peripheral peripherals = MainWindow.listRoomController.room.peripherals[i];
                                retour = peripherals.type.ToString();
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return retour;
        }

        /// <summary>
        /// Adds a status and a state for shutter output A or B. For Service mode, 0, 103 and 100
        /// map to positions 0, 1 and 2 of the Service list, and any other value maps to 1. For
        /// Shutter mode, 0, 100, 101, 102 and 103 map to 0 to 4 and set exactly one of the matching
        /// flags; any other value counts as closed. In any other mode state 0 is added so the
        /// lists stay in step.
        /// </summary>
        public static void traitementLigneBacnetOutputShutter(string fileName, string choiceOfModeOfUse, string Sortie)
        {
            try
            {
                string[] ligneBacnet = Regex.Split(fileName, ":");
                // Status comes from field 4, where TRUE gives 0; the state comes from field 2.
                if (ligneBacnet[4] == "TRUE")
                    listOutputsStatut.Add(0);
                else
                    listOutputsStatut.Add(1);

                if (choiceOfModeOfUse == "Service")
                {
                    if (ligneBacnet[2] == "0")
                        listOutputsEtat.Add(0);
                    else if (ligneBacnet[2] == "103")
                        listOutputsEtat.Add(1);
                    else if (ligneBacnet[2] == "100")
                        listOutputsEtat.Add(2);
                    else
                        listOutputsEtat.Add(1);
                }
                else if (choiceOfModeOfUse == "Shutter")
                {
                    if (ligneBacnet[2] == "0")
                    {
                        listOutputsEtat.Add(0);
                        if (Sortie == "A")
                        {
                            A_CLOSE = true;
                            A_OPEN = false;
                            A_UP = false;
                            A_DOWN = false;
                            A_UNDEFINED = false;
                        }
                        else if (Sortie == "B")
                        {
                            B_CLOSE = true;
                            B_OPEN = false;
                            B_UP = false;
                            B_DOWN = false;
                            B_UNDEFINED = false;
                        }
                    }
                    else if (ligneBacnet[2] == "100")
                    {
                        listOutputsEtat.Add(1);
                        if (Sortie == "A")
                        {
                            A_CLOSE = false;
                            A_OPEN = true;
                            A_UP = false;
                            A_DOWN = false;
                            A_UNDEFINED = false;
                        }
                        else if (Sortie == "B")
                        {
                            B_CLOSE = false;
                            B_OPEN = true;
                            B_UP = false;
                            B_DOWN = false;
                            B_UNDEFINED = false;
                        }
                    }
                    else if (ligneBacnet[2] == "101")
                    {
                        listOutputsEtat.Add(2);
                        if (Sortie == "A")
                        {
                            A_CLOSE = false;
                            A_OPEN = false;
                            A_UP = true;
                            A_DOWN = false;
                            A_UNDEFINED = false;
                        }
                        else if (Sortie == "B")
                        {
                            B_CLOSE = false;
                            B_OPEN = false;
                            B_UP = true;
                            B_DOWN = false;
                            B_UNDEFINED = false;
                        }
                    }
                    else if (ligneBacnet[2] == "102")
                    {
                        listOutputsEtat.Add(3);
                        if (Sortie == "A")
                        {
                            A_CLOSE = false;
                            A_OPEN = false;
                            A_UP = false;
                            A_DOWN = true;
                            A_UNDEFINED = false;
                        }
                        else if (Sortie == "B")
                        {
                            B_CLOSE = false;
                            B_OPEN = false;
                            B_UP = false;
                            B_DOWN = true;
                            B_UNDEFINED = false;
                        }
                    }
                    else if (ligneBacnet[2] == "103")
                    {
                        listOutputsEtat.Add(4);
                        if (Sortie == "A")
                        {
                            A_CLOSE = false;
                            A_OPEN = false;
                            A_UP = false;
                            A_DOWN = false;
                            A_UNDEFINED = true;
                        }
                        else if (Sortie == "B")
                        {
                            B_CLOSE = false;
                            B_OPEN = false;
                            B_UP = false;
                            B_DOWN = false;
                            B_UNDEFINED = true;
                        }
                    }
                    else
                    {
                        listOutputsEtat.Add(0);
                        if (Sortie == "A")
                        {
                            A_CLOSE = true;
                            A_OPEN = false;
                            A_UP = false;
                            A_DOWN = false;
                            A_UNDEFINED = false;
                        }
                        else if (Sortie == "B")
                        {
                            B_CLOSE = true;
                            B_OPEN = false;
                            B_UP = false;
                            B_DOWN = false;
                            B_UNDEFINED = false;
                        }
                    }
                }
                else
                    listOutputsEtat.Add(0);
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// State is 1 when field 2 is TRUE and 0 otherwise. Status is 0 when field 4 is TRUE and 1
        /// otherwise, so the two numbers read in opposite senses.
        /// </summary>
        public static void traitementLigneBacnetOutputRelay(string fileName)
        {
            try
            {
                string[] ligneBacnet = Regex.Split(fileName, ":");
                if (ligneBacnet[2] == "TRUE")
                    listOutputsEtat.Add(1);
                else
                    listOutputsEtat.Add(0);

                if (ligneBacnet[4] == "TRUE")
                    listOutputsStatut.Add(0);
                else
                    listOutputsStatut.Add(1);
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Copies the file line by line to fileName + ".tmp", then swaps the copy in. Any line
        /// containing the setting with value 0 is written as exactly
        /// "PROP_CONFIG_BACNET_ADD_PROPRIETARY_OBJECT=1", and every line ends with CRLF. Returns
        /// true only when such a line was found, which is what makes ConnectionAndProcess upload; a
        /// missing file returns false.
        /// </summary>
        public bool traitementFileSys(string fileName)
        {
            bool exist = false;
            try
            {
                FileStream fileOld = File.OpenRead(fileName);
                FileStream fileTmp = File.Create(fileName + ".tmp");
                StreamReader strOld = new StreamReader(fileOld);
                StreamWriter strTmp = new StreamWriter(fileTmp);

                string fileLine;

                while ((fileLine = strOld.ReadLine()) != null)
                {
                    if (fileLine.Contains("PROP_CONFIG_BACNET_ADD_PROPRIETARY_OBJECT=0"))
                    {
                        strTmp.Write(("PROP_CONFIG_BACNET_ADD_PROPRIETARY_OBJECT=1"));
                        exist = true;
                    }
                    else
                        strTmp.Write(fileLine);
                    strTmp.Write("\r\n");
                }
                // All streams are closed before Delete and Move, which would fail while the files
                // are still open.
                strTmp.Flush();
                strTmp.Dispose();
                strOld.Dispose();

                fileTmp.Close();
                fileTmp.Dispose();

                fileOld.Dispose();

                File.Delete(fileName);
                File.Move(fileName + ".tmp", fileName);
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return exist;
        }

        /// <summary>
        /// Does nothing while systemManagement reports BACnet as open, or when no address is given.
        /// Otherwise it stops polling, sets the proprietary-object setting to 0 whatever its value
        /// was, uploads the file, resets the controller and waits 5 seconds.
        /// </summary>
        public bool traitementFileSysReset(string myIP_RC)
        {
            bool exist = false;
            try
            {
                if (!MainWindow.listRoomController.systemManagement.isBacnetOpen)
                {
                    string fileName = ApplicationSettings.FileConfigDirPath + "\\BACNET.CO";

                    string fileTraitementSys = fileName;
                    if (myIP_RC != "")
                    {
                        FileStream fileOld = File.OpenRead(fileTraitementSys);
                        FileStream fileTmp = File.Create(fileTraitementSys + ".tmp");
                        StreamReader strOld = new StreamReader(fileOld);
                        StreamWriter strTmp = new StreamWriter(fileTmp);

                        string fileLine;
                        // STOP is cleared so the polling loop ends at its next check, before the
                        // controller is reset.
                        STOP = false;
                        while ((fileLine = strOld.ReadLine()) != null)
                        {
                            if (fileLine.Contains("PROP_CONFIG_BACNET_ADD_PROPRIETARY_OBJECT=") == true)
                            {
                                strTmp.Write(("PROP_CONFIG_BACNET_ADD_PROPRIETARY_OBJECT=0"));
                                exist = true;
                            }
                            else
                                strTmp.Write(fileLine);

                            strTmp.Write("\r\n");
                        }
                        strTmp.Flush();
                        strTmp.Dispose();
                        strOld.Dispose();
                        fileTmp.Close();
                        fileTmp.Dispose();
                        fileOld.Dispose();

                        File.Delete(fileTraitementSys);
                        File.Move(fileTraitementSys + ".tmp", fileTraitementSys);

                        // From here the result is whether the FTP upload worked, no longer whether
                        // the line was found.
                        exist = middleFTP.UploadFileSYS(fileName, myIP_RC, MainWindow.user, MainWindow.password);

                        // The address is set on the static telnet connection, so the reset goes
                        // to the given controller.
                        MiddleTelnet telnet = new MiddleTelnet();
                        MiddleTelnet.TelnetConnection.IPAdresse = myIP_RC;
                        telnet.Reset();
                        telnet.SuspendConnection();
                        middleFTP.MakePause(5000);
                    }
                }
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return exist;
        }

        /// <summary>
        /// get all scenario names linked to a peripheral
        /// </summary>
        /// <param name="indexpe">Index of the peripheral</param>
        /// <returns>List of scenario names</returns>
        private List<string> returnInputLiaison(int indexpe)
        {
            List<string> response = new List<string>();
            try
            {

                // Matches on scenario.indexPeripheral, the number returnNameInput hands out. An
                // unwired terminal gets 0, which matches scenarios whose indexPeripheral is 0.
                foreach (Scenario scenario in MainWindow.listRoomController.room.scenarios)
                {
                    if (scenario.indexPeripheral == indexpe)
                        response.Add(scenario.name);
                }
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return response;
        }

        /// <summary> 
        /// Find the peripheral wired on one terminal
        /// </summary>
        /// <param name="terminal">A wich terminal</param> 
        /// <param name="indexp">index peripheral</param> 
        /// <returns> info of the peripheral </returns>
        private string returnNameInput(string terminal, out int indexp)
        {
            string response = "";
            indexp = 0;
            try
            {

                // Skips peripherals[0], whose id, reference and I/O lists describe the device
                // being diagnosed. The first peripheral with a matching position name returns its
                // info and its indexPeripheral, not its list position.
                for (int i = 1; i < MainWindow.listRoomController.room.peripherals.Count; i++)
                {
                    for (int j = 0; j < MainWindow.listRoomController.room.peripherals[i].listPositionInRc.Count; j++)
                    {
                        if (terminal == MainWindow.listRoomController.room.peripherals[i].listPositionInRc[j].name)
                        {
                            indexp = MainWindow.listRoomController.room.peripherals[i].indexPeripheral;
                            return MainWindow.listRoomController.room.peripherals[i].info;
                        }
                    }
                }
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return response;
        }

        /// <summary>
        /// get all name room from Terminal on room controller
        /// </summary>
        /// <param name="terminal">A Terminal</param>
        /// <returns>List room name</returns>
        private List<string> returnOutputLiaison(int terminal)
        {
            List<int> listResponseIndex = new List<int>();
            List<string> ListResponse = new List<string>();
            try
            {

                // A scenario is collected when one of its scenes targets output position terminal
                // with scene indexPeripheral 0, or when one of its outputs converts through
                // ConvertInstanceOutput to terminal. For example, terminal 8 matches an output
                // numbered "D3".
                for (int i = 0; i < MainWindow.listRoomController.room.scenarios.Count; i++)
                {
                    for (int j = 0; j < MainWindow.listRoomController.room.scenarios[i].scenarioScenes.Count; j++)
                    {
                        if (MainWindow.listRoomController.room.scenarios[i].scenarioScenes[j].indexOutputChoise == terminal && MainWindow.listRoomController.room.scenarios[i].scenarioScenes[j].indexPeripheral == 0)
                            listResponseIndex.Add(MainWindow.listRoomController.room.scenarios[i].indexPeripheral);
                    }
                    for (int j = 0; j < MainWindow.listRoomController.room.scenarios[i].scenarioOutputs.Count; j++)
                    {
                        if (ConvertInstanceOutput(MainWindow.listRoomController.room.scenarios[i].scenarioOutputs[j].output.number) == terminal)
                            listResponseIndex.Add(MainWindow.listRoomController.room.scenarios[i].indexPeripheral);
                    }
                }
                // Duplicates are removed. The info of each peripheral from position 1 whose
                // indexPeripheral is in the set is then listed in peripheral order, not scenario
                // order.
                List<int> new_listRomm = listResponseIndex.Distinct().ToList();
                if (new_listRomm.Count != 0)
                {
                    for (int i = 1; i < MainWindow.listRoomController.room.peripherals.Count; i++)
                    {
                        for (int j = 0; j < new_listRomm.Count; j++)
                        {
                            if (MainWindow.listRoomController.room.peripherals[i].indexPeripheral == new_listRomm[j])
                                ListResponse.Add(MainWindow.listRoomController.room.peripherals[i].info);
                        }
                    }
                }
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return ListResponse;
        }

        private List<string> returnOutputPriorite(int terminal)
        {
            List<int> listResponseIndex = new List<int>();
            List<string> ListResponse = new List<string>();
            try
            {

                for (int i = 0; i < MainWindow.listRoomController.room.scenarios.Count; i++)
                {
                    for (int j = 0; j < MainWindow.listRoomController.room.scenarios[i].scenarioScenes.Count; j++)
                    {
                        if (MainWindow.listRoomController.room.scenarios[i].scenarioScenes[j].indexOutputChoise == terminal)
                            listResponseIndex.Add(MainWindow.listRoomController.room.scenarios[i].indexPeripheral);
                    }
                    for (int j = 0; j < MainWindow.listRoomController.room.scenarios[i].scenarioOutputs.Count; j++)
                    {
                        if (ConvertInstanceOutput(MainWindow.listRoomController.room.scenarios[i].scenarioOutputs[j].output.number) == terminal)
                            listResponseIndex.Add(MainWindow.listRoomController.room.scenarios[i].indexPeripheral);
                    }
                }
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return ListResponse;
        }

        /// <summary>
        /// Get the Instance of element
        /// </summary>
        /// <param name="number">Wich output</param>
        /// <returns>Instance of output</returns>
        public int ConvertInstanceOutput(string number)
        {
            int numBacNet = -1;
            try
            {
                // A and B give 0 and 1, C1–C4 give 2–5, D1–D4 give 6–9, E1–E2 give 10–11, F1–F2
                // give 12–13. Any other text, including null, leaves -1.
                switch (number)
                {
                    case ("A"):
                        numBacNet = 0;
                        break;
                    case ("B"):
                        numBacNet = 1;
                        break;
                    case ("C1"):
                        numBacNet = 2;
                        break;
                    case ("C2"):
                        numBacNet = 3;
                        break;
                    case ("C3"):
                        numBacNet = 4;
                        break;
                    case ("C4"):
                        numBacNet = 5;
                        break;
                    case ("D1"):
                        numBacNet = 6;
                        break;
                    case ("D2"):
                        numBacNet = 7;
                        break;
                    case ("D3"):
                        numBacNet = 8;
                        break;
                    case ("D4"):
                        numBacNet = 9;
                        break;
                    case ("E1"):
                        numBacNet = 10;
                        break;
                    case ("E2"):
                        numBacNet = 11;
                        break;
                    case ("F1"):
                        numBacNet = 12;
                        break;
                    case ("F2"):
                        numBacNet = 13;
                        break;
                }
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return numBacNet;
        }

        /// <summary>
        /// Builds the label lists from the current translations. Service labels go in the order mr,
        /// stop, dnd, matching the Service states 0 to 2 set by the shutter parser.
        /// </summary>
        public void InitListCB()
        {
            try
            {
                CB_ListActivation = new List<string>();
                CB_ListEtat_Service = new List<string>();
                CB_ListEtat_ShutterBase = new List<string>();
                CB_ListEtat_ShutterOpen = new List<string>();
                CB_ListEtat_ShutterClose = new List<string>();
                CB_ListEtat_Relay = new List<string>();
                CB_ListActivation.Add(MainWindow.translatorManager.translatorManagerVariables.disable.name.ToString());
                CB_ListActivation.Add(MainWindow.translatorManager.translatorManagerVariables.enable.name.ToString());
                CB_ListEtat_Service.Add(MainWindow.translatorManager.translatorManagerVariables.mr.name.ToString());
                CB_ListEtat_Service.Add(MainWindow.translatorManager.translatorManagerVariables.stop.name.ToString());
                CB_ListEtat_Service.Add(MainWindow.translatorManager.translatorManagerVariables.dnd.name.ToString());
                CB_ListEtat_ShutterBase.Add(MainWindow.translatorManager.translatorManagerVariables.up.name.ToString());
                CB_ListEtat_ShutterBase.Add(MainWindow.translatorManager.translatorManagerVariables.down.name.ToString());
                CB_ListEtat_ShutterBase.Add(MainWindow.translatorManager.translatorManagerVariables.stop.name.ToString());
                CB_ListEtat_ShutterOpen.Add(MainWindow.translatorManager.translatorManagerVariables.Open.name.ToString());
                CB_ListEtat_ShutterOpen.Add(MainWindow.translatorManager.translatorManagerVariables.up.name.ToString());
                CB_ListEtat_ShutterOpen.Add(MainWindow.translatorManager.translatorManagerVariables.down.name.ToString());
                CB_ListEtat_ShutterOpen.Add(MainWindow.translatorManager.translatorManagerVariables.stop.name.ToString());
                CB_ListEtat_ShutterClose.Add(MainWindow.translatorManager.translatorManagerVariables.Close.name.ToString());
                CB_ListEtat_ShutterClose.Add(MainWindow.translatorManager.translatorManagerVariables.up.name.ToString());
                CB_ListEtat_ShutterClose.Add(MainWindow.translatorManager.translatorManagerVariables.down.name.ToString());
                CB_ListEtat_ShutterClose.Add(MainWindow.translatorManager.translatorManagerVariables.stop.name.ToString());
                CB_ListEtat_Relay.Add(MainWindow.translatorManager.translatorManagerVariables.off.name.ToString());
                CB_ListEtat_Relay.Add(MainWindow.translatorManager.translatorManagerVariables.on.name.ToString());
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Maps a translated label to the value to write and, for position labels, a property ID.
        /// Enable/disable and on/off leave the ID at -1, so the caller's NumProperty is used. For
        /// example, down gives "0" with 2104, and an unknown label gives "" and -1. Labels are
        /// tested in a fixed order, so two labels with the same text map to the first one tested.
        /// </summary>
        private static string ReturnDataPropertyRC(out int IDproperty, string NewData)
        {
            string response = "";
            IDproperty = -1;
            try
            {
                if (NewData == MainWindow.translatorManager.translatorManagerVariables.enable.name.ToString())
                {
                    response = "0";
                }
                else if (NewData == MainWindow.translatorManager.translatorManagerVariables.disable.name.ToString())
                {
                    response = "1";
                }
                else if (NewData == MainWindow.translatorManager.translatorManagerVariables.mr.name.ToString())
                {
                    response = "0";
                    IDproperty = 2104;
                }
                else if (NewData == MainWindow.translatorManager.translatorManagerVariables.stop.name.ToString())
                {
                    response = "1";
                    IDproperty = 2107;
                }
                else if (NewData == MainWindow.translatorManager.translatorManagerVariables.dnd.name.ToString())
                {
                    response = "2";
                    IDproperty = 2104;
                }
                else if (NewData == MainWindow.translatorManager.translatorManagerVariables.Close.name.ToString())
                {
                    response = "1";
                    IDproperty = 2106;
                }
                else if (NewData == MainWindow.translatorManager.translatorManagerVariables.Open.name.ToString())
                {
                    response = "1";
                    IDproperty = 2105;
                }
                else if (NewData == MainWindow.translatorManager.translatorManagerVariables.up.name.ToString())
                {
                    response = "1";
                    IDproperty = 2104;
                }
                else if (NewData == MainWindow.translatorManager.translatorManagerVariables.down.name.ToString())
                {
                    response = "0";
                    IDproperty = 2104;
                }
                else if (NewData == MainWindow.translatorManager.translatorManagerVariables.stop.name.ToString())
                {
                    response = "1";
                    IDproperty = 2107;
                }
                else if (NewData == MainWindow.translatorManager.translatorManagerVariables.on.name.ToString())
                {
                    response = "1";
                }
                else if (NewData == MainWindow.translatorManager.translatorManagerVariables.off.name.ToString())
                {
                    response = "0";
                }
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return response;
        }

        /// <summary>
        /// Swaps 0 and 1, then maps 2 to 13 onto 13 - NumCB, so 5 gives 8 and 13 gives 0. Anything
        /// outside 0 to 13 gives -1.
        /// </summary>
        public static int returnNumRC12(int NumCB)
        {
            int response = -1;
            try
            {
                switch (NumCB)
                {
                    case 0:
                        response = 1;
                        break;
                    case 1:
                        response = 0;
                        break;
                    case 2:
                        response = 11;
                        break;
                    case 3:
                        response = 10;
                        break;
                    case 4:
                        response = 9;
                        break;
                    case 5:
                        response = 8;
                        break;
                    case 6:
                        response = 7;
                        break;
                    case 7:
                        response = 6;
                        break;
                    case 8:
                        response = 5;
                        break;
                    case 9:
                        response = 4;
                        break;
                    case 10:
                        response = 3;
                        break;
                    case 11:
                        response = 2;
                        break;
                    case 12:
                        response = 1;
                        break;
                    case 13:
                        response = 0;
                        break;
                }
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return response;
        }

        /// <summary>
        /// Same pattern for 0 to 7: 0 and 1 swap, and 2 to 7 become 7 - NumCB, so 2 gives 5.
        /// Anything else gives -1.
        /// </summary>
        public static int returnNumRC8(int NumCB)
        {
            int response = -1;
            try
            {
                switch (NumCB)
                {
                    case 0:
                        response = 1;
                        break;
                    case 1:
                        response = 0;
                        break;
                    case 2:
                        response = 5;
                        break;
                    case 3:
                        response = 4;
                        break;
                    case 4:
                        response = 3;
                        break;
                    case 5:
                        response = 2;
                        break;
                    case 6:
                        response = 1;
                        break;
                    case 7:
                        response = 0;
                        break;
                }
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return response;
        }

        /// <summary>
        /// Reference "048412" uses the 14-entry table; every other reference uses the 8-entry one.
        /// </summary>
        public static int returnNumPropertyRC(int indexCB)
        {
            int response = -1;
            try
            {
                if (MainWindow.listRoomController.room.peripherals[0].reference == "048412")
                    response = returnNumRC12(indexCB);
                else
                    response = returnNumRC8(indexCB);
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return response;
        }

        /// <summary>
        /// Writes only when the label changed; otherwise it returns "" without contacting the
        /// device. The device id is the last two octets of the first peripheral's id read as hex.
        /// The property comes from the label or from NumProperty, and the incoming TypeData is
        /// replaced: 9 for properties 2104 and 2110, 1 otherwise.
        /// </summary>
        public static string WritePropBacnet(int NumObjet, int TypeData, int NumProperty, int indexCB, string CBNewData, string CBOldData)
        {
            string retour = "";
            try
            {
                if (CBNewData != CBOldData)
                {
                    int adressMacDec = System.Convert.ToInt32((MainWindow.listRoomController.room.peripherals[0].id.Substring(12)).Replace(":", ""), 16);
                    int IDproperty = -1; string DataCB = ReturnDataPropertyRC(out IDproperty, CBNewData);

                    if (IDproperty == -1)
                        IDproperty = NumProperty;

                    if (IDproperty == 2110 || IDproperty == 2104)
                        TypeData = 9;
                    else
                        TypeData = 1;
                    // Arguments in order: object number, indexCB, property, the fixed "8 -1", type
                    // and value. NumObjet 3, indexCB 2 and the down label give "3 2 2104 8 -1 9
                    // 0". An unknown label leaves the value empty.
                    string instancePropertyValue = NumObjet.ToString() + " " + indexCB.ToString() + " " + IDproperty.ToString() + " 8 -1 " + TypeData.ToString() + " " + DataCB;
                    classbacnet.ExecuteWriteProperty(out retour, adressMacDec.ToString(), instancePropertyValue);
                    // The method returns only after a 500 ms pause following the write.
                    middleFTP.MakePause(500);
                }
            }
            catch (Exception e) 
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return retour;
        }
    }
}
