// Stand-in for Unity IAP's purchasing API (headless): a store that initializes with the configured products and answers every purchase unpaid.
using System;
using System.Collections;
using System.Collections.Generic;

public interface IGooglePlayConfiguration : UnityEngine.Purchasing.IStoreConfiguration
{
	void SetPublicKey(string key);
}

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown,
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		PaymentDeclined,
		Unknown,
	}

	public enum PurchaseProcessingResult
	{
		Complete,
	}

	public interface IPurchasingModule
	{
	}

	public interface IStoreConfiguration
	{
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
		void RegisterPurchaseDeferredListener(Action<Product> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public static class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	// Store-specific product ids, by store name.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
				ids[store] = id;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => ids.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}

		public string id { get; }
		public ProductType type { get; }
	}

	public class ProductMetadata
	{
		// No store answers here: every product shows this price.
		public string localizedPriceString => "$0.01";
	}

	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
		}

		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
		/// <summary>
		/// Always true here, where Unity reports false for a product the store does not offer.
		/// </summary>
		public bool availableToPurchase => true;
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		internal ProductCollection(Product[] all)
		{
			this.all = all;
		}

		public Product[] all { get; }

		public Product WithID(string id) => Array.Find(all, p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		static bool approveNext;

		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();

		// For tests only: the next purchase is paid and reaches ProcessPurchase with a receipt; every other purchase fails unpaid.
		public static void TestApproveNextPurchase()
		{
			approveNext = true;
		}

		internal static bool TakeApproval()
		{
			bool approved = approveNext;
			approveNext = false;
			return approved;
		}
	}

	public class ConfigurationBuilder
	{
		class GooglePlayConfiguration : IGooglePlayConfiguration
		{
			// No licence key is checked here.
			public void SetPublicKey(string key)
			{
			}
		}

		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

		public T Configure<T>() where T : IStoreConfiguration
		{
			if (typeof(T) == typeof(IGooglePlayConfiguration))
				return (T)(object)new GooglePlayConfiguration();
			throw new ArgumentException("No store configuration " + typeof(T).Name);
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// The store ids are dropped, so a product keeps only the given id, where Unity maps
			// each store's own id onto it.
			products.RemoveAll(p => p.id == id);
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// The listener is called before Initialize returns, where Unity calls it later, once
			// the store has answered.
			if (builder.products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			Store store = new Store(listener, builder.products.ConvertAll(d => new Product(d)).ToArray());
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;

			internal Store(IStoreListener listener, Product[] products)
			{
				this.listener = listener;
				this.products = new ProductCollection(products);
			}

			public ProductCollection products { get; }

			public void InitiatePurchase(Product product)
			{
				if (!StandardPurchasingModule.TakeApproval())
				{
					Debug.Log("[Billing] purchase declined: " + product.definition.id);
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\",\"Payload\":\"\"}";
				// ProcessPurchase is called before InitiatePurchase returns, where Unity calls it
				// once the store confirms the payment.
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}

			public T GetExtension<T>() where T : IStoreExtension => this is T extension ? extension : default;

			// Not an Apple store: nothing to restore, nothing deferred.
			public void RestoreTransactions(Action<bool> callback)
			{
				callback(true);
			}

			public void RegisterPurchaseDeferredListener(Action<Product> callback)
			{
			}
		}
	}
}
