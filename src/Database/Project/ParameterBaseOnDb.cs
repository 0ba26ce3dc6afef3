/*
 * Reads a parameter's base definition from the products database for a key object and parameter
 * index. The query keeps only links whose objet_id is null, meaning those attached to the key
 * object alone. The first reader row is copied into a ParameterBase. With no rows, the default
 * object is returned, with null strings and IsModified false.
 */
using System.Data.SQLite;
using Product_Configuration_Tool.Database.Class;

namespace Product_Configuration_Tool.Database.Project
{
    public class ParameterBaseOnDb : IParameterBase
    {
        public Database.Class.ParameterBase GetParameterBaseForKeyObjectAndIndex(int indexParameter, int keyObjectId)
        {
            var datas = MainWindow.bddProducts.Command($"SELECT p.* FROM objetOrKo_has_parametre as ohp LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id WHERE p.parametre_Index = '{indexParameter}' AND ohp.ko_Id = {keyObjectId} and ohp.objet_id is null");
            return ConvertToParameterBase(datas);
        }
        

        private Database.Class.ParameterBase ConvertToParameterBase(SQLiteDataReader datas)
        {
            var parameterBase = new Database.Class.ParameterBase();

            if (datas.HasRows)
            {
                // only read once
                datas.Read();
                // Column names are matched case-insensitively by the reader, so lowercase names
                // here reach the parametre_* columns selected by p.*.
                parameterBase.Parametre_Id = System.Convert.ToInt32(datas["parametre_id"]);
                parameterBase.Parametre_Descriptor = datas["parametre_descriptor"].ToString();
                parameterBase.Parametre_DefaultValue = datas["parametre_defaultvalue"].ToString();
                parameterBase.Parametre_SetValue = datas["parametre_setvalue"].ToString();
                parameterBase.Parametre_MinValue = datas["parametre_minvalue"].ToString();
                parameterBase.Parametre_MaxValue = datas["parametre_maxvalue"].ToString();
                parameterBase.Parametre_Index = datas["parametre_index"].ToString();
                // The direct cast requires IsModified to come back as a bool. DBNull or any other
                // type throws InvalidCastException, which is not caught here.
                parameterBase.IsModified = (bool)datas["IsModified"];

            }

            return parameterBase;
        }
    }
}
