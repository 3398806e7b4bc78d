// Stands in for Unity IAP (UnityEngine.Purchasing): a store that answers a frame later and declines every payment unless a test sets FakeStore.Pays.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing.Security {
}

namespace UnityEngine.Purchasing {
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum FakeStoreUIMode { Default, StandardUser, DeveloperUser }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public interface IStoreListener {
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed (InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
		void OnPurchaseFailed (Product i, PurchaseFailureReason p);
	}

	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase (Product product);
	}

	public interface IExtensionProvider {
		T GetExtension<T> ();
	}

	public interface IAppleExtensions {
		void RegisterPurchaseDeferredListener (Action<Product> callback);
	}

	public interface IGooglePlayConfiguration {
		void SetPublicKey (string key);
	}

	public interface IMicrosoftConfiguration {
		bool useMockBillingSystem { get; set; }
	}

	public class ProductDefinition {
		public string id { get; set; }
		public string storeSpecificId { get; set; }
		public ProductType type { get; set; }
	}

	public class ProductMetadata {
		public string localizedTitle { get; set; }
		public string localizedDescription { get; set; }
		public string isoCurrencyCode { get; set; }
		public decimal localizedPrice { get; set; }
		public string localizedPriceString { get; set; }
	}

	public class Product {
		public ProductDefinition definition { get; set; }
		public ProductMetadata metadata { get; set; }
		public bool availableToPurchase { get; set; }
		public string receipt { get; set; }
		public string transactionID { get; set; }
		public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
	}

	public class ProductCollection {
		public Product[] all { get; set; }

		public Product WithStoreSpecificID (string id) {
			return all.FirstOrDefault(p => p.definition.storeSpecificId == id);
		}
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct { get; private set; }

		public PurchaseEventArgs (Product product) {
			purchasedProduct = product;
		}
	}

	// Store ids by store name; the collection initializer `{ storeId, storeName }` calls Add.
	public class IDs : IEnumerable {
		readonly Dictionary<string, string> ids = new Dictionary<string, string>();

		public void Add (string id, params string[] stores) {
			foreach (string store in stores)
				ids[store] = id;
		}

		public string For (string store) {
			string id;
			return ids.TryGetValue(store, out id) ? id : null;
		}

		public IEnumerator GetEnumerator () {
			return ids.GetEnumerator();
		}
	}

	public class StandardPurchasingModule {
		public FakeStoreUIMode useFakeStoreUIMode { get; set; }

		public static StandardPurchasingModule Instance () {
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder : IGooglePlayConfiguration, IMicrosoftConfiguration {
		public readonly List<ProductDefinition> products = new List<ProductDefinition>();
		public bool useMockBillingSystem { get; set; }

		public static ConfigurationBuilder Instance (StandardPurchasingModule module) {
			return new ConfigurationBuilder();
		}

		public T Configure<T> () {
			return (T)(object)this;
		}

		public void SetPublicKey (string key) {
		}

		public ConfigurationBuilder AddProduct (string id, ProductType type, IDs storeIDs) {
			products.Add(new ProductDefinition { id = id, storeSpecificId = storeIDs.For(FakeStore.Name) ?? id, type = type });
			return this;
		}
	}

	public static class UnityPurchasing {
		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder) {
			FakeStore store = new FakeStore(listener, builder);
			// Unlike Unity IAP, initialization always succeeds, and OnInitializeFailed is never
			// called.
			Engine.NextFrame(() => listener.OnInitialized(store, store));
		}
	}

	// The store behind one Initialize call: its controller and extensions, answering its own listener.
	public class FakeStore : IStoreController, IExtensionProvider, IAppleExtensions {
		// The store's name, which picks the store-specific ids (a phone store: the game is built for Android).
		public const string Name = "GooglePlay";
		// Only a test may set this: then purchases are paid and get a receipt. Default false: every payment is declined.
		public static bool Pays;
		static int transactions;

		readonly IStoreListener listener;
		public ProductCollection products { get; private set; }

		public FakeStore (IStoreListener listener, ConfigurationBuilder builder) {
			this.listener = listener;
			// Every product gets the same fixed $0.99 USD price and uses its id as title and
			// description, where Unity IAP reads these from the store.
			products = new ProductCollection { all = builder.products.Select(d => new Product {
				definition = d,
				availableToPurchase = true,
				metadata = new ProductMetadata { localizedTitle = d.id, localizedDescription = d.id, isoCurrencyCode = "USD", localizedPrice = 0.99m, localizedPriceString = "$0.99" }
			}).ToArray() };
		}

		public void InitiatePurchase (Product product) {
			Engine.NextFrame(() => {
				if (!Pays) {
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				product.transactionID = "T" + ++transactions;
				product.receipt = "{\"Store\":\"" + Name + "\",\"TransactionID\":\"" + product.transactionID + "\"}";
				// The returned result is ignored, so a purchase answered Pending is not delivered
				// again as Unity IAP would deliver it.
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			});
		}

		public T GetExtension<T> () {
			return (T)(object)this;
		}

		/// <summary>
		/// The callback is never called here; in Unity IAP it reports Apple purchases that are
		/// deferred for approval.
		/// </summary>
		public void RegisterPurchaseDeferredListener (Action<Product> callback) {
		}
	}
}
