namespace OBTAVEL.IAP
{
	/// <summary>
	/// The products on sale; each name is the product key of BillingManagerBase's table.
	/// </summary>
	public enum Products
	{
		Empty,
		/// <summary>Removes the ads.</summary>
		SKU_ADMOB
	}
}
