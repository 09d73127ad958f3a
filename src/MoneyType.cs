/// <summary>
/// The two money kinds a price is paid in: GOLD, DIAMON.
/// </summary>
public enum MoneyType
{
	GOLD, DIAMON
}
