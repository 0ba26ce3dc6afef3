/*
 * Holds one process-wide flag; IsInteg and the public field _Integration read and write the same
 * value.
 */
namespace Product_Configuration_Tool
{
    public static class Integration
    {
        public static bool _Integration;
        public static bool IsInteg
        {
            get 
            {
                return _Integration;
            }
            set 
            {
                _Integration = value ;
            }
        }
    }
}
