// Stand-in for Unity IAP (UnityEngine.Purchasing): the order and product data a store hands back; no store is reached.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public readonly string storeSpecificId;

        public ProductDefinition(string storeSpecificId)
        {
            this.storeSpecificId = storeSpecificId;
        }
    }

    /// <summary>The product's price as the store sells it to the player.</summary>
    public class ProductMetadata
    {
        public decimal localizedPrice;
        public string isoCurrencyCode;
    }

    public class Product
    {
        public readonly ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
        /// <summary>Set on a product the store sold: its transaction and the receipt (JSON: Store, TransactionID, Payload).</summary>
        public string transactionID;
        public string receipt;

        public Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class CartItem
    {
        public readonly Product Product;

        public CartItem(Product product)
        {
            Product = product;
        }
    }

    public class Cart
    {
        readonly List<CartItem> items;

        public Cart(params CartItem[] items)
        {
            this.items = new List<CartItem>(items);
        }

        public IReadOnlyList<CartItem> Items() => items;
    }

    public class Order
    {
        public readonly Cart CartOrdered;

        public Order(Cart cartOrdered)
        {
            CartOrdered = cartOrdered;
        }
    }

    /// <summary>An order the store has taken but the game has not yet confirmed.</summary>
    public class PendingOrder : Order
    {
        public PendingOrder(Cart cartOrdered) : base(cartOrdered)
        {
        }
    }
}
