// Stand-in for Unity IAP (UnityEngine.Purchasing): no store here; every product is listed at $0.99 and a purchase is never paid (see README).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }

	public enum PurchaseProcessingResult { Complete }

	public enum InitializationFailureReason { PurchasingUnavailable }

	public enum PurchaseFailureReason { PaymentDeclined }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>();
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public class ProductDefinition
	{
		public string id;
		public string storeSpecificId;
		public ProductType type;
	}

	public class ProductMetadata
	{
		public string localizedPriceString;
		public decimal localizedPrice;
		public string isoCurrencyCode;
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase;
	}

	public class ProductCollection
	{
		readonly List<Product> all = new List<Product>();

		internal ProductCollection(List<ProductDefinition> definitions)
		{
			foreach (ProductDefinition d in definitions)
			{
				// Every product gets a fixed $0.99 USD price and is always purchasable, whereas
				// the real Unity IAP fills this metadata from the store's own listings.
				all.Add(new Product {
					definition = d,
					metadata = new ProductMetadata { localizedPriceString = "$0.99", localizedPrice = 0.99m, isoCurrencyCode = "USD" },
					availableToPurchase = true
				});
			}
		}

		public Product WithID(string id)
		{
			return all.Find(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;

		public PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			definitions.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>Set only by tests: then a purchase counts as paid.</summary>
		public static bool paidForTests;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// Initialization here is synchronous and always succeeds: OnInitialized runs before
			// Initialize returns and OnInitializeFailed is never called, unlike the real store's
			// asynchronous setup.
			StoreStandIn store = new StoreStandIn(listener, new ProductCollection(builder.definitions));
			listener.OnInitialized(store, store);
		}
	}

	class StoreStandIn : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener listener;

		public ProductCollection products { get; }

		public StoreStandIn(IStoreListener listener, ProductCollection products)
		{
			this.listener = listener;
			this.products = products;
		}

		public void InitiatePurchase(Product product)
		{
			// The listener hears back within this call: ProcessPurchase only when paidForTests is
			// set, otherwise a PaymentDeclined failure; the result ProcessPurchase returns is
			// ignored.
			if (UnityPurchasing.paidForTests)
			{
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
			else
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}
		}

		public T GetExtension<T>()
		{
			return this is T extension ? extension : default(T);
		}

		// No store to restore from.
		public void RestoreTransactions(Action<bool> callback)
		{
			callback(false);
		}
	}
}
