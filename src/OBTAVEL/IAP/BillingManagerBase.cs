using System;
using Services;

namespace OBTAVEL.IAP
{
	/// <summary>
	/// The product table and the string-keyed purchase calls. Ownership is only what the store
	/// reports; nothing is kept on the device.
	/// </summary>
	public class BillingManagerBase
	{
		public static event Action<ProductProperties> OnPurchaseSucceded;
		public static event Action<ProductProperties> OnPurchaseCanceled;

		private static readonly ProductProperties[] products =
		{
			new ProductProperties(Products.SKU_ADMOB.ToString(), ProductType.UNMANAGED, "remove_ads"),
		};

		/// <summary>
		/// Null when no row has that product name.
		/// </summary>
		public static ProductProperties GetPropertyByName(string product_name) => Array.Find(products, p => p.product == product_name);

		/// <summary>
		/// Null when no row has that sku.
		/// </summary>
		public static ProductProperties GetPropertyBySku(string sku) => Array.Find(products, p => p.sku == sku);

		public static bool IsProductPurchased(string product_name) => StoreService.IsOwned(GetPropertyByName(product_name).sku);

		/// <summary>
		/// Asks the store to buy the product; its answer raises OnPurchaseSucceded or OnPurchaseCanceled.
		/// </summary>
		public static void Purchase(string product_name)
		{
			ProductProperties prop = GetPropertyByName(product_name);
			StoreService.Buy(prop.sku, paid =>
			{
				if (paid) OnPurchaseSucceded?.Invoke(prop);
				else OnPurchaseCanceled?.Invoke(prop);
			});
		}

		/// <summary>
		/// Raises OnPurchaseSucceded for each product the store reports as owned.
		/// </summary>
		public static void RestoreProducts()
		{
			StoreService.Restore(sku => OnPurchaseSucceded?.Invoke(GetPropertyBySku(sku)));
		}
	}
}
