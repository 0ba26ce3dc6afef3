/*
 * Classifies a parameter's editing type from its base definition, which is fetched through the
 * injected IParameterBase. The checks run in order: a missing min or max, or a non-integer set
 * value, gives String. Integer bounds then give Boolean, NumberLimited or Number. Anything else
 * falls back to String.
 */
using System.Data.SQLite;
using Product_Configuration_Tool.Database.Class;
using Product_Configuration_Tool.Database.Enums;

namespace Product_Configuration_Tool.Database.Project
{
    public class GenericParametersType
    {
        protected internal IParameterBase ParameterBaseService;


        public GenericParametersType(IParameterBase parameterBaseService)
        {
            this.ParameterBaseService = parameterBaseService;
        }

        public TypeParameterEnum GetTypeOfParameter(int indexParameter, int keyObjectId)
        {
            var parameterBase = ParameterBaseService.GetParameterBaseForKeyObjectAndIndex(indexParameter, keyObjectId);
            // check if min and max are empty
            if (string.IsNullOrEmpty(parameterBase.Parametre_MinValue) ||
                string.IsNullOrEmpty(parameterBase.Parametre_MaxValue))
            {
                return TypeParameterEnum.String;
            }
            if (!string.IsNullOrEmpty(parameterBase.Parametre_SetValue) && !int.TryParse(parameterBase.Parametre_SetValue, out var _))
            {
                return TypeParameterEnum.String;
            }

            // check min and max
            if (int.TryParse(parameterBase.Parametre_MinValue, out var min) &&
                int.TryParse(parameterBase.Parametre_MaxValue, out var max))
            {
                // check if boolean
                if (min == 0 && max == 1)
                {
                    return TypeParameterEnum.Boolean;
                }

                if (max - min <= 10)
                {
                    return TypeParameterEnum.NumberLimited;
                }

                return TypeParameterEnum.Number;
            }
            
            return TypeParameterEnum.String;
        }
    }
}
