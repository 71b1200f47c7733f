using System;
using UnityEngine;

namespace OBTAVEL.IAP
{
	/// <summary>
	/// Typed wrappers over the string-keyed base, using each Products name as the product key.
	/// </summary>
	public class BillingManager : BillingManagerBase
	{
		public static ProductProperties GetProperty(Products product) => GetPropertyByName(product.ToString());

		public static ProductType GetProductType(Products prod) => GetProperty(prod).type;
		public static string GetProductSku(Products prod) => GetProperty(prod).sku;
		/// <summary>
		/// Products.Empty is passed as the fallback when the stored product name does not convert.
		/// </summary>
		public static Products GetProduct(string sku_alias) => GetPropertyBySku(sku_alias).product.ToEnum<Products>(Products.Empty);
		// Real buying. Should be called from UI events
		public static void Purchase(Products product) => Purchase(product.ToString());

		/// <summary>
		/// Subscriptions go through the same Purchase path as other products.
		/// </summary>
		[Obsolete("Use Purchase(Products product) instead.")]
		public static void PurchaseSubscription(Products product)
		{
			Purchase(product);
		}

		// Use to check whether given product is already purchased. Applicable to any product type
		public static bool IsProductPurchased(Products prod) => IsProductPurchased(prod.ToString());
	}
}
