/*
 * Holds the gold and diamond balances. Purchase deducts only after CanBuy passes, while AddMoney
 * adds any amount with no check.
 */
using UnityEngine;

[System.Serializable]
public class GoldAndDiamonManager
{
	public	int	gold;
	public	int	diamon;
	
	public	string	goldSpriteName= string.Empty;
	public	string	diamonSpriteName	= string.Empty;

	public bool CanBuy(int price,MoneyType moneyType)
	{
		switch(moneyType)
		{
		case MoneyType.GOLD:
			return gold>= price;
		case MoneyType.DIAMON:
			return diamon>= price;
		// Any other money type is checked against the gold balance.
		default:
			return gold>=price;
		}
	}
	
	/// <summary>
	/// Returns false and logs an error when the balance is below the price, leaving both balances
	/// unchanged.
	/// </summary>
	public bool Purchase(int price,MoneyType moneyType)
	{
		if(CanBuy(price,moneyType))
		{
			switch(moneyType)
			{
			case MoneyType.GOLD:
				gold-=price;
				break;
			case MoneyType.DIAMON:
				diamon-=price;
				break;
			}
			
			return true;
		}
		Debug.LogError("ERROR:: not enought money");
		return false;
	}
	
	public void AddMoney(int num, MoneyType moneyType)
	{
		switch(moneyType)
		{
		case MoneyType.GOLD:
			gold+=num;
			break;
		case MoneyType.DIAMON:
			diamon+=num;
			break;
		}
		
	}
}
