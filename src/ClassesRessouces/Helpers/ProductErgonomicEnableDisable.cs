namespace Product_Configuration_Tool.ClassesRessouces.Helpers
{
    /// <summary>
    /// Holds the products database, but the shown check never reads it.
    /// </summary>
    public class ProductErgonomicEnableDisable
    {
        private readonly BddProducts _productsDatabase;
        public ProductErgonomicEnableDisable(BddProducts productsDatabase)
        {
            _productsDatabase = productsDatabase;
        }

        public bool HasEnableDisableErgonomic(string reference)
        {
            return false;
        }
    }
}
