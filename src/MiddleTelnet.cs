/*
 * Drives a telnet session through the static DriverTelnet class and turns its output into
 * configuration results and timestamped event lines. The constructor chains
 * DriverTelnet.TelnetBuffer to Reception, which raises TelnetMessage, which in turn calls
 * AnalyseReception; that method dispatches each line on telnetFonction, the mode set by ScsConf or
 * Event. ScsConf pings and connects through Bind, starts an inactivity timer and sends SCSCONF
 * then START. The replies fill scsDevice, and either an End Conf line or the timer raises
 * SendResultConfig. Caught exceptions go to App.managedError as Normal priority errors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;
using System.Timers;



namespace Product_Configuration_Tool
{
   public class MiddleTelnet : INotifyPropertyChanged
    {
        #region STRUCT
        /// <summary>
        /// All fields are static, so every MiddleTelnet shares one address, port, user and
        /// password; user and pass start from MainWindow values and are overwritten by Bind.
        /// </summary>
        public struct TelnetConnection
        {
            public static string IPAdresse;
            public static bool status = false; //indique l'état de la connexion
            public static int port = 23;
            public static string user = MainWindow.user;
            public static string pass = MainWindow.password;
        }

        /// <summary>
        /// Result for one device: Id comes from the first eight characters of a status line or from
        /// an earlier identifier line, and ConfigurationStatus defaults to false.
        /// </summary>
        public struct Device
        {
            public string Id;
            public bool ConfigurationStatus;
        }

        /// <summary>
        /// nbProduitsSCS is the count announced by the Qt?: line; device stays null until that line
        /// arrives, because ScsConf resets the struct to its default.
        /// </summary>
        public struct ScsDevice
        {
            public int nbProduitsSCS;            
            public List<Device> device;
        }
        #endregion

        /// <summary>
        /// Raised at End Conf with true only when every announced device reported OK, and raised by
        /// the timeout with false.
        /// </summary>
        public delegate void SendResultConfigEventHandler(bool ResultConfig);
        public event SendResultConfigEventHandler SendResultConfig;

        const string CONFIGSCS = "configScs";
        const string EVENTS = "events";

        /// <summary>
        /// Current mode: CONFIGSCS, EVENTS or empty; AnalyseReception ignores lines while it is
        /// empty.
        /// </summary>
        string telnetFonction = "";
        /// <summary>
        /// Holds identifiers, status texts and the End Conf line in arrival order; AnalyseReception
        /// reads its second-to-last entry when a bare OK arrives.
        /// </summary>
        public List<string> listMessage = new List<string>();
        public List<string> listEvent = new List<string>();

        bool resultConfig;
        ScsDevice scsDevice;

        /// <summary>
        /// Inactivity timer for a configuration run; AnalyseReception restarts it on each line, so
        /// the 70 s count runs from the last line received.
        /// </summary>
        System.Timers.Timer timerOutConf;

        public delegate void TelnetMessageEventHandler(String Message);     //precising the delegate
        public event TelnetMessageEventHandler TelnetMessage;           //appairance of event for this delegate

        public delegate void TelnetBufferEVENTEventHandler(String Message, String time);
        /// <summary>
        /// Static, so subscribers receive event lines from every instance, each paired with its
        /// hh:mm:ss:ff receive time.
        /// </summary>
        public static event TelnetBufferEVENTEventHandler TelnetEVENTBuffer; 

        /// <summary>
        /// Identifier of the device whose status comes next; set by a plain identifier line or by
        /// the first eight characters of a combined line, and reused by a bare status line.
        /// </summary>
        string deviceId;
        bool pass;  //result of command

        /// <summary>
        /// Set to the announced device count alongside CurrentCount, giving progress such as 3 of
        /// 12.
        /// </summary>
        public int totalCount;
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnCounterChanged(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null) PropertyChanged(sender, e);
        }
        private int _currCount = -1;
        /// <summary>
        /// Starts at -1, is set to 0 when the count line arrives and goes up by one per status
        /// line; PropertyChanged fires only on a real change and carries the name currCount.
        /// </summary>
        public int CurrentCount
        {
            get
            {
                return _currCount;
            }
            set
            {
                if (_currCount != value)
                {
                    _currCount = value;

                    OnCounterChanged(this, new PropertyChangedEventArgs("currCount"));
                }
            }
        }


        /// <summary>
        /// Hooks this instance to the shared driver output; RemoveTelnetBufferEventHandler undoes
        /// the driver subscription, while the TelnetMessage subscription stays in place.
        /// </summary>
        public MiddleTelnet()
        {
            try
            {
                DriverTelnet.TelnetBuffer += new DriverTelnet.TelnetBufferEventHandler(Reception);//on se met en attente d'un event
                TelnetMessage += new TelnetMessageEventHandler(AnalyseReception);//on se met en attente d'un event
            }
            catch (Exception ex)
            { App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex); }
        }

        public void RemoveTelnetBufferEventHandler()
        {
            Console.WriteLine("--> Stop listenning telnet event...");
            // A new delegate for the same method and target compares equal, so this removes the
            // handler added in the constructor.
            DriverTelnet.TelnetBuffer -= new DriverTelnet.TelnetBufferEventHandler(Reception);
        }

        /// <summary>
        /// Stores the settings in the shared TelnetConnection fields and connects only if a ping to
        /// the address succeeds; it returns false on a failed ping or on any exception.
        /// </summary>
        public bool Bind(string adressTelnet, string user, string pass) //bind avec le driver telnet net
        {
            try
            {
                Console.WriteLine("--> Bind()...");
                
                TelnetConnection.IPAdresse = adressTelnet;//adresse ip
                TelnetConnection.user = user;//user
                TelnetConnection.pass = pass;//pass

                if (TestConnection(TelnetConnection.IPAdresse))
                {
                    return Open(); //on tente l'ouverture
                }
                else
                    return false;
                
                
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
                return false;
            }
            
        }

        public bool Open() //ouverture d'une connexion avec driver telnet net
        {
            bool result = true;
            try
            {
                Console.WriteLine("--> open()...");

                // An existing connection is reused without reconnecting, and Open still returns
                // true.
                if (!DriverTelnet.IsConnected)
                {                 
                    DriverTelnet.Connect(TelnetConnection.IPAdresse, TelnetConnection.user, TelnetConnection.pass);
                    // Waits about 100 ms after Connect while pumping Windows Forms messages with
                    // Application.DoEvents.
                    int endTime = Environment.TickCount + 100;
                    while (Environment.TickCount < endTime)
                    {
                        Application.DoEvents();
                    }

                }
                    

                Console.WriteLine("--> Fin open()...");
               
            }//DriverTelnet
            catch (Exception ex)
            {
                // On failure the driver is disconnected and false is returned after the error is
                // logged.
                DriverTelnet.Disconnect();
                result = false;
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
                
            }
            return result;
        }

        public void Reception(String message)//à la réception on appel la fonction analyse
        {
            try
            {
                if (TelnetMessage != null)//gestion du multidelegate
                {
                    TelnetMessage(message);//on avertie la réception 
                }
            }
            catch (Exception ex)
            { App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex); }
        }
        public void AnalyseReception(String message)//analyse du message recu
        {
            try
            {               

                // Lines are interpreted by the mode set by the last ScsConf or Event call; any
                // other mode falls to default and drops the line.
                switch (telnetFonction)
                {
                    case CONFIGSCS:
                        // Every line starts from false, so only a matching count at End Conf
                        // yields true.
                        resultConfig = false;
                        Console.Write(message + "\r\n");

                        //reset timer
                        timerOutConf.AutoReset = true;
                        // Stop then Start restarts the 70 s interval, so the timeout measures
                        // silence rather than total run time.
                        timerOutConf.Stop();
                        timerOutConf.Start();

                        // Count line: both SCSCONF>Qt?:12 and Qt?:12 give 12, while a non-numeric
                        // remainder makes Convert.ToInt32 throw and the exception is logged. The
                        // device list is created here.
                        if (message.Contains("Qt?:"))    //Wait how many products are found
                        {
                            scsDevice.device = new List<Device>();

                            if (message.Contains("SCSCONF>Qt?:"))
                                scsDevice.nbProduitsSCS = Convert.ToInt32(message.Replace("SCSCONF>Qt?:", ""));
                            else
                                scsDevice.nbProduitsSCS = Convert.ToInt32(message.Replace("Qt?:", ""));

                            this.totalCount = scsDevice.nbProduitsSCS;
                            this.CurrentCount = 0;
                        }
                        else if (message.Contains("NOK") && message != "NOK" ||
                                 message.Contains("OK") && message != "OK" && message != "NOK" ||
                                 message.Contains("Wrong Configuration") && message != "Wrong Configuration")
                        {
                             
                            // Combined line with the identifier in front: 12345678 NOK gives
                            // deviceId 12345678 and deviceMessage " NOK", while a line shorter
                            // than eight characters makes Substring throw.
                            deviceId = message.Substring(0, 8);
                            string deviceMessage = message.Substring(8);

                            listMessage.Add(deviceId);
                            listMessage.Add(deviceMessage);


                            Device dev = new Device();

                            // NOK is tested first because it also contains OK; a line carrying
                            // only Wrong Configuration keeps the default false.
                            if (message.Contains("NOK"))
                            {
                                dev.ConfigurationStatus = false;
                                
                            }
                            else if (message.Contains("OK"))
                                dev.ConfigurationStatus = true;


                            dev.Id = deviceId;
                            scsDevice.device.Add(dev);

                            this.CurrentCount = this.CurrentCount + 1;
                        }
                        else if (message == "NOK" || message == "OK" || message == "Wrong Configuration")
                        {
                            // Bare status for the identifier seen on an earlier line.
                            listMessage.Add(message);                            

                            Device dev = new Device();

                            // A bare Wrong Configuration matches neither Contains test and keeps
                            // the default false. A bare OK counts as failed when the line just
                            // before it was "KO not free or can't implemented", because after the
                            // Add, index Count - 2 holds that previous line.
                            if (message.Contains("NOK") || message.Contains("Wrong configuration"))
                                dev.ConfigurationStatus = false;

                            else if (message.Contains("OK"))
                                if (listMessage[listMessage.Count - 2] == "KO not free or can't implemented")
                                    dev.ConfigurationStatus = false;
                                else
                                    dev.ConfigurationStatus = true;


                            dev.Id = deviceId;
                            scsDevice.device.Add(dev);

                            this.CurrentCount = this.CurrentCount + 1;
                        }
                        else if (message.Contains("End Conf"))
                        {
                            listMessage.Add(message);

                            //check si il y a eu des erreurs si non return true
                            List<Device> _okdevices;
                            // Success needs the number of OK devices to equal the announced count,
                            // e.g. 12 announced with 11 OK gives false.
                            _okdevices = scsDevice.device.FindAll(delegate (Device d) { return d.ConfigurationStatus; });

                            if (scsDevice.nbProduitsSCS == _okdevices.Count)
                            {
                                resultConfig = true;
                            }

                            // The timer is unhooked and stopped so it does not later report false;
                            // the connection stays open here, unlike on the timeout path.
                            timerOutConf.Elapsed -= new ElapsedEventHandler(Timer_Elapsed);
                            timerOutConf.Stop();

                            if (SendResultConfig != null)
                            {
                                SendResultConfig(resultConfig);
                            }
                        }
                        else if (message != "")
                        {
                            // Any other non-empty line is taken as the identifier for the next
                            // bare status line.
                            deviceId = message;
                            listMessage.Add(message);
                        } 
                        break;
                    case EVENTS:
                        Console.Write("TELNET EVENT : " + message + "\r\n");
                        listEvent.Add(message);
                        // hh is the 12-hour clock and ff is hundredths, so 14:05:09.37 becomes
                        // 02:05:09:37.
                        string timeBuffer = System.DateTime.Now.ToString("hh:mm:ss:ff");//avec les ms
                        if (TelnetEVENTBuffer != null)//gestion du multidelegate
                        {
                            TelnetEVENTBuffer(message, timeBuffer);//on avertie la réception 
                        }
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            { App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex); }
        }

        public bool Reset()//tlp0 redémarrage du module//RESET(admin);SYSTEM(admin);RESET(admin);
        {
            try
            {
                // Nothing is sent unless the ping succeeds; an open session is first returned to
                // its starting prompt, and otherwise a new one is opened.
                if (TestConnection(TelnetConnection.IPAdresse))
                {
                    if (DriverTelnet.IsConnected)
                    {
                        ReturnConnection();
                    }
                    else
                        Open();

                    // Open's result is not checked; true means the ping succeeded, SYSTEM then
                    // RESET were sent, the session was suspended and no exception occurred.
                    DriverTelnet.SendCommand("SYSTEM");
                    DriverTelnet.SendCommand("RESET");

                    SuspendConnection();

                    return true;
                }
                else
                    return false;

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
                return false;
            }
            
        }

        public bool ScsConf(string adressTelnet, string user, string pass)// SCSCONF(admin, scsconf);START(scsconf);
        {
            try
            {
                if (Bind(adressTelnet, user, pass))
                {
                    // A new timer is created on each run; with an Interval of 70000 it fires 70 s
                    // after the last received line unless End Conf arrives first.
                    timerOutConf = new System.Timers.Timer();
                    timerOutConf.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
                    timerOutConf.Interval = 70000;
                    timerOutConf.Enabled = true;
                    timerOutConf.Start();

                    // The mode and result containers are reset before the commands go out, so
                    // replies to SCSCONF and START land in a fresh scsDevice and listMessage.
                    telnetFonction = CONFIGSCS;
                    scsDevice = new ScsDevice();
                    listMessage = new List<string>();



                    // Commands are sent only over a live connection, yet true is returned whenever
                    // Bind succeeded.
                    if (DriverTelnet.IsConnected)
                    {
                        DriverTelnet.SendCommand("SCSCONF");
                        DriverTelnet.SendCommand("START");
                    }

                    return true;
                }
                else
                    return false;
                
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
                return false;
            }
        }

        public bool Event(string adressTelnet, string user, string pass)
        {
            try
            {
                if (Bind(adressTelnet, user, pass))
                {

                    // Switches parsing to EVENTS; no timer is started, so events keep being
                    // forwarded until the mode or the connection changes.
                    telnetFonction = EVENTS;
                    scsDevice = new ScsDevice();
                    listMessage = new List<string>();



                    if (DriverTelnet.IsConnected)
                    {
                        DriverTelnet.SendCommand("event");
                    }

                    return true;
                }
                else
                    return false;

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
                return false;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread because the timer has no synchronizing object; it unhooks
        /// itself, drops the connection and reports false through SendResultConfig.
        /// </summary>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                Console.WriteLine("---> Timer Elapsed");
                timerOutConf.Elapsed -= new ElapsedEventHandler(Timer_Elapsed);
                timerOutConf.Stop();

                SuspendConnection();
                resultConfig = false;

                if (SendResultConfig != null)
                {
                    SendResultConfig(resultConfig);
                }
            }
            catch (Exception ex)
            { App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex); }
        }

        public void ReturnConnection()//revient au prompte de début //LOGIN(admin) 
        {
            try
            {
                if (DriverTelnet.IsConnected)
                {
                    Console.WriteLine("--> Return.");
                    DriverTelnet.Return();
                }

            }
            catch (Exception ex)
            { App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex); }
        }

        public void SuspendConnection()
        {
            try
            {
                if (DriverTelnet.IsConnected)
                {
                    Console.WriteLine("--> Disconnecting.");
                    // The driver thread is suspended before Disconnect, whereas CloseConnection
                    // closes the thread.
                    DriverTelnet.SuspendThreadTelnet();
                    DriverTelnet.Disconnect();
                }

            }
            catch (Exception ex)
            { App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex); }
        }

        public void CloseConnection()
        {
            try
            {
                if (DriverTelnet.IsConnected)
                {
                    Console.WriteLine("--> Closing.");
                    DriverTelnet.Disconnect();
                }

                // Runs whether or not the driver was connected.
                DriverTelnet.CloseThreadTelnet();

            }
            catch (Exception ex)
            { App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex); }
        }

        public bool TestConnection(string IPadress)
        {
            try
            {
                // Sends one ICMP echo with a four-byte ASCII payload and a 1000 ms timeout; any
                // status other than Success, or an exception such as an unresolvable address,
                // yields false.
                Ping pingSender = new Ping();

                PingOptions options = new PingOptions();

                // Use the default Ttl value which is 128,
                // but change the fragmentation behavior.
                options.DontFragment = true;

                string data = "test";
                byte[] buffer = Encoding.ASCII.GetBytes(data);
                int timeout = 1000;


                PingReply reply = pingSender.Send(IPadress, timeout, buffer, options);
                if (reply.Status == IPStatus.Success)
                {
                    Console.WriteLine("Address: {0}", reply.Address.ToString(), reply.Status.ToString());
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
                return false;
            }
        }
    }
}
