namespace Product_Configuration_Tool
{
    public static class IntegerTools
    {
        /// <summary>
        /// Check if a number is even
        /// </summary>
        /// <param name="num"></param>
        /// <returns>true if number is even</returns>
        public static bool IsEven(int num)
        {
            // For negative odd numbers % 2 gives -1, which is still not 0, so they return false
            // too.
            return ((num % 2) == 0);
        }
    }
}
