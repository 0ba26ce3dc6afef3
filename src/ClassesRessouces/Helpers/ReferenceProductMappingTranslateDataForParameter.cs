/*
 * Maps a parameter id to the raw values it accepts, each with a display label. Each instance
 * builds the table once from MainWindow.translatorManager labels.
 */
using System.Collections.Generic;

namespace Product_Configuration_Tool.ClassesRessouces.Helpers
{
    public class ReferenceProductMappingTranslateDataForParameter
    {
        /// <summary>
        /// Only parameter 0x96 gets an entry; every other id has no value list.
        /// </summary>
        Dictionary<int, List<MappingValueTranslation>> _whichValueForParameter = new Dictionary<int, List<MappingValueTranslation>>();

        public ReferenceProductMappingTranslateDataForParameter()
        {
            InitializeDictionnaryForMapping();
        }

        public List<MappingValueTranslation> GetValueTranslateForParameter(int parameterId)
        {
            // A hit returns the stored list itself, so a caller that edits it changes what later
            // calls on this instance see.
            if (_whichValueForParameter.ContainsKey(parameterId))
            {
                return _whichValueForParameter[parameterId];
            }
            // A miss returns a new empty list, never null.
            return new List<MappingValueTranslation>();
        }

        private void InitializeDictionnaryForMapping()
        {
            // The label strings are copied when the constructor runs; if the labels are replaced
            // later, this instance keeps the text it read.
            _whichValueForParameter.Add(0x96, new List<MappingValueTranslation>
            {
                new MappingValueTranslation("0", MainWindow.translatorManager.translatorManagerLabels.SIGNBOARD_VALUE_ZERO),
                new MappingValueTranslation("1", MainWindow.translatorManager.translatorManagerLabels.SIGNBOARD_VALUE_ONE),
                new MappingValueTranslation("2", MainWindow.translatorManager.translatorManagerLabels.SIGNBOARD_VALUE_TWO)
            });
        }
    }

    public class MappingValueTranslation
    {
        public string Value { get; set; }
        public string Translate { get; set; }

        public MappingValueTranslation(string value, string translate)
        {
            Value = value;
            Translate = translate;
        }
    }
}
