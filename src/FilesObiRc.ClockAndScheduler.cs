/*
 * Builds the configuration objects ("Obi") of a room controller (arithmetic, luminosity, scheduler
 * and clock) by reading object and property templates from the product database and filling each
 * property value from the room's data. Each builder reads one objet template, loops over its
 * instances, reads the propriete rows flagged propriete_Obi=1, and picks each value with an
 * if/else chain on the property name in which the first matching name wins. Arithmetic and
 * luminosity objects are inserted through DataAccessTool, while scheduler and clock objects go to
 * listObject and AddListObi. The builders share the listObject and objectScs fields and overwrite
 * them. For the clock, GetDay and its helpers turn a time zone's daylight-saving rules for 20
 * years into seconds since the 1970 origin, and two FindValueUnitThermo overloads map thermostat
 * setting 92 to a BACnet engineering unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.ClassesRessouces.Tools;
using Product_Configuration_Tool.DataAccess;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Class managing creation Obi for Rc
    /// </summary>
    public partial class FilesObiRc
    {
        #region Methods

        /// <summary>
        /// Value of Setpoint
        /// </summary>
        /// <param name="nameModule">The name module in scenario supervision</param>
        /// <param name="value">Value of setpoint</param>
        public static void FindValueUnitThermo(SupervisionStruct.ModuleSupervision nameModule, out int value)
        {
            // Starts from the no-unit code, so a missing value or a failed lookup below leaves the
            // caller with no unit. Parsing the enum's own name back into the enum gives the same
            // member, so the result is that member's integer value.
            value = Convert.ToInt32((BACNET_ENGINEERING_UNITS)Enum.Parse(typeof(BACNET_ENGINEERING_UNITS), BACNET_ENGINEERING_UNITS.UNITS_NO_UNITS.ToString()));

            try
            {
                // Follows a chain: supervision entry of the requested mode, then the peripheral
                // whose info equals its value, then that thermostat's setting with index 92. If a
                // lookup returns null, the next member access throws, and the catch reports it
                // while value keeps the no-unit default.
                var moduleSetpoint = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == nameModule);

                //Value of period
                if (moduleSetpoint.value != null)
                {
                    // A setting 92 equal to the string "1" selects Fahrenheit. Any other string,
                    // such as "0" or an empty string, selects Celsius.
                    if (MainWindow.listRoomController.room.peripherals.Find(p => p.info == moduleSetpoint.value).infoThermo
                            .settingThermo.Find(setting => setting.index == 92).value == "1")
                    {
                        //Fahrenheit
                        value = Convert.ToInt32((BACNET_ENGINEERING_UNITS)Enum.Parse(typeof(BACNET_ENGINEERING_UNITS), BACNET_ENGINEERING_UNITS.UNITS_DEGREES_FAHRENHEIT.ToString()));
                    }
                    else
                    {
                        //Celsius
                        value = Convert.ToInt32((BACNET_ENGINEERING_UNITS)Enum.Parse(typeof(BACNET_ENGINEERING_UNITS), BACNET_ENGINEERING_UNITS.UNITS_DEGREES_CELSIUS.ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is reported and not rethrown, so the caller still gets a value.
                // Because the failure happens before either unit assignment, that value is the
                // no-unit code.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Value of Setpoint
        /// </summary>
        /// <param name="thermostatIndex"></param>
        /// <param name="value">Value of setpoint</param>
        public static void FindValueUnitThermo(int thermostatIndex, out int value)
        {
            //No unit
            value = Convert.ToInt32((BACNET_ENGINEERING_UNITS)Enum.Parse(typeof(BACNET_ENGINEERING_UNITS), BACNET_ENGINEERING_UNITS.UNITS_NO_UNITS.ToString()));

            // Collects the room's master and slave thermostats. This overload has no try/catch, so
            // an exception from the lookups below (an empty listOutput, an instance number that
            // does not convert to int, a missing setting 92) reaches the caller.
            var listThermo = MainWindow.listRoomController.room.peripherals.FindAll(p => p.type.IsThermostatSlaveOrMaster());

            // With no thermostat in the room, the result stays the no-unit code.
            if (listThermo.Count != 0)
            {
                // Matches a thermostat by the instance number of its first output. For example,
                // thermostatIndex 2 matches a thermostat whose listOutput[0] instance number
                // converts to 2. The query is deferred, so Any and First each run the filter
                // again.
                var query = from t in listThermo
                            where Convert.ToInt32(t.listOutput[0].instance.numInstance) == thermostatIndex
                            select t;

                // When several thermostats share the index, only the first in peripheral order
                // decides the unit. When none matches, the result stays no unit.
                if (query.Any())
                {
                    // Uses the same rule as the supervision overload: setting 92 equal to "1"
                    // gives Fahrenheit and anything else gives Celsius.
                    if (query.First().infoThermo.settingThermo.Find(ts => ts.index == 92).value == "1")
                    {
                        //Fahrenheit
                        value = Convert.ToInt32((BACNET_ENGINEERING_UNITS)Enum.Parse(typeof(BACNET_ENGINEERING_UNITS), BACNET_ENGINEERING_UNITS.UNITS_DEGREES_FAHRENHEIT.ToString()));
                    }
                    else
                    {
                        //Celsius
                        value = Convert.ToInt32((BACNET_ENGINEERING_UNITS)Enum.Parse(typeof(BACNET_ENGINEERING_UNITS), BACNET_ENGINEERING_UNITS.UNITS_DEGREES_CELSIUS.ToString()));
                    }
                }
            }
        }

        #endregion

        #region Obi Arthmetic

        /// <summary>
        /// Building Obi arithmetic
        /// </summary>
        public void BuildingObjectObiArthmetic()
        {
            // Runs in two phases: first every row and instance is built in memory, then everything
            // is inserted. A failure while reading therefore writes nothing, while a failure
            // during inserts leaves earlier rows in the database and nothing appended to the
            // peripheral.
            try
            {
                // Replaces the shared listObject field, so a list left by another builder is
                // discarded.
                listObject = new List<ObjectSCS>();

                // Selects the template rows of object 39 linked to the reference of the room's
                // first peripheral. Single quotes in the reference are doubled so it stays one SQL
                // string literal. The room must have at least one peripheral, otherwise
                // peripherals[0] throws.
                var reader = MainWindow.bddProducts.Command("SELECT o.objet_Id, o.objet_TypeId, " +
                "o.objet_Nom, o.objet_NbInstance, r.reference_Id, reference_description, r.reference_Nb, " +
                "ps.product_scs_DeviceModel, ps.product_scs_NbUnit, " +
                "knc.ko_no_config_Value, k.ko_Value, k.ko_Id " +

                "FROM reference as r " + " LEFT JOIN product_scs as ps " +

                "ON ps.product_scs_Id= r.product_scs_Id" + " LEFT JOIN objet_has_reference " +
                "as ohr ON ohr.reference_Id= r.reference_Id" +

                " LEFT JOIN objet as o ON ohr.object_Id = o.objet_Id " +
                " LEFT JOIN ko_no_config as knc " +
                "ON knc.ko_no_config_Id = r.ko_no_config_Id" +

                " LEFT JOIN ko as k ON k.ko_Id = ohr.ko_Id" +
                " WHERE reference_Ref = '" + MainWindow.listRoomController.room.peripherals[0].reference?.Replace("'", "''")
                                           + "'" + "AND ohr.object_Id ='39'");

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        objectScs = new ObjectSCS();

                        //Obi Attribut
                        int objetId = Convert.ToInt32(reader["objet_Id"]);
                        string infoText = reader["objet_Nom"].ToString();
                        Convert.ToInt32(reader["objet_TypeId"].ToString());
                        // The number of instances comes from the object's objet_NbInstance. A
                        // value of zero produces no object for that row.
                        int nbInstance = Convert.ToInt32(reader["objet_NbInstance"].ToString());

                        //Instance
                        for (int numInstance = 0; numInstance < nbInstance; numInstance++)
                        {
                            // Each instance gets a fresh ObjectSCS, held in the shared objectScs
                            // field, carrying the template's object name.
                            objectScs = new ObjectSCS();
                            objectScs.objectName = infoText;

                            //Knowing properties belong the Obi
                            var readerProperty = MainWindow.bddProducts.Command("SELECT p.* FROM propriete as p " +
                                                                                "WHERE objet_Id =" + objetId +
                                                                                " AND propriete_Obi=1");

                            // Properties are read again from the database for every instance, so
                            // instances never share Property entries. Entries keep the database
                            // row order.
                            List<Property> listProperty = new List<Property>();

                            if (readerProperty.HasRows)
                            {
                                while (readerProperty.Read())
                                {

                                    //List of property Obi
                                    Property obiProperty = new Property();

                                    // isUpdate is set only for properties whose propriete_Libelle
                                    // is not empty. The others keep the value from new Property().
                                    if (readerProperty["propriete_Libelle"].ToString() != "")
                                    {
                                        obiProperty.isUpdate = true;
                                    }

                                    //Property Name
                                    obiProperty.name = readerProperty["propriete_Nom"].ToString();

                                    //FIND Property Value
                                    //Object Name
                                    if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_NAME"))
                                    {
                                        //Building name standard
                                        string buildingNameStandard = "";

                                        //Object Name  
                                        BuildPropertyNameOjectName(infoText,
                                            numInstance,
                                            MainWindow.listRoomController.room.peripherals[0].reference,
                                            reader,
                                            out buildingNameStandard);

                                        //Value
                                        obiProperty.value = buildingNameStandard;

                                    }
                                    //TYPE
                                    else if (readerProperty["propriete_Nom"].ToString().Contains
                                                 (OTYPE) && readerProperty["propriete_Nom"].ToString()
                                                 != "PROP_DALI_OUTPUT_DIMMER_TYPE_ADDRESSING")
                                    {
                                        // Names containing OTYPE take the object's type id, except
                                        // the DALI dimmer addressing property, which falls through
                                        // to the later branches. Branches are tested top to
                                        // bottom, so a name that contains both OBJECT_NAME and
                                        // OTYPE gets the object name.
                                        obiProperty.value = reader["objet_TypeId"].ToString();
                                    }
                                    //Identifier
                                    else if (readerProperty["propriete_Nom"].ToString().Contains
                                                 (IDENTIFIER))
                                    {
                                        //Value
                                        obiProperty.value = GetInstance(infoText);
                                    }
                                    //Property empty
                                    else if (readerProperty["propriete_DefaultValue"].ToString().Equals(""))
                                    {
                                        // When no name branch matched, a property with an empty
                                        // database default stores an empty string. Otherwise it
                                        // stores its default value as text.
                                        obiProperty.value = "";
                                    }
                                    else
                                    {
                                        //Standard property
                                        obiProperty.value = readerProperty["propriete_DefaultValue"].ToString();
                                    }

                                    //List property ready to be added in the list of the Obi
                                    listProperty.Add(obiProperty);
                                }
                            }

                            //List properties created
                            objectScs.listeProperties = listProperty;
                            // Every arithmetic object is marked active, and this flag is passed to
                            // CreateObjectObi.
                            objectScs.isActif = true;

                            //List of Obi been ready
                            listObject.Add(objectScs);
                        }
                    }
                }

                //Link Obi properties with the Obi
                for (int i = 0; i < listObject.Count; i++)
                {
                    // Second phase: each object is inserted, and the id returned by
                    // CreateObjectObi becomes its objectSCSId.
                    var objetTemp = listObject[i];

                    //Create Obi with Database
                    int id = DataAccessTool.CreateObjectObi(objetTemp.objectName,
                        MainWindow.listRoomController.room.peripherals[0].peripheralId,
                        objetTemp.isActif);

                    //Get Id linked with the last element insert in the Database
                    objetTemp.objectSCSId = id;
                    // Records the owning peripheral, the same first peripheral whose reference
                    // selected the template.
                    objetTemp.peripheralId = MainWindow.listRoomController.room.peripherals[0].peripheralId;

                    // Properties are inserted after their object because CreateObjectObiProperty
                    // needs the new objectSCSId as its parent key.
                    for (int j = 0; j < objetTemp.listeProperties.Count; j++)
                    {
                        var propertyTemp = objetTemp.listeProperties[j];

                        //Add Obi property in the Database
                        int idObjectProperty = DataAccessTool.CreateObjectObiProperty(propertyTemp.name,
                            propertyTemp.value, objetTemp.objectSCSId, propertyTemp.isUpdate);

                        //Get Id linked with the last element insert in the Database
                        propertyTemp.propertyId = idObjectProperty;
                        // objectObiId and the object's objectSCSId hold the same id returned
                        // above.
                        propertyTemp.objectObiId = id;

                        // Writing the updated entry back into the list keeps the new ids even if
                        // Property is a value type. The same holds for listObject[i] below.
                        objetTemp.listeProperties[j] = propertyTemp;
                    }

                    //Object created
                    listObject[i] = objetTemp;
                }

                //Object Obi created
                foreach (var item in listObject)
                {
                    // Objects are appended to the first peripheral's listObjectObi only after all
                    // inserts succeed. Entries already in that list are kept.
                    MainWindow.listRoomController.room.peripherals[0].listObjectObi.Add(item);
                }
            }
            catch (Exception ex)
            {
                // Reported and not rethrown, so the caller cannot tell whether the objects were
                // built.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        #endregion



        /// <summary>
        /// Building Obi luminosity
        /// </summary>
        public List<ObjectSCS> BuildingObjectObiLuminosity(Peripheral peripheral, int i, List<Product_Configuration_Tool.UC.Tools.Configuration.UC_TabItemSettingPeripheral> listTemp, int maxLevel, int minLevel, List<ObjectSCS> newListObi)
        {
            // Builds object 35 for the given peripheral. Each instance is inserted as soon as it
            // is built and added to newListObi, which is the same list returned. A failure midway
            // therefore leaves earlier instances both in the database and in the list. listObject
            // and the peripheral's listObjectObi are not touched.
            try
            {
                // Same template query as the arithmetic builder, but for object 35 and the
                // reference of the peripheral passed in.
                var reader = MainWindow.bddProducts.Command("SELECT o.objet_Id, o.objet_TypeId, " +
                "o.objet_Nom, o.objet_NbInstance, r.reference_Id, reference_description, r.reference_Nb, " +
                "ps.product_scs_DeviceModel, ps.product_scs_NbUnit, " +
                "knc.ko_no_config_Value, k.ko_Value, k.ko_Id " +

                "FROM reference as r " + " LEFT JOIN product_scs as ps " +

                "ON ps.product_scs_Id= r.product_scs_Id" + " LEFT JOIN objet_has_reference " +
                "as ohr ON ohr.reference_Id= r.reference_Id" +

                " LEFT JOIN objet as o ON ohr.object_Id = o.objet_Id " +
                " LEFT JOIN ko_no_config as knc " +
                "ON knc.ko_no_config_Id = r.ko_no_config_Id" +

                " LEFT JOIN ko as k ON k.ko_Id = ohr.ko_Id" +
                " WHERE reference_Ref = '" + peripheral.reference?.Replace("'", "''")
                                           + "'" + "AND ohr.object_Id ='35'");

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        objectScs = new ObjectSCS();

                        //Obi Attribut
                        int objetId = Convert.ToInt32(reader["objet_Id"]);
                        string infoText = reader["objet_Nom"].ToString();
                        Convert.ToInt32(reader["objet_TypeId"].ToString());
                        // The instance count here comes from the reference's reference_Nb, not
                        // from objet_NbInstance.
                        int nbInstance = Convert.ToInt32(reader["reference_Nb"].ToString());

                        //Instance
                        for (int numInstance = 0; numInstance < nbInstance; numInstance++)
                        {
                            objectScs = new ObjectSCS();
                            objectScs.objectName = infoText;

                            //Knowing properties belong the Obi
                            var readerProperty = MainWindow.bddProducts.Command("SELECT p.* FROM propriete as p " +
                                                                                "WHERE objet_Id =" + objetId +
                                                                                " AND propriete_Obi=1");

                            List<Property> listProperty = new List<Property>();

                            if (readerProperty.HasRows)
                            {
                                while (readerProperty.Read())
                                {

                                    //List of property Obi
                                    Property obiProperty = new Property();

                                    if (readerProperty["propriete_Libelle"].ToString() != "")
                                    {
                                        obiProperty.isUpdate = true;
                                    }

                                    //Property Name
                                    obiProperty.name = readerProperty["propriete_Nom"].ToString();

                                    //FIND Property Value
                                    //Object Name
                                    if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_NAME"))
                                    {
                                        //Building name standard
                                        string buildingNameStandard = "";

                                        //Object Name  
                                        BuildPropertyNameOjectName(infoText,
                                            i,
                                            peripheral.reference,
                                            reader,
                                            out buildingNameStandard);

                                        //Value
                                        obiProperty.value = buildingNameStandard;

                                    }
                                    //TYPE
                                    else if (readerProperty["propriete_Nom"].ToString().Contains(OTYPE))
                                    {
                                        // The OBJECT_NAME branch above passes the caller's index
                                        // i, so every instance built in one call gets the name
                                        // built for i. Names containing OTYPE take the type id
                                        // here with no DALI exclusion.
                                        obiProperty.value = reader["objet_TypeId"].ToString();
                                    }
                                    //Identifier
                                    else if (readerProperty["propriete_Nom"].ToString().Contains
                                                 (IDENTIFIER))
                                    {
                                        //Value
                                        obiProperty.value = GetInstance(infoText);
                                    }
                                    //Address
                                    else if (readerProperty["propriete_Nom"].ToString().Contains
                                                 ("ADDRESS"))
                                    {
                                        //Value
                                        obiProperty.value = newListObi[0].listeProperties.Find(prop => prop.name == "PROP_SCS_DETECTION_ADDRESS").value;
                                    }
                                    //Property empty
                                    else if (readerProperty["propriete_DefaultValue"].ToString().Equals(""))
                                    {
                                        // The ADDRESS branch above copies
                                        // PROP_SCS_DETECTION_ADDRESS from the first object already
                                        // in newListObi, so an empty newListObi makes it throw.
                                        // Because the empty-default test comes before the level
                                        // tests, MAX_LEVEL and MIN_LEVEL receive maxLevel and
                                        // minLevel only when their database default is not empty.
                                        // With an empty default they stay "".
                                        obiProperty.value = "";
                                    }
                                    else if (readerProperty["propriete_Nom"].ToString() == "PROP_SCS_LUMINOSITY_MAX_LEVEL")
                                    {
                                        //Standard property
                                        obiProperty.value = maxLevel.ToString();
                                    }
                                    else if (readerProperty["propriete_Nom"].ToString() == "PROP_SCS_LUMINOSITY_MIN_LEVEL")
                                    {
                                        //Standard property
                                        obiProperty.value = minLevel.ToString();
                                    }
                                    else
                                    {
                                        //Standard property
                                        obiProperty.value = readerProperty["propriete_DefaultValue"].ToString();
                                    }

                                    //List property ready to be added in the list of the Obi
                                    listProperty.Add(obiProperty);
                                }
                            }

                            //List properties created
                            objectScs.listeProperties = listProperty;
                            // Marked active and inserted right away, so the database id is
                            // available before the object is added to newListObi.
                            objectScs.isActif = true;

                            //Create Obi with Database
                            int id = DataAccessTool.CreateObjectObi(objectScs.objectName,
                                peripheral.peripheralId,
                                objectScs.isActif);

                            //Get Id linked with the last element insert in the Database
                            objectScs.objectSCSId = id;
                            // The object is tied to the peripheral passed in, not to the room's
                            // first peripheral.
                            objectScs.peripheralId = peripheral.peripheralId;

                            for (int j = 0; j < objectScs.listeProperties.Count; j++)
                            {
                                var propertyTemp = objectScs.listeProperties[j];

                                //Add Obi property in the Database
                                int idObjectProperty = DataAccessTool.CreateObjectObiProperty(propertyTemp.name,
                                    propertyTemp.value, objectScs.objectSCSId, propertyTemp.isUpdate);

                                //Get Id linked with the last element insert in the Database
                                propertyTemp.propertyId = idObjectProperty;
                                // Each property carries the id of its parent object, as in the
                                // arithmetic builder.
                                propertyTemp.objectObiId = id;

                                // Writes the entry back so the ids stay on it even if Property is
                                // a value type.
                                objectScs.listeProperties[j] = propertyTemp;
                            }

                            //List of Obi been ready
                            newListObi.Add(objectScs);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The return is outside the try, so after an error the caller still gets
                // newListObi with whatever was added before the failure.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

            //List Obi
            return newListObi;
        }

        #region Obi Scheduler

        /// <summary>
        /// Building Obi scheduler
        /// </summary>
        public void BuildingObjectObiScheduler()
        {
            // Builds object 26 with one instance per scheduler. Instance numInstance reads
            // room.schedulers[numInstance], so the room needs at least objet_NbInstance
            // schedulers. Otherwise the index throws, the catch reports it, and the remaining
            // instances are not built.
            try
            {
                // Replaces the shared listObject field before it is filled with the scheduler
                // objects.
                listObject = new List<ObjectSCS>();

                // The template comes straight from the objet table, not through the peripheral's
                // reference.
                var reader = MainWindow.bddProducts.Command("SELECT objet_Id, objet_TypeId, " +
                "objet_Nom, objet_NbInstance FROM objet WHERE objet_Id ='26'");

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        objectScs = new ObjectSCS();

                        //Obi Attribut
                        int objetId = Convert.ToInt32(reader["objet_Id"]);
                        string infoText = reader["objet_Nom"].ToString();
                        Convert.ToInt32(reader["objet_TypeId"].ToString());
                        // The instance count comes from objet_NbInstance and is the number of
                        // scheduler slots read.
                        int nbInstance = Convert.ToInt32(reader["objet_NbInstance"].ToString());

                        //Instance
                        for (int numInstance = 0; numInstance < nbInstance; numInstance++)
                        {
                            objectScs = new ObjectSCS();
                            objectScs.objectName = infoText;

                            //Knowing properties belong the Obi
                            var readerProperty = MainWindow.bddProducts.Command("SELECT p.* FROM propriete as p " +
                                                                                "WHERE objet_Id =" + objetId +
                                                                                " AND propriete_Obi=1");

                            List<Property> listProperty = new List<Property>();

                            // Takes the current local time once per instance, so START_DATE and
                            // DEAD_LINE_DATE of that instance use the same day and month.
                            DateTime dateTimeFormat = DateTime.Now;

                            if (readerProperty.HasRows)
                            {
                                while (readerProperty.Read())
                                {
                                    //List of property Obi
                                    Property obiProperty = new Property();

                                    // Same labelling rule as the other builders: a non-empty
                                    // propriete_Libelle marks the property for update.
                                    if (readerProperty["propriete_Libelle"].ToString() != "")
                                    {
                                        obiProperty.isUpdate = true;
                                    }

                                    //Property Name
                                    obiProperty.name = readerProperty["propriete_Nom"].ToString();

                                    //FIND Property Value
                                    //Object Name
                                    if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_NAME"))
                                    {
                                        //Building name standard
                                        string buildingNameStandard = "";

                                        //Object Name    
                                        BuildPropertyNameOjectName(infoText,
                                            numInstance,
                                            MainWindow.listRoomController.room.peripherals[0].reference,
                                            reader,
                                            out buildingNameStandard);

                                        //Value
                                        obiProperty.value = buildingNameStandard;
                                    }
                                    //TYPE
                                    else if (readerProperty["propriete_Nom"].ToString().Contains(OTYPE))
                                    {
                                        // Type id. The IDENTIFIER branch that follows stores the
                                        // scheduler's own instance number instead of calling
                                        // GetInstance.
                                        obiProperty.value = reader["objet_TypeId"].ToString();
                                    }
                                    //Identifier / Instance
                                    else if (readerProperty["propriete_Nom"].ToString().Contains
                                                 (IDENTIFIER))
                                    {
                                        //Value
                                        obiProperty.value = MainWindow.listRoomController.room.schedulers[numInstance].instance.numInstance;
                                    }
                                    //Start date
                                    else if (readerProperty["propriete_Nom"].ToString().Contains
                                                 ("START_DATE"))
                                    {
                                        //Value
                                        obiProperty.value = dateTimeFormat.Day + ";" + dateTimeFormat.Month + ";" + dateTimeFormat.Year;
                                    }
                                    //Start time
                                    else if (readerProperty["propriete_Nom"].ToString().Contains
                                                 ("START_TIME"))
                                    {
                                        //Value
                                        if (MainWindow.listRoomController.room.schedulers[numInstance].isActive)
                                        {
                                            // START_DATE above and START_TIME here are
                                            // semicolon-separated fields without zero padding. For
                                            // example, hour 7 and minutes 30 give "7;30;00".
                                            obiProperty.value = MainWindow.listRoomController.room.schedulers[numInstance].hour + ";" + MainWindow.listRoomController.room.schedulers[numInstance].minutes + ";" + "00";
                                        }
                                        else
                                        {
                                            // An inactive scheduler gets a zero start time, and
                                            // below it also gets zero day and month masks.
                                            obiProperty.value = "0;0;0";
                                        }
                                    }
                                    //Dead Line Date
                                    else if (readerProperty["propriete_Nom"].ToString().Contains
                                                 ("DEAD_LINE_DATE"))
                                    {
                                        //Value
                                        obiProperty.value = dateTimeFormat.Day + ";" + dateTimeFormat.Month + ";" + (dateTimeFormat.Year + 40);
                                    }
                                    //Daily definition
                                    else if (readerProperty["propriete_Nom"].ToString().Contains
                                                 ("DAILY_DEFINITION"))
                                    {
                                        //Define day on the scheduler
                                        int dayValue = 0;

                                        // The DEAD_LINE_DATE branch above repeats the
                                        // day;month;year format with the year raised by 40. The
                                        // day value is computed only for an active scheduler and
                                        // stays 0 otherwise.
                                        if (MainWindow.listRoomController.room.schedulers[numInstance].isActive)
                                        {
                                            BuildingDayValue(numInstance, out dayValue);
                                        }

                                        //Value
                                        obiProperty.value = dayValue.ToString();
                                    }
                                    //Monthly definition
                                    else if (readerProperty["propriete_Nom"].ToString().Contains
                                                 ("MONTHLY_DEFINITION"))
                                    {
                                        //Define day on the scheduler
                                        int monthValue = 0;

                                        // The month value follows the same rule as the day value:
                                        // summed only for an active scheduler, 0 otherwise.
                                        if (MainWindow.listRoomController.room.schedulers[numInstance].isActive)
                                        {
                                            BuildingMonthValue(numInstance, out monthValue);
                                        }

                                        //Value
                                        obiProperty.value = monthValue.ToString();
                                    }
                                    //Property empty
                                    else if (readerProperty["propriete_DefaultValue"].ToString().Equals(""))
                                    {
                                        obiProperty.value = "";
                                    }
                                    else
                                    {
                                        //Standard property
                                        obiProperty.value = readerProperty["propriete_DefaultValue"].ToString();
                                    }

                                    //List property ready to be added in the list of the Obi
                                    listProperty.Add(obiProperty);
                                }
                            }

                            //List properties created
                            objectScs.listeProperties = listProperty;
                            // Marked active. Unlike arithmetic and luminosity, nothing is inserted
                            // here. The object goes to listObject and to AddListObi.
                            objectScs.isActif = true;

                            //List of Obi been ready
                            listObject.Add(objectScs);

                            //Obi add in list Obi
                            AddListObi(objectScs, objectScs.objectName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reported and not rethrown. Objects built before the failure stay in listObject.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Building day value for open weekly's day
        /// </summary>
        /// <param name="indexScheduler">Index of the time programme</param>
        /// <param name="dayValue">Value of day</param>
        private void BuildingDayValue(int indexScheduler, out int dayValue)
        {
            //Value day table
            dayValue = 0;

            // On an exception the catch keeps whatever sum was reached so far, because dayValue is
            // updated step by step.
            try
            {
                //List day
                var listDay = MainWindow.listRoomController.room.schedulers[indexScheduler].listDay;

                //Check the day selected in the scheduler
                for (int numDay = 0; numDay < listDay.Count; numDay++)
                {
                    // For each checked day at position numDay, the inner loop adds the WEEK value
                    // at the same position in Enum.GetValues order, which sorts by underlying
                    // value. For example, checked positions 0 and 2 add the first and third WEEK
                    // values. Positions at or beyond the number of WEEK members add nothing.
                    if (listDay[numDay].isChecked)
                    {
                        //Enum day
                        for (int numEnum = 0; numEnum < Enum.GetValues(typeof(WEEK)).Length; numEnum++)
                        {
                            //Good value
                            if (numDay == numEnum)
                            {
                                //Value day
                                dayValue = dayValue + (int)Enum.GetValues(typeof(WEEK)).GetValue(numEnum);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reported and not rethrown, so the caller uses the partial sum.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Building month value for open weekly's day
        /// </summary>
        /// <param name="indexScheduler">Index of the time programme</param>
        /// <param name="monthValue">Value of mont</param>
        private void BuildingMonthValue(int indexScheduler, out int monthValue)
        {
            //Value month table
            monthValue = 0;

            // Same scheme as BuildingDayValue, applied to the scheduler's listMonth and the MONTH
            // enum.
            try
            {
                //List month
                var listMonth = MainWindow.listRoomController.room.schedulers[indexScheduler].listMonth;

                //Check the month selected in the scheduler
                for (int numMonth = 0; numMonth < listMonth.Count; numMonth++)
                {
                    // A checked month at position numMonth adds the MONTH value at that position.
                    // For example, positions 0 and 11 checked add the first and twelfth MONTH
                    // values.
                    if (listMonth[numMonth].isChecked)
                    {
                        //Enum month
                        for (int numEnum = 0; numEnum < Enum.GetValues(typeof(MONTH)).Length; numEnum++)
                        {
                            //Good value
                            if (numMonth == numEnum)
                            {
                                //Value month
                                monthValue = monthValue + (int)Enum.GetValues(typeof(MONTH)).GetValue(numEnum);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reported and not rethrown, so monthValue keeps the sum reached before the
                // failure.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }




        #endregion


        #region Obi Clockf


        /// <summary>
        /// Building Obi Clock
        /// </summary>
        private void BuildingObjectObiClock()
        {
            // Collects daylight-saving start and end times for the room's time zone and then hands
            // them to CreateObiClock. The two lists are filled together, so index k in both refers
            // to the same year.
            try
            {
                ListObjectClock = new List<ObjectSCS>();

                //List of advance of the hour
                List<double> ListTimeDaylightTransitionStart = new List<double>();

                //List of end of the advanced hour
                List<double> listTimeDaylightTransitionEnd = new List<double>();

                //Obtenir le fuseau horaire
                var zoneList = TimeZoneInfo.GetSystemTimeZones();
                // Falls back to the machine's local zone when no display name matches. The loop
                // has no break, so the last zone with an equal display name wins.
                TimeZoneInfo zone = TimeZoneInfo.Local;

                //The time zone selected for the room
                foreach (var item in zoneList)
                {
                    // Matching is exact string equality on DisplayName, so the room's TimeZone
                    // must hold the display text of a zone installed on this system.
                    if (item.DisplayName == MainWindow.listRoomController.room.TimeZone)
                    {
                        zone = item;
                    }
                }

                //Adjustment rules of the time zone
                TimeZoneInfo.AdjustmentRule[] adjustmentRules = zone.GetAdjustmentRules();

                // Covers 20 years starting with the current year. Years without a rule add no
                // entry, so each list ends up with between 0 and 20 values.
                for (int i = 0; i < 20; i++)
                {
                    //The year
                    int yearDate = System.DateTime.Now.Year + i;

                    // The array is copied into a list only to use FindIndex. The index found is
                    // also valid in adjustmentRules, which is used below.
                    List<TimeZoneInfo.AdjustmentRule> listAdjustmentRules =
                        new List<TimeZoneInfo.AdjustmentRule>(adjustmentRules);

                    //The rule of the year
                    int indexD = listAdjustmentRules.FindIndex
                        (rule => rule.DateEnd.Year >= yearDate && rule.DateStart.Year <= yearDate);

                    //The day the hour move forward
                    DateTime DateRefDaylightTransitionStart = new DateTime();

                    //The day the hour move forward with the second compter
                    double dateRefSecondDaylightTransitionStart = 0;

                    //The day the hour return with the second compter
                    double dateRefSecondDaylightTransitionEnd = 0;

                    //The day the hour return
                    DateTime dateRefDaylightTransitionEnd = new DateTime();

                    // Uses the first rule whose start and end years include the year. A zone
                    // without rules, such as one with no daylight saving, finds -1 every year, so
                    // both lists stay empty and CHANGEMENT_HEURE becomes "0".
                    if (indexD != -1)
                    {
                        //Seach the day of the change
                        GetDay(yearDate,
                               adjustmentRules[indexD].DaylightTransitionStart.DayOfWeek,
                               adjustmentRules[indexD].DaylightTransitionStart.Week,
                               adjustmentRules[indexD].DaylightTransitionStart.Month,
                               adjustmentRules[indexD].DaylightTransitionStart.TimeOfDay.Hour,
                               adjustmentRules[indexD].DaylightTransitionStart.TimeOfDay.Minute,
                               out DateRefDaylightTransitionStart,
                               out dateRefSecondDaylightTransitionStart);

                        //Search the day to return one hour
                        GetDay(yearDate,
                               adjustmentRules[indexD].DaylightTransitionEnd.DayOfWeek,
                               adjustmentRules[indexD].DaylightTransitionEnd.Week,
                               adjustmentRules[indexD].DaylightTransitionEnd.Month,
                               adjustmentRules[indexD].DaylightTransitionEnd.TimeOfDay.Hour,
                               adjustmentRules[indexD].DaylightTransitionEnd.TimeOfDay.Minute,
                               out dateRefDaylightTransitionEnd,
                               out dateRefSecondDaylightTransitionEnd);

                        //The list of day the hour move
                        ListTimeDaylightTransitionStart.Add(dateRefSecondDaylightTransitionStart);
                        // The stored values are seconds from the 1970 origin to the rule's
                        // transition date and clock time. No UTC offset is applied.
                        listTimeDaylightTransitionEnd.Add(dateRefSecondDaylightTransitionEnd);
                    }
                }

                // Only BaseUtcOffset is passed, the zone's standard offset without the daylight
                // delta.
                CreateObiClock(zone.BaseUtcOffset,
                               ListTimeDaylightTransitionStart,
                               listTimeDaylightTransitionEnd);

            }
            catch (Exception ex)
            {
                // Reported and not rethrown. If the failure comes before CreateObiClock, no clock
                // object is built.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Create Obi Clock
        /// </summary>
        /// <param name="timeSpan">The fuseau time</param>
        /// <param name="listTimeDaylightTransitionStart">List of the begin of day light</param>
        /// <param name="listDaylightTransitionEnd">List of the end of day light</param>
        private void CreateObiClock(TimeSpan timeSpan,
                                           List<double> listTimeDaylightTransitionStart,
                                           List<double> listDaylightTransitionEnd)
        {
            // Builds one clock object (object 40) per template row, with no instance loop. The
            // name therefore uses index 0 and IDENTIFIER is always "0".
            try
            {
                // Replaces the shared listObject field, discarding the previous builder's list.
                listObject = new List<ObjectSCS>();

                //Get info to tacle the Object Notification
                var reader = MainWindow.bddProducts.Command("SELECT objet_Id, objet_TypeId, " +
                "objet_Nom, objet_NbInstance FROM objet WHERE objet_Id ='40'");

                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        objectScs = new ObjectSCS();

                        //Knowing properties belong the Obi
                        int objetId = Convert.ToInt32(reader["objet_Id"]);
                        string infoText = reader["objet_Nom"].ToString();
                        Convert.ToInt32(reader["objet_TypeId"].ToString());

                        objectScs = new ObjectSCS();
                        objectScs.objectName = infoText;

                        //Knowing properties belong the Obi
                        var readerProperty = MainWindow.bddProducts.Command("SELECT p.* FROM propriete as p " +
                                                                            "WHERE objet_Id =" + objetId +
                                                                            " AND propriete_Obi=1");

                        List<Property> listProperty = new List<Property>();

                        if (readerProperty.HasRows)
                        {
                            while (readerProperty.Read())
                            {
                                //List of property Obi
                                Property obiProperty = new Property();

                                // Same labelling rule as the other builders: a non-empty
                                // propriete_Libelle marks the property for update.
                                if (readerProperty["propriete_Libelle"].ToString() != "")
                                {
                                    obiProperty.isUpdate = true;
                                }

                                //Property Name
                                obiProperty.name = readerProperty["propriete_Nom"].ToString();

                                //FIND Property Value
                                //Object Name
                                if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_NAME"))
                                {
                                    //Building name standard
                                    string buildingNameStandard = "";

                                    //Object Name    
                                    BuildPropertyNameOjectName(infoText,
                                        0,
                                        MainWindow.listRoomController.room.peripherals[0].reference,
                                        reader,
                                        out buildingNameStandard);

                                    //Value
                                    obiProperty.value = buildingNameStandard;
                                }
                                //TYPE
                                else if (readerProperty["propriete_Nom"].ToString().Contains(OTYPE))
                                {
                                    // Type id. FUSEAU further down stores the standard offset in
                                    // minutes, for example UTC+01:00 gives "60" and UTC-03:30
                                    // gives "-210".
                                    obiProperty.value = reader["objet_TypeId"].ToString();
                                }
                                //Identifier / Instance
                                else if (readerProperty["propriete_Nom"].ToString().Contains
                                                 (IDENTIFIER))
                                {
                                    //Value
                                    obiProperty.value = "0";
                                }
                                //Fuseau
                                else if (readerProperty["propriete_Nom"].ToString().Contains
                                                 ("FUSEAU"))
                                {
                                    //Value
                                    obiProperty.value = timeSpan.TotalMinutes.ToString();
                                }
                                //Saving start
                                else if (readerProperty["propriete_Nom"].ToString().Contains
                                                 ("SAVING_START"))
                                {
                                    //The Value
                                    string valueStringStart = "";

                                    //A String building of the list passed in int
                                    foreach (var item in listTimeDaylightTransitionStart)
                                    {
                                        // Each transition time is followed by ";", so values 100
                                        // and 200 give "100;200;" and an empty list gives an empty
                                        // string. Whole-second values print without a decimal
                                        // part.
                                        valueStringStart += item.ToString() + ";";
                                    }

                                    //Value
                                    obiProperty.value = valueStringStart;
                                }
                                //Saving stop
                                else if (readerProperty["propriete_Nom"].ToString().Contains
                                                ("SAVING_STOP"))
                                {
                                    //The Value
                                    string valueStringStop = "";

                                    //A String building of the list passed in int
                                    foreach (var item in listDaylightTransitionEnd)
                                    {
                                        // Built the same way as SAVING_START, so both strings have
                                        // the same number of entries.
                                        valueStringStop += item.ToString() + ";";
                                    }

                                    //Value
                                    obiProperty.value = valueStringStop;
                                }
                                else if (readerProperty["propriete_Nom"].ToString().Contains
                                                ("CHANGEMENT_HEURE"))
                                {
                                    // Daylight-saving handling is enabled ("1") when at least one
                                    // year produced a transition.
                                    if (listTimeDaylightTransitionStart.Count == 0)
                                    {
                                        obiProperty.value = "0";
                                    }
                                    else
                                    {
                                        obiProperty.value = "1";
                                    }
                                }

                                //List property ready to be added in the list of the Obi
                                listProperty.Add(obiProperty);
                            }
                        }

                        //List properties created
                        objectScs.listeProperties = listProperty;
                        // Properties that match none of the names above get no value here. There
                        // is no fallback to propriete_DefaultValue, unlike the other builders.
                        objectScs.isActif = true;

                        //List of Obi been ready
                        listObject.Add(objectScs);

                        //Obi add in list Obi
                        AddListObi(objectScs, objectScs.objectName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reported and not rethrown. The clock object is then missing from listObject and
                // from AddListObi.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Get day from x day to x week
        /// </summary>
        /// <param name="year">The year</param>
        /// <param name="day">The day</param>
        /// <param name="nbWeek">Number of week</param>
        /// <param name="month">ef month</param>
        /// <param name="hour">Time hour</param>
        /// <param name="minutes">Time minutes</param>
        /// <param name="dateRef">The good day</param>
        private void GetDay(int year, DayOfWeek day,
                           int nbWeek, int month,
                           int hour, int minutes,
                           out DateTime dateRef, out double dateRefSecond)
        {
            // If a later step throws, for example because the computed day does not exist in the
            // month, the catch keeps these outputs: the first of the month at midnight and 0
            // seconds.
            dateRef = new DateTime(year, month, 1);
            dateRefSecond = 0;

            // Result day = first-Sunday offset + 7 per extra week + weekday step. Example: a
            // 31-day month starting on a Wednesday, Sunday, week 5. The offset is 4, three added
            // weeks give 25, and Sunday adds 1, so the result is day 26, the last Sunday of that
            // month.
            try
            {
                //Calendar
                System.Globalization.Calendar Calendar =
                    System.Globalization.CultureInfo.InvariantCulture.Calendar;

                //AdjustementRule Time
                System.Globalization.DateTimeFormatInfo format =
                    System.Globalization.DateTimeFormatInfo.CurrentInfo;

                //Get the day number in the month
                int theDayNumber = Calendar.GetDaysInMonth(year, month);

                //Get the first day of the month
                DateTime theFirstDay = new DateTime(year, month, 1);

                //Get the week number
                Calendar.GetWeekOfYear(theFirstDay, format.CalendarWeekRule, DayOfWeek.Sunday);

                //Gest the first Sunday to the first day of the month
                TheFirstDayToFirstSunday(theFirstDay, out int week);

                //Calculate how many day in x week
                NbDayWithWeekCompleted(week, theDayNumber, nbWeek, out int theDay);

                //Set the the a Sunday to the last day of the given day
                TheLastSundayTotheDay(day, out int nbToLastDay);

                //Add the day to the good
                theDay += nbToLastDay;

                //Set the date
                dateRef = new DateTime(year, month, theDay, hour, minutes, 0);

                //The date refence
                dateRefSecond = MakeTime(dateRef);
            }
            catch (Exception ex)
            {
                // Reported and not rethrown. The caller receives the fallback values set before
                // the try.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Set the date in second
        /// </summary>
        /// <param name="date">The date</param>
        /// <returns>The date in resend</returns>
        private double MakeTime(DateTime date)
        {
            // Counts seconds from midnight of the 1970 origin to the given date. DateTime.Kind is
            // ignored, so for example a date one day later gives 86400.
            DateTime originTime = new DateTime(1970, 1, 1);
            return date.Subtract(originTime).TotalSeconds;
        }

        /// <summary>
        /// How many day with a number of week
        /// </summary>
        /// <param name="firstSunday">Number of day beatween the first day and the first sunday</param>
        /// <param name="nbDay">End of month day</param>
        /// <param name="nbWeek">Number of week</param>
        /// <param name="theDay">The day with the nb week</param>
        private void NbDayWithWeekCompleted(int firstSunday,
                                            int nbDay,
                                            int nbWeek,
                                            out int theDay)
        {
            // Starts from the zero-based offset of the first Sunday. An nbWeek of 1 or less adds
            // no weeks.
            theDay = firstSunday;

            try
            {
                //Calculate how many day in x week; the first Sunday already counts as the first week
                for (int week = 1; week < nbWeek; week++)
                {
                    // A week is added only while the result stays below nbDay - 7, so a week
                    // number larger than the month has stops at the last fitting week. Example: 30
                    // days, offset 0, nbWeek 5 gives 0, 7, 14, 21, 28.
                    if ((theDay) < (nbDay - 7))
                    {
                        theDay = theDay + 7;
                    }
                }
            }
            catch (Exception ex)
            {
                // Reported and not rethrown, so theDay keeps the value reached so far.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Tacle day to day
        /// </summary>
        /// <param name="theDay">Day in argument</param>
        /// <param name="value">The value of day to day</param>
        private void TheLastSundayTotheDay(DayOfWeek theDay,
                                           out int value)
        {
            value = 0;

            try
            {
                // Turns the Sunday offset into a calendar day. Sunday adds 1 (offset 29 becomes
                // the 30th), and other days add their distance from the previous Sunday plus 1.
                // Saturday adds 7.
                switch (theDay)
                {
                    case DayOfWeek.Monday:
                        value = 2;
                        break;
                    case DayOfWeek.Tuesday:
                        value = 3;
                        break;
                    case DayOfWeek.Wednesday:
                        value = 4;
                        break;
                    case DayOfWeek.Thursday:
                        value = 5;
                        break;
                    case DayOfWeek.Friday:
                        value = 6;
                        break;
                    case DayOfWeek.Saturday:
                        value = 7;
                        break;
                    case DayOfWeek.Sunday:
                        value = 1;
                        break;
                    // All seven named DayOfWeek values are handled. Only a value outside the enum
                    // reaches default, which leaves 0.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Tacle the firstDay to the first sunday
        /// </summary>
        /// <param name="theFirstDay">The first day off the month</param>
        /// <param name="value">The ond sunday of the month</param>
        private void TheFirstDayToFirstSunday(DateTime theFirstDay,
                                              out int value)
        {
            // Returns the zero-based distance from day 1 to the first Sunday, in the range 0 to 6.
            // For example, a month starting on a Thursday gives 3, so its first Sunday is the 4th.
            value = 0;

            try
            {
                switch (theFirstDay.DayOfWeek)
                {
                    case DayOfWeek.Monday:
                        value = 6;
                        break;
                    case DayOfWeek.Tuesday:
                        value = 5;
                        break;
                    case DayOfWeek.Wednesday:
                        value = 4;
                        break;
                    case DayOfWeek.Thursday:
                        value = 3;
                        break;
                    case DayOfWeek.Friday:
                        value = 2;
                        break;
                    case DayOfWeek.Saturday:
                        value = 1;
                        break;
                    case DayOfWeek.Sunday:
                        value = 0;
                        break;
                    default:
                        // Only a DayOfWeek value outside the enum reaches default, which leaves 0.
                        break;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Determine if the units and he selected onto the
        /// the scenario/ If so, then it is will be configured
        /// And it is then passing to the next read as previously
        /// Planned and used onto the adresse up to the last available
        /// unit.  
        /// </summary>
        /// <param name="periph">The scenario Flex IO device</param>
        /// <param name="unitNumber">The unit number</param>
        private bool UnitIsUsedInScenario(Peripheral periph, int unitNumber)
        {
            // For a Flex scenario device, the unit counts as used only when its listinput entry at
            // unitNumber is occupied. Every other device reports all units as used. There is no
            // try, so an index past the end of listinput throws to the caller.
            if (CommonHelpers.IsAFlexScenario(periph))
            {
                //Unit is used in a Scenario
                return periph.listinput[unitNumber].isOccupied;
            }
            else
            {
                return true;
            }
        }

        #endregion
    }
}
