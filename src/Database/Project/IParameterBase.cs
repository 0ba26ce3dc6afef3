/*
 * Declares one lookup that returns a ParameterBase for a parameter index and key object id.
 */
using Product_Configuration_Tool.Database.Class;
namespace Product_Configuration_Tool.Database.Project
{
    public interface IParameterBase
    {
        ParameterBase GetParameterBaseForKeyObjectAndIndex(int indexParameter, int keyObjectId);
    }
}
