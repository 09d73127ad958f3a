/*
 * Serializable diamond package holding a display name, a price, a product identifier and the
 * number of diamonds granted.
 */
using UnityEngine;

[System.Serializable]
public class DiamonPackage
{
	public string name;
	public float price;
	public string productIdentify;
	public int addDiamonValue=1;
}
