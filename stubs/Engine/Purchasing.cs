// Stand-in for Unity IAP (UnityEngine.Purchasing): lists the products with a price and answers every purchase unpaid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }

	public enum PurchaseProcessingResult { Complete }

	public enum PurchaseFailureReason { PaymentDeclined }

	public enum InitializationFailureReason { PurchasingUnavailable }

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
		void InitiatePurchase(string productId);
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
		public string id { get; }
		public string storeSpecificId => id;

		public ProductDefinition(string id) => this.id = id;
	}

	public class ProductMetadata
	{
		public decimal localizedPrice { get; }
		/// <summary>
		/// This stub always gives dollars with two decimals. Unity IAP gives the price string as
		/// the store localizes it for the user.
		/// </summary>
		public string localizedPriceString => "$" + localizedPrice.ToString("0.00", CultureInfo.InvariantCulture);

		public ProductMetadata(decimal price) => localizedPrice = price;
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }

		// Public so that a test can build one for IAPManager.ProcessPurchase.
		public Product(string id, decimal price)
		{
			definition = new ProductDefinition(id);
			metadata = new ProductMetadata(price);
		}
	}

	public class ProductCollection
	{
		private readonly List<Product> list;

		internal ProductCollection(List<Product> list) => this.list = list;

		public Product WithID(string id) => list.FirstOrDefault(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }

		public PurchaseEventArgs(Product purchasedProduct) => this.purchasedProduct = purchasedProduct;
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

		private static readonly decimal[] prices = { 0.99m, 1.99m, 4.99m };

		// The stand-in's prices, in the order the products are added (the last one for any further product).
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new Product(id, prices[Math.Min(products.Count, prices.Length - 1)]));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener, builder.products);
			World.Output("[store] initialized " + string.Join(" ", builder.products.Select(p => p.definition.id + "=" + p.metadata.localizedPriceString)));
			// The listener is called back at once, inside Initialize, unlike Unity IAP, where
			// initialization finishes later, after the store answers.
			listener.OnInitialized(store, store);
		}

		private class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			private readonly IStoreListener listener;

			public ProductCollection products { get; }

			public Store(IStoreListener listener, List<Product> list)
			{
				this.listener = listener;
				products = new ProductCollection(new List<Product>(list));
			}

			public void InitiatePurchase(string productId)
			{
				World.Output("[store] purchase " + productId);
				var product = products.WithID(productId);
				// An unknown id gets no callback at all in this stub. Unity IAP calls
				// OnPurchaseFailed with ProductUnavailable for it.
				if (product != null)
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;

			public void RestoreTransactions(Action<bool> callback)
			{
				World.Output("[store] restore");
				// Restore always reports failure in this stub and replays no earlier purchases
				// through ProcessPurchase.
				callback(false);
			}
		}
	}
}
