/*
 * Converts between localized display names, which come from TranslatorManagerVariables, and fixed
 * codes used by the product database. The constructor creates five sub-managers, and the methods
 * here read only translatorManagerVariables. Mechanical references are turned into short codes
 * ("Push1", or a substring replaced by "1P", "2S" and so on), type names are translated in both
 * directions, and the two Convertion methods search listTranslatorDefinitionVariable by name or by
 * id and module. Several methods read MainWindow.translatorManager instead of this, so they need
 * that static instance set. Every method except TranslateReferenceToProductDatabaseReference
 * reports exceptions at low priority and leaves its out values empty.
 */
using System;
using System.Windows.Controls;


namespace Product_Configuration_Tool
{
    public class TranslatorManager
    {
        //Private constant members
        private const string CONSTSINGLEPUSH = "Push1";
        /// <summary>
        /// Whole-name codes, returned by TranslateMechanical only when the input equals one of the
        /// four localized names exactly.
        /// </summary>
        private const string CONSTSINGLESWITCH = "Switch1";
        private const string CONSTDOUBLEPUSH = "Push2";
        private const string CONSTDOUBLESWITCH = "Switch2";

        //Public members
        public TranslatorManagerTitle translatorManagerTitle;
        /// <summary>
        /// Each is created once in the constructor; translatorManagerVariables supplies every
        /// localized name compared below.
        /// </summary>
        public TranslatorManagerLabels translatorManagerLabels;
        public TranslatorManagerMessages translatorManagerMessages;
        public TranslatorManagerVariables translatorManagerVariables;
        public TranslatorManagerToolTip translatorManagerToolTip;

        public TranslatorManager()
        {
            this.translatorManagerTitle = new TranslatorManagerTitle();
            this.translatorManagerLabels = new TranslatorManagerLabels();
            this.translatorManagerMessages = new TranslatorManagerMessages();
            this.translatorManagerVariables = new TranslatorManagerVariables();
            this.translatorManagerToolTip = new TranslatorManagerToolTip();
        }

        /// <summary>
        /// Works in two stages. First the input is compared for exact equality with the single
        /// switch, double switch, single push and double push names, in that order, and the
        /// matching constant is returned. Then the first of six localized names found inside the
        /// input is replaced by its short code, e.g. with singlePush.name "SP" the input "SP-B"
        /// becomes "1P-B". Because the checks run in order, a name that contains an earlier name in
        /// the list is rewritten by the earlier rule.
        /// </summary>
        public void TranslateMechanical(out string reference, string inputReference)
        {
            reference = "";
            try
            {
                if (inputReference == this.translatorManagerVariables.singleSwitch.name)
                {
                    reference = (CONSTSINGLESWITCH);
                }
                else
                {
                    if (inputReference == this.translatorManagerVariables.doubleSwitch.name)
                    {
                        reference = (CONSTDOUBLESWITCH);
                    }
                    else
                    {
                        if (inputReference == this.translatorManagerVariables.singlePush.name)
                        {
                            reference = (CONSTSINGLEPUSH);
                        }
                        else
                        {
                            if (inputReference == this.translatorManagerVariables.doublePush.name)
                            {
                                reference = (CONSTDOUBLEPUSH);
                            }
                            else
                            {
                                // Reads the names through MainWindow.translatorManager, so the
                                // result matches this instance only when that static field refers
                                // to the same variables.
                                if (inputReference.Contains(MainWindow.translatorManager.translatorManagerVariables.singlePush.name) && inputReference != this.translatorManagerVariables.singlePush.name)
                                {
                                    // Replace swaps every occurrence of the name, not just the
                                    // first.
                                    reference = (inputReference.Replace(MainWindow.translatorManager.translatorManagerVariables.singlePush.name, "1P"));
                                }
                                else
                                {
                                    if (inputReference.Contains(MainWindow.translatorManager.translatorManagerVariables.doublePush.name) && inputReference != this.translatorManagerVariables.doublePush.name)
                                    {
                                        reference = (inputReference.Replace(MainWindow.translatorManager.translatorManagerVariables.doublePush.name, "2P"));
                                    }
                                    else
                                    {
                                        if (inputReference.Contains(MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name) && inputReference != this.translatorManagerVariables.singleSwitch.name)
                                        {
                                            reference = (inputReference.Replace(MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name, "1S"));
                                        }
                                        else
                                        {
                                            if (inputReference.Contains(MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name) && inputReference != this.translatorManagerVariables.doubleSwitch.name)
                                            {
                                                reference = (inputReference.Replace(MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name, "2S"));
                                            }
                                            else
                                            {
                                                // aSwitch and aPush are plain strings, not objects
                                                // with a name, and map to "6P" and "3P".
                                                if (inputReference.Contains(MainWindow.translatorManager.translatorManagerVariables.aSwitch))
                                                {
                                                    reference = (inputReference.Replace(MainWindow.translatorManager.translatorManagerVariables.aSwitch, "6P"));
                                                }
                                                else
                                                {
                                                    if (inputReference.Contains(MainWindow.translatorManager.translatorManagerVariables.aPush))
                                                    {
                                                        reference = (inputReference.Replace(MainWindow.translatorManager.translatorManagerVariables.aPush, "3P"));
                                                    }
                                                    else
                                                    {
                                                        // No rule matched, so the reference is passed
                                                        // through unchanged.
                                                        reference = inputReference;
                                                    }

                                                }

                                            }
                                        }

                                    }
                                }

                            }
                        }
                    }
                }
                
            }
            catch (Exception exc)
            {
                // A null input throws on Contains and lands here, and reference stays empty.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exc, null);
            }
        }

