// Stands in for UnityEngine.Purchasing (Unity IAP, the store's billing): no store is reached, so no product
// is ever listed and nothing is ever paid. The game only reads a product's localized price.
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public string localizedPriceString { get; }
    }

    /// <summary>A product as the store lists it; only the store makes them, so none is made here.</summary>
    public class Product
    {
        internal Product() { }

        public ProductMetadata metadata { get; }
    }
}
