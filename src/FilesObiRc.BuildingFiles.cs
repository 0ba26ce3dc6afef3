/*
 * Builds the list of product descriptions for the room's configuration export, after optionally
 * building the scheduler and clock objects. For each peripheral, active obi objects are first
 * passed to AddListObi. Field devices then become productSCS entries whose units get ko values,
 * addresses and parameters read from the product database through string-built SQL. Thermostat
 * actuators are assembled from the actuator and pump settings of the thermostats that reference
 * them. Other SCS devices get one unit per peripheral unit, with special layouts for four-output
 * shutter references, user interfaces, thermostat slaves and per-object-type parameter rules. The
 * shared fields reader, param and adressProbe carry state between steps, and any exception ends
 * the build with listProduct holding only the products added so far.
 */
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.ClassesRessouces.Tools;
using Product_Configuration_Tool.DataAccess;
using static Product_Configuration_Tool.ManagedError;
using Product_Configuration_Tool.Windows.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Product_Configuration_Tool
{
    public partial class FilesObiRc
    {
        /// <summary>
        /// Création de l'obi pour définir un produit RC
        /// </summary>
        public void BuildingFiles()
        {
            // Everything below runs inside one try block. A failure in any peripheral, query or
            // conversion stops the rest of the room and goes to the catch at the end, and the
            // product of the failing peripheral is not added, because products are added only
            // after they are complete.
            try
            {
                // listProduct is recreated on each call, so calling BuildingFiles twice does not
                // accumulate products. Before the peripheral loop, the scheduler objects are built
                // only when the room has exactly five schedulers, and the clock object only when a
                // time zone is set.
                listProduct = new List<productSCS>();

                // Set once a thermostat has at least one named actuator setting for the current
                // actuator. It is cleared again for each peripheral below, so a claim on one
                // actuator does not block the next one.
                bool IsFirstWindowVallance = false;

                // Setting programs
                if (MainWindow.listRoomController.room.schedulers.Count == 5)
                    BuildingObjectObiScheduler();

                // Setting clock
                if (MainWindow.listRoomController.room.TimeZone != null) // Auto
                    BuildingObjectObiClock();

                // Each peripheral contributes its obi objects and at most one product, in the
                // room's peripheral order. That order matters for the shared adressProbe counter
                // used by type 519 objects further down.
                foreach (var item in MainWindow.listRoomController.room.peripherals)
                {
                    // Default product for this peripheral. The thermostat-actuator and SCS
                    // branches replace it with a fresh instance before filling it. At the end it
                    // is dropped if its reference is null or empty.
                    productSCS product = new productSCS();

                    // Cleared per peripheral so the thermostat loop below starts with no
                    // thermostat having claimed this actuator.
                    IsFirstWindowVallance = false;

                    // Reference folders are grouping entries, not devices, so they produce no
                    // product.
                    if (item.type == PeripheralType.ReferenceFolder)
                        continue;

                    // Obi objects are registered for every non-mechanical peripheral that is not a
                    // reference folder, the room controller included, and only when marked active.
                    // This runs before, and apart from, the product building below.
                    if (item.media != MediaType.MECHANICAL)
                    {
                        foreach (var objectSCS in item.listObjectObi)
                        {
                            if (objectSCS.isActif)
                                AddListObi(objectSCS, objectSCS.objectName);
                        }
                    }

                    // Only field devices get product descriptions; the room controller itself and
                    // mechanical items do not.
                    if (item.media != MediaType.ROOMCONTROLLER && item.media != MediaType.MECHANICAL)
                    {
                        #region ROOMCONTROLLER

                        // The translated reference becomes the product's reference and feeds some
                        // lookups, while several queries below still filter on the raw
                        // item.reference; the two differ whenever the translation changes the
                        // text.
                        var reference = MainWindow.translatorManager.TranslateReferenceToProductDatabaseReference(item.reference);
                        // Thermostat actuators are built from the settings stored on the
                        // thermostats that point at them, not from their own obi objects. All
                        // other peripherals with SCS media go through the branch further down.
                        if (item.type == PeripheralType.ActuatorThermostat)
                        {
                            // The pump and actuator counts size the two staging arrays and the
                            // final units array, where actuator units take slots 0 to
                            // actuatorTotalNumber - 1 and pump units follow.
                            var pumpNumber = PumpNumber(item);
                            var actuatorTotalNumber = ActuatorTotalNumber(item);
                            var unitsPump = new unit[pumpNumber];
                            // This staging array is replaced by each processed thermostat's
                            // unitsActuatorPart, so its final length comes from the last
                            // thermostat that was not skipped.
                            var unitsActuator = new unit[actuatorTotalNumber];

                            // Every master and slave thermostat of the room is a candidate. They
                            // are visited in room order, and each may reference this actuator in
                            // its actuator settings or its pump settings.
                            List<Peripheral> thermostatsMasterAndSlave = MainWindow.listRoomController.room.peripherals.FindAll(
                                periph => periph.type.IsThermostatSlaveOrMaster());
                            ActuatorPumpSetting actuatorPumpSetting = new ActuatorPumpSetting();
                            foreach (var periph in thermostatsMasterAndSlave)
                            {
                                // Once a thermostat has claimed this actuator with a named
                                // setting, later thermostats are skipped, so only the first match
                                // builds the units.
                                if (IsFirstWindowVallance == true)
                                    continue;

                                // The first actuator setting whose actuatorId equals this
                                // peripheral's id is taken. Together with the pump fallback below,
                                // it decides whether units are built at all or only the device
                                // model is read.
                                actuatorPumpSetting = periph.infoThermo.listActuatorSetting.Find(
                                    actuatorSetting => actuatorSetting.actuatorId == item.peripheralId);

                                // A zero id means no actuator setting matched, so the pump
                                // settings are searched for this peripheral instead.
                                if (actuatorPumpSetting.actuatorId == 0)
                                    actuatorPumpSetting = periph.infoThermo.listPumpSetting.Find(
                                        pumpSetting => pumpSetting.actuatorId == item.peripheralId);

                                #region thermo actuator
                                // A new product is started for each visited thermostat, so when
                                // several thermostats are processed, the product kept after the
                                // loop is the one from the last of them.
                                product = new productSCS();
                                product.productFirmwareVersion = "";
                                product.productFlag = 0;
                                product.reference = reference;

                                // A non-empty id is prefixed with 0x. An empty id gives the
                                // literal text 0x0000, since the x2 format has no effect on that
                                // string argument.
                                if (!item.id.Equals(""))
                                    product.productId = "0x" + string.Format("{0:x2}", item.id);
                                else
                                    product.productId = string.Format("{0:x2}", "0x0000");

                                // These starting values are set for every visited thermostat.
                                // nbOfUnits is overwritten just below by the sum of named actuator
                                // and pump settings, while unitOffset 0 and resetKo 1 are kept.
                                product.peripheralUnits.nbOfUnits = 1;
                                product.peripheralUnits.unitOffset = 0;
                                product.resetKo = 1;

                                // Only entries with a non-empty nameFunction are counted, so this
                                // count and the actuator loop below skip placeholder settings;
                                // each count sets how many units that list adds to this product.
                                int nbActuatorSetting = periph.infoThermo.listActuatorSetting.FindAll(actSet =>
                                    actSet.nameFunction != "" && actSet.actuatorId == item.peripheralId).Count;

                                int nbPumpSetting = periph.infoThermo.listPumpSetting.FindAll(pumpSet =>
                                    pumpSet.nameFunction != "" && pumpSet.actuatorId == item.peripheralId).Count;

                                // Only named actuator settings set the skip flag. A thermostat
                                // that references this actuator only through pump settings does
                                // not stop later thermostats from being processed and overwriting
                                // the result.
                                if (nbActuatorSetting > 0)
                                {
                                    IsFirstWindowVallance = true;
                                }

                                // Example: two named actuator settings and one named pump setting
                                // give 3 peripheral units for the product.
                                product.peripheralUnits.nbOfUnits = nbActuatorSetting + nbPumpSetting;


                                // One slot per named actuator setting, filled by index i in the
                                // loop below. A slot whose query returns no row keeps its default
                                // value.
                                unit[] unitsActuatorPart = new unit[nbActuatorSetting];

                                // Running unit number shared by the actuator loop and then the
                                // pump loop. It starts at 0, which the pump loop reads as nothing
                                // numbered yet.
                                int unitsCount = 0;

                                // Units are built only when an actuator or pump setting of this
                                // thermostat matched the peripheral; otherwise only the device
                                // model is read.
                                if (actuatorPumpSetting.actuatorId != 0)
                                {
                                    // Filled per setting by the window's lookups. The abbreviation
                                    // selects the ko row by its description, and nbUnit is how far
                                    // the running unit number moves on after that setting.
                                    string functionAbreviation = "";
                                    int nbUnit = -1;

                                    // The settings window is created only for its two lookup
                                    // methods, and one instance serves every setting of this
                                    // thermostat.
                                    var window = new WD_SettingThermostat();
                                    // Loops over the named actuator settings by position. The
                                    // heating, cooling or mixed branch decides whether heatingType
                                    // or coolingType drives both lookups for setting i.
                                    for (int i = 0; i < nbActuatorSetting; i++)
                                    {
                                        // A plant type equal to the translated heating name uses
                                        // heatingType for every setting, and one equal to the
                                        // cooling name uses coolingType. Any other plant type is
                                        // handled as mixed, setting by setting.
                                        if (periph.infoThermo.plantType == MainWindow.translatorManager.translatorManagerVariables.heating.name)
                                        {
                                            window.TranslateErgoThermo(periph.infoThermo.heatingType, out functionAbreviation);
                                            window.GetNbUniteByType(periph.infoThermo.heatingType, out nbUnit);
                                        }
                                        else if (periph.infoThermo.plantType == MainWindow.translatorManager.translatorManagerVariables.cooling.name)
                                        {
                                            window.TranslateErgoThermo(periph.infoThermo.coolingType, out functionAbreviation);
                                            window.GetNbUniteByType(periph.infoThermo.coolingType, out nbUnit);
                                        }
                                        else
                                        {
                                            // In a mixed plant each actuator setting picks its own
                                            // mode; this re-filters with the same predicate as
                                            // nbActuatorSetting, so index i lines up with the i-th
                                            // named setting for this actuator.
                                            if (periph.infoThermo.listActuatorSetting.FindAll(actSet =>
                                                actSet.nameFunction != "" && actSet.actuatorId == item.peripheralId)[i].nameFunction == MainWindow.translatorManager.translatorManagerVariables.cooling.name)
                                            {
                                                window.TranslateErgoThermo(periph.infoThermo.coolingType, out functionAbreviation);
                                                window.GetNbUniteByType(periph.infoThermo.coolingType, out nbUnit);
                                            }
                                            else
                                            {
                                                window.TranslateErgoThermo(periph.infoThermo.heatingType, out functionAbreviation);
                                                window.GetNbUniteByType(periph.infoThermo.heatingType, out nbUnit);
                                            }
                                        }

                                        // A fresh unit for each setting. All its fields come from
                                        // the query rows, so a setting with no matching row leaves
                                        // its slot at the default.
                                        unit unitPart = new unit();

                                        // Finds the ko rows for the raw reference whose ko
                                        // description equals the function abbreviation. The LEFT
                                        // JOINs keep the reference row, but the equality filter on
                                        // k.description drops rows without a ko, so an unknown
                                        // abbreviation returns nothing. reader is a shared field,
                                        // replaced by each query.
                                        reader = MainWindow.bddProducts.Command("SELECT r.reference_Id, reference_description, ps.product_scs_DeviceModel, ps.product_scs_NbUnit, " +
                                            "knc.ko_no_config_Value, k.ko_Value, k.ko_Id FROM reference as r " +
                                            " LEFT JOIN product_scs as ps ON ps.product_scs_Id= r.product_scs_Id" +
                                            " LEFT JOIN objet_has_reference as rhk ON rhk.reference_Id= r.reference_Id" +
                                            " LEFT JOIN ko_no_config as knc ON knc.ko_no_config_Id = r.ko_no_config_Id" +
                                            " LEFT JOIN ko as k ON k.ko_Id = rhk.ko_Id" +
                                            " WHERE reference_Ref = '" + EscapeSqlText(item.reference) + "' AND k.description='" + EscapeSqlText(functionAbreviation) + "'");

                                        if (reader.HasRows)
                                        {
                                            // With several matching rows the unit is rebuilt from
                                            // each in turn and stored at the same index, so the
                                            // last row wins. The product's device model is also
                                            // taken from the last row read.
                                            while (reader.Read())
                                            {
                                                product.productObjetModel = reader["product_scs_DeviceModel"].ToString();

                                                // Actuator units always have an address to configure
                                                // and start as not configured. koNoConf and KoToConf
                                                // are copied from the row as text.
                                                unitPart.AdressToConf = 1;
                                                unitPart.configuredUnit = 0;
                                                unitPart.koNoConf = reader["ko_no_config_Value"].ToString();
                                                unitPart.KoToConf = reader["ko_Value"].ToString();
                                                // The first setting always starts at unit 1,
                                                // whatever its type. Later settings start where the
                                                // units of the previous setting ended.
                                                if (i == 0)
                                                {
                                                    unitPart.PeriphUnit.nbOfUnits = i + 1;
                                                    unitPart.PeriphUnit.unitOffset = item.unitOffest;
                                                    // unitsCount carries the running unit number: the
                                                    // next setting starts after this one's nbUnit units.
                                                    // Example: first setting at unit 1 with nbUnit 2
                                                    // gives unitsCount 3, so the second setting gets
                                                    // nbOfUnits 3.
                                                    unitsCount = unitPart.PeriphUnit.nbOfUnits + nbUnit;
                                                }
                                                else
                                                {
                                                    // Continuing the example above with a second nbUnit
                                                    // of 1: the second setting is numbered 3 and moves
                                                    // the counter to 4, so a third setting would start
                                                    // at unit 4.
                                                    unitPart.PeriphUnit.nbOfUnits = unitsCount;
                                                    unitsCount = unitPart.PeriphUnit.nbOfUnits + nbUnit;
                                                    unitPart.PeriphUnit.unitOffset = item.unitOffest;
                                                }

                                                string ad = "";
                                                // calculActuatorPump gives an address index from the
                                                // setting list, the matched setting and the position
                                                // i. CalculAddressActuatorThermostat combines it
                                                // with the thermostat's z value into decimal text in
                                                // ad.
                                                var addressId = calculActuatorPump(periph.infoThermo.listActuatorSetting, actuatorPumpSetting, i);
                                                CalculAddressActuatorThermostat(addressId, periph.infoThermo.z, out ad);
                                                // The decimal text is parsed and rewritten as
                                                // uppercase hexadecimal with a 0x prefix. Example:
                                                // ad of 300 gives 0x12C. Text that is not an integer
                                                // makes Convert.ToInt32 throw, which ends the whole
                                                // build.
                                                unitPart.Adress = "0x" + string.Format("{0:X}", Convert.ToInt32(ad));

                                                // reader2 lists the parameter rows linked to the
                                                // row's ko id, and reader3 counts them. The count
                                                // sizes the parameter array, and the rows fill it in
                                                // read order.
                                                var reader2 = MainWindow.bddProducts.Command("SELECT p.* FROM objetOrKo_has_parametre as ohp LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id" +
                                                        " WHERE ko_Id = " + reader["ko_Id"].ToString());

                                                var reader3 = MainWindow.bddProducts.Command("SELECT COUNT(objet_has_parametre_Id) as NbParam FROM objetOrKo_has_parametre as ohp LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id" +
                                                    " WHERE ko_Id = " + reader["ko_Id"].ToString());

                                                // Parameters are read only when the ko has linked
                                                // rows. Otherwise the unit gets an empty array and a
                                                // count of zero.
                                                if (reader2.HasRows)
                                                {
                                                    reader3.Read();
                                                    unitPart.NumberParameter = Convert.ToInt32(reader3["NbParam"]);
                                                    var listParameter = new param[Convert.ToInt32(reader3["NbParam"])];
                                                    int a = 0;
                                                    while (reader2.Read())
                                                    {
                                                        // Each database parameter of an actuator unit is
                                                        // written with writeFlag 1 and its stored default;
                                                        // no user setting is read on this path. The shared
                                                        // param field is filled for each row and then stored
                                                        // at position a.
                                                        param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);
                                                        param.writeFlag = 1;
                                                        param.value = reader2["parametre_SetValue"].ToString();
                                                        listParameter[a] = param;
                                                        a++;
                                                        unitPart.Params = listParameter;
                                                    }
                                                }
                                                else
                                                {
                                                    unitPart.NumberParameter = 0;
                                                    unitPart.Params = new param[] { };
                                                }

                                                // Setting parameters changed for actuator F430/R3 V1.0
                                                if (item.reference == "F430R3V10" &&
                                                    unitPart.koNoConf == "504" &&
                                                    unitPart.KoToConf == "140")
                                                {
                                                    // Retrieve the thermostat related to this actuator.
                                                    int peripheralId = DataAccessTool.GetRelatedThermoIdForActuatorF430R3V10(item.peripheralId);

                                                    // Only a related thermostat id other than -1 leads
                                                    // on; otherwise no extra parameter is added to this
                                                    // unit.
                                                    if (peripheralId != -1)
                                                    {
                                                        // The output number passed to the lookup is 1000
                                                        // times this actuator's peripheral id. Example:
                                                        // peripheral id 7 asks for output 7000 on the
                                                        // related thermostat.
                                                        int outputNumber = 1000 * item.peripheralId;

                                                        int outputUsed = DataAccessTool.GetValueForNumberOutputUsedForActuatorF430R3V10(peripheralId, outputNumber);

                                                        // A used-output value other than -1 is appended as
                                                        // parameter index 0 with writeFlag 1, after whatever
                                                        // parameters the database gave.
                                                        if (outputUsed != -1)
                                                        {
                                                            param parameterOutputToRelated = new param();
                                                            parameterOutputToRelated.indexParam = 0;
                                                            parameterOutputToRelated.value = outputUsed.ToString();
                                                            parameterOutputToRelated.writeFlag = 1;

                                                            // The array is grown by one through a copy into a
                                                            // new array. With three existing parameters the new
                                                            // one lands at index 3, and NumberParameter goes to
                                                            // 4 to match.
                                                            int nb = unitPart.Params.Length + 1;
                                                            param[] listParameters = new param[nb];

                                                            unitPart.Params.CopyTo(listParameters, 0);
                                                            unitPart.Params = listParameters;
                                                            unitPart.Params[nb - 1] = parameterOutputToRelated;

                                                            unitPart.NumberParameter++;
                                                        }
                                                    }
                                                }

                                                // The unit is stored by setting position, so
                                                // unitsActuatorPart keeps the same order as the
                                                // named settings.
                                                unitsActuatorPart[i] = unitPart;
                                            }
                                        }
                                    }

                                    // Pump units are built once per named pump setting, after all
                                    // actuator units, from the ko whose description is the thermo
                                    // pump actuator for this raw reference.
                                    for (int i = 0; i < nbPumpSetting; i++)
                                    {
                                        unit unitPump = new unit();

                                        reader = MainWindow.bddProducts.Command("SELECT r.reference_Id, reference_description, ps.product_scs_DeviceModel, ps.product_scs_NbUnit, " +
                                            "knc.ko_no_config_Value, k.ko_Value, k.ko_Id FROM reference as r " +
                                            " LEFT JOIN product_scs as ps ON ps.product_scs_Id= r.product_scs_Id" +
                                            " LEFT JOIN objet_has_reference as rhk ON rhk.reference_Id= r.reference_Id" +
                                            " LEFT JOIN ko_no_config as knc ON knc.ko_no_config_Id = r.ko_no_config_Id" +
                                            " LEFT JOIN ko as k ON k.ko_Id = rhk.ko_Id" +
                                            " WHERE reference_Ref = '" + EscapeSqlText(item.reference) + "' AND k.description='Thermo pump actuator'");

                                        if (reader.HasRows)
                                        {
                                            // As for actuators, several matching rows rebuild the
                                            // same pump unit and the last row read is the one
                                            // kept, together with the device model it carries.
                                            while (reader.Read())
                                            {
                                                product.productObjetModel = reader["product_scs_DeviceModel"].ToString();

                                                unitPump.AdressToConf = 1;
                                                unitPump.configuredUnit = 0;
                                                unitPump.koNoConf = reader["ko_no_config_Value"].ToString();
                                                unitPump.KoToConf = reader["ko_Value"].ToString();
                                                // Pumps continue the numbering left by the actuator
                                                // loop; with no actuator settings the first pump
                                                // starts at unit 1. Each pump then advances the
                                                // counter by exactly one.
                                                if (unitsCount == 0)
                                                {
                                                    unitPump.PeriphUnit.nbOfUnits = 1;
                                                    unitPump.PeriphUnit.unitOffset = item.unitOffest;
                                                    unitsCount = 1;
                                                }
                                                else
                                                {
                                                    unitPump.PeriphUnit.nbOfUnits = unitsCount;
                                                    unitPump.PeriphUnit.unitOffset = item.unitOffest;
                                                }
                                                // Example: if the actuator settings left unitsCount
                                                // at 4, the first pump is unit 4 and the second unit
                                                // 5. With no actuator settings they are units 1 and
                                                // 2.
                                                unitsCount++;


                                                string ad = "";
                                                // Pump addresses come from the pump setting list and
                                                // are combined with 0 instead of the thermostat's z
                                                // value, then written as 0x-prefixed hex like
                                                // actuator addresses.
                                                var address = calculActuatorPump(periph.infoThermo.listPumpSetting, actuatorPumpSetting, i);
                                                CalculAddressActuatorThermostat(address, 0, out ad);
                                                unitPump.Adress = "0x" + string.Format("{0:X}", Convert.ToInt32(ad));

                                                var reader2 = MainWindow.bddProducts.Command("SELECT p.* FROM objetOrKo_has_parametre as ohp LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id" +
                                                        " WHERE ko_Id = " + reader["ko_Id"].ToString());

                                                var reader3 = MainWindow.bddProducts.Command("SELECT COUNT(objet_has_parametre_Id) as NbParam FROM objetOrKo_has_parametre as ohp LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id" +
                                                    " WHERE ko_Id = " + reader["ko_Id"].ToString());

                                                // Pump parameters follow the same rules as actuator
                                                // parameters: every database row is written with
                                                // writeFlag 1 and its stored default, or an empty
                                                // array when the ko has none.
                                                if (reader2.HasRows)
                                                {
                                                    reader3.Read();
                                                    unitPump.NumberParameter = Convert.ToInt32(reader3["NbParam"]);
                                                    var listParameter = new param[Convert.ToInt32(reader3["NbParam"])];
                                                    int a = 0;
                                                    while (reader2.Read())
                                                    {
                                                        param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);
                                                        param.writeFlag = 1;
                                                        param.value = reader2["parametre_SetValue"].ToString();
                                                        listParameter[a] = param;
                                                        a++;
                                                        unitPump.Params = listParameter;
                                                    }
                                                }
                                                else
                                                {
                                                    unitPump.NumberParameter = 0;
                                                    unitPump.Params = new param[] { };
                                                }

                                                // Stored by pump position. unitsPump lives outside
                                                // the thermostat loop, so a thermostat processed
                                                // later overwrites the same indexes.
                                                unitsPump[i] = unitPump;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Without a matching setting only the device model is looked
                                    // up, here by the translated reference, and no units are added
                                    // by this thermostat.
                                    reader = MainWindow.bddProducts.Command("SELECT ps.product_scs_DeviceModel FROM reference as r " +
                                                " LEFT JOIN product_scs as ps ON ps.product_scs_Id= r.product_scs_Id" +
                                                " WHERE reference_Ref = '" + EscapeSqlText(reference) + "'");

                                    if (reader.HasRows)
                                    {
                                        while (reader.Read())
                                        {
                                            product.productObjetModel = reader["product_scs_DeviceModel"].ToString();
                                        }
                                    }
                                }
                                // Each processed thermostat replaces the actuator staging array,
                                // even with an empty one when it has no named actuator settings.
                                unitsActuator = unitsActuatorPart;

                                #endregion

                            }

                            // Actuator units come first, then pump units; the product's unit array
                            // has exactly pumpNumber + actuatorTotalNumber slots.
                            product.units = new unit[pumpNumber + actuatorTotalNumber];

                            // Reads indexes 0 to actuatorTotalNumber - 1 of the staging array, so
                            // it must hold at least that many entries, or the indexer throws and
                            // the build stops in the catch.
                            for (int i = 0; i < actuatorTotalNumber; i++)
                            {
                                product.units[i] = unitsActuator[i];
                            }

                            for (int i = actuatorTotalNumber; i < pumpNumber + actuatorTotalNumber; i++)
                            {
                                // Pump units are shifted by actuatorTotalNumber. Example: with 2
                                // actuators and 1 pump, unitsPump[0] lands in slot 2.
                                product.units[i] = unitsPump[i - actuatorTotalNumber];
                            }
                        }
                        #region F411/4 Shutter / 003844 Shutter / F411/2 Shutter / 003842 Shutter / Others
                        else if (item.media == MediaType.SCS)
                        {
                            // Every SCS peripheral other than a thermostat actuator starts from a
                            // fresh product. The id rules are the same as for thermostat
                            // actuators.
                            product = new productSCS();
                            product.productFirmwareVersion = "";
                            product.productFlag = 0;
                            // Suffixes such as 1P or 2P are stripped from the translated reference
                            // before it is exported.
                            product.reference = reference.Replace("1P", "").Replace("2P", "").Replace("1S", "").Replace("2S", "").Replace("6P", "").Replace("3P", ""); // The reference retrieved from xml (1P,2P) needs to be removed (to make it work)

                            if (!item.id.Equals(""))
                                product.productId = "0x" + string.Format("{0:x2}", item.id);
                            else
                                product.productId = string.Format("{0:x2}", "0x0000");

                            // The two-shutter and shutter-plus-actuator layouts read outputs 0 and
                            // 2, so these references are expected to have at least three outputs.
                            if ((item.reference == "F411/4 Shutter" || item.reference == "003844 Shutter" || item.reference == "003844" || item.reference == "F411/4")
                                && item.listOutput[0].choiceOfModeOfUse == "Shutter" && item.listOutput[2].choiceOfModeOfUse == "Shutter")
                            {
                                // For the four-output references, shutters on outputs 0 and 2 give
                                // 2 units, while a shutter on output 0 with an actuator on output
                                // 2 gives 3, matching units 0, 1 and 2 built in the loop below.
                                product.peripheralUnits.nbOfUnits = 2;
                            }
                            else if ((item.reference == "003844" || item.reference == "F411/4" || item.reference == "003844 Shutter" || item.reference == "F411/4 Shutter")
                                && item.listOutput[0].choiceOfModeOfUse == "Shutter" && item.listOutput[2].choiceOfModeOfUse == "Actuator")
                            {
                                product.peripheralUnits.nbOfUnits = 3;
                            }
                            else if ((item.reference == "003842 Shutter" || item.reference == "F411/2 Shutter"
                                || item.reference == "003842" || item.reference == "F411/2" || item.reference == "F411U2" || item.reference == "003848"
                                || item.reference == "F411/1N" || item.reference == "F411U1" || item.reference == "003847")
                                && item.listOutput[0].choiceOfModeOfUse == "Shutter")
                            {
                                // Single-shutter references with a shutter on output 0 get one
                                // unit. Any other reference or mode keeps the peripheral's own
                                // periphUnits, offset included.
                                product.peripheralUnits.nbOfUnits = 1;
                            }
                            else
                            {
                                product.peripheralUnits = item.periphUnits;
                            }

                            // resetKo is 1 for the listed shutter and actuator references whatever
                            // their output modes, and for master and slave thermostats. Every
                            // other peripheral gets 0.
                            if (item.reference == "003842 Shutter" || item.reference == "F411/2 Shutter"
                                || item.reference == "003842" || item.reference == "F411/2" || item.reference == "F411U2" || item.reference == "003848"
                                || item.reference == "003844" || item.reference == "F411/1N" || item.reference == "F411U1" || item.reference == "003847"
                                || item.reference == "F411/4" || item.reference == "F411/4 Shutter" || item.reference == "003844 Shutter"
                                || item.type.IsThermostatSlaveOrMaster())
                                product.resetKo = 1; // to determine if there is only one ThermostatProperties
                            else
                                product.resetKo = 0;

                            // numberOfUnits drives both the unit loop and the size of the units
                            // array. It follows product.peripheralUnits except in the 003553 case
                            // below.
                            int numberOfUnits = product.peripheralUnits.nbOfUnits;
                            // for RA2 A10 TC reference 003553-0-... - this peripherique is made out of different functions (more than one peripheral unit)
                            if ((item.listinput.Count == 1) && item.reference.Contains("003553"))
                            {
                                // A 003553 peripheral with a single input is forced to one unit,
                                // whatever periphUnits says.
                                numberOfUnits = 1;
                                product.peripheralUnits.nbOfUnits = 1;
                            }

                            // One slot per unit, filled by index. A unit whose query returns
                            // nothing keeps its default, unless the fallback at the end of the
                            // general branch stores it.
                            var units = new unit[numberOfUnits];


                            for (int i = 0; i < numberOfUnits; i++)
                            {
                                // reader is cleared so that the null check after the object
                                // lookups sees no result when no query ran for this unit. The
                                // per-unit address and parameter counters also restart here.
                                reader = null;
                                int paramsCount = 0;
                                int countAdr = 0;
                                int adr = 0;
                                unit unit = new unit();
                                List<Property> listProperties;

                                // A unit is built in one of three ways: references containing GUI
                                // use a fixed user interface ko, thermostat slaves a fixed slave
                                // ko, and every other peripheral looks up the object matching the
                                // unit's obi object.
                                if (item.reference.Contains("GUI")) // interface utilisateur
                                {
                                    #region interface utilisateur
                                    // The ko id from DataAccessTool is inserted as a number, and
                                    // its ko_no_config values are joined through
                                    // ko_has_ko_no_config. A ko with several linked entries yields
                                    // several rows, and the last one read decides the unit.
                                    var cmd = string.Format(
                                        "SELECT knc.ko_no_config_Value, k.ko_Value, k.ko_Id FROM ko as k " +
                                            "LEFT JOIN ko_has_ko_no_config as khknc ON khknc.ko_Id = k.ko_id " +
                                            "LEFT JOIN ko_no_config as knc ON knc.ko_no_config_id = khknc.ko_no_config_Id " +
                                            "WHERE k.ko_id={0}", DataAccessTool.GetKoIdForKoObjectUserInterface());

                                    reader = MainWindow.bddProducts.Command(cmd);

                                    if (reader != null && reader.HasRows)
                                    {
                                        while (reader.Read())
                                        {
                                            // User interface units have address 0 and nothing to
                                            // configure for the address. A unit used in a scenario
                                            // gets configuredUnit 0, any other unit 1.
                                            unit.Adress = "0";
                                            unit.AdressToConf = 0;
                                            unit.configuredUnit = UnitIsUsedInScenario(item, i) ? 0 : 1;
                                            unit.koNoConf = reader["ko_no_config_Value"].ToString();
                                            unit.KoToConf = reader["ko_Value"].ToString();
                                            // The offset is taken from periphUnits here, whereas
                                            // the other branches use item.unitOffest, and each
                                            // user interface unit counts as one unit.
                                            unit.PeriphUnit.unitOffset = item.periphUnits.unitOffset;
                                            unit.PeriphUnit.nbOfUnits = 1;

                                            var cmd2 = "SELECT p.* FROM objetOrKo_has_parametre as ohp " +
                                                "LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id" +
                                                " WHERE ko_Id = " + reader["ko_Id"].ToString();

                                            var reader2 = MainWindow.bddProducts.Command(cmd2);

                                            var cmd3 = "SELECT COUNT(objet_has_parametre_Id) as NbParam FROM objetOrKo_has_parametre as ohp" +
                                                " LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id" +
                                                " WHERE ko_Id = " + reader["ko_Id"].ToString();

                                            var reader3 = MainWindow.bddProducts.Command(cmd3);

                                            // Parameters are gathered in a list rather than an
                                            // array sized from the count, because the mapping
                                            // check below can drop rows.
                                            if (reader2.HasRows)
                                            {
                                                List<param> listParameters = new List<param>();
                                                var mp = new ReferenceProductMappingToParameters();

                                                while (reader2.Read())
                                                {
                                                    // The mapping is checked on the parameter's database
                                                    // id, while the exported index is parametre_Index. A
                                                    // parameter not mapped for this reference is left
                                                    // out entirely.
                                                    int parameterIndex = Convert.ToInt32(reader2["parametre_id"]);

                                                    if (!mp.IdExistForProductReference(parameterIndex, item.reference))
                                                        continue;

                                                    param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);

                                                    // The user's setting for this peripheral and index
                                                    // takes priority over the database default. An empty
                                                    // result is exported with writeFlag 0 and empty
                                                    // text.
                                                    string value = GetUserSettingValueOrDefaultValueForPeripheral(
                                                        item.peripheralId,
                                                        param.indexParam,
                                                        (string)reader2["parametre_SetValue"]);

                                                    if (string.IsNullOrEmpty(value))
                                                    {
                                                        param.writeFlag = 0;
                                                        param.value = "";
                                                    }
                                                    else
                                                    {
                                                        // Parameters with an index above 240 are exported
                                                        // with writeFlag 0, so their value is sent without
                                                        // being flagged for writing.
                                                        param.writeFlag = param.indexParam > 240 ? 0 : 1;
                                                        param.value = value;
                                                    }
                                                    listParameters.Add(param);
                                                }

                                                // NumberParameter is the count after filtering, so
                                                // it can be lower than the number of database rows
                                                // for the ko.
                                                unit.NumberParameter = listParameters.Count;
                                                param[] listParameterArray = new param[listParameters.Count];
                                                listParameterArray = listParameters.ToArray();
                                                unit.Params = listParameterArray;
                                            }

                                            units[i] = unit;
                                        }
                                    }
                                    #endregion
                                }
                                else if (item.type.IsThermostatSlave())
                                {
                                    // Slave thermostats get device model 6, set before the query
                                    // and whatever it returns.
                                    product.productObjetModel = "6";

                                    var cmd = string.Format("SELECT knc.ko_no_config_Value, k.ko_Value, k.ko_Id FROM ko as k " +
                                        "LEFT JOIN ko_has_ko_no_config as khknc ON khknc.ko_Id = k.ko_id " +
                                        "LEFT JOIN ko_no_config as knc ON knc.ko_no_config_id = khknc.ko_no_config_Id " +
                                        "WHERE k.ko_id={0}", DataAccessTool.GetKoIdForKoObjectThermostatSlave());

                                    reader = MainWindow.bddProducts.Command(cmd);

                                    if (reader != null && reader.HasRows)
                                    {
                                        while (reader.Read())
                                        {
                                            // The address is read from the properties of the first
                                            // obi object whose name contains
                                            // PROP_SCS_THERMOSTAT_INT_ADDRESS. If several match,
                                            // the last wins; the value must be numeric text or the
                                            // conversion throws.
                                            foreach (var prop in item.listObjectObi[0].listeProperties)
                                            {
                                                if (prop.name.Contains("PROP_SCS_THERMOSTAT_INT_ADDRESS"))
                                                {
                                                    countAdr = Convert.ToInt32(prop.value);
                                                    unit.Adress = prop.value;
                                                }
                                            }

                                            // Slave units always have an address to configure and
                                            // use the peripheral's unitOffest, one unit each.
                                            unit.AdressToConf = 1;
                                            unit.configuredUnit = UnitIsUsedInScenario(item, i) ? 0 : 1;
                                            unit.koNoConf = reader["ko_no_config_Value"].ToString();
                                            unit.KoToConf = reader["ko_Value"].ToString();
                                            unit.PeriphUnit.unitOffset = item.unitOffest;
                                            unit.PeriphUnit.nbOfUnits = 1;

                                            List<param> listParameters = new List<param>();
                                            // Slave parameters come from the thermostat's own
                                            // settingThermoSlave entries, not from the database.
                                            // Each is written with writeFlag 1 in list order.
                                            foreach (var setting in item.infoThermo.settingThermoSlave)
                                            {
                                                param.indexParam = Convert.ToInt32(setting.index);
                                                param.writeFlag = 1;
                                                param.value = setting.value;
                                                listParameters.Add(param);
                                            }

                                            unit.NumberParameter = listParameters.Count;
                                            param[] listParameterArray = new param[listParameters.Count];
                                            listParameterArray = listParameters.ToArray();
                                            unit.Params = listParameterArray;

                                            units[i] = unit;
                                        }
                                    }
                                }
                                else
                                {
                                    // On four-output devices, unit 1 (and unit 2 in the mixed
                                    // layout) take their properties and object name from obi
                                    // objects 2 and 3, not from index i.
                                    if ((item.reference == "003844" || item.reference == "F411/4" || item.reference == "003844 Shutter" || item.reference == "F411/4 Shutter") // 2 volets et un actuator
                                        && item.listOutput[0].choiceOfModeOfUse == "Shutter" && item.listOutput[2].choiceOfModeOfUse == "Shutter" && i == 1)
                                    {
                                        listProperties = item.listObjectObi[2].listeProperties;

                                        // The object is matched by reference and by name
                                        // substring: LIKE with % on both sides, so any objet_Nom
                                        // containing the obi object's name qualifies. These
                                        // four-output layouts filter on the raw item.reference.
                                        reader = MainWindow.bddProducts.Command("SELECT o.objet_Id, o.objet_TypeId, o.objet_Nom, o.objet_NbInstance, r.reference_Id, " +
                                        "reference_description, ps.product_scs_DeviceModel, ps.product_scs_NbUnit, knc.ko_no_config_Value, k.ko_Value, k.ko_Id " +
                                        "FROM reference as r " +
                                        " LEFT JOIN product_scs as ps ON ps.product_scs_Id= r.product_scs_Id " +
                                        "LEFT JOIN objet_has_reference as ohr ON ohr.reference_Id= r.reference_Id " +
                                        "LEFT JOIN objet as o ON ohr.object_Id = o.objet_Id " +
                                        " LEFT JOIN ko_no_config as knc ON knc.ko_no_config_Id = r.ko_no_config_Id" +
                                        " LEFT JOIN ko as k ON k.ko_Id = ohr.ko_Id WHERE reference_Ref = '" + EscapeSqlText(item.reference) + "'" +
                                        " AND objet_Nom LIKE '%" + EscapeSqlText(item.listObjectObi[2].objectName) + "%'");
                                    }
                                    else if ((item.reference == "003844" || item.reference == "F411/4" || item.reference == "003844 Shutter" || item.reference == "F411/4 Shutter") // 1 volet, 1 actuator, 1 volet
                                        && item.listOutput[0].choiceOfModeOfUse == "Shutter" && item.listOutput[2].choiceOfModeOfUse == "Actuator" && i == 1)
                                    {
                                        listProperties = item.listObjectObi[2].listeProperties;

                                        reader = MainWindow.bddProducts.Command("SELECT o.objet_Id, o.objet_TypeId, o.objet_Nom, o.objet_NbInstance, r.reference_Id, " +
                                        "reference_description, ps.product_scs_DeviceModel, ps.product_scs_NbUnit, knc.ko_no_config_Value, k.ko_Value, k.ko_Id " +
                                        "FROM reference as r " +
                                        " LEFT JOIN product_scs as ps ON ps.product_scs_Id= r.product_scs_Id " +
                                        "LEFT JOIN objet_has_reference as ohr ON ohr.reference_Id= r.reference_Id " +
                                        "LEFT JOIN objet as o ON ohr.object_Id = o.objet_Id " +
                                        " LEFT JOIN ko_no_config as knc ON knc.ko_no_config_Id = r.ko_no_config_Id" +
                                        " LEFT JOIN ko as k ON k.ko_Id = ohr.ko_Id WHERE reference_Ref = '" + EscapeSqlText(item.reference) + "'" +
                                        " AND objet_Nom LIKE '%" + EscapeSqlText(item.listObjectObi[2].objectName) + "%'");
                                    }
                                    else if ((item.reference == "003844" || item.reference == "F411/4 Shutter" || item.reference == "003844 Shutter" || item.reference == "F411/4") // 1 volet, 1 actuator, 1 volet
                                        && item.listOutput[0].choiceOfModeOfUse == "Shutter" && item.listOutput[2].choiceOfModeOfUse == "Actuator" && i == 2)
                                    {
                                        listProperties = item.listObjectObi[3].listeProperties;

                                        reader = MainWindow.bddProducts.Command("SELECT o.objet_Id, o.objet_TypeId, o.objet_Nom, o.objet_NbInstance, r.reference_Id, " +
                                        "reference_description, ps.product_scs_DeviceModel, ps.product_scs_NbUnit, knc.ko_no_config_Value, k.ko_Value, k.ko_Id " +
                                        "FROM reference as r " +
                                        " LEFT JOIN product_scs as ps ON ps.product_scs_Id= r.product_scs_Id " +
                                        "LEFT JOIN objet_has_reference as ohr ON ohr.reference_Id= r.reference_Id " +
                                        "LEFT JOIN objet as o ON ohr.object_Id = o.objet_Id " +
                                        " LEFT JOIN ko_no_config as knc ON knc.ko_no_config_Id = r.ko_no_config_Id" +
                                        " LEFT JOIN ko as k ON k.ko_Id = ohr.ko_Id WHERE reference_Ref = '" + EscapeSqlText(item.reference) + "'" +
                                        " AND objet_Nom LIKE '%" + EscapeSqlText(item.listObjectObi[3].objectName) + "%'");
                                    }
                                    else if (item.listObjectObi.Any())
                                    {
                                        // General case: unit i uses obi object i, so the
                                        // peripheral needs at least numberOfUnits obi objects.
                                        // This query filters on the translated reference, unlike
                                        // the special layouts above.
                                        listProperties = item.listObjectObi[i].listeProperties;

                                        reader = MainWindow.bddProducts.Command("SELECT o.objet_Id, o.objet_TypeId, o.objet_Nom, o.objet_NbInstance, r.reference_Id, " +
                                        "reference_description, ps.product_scs_DeviceModel, ps.product_scs_NbUnit, knc.ko_no_config_Value, k.ko_Value, k.ko_Id " +
                                        "FROM reference as r " +
                                        " LEFT JOIN product_scs as ps ON ps.product_scs_Id= r.product_scs_Id " +
                                        "LEFT JOIN objet_has_reference as ohr ON ohr.reference_Id= r.reference_Id " +
                                        "LEFT JOIN objet as o ON ohr.object_Id = o.objet_Id " +
                                        " LEFT JOIN ko_no_config as knc ON knc.ko_no_config_Id = r.ko_no_config_Id" +
                                        " LEFT JOIN ko as k ON k.ko_Id = ohr.ko_Id WHERE reference_Ref = '" + EscapeSqlText(reference) + "'" +
                                        " AND objet_Nom LIKE '%" + EscapeSqlText(item.listObjectObi[i].objectName) + "%'");
                                    }
                                    else
                                    {
                                        // A peripheral without obi objects runs no query. reader
                                        // stays null, and the unit is stored empty by the fallback
                                        // below.
                                        listProperties = new List<Property> { };
                                    }


                                    // Each row found updates the same unit and stores it at
                                    // units[i], so with several matching objects the last row read
                                    // decides the unit.
                                    if (reader != null && reader.HasRows)
                                    {
                                        while (reader.Read())
                                        {
                                            // adr holds the object's type id, which selects the
                                            // address and parameter rules below. objetId narrows
                                            // the parameter query to this object.
                                            int objetId = Convert.ToInt32(reader["objet_Id"]);
                                            adr = Convert.ToInt32(reader["objet_TypeId"]);
                                            product.productObjetModel = reader["product_scs_DeviceModel"].ToString();

                                            foreach (var prop in listProperties)
                                            {
                                                // Every property whose name contains ADDRESS sets
                                                // countAdr, which must be numeric text. The last
                                                // such property wins.
                                                if (prop.name.Contains("ADDRESS"))
                                                {
                                                    countAdr = Convert.ToInt32(prop.value);
                                                    // Objects of type 506 leave the address empty and
                                                    // later carry it in parameters 0 and 1 instead.
                                                    if (!adr.Equals(506))
                                                    {
                                                        unit.Adress = prop.value;
                                                    }
                                                    else
                                                    {
                                                        unit.Adress = ""; // Calcul after # Event bus button
                                                    }
                                                }
                                            }

                                            if (adr.Equals(519))
                                            {
                                                // Objects of type 519 take consecutive addresses
                                                // from the shared adressProbe counter. Each one
                                                // moves the counter forward, so the result depends
                                                // on the order peripherals are processed.
                                                unit.Adress = adressProbe.ToString();
                                                adressProbe++;
                                            }

                                            if (adr.Equals(531)) // Do Not Disturb Multiple unit
                                            {
                                                // Multi-unit do-not-disturb objects take their
                                                // address from the first obi object's
                                                // PROP_SCS_DNDMUR_IND_ADDRESS property, replacing
                                                // any ADDRESS value set above.
                                                unit.Adress = item.listObjectObi[0].listeProperties.Find(prop => prop.name == "PROP_SCS_DNDMUR_IND_ADDRESS").value;
                                            }

                                            // Types 506, 511 and 530 set AdressToConf to 0; all
                                            // other types set it to 1.
                                            if (adr.Equals(506))
                                            {
                                                unit.AdressToConf = 0;
                                            }
                                            else if (adr.Equals(511))
                                            {
                                                unit.AdressToConf = 0;
                                            }
                                            else if (adr.Equals(530)) // Do Not Disturb Unique unit
                                            {
                                                unit.AdressToConf = 0;
                                            }
                                            else
                                            {
                                                unit.AdressToConf = 1;
                                            }

                                            // As in the other branches, a unit used in a scenario
                                            // is marked 0 and any other 1; the offset comes from
                                            // item.unitOffest.
                                            unit.configuredUnit = UnitIsUsedInScenario(item, i) ? 0 : 1;
                                            unit.koNoConf = reader["ko_no_config_Value"].ToString();
                                            unit.KoToConf = reader["ko_Value"].ToString();
                                            unit.PeriphUnit.unitOffset = item.unitOffest;
                                            #region WallScreen 3 Volets + Actuator J19 / 1 volet + Actuator + 1 volet
                                            // In the two-shutter layout unit 1 is numbered 3. In
                                            // the mixed layout unit 1 is 3 and unit 2 is 4. Unit
                                            // 0, and every other reference, falls through to i +
                                            // 1.
                                            if ((item.reference == "003844" || item.reference == "003844 Shutter" || item.reference == "F411/4 Shutter" || item.reference == "F411/4")
                                                && item.listOutput[0].choiceOfModeOfUse == "Shutter" && item.listOutput[2].choiceOfModeOfUse == "Shutter" && i == 1)
                                            {
                                                unit.PeriphUnit.nbOfUnits = 3;
                                            }
                                            else if ((item.reference == "003844" || item.reference == "003844 Shutter" || item.reference == "F411/4 Shutter" || item.reference == "F411/4")
                                                && item.listOutput[0].choiceOfModeOfUse == "Shutter" && item.listOutput[2].choiceOfModeOfUse == "Actuator" && i == 1)
                                            {
                                                unit.PeriphUnit.nbOfUnits = 3;
                                            }
                                            else if ((item.reference == "003844" || item.reference == "003844 Shutter" || item.reference == "F411/4 Shutter" || item.reference == "F411/4")
                                                && item.listOutput[0].choiceOfModeOfUse == "Shutter" && item.listOutput[2].choiceOfModeOfUse == "Actuator" && i == 2)
                                            {
                                                unit.PeriphUnit.nbOfUnits = 4;
                                            }
                                            #endregion
                                            else
                                            {
                                                unit.PeriphUnit.nbOfUnits = i + 1; // allow to make the blue lamp on the bouton work it has to be the same for both (probe ko) if there is big consumption we Check that
                                            }

                                            // Counter for parameter index 2 of intermediate light
                                            // entities with KoToConf 416. It restarts at 1 for
                                            // each object row, and each such parameter takes the
                                            // next value.
                                            int a = 1;

                                            // Parameters are filtered by both the object and the
                                            // ko, so objects sharing a ko keep their own parameter
                                            // sets.
                                            var cmd3 = "SELECT p.* FROM objetOrKo_has_parametre as ohp " +
                                                        "LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id" +
                                                        " WHERE ohp.objet_Id =" + objetId.ToString() + " AND ko_Id = " + reader["ko_Id"].ToString();

                                            var reader2 = MainWindow.bddProducts.Command(cmd3);

                                            var cmd4 = "SELECT COUNT(objet_has_parametre_Id) as NbParam " +
                                                "FROM objetOrKo_has_parametre as ohp" +
                                                " LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id" +
                                                " WHERE ohp.objet_Id =" + objetId.ToString() + " AND ko_Id = " + reader["ko_Id"].ToString();

                                            var reader3 = MainWindow.bddProducts.Command(cmd4);

                                            // Parameters are filled only when rows exist. The
                                            // single count row sizes the array, and the rows of
                                            // reader2 are then written from position 0.
                                            if (reader2.HasRows)
                                            {
                                                while (reader3.Read())
                                                {
                                                    var nparam = Convert.ToInt32(reader3["NbParam"]);


                                                    unit.NumberParameter = nparam;
                                                    var listParameter = new param[nparam];
                                                    // paramsCount indexes the next free slot of
                                                    // listParameter and restarts for each count row.
                                                    paramsCount = 0;


                                                    while (reader2.Read())
                                                    {
                                                        // The object type picks how each parameter's value
                                                        // and writeFlag are derived; types without a branch
                                                        // of their own go to the final else.
                                                        if (adr.Equals(506)) // LIGHT
                                                        {
                                                            // The light address is split into a high part and a
                                                            // low part. Example: countAdr 1282 gives address 5
                                                            // and local address 2.
                                                            decimal address = Math.Truncate((decimal)(countAdr / 256));
                                                            decimal x = countAdr % 256; // local_address

                                                            // Light parameters start from a fresh value for each
                                                            // row, so no field carries over from the previous
                                                            // parameter.
                                                            param = new param();

                                                            // Parameter 0 takes the low part and parameter 1 the
                                                            // high part of the split address. countAdr is
                                                            // divided as an integer before the cast, so Truncate
                                                            // leaves the value unchanged.
                                                            if (Convert.ToInt32(reader2["parametre_Index"]).Equals(0))
                                                            {
                                                                param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);
                                                                param.writeFlag = 1;
                                                                param.value = x.ToString();
                                                            }
                                                            else if (Convert.ToInt32(reader2["parametre_Index"]).Equals(1))
                                                            {
                                                                param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);
                                                                param.writeFlag = 1;
                                                                param.value = address.ToString();
                                                            }
                                                            else if (unit.KoToConf == "416" && // intermediate light entity
                                                                reader2["parametre_Index"].ToString().Equals("2"))
                                                            {
                                                                param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);
                                                                param.writeFlag = 1;
                                                                param.value = a.ToString();
                                                                a++;
                                                            }
                                                            else // default value
                                                            {
                                                                param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);

                                                                // Light parameters other than 0, 1 and the
                                                                // intermediate index 2 use the user value or the
                                                                // default; indexes above 240 get writeFlag 0.
                                                                if (param.indexParam > 240)
                                                                    param.writeFlag = 0;
                                                                else
                                                                    param.writeFlag = 1;


                                                                param.value = GetUserSettingValueOrDefaultValueForPeripheral(
                                                                    item.peripheralId,
                                                                    param.indexParam,
                                                                    (string)reader2["parametre_SetValue"]);
                                                            }
                                                        }
                                                        else if (adr.Equals(511)) // WINDOW COVERING
                                                        {
                                                            // Window covering parameters 6 and 7 both receive
                                                            // the unit's address text taken from the ADDRESS
                                                            // property above. The rest use the user value or
                                                            // default, with the above-240 rule.
                                                            if (Convert.ToInt32(reader2["parametre_Index"]).Equals(6) || Convert.ToInt32(reader2["parametre_Index"]).Equals(7))
                                                            {
                                                                param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);
                                                                param.writeFlag = 1;
                                                                param.value = unit.Adress; // recover hex adress calculation #Event bus button # Local Address only
                                                            }
                                                            else
                                                            {
                                                                param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);

                                                                if (param.indexParam > 240)
                                                                    param.writeFlag = 0;
                                                                else
                                                                    param.writeFlag = 1;

                                                                param.value = GetUserSettingValueOrDefaultValueForPeripheral(
                                                                    item.peripheralId,
                                                                    param.indexParam,
                                                                    (string)reader2["parametre_SetValue"]);
                                                            }
                                                        }
                                                        else if (adr.Equals(530)) // DO NOT DISTURB single unit : entered value minus 30920
                                                        {
                                                            if (Convert.ToInt32(reader2["parametre_Index"]).Equals(0))
                                                            {
                                                                param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);
                                                                param.writeFlag = 1;
                                                                // For a single do-not-disturb unit, parameter 0
                                                                // holds the entered address minus 30920. Example:
                                                                // 30925 becomes 5. The address must be a number here
                                                                // or Convert.ToInt32 throws.
                                                                param.value = (Convert.ToInt32(unit.Adress) - 30920).ToString(); // local_address, the button address
                                                            }
                                                            else
                                                            {
                                                                param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);
                                                                param.writeFlag = 1;
                                                                param.value = GetUserSettingValueOrDefaultValueForPeripheral(
                                                                    item.peripheralId,
                                                                    param.indexParam,
                                                                    (string)reader2["parametre_SetValue"]);
                                                            }
                                                        }
                                                        else if (adr.Equals(531)) // DO NOT DISTURB multiple unit
                                                        {
                                                            // Parameter 8 receives the door address property of
                                                            // the first obi object, parsed to an integer and
                                                            // written back as text, so a non-numeric property
                                                            // throws.
                                                            if (Convert.ToInt32(reader2["parametre_Index"]).Equals(8))
                                                            {
                                                                param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);
                                                                param.writeFlag = 1;
                                                                var address = Convert.ToInt32(item.listObjectObi[0].listeProperties.Find(prop => prop.name == "PROP_SCS_DNDMUR_IND_DOOR_ADDRESS").value);
                                                                param.value = address.ToString(); // address of the Binary input
                                                            }
                                                            else
                                                            {
                                                                param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);
                                                                param.writeFlag = 1;
                                                                param.value = GetUserSettingValueOrDefaultValueForPeripheral(
                                                                    item.peripheralId,
                                                                    param.indexParam,
                                                                    (string)reader2["parametre_SetValue"]);
                                                            }
                                                        }
                                                        else if (adr.Equals(514)) // Assisted Living
                                                        {
                                                            // The duration and the values for indexes 20 to 22
                                                            // are read by position, properties 5 to 8 of the
                                                            // first obi object, so the property order of that
                                                            // object must stay fixed.
                                                            int seconds = Convert.ToInt32(item.listObjectObi[0].listeProperties[5].value);
                                                            // A duration in seconds is split into hours, minutes
                                                            // and seconds for parameters 10 to 12. Example: 3725
                                                            // s gives 1 h, 2 min, 5 s.
                                                            int hours = seconds / 3600;
                                                            int minutes = (seconds % 3600) / 60;
                                                            int secondsOnly = (seconds % 3600) % 60;

                                                            if (Convert.ToInt32(reader2["parametre_Index"]).Equals(10))
                                                            {
                                                                param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);
                                                                param.writeFlag = 1;
                                                                param.value = hours.ToString();
                                                            }
                                                            else if (Convert.ToInt32(reader2["parametre_Index"]).Equals(11))
                                                            {
                                                                param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);
                                                                param.writeFlag = 1;
                                                                param.value = minutes.ToString();
                                                            }
                                                            else if (Convert.ToInt32(reader2["parametre_Index"]).Equals(12))
                                                            {
                                                                param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);
                                                                param.writeFlag = 1;
                                                                param.value = secondsOnly.ToString();
                                                            }
                                                            else if (Convert.ToInt32(reader2["parametre_Index"]).Equals(20))
                                                            {
                                                                param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);
                                                                param.writeFlag = 1;
                                                                param.value = item.listObjectObi[0].listeProperties[6].value.ToString();
                                                            }
                                                            else if (Convert.ToInt32(reader2["parametre_Index"]).Equals(21))
                                                            {
                                                                param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);
                                                                param.writeFlag = 1;
                                                                int address = Convert.ToInt32(unit.Adress);
                                                                param.value = item.listObjectObi[0].listeProperties[7].value.ToString();
                                                            }
                                                            else if (Convert.ToInt32(reader2["parametre_Index"]).Equals(22))
                                                            {
                                                                param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);
                                                                param.writeFlag = 1;
                                                                param.value = item.listObjectObi[0].listeProperties[8].value.ToString();
                                                            }
                                                            else
                                                            {
                                                                param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);
                                                                param.writeFlag = 1;
                                                                param.value = GetUserSettingValueOrDefaultValueForPeripheral(
                                                                    item.peripheralId,
                                                                    param.indexParam,
                                                                    (string)reader2["parametre_SetValue"]);
                                                            }
                                                        }
                                                        else if (adr.Equals(524) && item.type != PeripheralType.ThermostatSlave)// THERMOSTAT MASTER
                                                        {
                                                            // Thermostat master parameters come from the
                                                            // peripheral's settingThermo, matched by index.
                                                            // Every parameter on this path gets writeFlag 1,
                                                            // whatever its index.
                                                            param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);
                                                            param.writeFlag = 1;


                                                            // The matching setting's value decides the export: a
                                                            // null value falls back as described below, some
                                                            // indexes are doubled, and any other value is copied
                                                            // as is.
                                                            var temp = item.infoThermo.settingThermo.Find(ths => ths.index == param.indexParam);
                                                            if (temp.value == null)
                                                            {
                                                                // Parameter 90 has no user value, so it is filled
                                                                // with the slave count computed from the room's
                                                                // peripherals; other missing values fall back to the
                                                                // database default.
                                                                if (param.indexParam == 90)
                                                                    param.value = CalculateNumberOfSlaves(MainWindow.listRoomController.room.peripherals, item);
                                                                else
                                                                    param.value = (string)reader2["parametre_SetValue"];
                                                            }
                                                            else if (temp.index == 1 || temp.index == 2 || temp.index == 3 || temp.index == 4 || temp.index == 5 ||
                                                                temp.index == 21 || temp.index == 22 || temp.index == 23 || temp.index == 24 || temp.index == 25)
                                                            {
                                                                // For thermostat setting indexes 1–5 and 21–25 the
                                                                // stored value is doubled before export. Example: 21
                                                                // becomes 42.
                                                                param.value = (Convert.ToInt32(temp.value) * 2).ToString();
                                                            }
                                                            else
                                                            {
                                                                param.value = temp.value;
                                                            }
                                                        }
                                                        else if (adr.Equals(508)) // Switch Simple Mono
                                                        {
                                                            param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);

                                                            // For a simple switch, only parameter 0 is flagged
                                                            // for writing, and only when the database default is
                                                            // non-empty.
                                                            if (reader2["parametre_SetValue"].Equals(""))
                                                            {
                                                                param.writeFlag = 0;
                                                                param.value = "";
                                                            }
                                                            else
                                                            {
                                                                if (param.indexParam == 0)
                                                                    param.writeFlag = 1;
                                                                else
                                                                    param.writeFlag = 0;

                                                                param.value = GetUserSettingValueOrDefaultValueForPeripheral(
                                                                    item.peripheralId,
                                                                    param.indexParam,
                                                                    (string)reader2["parametre_SetValue"]);
                                                            }
                                                        }
                                                        else // others
                                                        {
                                                            // Other object types use the user value or the
                                                            // database default. An empty result is written with
                                                            // writeFlag 0 and empty text, and indexes above 240
                                                            // get writeFlag 0.
                                                            param.indexParam = Convert.ToInt32(reader2["parametre_Index"]);

                                                            string value = GetUserSettingValueOrDefaultValueForPeripheral(
                                                                item.peripheralId,
                                                                param.indexParam,
                                                                (string)reader2["parametre_SetValue"]);

                                                            if (string.IsNullOrEmpty(value))
                                                            {
                                                                param.writeFlag = 0;
                                                                param.value = "";
                                                            }
                                                            else
                                                            {
                                                                param.writeFlag = param.indexParam > 240 ? 0 : 1;
                                                                param.value = value;
                                                            }

                                                            listParameter[paramsCount] = param;
                                                        }
                                                        // The finished parameter goes to the next free slot,
                                                        // and unit.Params points at that array. paramsCount
                                                        // stays inside the array as long as the parameter
                                                        // rows and the count query agree.
                                                        listParameter[paramsCount] = param;
                                                        paramsCount++;
                                                        unit.Params = listParameter;
                                                    }

                                                    // The unit is stored after its parameters, so the
                                                    // stored unit carries the full parameter array for
                                                    // its object row.
                                                    units[i] = unit;
                                                }
                                            }
                                        }
                                    }

                                    // If no database row filled this unit, it is stored in its own
                                    // slot all the same, leaving the units before it unchanged.
                                    if (unit.Params == null)
                                    {
                                        units[i] = unit; // If the product is not in the database
                                    }
                                }

                                // The same units array is assigned on every pass, so product.units
                                // holds all units once the loop ends.
                                product.units = units;


                            }
                        }
                            #endregion

                        // Products with an empty reference are not added to the export list.
                        if (!string.IsNullOrEmpty(product.reference))
                        {
                            // A product is added only once it is complete, so an exception earlier
                            // for this peripheral leaves it out and stops the loop.
                            listProduct.Add(product);
                        }

                        #endregion

                        
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the whole build and is reported as a general error.
                // listProduct keeps only the products added before the failure.
                App.managedError.Erreur(
                    Priority_error.Priority_Normal,
                    Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// Applied to every text value spliced into the queries above: references, function
        /// abbreviations and object names. Numeric ids such as ko_Id and objet_Id are concatenated
        /// directly.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            // Single quotes are doubled so the text fits inside the single-quoted SQL literals
            // above. A null input stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
