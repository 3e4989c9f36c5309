// Stand-in for Unity IAP's UnityEngine.Purchasing product types: plain data a test fills; nothing is ever paid.
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// All properties here are settable; in Unity IAP they are read-only and filled in by the
    /// store.
    /// </summary>
    public class Product
    {
        public ProductDefinition definition { get; set; } = new ProductDefinition();
        public ProductMetadata metadata { get; set; } = new ProductMetadata();
        public bool availableToPurchase { get; set; }
        public string receipt { get; set; }
        public string transactionID { get; set; }
    }

    public class ProductDefinition
    {
        public string storeSpecificId { get; set; }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; set; }
        public string isoCurrencyCode { get; set; }
        public string localizedDescription { get; set; }
        public string localizedPriceString { get; set; }
        public string localizedTitle { get; set; }
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }
}
