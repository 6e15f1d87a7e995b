// Stand-in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Extension), a billing
// service. It answers unpaid: every purchase fails unless a test has called
// UnityPurchasing.ApproveNextPurchase for it, and a restore finds nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined, UserCancelled, Unknown }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public class ProductDefinition
	{
		public string id, storeSpecificId;
	}

	public class Product
	{
		public ProductDefinition definition;
		public bool availableToPurchase = true;
		public bool hasReceipt;
	}

	public class ProductCollection
	{
		public Product[] all;
		public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

		/// <summary>
		/// The type is ignored and is not kept on the product, while Unity's product definition
		/// records it.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		private static bool approved;

		// Only a test calls this: the next purchase is paid.
		public static void ApproveNextPurchase() => approved = true;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store { listener = listener, products = new ProductCollection { all = builder.products.ToArray() } };
			// OnInitialized runs before Initialize returns, with no store to reach, while Unity
			// IAP answers later.
			listener.OnInitialized(store, store);
		}

		private class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			internal IStoreListener listener;
			public ProductCollection products { get; internal set; }

			public void InitiatePurchase(Product product)
			{
				if (!approved)
				{
					Debug.Log("Store: purchase of " + product.definition.id + " declined");
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				approved = false;
				product.hasReceipt = true;
				Debug.Log("Store: purchase of " + product.definition.id + " paid");
				// What ProcessPurchase returns is ignored: a Pending purchase is not held and
				// delivered again, as Unity IAP does.
				listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
			}

			public T GetExtension<T>() where T : IStoreExtension => (T)(IStoreExtension)this;

			public void RestoreTransactions(Action<bool> callback) => callback(true);
		}
	}
}
