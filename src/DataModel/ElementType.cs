/*
 * Kinds of building element used by the data model.
 */
namespace Product_Configuration_Tool.DataModel
{
    public enum ElementType
    {
        Building, BuildingStorey, FlowController, Space
    }
}
