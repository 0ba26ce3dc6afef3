using System.Collections.Generic;

namespace Product_Configuration_Tool.ClassesRessouces.Helpers
{
    /// <summary>
    /// Lists the parameter ids each product accepts, keyed by the product's "GUI" sub-device
    /// reference.
    /// </summary>
    public class ReferenceProductMappingToParameters
    {
        /// <summary>
        /// A reference that already contains this text is used as is. Any other reference has "
        /// GUI" appended before the lookup.
        /// </summary>
        public const string EXTENSION_TO_PRODUCT_REFERENCE = "GUI";
        Dictionary<string, List<int>> _whichParametersForReference = new Dictionary<string, List<int>>();

        public ReferenceProductMappingToParameters()
        {
            InitializeDictionnaryForReferencesWithExtension();
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so a caller that changes it changes the
        /// table. An unknown reference gives an empty list.
        /// </summary>
        public List<int> GetIdsParametersForReference(string reference)
        {
            var referenceWithExtension = GetReferenceWithExtension(reference);
            if (string.IsNullOrEmpty(referenceWithExtension)) return new List<int>();

            if (_whichParametersForReference.ContainsKey(referenceWithExtension))
            {
                return _whichParametersForReference[referenceWithExtension];
            }
            return new List<int>();

        }

        public bool IdExistForProductReference(int parameterId, string reference)
        {
            var referenceWithExtension = GetReferenceWithExtension(reference);

            return !string.IsNullOrEmpty(referenceWithExtension) && _whichParametersForReference.ContainsKey(referenceWithExtension)
                   && _whichParametersForReference[referenceWithExtension].Contains(parameterId);
        }

        /// <summary>
        /// For example, "048772" becomes "048772 GUI", and "048772 GUI" stays unchanged. The match
        /// is case-sensitive. A null reference throws.
        /// </summary>
        private string GetReferenceWithExtension(string reference)
        {
            return reference.Contains(EXTENSION_TO_PRODUCT_REFERENCE) ? reference : reference + " GUI";
        }

        /// <summary>
        /// Keys must be unique, because Add throws on a duplicate and that would make the
        /// constructor fail. Thermostat products are the ones that also list 0x93.
        /// </summary>
        private void InitializeDictionnaryForReferencesWithExtension()
        {
            _whichParametersForReference.Add(GetReferenceWithExtension("048770"), new List<int>
            {
                0x90, // language !!!
                0x92, // backlight Luminosity RF
                0x94, // constant lighting
                0x95, // keycard
                0x96  // ignore veille luminosite
            });
            _whichParametersForReference.Add(GetReferenceWithExtension("048771"), new List<int>()
            {
                0x90, // language !!!
                0x92, // backlight Luminosity RF
                0x94, // constant lighting
                0x95, // keycard
                0x96  // ignore veille luminosite
            });
            _whichParametersForReference.Add(GetReferenceWithExtension("048773"), new List<int>
            {
                0x90, // language !!!
                0x92, // backlight Luminosity RF
                0x93, // thermostat operating mode
                0x94, // constant lighting
                0x95  // keycard
            });
            _whichParametersForReference.Add(GetReferenceWithExtension("048772"), new List<int>
            {
                0x90, // language !!!
                0x92, // backlight Luminosity RF
                0x93, // thermostat operating mode
                0x94, // constant lighting
                0x95, // keycard
            });
            _whichParametersForReference.Add(GetReferenceWithExtension("048774"), new List<int>()
            {
                0x90, // language !!!
                0x92, // backlight Luminosity RF
                0x94, // constant lighting
                0x95  // keycard
            });
            _whichParametersForReference.Add(GetReferenceWithExtension("048777"), new List<int>
            {
                0x90, // language !!!
                0x92, // backlight Luminosity RF
                0x94, // constant lighting
                0x95  // keycard
            });
            _whichParametersForReference.Add(GetReferenceWithExtension("048780"), new List<int>
            {
                0x90, // language !!!
                0x92, // backlight Luminosity RF
                0x94, // constant lighting
                0x95, // keycard
                0x96  // ignore veille luminosite
            });
            _whichParametersForReference.Add(GetReferenceWithExtension("048781"), new List<int>
            {
                0x90, // language !!!
                0x92, // backlight Luminosity RF
                0x94, // constant lighting
                0x95, // keycard
                0x96  // ignore veille luminosite
            });
            _whichParametersForReference.Add(GetReferenceWithExtension("048783"), new List<int>
            {
                0x90, // language !!!
                0x92, // backlight Luminosity RF
                0x93, // thermostat operating mode
                0x94, // constant lighting
                0x95  // keycard
            });
            _whichParametersForReference.Add(GetReferenceWithExtension("048782"), new List<int>
            {
                0x90, // language !!!
                0x92, // backlight Luminosity RF
                0x93, // thermostat operating mode
                0x94, // constant lighting
                0x95, // keycard
            });
            _whichParametersForReference.Add(GetReferenceWithExtension("048784"), new List<int>
            {
                0x90, // language !!!
                0x92, // backlight Luminosity RF
                0x94, // constant lighting
                0x95  // keycard
            });
            _whichParametersForReference.Add(GetReferenceWithExtension("048787"), new List<int>
            {
                0x90, // language
                0x92, // backlight Luminosity RF
                0x94, // constant lighting
                0x95, // keycard
            });
        }
    }
}
