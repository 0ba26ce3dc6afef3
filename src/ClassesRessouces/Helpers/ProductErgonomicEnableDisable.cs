/*
 * Resolves a reference to its product id in BddProducts, then asks the same database about that
 * id.
 */
namespace Product_Configuration_Tool.ClassesRessouces.Helpers
{
    /// <summary>
    /// Whether the catalogue gives the reference the enable/disable ergonomic.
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
            int referenceId = _productsDatabase.GetProductIdByReference(reference);
            // -1 marks an unknown reference; the && then skips the second query and returns false.
            return referenceId != -1 && _productsDatabase.ReferenceHasEnableDisableErgonomic(referenceId);
        }
    }
}
