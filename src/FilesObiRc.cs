/*
 * Holds the state for building project objects from SQLite data: three data readers, a project
 * reference, a current object and parameter, and one instance counter per object kind.
 * InitializeIdentifier puts these counters back to their starting values, so numbering can begin
 * again from a known state.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Data.SQLite;



namespace Product_Configuration_Tool
{
    public partial class FilesObiRc
    {
        private const string OTYPE = "TYPE";
        private const string IDENTIFIER = "IDENTIFIER";
        private const string ONULL = "";

        /// <summary>
        /// Each reader has its own field, so a general, an actuator and a shutter result set can be
        /// held at the same time without one replacing another.
        /// </summary>
        private SQLiteDataReader reader;
        private SQLiteDataReader readerActuator;
        private SQLiteDataReader readerShutter;
        /// <summary>
        /// The current object and parameter fields use types nested inside AProject, so they share
        /// that project model.
        /// </summary>
        private AProject productsSCS;
        private int nbInstance;
        private AProject.ObjectSCS objectScs;
        private AProject.param param;
        /// <summary>
        /// There is one counter per object kind, so each kind is numbered on its own. Int fields
        /// default to 0 before InitializeIdentifier runs, but that method sets them explicitly.
        /// </summary>
        private int nbInstanceObjetAux;
        private int nbInstanceObjetRelay;
        private int nbInstanceObjetEnergy;
        private int nbInstanceObjetLogicGate;
        private int nbInstanceObjetComparator;
        private int nbInstanceObjetInputCentralizationScs;
        private int nbInstanceObjetOutputActuatorScs;
        private int nbInstanceObjetDimmer;
        private int nbInstanceObjetShutter;
        private int nbInstanceObjetBinaryInput;
        private int nbInstanceObjetAnalogInput;
        private int nbInstanceObjetBinaryOutput;
        private int nbInstanceObjetDevice;
        private int nbInstanceObjetKeyCardScs;
        private int nbInstanceObjetInputDetection;
        private int nbInstanceObjetFsm;
        private int nbInstanceObjetDimmerDali;
        private int nbInstanceObjetThermostat;
        private int nbInstanceObjetFan;
        private int nbInstanceObjetInputTempProbeScs;
        private int nbInstanceObjetAnalogOutput;
        private int nbInstanceObjetRoot;
        private int nbInstanceObjetScheduler;
        private int nbInstanceObjetAnalogValue;
        private int nbInstanceObjetBinaryValue;
        private int nbInstanceObjetMultistateInput;
        private int nbInstanceObjetMultistateOutput;
        private int nbInstanceObjetMultistateValue;
        private int nbInstanceObjetInputLuminosity;
        private int nbInstanceObjetDndMurCdeScs;
        private int nbInstanceObjetDndMurIndScs;
        private int nbInstanceObjetThermostatInterfaceScs;
        private int nbInstanceObjetArithmetic;
        /// <summary>
        /// Holds AProject.ObjectSCS entries for the class to collect.
        /// </summary>
        private List<AProject.ObjectSCS> listObject;

        /// <summary>
        /// Resets the per-kind counters by direct assignment. Calling it again returns them to the
        /// same starting values. It does not touch the readers, the project reference or
        /// listObject.
        /// </summary>
        private void InitializeIdentifier()
        {
            nbInstanceObjetAux = 0;
            nbInstanceObjetRelay = 0;
            nbInstanceObjetEnergy = 0;
            nbInstanceObjetLogicGate = 0;
            nbInstanceObjetComparator = 0;
            nbInstanceObjetInputCentralizationScs = 0;
            nbInstanceObjetOutputActuatorScs = 0;
            nbInstanceObjetDimmer = 0;

            nbInstanceObjetShutter = 0;
            nbInstanceObjetBinaryInput = 0;
            nbInstanceObjetAnalogInput = 0;
            nbInstanceObjetBinaryOutput = 0;
            nbInstanceObjetDevice = 0;
            nbInstanceObjetKeyCardScs = 0;
            nbInstanceObjetInputDetection = 0;
            nbInstanceObjetFsm = 0;
            // This counter starts at 1, while the others set here start at 0.
            nbInstanceObjetSpecialShutter = 1;
            nbInstanceObjetDimmerDali = 0;
            nbInstanceObjetThermostat = 0;
            nbInstanceObjetFan = 0;
            nbInstanceObjetInputTempProbeScs = 0;
            nbInstanceObjetAnalogOutput = 0;
            nbInstanceObjetRoot = 0;
            nbInstanceObjetScheduler = 0;
            nbInstanceObjetAnalogValue = 0;
            nbInstanceObjetBinaryValue = 0;
            nbInstanceObjetMultistateInput = 0;
            nbInstanceObjetMultistateOutput = 0;
            nbInstanceObjetMultistateValue = 0;
            nbInstanceObjetDndMurCdeScs = 0;
            nbInstanceObjetDndMurIndScs = 0;
            nbInstanceObjetThermostatInterfaceScs = 0;
            nbInstanceObjetArithmetic = 0;
        }
    }
}
