/// <summary>
/// A product as the store lists it: billing code and its price text in the store's locale.
/// </summary>
public class Product
{
	public string ID;
	public string PriceString;
	public string PriceLocale;

	public Product(string id, string priceString, string priceLocale)
	{
		ID = id;
		PriceString = priceString;
		PriceLocale = priceLocale;
	}
}
