/*
 * Serializable gold package; moneyType is excluded from serialization and keeps its diamond
 * default.
 */
using UnityEngine;
using System;

[Serializable]
public class GoldPackage
{
	public	string	name;
	public	string	productIdentify;
	public	int	addGoldValue = 100;
	public	string	price_diamon = string.Empty;
	
	[NonSerialized]
	public	MoneyType	moneyType = MoneyType.DIAMON;

}
