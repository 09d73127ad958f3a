namespace Wing
{
	/// <summary>
	/// A store product by its unique name and the currency it gives.
	/// </summary>
	public class WingCurrencyProduct
	{
		public class Currency
		{
			public int diamond;
			public int gold;
		}

		public string productNameUnique = string.Empty;
		public Currency resultCurrency = new Currency();
	}
}