        /// <summary>
        /// Maps a database type key to its localized label; an unknown key leaves nameTranslate
        /// empty. Both indicator keys share one label, so the reverse method cannot tell them
        /// apart.
        /// </summary>
        public void TranslateTypeBddToLanguage(string nameOrigine, out string nameTranslate)
        {
            nameTranslate = "";
            try
            {
                switch (nameOrigine)
                {
                    case "Command":
                        nameTranslate = this.translatorManagerVariables.command;
                        break;
                    case "Sensor":
                        nameTranslate = this.translatorManagerVariables.sensor;
                        break;
                    case "Keycard":
                        nameTranslate = this.translatorManagerVariables.keycard;
                        break;
                    case "Actuator":
                        nameTranslate = this.translatorManagerVariables.actuator;
                        break;
                    case "Dimmer":
                        nameTranslate = this.translatorManagerVariables.dimmer;
                        break;
                    case "Shutter":
                        nameTranslate = this.translatorManagerVariables.shutter;
                        break;
                    case "Service":
                        nameTranslate = this.translatorManagerVariables.service;
                        break;
                    case "Interrupteur":
                        nameTranslate = this.translatorManagerVariables.aSwitch;
                        break;
                    case "Poussoir":
                        nameTranslate = this.translatorManagerVariables.aPush;
                        break;
                    case "IndicatorMrDnd":
                        nameTranslate = this.translatorManagerVariables.indicator;
                        break;
                    case "ActuatorThermostat":
                        nameTranslate = this.translatorManagerVariables.actuatorThermo;
                        break;
                    case "Thermostat":
                        nameTranslate = this.translatorManagerVariables.thermostat;
                        break;
                    // Same label as IndicatorMrDnd; translating it back yields "IndicatorMrDnd".
                    case "IndicatorMrDndRfid":
                        nameTranslate = this.translatorManagerVariables.indicator;
                        break;
                    case "Luminosity":
                        nameTranslate = this.translatorManagerVariables.luminosity;
                        break;
                    case "Probe":
                        // The label comes from the field phobe.
                        nameTranslate = this.translatorManagerVariables.phobe;
                        break;
                    case "UserInterface":
                        nameTranslate = this.translatorManagerVariables.gui;
                        break;
                    case "ThermostatSlave":
                        nameTranslate = this.translatorManagerVariables.thermostatSlave;
                        break;
                }
            }
            catch (Exception exc)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exc, null);
            }
        }

        /// <summary>
        /// Reverse of TranslateTypeBddToLanguage, but it covers only eleven types. Labels for
        /// ActuatorThermostat, Thermostat, Probe, UserInterface, ThermostatSlave and
        /// IndicatorMrDndRfid give an empty result. If two localized labels were equal, the first
        /// branch in this order would win.
        /// </summary>
        public void TranslateTypeLanguageToBdd(string nameOrigine, out string nameTranslate)
        {
            nameTranslate = "";
            try
            {
                if (nameOrigine == this.translatorManagerVariables.command)
                {
                    nameTranslate = "Command";
                }
                else if (nameOrigine == this.translatorManagerVariables.sensor)
                {
                    nameTranslate = "Sensor";
                }
                else if (nameOrigine == this.translatorManagerVariables.keycard)
                {
                    nameTranslate = "Keycard";
                }
                else if (nameOrigine == this.translatorManagerVariables.actuator)
                {
                    nameTranslate = "Actuator";
                }
                else if (nameOrigine == this.translatorManagerVariables.dimmer)
                {
                    nameTranslate = "Dimmer";
                }
                else if (nameOrigine == this.translatorManagerVariables.shutter)
                {
                    nameTranslate = "Shutter";
                }
                else if (nameOrigine == this.translatorManagerVariables.service)
                {
                    nameTranslate = "Service";
                }
                else if (nameOrigine == this.translatorManagerVariables.aSwitch)
                {
                    // The stored key stays "Interrupteur", even though the label depends on the
                    // current language.
                    nameTranslate = "Interrupteur";
                }
                else if (nameOrigine == this.translatorManagerVariables.aPush)
                {
                    nameTranslate = "Poussoir";
                }
                else if (nameOrigine == this.translatorManagerVariables.indicator)
                {
                    // The indicator label always maps back to the non-RFID key.
                    nameTranslate = "IndicatorMrDnd";
                }
                else if (nameOrigine == this.translatorManagerVariables.luminosity)
                {
                    nameTranslate = "Luminosity";
                }
            }
            catch (Exception exc)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exc, null);
            }
        }

        /// <summary>
        /// Finds the first definition whose name equals value and outputs its id and module, the
        /// pair Translator.Translate expects. If the lookup throws, the error is reported and both
        /// outputs stay empty.
        /// </summary>
        public void ConvertionReferenceToTraductionStructureVariable(string value, out string nameIds, out string nameModule)
        {
            nameIds = "";
            nameModule = "";
            try
            {
                TranslatorManagerVariables.TranslatorDefinition structNames = new TranslatorManagerVariables.TranslatorDefinition();
                // Find returns the first match, so duplicate names resolve to the earlier list
                // entry.
                structNames = this.translatorManagerVariables.listTranslatorDefinitionVariable.Find(translate => (translate.name == value));
                nameIds = structNames.theIds;
                nameModule = structNames.theModule;
            }
            catch (Exception exc)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exc, null);
            }
        }

        /// <summary>
        /// Inverse of the method above: both theIds and theModule must match before the entry's
        /// name is returned.
        /// </summary>
        public void ConvertionTraductionStructureVariableToReference(string nameIds, string nameModule, out string value)
        {
            value = "";
            try
            {
                TranslatorManagerVariables.TranslatorDefinition structNames = new TranslatorManagerVariables.TranslatorDefinition();
                structNames = this.translatorManagerVariables.listTranslatorDefinitionVariable.Find(translate => (translate.theIds == nameIds && translate.theModule == nameModule));
                value = structNames.name;
            }
            catch (Exception exc)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exc, null);
            }
        }

        /// <summary>
        /// Same substring rules and order as the second stage of TranslateMechanical, without the
        /// exact-match stage. A reference equal to singlePush.name becomes "1P" here, where
        /// TranslateMechanical gives "Push1". There is no try/catch, so a null reference throws to
        /// the caller.
        /// </summary>
        public string TranslateReferenceToProductDatabaseReference(string reference)
        {
            if (reference.Contains(MainWindow.translatorManager.translatorManagerVariables.singlePush.name))
            {
                reference = (reference.Replace(MainWindow.translatorManager.translatorManagerVariables.singlePush.name, "1P"));
            }
            else
            {
                if (reference.Contains(MainWindow.translatorManager.translatorManagerVariables.doublePush.name))
                {
                    reference = (reference.Replace(MainWindow.translatorManager.translatorManagerVariables.doublePush.name, "2P"));
                }
                else
                {
                    if (reference.Contains(MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name))
                    {
                        reference = (reference.Replace(MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name, "1S"));
                    }
                    else
                    {
                        if (reference.Contains(MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name))
                        {
                            reference = (reference.Replace(MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name, "2S"));
                        }
                        else
                        {
                            if (reference.Contains(MainWindow.translatorManager.translatorManagerVariables.aSwitch))
                            {
                                reference = (reference.Replace(MainWindow.translatorManager.translatorManagerVariables.aSwitch, "6P"));
                            }
                            else
                            {
                                if (reference.Contains(MainWindow.translatorManager.translatorManagerVariables.aPush))
                                {
                                    reference = (reference.Replace(MainWindow.translatorManager.translatorManagerVariables.aPush, "3P"));
                                }
                            }

                        }
                    }

                }
            }
            // Returns the input unchanged when none of the six names occurs in it.
            return reference;
        }

    }
}
