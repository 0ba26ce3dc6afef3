/*
 * Loads the room controller's catalogue of objects, properties and trocs from the product
 * database, hands it to listeners, packs and unpacks the troc and device identifier words, and
 * writes map lines as the binary MAP file. Every catalogue lookup first calls LoadCatalogue, so
 * the database is queried on the first call of an instance and later calls read the cached lists.
 * Initialisation builds one output entry per input entry and raises deviceMapReady. The packing
 * methods combine bit shifts with lookups in the troc list or the static external device table,
 * while UpdateMapData uses none of the cached state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Objects, properties, trocs and external devices of the room controller, and its MAP file.
    /// MAP file: no header, one 24-byte record per line, little-endian, in the array's order:
    /// 0-1 input object (objectValue), 2-3 input property, 4-7 input instance,
    /// 8-11 output device identifier, 12-13 output object, 14-15 output property,
    /// 16-19 output instance, 20-23 output troc. UC_ConfigurationAvanced.LoadMap reads it back.
    /// Troc (uint): bits 28-31 troc kind (troc_Value), 23-27 priority, 0-22 value.
    /// Device identifier (uint): bits 22-31 external device kind, 0-21 external device id.
    /// </summary>
    public class Device_Object
    {
        #region Types
        /// <summary>
        /// These enums act as tags in the lookup signatures: RC_OBJECT_TYPE and RC_PROPERTY_TYPE
        /// choose between the two ObjectResearchByName overloads.
        /// </summary>
        public enum RC_OBJECT_TYPE { globalObjectId }
        public enum RC_PROPERTY_TYPE { globalPropertyId }
        public enum EXTERNAL_DEVICE_ID { externalDeviceId }

        /// <summary>
        /// Times in seconds, in the order of the scenario time list (the position is stored).
        /// </summary>
        public enum TIME_FOR_PROPERTIE
        {
            /// <summary>
            /// The values are not contiguous, so past SEC_5 a stored position differs from the
            /// value: SEC_10 is at position 6 but has value 10.
            /// </summary>
            IMMEDIAT = 0, SEC_1 = 1, SEC_2 = 2, SEC_3 = 3, SEC_4 = 4, SEC_5 = 5, SEC_10 = 10, SEC_20 = 20,
            SEC_30 = 30, SEC_45 = 45, MIN_1 = 60, MIN_1_20 = 80, MIN_2 = 120, MIN_2_20 = 140, MIN_3 = 180,
            MIN_4 = 240, MIN_5 = 300, MIN_10 = 600, MIN_20 = 1200, MIN_30 = 1800, MIN_45 = 2700,
            HOUR_1 = 3600, HOUR_1_20 = 4800, HOUR_2 = 7200
        }

        /// <summary>
        /// A catalogue entry: the display name and the numeric id from the database, which is
        /// objet_TypeId for objects and propriete_Num for properties.
        /// </summary>
        public struct MyObject
        {
            public string objectName;
            public uint objectValue;
        }

        /// <summary>
        /// In the catalogue, trocObjectValue holds troc_Value, the kind. TrocDegenerator instead
        /// puts the 23-bit value there and sets the priority, which the catalogue leaves at 0.
        /// </summary>
        public struct MyTrocObject
        {
            public string trocObjectName;
            public uint trocObjectValue;
            public uint trocObjectPriority;
        }

        /// <summary>
        /// In the static table, externalDeviceObjectValue is the kind.
        /// ExternalDeviceObjectResearchByValue returns the whole identifier in this field and fills
        /// externalDeviceObjectID with the low 22 bits.
        /// </summary>
        public struct MyExternalDeviceObject
        {
            public string externalDeviceObjectName;
            public uint externalDeviceObjectID;
            public uint externalDeviceObjectValue;
        }

        public struct INPUT_OBJECT_PROPERTY_REFERENCE
        {
            public MyObject objectIdentifier;
            public MyObject propertyIdentifier;
            public uint instance;
        }

        public struct OUTPUT_OBJECT_PROPERTY_REFERENCE
        {
            public MyObject objectIdentifier;
            public MyObject propertyIdentifier;
            public uint instance;
            /// <summary>
            /// Both words are already packed and are written unchanged into the MAP record;
            /// ExternalDeviceGenerator and TrocGenerator build them.
            /// </summary>
            public uint deviceIndentifier;
            public uint trocValue;
        }

        /// <summary>
        /// Only mapInput and mapOutput reach the file. UpdateMapData does not write advancedLinkId,
        /// flowControllerId or indexOrder, so the file keeps only the array order.
        /// </summary>
        public struct MAP_DATA_LINE
        {
            public INPUT_OBJECT_PROPERTY_REFERENCE mapInput;
            public OUTPUT_OBJECT_PROPERTY_REFERENCE mapOutput;
            public int advancedLinkId;
            public int flowControllerId;
            public int indexOrder;
        }

        /// <summary>
        /// One catalogue object: instance is its number of instances, propertyIdentifier its
        /// properties (null when it has none).
        /// </summary>
        public struct INPUT_DEVICE_OPR
        {
            public MyObject objectIdentifier;
            public uint instance;
            public MyObject[] propertyIdentifier;
        }

        /// <summary>
        /// Initialisation builds each entry from an INPUT_DEVICE_OPR, and every entry shares the
        /// same external device and troc arrays.
        /// </summary>
        public struct OUTPUT_DEVICE_OPR
        {
            public MyObject objectIdentifier;
            public uint instance;
            public MyObject[] propertyIdentifier;
            public MyExternalDeviceObject[] deviceIndentifier;
            public MyTrocObject[] trocValue;
        }

        public delegate void DeviceMapEventHandler(INPUT_DEVICE_OPR[] IOPR, OUTPUT_DEVICE_OPR[] OOPR);
        #endregion

        #region Variables
        /// <summary>
        /// Only Initialisation raises this event; with no subscriber the catalogue is still loaded
        /// but nothing is delivered.
        /// </summary>
        public event DeviceMapEventHandler deviceMapReady;

        /// <summary>
        /// The file name used when UpdateMapData is given an existing folder.
        /// </summary>
        private const string MAPFILENAME = "MAP.BIN";
        /// <summary>
        /// externalDeviceObjectValue is the kind packed into bits 22-31. The array is static, so
        /// all instances and every Initialisation output share this one array.
        /// </summary>
        private static readonly MyExternalDeviceObject[] externalDevices =
        {
            new MyExternalDeviceObject { externalDeviceObjectName = "NO_EXTERNAL_DEVICE", externalDeviceObjectValue = 0 },
            new MyExternalDeviceObject { externalDeviceObjectName = "OBJECT_DEVICE", externalDeviceObjectValue = 8 }
        };

        /// <summary>
        /// These are caches filled by LoadCatalogue, and objets doubles as the loaded flag.
        /// proprietes holds the properties of all objects together, so a name or number shared by
        /// two objects resolves to the first row.
        /// </summary>
        private List<MyObject> objets;
        private List<MyObject> proprietes;
        private MyTrocObject[] trocs;
        private INPUT_DEVICE_OPR[] IOPR;
        #endregion

        #region Catalogue
        /// <summary>
        /// Reads the objet, propriete and troc tables of the product database once.
        /// </summary>
        private void LoadCatalogue()
        {
            // Only this method sets objets, so a non-null value means the tables have already been
            // read; the queries run once per instance.
            if (objets != null)
                return;
            DataTable tableObjet = MainWindow.bddProducts.CommandDataTable("SELECT objet_Id, objet_Nom, objet_TypeId, objet_NbInstance FROM objet");
            DataTable tablePropriete = MainWindow.bddProducts.CommandDataTable("SELECT objet_Id, propriete_Nom, propriete_Num FROM propriete");
            DataTable tableTroc = MainWindow.bddProducts.CommandDataTable("SELECT troc_Nom, troc_Value FROM troc");

            proprietes = tablePropriete.Rows.Cast<DataRow>().Select(r => NewObject(r["propriete_Nom"], r["propriete_Num"])).ToList();
            objets = new List<MyObject>();
            List<INPUT_DEVICE_OPR> listInput = new List<INPUT_DEVICE_OPR>();
            foreach (DataRow row in tableObjet.Rows)
            {
                // Properties are matched to the object by comparing objet_Id as text, and every
                // property row is scanned for each object row.
                MyObject[] properties = tablePropriete.Rows.Cast<DataRow>().Where(r => r["objet_Id"].ToString() == row["objet_Id"].ToString())
                                                      .Select(r => NewObject(r["propriete_Nom"], r["propriete_Num"])).ToArray();
                // objets.Last() on the next line is this new entry, so the input entry carries the
                // same name and objet_TypeId value.
                objets.Add(NewObject(row["objet_Nom"], row["objet_TypeId"]));
                listInput.Add(new INPUT_DEVICE_OPR { objectIdentifier = objets.Last(), instance = Convert.ToUInt32(row["objet_NbInstance"]), propertyIdentifier = properties.Length == 0 ? null : properties });
            }
            IOPR = listInput.ToArray();
            // The troc kind comes from troc_Value, and trocObjectPriority stays 0 here.
            trocs = tableTroc.Rows.Cast<DataRow>().Select(r => new MyTrocObject { trocObjectName = r["troc_Nom"].ToString(), trocObjectValue = Convert.ToUInt32(r["troc_Value"]) }).ToArray();
        }

        private static MyObject NewObject(object name, object value)
        {
            // Convert.ToUInt32 throws on a negative or non-numeric database value, and the
            // exception propagates out of LoadCatalogue.
            return new MyObject { objectName = name.ToString(), objectValue = Convert.ToUInt32(value) };
        }

        /// <summary>
        /// Raises deviceMapReady with every catalogue object, its instances and properties; the
        /// outputs also carry the trocs and the external devices.
        /// </summary>
        public void Initialisation()
        {
            LoadCatalogue();
            // Each output copies an input's object, instance count and property array, then adds
            // the full external device and troc lists; the property arrays are the same instances
            // as in IOPR.
            OUTPUT_DEVICE_OPR[] OOPR = IOPR.Select(i => new OUTPUT_DEVICE_OPR { objectIdentifier = i.objectIdentifier, instance = i.instance, propertyIdentifier = i.propertyIdentifier, deviceIndentifier = externalDevices, trocValue = trocs }).ToArray();
            deviceMapReady?.Invoke(IOPR, OOPR);
        }

        public void ObjectResearchByName(out MyObject myObject, RC_OBJECT_TYPE type, string name)
        {
            LoadCatalogue();
            // With no match, FirstOrDefault gives a default struct, so the result has the
            // requested name and objectValue 0, which looks like an entry whose id is 0.
            myObject = objets.FirstOrDefault(o => o.objectName == name);
            myObject.objectName = name;
        }

        public void ObjectResearchByName(out MyObject myObject, RC_PROPERTY_TYPE type, string name)
        {
            LoadCatalogue();
            // This is the same lookup over the properties of all objects together, and the first
            // entry with the name wins.
            myObject = proprietes.FirstOrDefault(o => o.objectName == name);
            myObject.objectName = name;
        }

        public void objectResearchByValue(out MyObject myObject, RC_OBJECT_TYPE type, int value)
        {
            LoadCatalogue();
            // The uint is compared with the int as a long, so a negative value never matches; a
            // miss returns a null name together with the requested value.
            myObject = objets.FirstOrDefault(o => o.objectValue == value);
            myObject.objectValue = (uint)value;
        }

        public void ProprietyResearchByValue(out MyObject myObject, RC_PROPERTY_TYPE type, int value)
        {
            LoadCatalogue();
            // This works like objectResearchByValue but over proprietes; when a number appears
            // under several objects, the first property row wins.
            myObject = proprietes.FirstOrDefault(o => o.objectValue == value);
            myObject.objectValue = (uint)value;
        }
        #endregion

        #region Troc
        /// <summary>
        /// Packs a troc from its kind (troc_Value), priority and value.
        /// </summary>
        public void TrocGeneratorBdd(out uint troc, uint trocKind, uint priority, uint value)
        {
            // Priority is cut to 5 bits (0-31) and value to 23 bits (0-8388607) without error, and
            // only the low 4 bits of the kind survive the shift. Example: kind 2, priority 5 and
            // value 100 give 0x20000000 | 0x02800000 | 0x64 = 0x22800064.
            troc = (trocKind << 28) | ((priority & 0x1F) << 23) | (value & 0x7FFFFF);
        }

        public void TrocGenerator(out uint troc, string name, uint priority, uint value)
        {
            LoadCatalogue();
            // An unknown name takes kind 0 from the default struct, so a word is still built.
            TrocGeneratorBdd(out troc, trocs.FirstOrDefault(t => t.trocObjectName == name).trocObjectValue, priority, value);
        }

        public void TrocDegenerator(out MyTrocObject trocObject, uint troc)
        {
            LoadCatalogue();
            // This reverses TrocGeneratorBdd: 0x22800064 gives the name of kind 2, priority 5 and
            // value 100. A kind with no troc row leaves the name null.
            trocObject = new MyTrocObject
            {
                trocObjectName = trocs.FirstOrDefault(t => t.trocObjectValue == troc >> 28).trocObjectName,
                trocObjectPriority = (troc >> 23) & 0x1F,
                trocObjectValue = troc & 0x7FFFFF
            };
        }
        #endregion

        #region External device
        public void ExternalDeviceGenerator(out uint deviceIdentifier, string name, uint id)
        {
            // An unknown name packs kind 0. Example: OBJECT_DEVICE with id 5 gives (8 << 22) | 5 =
            // 0x02000005, and an id above 0x3FFFFF loses its high bits.
            deviceIdentifier = (externalDevices.FirstOrDefault(d => d.externalDeviceObjectName == name).externalDeviceObjectValue << 22) | (id & 0x3FFFFF);
        }

        public void ExternalDeviceDeGenerator(out MyExternalDeviceObject externalDevice, uint deviceIdentifier)
        {
            ExternalDeviceObjectResearchByValue(out externalDevice, EXTERNAL_DEVICE_ID.externalDeviceId, deviceIdentifier);
        }

        /// <summary>
        /// The value is the whole device identifier: it gives the name, the id and the value.
        /// </summary>
        public void ExternalDeviceObjectResearchByValue(out MyExternalDeviceObject externalDevice, EXTERNAL_DEVICE_ID type, uint value)
        {
            // Matching uses the top 10 bits. For example, 0x02000005 finds OBJECT_DEVICE, the id
            // becomes 5, and the value field keeps 0x02000005 rather than 8; an unmatched kind
            // gives a null name.
            externalDevice = externalDevices.FirstOrDefault(d => d.externalDeviceObjectValue == value >> 22);
            externalDevice.externalDeviceObjectID = value & 0x3FFFFF;
            externalDevice.externalDeviceObjectValue = value;
        }
        #endregion

        #region MAP file
        /// <summary>
        /// Writes the lines to the MAP file (format above): dir is a folder, which gets MAP.BIN,
        /// or the file itself. False when the file cannot be written.
        /// </summary>
        public bool UpdateMapData(MAP_DATA_LINE[] lines, string dir)
        {
            // Any path that is not an existing folder is taken as the file name, including a
            // folder that does not exist.
            string fileName = Directory.Exists(dir) ? Path.Combine(dir, MAPFILENAME) : dir;
            try
            {
                // File.Create replaces an existing file. Any exception while creating or writing,
                // including one from a null lines array, ends in a return of false.
                using (BinaryWriter writer = new BinaryWriter(File.Create(fileName)))
                {
                    foreach (MAP_DATA_LINE line in lines)
                    {
                        // The casts keep only the low 16 bits, so object and property ids above
                        // 65535 are written truncated. BinaryWriter writes little-endian, which
                        // gives the 24-byte record.
                        writer.Write((ushort)line.mapInput.objectIdentifier.objectValue);
                        writer.Write((ushort)line.mapInput.propertyIdentifier.objectValue);
                        writer.Write(line.mapInput.instance);
                        writer.Write(line.mapOutput.deviceIndentifier);
                        writer.Write((ushort)line.mapOutput.objectIdentifier.objectValue);
                        writer.Write((ushort)line.mapOutput.propertyIdentifier.objectValue);
                        writer.Write(line.mapOutput.instance);
                        writer.Write(line.mapOutput.trocValue);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
