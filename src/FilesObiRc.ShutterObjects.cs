/*
 * Turns a shutter reference into ObjectSCS entries. It reads object rows and their properties from
 * the product database, then fills each property from the peripheral p, from address counters, or
 * from database defaults. Two separate if branches run: one is keyed on the reference argument and
 * one on p.reference, and one call can add objects from both. Within each branch Shutter rows are
 * read before Actuator rows, and the F411/4 branch reads that pair twice with different instance
 * numbers. The counters, nbInstance, objectScs, listObject and the readers are declared outside
 * this method, so each call depends on the state earlier calls left.
 */
using static Product_Configuration_Tool.AProject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data.SQLite;

namespace Product_Configuration_Tool
{
    public partial class FilesObiRc
    {
        /// <summary>
        /// Builds the SCS objects for a shutter product from the product database. The result
        /// always contains the Shutter objects before the Actuator objects for each block. Shutter
        /// objects are marked active and Actuator objects inactive. Any exception is passed to the
        /// shared error handler, and the list built up to that point is returned, so callers can
        /// receive a partial list rather than an exception.
        /// </summary>
        public List<ObjectSCS> BuildingFileShutter(string reference, string modeConfig, Peripheral p)
        {
            // A fresh list is used on every call, but the address counters ADDR, adressKeyCard,
            // adressAccessCode and adress are fields that are not reset here. Each object added
            // moves one of them on, so the addresses continue from the previous call.
            listObject = new List<ObjectSCS>();

            // Everything below runs inside one try, so a failed conversion, a list index out of
            // range or a database error stops the build where it happens. For example, take
            // InputOrOutput 0, an empty listinput and no 1A or 1B slot: the first
            // OBJECT_IDENTIFIER property reads listinput[0] and throws. Every object added before
            // that row is still returned by the catch path below.
            try
            {
                // type is declared once and reused by every row of every block. Each row
                // overwrites it before any address or counter test reads it, so the starting value
                // 0 never chooses a counter.
                int type = 0;
                // productsSCS is declared outside this method and gets a new AProject on every
                // call, before any query runs.
                productsSCS = new AProject();
            
                // This branch tests the reference parameter, while the F411/4 branch below tests
                // p.reference. Only a matching reference string produces any objects. Any other
                // value returns an empty list.
                if (reference == "003842 Shutter"||reference=="F411/2 Shutter")
                {
                    // The Actuator rows always come from the F411/2 reference, whatever reference
                    // was passed in. This query runs before the Shutter query but is read only
                    // after all Shutter rows are handled, which keeps the Shutter objects first in
                    // the list.
                    readerActuator = MainWindow.bddProducts.Command("SELECT o.objet_Id, o.objet_TypeId, o.objet_Nom, o.objet_NbInstance, r.reference_Id, reference_description, r.reference_Nb, ps.product_scs_DeviceModel, ps.product_scs_NbUnit, knc.ko_no_config_Value, k.ko_Value, k.ko_Id " +
                                      "FROM reference as r " + 
                                      " LEFT JOIN product_scs as ps ON ps.product_scs_Id= r.product_scs_Id" +
                                      " LEFT JOIN objet_has_reference as ohr ON ohr.reference_Id= r.reference_Id " +
                                      " LEFT JOIN objet as o ON ohr.object_Id = o.objet_Id " +
                                      
                                      " LEFT JOIN ko_no_config as knc ON knc.ko_no_config_Id = r.ko_no_config_Id" +
                                      " LEFT JOIN ko as k ON k.ko_Id = ohr.ko_Id" +
                                      " WHERE reference_Ref = 'F411/2' " + "AND objet_Nom LIKE '%Actuator%'");
                    // Single quotes in the reference are doubled so that the value stays a single
                    // SQL string literal. A null reference becomes an empty string, which matches
                    // no rows. The Shutter rows are selected from the reference actually passed
                    // in.
                    readerShutter = MainWindow.bddProducts.Command("SELECT o.objet_Id, o.objet_TypeId, o.objet_Nom, o.objet_NbInstance, r.reference_Id, reference_description, r.reference_Nb, ps.product_scs_DeviceModel, ps.product_scs_NbUnit, knc.ko_no_config_Value, k.ko_Value, k.ko_Id " +
                                      "FROM reference as r " +
                                      " LEFT JOIN product_scs as ps ON ps.product_scs_Id= r.product_scs_Id" +
                                      " LEFT JOIN objet_has_reference as ohr ON ohr.reference_Id= r.reference_Id " +
                                      " LEFT JOIN objet as o ON ohr.object_Id = o.objet_Id " +

                                      " LEFT JOIN ko_no_config as knc ON knc.ko_no_config_Id = r.ko_no_config_Id" +
                                      " LEFT JOIN ko as k ON k.ko_Id = ohr.ko_Id" +
                                      " WHERE reference_Ref = '" + (reference ?? "").Replace("'", "''") + "' " + "AND objet_Nom LIKE '%Shutter%'");
                    // HasRows is false when the Shutter query matched nothing, for example for a
                    // reference with no row in the reference table. The Actuator rows are still
                    // read further down, so the list can then hold Actuator objects only.
                    if (readerShutter.HasRows)
                    {
                        // Read moves a forward-only cursor, so each Shutter row is seen once. This
                        // reader stays on its current row while the nested property reader runs,
                        // which is why reference_description read inside the property loop belongs
                        // to the row being built.
                        while (readerShutter.Read() )
                        {
                            // A Sensor peripheral skips the luminosity input object. Every other
                            // peripheral type keeps all rows.
                            if(p.type != PeripheralType.Sensor || (p.type == PeripheralType.Sensor && readerShutter["objet_Nom"].ToString()!= "OBJECT_INPUT_LUMINOSITY_SCS"))
                            { 
                                // objectScs is assigned a new ObjectSCS for each row that passes
                                // the Sensor filter, before the SCS name test decides whether
                                // anything is built from it.
                                objectScs = new ObjectSCS();
                                // The WHERE clause keeps only rows whose objet_Nom passes LIKE. A
                                // row where the LEFT JOIN found no object has a NULL name, and
                                // NULL fails LIKE, so every row here has a matched object and
                                // objet_Id is never DBNull when converted.
                                int objet_Id = Convert.ToInt32(readerShutter["objet_Id"]);
                                // The name is kept in a local so that the unit loop below can
                                // reuse it without reading the column again.
                                string objet_Nom = readerShutter["objet_Nom"].ToString();
                                // The object type id decides which address counter is used below
                                // and which counter is advanced after the object is added.
                                type = Convert.ToInt32(readerShutter["objet_TypeId"].ToString());
                                // The instance number restarts at 0 for each Shutter row, so it
                                // counts only the units of this one row.
                                nbInstance = 0;
                                // Only objects whose name contains "SCS" are built. Other rows
                                // still overwrite type and nbInstance but add nothing to the list.
                                if (readerShutter["objet_Nom"].ToString().Contains("SCS"))
                                {
                                    // One object is built per unit given by reference_Nb. If
                                    // reference_Nb is 0, no object is built. A non-numeric value
                                    // throws and ends the whole build.
                                    for (int numUnit = Convert.ToInt32(readerShutter["reference_Nb"].ToString()), j = 0; j < numUnit; j++)
                                    {
                                        // objet_Nom is the same for every unit of this row. The
                                        // units are told apart only by their properties, through
                                        // nbInstance and the counters.
                                        objectScs.objectName = objet_Nom;

                                        // The properties are read again for every unit, because
                                        // each unit needs its own values for address, name and
                                        // identifier.
                                        SQLiteDataReader readerProperty = MainWindow.bddProducts.Command("SELECT p.* FROM propriete as p WHERE objet_Id =" + objet_Id.ToString() + " AND propriete_Obi=1");
                                        // A new property list is made on every pass of the unit
                                        // loop. When the object has no property flagged
                                        // propriete_Obi=1, the list stays empty and the object is
                                        // still added, with no properties.
                                        List<Property> listProperty = new List<Property>();
                                        // objet_Id came from Convert.ToInt32, so the property
                                        // query text above contains only the digits and sign of an
                                        // integer. HasRows false here skips straight to attaching
                                        // the empty list.
                                        if (readerProperty.HasRows)
                                        {
                                            // Properties are handled in the order the database
                                            // returns them. Each one goes through a single chain
                                            // of name tests where the first match wins, so a name
                                            // containing both ADDRESS and OBJECT_NAME is treated
                                            // as an address.
                                            while (readerProperty.Read())
                                            {

                                                // Each property starts from the defaults of
                                                // Property, and only isUpdate, name and value are
                                                // set here.
                                                Property property = new Property();
                                                // The label is compared as text. A NULL label
                                                // converts to an empty string through ToString and
                                                // leaves isUpdate at its default, exactly like an
                                                // empty label.
                                                if (readerProperty["propriete_Libelle"].ToString() != "")
                                                {
                                                    // A property with a non-empty label is flagged as
                                                    // updatable. Properties with an empty label keep the
                                                    // default flag of Property.
                                                    property.isUpdate = true;
                                                }
                                                // The name is stored as read. The tests below use
                                                // Contains, which compares case-sensitively, so a
                                                // name spelled Address instead of ADDRESS skips the
                                                // address branch and falls through to the
                                                // default-value branch.
                                                property.name = readerProperty["propriete_Nom"].ToString();
                                                // Any property whose name contains "ADDRESS" takes
                                                // its value from the counter that belongs to the
                                                // object type. An object with several address
                                                // properties gives the same value to all of them,
                                                // because the counter moves on only after the object
                                                // is finished.
                                                if (readerProperty["propriete_Nom"].ToString().Contains("ADDRESS"))
                                                {
                                                    // Type 506 reads ADDR, 511 reads adressKeyCard, 530
                                                    // and 531 read adressAccessCode for the two DNDMUR
                                                    // properties, 524 is computed from the thermostat
                                                    // zone, and every other type reads adress. For
                                                    // example, with ADDR at 12, each address property of
                                                    // a type 506 object gets "12".
                                                    if (type.Equals(506))
                                                    {
                                                        // ADDR is read but not changed here. It is advanced
                                                        // only after the whole object has been added to the
                                                        // list.
                                                        property.value = ADDR.ToString();
                                                    }
                                                    else if (type.Equals(511))
                                                    {
                                                        // With adressKeyCard at 3, every address property of
                                                        // this type 511 object gets "3", and the next type
                                                        // 511 object gets "4" after the increment further
                                                        // down.
                                                        property.value = adressKeyCard.ToString();
                                                    }
                                                    else if (type.Equals(530) || type.Equals(531))
                                                    {
                                                        // The two DNDMUR address properties take the
                                                        // access-code counter. Other address properties of
                                                        // these types use the general counter only for an
                                                        // IndicatorMrDndRfid peripheral and are "0"
                                                        // otherwise.
                                                        if (property.name == "PROP_SCS_DNDMUR_IND_ADDRESS" || property.name == "PROP_SCS_DNDMUR_CDE_ADDRESS")
                                                            property.value = adressAccessCode.ToString();
                                                        else if (p.type == PeripheralType.IndicatorMrDndRfid)
                                                            property.value = adress.ToString();
                                                        else
                                                            property.value = "0";
                                                    }
                                                    else if (type.Equals(524))
                                                    {
                                                        // Type 524 gets its address from the thermostat zone
                                                        // of p and never advances any counter.
                                                        CalculAddressThermostat(p.infoThermo.z, out property.value);
                                                    }
                                                    else
                                                        property.value = adress.ToString();

                                                }
                                                else if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_NAME"))
                                                {
                                                    // The name is the peripheral's info, or the
                                                    // reference description when info is empty, with
                                                    // spaces turned into underscores and the instance
                                                    // number appended. For example, "Living room" with
                                                    // instance 1 gives "Living_room_N°_1".
                                                    if(p.info!=""&&p.info!=null)
                                                        property.value = p.info.Replace(" ", "_") + "_N°_" + nbInstance.ToString();
                                                    else
                                                        property.value = readerShutter["reference_description"].ToString().Replace(" ", "_") + "_N°_" + nbInstance.ToString();
                                                }
                                                else if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_TYPE"))
                                                {
                                                    // The value is the same objet_TypeId column that was
                                                    // converted into type, so the stored text and the
                                                    // counter chosen for this object come from one
                                                    // field. For example, 506 gives "506".
                                                    property.value = readerShutter["objet_TypeId"].ToString();
                                                }
                                                else if (readerProperty["propriete_Nom"].ToString().Contains("STATE_RECALL_ENABLE"))
                                                {
                                                    // In the F411/2 Shutter block, state recall is
                                                    // enabled with "1". The F411/4 Shutter blocks set
                                                    // "0" instead.
                                                    property.value = "1";
                                                }
                                                else if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_IDENTIFIER"))
                                                {
                                                    // An InputOrOutput value of 0 takes the identifier
                                                    // from the named input slots. Any other value
                                                    // indexes listOutput by nbInstance, which must then
                                                    // have more than nbInstance entries.
                                                    if ((int)p.InputOrOutput == 0)
                                                    {
                                                        // FindIndex returns -1 when no input has that name,
                                                        // so each element variable is either a position in
                                                        // listinput or -1. The six lookups run again for
                                                        // every OBJECT_IDENTIFIER property, and listinput
                                                        // must not be null on this path.
                                                        int element1A = p.listinput.FindIndex(inst => inst.name == "1A"),//si l'on trouve les numeros d'instance correspondant au choix on les applique
                                                        element1B = p.listinput.FindIndex(inst => inst.name == "1B"),
                                                        element2A = p.listinput.FindIndex(inst => inst.name == "2A"),
                                                        element2B = p.listinput.FindIndex(inst => inst.name == "2B"),
                                                        element3A = p.listinput.FindIndex(inst => inst.name == "3A"),
                                                        element3B = p.listinput.FindIndex(inst => inst.name == "3B");

                                                        // Instance 0 prefers 1B and falls back to 1A only
                                                        // when 1B is absent. Instance 1 prefers 2B over 2A.
                                                        if ((element1A != -1 || element1B != -1) && nbInstance == 0)
                                                        {
                                                            // Worked cases for instance 0: only 1A present gives
                                                            // 1A, only 1B present gives 1B, and both present
                                                            // gives 1B, because the first test requires 1B to be
                                                            // absent.
                                                            if (element1A != -1 && element1B == -1)
                                                                property.value = p.listinput[element1A].numInstance;
                                                            else
                                                                property.value = p.listinput[element1B].numInstance;
                                                        }
                                                        else if ((element2A != -1 || element2B != -1) && nbInstance == 1)
                                                        {
                                                            // For instance 1, both 2A and 2B present gives 2B,
                                                            // and only 2A present gives 2A. Instance numbers
                                                            // above 2 never match a named slot and always go to
                                                            // the position fallback.
                                                            if (element2B != -1)
                                                                property.value = p.listinput[element2B].numInstance;
                                                            else
                                                                property.value = p.listinput[element2A].numInstance;
                                                        }
                                                        else if ((element3A != -1 || element3B != -1) && nbInstance == 2)
                                                        {
                                                            // For instance 2, 3B is preferred over 3A.
                                                            property.value = p.listinput[element3B != -1 ? element3B : element3A].numInstance;
                                                        }
                                                        else
                                                        {
                                                            // When no named slot applies, the input list is
                                                            // indexed by position. For example, instance 1 with
                                                            // no 2A or 2B slot takes listinput[1].
                                                            property.value = p.listinput[nbInstance].numInstance;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // The output path ignores the named slots and uses
                                                        // nbInstance as a position, so unit 0 reads
                                                        // listOutput[0] and unit 1 reads listOutput[1]. A
                                                        // list that is too short throws, and the catch ends
                                                        // the build.
                                                        property.value = p.listOutput[nbInstance].instance.numInstance;
                                                    }

                                                }
                                                else
                                                { 
                                                    // A PROP_SCS_OUTPUT_DIMMER_LOAD_TYPE property on
                                                    // references 002612 or BMDI1002 is forced to "1".
                                                    // Every other property takes its database default,
                                                    // with any "%" removed.
                                                    if (readerProperty["propriete_Nom"].ToString() == "PROP_SCS_OUTPUT_DIMMER_LOAD_TYPE" && (p.reference == "002612" || p.reference == "BMDI1002"))
                                                    {
                                                        // The forced "1" depends on p.reference, not on the
                                                        // reference argument. It therefore applies whenever
                                                        // the peripheral carries one of those two
                                                        // references, whichever shutter reference was
                                                        // passed.
                                                        property.value = "1";
                                                    }
                                                    else
                                                    {
                                                        // For example, a default of "50%" becomes "50". A
                                                        // NULL default becomes an empty string through
                                                        // ToString, so the value is then empty.
                                                        property.value = readerProperty["propriete_DefaultValue"].ToString().Replace("%", "");
                                                    }
                                                }
                                        
                                                // Every branch of the chain above assigns value, so
                                                // each property added here carries a value, which
                                                // may be an empty string.
                                                listProperty.Add(property);
                                            }
                                        }
                                        // The list is attached only after all properties are read.
                                        // An exception inside the property loop therefore leaves
                                        // this object neither given properties nor added to
                                        // listObject.
                                        objectScs.listeProperties = listProperty;
                                        // The Shutter objects are created active. The Actuator
                                        // objects built below are created inactive.
                                        objectScs.isActif = true;
                                        // The object is added before the counters move, so the
                                        // addresses stored in it are the counter values from
                                        // before this unit's increment.
                                        listObject.Add(objectScs);
                                        // With reference_Nb 3, the units get instance numbers 0, 1
                                        // and 2 and names ending _N°_0, _N°_1 and _N°_2. On the
                                        // input path their identifiers come from the 1A/1B, 2A/2B
                                        // and 3A/3B slots in turn.
                                        nbInstance += 1;
                                        // Each counter moves on once per object, and only the
                                        // counter of this object's type. This keeps addresses
                                        // unique within each type family.
                                        if (type.Equals(506))
                                        {
                                            // For example, two type 506 units starting with ADDR
                                            // at 4 get the addresses "4" and "5", and ADDR is 6
                                            // when the loop ends. That value carries over into the
                                            // next object and the next call.
                                            ADDR++;
                                        }
                                        else if (type.Equals(511))
                                        {
                                            // Only a type 511 object moves adressKeyCard, so
                                            // key-card addresses run without gaps across all the
                                            // objects of that type built in this call.
                                            adressKeyCard++;
                                        }
                                        else if (type.Equals(530) || type.Equals(531))
                                        {
                                            // One increment is made per object of type 530 or 531.
                                            // For an IndicatorMrDndRfid peripheral these types
                                            // also read adress, but they never advance it.
                                            adressAccessCode++;
                                        }
                                        else if (!type.Equals(524))
                                        {
                                            // Any type id not named in the tests above advances
                                            // adress, while type 524 falls through without moving
                                            // a counter.
                                            adress++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The Actuator query is fixed to F411/2. A call with reference "003842
                    // Shutter" therefore takes its Shutter objects from 003842 rows and its
                    // Actuator objects from F411/2 rows.
                    if (readerActuator.HasRows)
                    {
                        // Actuator addresses come from the counters after all Shutter units have
                        // advanced them. For example, if the Shutter units used adress 20 and 21,
                        // a general-type Actuator gets 22.
                        while(readerActuator.Read())
                        {
                            // The name comparison is exact and case-sensitive, so the filter only
                            // drops a row named exactly OBJECT_INPUT_LUMINOSITY_SCS, and only for
                            // a Sensor peripheral.
                            if (p.type != PeripheralType.Sensor || (p.type == PeripheralType.Sensor && readerActuator["objet_Nom"].ToString() != "OBJECT_INPUT_LUMINOSITY_SCS"))
                            { 
                                // A new ObjectSCS is assigned for every Actuator row that passes
                                // the Sensor filter, so Actuator objects never share an instance
                                // with the Shutter objects added above.
                                objectScs = new ObjectSCS();
                                // As with Shutter rows, the LIKE filter in the query guarantees a
                                // matched object, so objet_Id is never DBNull here.
                                int objet_Id = Convert.ToInt32(readerActuator["objet_Id"]);
                                string objet_Nom = readerActuator["objet_Nom"].ToString();

                                // type now holds the Actuator row's id and replaces the last
                                // Shutter value. The address branch and the counter chosen at the
                                // end of this object both follow it.
                                type = Convert.ToInt32(readerActuator["objet_TypeId"].ToString());
                                // The Actuator row is built once, not once per reference_Nb, and
                                // always as instance 0.
                                nbInstance = 0;
                                // LIKE in SQLite ignores ASCII case, so the query can return a row
                                // whose name has actuator in lower case. This Contains check is
                                // case-sensitive, though, and builds nothing unless the name holds
                                // an upper-case SCS.
                                if (readerActuator["objet_Nom"].ToString().Contains("SCS"))
                                {
                                    objectScs.objectName = objet_Nom;

                                    // The Actuator object has no unit loop around it, so its
                                    // properties are read once per row and it yields exactly one
                                    // object.
                                    SQLiteDataReader readerProperty = MainWindow.bddProducts.Command("SELECT p.* FROM propriete as p WHERE objet_Id =" + objet_Id.ToString() + " AND propriete_Obi=1");
                                    // An Actuator object with no flagged properties is still
                                    // added, with an empty property list.
                                    List<Property> listProperty = new List<Property>();
                                    if (readerProperty.HasRows)
                                    {
                                        // This chain differs from the Shutter one in two ways: it
                                        // has no STATE_RECALL_ENABLE branch, and it handles the
                                        // actuator identifier property on its own.
                                        while (readerProperty.Read())
                                        {
                                            Property property = new Property();
                                            if (readerProperty["propriete_Libelle"].ToString() != "")
                                            {
                                                property.isUpdate = true;
                                            }
                                            property.name = readerProperty["propriete_Nom"].ToString();
                                            // An address property here uses the counters as the
                                            // Shutter units left them. For example, ADDR is 7
                                            // after two type 506 Shutter units that started at 5.
                                            if (readerProperty["propriete_Nom"].ToString().Contains("ADDRESS"))
                                            {
                                                if (type.Equals(506))
                                                {
                                                    property.value = ADDR.ToString();
                                                }
                                                else if (type.Equals(511))
                                                {
                                                    property.value = adressKeyCard.ToString();
                                                }
                                                else if (type.Equals(530) || type.Equals(531))
                                                {
                                                    if (property.name == "PROP_SCS_DNDMUR_IND_ADDRESS" || property.name == "PROP_SCS_DNDMUR_CDE_ADDRESS")
                                                        property.value = adressAccessCode.ToString();
                                                    else if (p.type == PeripheralType.IndicatorMrDndRfid)
                                                        property.value = adress.ToString();
                                                    else
                                                        property.value = "0";
                                                }
                                                else if (type.Equals(524))
                                                {
                                                    
                                                    // property.value is passed as an out argument, so
                                                    // whatever CalculAddressThermostat assigns replaces
                                                    // it. The zone is read from p.infoThermo, so
                                                    // p.infoThermo must be set for a type 524 object or
                                                    // the build stops in the catch.
                                                    CalculAddressThermostat(p.infoThermo.z, out property.value);
                                                    
                                                }
                                                else
                                                    property.value = adress.ToString();

                                            }
                                            else if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_NAME"))
                                            {
                                                // With nbInstance set to 0 for the row, the Actuator
                                                // name always ends _N°_0. For example, a p.info of
                                                // "Kitchen" gives "Kitchen_N°_0".
                                                if (p.info != "" && p.info != null)
                                                    property.value = p.info.Replace(" ", "_") + "_N°_" + nbInstance.ToString();
                                                else
                                                    property.value = readerActuator["reference_description"].ToString().Replace(" ", "_") + "_N°_" + nbInstance.ToString();
                                            }
                                            else if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_TYPE"))
                                            {
                                                // The type text comes from the Actuator row, not
                                                // from the Shutter rows read earlier.
                                                property.value = readerActuator["objet_TypeId"].ToString();
                                            }
                                            else if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_IDENTIFIER") && property.name != "PROP_SCS_OUTPUT_ACTUATOR_OBJECT_IDENTIFIER")
                                            {
                                                // Apart from the excluded actuator identifier, every
                                                // OBJECT_IDENTIFIER property resolves as for
                                                // instance 0. On the input path that is 1B, then 1A,
                                                // then listinput[0]; on the output path it is
                                                // listOutput[0].
                                                if ((int)p.InputOrOutput == 0)
                                                {
                                                    int element1A = p.listinput.FindIndex(inst => inst.name == "1A"),//si l'on trouve les numeros d'instance correspondant au choix on les applique
                                                    element1B = p.listinput.FindIndex(inst => inst.name == "1B"),
                                                    element2A = p.listinput.FindIndex(inst => inst.name == "2A"),
                                                    element2B = p.listinput.FindIndex(inst => inst.name == "2B"),
                                                    element3A = p.listinput.FindIndex(inst => inst.name == "3A"),
                                                    element3B = p.listinput.FindIndex(inst => inst.name == "3B");

                                                    if ((element1A != -1 || element1B != -1) && nbInstance == 0)
                                                    {
                                                        if (element1A != -1 && element1B == -1)
                                                            property.value = p.listinput[element1A].numInstance;
                                                        else
                                                            property.value = p.listinput[element1B].numInstance;
                                                    }
                                                    else if ((element2A != -1 || element2B != -1) && nbInstance == 1)
                                                    {
                                                        if (element2B != -1)
                                                            property.value = p.listinput[element2B].numInstance;
                                                        else
                                                            property.value = p.listinput[element2A].numInstance;
                                                    }
                                                    else if ((element3A != -1 || element3B != -1) && nbInstance == 2)
                                                    {
                                                        property.value = p.listinput[element3B != -1 ? element3B : element3A].numInstance;
                                                    }
                                                    else
                                                    {
                                                        property.value = p.listinput[nbInstance].numInstance;
                                                    }
                                                }
                                                else
                                                {
                                                    // On the output path the Actuator reads
                                                    // listOutput[0], the same entry as the first Shutter
                                                    // unit.
                                                    property.value = p.listOutput[nbInstance].instance.numInstance;
                                                }

                                            }
                                            else if (property.name == "PROP_SCS_OUTPUT_ACTUATOR_OBJECT_IDENTIFIER")
                                            {
                                                // The name exclusion in the OBJECT_IDENTIFIER test
                                                // is what lets this branch be reached. Without it,
                                                // the actuator identifier would be filled from the
                                                // input or output lists instead of being left empty.
                                                property.value = "";
                                            }
                                            else
                                            {
                                                // A STATE_RECALL_ENABLE property of an Actuator
                                                // object lands in this else, because this chain has
                                                // no branch for it. It takes its database default,
                                                // with any percent sign removed.
                                                if (readerProperty["propriete_Nom"].ToString() == "PROP_SCS_OUTPUT_DIMMER_LOAD_TYPE" && (p.reference == "002612" || p.reference == "BMDI1002"))
                                                {
                                                    property.value = "1";
                                                }
                                                else
                                                {
                                                    property.value = readerProperty["propriete_DefaultValue"].ToString().Replace("%", "");
                                                }
                                            }
                                            // Properties are added in database order, and every
                                            // branch above has set a value, which may be an empty
                                            // string.
                                            listProperty.Add(property);
                                        }
                                    }
                                    objectScs.listeProperties = listProperty;
                                    objectScs.isActif = false;

                                    // The Actuator object is added after all F411/2 Shutter
                                    // objects, which keeps the Shutter-then-Actuator order for
                                    // this block.
                                    listObject.Add(objectScs);
                                    // nbInstance is declared outside this method, so it keeps the
                                    // last value set here after the loop. Each new Actuator row
                                    // sets it back to 0 before use.
                                    nbInstance += 1;
                                    // Actuator objects advance the same counters as Shutter
                                    // objects, so the next object of the same family, in this or a
                                    // later call, gets the following number.
                                    if (type.Equals(506))
                                    {
                                        ADDR++;
                                    }
                                    else if (type.Equals(511))
                                    {
                                        adressKeyCard++;
                                    }
                                    else if (type.Equals(530) || type.Equals(531))
                                    {
                                        adressAccessCode++;
                                    }
                                    else if (!type.Equals(524))
                                    {
                                        adress++;
                                    }
                                }
                            }
                        }
                    }
                }

                //constitution pour un shutter 202100040662 F411/4
                if (p.reference == "F411/4 Shutter" || p.reference == "003844 Shutter")
                {
                    //partie SCS
                    readerActuator = MainWindow.bddProducts.Command("SELECT o.objet_Id, o.objet_TypeId, o.objet_Nom, o.objet_NbInstance, r.reference_Id, reference_description, r.reference_Nb, ps.product_scs_DeviceModel, ps.product_scs_NbUnit, knc.ko_no_config_Value, k.ko_Value, k.ko_Id " +
                                      "FROM reference as r " +
                                      " LEFT JOIN product_scs as ps ON ps.product_scs_Id= r.product_scs_Id" +
                                      " LEFT JOIN objet_has_reference as ohr ON ohr.reference_Id= r.reference_Id " +
                                      " LEFT JOIN objet as o ON ohr.object_Id = o.objet_Id " +

                                      " LEFT JOIN ko_no_config as knc ON knc.ko_no_config_Id = r.ko_no_config_Id" +
                                      " LEFT JOIN ko as k ON k.ko_Id = ohr.ko_Id" +
                                      " WHERE reference_Ref = 'F411/4' " + "AND objet_Nom LIKE '%Actuator%'");
                    // This branch is a separate if, not an else, so one call can add objects from
                    // both branches. Its test reads p.reference, while the Shutter query filters
                    // on the reference argument with quotes doubled, and the Actuator query above
                    // is fixed to F411/4.
                    readerShutter = MainWindow.bddProducts.Command("SELECT o.objet_Id, o.objet_TypeId, o.objet_Nom, o.objet_NbInstance, r.reference_Id, reference_description, r.reference_Nb, ps.product_scs_DeviceModel, ps.product_scs_NbUnit, knc.ko_no_config_Value, k.ko_Value, k.ko_Id " +
                          "FROM reference as r " +
                          " LEFT JOIN product_scs as ps ON ps.product_scs_Id= r.product_scs_Id" +
                          " LEFT JOIN objet_has_reference as ohr ON ohr.reference_Id= r.reference_Id " +
                          " LEFT JOIN objet as o ON ohr.object_Id = o.objet_Id " +

                          " LEFT JOIN ko_no_config as knc ON knc.ko_no_config_Id = r.ko_no_config_Id" +
                          " LEFT JOIN ko as k ON k.ko_Id = ohr.ko_Id" +
                          " WHERE reference_Ref = '" + (reference ?? "").Replace("'", "''") + "' " + "AND objet_Nom LIKE '%Shutter%'");
                    // The F411/4 branch reads a Shutter and Actuator pair twice. This first pass
                    // builds channel one with instance 0, and a second pass further down rebuilds
                    // both with other instance numbers, so the list grows Shutter, Actuator,
                    // Shutter, Actuator.
                    if (readerShutter.HasRows)
                    {
                        // There is no reference_Nb loop in this branch. Each Shutter row gives
                        // exactly one object, and reference_Nb is never read here.
                        while (readerShutter.Read())
                        {
                            // The Sensor filter here is the same exact, case-sensitive name test
                            // used in the F411/2 block.
                            if (p.type != PeripheralType.Sensor || (p.type == PeripheralType.Sensor && readerShutter["objet_Nom"].ToString() != "OBJECT_INPUT_LUMINOSITY_SCS"))
                            { 
                                objectScs = new ObjectSCS();
                                // The LIKE filter in the query again ensures objet_Id comes from a
                                // matched object and converts without a DBNull error.
                                int objet_Id = Convert.ToInt32(readerShutter["objet_Id"]);
                                string objet_Nom = readerShutter["objet_Nom"].ToString();

                                // type is overwritten from this row, replacing whatever the F411/2
                                // branch or an earlier row left.
                                type = Convert.ToInt32(readerShutter["objet_TypeId"].ToString());
                                // Instance 0 makes this Shutter the first channel. Its name ends
                                // _N°_0, and its input identifier comes from 1B or 1A, or else
                                // from listinput[0].
                                nbInstance = 0;
                                if (readerShutter["objet_Nom"].ToString().Contains("SCS"))
                                {
                                    objectScs.objectName = objet_Nom;
                                    // Properties are queried once per Shutter row, because this
                                    // branch builds one object per row.
                                    SQLiteDataReader readerProperty = MainWindow.bddProducts.Command("SELECT p.* FROM propriete as p WHERE objet_Id =" + objet_Id.ToString() + " AND propriete_Obi=1");
                                    List<Property> listProperty = new List<Property>();
                                    if (readerProperty.HasRows)
                                    {
                                        while (readerProperty.Read())
                                        {
                                            Property property = new Property();
                                            if (readerProperty["propriete_Libelle"].ToString() != "")
                                            {
                                                property.isUpdate = true;
                                            }
                                            property.name = readerProperty["propriete_Nom"].ToString();
                                            // Addresses used here continue from the counters left
                                            // by the F411/2 branch or by earlier calls. For
                                            // example, if the F411/2 branch left adress at 30, a
                                            // general-type Shutter here takes "30".
                                            if (readerProperty["propriete_Nom"].ToString().Contains("ADDRESS"))
                                            {
                                                if (type.Equals(506))
                                                {
                                                    property.value = ADDR.ToString();
                                                }
                                                else if (type.Equals(511))
                                                {
                                                    property.value = adressKeyCard.ToString();
                                                }
                                                else if (type.Equals(530) || type.Equals(531))
                                                {
                                                    if (property.name == "PROP_SCS_DNDMUR_IND_ADDRESS" || property.name == "PROP_SCS_DNDMUR_CDE_ADDRESS")
                                                        property.value = adressAccessCode.ToString();
                                                    else if (p.type == PeripheralType.IndicatorMrDndRfid)
                                                        property.value = adress.ToString();
                                                    else
                                                        property.value = "0";
                                                }
                                                else if (type.Equals(524))
                                                {
                                                    // The address is computed from p.infoThermo.z, the
                                                    // same zone passed for every type 524 object in this
                                                    // call, and no counter moves for it.
                                                    CalculAddressThermostat(p.infoThermo.z, out property.value);
                                                }
                                                else
                                                    property.value = adress.ToString();

                                            }
                                            else if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_NAME"))
                                            {
                                                // With nbInstance 0 the name ends _N°_0. For
                                                // example, a p.info of "Blind kitchen" gives
                                                // "Blind_kitchen_N°_0".
                                                if (p.info != "" && p.info != null)
                                                    property.value = p.info.Replace(" ", "_") + "_N°_" + nbInstance.ToString();
                                                else
                                                    property.value = readerShutter["reference_description"].ToString().Replace(" ", "_") + "_N°_" + nbInstance.ToString();
                                            }
                                            else if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_TYPE"))
                                            {
                                                // The type text comes from the Shutter row currently
                                                // under the cursor, which stays in place while the
                                                // properties are read.
                                                property.value = readerShutter["objet_TypeId"].ToString();
                                            }
                                            else if (readerProperty["propriete_Nom"].ToString().Contains("STATE_RECALL_ENABLE"))
                                            {
                                                property.value = "0";
                                            }

                                            else if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_IDENTIFIER"))
                                            {
                                                // On the input path, instance 0 takes 1B first, then
                                                // 1A, then listinput[0]. On the output path it takes
                                                // listOutput[0].
                                                if ((int)p.InputOrOutput == 0)
                                                {
                                                    int element1A = p.listinput.FindIndex(inst => inst.name == "1A"),//si l'on trouve les numeros d'instance correspondant au choix on les applique
                                                    element1B = p.listinput.FindIndex(inst => inst.name == "1B"),
                                                    element2A = p.listinput.FindIndex(inst => inst.name == "2A"),
                                                    element2B = p.listinput.FindIndex(inst => inst.name == "2B"),
                                                    element3A = p.listinput.FindIndex(inst => inst.name == "3A"),
                                                    element3B = p.listinput.FindIndex(inst => inst.name == "3B");

                                                    if ((element1A != -1 || element1B != -1) && nbInstance == 0)
                                                    {
                                                        if (element1A != -1 && element1B == -1)
                                                            property.value = p.listinput[element1A].numInstance;
                                                        else
                                                            property.value = p.listinput[element1B].numInstance;
                                                    }
                                                    else if ((element2A != -1 || element2B != -1) && nbInstance == 1)
                                                    {
                                                        if (element2B != -1)
                                                            property.value = p.listinput[element2B].numInstance;
                                                        else
                                                            property.value = p.listinput[element2A].numInstance;
                                                    }
                                                    else if ((element3A != -1 || element3B != -1) && nbInstance == 2)
                                                    {
                                                        property.value = p.listinput[element3B != -1 ? element3B : element3A].numInstance;
                                                    }
                                                    else
                                                    {
                                                        property.value = p.listinput[nbInstance].numInstance;
                                                    }
                                                }
                                                else
                                                {
                                                    // A listOutput with no entries throws here and ends
                                                    // the build through the catch, after any F411/2
                                                    // objects already added.
                                                    property.value = p.listOutput[nbInstance].instance.numInstance;
                                                }
                                            }
                                            else
                                            {
                                                // Outside the names handled above, this else covers
                                                // every property, including ones whose name matches
                                                // none of the tested substrings.
                                                if (readerProperty["propriete_Nom"].ToString() == "PROP_SCS_OUTPUT_DIMMER_LOAD_TYPE" && (p.reference == "002612" || p.reference == "BMDI1002"))
                                                {
                                                    property.value = "1";
                                                }
                                                else
                                                {
                                                    // NULL defaults become empty strings, and every
                                                    // percent sign is removed, not only a trailing one.
                                                    property.value = readerProperty["propriete_DefaultValue"].ToString().Replace("%","");
                                                }
                                            }

                                            listProperty.Add(property);
                                        }
                                    }
                                    objectScs.listeProperties = listProperty;
                                    // Both first-pass and second-pass Shutter objects in this
                                    // branch are created active.
                                    objectScs.isActif = true;

                                    // The first-pass Shutter is added before any F411/4 Actuator,
                                    // because the Actuator reader is read only after this loop
                                    // ends.
                                    listObject.Add(objectScs);
                                    nbInstance += 1;
                                    // Counter rules match the F411/2 block, so a first-pass object
                                    // of a counted type moves its counter by one before the next
                                    // row or pass.
                                    if (type.Equals(506))
                                    {
                                        ADDR++;
                                    }
                                    else if (type.Equals(511))
                                    {
                                        adressKeyCard++;
                                    }
                                    else if (type.Equals(530) || type.Equals(531))
                                    {
                                        adressAccessCode++;
                                    }
                                    else if (!type.Equals(524))
                                    {
                                        adress++;
                                    }
                                }
                            }
                        }

                    }
                    // Both readers were opened together above. The Actuator objects follow the
                    // Shutter objects because this reader is read second, not because of the order
                    // the queries ran in.
                    if (readerActuator.HasRows)
                    {
                        while (readerActuator.Read())
                        {
                            // The Sensor filter again drops only an exact
                            // OBJECT_INPUT_LUMINOSITY_SCS row, and only for a Sensor peripheral.
                            if (p.type != PeripheralType.Sensor || (p.type == PeripheralType.Sensor && readerActuator["objet_Nom"].ToString() != "OBJECT_INPUT_LUMINOSITY_SCS"))
                            { 
                                objectScs = new ObjectSCS();
                                int objet_Id = Convert.ToInt32(readerActuator["objet_Id"]);
                                string objet_Nom = readerActuator["objet_Nom"].ToString();

                                // type switches to the Actuator row's id, so the address branch
                                // and the counter chosen after this object follow the Actuator.
                                type = Convert.ToInt32(readerActuator["objet_TypeId"].ToString());
                                // Instance 0 gives this Actuator the name suffix _N°_0, the same
                                // suffix as the first-pass Shutter object.
                                nbInstance = 0;
                                if (readerActuator["objet_Nom"].ToString().Contains("SCS"))
                                {
                                    objectScs.objectName = objet_Nom;
                                    // The Actuator properties are read once for this row, just as
                                    // for the F411/2 Actuator.
                                    SQLiteDataReader readerProperty = MainWindow.bddProducts.Command("SELECT p.* FROM propriete as p WHERE objet_Id =" + objet_Id.ToString() + " AND propriete_Obi=1");
                                    List<Property> listProperty = new List<Property>();
                                    if (readerProperty.HasRows)
                                    {
                                        while (readerProperty.Read())
                                        {
                                            Property property = new Property();
                                            if (readerProperty["propriete_Libelle"].ToString() != "")
                                            {
                                                property.isUpdate = true;
                                            }
                                            property.name = readerProperty["propriete_Nom"].ToString();
                                            // For example, after a first-pass general-type Shutter
                                            // took adress 40, a general-type Actuator here takes
                                            // "41".
                                            if (readerProperty["propriete_Nom"].ToString().Contains("ADDRESS"))
                                            {
                                                if (type.Equals(506))
                                                {
                                                    property.value = ADDR.ToString();
                                                }
                                                else if (type.Equals(511))
                                                {
                                                    property.value = adressKeyCard.ToString();
                                                }
                                                else if (type.Equals(530) || type.Equals(531))
                                                {
                                                    if (property.name == "PROP_SCS_DNDMUR_IND_ADDRESS" || property.name == "PROP_SCS_DNDMUR_CDE_ADDRESS")
                                                        property.value = adressAccessCode.ToString();
                                                    else if (p.type == PeripheralType.IndicatorMrDndRfid)
                                                        property.value = adress.ToString();
                                                    else
                                                        property.value = "0";
                                                }
                                                else if (type.Equals(524))
                                                {
                                                    
                                                    // A type 524 Actuator takes its address from the
                                                    // same zone as the Shutter objects and leaves every
                                                    // counter unchanged.
                                                    CalculAddressThermostat(p.infoThermo.z, out property.value);

                                                }
                                                else
                                                    property.value = adress.ToString();

                                            }
                                            else if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_NAME"))
                                            {
                                                // With nbInstance 0, this name matches the
                                                // first-pass Shutter's name suffix. For example,
                                                // with no p.info and a description of "Roller
                                                // blind", it gives "Roller_blind_N°_0".
                                                if (p.info != "" && p.info != null)
                                                    property.value = p.info.Replace(" ", "_") + "_N°_" + nbInstance.ToString();
                                                else
                                                    property.value = readerActuator["reference_description"].ToString().Replace(" ", "_") + "_N°_" + nbInstance.ToString();
                                            }
                                            else if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_TYPE"))
                                            {
                                                // The type text comes from the Actuator row, so it
                                                // can differ from the Shutter object's type.
                                                property.value = readerActuator["objet_TypeId"].ToString();
                                            }
                                            else if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_IDENTIFIER") && property.name != "PROP_SCS_OUTPUT_ACTUATOR_OBJECT_IDENTIFIER")
                                            {
                                                // The actuator identifier property skips this branch
                                                // through the name test, so only the other
                                                // identifier properties read the input or output
                                                // lists here, with instance 0.
                                                if ((int)p.InputOrOutput == 0)
                                                {
                                                    int element1A = p.listinput.FindIndex(inst => inst.name == "1A"),//si l'on trouve les numeros d'instance correspondant au choix on les applique
                                                    element1B = p.listinput.FindIndex(inst => inst.name == "1B"),
                                                    element2A = p.listinput.FindIndex(inst => inst.name == "2A"),
                                                    element2B = p.listinput.FindIndex(inst => inst.name == "2B"),
                                                    element3A = p.listinput.FindIndex(inst => inst.name == "3A"),
                                                    element3B = p.listinput.FindIndex(inst => inst.name == "3B");

                                                    if ((element1A != -1 || element1B != -1) && nbInstance == 0)
                                                    {
                                                        if (element1A != -1 && element1B == -1)
                                                            property.value = p.listinput[element1A].numInstance;
                                                        else
                                                            property.value = p.listinput[element1B].numInstance;
                                                    }
                                                    else if ((element2A != -1 || element2B != -1) && nbInstance == 1)
                                                    {
                                                        if (element2B != -1)
                                                            property.value = p.listinput[element2B].numInstance;
                                                        else
                                                            property.value = p.listinput[element2A].numInstance;
                                                    }
                                                    else if ((element3A != -1 || element3B != -1) && nbInstance == 2)
                                                    {
                                                        property.value = p.listinput[element3B != -1 ? element3B : element3A].numInstance;
                                                    }
                                                    else
                                                    {
                                                        property.value = p.listinput[nbInstance].numInstance;
                                                    }
                                                }
                                                else
                                                {
                                                    // On the output path this reads listOutput[0], the
                                                    // same entry as the first-pass Shutter.
                                                    property.value = p.listOutput[nbInstance].instance.numInstance;
                                                }
                                            }
                                            else if (property.name == "PROP_SCS_OUTPUT_ACTUATOR_OBJECT_IDENTIFIER")
                                            {
                                                // The actuator identifier is left empty in the
                                                // F411/2 Actuator and in both F411/4 Actuator
                                                // passes.
                                                property.value = "";
                                            }
                                            else
                                            {
                                                // The dimmer load type test reads p.reference, which
                                                // in this branch is already known to be "F411/4
                                                // Shutter" or "003844 Shutter". It therefore never
                                                // matches here, and this property takes its database
                                                // default.
                                                if (readerProperty["propriete_Nom"].ToString() == "PROP_SCS_OUTPUT_DIMMER_LOAD_TYPE" && (p.reference == "002612" || p.reference == "BMDI1002"))
                                                {
                                                    property.value = "1";
                                                }
                                                else
                                                {
                                                    property.value = readerProperty["propriete_DefaultValue"].ToString().Replace("%", "");
                                                }
                                            }

                                            listProperty.Add(property);
                                        }
                                    }

                                    // The first-pass Actuator gets its property list only after
                                    // every property has been read.
                                    objectScs.listeProperties = listProperty;
                                    // Both first-pass and second-pass Actuator objects in this
                                    // branch are created inactive.
                                    objectScs.isActif = false;


                                    // The list now holds the first-pass Shutter objects and then
                                    // the first-pass Actuator objects for F411/4.
                                    listObject.Add(objectScs);
                                    nbInstance += 1;
                                    // Counter rules match the Shutter objects, so the second pass
                                    // starts from counters already moved by both first-pass
                                    // objects.
                                    if (type.Equals(506))
                                    {
                                        ADDR++;
                                    }
                                    else if (type.Equals(511))
                                    {
                                        adressKeyCard++;
                                    }
                                    else if (type.Equals(530) || type.Equals(531))
                                    {
                                        adressAccessCode++;
                                    }
                                    else if (!type.Equals(524))
                                    {
                                        adress++;
                                    }
                                }
                            }
                        }
                    }

                    // A SQLiteDataReader only moves forward, and the first pass has read both
                    // readers to the end. The same two queries therefore run again to build the
                    // second channel, and the new readers replace the earlier ones.
                    readerActuator = MainWindow.bddProducts.Command("SELECT o.objet_Id, o.objet_TypeId, o.objet_Nom, o.objet_NbInstance, r.reference_Id, reference_description, r.reference_Nb, ps.product_scs_DeviceModel, ps.product_scs_NbUnit, knc.ko_no_config_Value, k.ko_Value, k.ko_Id " +
                                          "FROM reference as r " +
                                          " LEFT JOIN product_scs as ps ON ps.product_scs_Id= r.product_scs_Id" +
                                          " LEFT JOIN objet_has_reference as ohr ON ohr.reference_Id= r.reference_Id " +
                                          " LEFT JOIN objet as o ON ohr.object_Id = o.objet_Id " +

                                          " LEFT JOIN ko_no_config as knc ON knc.ko_no_config_Id = r.ko_no_config_Id" +
                                          " LEFT JOIN ko as k ON k.ko_Id = ohr.ko_Id" +
                                          " WHERE reference_Ref = 'F411/4' " + "AND objet_Nom LIKE '%Actuator%'");
                    // This second Shutter query has the same text as the first, so the same rows
                    // come back and each one is built again with the second-channel settings
                    // below.
                    readerShutter = MainWindow.bddProducts.Command("SELECT o.objet_Id, o.objet_TypeId, o.objet_Nom, o.objet_NbInstance, r.reference_Id, reference_description, r.reference_Nb, ps.product_scs_DeviceModel, ps.product_scs_NbUnit, knc.ko_no_config_Value, k.ko_Value, k.ko_Id " +
                          "FROM reference as r " +
                          " LEFT JOIN product_scs as ps ON ps.product_scs_Id= r.product_scs_Id" +
                          " LEFT JOIN objet_has_reference as ohr ON ohr.reference_Id= r.reference_Id " +
                          " LEFT JOIN objet as o ON ohr.object_Id = o.objet_Id " +

                          " LEFT JOIN ko_no_config as knc ON knc.ko_no_config_Id = r.ko_no_config_Id" +
                          " LEFT JOIN ko as k ON k.ko_Id = ohr.ko_Id" +
                          " WHERE reference_Ref = '" + (reference ?? "").Replace("'", "''") + "' " + "AND objet_Nom LIKE '%Shutter%'");
                    // If the reference has no Shutter rows, the second pass adds no Shutter, but
                    // the second Actuator pass below still runs.
                    if (readerShutter.HasRows)
                    {
                        // Each row yields one second-channel Shutter object, again with no
                        // reference_Nb loop.
                        while (readerShutter.Read())
                        {

                            // The same exact-name Sensor filter applies in the second pass.
                            if (p.type != PeripheralType.Sensor || (p.type == PeripheralType.Sensor && readerShutter["objet_Nom"].ToString() != "OBJECT_INPUT_LUMINOSITY_SCS"))
                            {
                                // A new ObjectSCS is assigned, so the second-channel Shutter is a
                                // different object from the first-pass one built from the same
                                // row.
                                objectScs = new ObjectSCS();
                                int objet_Id = Convert.ToInt32(readerShutter["objet_Id"]);
                                // The object name is the same as for the first-pass Shutter built
                                // from this row. The two objects differ in their properties.
                                string objet_Nom = readerShutter["objet_Nom"].ToString();

                                // type is overwritten from the row again, after the first-pass
                                // Actuator left its own type.
                                type = Convert.ToInt32(readerShutter["objet_TypeId"].ToString());
                                // Starting at 1 makes this Shutter object the second channel. Its
                                // identifier is then taken from the 2A/2B slots or from input
                                // position 1.
                                nbInstance = 1;
                                // The SCS test is case-sensitive, as in the first pass, so the
                                // same rows are skipped here.
                                if (readerShutter["objet_Nom"].ToString().Contains("SCS"))
                                {
                                    objectScs.objectName = objet_Nom;

                                    // The properties are queried afresh for the second-channel
                                    // Shutter, so it gets its own Property instances.
                                    SQLiteDataReader readerProperty = MainWindow.bddProducts.Command("SELECT p.* FROM propriete as p WHERE objet_Id =" + objet_Id.ToString() + " AND propriete_Obi=1");
                                    List<Property> listProperty = new List<Property>();
                                    if (readerProperty.HasRows)
                                    {
                                        while (readerProperty.Read())
                                        {

                                            Property property = new Property();
                                            if (readerProperty["propriete_Libelle"].ToString() != "")
                                            {
                                                property.isUpdate = true;
                                            }
                                            property.name = readerProperty["propriete_Nom"].ToString();
                                            // Addresses here continue from the counters left by
                                            // the first pass. For example, if a general-type
                                            // Shutter and Actuator took adress 40 and 41, this
                                            // Shutter takes "42".
                                            if (readerProperty["propriete_Nom"].ToString().Contains("ADDRESS"))
                                            {
                                                if (type.Equals(506))
                                                {
                                                    property.value = ADDR.ToString();
                                                }
                                                else if (type.Equals(511))
                                                {
                                                    property.value = adressKeyCard.ToString();
                                                }
                                                else if (type.Equals(530) || type.Equals(531))
                                                {
                                                    if (property.name == "PROP_SCS_DNDMUR_IND_ADDRESS" || property.name == "PROP_SCS_DNDMUR_CDE_ADDRESS")
                                                        property.value = adressAccessCode.ToString();
                                                    else if (p.type == PeripheralType.IndicatorMrDndRfid)
                                                        property.value = adress.ToString();
                                                    else
                                                        property.value = "0";
                                                }
                                                else if (type.Equals(524))
                                                {
                                                    // The thermostat address uses the same zone as in
                                                    // the first pass, so a type 524 Shutter gets the
                                                    // same computed value in both passes.
                                                    CalculAddressThermostat(p.infoThermo.z, out property.value);
                                                }
                                                else
                                                    property.value = adress.ToString();

                                            }
                                            else if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_NAME"))
                                            {
                                                // The name suffix is fixed to "_N°_2" instead of
                                                // using nbInstance.
                                                if (p.info != "" && p.info != null)
                                                    property.value = p.info.Replace(" ", "_") + "_N°_2";
                                                else
                                                    property.value = readerShutter["reference_description"].ToString().Replace(" ", "_") + "_N°_2";
                                            }
                                            else if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_TYPE"))
                                            {
                                                property.value = readerShutter["objet_TypeId"].ToString();
                                            }
                                            else if (readerProperty["propriete_Nom"].ToString().Contains("STATE_RECALL_ENABLE"))
                                            {
                                                // State recall is set to "0" in both F411/4 Shutter
                                                // passes.
                                                property.value = "0";
                                            }
                                            else if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_IDENTIFIER"))
                                            {
                                                // With nbInstance 1 the input path tries 2B, then
                                                // 2A, and otherwise falls back to listinput[1], so
                                                // listinput needs at least two entries when neither
                                                // slot exists. For example, inputs named 1A and 2A
                                                // give the 2A instance.
                                                if ((int)p.InputOrOutput == 0)
                                                {
                                                    int element1A = p.listinput.FindIndex(inst => inst.name == "1A"),//si l'on trouve les numeros d'instance correspondant au choix on les applique
                                                    element1B = p.listinput.FindIndex(inst => inst.name == "1B"),
                                                    element2A = p.listinput.FindIndex(inst => inst.name == "2A"),
                                                    element2B = p.listinput.FindIndex(inst => inst.name == "2B"),
                                                    element3A = p.listinput.FindIndex(inst => inst.name == "3A"),
                                                    element3B = p.listinput.FindIndex(inst => inst.name == "3B");

                                                    if ((element1A != -1 || element1B != -1) && nbInstance == 0)
                                                    {
                                                        if (element1A != -1 && element1B == -1)
                                                            property.value = p.listinput[element1A].numInstance;
                                                        else
                                                            property.value = p.listinput[element1B].numInstance;
                                                    }
                                                    else if ((element2A != -1 || element2B != -1) && nbInstance == 1)
                                                    {
                                                        if (element2B != -1)
                                                            property.value = p.listinput[element2B].numInstance;
                                                        else
                                                            property.value = p.listinput[element2A].numInstance;
                                                    }
                                                    else if ((element3A != -1 || element3B != -1) && nbInstance == 2)
                                                    {
                                                        property.value = p.listinput[element3B != -1 ? element3B : element3A].numInstance;
                                                    }
                                                    else
                                                    {
                                                        // Position 1 is used only when neither 2A nor 2B
                                                        // exists. For example, with inputs named only 1A and
                                                        // 1B, listinput[1] is the 1B entry.
                                                        property.value = p.listinput[nbInstance].numInstance;
                                                    }
                                                }
                                                else
                                                {
                                                    // The output identifier always comes from
                                                    // listOutput[2] here, so listOutput must hold at
                                                    // least three entries.
                                                    property.value = p.listOutput[2].instance.numInstance;
                                                }

                                            }
                                            else
                                            {
                                                // This test can never match in this branch, because
                                                // p.reference here is an F411/4 or 003844 Shutter
                                                // reference.
                                                if (readerProperty["propriete_Nom"].ToString() == "PROP_SCS_OUTPUT_DIMMER_LOAD_TYPE" && (p.reference == "002612" || p.reference == "BMDI1002"))
                                                {
                                                    property.value = "1";
                                                }
                                                else
                                                {
                                                    // As elsewhere, percent signs are removed and a NULL
                                                    // default becomes an empty string.
                                                    property.value = readerProperty["propriete_DefaultValue"].ToString().Replace("%", "");
                                                }
                                            }
                                            // Each property gets a value from one branch before it
                                            // is added.
                                            listProperty.Add(property);
                                        }
                                    }
                                    objectScs.listeProperties = listProperty;
                                    // The second-channel Shutter is active, like the first-pass
                                    // one.
                                    objectScs.isActif = true;
                                    listObject.Add(objectScs);
                                    // nbInstance becomes 2 after this, but the following Actuator
                                    // row sets its own value before use.
                                    nbInstance += 1;
                                    // Counters advance as in every other block, so the second-pass
                                    // Actuator's address follows this Shutter's.
                                    if (type.Equals(506))
                                    {
                                        ADDR++;
                                    }
                                    else if (type.Equals(511))
                                    {
                                        adressKeyCard++;
                                    }
                                    else if (type.Equals(530) || type.Equals(531))
                                    {
                                        adressAccessCode++;
                                    }
                                    else if (!type.Equals(524))
                                    {
                                        adress++;
                                    }
                                }
                            }
                        }
                    }
                    // The second-pass Actuator is read after the second-pass Shutter loop, so each
                    // F411/4 pass adds its Shutter objects before its Actuator objects.
                    if (readerActuator.HasRows)
                    {
                        while (readerActuator.Read())
                        {
                            // The same Sensor filter applies to the second Actuator pass.
                            if (p.type != PeripheralType.Sensor || (p.type == PeripheralType.Sensor && readerActuator["objet_Nom"].ToString() != "OBJECT_INPUT_LUMINOSITY_SCS"))
                            { 
                                // A new ObjectSCS is assigned, separate from the first-pass
                                // Actuator built from the same row.
                                objectScs = new ObjectSCS();
                                int objet_Id = Convert.ToInt32(readerActuator["objet_Id"]);
                                string objet_Nom = readerActuator["objet_Nom"].ToString();

                                // type is overwritten from the Actuator row again, so the address
                                // branch and the counter chosen at the end of this object follow
                                // the Actuator's type.
                                type = Convert.ToInt32(readerActuator["objet_TypeId"].ToString());
                                // Starting at 3 takes this Actuator's name suffix from position 3.
                                // The SCS actuator identifier is left empty below.
                                nbInstance = 3;
                                if (readerActuator["objet_Nom"].ToString().Contains("SCS"))
                                {
                                    objectScs.objectName = objet_Nom;
                                    // The properties are read afresh, so the second-pass Actuator
                                    // gets its own Property instances.
                                    SQLiteDataReader readerProperty = MainWindow.bddProducts.Command("SELECT p.* FROM propriete as p WHERE objet_Id =" + objet_Id.ToString() + " AND propriete_Obi=1");
                                    List<Property> listProperty = new List<Property>();
                                    if (readerProperty.HasRows)
                                    {
                                        while (readerProperty.Read())
                                        {
                                            Property property = new Property();
                                            if (readerProperty["propriete_Libelle"].ToString() != "")
                                            {
                                                property.isUpdate = true;
                                            }
                                            property.name = readerProperty["propriete_Nom"].ToString();
                                            // For example, if the second-pass Shutter took adress
                                            // 42, a general-type Actuator here takes "43".
                                            if (readerProperty["propriete_Nom"].ToString().Contains("ADDRESS"))
                                            {
                                                if (type.Equals(506))
                                                {
                                                    property.value = ADDR.ToString();
                                                }
                                                else if (type.Equals(511))
                                                {
                                                    property.value = adressKeyCard.ToString();
                                                }
                                                else if (type.Equals(530) || type.Equals(531))
                                                {
                                                    if (property.name == "PROP_SCS_DNDMUR_IND_ADDRESS" || property.name == "PROP_SCS_DNDMUR_CDE_ADDRESS")
                                                        property.value = adressAccessCode.ToString();
                                                    else if (p.type == PeripheralType.IndicatorMrDndRfid)
                                                        property.value = adress.ToString();
                                                    else
                                                        property.value = "0";
                                                }
                                                else if (type.Equals(524))
                                                {
                                                    // No counter moves for a type 524 Actuator, so the
                                                    // next counted object keeps the current number.
                                                    CalculAddressThermostat(p.infoThermo.z, out property.value);
                                                }
                                                else
                                                    property.value = adress.ToString();

                                            }
                                            else if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_NAME"))
                                            {
                                                // With nbInstance 3 the name ends _N°_3, for example
                                                // "Blind_N°_3", while the second-pass Shutter ends
                                                // _N°_2 through its fixed suffix.
                                                if (p.info != "" && p.info != null)
                                                    property.value = p.info.Replace(" ", "_") + "_N°_" + nbInstance.ToString();
                                                else
                                                    property.value = readerActuator["reference_description"].ToString().Replace(" ", "_") + "_N°_" + nbInstance.ToString();
                                            }
                                            else if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_TYPE"))
                                            {
                                                property.value = readerActuator["objet_TypeId"].ToString();
                                            }
                                            else if (readerProperty["propriete_Nom"].ToString().Contains("OBJECT_IDENTIFIER") && property.name != "PROP_SCS_OUTPUT_ACTUATOR_OBJECT_IDENTIFIER")
                                            {
                                                // With nbInstance 3 no named-slot test can match,
                                                // since they check for 0, 1 and 2. The input path
                                                // therefore always takes listinput[3] and needs at
                                                // least four entries, and the output path takes
                                                // listOutput[3].
                                                if ((int)p.InputOrOutput == 0)
                                                {
                                                    int element1A = p.listinput.FindIndex(inst => inst.name == "1A"),//si l'on trouve les numeros d'instance correspondant au choix on les applique
                                                    element1B = p.listinput.FindIndex(inst => inst.name == "1B"),
                                                    element2A = p.listinput.FindIndex(inst => inst.name == "2A"),
                                                    element2B = p.listinput.FindIndex(inst => inst.name == "2B"),
                                                    element3A = p.listinput.FindIndex(inst => inst.name == "3A"),
                                                    element3B = p.listinput.FindIndex(inst => inst.name == "3B");

                                                    if ((element1A != -1 || element1B != -1) && nbInstance == 0)
                                                    {
                                                        if (element1A != -1 && element1B == -1)
                                                            property.value = p.listinput[element1A].numInstance;
                                                        else
                                                            property.value = p.listinput[element1B].numInstance;
                                                    }
                                                    else if ((element2A != -1 || element2B != -1) && nbInstance == 1)
                                                    {
                                                        if (element2B != -1)
                                                            property.value = p.listinput[element2B].numInstance;
                                                        else
                                                            property.value = p.listinput[element2A].numInstance;
                                                    }
                                                    else if ((element3A != -1 || element3B != -1) && nbInstance == 2)
                                                    {
                                                        property.value = p.listinput[element3B != -1 ? element3B : element3A].numInstance;
                                                    }
                                                    else
                                                    {
                                                        // For example, with four inputs, this reads the
                                                        // instance number of the fourth one, whatever its
                                                        // name.
                                                        property.value = p.listinput[nbInstance].numInstance;
                                                    }
                                                }
                                                else
                                                {
                                                    // listOutput must hold at least four entries here,
                                                    // or the index throws and the catch returns the
                                                    // objects built so far.
                                                    property.value = p.listOutput[nbInstance].instance.numInstance;
                                                }
                                            }
                                            else if (property.name == "PROP_SCS_OUTPUT_ACTUATOR_OBJECT_IDENTIFIER")
                                            {
                                                // The actuator identifier stays empty for this
                                                // Actuator as well.
                                                property.value = "";
                                            }
                                            else
                                            {
                                                // The dimmer load type test again depends on
                                                // p.reference, which in this branch never equals
                                                // 002612 or BMDI1002.
                                                if (readerProperty["propriete_Nom"].ToString() == "PROP_SCS_OUTPUT_DIMMER_LOAD_TYPE" && (p.reference == "002612" || p.reference == "BMDI1002"))
                                                {
                                                    property.value = "1";
                                                }
                                                else
                                                {
                                                    // Defaults are used as stored, apart from the
                                                    // removed percent signs.
                                                    property.value = readerProperty["propriete_DefaultValue"].ToString().Replace("%", "");
                                                }
                                            }

                                            listProperty.Add(property);
                                        }
                                    }
                                    // The property list is attached only after the whole property
                                    // loop has finished.
                                    objectScs.listeProperties = listProperty;
                                    // The second-pass Actuator is inactive, matching the first
                                    // pass.
                                    objectScs.isActif = false;

                                    // After this add, a matching F411/4 row set has produced, in
                                    // order, a Shutter, an Actuator, a second Shutter and a second
                                    // Actuator.
                                    listObject.Add(objectScs);
                                    // nbInstance ends at 4 after the last Actuator row, and that
                                    // value is left for the next call to overwrite.
                                    nbInstance += 1;
                                    // These increments are the last counter changes of the call,
                                    // and the next call continues from the values left here.
                                    if (type.Equals(506))
                                    {
                                        ADDR++;
                                    }
                                    else if (type.Equals(511))
                                    {
                                        adressKeyCard++;
                                    }
                                    else if (type.Equals(530) || type.Equals(531))
                                    {
                                        adressAccessCode++;
                                    }
                                    else if (!type.Equals(524))
                                    {
                                        adress++;
                                    }
                                }
                            }
                        }
                    }
                               
                }
                
                
               
            }
            catch (Exception e)
            {
                // The error is reported at normal priority, and the method goes on to return
                // whatever objects were already added.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            // listObject is declared outside this method and holds the returned list until the
            // next call assigns a new one, while the caller keeps this instance. A reference that
            // matches neither branch returns an empty list.
            return listObject;
        }
    }
}
