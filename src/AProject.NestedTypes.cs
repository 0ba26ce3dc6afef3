/*
 * Declares the data shapes nested in AProject: peripherals with their inputs, outputs and
 * parameters, scenarios and their scenes, schedulers, thermostat settings, network settings and
 * per-object instance tables. Nearly all of them are mutable structs with public fields, so
 * assigning one copies its value fields while any List or array field still points at the same
 * collection. ParameterSetting is the one class and the only type that raises change
 * notifications, firing PropertyChanged whenever parameterValue is set. NB_INSTANCE_OBJECT holds
 * one List<bool> per object kind, which the instance allocator in AProject reads and writes, and
 * Instance.numInstance holds an index into those lists.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;

namespace Product_Configuration_Tool
{
	public partial class AProject
	{
		/// <summary>
		/// Mutable value type. Code that reads a Peripheral out of a List and changes a field edits
		/// a copy, so the change is lost unless the struct is stored back. Its List fields are
		/// shared between copies, so items added through a copy are seen by the original.
		/// </summary>
		public struct Peripheral
		{
			public int peripheralId;
			public int flowControllerId;
			public string id;
			public string info;
			public MediaType media;
			public string reference;
			public int unitOffest;
			public PeripheralUnit periphUnits;
			public TypeInOut InputOrOutput;
			public string version;
			public string nameIds; // Nécessaire pour les OBJECT_HOP_DP_FRAMES_SCS
			public string nameModule; // Nécessaire pour les OBJECT_HOP_DP_FRAMES_SCS
			public int indexPeripheral;
			public string ipAddress;
			public int parentIndex;
			public PeripheralType type;

			// thermo specifique---------------------------------------------------------------------------------------
			public Thermo infoThermo;

			/// <summary>
			/// The text form is just info, so a peripheral whose info was never set shows as null
			/// wherever ToString is used.
			/// </summary>
			public override string ToString()
			{
				return info;
			}

			// ---------------------------------------------------------------------------------------------------

			public List<ParameterSetting> listParameters;
			/// <summary>
			/// Each Instance here carries numInstance, the slot index that ReleaseInstance frees in
			/// the instance table chosen from the peripheral's reference.
			/// </summary>
			public List<Instance> listinput;
			public List<Output> listOutput;

			public List<Instance> listPositionInRc;
			public List<ObjectSCS> listObjectObi; // Créer en  run-time
			public string instanceBacnet;
		}

		/// <summary>
		/// A reference type, unlike its neighbours, so a setting held in several collections is one
		/// shared object, and a change reaches every holder and any binding listening to
		/// PropertyChanged.
		/// </summary>
		public class ParameterSetting : System.ComponentModel.INotifyPropertyChanged
		{
			/// <summary>
			/// Unlike parameterValue, changes to these two properties raise no PropertyChanged.
			/// </summary>
			public int peripheralId { get; set; }
			public int parameterIndex { get; set; }

			/// <summary>
			/// Backing field; writing it directly skips the notification.
			/// </summary>
			private string _parameterValue;

			public string parameterValue
			{
				get { return _parameterValue; }
				// Raises PropertyChanged on every assignment, including one that writes the same
				// value again, so listeners must tolerate repeated notifications.
				set
				{
					_parameterValue = value;
					this.RaisePropertyChanged(() => parameterValue);
				}
			}

			/// <summary>
			/// Null until a listener subscribes; RaisePropertyChanged checks for that before
			/// invoking it.
			/// </summary>
			public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Takes a lambda instead of a string, so the property name is read from the expression
			/// tree and follows the property if it is renamed.
			/// </summary>
			protected virtual void RaisePropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>> propertyExpression)
			{
				// The handler is copied to a local before the null test, so a subscriber removed
				// on another thread between the test and the call cannot leave a null delegate to
				// invoke.
				var handler = this.PropertyChanged;
				// The name is resolved before the subscriber check, so a malformed expression
				// throws even when nobody is listening.
				string propertyName = this.GetPropertyName(propertyExpression);
				if (handler != null)
				{
					handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
				}
			}

			/// <summary>
			/// Throws rather than returning a fallback name: a null expression gives
			/// ArgumentNullException, and anything other than a property access gives
			/// ArgumentException.
			/// </summary>
			protected string GetPropertyName<T>(System.Linq.Expressions.Expression<Func<T>> propertyExpression)
			{
				if (propertyExpression == null)
				{
					throw new ArgumentNullException("propertyExpression");
				}

				// Only a bare member access passes. For example, () => parameterValue yields a
				// MemberExpression whose member is the property, giving "parameterValue". A method
				// call or a constant has another body type and fails here.
				var body = propertyExpression.Body as System.Linq.Expressions.MemberExpression;
				if (body == null)
				{
					throw new ArgumentException("Invalid argument", "propertyExpression");
				}

				// A member access on a field is still a MemberExpression, so this second test is
				// what rejects fields.
				var property = body.Member as System.Reflection.PropertyInfo;
				if (property == null)
				{
					throw new ArgumentException("Argument is not a property", "propertyExpression");
				}

				return property.Name;
			}
		}

		// Structure sauvegarder dans la BDD Projet
		public struct DayMonth
		{
			public int dayMonthId;
			public bool isChecked;
			public bool IsDay;
			public int schedulerId;
		}

		public struct EventTriggerRelease
		{
			public string triggerEventName;
			public string triggerEventNameIds;
			public string triggerEventNameModule;
			public string triggerSelectedPosition;
			public string releaseEventName;
			public string releaseEventNameIds;
			public string releaseEventNameModule;
			public string releaseSelectedPosition;
		}

		public struct ExternalScenario
		{
			public int idExternalScenario;
			public bool isActive;
			public Instance instance;
			public string scenarioName1;
			public string scenarioName2;
			public string scenarioName3;
			public string scenarioName4;
			public string scenarioName5;
		}

		public struct InOutput
		{
			public string media;
			public string reference;
			public string name;
			public string id;
		}

		public struct InfoActuatorThermo
		{
			public int idActuator;
			public int nbDispo;
			public int nbOccuped;
			public int nbOccupedInit;
			public int nbDispoInit;
		}

		public struct InfoProject
		{
			public string nameProject;
			public string nameBuilding;
			public string nameFloor;
			public string nameSpace;
			public string nameFlowController;
		}

		public struct InputInstanceSelected
		{
			public string inputInstanceName;
			public int inputInstanceSelectedId;
			public int scenarioId;
		}

		public struct Instance
		{
			public string name;
			/// <summary>
			/// The slot index is kept as text. ReleaseListInstance and ReleaseAInstance convert it
			/// with Convert.ToInt32 and index the object's instance table with it, so it must be a
			/// decimal integer within that table's range.
			/// </summary>
			public string numInstance;
			public bool isOccupied; // Permet de dire si l'instance est utilisé ou non dans les Scénarios
			public bool isOccupiedShort;
			public bool isOccupiedLong;
			public bool isOccupiedRelease;
			public bool isOccupiedToggle1;
			public bool isOccupiedToggle2;
			public int instanceId;
			public int peripheralId;
			public bool IsInScenario;
		}

		public struct ModuleValueSupervision
		{
			public SupervisionStruct.ModuleSupervision modeName;
			public string value;
			public int supervisionId;
			public int flowControllerId;

			public EventTriggerRelease eventTriggerRelease; // Relatif aux Sensors
		}

		/// <summary>
		/// Holds one availability table per object kind: index i stands for instance i, and true
		/// means reserved. Every list is null in a default instance of this struct.
		/// GetInstancesObject builds each list from the products database, sizing it by that
		/// object's instance count.
		/// </summary>
		public struct NB_INSTANCE_OBJECT
		{
			public List<bool> LIST_NB_INSTANCE_OBJECT_AUX_INPUT;
			public List<bool> LIST_NB_INSTANCE_OBJECT_RELAY;
			public List<bool> LIST_NB_INSTANCE_OBJECT_ENERGY;
			public List<bool> LIST_NB_INSTANCE_OBJECT_CALIBRATION_ENERGY;
			public List<bool> LIST_NB_INSTANCE_OBJECT_LOGIC_GATE;
			public List<bool> LIST_NB_INSTANCE_OBJECT_COMPARATOR;
			public List<bool> LIST_NB_INSTANCE_OBJECT_INPUT_CENTRALIZATION_SCS;
			public List<bool> LIST_NB_INSTANCE_OBJECT_OUTPUT_ACTUATOR_SCS;
			public List<bool> LIST_NB_INSTANCE_OBJECT_OUTPUT_DIMMER_SCS;
			public List<bool> LIST_NB_INSTANCE_OBJECT_OUTPUT_SHUTTER_SCS;
			public List<bool> LIST_NB_INSTANCE_OBJECT_BINARY_INPUT;
			public List<bool> LIST_NB_INSTANCE_OBJECT_ANALOG_INPUT;
			public List<bool> LIST_NB_INSTANCE_OBJECT_BINARY_OUTPUT;
			public List<bool> LIST_NB_INSTANCE_OBJECT_DEVICE;
			public List<bool> LIST_NB_INSTANCE_OBJECT_CALIBRATION_RELAY;
			public List<bool> LIST_NB_INSTANCE_OBJECT_KEYCARD_SCS;
			public List<bool> LIST_NB_INSTANCE_OBJECT_INPUT_DETECTION_SCS;
			public List<bool> LIST_NB_INSTANCE_OBJECT_FSM;
			public List<bool> LIST_NB_INSTANCE_OBJECT_SPECIAL_SHUTTER;
			public List<bool> LIST_NB_INSTANCE_OBJECT_OUTPUT_DIMMER_DALI;
			public List<bool> LIST_NB_INSTANCE_OBJECT_THERMOSTAT;
			public List<bool> LIST_NB_INSTANCE_OBJECT_FAN;
			public List<bool> LIST_NB_INSTANCE_OBJECT_INPUT_TEMP_PROBE_SCS;
			public List<bool> LIST_NB_INSTANCE_OBJECT_ANALOG_OUTPUT;
			public List<bool> LIST_NB_INSTANCE_OBJECT_ROOT;
			public List<bool> LIST_NB_INSTANCE_OBJECT_SCHEDULER;
			public List<bool> LIST_NB_INSTANCE_OBJECT_ANALOG_VALUE;
			public List<bool> LIST_NB_INSTANCE_OBJECT_BINARY_VALUE;
			public List<bool> LIST_NB_INSTANCE_OBJECT_MULTISTATE_INPUT;
			public List<bool> LIST_NB_INSTANCE_OBJECT_MULTISTATE_OUTPUT;
			public List<bool> LIST_NB_INSTANCE_OBJECT_MULTISTATE_VALUE;
			public List<bool> LIST_NB_INSTANCE_OBJECT_INPUT_LUMINOSITY_SCS;
			public List<bool> LIST_NB_INSTANCE_OBJECT_DND_MUR_CDE_SCS;
			public List<bool> LIST_NB_INSTANCE_OBJECT_DND_MUR_IND_SCS;
			public List<bool> LIST_NB_INSTANCE_OBJECT_THERMOSTAT_INTERFACE_SCS;
		}

		public struct ObjectSCS
		{
			public string objectName;
			public List<Property> listeProperties;
			public bool isActif;
			public int peripheralId;
			public int objectSCSId;
		}

		/// <summary>
		/// Copies of an Output, such as the one embedded in ScenarioOutput, are independent values.
		/// Changing instance on one copy does not change the Output held in a peripheral's
		/// listOutput.
		/// </summary>
		public struct Output
		{
			public string number;
			public string name;
			public string choiceOfModeOfUse;
			public int indexPeripheral;
			public Instance instance;
			// De base on met l'instance a 0 et on changera cette propriété quand on envera le pre paramétrage de Bacnet
			public int outputId;
		}

		public struct PeripheralUnit
		{
			public int nbOfUnits;
			public int unitOffset;
		}

		public struct Pms
		{
			public int idPms;
			public bool isActive;
			public Instance instance;
		}

		public struct Property
		{
			public string name;
			public string value;
			public bool isUpdate;
			public int propertyId;
			public int objectObiId;
		}

		public struct Scenario
		{
			public string name;
			public int flowControllerId;
			public int indexPeripheral;

			public string ergonomics; // identifiants alpha-numériques du mode RESET
			public string selectedPosition; // M / P / T

			public string nameIdsErgonomics; // Nécessaire pour les OBJECT_HOP_DP_FRAMES_SCS
			public string nameModuleErgonomics; // Nécessaire pour les OBJECT_HOP_DP_FRAMES_SCS

			public List<InputInstanceSelected> selectedInputInstance;
			public List<ScenarioOutput> scenarioOutputs;
			public List<ScenarioScene> scenarioScenes;
			public int scenarioId;
		}

		public struct ScenarioOutput
		{
			public int scenarioId;
			public Output output;
		}

		// Structure sauvegarder dans la BDD Projet
		public struct ScenarioScene
		{
			public int indexPeripheral;
			public int indexOutputChoise;
			public string state;
			public Setting setting;
			public string numInstance;
			public int sceneId;
			public int scenarioId;

			public string nameIdsState; // Nécessaire pour les OBJECT_HOP_DP_FRAMES_SCS
			public string nameModuleState; // Nécessaire pour les OBJECT_HOP_DP_FRAMES_SCS
			public Guid UniqueId;
		}

		public struct Scheduler
		{
			public int schedulerId;
			public int flowControllerId;
			public string sceneName;
			public string hour;
			public string minutes;

			public List<DayMonth> listMonth;
			public List<DayMonth> listDay;

			public bool isActive;
			public Instance instance;
		}

		public struct Setting
		{
			public string priority;

			public string nameIdsPriority; // Nécessaire pour les OBJECT_HOP_DP_FRAMES_SCS
			public string nameModulePriority; // Nécessaire pour les OBJECT_HOP_DP_FRAMES_SCS

			public string trocValue;
			public string trocValueDim; // Si le module est un Dimmer DALI : Différent champ (différente valeur de troc)
		}

		public struct SystemManagement
		{
			public bool isStatic;
			public string ipAddress;
			public string ipMaskAddress;
			public string gateway;
			public string dnsServer;
			public int bacnetInstance;
			public bool isSntp;
			public bool isBacnetOpen;
			public string sntpServer;
			public int systemManagementId;
			public int flowControllerId;
		}

		// Structure des données relative au Thermostat-------------------------------------------------
		public struct Thermo
		{
			public int idThermo;
			public int idPeripheral;
			public string plantType; // radio button chaud ou froid
			public string heatingType; // soit NiNi ou IIII (choix utilisateur)
			public string coolingType; // soit NiNi ou IIII (choix utilisateur)
			public int z;         // on configure avec les temps idéaux(choix utilisateur)
			public int slaveNumber;

			public List<ThermoSetting> settingThermo;
			public List<ActuatorPumpSetting> listActuatorSetting;
			public List<ActuatorPumpSetting> listPumpSetting;
			public List<ThermoSlaveSetting> settingThermoSlave;
		}

		public struct ActuatorPumpSetting
		{
			public int idActuatorPumpSetting;
			public int idThermo;
			public int actuatorId;
			public string nameFunction;
			public int n;
			public ModeOfUse typeActuatorPump;
		}

		/// <summary>
		/// Has the same fields as ActuatorPumpSetting, except that the actuator is identified by
		/// actuatorName instead of the numeric actuatorId.
		/// </summary>
		public struct ActuatorPumpSettingTempForImport
		{
			public int idActuatorPumpSetting;
			public int idThermo;
			public string actuatorName;
			public string nameFunction;
			public int n;
			public ModeOfUse typeActuatorPump;
		}

		public struct ThermoSetting
		{
			public int idThermoSetting;
			public int idThermo;
			public int index;
			public string value;
		}

		// La sauvegarde de ce thermoSetting se fait dans la base de donnée scsProducts
		public struct ThermoSlaveSetting
		{
			public int idThermoSetting;
			public int idThermo;
			public int index;
			public string value;
		}

		// Structure utilisé pour l'import projet
		public struct ThermoTempForImport
		{
			public string thermoName;
			public List<ActuatorPumpSettingTempForImport> listTempActOrPumpSetting;
		}

		public struct Transfert
		{
			public bool connectionStatus;
			public bool fileTransfert;
			public bool reset;
			public bool scsConf;
			public bool test;
			public int transferId;
			public int flowControllerId;
		}

		public struct VitualKeycard
		{
			public int idVitualKeycard;
			public bool isActive;
			public int tempoWithoutPresence;
			public int tempoWithPresence;
			public List<int> listSensor;
			public List<int> listDoorContact;
			public Instance instance;
		}

		public struct param
		{
			public int indexParam;
			public string value;
			public int writeFlag;
		}

		public struct productSCS
		{
			public string productId;
			public string productObjetModel;
			public string productFirmwareVersion;
			public PeripheralUnit peripheralUnits;
			public int productFlag;
			public unit[] units;
			public string reference;
			public int resetKo; // 0 non resette et 1 = resette mais n'as pas redemarré
		}

		public struct unit
		{
			public string koNoConf; // voir N Ki et Ko NiNi
			public string KoToConf; // voir N Ki et Ko NiNi
			public int configuredUnit; // 1 = configurée
			public int AdressToConf;   // Adresse Ga_SCS
			public PeripheralUnit PeriphUnit;
			public string Adress; // Ga_SCS string
			public int NumberParameter;
			public param[] Params;
		}
	}
}
