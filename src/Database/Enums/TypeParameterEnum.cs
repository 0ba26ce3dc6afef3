/*
 * Kinds of value a type parameter can hold in the database.
 */
namespace Product_Configuration_Tool.Database.Enums
{
    public enum TypeParameterEnum
    {
        String, Boolean, Number, NumberLimited
    }
}
