// Stand-in for the Unity Purchasing billing service (UnityEngine.Purchasing): UnityPurchasing.Initialize
// answers the listener's OnInitialized with a controller holding the products the builder was given. Every
// purchase is answered unpaid (OnPurchaseFailed, PaymentDeclined); only a test that sets UnityPurchasing.paid
// gets ProcessPurchase instead. Prices are those of Unity's fake store: localizedPriceString "$0.01". Answers come
// at once. Only what the game calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	/// <summary>Never answered here: initialization always succeeds.</summary>
	public enum InitializationFailureReason { PurchasingUnavailable }
	public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined, DuplicateTransaction }
	public enum PurchaseProcessingResult { Complete, Pending }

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
		T GetExtension<T>() where T : class;
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
		public ProductDefinition(string id, ProductType type) { this.id = storeSpecificId = id; this.type = type; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get { return "$0.01"; } }
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get { return true; } }
		internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata(); }
	}

	public class ProductCollection
	{
		public Product[] all { get; private set; }
		internal ProductCollection(Product[] all) { this.all = all; }
		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			if (!products.Any(p => p.id == id)) products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>Test-only setting (not a Unity API): purchases are answered paid only while a test has set
		/// this; it is false by default and nothing else sets it.</summary>
		public static bool paid = false;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store(listener, builder.products.Select(d => new Product(d)).ToArray());
			listener.OnInitialized(store, store);
		}
	}

	/// <summary>The controller and its extensions; it remembers the non-consumables bought paid, to restore them.</summary>
	class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener listener;
		readonly List<Product> owned = new List<Product>();
		public ProductCollection products { get; private set; }
		public Store(IStoreListener listener, Product[] all) { this.listener = listener; products = new ProductCollection(all); }

		public T GetExtension<T>() where T : class { return this as T; }

		public void InitiatePurchase(Product product)
		{
			if (product == null || !products.all.Contains(product)) listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
			else if (owned.Contains(product)) listener.OnPurchaseFailed(product, PurchaseFailureReason.DuplicateTransaction);
			else if (!UnityPurchasing.paid)
			{
				Debug.Log("Purchasing: " + product.definition.id + " unpaid");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}
			else
			{
				Debug.Log("Purchasing: " + product.definition.id + " paid (test)");
				if (product.definition.type == ProductType.NonConsumable) owned.Add(product);
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
		}

		public void RestoreTransactions(Action<bool> callback)
		{
			if (callback != null) callback(true);
			foreach (Product product in owned.ToList()) listener.ProcessPurchase(new PurchaseEventArgs(product));
		}
	}
}
