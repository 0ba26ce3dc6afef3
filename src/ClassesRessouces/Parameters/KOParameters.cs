/*
 * Reads parameter settings from the product SQLite database. Each query is built as a string and
 * run through bddProducts.Command, which returns an SQLiteDataReader. One method looks up a single
 * parameter by KO id and parameter index. The other collects every modified parameter linked to a
 * product reference, and for user-interface peripherals it keeps only the parameters that
 * ReferenceProductMappingToParameters confirms for that reference.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.DataModel;


namespace Product_Configuration_Tool.ClassesRessouces.Parameters
{
    class KOParameters
    {
        #region KO parameters

        /// <summary>
        /// Returns null when no row matches, so callers must check the result.
        /// </summary>
        public static ParameterSetting getParameter4KOandIndex(BddProducts bddProducts, Int32 koId, Int32 paramIndex)
        {
            ParameterSetting parameterSetting = new ParameterSetting();

            // Both ids are integers, so they are concatenated into the SQL without quoting.
            string selectQuery = @"
            SELECT 
                *
            FROM 
                objetOrKO_has_parametre as khp
                INNER JOIN parametre as p ON p.parametre_id = khp.parametre_id
            WHERE 
                khp.ko_id = " + koId + " AND p.parametre_Index = " + paramIndex;

            SQLiteDataReader readerPara = bddProducts.Command(selectQuery);

            if (readerPara.HasRows)
            {
                // Only the first matching row is read; any further rows are ignored.
                readerPara.Read();
                parameterSetting.parameterIndex = paramIndex;
                parameterSetting.parameterValue = readerPara["Parametre_SetValue"].ToString();

                return parameterSetting;
            }

            return null;
        }

        public static List<ParameterSetting> getParameterList4Reference(BddProducts bddProducts, string reference, PeripheralType type)
        {
            List<ParameterSetting> parameterSettingList = new List<ParameterSetting>();

            // Doubling single quotes keeps the reference inside the SQL string literal; for
            // example, O'X becomes O''X. A null reference is queried as an empty string.
            string escapedReference = (reference ?? string.Empty).Replace("'", "''");

            // Only parameters flagged IsModified = 1 are returned, reached through the reference's
            // ko_no_config and its KOs.
            string selectQuery = @"
            SELECT 
                *
            FROM 
                reference as ref
                INNER JOIN ko_has_ko_no_config as kohnc ON  ref.ko_no_config_Id = kohnc.ko_no_config_Id
                INNER JOIN objetOrKO_has_parametre as khp ON  kohnc.ko_Id = khp.ko_Id
                INNER JOIN parametre as p ON p.parametre_id = khp.parametre_id
            WHERE 
                ref.reference_Ref = '" + escapedReference + "' and p.IsModified = 1";

            SQLiteDataReader readerPara = bddProducts.Command(selectQuery);

            if (readerPara.HasRows)
            {
                while (readerPara.Read())
                {
                    bool addParameterPossible = true;

                    // Rows for other peripheral types are added without this extra check.
                    if (type == PeripheralType.UserInterface)
                    {
                        Int32 parameterId = Convert.ToInt32(readerPara["Parametre_Id"]);

                        ReferenceProductMappingToParameters mapper = new ReferenceProductMappingToParameters();
                        // Uses the original reference, not the escaped one. A new mapper is
                        // created for each row.
                        addParameterPossible = mapper.IdExistForProductReference(parameterId, reference);
                    }
                        
                    if (addParameterPossible)
                    {
                        ParameterSetting parameterSetting = new ParameterSetting();
                        parameterSetting.parameterIndex = Convert.ToInt32(readerPara["Parametre_Index"]);
                        parameterSetting.parameterValue = readerPara["Parametre_SetValue"].ToString();

                        parameterSettingList.Add(parameterSetting);
                    }
                }
            }

            // Returns an empty list rather than null when nothing matches, unlike
            // getParameter4KOandIndex.
            return parameterSettingList;
        }

        #endregion
    }
}
