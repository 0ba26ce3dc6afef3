/*
 * Runs a telnet session over one static TCP socket. Connect opens the socket to port 23, starts
 * the background reader thread, then sends the user and password as two command lines. SendCommand
 * writes each command as an ASCII line ending in CRLF and echoes it to the console with
 * credentials masked. ReadResponse runs on threadTelnet, collects received bytes in bucket, splits
 * them on CRLF and raises TelnetBuffer once per complete line. All state is static, so every
 * instance and caller shares it, and the reader is paused and resumed through suspendThreadTelnet
 * together with etatThreadTelnet.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Product_Configuration_Tool
{
    class DriverTelnet
    {
        #region "Definitions"

        /// <summary>
        /// Emptied when ReadResponse starts and by each read of Messages.
        /// </summary>
        static private string messages;
        /// <summary>
        /// Stored and returned by PassiveMode; the constructor sets it to false.
        /// </summary>
        static private bool passive_mode;
        static private long bytes_total;

        /// <summary>
        /// The control connection: Connect replaces it and Disconnect closes it and sets it to
        /// null, which is why the readers check for null first.
        /// </summary>
        static private Socket main_sock;
        static private IPEndPoint main_ipEndPoint;
        /// <summary>
        /// Used only by ConnectDataSocket, which accepts one peer on it and then drops it.
        /// </summary>
        static private Socket listening_sock;
        static private Socket data_sock;
        /// <summary>
        /// Text received after the last CRLF, carried over to the next receive; Connect resets it
        /// to empty.
        /// </summary>
        static private string bucket;

        /// <summary>
        /// Public statics shared by all callers; the constructors and Connect overwrite them.
        /// </summary>
        public static string server;
        public static string user;
        public static string pass;
        public static int port;
        public static int timeout;
		#endregion
		
		#region "Thead_telnet_buffer"

        /// <summary>
        /// Created when the type is first used but not started; StartThreadTelnet starts it, or
        /// replaces it once it has ended.
        /// </summary>
        public static Thread threadTelnet = new Thread(new ThreadStart(ReadResponse));

        /// <summary>
        /// Checked by the reader loop on every pass; while true, the loop blocks on
        /// etatThreadTelnet before it polls the socket.
        /// </summary>
        public static bool suspendThreadTelnet = false;

        /// <summary>
        /// Starts unsignaled and resets itself after releasing one WaitOne, so each Set wakes the
        /// reader once.
        /// </summary>
        public static AutoResetEvent etatThreadTelnet = new AutoResetEvent(false);

        #endregion

        #region "Delegates_events"

        /// <summary>
        /// Evenement send by lecture telnet buffer (Windows.app, TRANSAPP)
        /// </summary>
        /// <param name="Message"></param>
        public delegate void TelnetBufferEventHandler(string Message);

        /// <summary>
        /// Raised on the reader thread, so handlers run there rather than on the thread that called
        /// Connect.
        /// </summary>
        public static event TelnetBufferEventHandler TelnetBuffer;

        #endregion

        /// <summary>
        /// Resets all static state and creates new sockets, so constructing any instance affects
        /// every user of the class.
        /// </summary>
        public DriverTelnet()
        {
            server = null;
            user = null;
            pass = null;
            port = 23;                         // default for telnet
            passive_mode = false;              // default
            main_sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            main_ipEndPoint = null;
            listening_sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            data_sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            bucket = "";
            bytes_total = 0;
            timeout = 500;                     // half second
            messages = "";
        }

        public DriverTelnet(string serverAddress, string userLogin, string userPass)
        : this()
        {
            server = serverAddress;
            user = userLogin;
            pass = userPass;
        }

        public DriverTelnet(string serverAddress, int portTelnet, string userLogin, string userPass)
        : this()
        {
            server = serverAddress;
            user = userLogin;
            pass = userPass;
            port = portTelnet;
        }

        #region Propreties ("IsConnected", "MessagesAvailable", "Messages", "BytesTotal", "PassiveMode")

        /// <summary>
        /// Socket.Connected reports the state as of the socket's last operation, not a live check
        /// of the link.
        /// </summary>
        public static bool IsConnected
        {
            get
            {
                if (main_sock != null && main_sock.Connected) return true;
                else return false;
            }
        }

        public static bool MessagesAvailable
        {
            get
            {
                if (messages.Length > 0) return true;
                else return false;
            }
        }

        /// <summary>
        /// Reading consumes the text: a second read returns an empty string until more is stored.
        /// </summary>
        public static string Messages
        {
            get
            {
                string sz;
                sz = messages;
                messages = "";
                return sz;
            }
        }

        public static long BytesTotal
        {
            get { return bytes_total; }
        }

        public static bool PassiveMode
        {
            get { return passive_mode; }
            set { passive_mode = value; }
        }

        #endregion

        #region "Functions"

        /// <summary>
        /// Envoyer la commande (Telnet)
        /// </summary>
        /// <param name="command"></param>
        public static void SendCommand(string command)
        {
            // When the socket is not connected, the command is dropped without error.
            if (main_sock.Connected)
            {
                // For example, "ls" becomes the four bytes 'l', 's', 13, 10.
                byte[] msg = Encoding.ASCII.GetBytes((command + "\r\n").ToCharArray());    // translate the \r\n
                // The console echo hides credentials: a command starting with "PASS" prints as
                // "PASS xxx", and a command equal to the stored password prints as "xxx". Connect
                // sends the bare password, so the second case is what covers it.
                if (command.Length > 3 && command.Substring(0, 4) == "PASS") Console.WriteLine("\rPASS xxx");
                else if (pass != null && command == pass) Console.WriteLine("\rxxx");
                else Console.WriteLine("\r" + command);
                main_sock.Send(msg, msg.Length, SocketFlags.None);
              // ajoute d'un court delai, pour eviter les commandes simultanees vers le serveur
                int compteur = Environment.TickCount;
                // Waits about 100 ms while pumping Windows Forms messages, so the UI keeps
                // handling events, including re-entrant ones, before the next command is sent.
                while (Environment.TickCount < compteur + 100)
					System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// Regex.Split returns at least one element, and the last one is the text after the final
        /// CRLF. For example, "ab\r\ncd" gives ["ab","cd"], and "ab\r\n" gives ["ab",""].
        /// </summary>
        private static string[] GetLineFromBucket(string buffer)

        {
            string[] bucketArray = new string[100];

            if (bucket != null)

            {

                bucketArray = System.Text.RegularExpressions.Regex.Split(buffer, "\r\n");

            }
            return bucketArray;

        }

        ////////////////////////////////////////////////////////////////////////////////
        public static void ReadResponse()
        {
            messages = "";
            byte[] buffer = new byte[512];
            string[] telnetBucket = new string[100];
                

            long bytes = 0;

            // The current thread is alive for as long as this code runs, so the loop ends only
            // when the thread is aborted.
            while (Thread.CurrentThread.IsAlive)
            {
                if (suspendThreadTelnet)
                {
                    etatThreadTelnet.WaitOne();
                }
                
                try
                {
                    // Checking Available first means Receive is called only when data is waiting,
                    // so it does not block; the loop polls continuously otherwise.
                    if (main_sock != null && main_sock.Available > 0)
                    {
                        // Reads at most 512 bytes. ASCII decoding turns bytes above 127 into '?'.
                        bytes = main_sock.Receive(buffer, 512, SocketFlags.None);
                        bucket += Encoding.ASCII.GetString(buffer, 0, (int)bytes);
                        telnetBucket = GetLineFromBucket(bucket);
                        // Text after the last "\r\n" is an unfinished line, kept for the next receive.
                        bucket = telnetBucket[telnetBucket.Length - 1];
                        // Example: when bucket holds "ok\r\nlog", TelnetBuffer receives "ok" and
                        // bucket keeps "log".
                        for (int i = 0; i < telnetBucket.Length - 1; i++)
                        {
                            if (TelnetBuffer != null) TelnetBuffer(telnetBucket[i]);

                        }
                    }
                }
                catch (Exception ex)
                {
                    // The failure is logged at low priority and the loop carries on. A
                    // ThreadAbortException caught here is raised again by the runtime at the end
                    // of the catch, so Abort still ends the thread.
                    App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
                }
            }
        }

        //////////////////////////////////////////////////////////////
        private static void ConnectDataSocket()
        {
            // Does nothing when a data socket is already assigned.
            if (data_sock != null) return;
            try
            {
                // Accept blocks until a peer connects. The listening socket is then released
                // because only one data connection is taken.
                data_sock = listening_sock.Accept();
                listening_sock = null;
                if (data_sock == null)
                {
                    App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, new Exception("Winsock error: " + Convert.ToString(System.Runtime.InteropServices.Marshal.GetLastWin32Error())), null);
                }
                Console.WriteLine("Connected.");
            }
            catch (Exception e)
            {
                // Only the message survives the wrap; the original exception type is lost.
                throw new Exception("Failed to connect for data transfer: " + e.Message);
            }

        }

        //////////////////////////////////////////////////////////////
        private static void CloseDataSocket()
        {
            Console.WriteLine("Attempting to close data channel socket...");
            // The socket is closed only if it is connected, but the field is set to null in either
            // case.
            if (data_sock != null)
            {
                if (data_sock.Connected == true)
                {
                    Console.WriteLine("Closing data channel socket!");
                    data_sock.Close();
                    Console.WriteLine("Data channel socket closed!");
                }
                data_sock = null;
            }
        }

        //////////////////////////////////////////////////////////////
        public static void Disconnect()
        {
            Console.WriteLine("-->  debut Disconnect...");
            // Order: data channel first, then QUIT on the control socket while it is still
            // connected, then close. SendCommand's 100 ms pause runs before Close. The reader
            // thread is not stopped and simply finds main_sock null.
            CloseDataSocket();
            if (main_sock != null)
            {
                if (main_sock.Connected == true)
                {
                    SendCommand("QUIT");
                    main_sock.Close();
                }
                main_sock = null;
            }
            main_ipEndPoint = null;
            Console.WriteLine("-->  fin Disconnect...");
        }

        /////////////////////////////////////////////////////////////////////////////
        public static void Connect(string server, string user, string pass)
        {
            Console.WriteLine("-->  debut Connect...");
            DriverTelnet.server = server;
            DriverTelnet.user = user;
            DriverTelnet.pass = pass;
            // Resets the port to 23, replacing any port given to a constructor.
            DriverTelnet.port = 23;                // default for telnet
            bucket = "";
            main_sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // IPAddress.Parse accepts only a numeric address. A host name throws FormatException
            // here, outside the try block.
            main_ipEndPoint = new IPEndPoint(IPAddress.Parse(server), port);

            try
            {
                main_sock.Connect((EndPoint)main_ipEndPoint);
            }
            catch (Exception e)
            {
                // Only the message is kept; the original exception type and stack trace are lost.
                throw new Exception(e.Message);
            }


            // The reader starts before the credentials are sent so the server's replies to the
            // login arrive as TelnetBuffer events. The user and the password each get their own
            // 100 ms pause.
            StartThreadTelnet();
            SendCommand(user);
            SendCommand(pass);
        }

        public static void Return()
        {
            if (main_sock != null)
            {
                if (main_sock.Connected == true) 
                {
                    // Sends ".." only over a live control connection; otherwise it does nothing.
                    SendCommand("..");
                }
            }
        }

        #endregion

        #region Threads

        /// <summary>
        /// Start thread telnet.
        /// </summary>
        public static void StartThreadTelnet()
        {
            try
            {
                if (threadTelnet.IsAlive)
                {
                    // WaitSleepJoin means the reader is blocked, normally on
                    // etatThreadTelnet.WaitOne. Clearing the flag before Set keeps it from
                    // blocking again on the next pass.
                    if (threadTelnet.ThreadState == ThreadState.WaitSleepJoin)
                    {
                        suspendThreadTelnet = false;
                        etatThreadTelnet.Set();
                        Console.WriteLine("--> Restart thread telnet()...");
                    }

                }
                else
                {
                    // A thread that has ended cannot be started again, so a new one is created;
                    // the unstarted initial thread is started as it is.
                    if (threadTelnet.ThreadState != ThreadState.Unstarted)
                    {
                        threadTelnet = new Thread(new ThreadStart(ReadResponse));
                        suspendThreadTelnet = false;
                    }
                    threadTelnet.Start();
                    Console.WriteLine("--> Start thread telnet()...");
                }
            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, error, null);
            }

        }


        /// <summary>
        /// Suspend thread Telnet.
        /// </summary>
        public static void SuspendThreadTelnet()
        {
            try
            {
                if (suspendThreadTelnet == false)
                {
                    // Only raises the flag. The reader stops at the top of its next pass, so a
                    // receive already under way finishes and its lines are still raised.
                    suspendThreadTelnet = true;
                    Console.WriteLine("--> Suspend thread telnet()...");
                }
            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, error, null);

            }
        }

        /// <summary>
        /// Close thread telnet.
        /// </summary>
        public static void CloseThreadTelnet()
        {
            try
            {
                // If the reader is not already suspended, sets the flag and pumps messages for
                // about 1 s so it can reach its wait; an already suspended thread is aborted at
                // once.
                if (suspendThreadTelnet == false)
                {
                    suspendThreadTelnet = true;
                    int compteur = Environment.TickCount;
                    while (Environment.TickCount < compteur + 1000)
                        System.Windows.Forms.Application.DoEvents();
                }
                threadTelnet.Abort();
                Console.WriteLine("--> Close thread telnet()...");
            }
            catch (Exception error)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, error, null);
            }
        }

        #endregion
    }
}
