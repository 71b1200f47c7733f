namespace OBTAVEL.IAP
{
	/// <summary>
	/// How a product is sold. UNMANAGED: bought once and kept.
	/// </summary>
	public enum ProductType
	{
		UNMANAGED
	}
}
