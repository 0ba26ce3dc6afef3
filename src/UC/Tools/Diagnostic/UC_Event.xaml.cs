/*
 * Shows room controller input and output activations in a data grid, newest first, fed by the
 * static TelNetEvents class. The constructor fills the translated labels, wires the reset and scan
 * buttons and subscribes CreateEventCollection to TelNetEvents.EVENTtoShow. Each raise of that
 * event copies the first entry of the static TelNetEvents lists into a RoomControllerEvent and
 * inserts it at the top of the collection, or clears the collection when the date list is empty.
 * The scan button switches between TelNetEvents.Do_Telnet and CLOSE_EVENT, and the visibility of
 * imageStart is its only record of whether scanning is on.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Net.Sockets;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using Product_Configuration_Tool.ClassesRessouces.Tools;
using Product_Configuration_Tool.DataModel;
using Product_Configuration_Tool.Classes;

namespace Product_Configuration_Tool.UC.Tools.Diagnostic
{
     /// <summary>
    /// Logique d'interaction pour UC_Event.xaml
    /// </summary>
    public partial class UC_Event : UserControl
    {
        public TelNetEvents TNEvent;
        /// <summary>
        /// Bound to DG_Event; index 0 holds the latest event because each new one is inserted at
        /// the front.
        /// </summary>
        private ObservableCollection<RoomControllerEvent> _EventCollection = new ObservableCollection<RoomControllerEvent>();

        public UC_Event()
        {
            InitializeComponent();

            TB_Event_Title.Text = MainWindow.translatorManager.translatorManagerLabels.IOActivation;
            TB_HeaderDateEvent.Text = MainWindow.translatorManager.translatorManagerVariables.date.name;
            TB_HeaderTerminalEvent.Text = MainWindow.translatorManager.translatorManagerLabels.InputTerminal;
            TB_HeaderNameEvent.Text = MainWindow.translatorManager.translatorManagerLabels.IOName;
            TB_HeaderValueEvent.Text = MainWindow.translatorManager.translatorManagerLabels.IOState;

            LA_LibBtnEvent.Content = MainWindow.translatorManager.translatorManagerVariables.startScanEvent.name;

            BT_Btnreset.Click += new RoutedEventHandler(BT_ResetEvent);
            BT_BtnScan.Click += new RoutedEventHandler(BT_Start_Stop_Scanning);

            BT_Btnreset.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.ToolTipResetEvent;

            // The event is static, so every raise from TelNetEvents reaches this instance,
            // whichever thread raises it.
            TelNetEvents.EVENTtoShow += new TelNetEvents.EVENTtoShowEventHandler(CreateEventCollection);
        }
        public ObservableCollection<RoomControllerEvent> EventCollection
        {
            get { return _EventCollection; }
        }

        /// <summary>
        /// Builds the row from the static TelNetEvents lists rather than from its arguments, and
        /// copies only element 0 of each list. With three entries in each list, elements 1 and 2
        /// are never read.
        /// </summary>
        public void CreateEventCollection(List<string> ListDateEvent, List<string> TerminalEvent, List<string> NameEvent, List<string> ValueEvent)
        {

            try
            {
                RoomControllerEvent curRCInputs = new RoomControllerEvent();

                if (TelNetEvents.ListDateEvent.Count > 0)
                {
                    curRCInputs.DateEvent = TelNetEvents.ListDateEvent[0];
                    // Only ListDateEvent is count-checked, so if TerminalEvent, NameEvent or
                    // ValueEvent is shorter, the index throws and the catch logs the error with
                    // normal priority.
                    curRCInputs.TerminalEvent = TelNetEvents.TerminalEvent[0];
                    curRCInputs.NameEvent = TelNetEvents.NameEvent[0];
                    curRCInputs.ValueEvent = TelNetEvents.ValueEvent[0];

                    // Changes to a collection bound to a WPF control must run on the UI thread.
                    // Invoke is synchronous, so the row is already in place before ItemsSource is
                    // set below.
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        _EventCollection.Insert(0, curRCInputs);
                    }));
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        _EventCollection.Clear();
                   }));
                }

                // Dispatcher.CurrentDispatcher is the dispatcher of the calling thread, so it
                // equals the application dispatcher only on the UI thread. There ItemsSource can
                // be set directly; elsewhere the assignment is marshalled.
                if (Dispatcher.CurrentDispatcher == Application.Current.Dispatcher)
                {
                    DG_Event.ItemsSource = _EventCollection;

                }
                else // we're not in the UI thread so we need to call Invoke
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        DG_Event.ItemsSource = _EventCollection;
                    }));
                }



            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        private void BT_Start_Stop_Scanning(object sender, RoutedEventArgs e)
        {
            try
            {
                // A visible start image means scanning is off, so this click starts it; otherwise
                // the click stops it. The label and images must stay in step, or the next click
                // does the opposite.
                if (imageStart.Visibility == Visibility.Visible)
                {
                    imageStart.Visibility = Visibility.Hidden;
                    imageStop.Visibility = Visibility.Visible;

                    LA_LibBtnEvent.Content = MainWindow.translatorManager.translatorManagerVariables.stopScanEvent.name;
                    TelNetEvents.Do_Telnet();
                }
                else
                {
                    imageStart.Visibility = Visibility.Visible;
                    imageStop.Visibility = Visibility.Hidden;

                    LA_LibBtnEvent.Content = MainWindow.translatorManager.translatorManagerVariables.startScanEvent.name;
                    TelNetEvents.CLOSE_EVENT();

                }

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }

        }
        private void BT_ResetEvent(object sender, RoutedEventArgs e)
        {
            try
            {
                // This handler does not touch _EventCollection. The grid empties only when
                // CreateEventCollection later runs with TelNetEvents.ListDateEvent empty.
                TelNetEvents.ClearList();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Puts the scan button back in its start state and stops scanning before the diagnostic
        /// board closes, so reopening starts from a stopped scan and cleared TelNetEvents lists.
        /// </summary>
        private void BT_Close_Click_Event(object sender, RoutedEventArgs e)
        {

            imageStart.Visibility = Visibility.Visible;
            imageStop.Visibility = Visibility.Hidden;

            LA_LibBtnEvent.Content = MainWindow.translatorManager.translatorManagerVariables.startScanEvent.name;
            TelNetEvents.CLOSE_EVENT();

            MainWindow.listRoomController.menu.diagnosticBoard.BT_Close_Click();
            TelNetEvents.ClearList();
        }


        private void GCH_DateEvent_Click(object sender, RoutedEventArgs e)
        {

        }
        private void GCH_TerminalEvent_Click(object sender, RoutedEventArgs e)
        {

        }
        private void GCH_NameEvent_Click(object sender, RoutedEventArgs e)
        {

        }
        private void GCH_ValueEvent_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
