namespace OBTAVEL.IAP
{
	/// <summary>
	/// One row of the product table: the product's name (a Products name), its type and its store sku.
	/// </summary>
	public class ProductProperties
	{
		public readonly string product;
		public readonly ProductType type;
		public readonly string sku;

		public ProductProperties(string product, ProductType type, string sku)
		{
			this.product = product;
			this.type = type;
			this.sku = sku;
		}
	}
}
