// Stand-in for Unity IAP (UnityEngine.Purchasing) with the Google Play store. No billing service is reached:
// every purchase ends declined, except one that a test's own call to StandIn.Store.ApprovePurchaseForTest lets through.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(Product product, string payload);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider { }

    public interface IPurchasingModule { }

    public interface IStoreConfiguration { }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public enum InitializationFailureReason { }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        Unknown,
    }

    public enum PurchaseProcessingResult { Pending = 1 }

    public enum ProductType { Consumable = 0 }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public bool hasReceipt { get; internal set; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> list_ = new List<Product>();

        public Product[] all { get { return list_.ToArray(); } }
        public Product WithID(string id)
        {
            return list_.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; private set; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance_ = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance_;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> ids_ = new List<string>();
        readonly GooglePlayConfiguration google_ = new GooglePlayConfiguration();

        class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            internal string key_;
            public void SetPublicKey(string key) { key_ = key; }
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }
        /// <summary>
        /// Always hands back the Google Play configuration, so any other T fails with an
        /// InvalidCastException, unlike Unity, which gives the type asked for.
        /// </summary>
        public T Configure<T>() where T : IStoreConfiguration
        {
            return (T)(object)google_;
        }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!ids_.Contains(id)) ids_.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // 商品は全部買える状態で、未完了のレシートはない。初期化の完了は次のフレーム
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener);
            foreach (var id in builder.ids_)
            {
                // Price strings are "-" rather than the localized prices Unity fetches from the
                // store.
                store.products.list_.Add(new Product
                {
                    definition = new ProductDefinition { id = id },
                    metadata = new ProductMetadata { localizedPriceString = "-" },
                    availableToPurchase = true,
                });
            }
            Engine.Later(() => listener.OnInitialized(store, store));
        }
    }
}

namespace UnityEngine.StandIn
{
    using UnityEngine.Purchasing;

    // 課金サービスの代わり。支払いはされないので購入は断られる
    public class Store : IStoreController, IExtensionProvider
    {
        static bool approve_;
        static int orders_;

        readonly IStoreListener listener_;

        internal Store(IStoreListener listener)
        {
            listener_ = listener;
        }

        // テスト専用: 次の InitiatePurchase を 1 回だけ通す
        public static void ApprovePurchaseForTest()
        {
            approve_ = true;
        }

        public ProductCollection products { get; } = new ProductCollection();

        public void InitiatePurchase(Product product)
        {
            InitiatePurchase(product, "");
        }
        /// <summary>
        /// There is no check for a purchase already in progress, which Unity reports as
        /// ExistingPurchasePending.
        /// </summary>
        public void InitiatePurchase(Product product, string payload)
        {
            bool approved = approve_;
            approve_ = false;
            Engine.Log("Purchase: " + product.definition.id + " -> " + (approved ? "approved" : "declined"));
            if (!approved)
            {
                Engine.Later(() => listener_.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
                return;
            }
            string order = "GPA.0000-0000-0000-" + (++orders_).ToString("00000");
            string token = Hex(SHA256.HashData(Encoding.UTF8.GetBytes(order + "/" + product.definition.id + "/" + payload)));
            string json = "{\"orderId\":" + Quote(order) + ",\"productId\":" + Quote(product.definition.id)
                + ",\"purchaseState\":0,\"developerPayload\":" + Quote(payload) + ",\"purchaseToken\":" + Quote(token) + "}";
            // A SHA-256 hash of the JSON, not an RSA signature from Google Play, so a check with
            // the app's public key fails on it.
            string signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(json)));
            string googlePayload = "{\"json\":" + Quote(json) + ",\"signature\":" + Quote(signature) + "}";
            Engine.Later(() =>
            {
                product.transactionID = order;
                product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":" + Quote(order) + ",\"Payload\":" + Quote(googlePayload) + "}";
                product.hasReceipt = true;
                // The returned result is ignored, whereas Unity finishes the transaction on
                // Complete and waits for ConfirmPendingPurchase on Pending.
                listener_.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }
        public void ConfirmPendingPurchase(Product product)
        {
            product.hasReceipt = false;
            product.receipt = null;
        }

        static string Hex(byte[] data)
        {
            return Convert.ToHexString(data).ToLowerInvariant();
        }
        static string Quote(string s)
        {
            var sb = new StringBuilder("\"");
            foreach (char c in s ?? "")
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
                else sb.Append(c);
            }
            return sb.Append('"').ToString();
        }
    }
}
