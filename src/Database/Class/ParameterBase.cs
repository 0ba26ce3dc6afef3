/*
 * Plain data holder for one parameter definition: its id, a descriptor, and default, set, min, max
 * and index values all kept as strings, plus an IsModified flag.
 */
namespace Product_Configuration_Tool.Database.Class
{
    public class ParameterBase
    {
        public int Parametre_Id { get; set; }
        public string Parametre_Descriptor { get; set; }
        public string Parametre_DefaultValue { get; set; }
        public string Parametre_SetValue { get; set; }
        public string Parametre_MinValue { get; set; }
        public string Parametre_MaxValue { get; set; }
        public string Parametre_Index { get; set; }

        public bool IsModified { get; set; }
    }
}
